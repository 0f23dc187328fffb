/*
 * Command-line entry for the tax-at-source report. Both Invoke overloads check that the document
 * is not empty, parse the arguments into QstOptions and hand the work to the QstReport returned by
 * GetReport, which subclasses override per schema version. Without a canton the file overload
 * writes one PDF per entry, and with one it writes only the matching entries. The stream overload
 * requires a canton and appends the PDF bytes of each matching entry to the caller's stream.
 */
using System;
using System.Collections.Generic;
using Brirelio.Elm.Viewgen.Shared;
using CommandLine;
using System.IO;
using Version = Brirelio.Elm.Viewgen.Shared.Version;

namespace Brirelio.Elm.Viewgen.Plugin.Report.Qst.basis
{
    public class QstReportFacade : AbstractReportFacade
    {
        public override string GetName()
        {
            return ("QstReport");
        }

        public override Version GetSupportedVersion()
        {
            return(Version.NS20090803);
        }

        public override string GetDescription()
        {
            return ("QST-Report");
        }

        protected override AbstractReport GetReport()
        {
            return (new QstReport());
        }

        protected override string GetTestPattern()
        {
            return "TaxAtSourceSalary";
        }

        public override void Invoke(ViewgenDocument vd, String[] args)
        {
            if (!DocumentMightBeEmpty(vd))
            {
                ICommandLineParser parser = new CommandLineParser();
                QstOptions options = new QstOptions();

                if (parser.ParseArguments(args, options))
                {
                    ReportInfo reportInfo = GenerateReportInfo(vd, options);

                    // The cast requires every GetReport override to return a QstReport; the
                    // versioned subclasses return their own QstReport.
                    QstReport qstReport = (QstReport)GetReport();

                    // An empty canton, the option's default, selects every entry; input such as
                    // "be" is upper-cased to "BE" before matching.
                    if ("".Equals(options.Canton))
                    {
                        qstReport.GenerateAsFile(vd, reportInfo);
                    }
                    else
                    {
                        qstReport.GenerateAsFile(vd, reportInfo, options.Canton.ToUpper());
                    }
                }
                else
                {
                    // Display the default usage information for the specified plugin

                    writer.WriteLine("Invalid parameters for specified plugin:", LogLevel.ERROR);
                    writer.WriteLine("", LogLevel.ERROR);
                    writer.WriteLine(GetUsageString());
                }
            }
            else
            {
                writer.WriteLine("The XML file does not contain any data for " + GetName() + "!");
            }
        }

        public override void Invoke(ViewgenDocument vd, String[] args, Stream outputStream)
        {
            // An empty document or invalid arguments end this overload with no output and no
            // message, unlike the file overload.
            if (!DocumentMightBeEmpty(vd))
            {
                ICommandLineParser parser = new CommandLineParser();
                QstOptions options = new QstOptions();

                if (parser.ParseArguments(args, options))
                {
                    // Each matching entry is written to the same stream, so without a canton
                    // several reports would end up in one stream; this overload refuses that case.
                    if ("".Equals(options.Canton))
                    {
                        throw(new Exception("Option 'Canton' must be set!\nCannot create outputStream with multiple canton results!"));
                    }

                    String kanton = options.Canton.ToUpper();
                    ReportInfo reportInfo = GenerateReportInfo(vd, options);
                    QstReport qstReport = (QstReport)GetReport();

                    // Unlike the file path, a failure while reading the entries propagates here as
                    // a TransformerException.
                    List<KantonFilterInfo> kantone = QstUtils.GetKantone(vd);

                    foreach (KantonFilterInfo kantonFilterInfo in kantone)
                    {
                        // Several entries can share one CantonID, for example two institutions
                        // both with BE, and each match's PDF is appended in turn. When nothing
                        // matches, nothing is written and no error is raised.
                        if (kanton.Equals(kantonFilterInfo.InsuranceID))
                        {
                            ReportInfo reportInfoCopy = QstUtils.GetReportInfoKanton(reportInfo, kantonFilterInfo.InstitutionIDRef.Substring(1)
                                + "_" + kantonFilterInfo.InsuranceID);
                            // A fresh buffer per entry; bytes are copied out only after rendering
                            // returns, so an exception leaves the stream holding only the earlier
                            // entries.
                            java.io.ByteArrayOutputStream os = new java.io.ByteArrayOutputStream();

                            // GenerateAsPdf applies the filter for this entry itself, so the
                            // unfiltered document is passed in.
                            qstReport.GenerateAsPdf(vd, reportInfoCopy, os, kantonFilterInfo);

                            byte[] bytes = os.toByteArray();
                            outputStream.Write(bytes, 0, bytes.Length);
                        }
                    }
                }
            }
        }
    }
}
