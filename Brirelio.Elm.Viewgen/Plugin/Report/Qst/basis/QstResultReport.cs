/*
 * Renders the tax-at-source result report and passes two table switches to its stylesheet. Before
 * each PDF is rendered, the warnings switch is set from HasMessagesWarnings, which subclasses
 * override per schema version.
 */
using System;
using System.Collections.Generic;
using Brirelio.Elm.Viewgen.Shared;
using scollections = System.Collections;
using Version = Brirelio.Elm.Viewgen.Shared.Version;

namespace Brirelio.Elm.Viewgen.Plugin.Report.Qst.basis
{
    public class QstResultReport : AbstractReport
    {
        private bool doTableConfirmations = true;
        /// <summary>
        /// Starts false and is set only in GenerateAsPdf; the confirmations switch stays true.
        /// </summary>
        private bool doTableMessagesWarnings;

        public override string GetStylesheet()
        {
            return (BasePath() + ".reports.QstResultReportCPP.xsl");
        }

        protected override string GetMessagesFileName()
        {
            return ("QstResultReport-messages.xml");
        }

        protected override scollections.SortedList AddToArgumentList(scollections.SortedList xsltArgumentList)
        {
            // SortedList.Add throws if either key is already in the list.
            xsltArgumentList.Add("doTableConfirmations", doTableConfirmations);
            xsltArgumentList.Add("doTableMessagesWarnings", doTableMessagesWarnings);

            return base.AddToArgumentList(xsltArgumentList);
        }

        public override Version GetSupportedVersion()
        {
            return (Version.NS20090803);
        }

        public override void GenerateAsPdf(ViewgenDocument vd, ReportInfo reportInfo, java.io.ByteArrayOutputStream outputStream)
        {
            // Computed per document before rendering, and the field keeps this value until the
            // next call.
            doTableMessagesWarnings = HasMessagesWarnings(vd);
            base.GenerateAsPdf(vd, reportInfo, outputStream);
        }

        /// <summary>
        /// Always false at this level, so the warnings table stays off unless a versioned subclass
        /// inspects the document.
        /// </summary>
        protected virtual bool HasMessagesWarnings(ViewgenDocument vd)
        {
            return (false);
        }
    }
}
