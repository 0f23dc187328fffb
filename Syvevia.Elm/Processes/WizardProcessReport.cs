/*
 * Guides the user through choosing and producing PDF reports from a transmission document.
 * DoProcess loops on the report-selection page, inserts a staff-selection step for the two
 * tax-address report types, and hands the choice to CreateReport. CreateReport builds the PDF
 * behind a wait page, collects the resulting files, opens them and shows a result page. Whether
 * the user asks for another report decides if CreateReport returns NextAction, which shows the
 * selection page again, or ExitAction, which ends the loop.
 */
using System;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.ComponentModel;
using Syvevia.Elm.Properties;
using Syvevia.Elm.BusinessLogic;
using Syvevia.Elm.Entities.Actions;
using Syvevia.Elm.Entities;
using Syvevia.Elm.Pages;

namespace Syvevia.Elm.Processes
{
    public static class WizardProcessReport
    {
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public static WizardPageAction DoProcess(IWizardContainer container,
                          TransmissionDocument transmissionHandler)
        {
            // The null check runs before any page is created, so a missing document fails at once
            // rather than inside a page.
            if (transmissionHandler == null)
                throw new ArgumentNullException("transmissionHandler");


            WizardPageAction action = null;
            do
            {
                using (PageSelectReport nextPage = new PageSelectReport(transmissionHandler))
                {
                    nextPage.Title = "Bericht auswählen";

                    action = nextPage.ShowWizardPage(container);
                    // Any result other than Next from the selection page breaks out and is
                    // returned unchanged.
                    if (action is NextAction)
                    {
                        // Settings are saved at this point, before any report work starts.
                        Settings.Default.Save();

                        // Only the two tax-address report types need a staff selection; if the
                        // staff page returns anything other than Next, that action drives the loop
                        // and no report is created.
                        if (nextPage.SelectedReport.ReportType == ReportType.TaxAddressLeft || nextPage.SelectedReport.ReportType == ReportType.TaxAddressRight)
                        {
                            using (PageSelectStaff staffSelectionPage = new PageSelectStaff(transmissionHandler))
                            {
                                staffSelectionPage.Title = "Personen auswählen";
                                action = staffSelectionPage.ShowWizardPage(container);
                                if (action is NextAction)
                                {
                                    action = CreateReport(container,
                                     transmissionHandler,
                                     nextPage.SelectedReport);
                                }
                            }
                        }
                        else
                        {
                            action = CreateReport(container,
                                                  transmissionHandler,
                                                  nextPage.SelectedReport);
                        }

                        // StartScreenAction ends the process at once; CreateReport never returns
                        // it, so it can only come from the staff page.
                        if (action is StartScreenAction)
                            return action;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            while (!(action is ExitAction));

            return action;
        }

        /// <summary>
        /// Returns NextAction when the user asks for another report and ExitAction otherwise; an
        /// error in creating the report is shown on the result page rather than thrown.
        /// </summary>
        private static WizardPageAction CreateReport(IWizardContainer container,
                                                    TransmissionDocument transmissionHandler,
                                                    Report selectedReport)
        {
            // The lambda writes this variable, so it stays empty unless CreateReportAsPdf threw an
            // ElmException.
            string errorMessage = string.Empty;
            using (PageWait pageWait = new PageWait())
            {
                pageWait.Title = "Bericht erstellen ...";
                pageWait.TitleBitmapFile = "report.ico";
                pageWait.ShowWait(container, () =>
                {
                    pageWait.UpdateProgress(-1,
                                            string.Format("Bericht '{0}' wird erstellt ...",
                                            selectedReport.ToString()));
                    try
                    {
                        transmissionHandler.CreateReportAsPdf(selectedReport);
                    }
                    catch (ElmException ex)
                    {
                        errorMessage = string.Format("Beim Erstellen des Berichts '{0}' ist ein Fehler aufgetreten:\n{1}",
                                                     selectedReport.ToString(),
                                                     ex.Message);
                        logger.Error(errorMessage);
                    }
                });
            }

            using (PageReportResult nextPage = new PageReportResult())
            {
                nextPage.Title = "Bericht erstellen ...";

                if (!string.IsNullOrEmpty(errorMessage))
                {
                    nextPage.Message = errorMessage;
                }
                else
                {
                    // The search takes the output file's folder and its name without extension
                    // plus a wildcard; for example an output of C:\r\Lohn.pdf matches Lohn.pdf and
                    // Lohn_2.pdf in C:\r.
                    var files = Directory.EnumerateFiles(Path.GetDirectoryName(transmissionHandler.OutputFileName), Path.GetFileNameWithoutExtension(transmissionHandler.OutputFileName) + "*.pdf").ToArray();
                    // Each matching PDF is opened with its associated program; a Win32Exception
                    // from opening one file is added to the message as its own line and the rest
                    // are still opened.
                    if (files.Length > 1)
                    {
                        string output = string.Format("Bericht '{0}' wurde erfolgreich erstellt \nEs wurden {1} PDFs generiert!", selectedReport.ToString(), files.Length);
                        foreach (var file in files)
                        {
                            try
                            {
                                Process.Start(file);
                            }
                            catch (Win32Exception ex)
                            {
                                output += Environment.NewLine + string.Format("Fehler beim Anzeigen des Berichts: {0}", ex.Message);
                            }
                        }

                        nextPage.Message = output;
                    }
                    else if (files.Length == 1)
                    {
                        string output = string.Format("Bericht '{0}' wurde erfolgreich erstellt \nund als '{1}' gespeichert!", selectedReport.ToString(), files[0]);
                        try
                        {
                            Process.Start(files[0]);
                        }
                        catch (Win32Exception ex)
                        {
                            output += Environment.NewLine + string.Format("Fehler beim Anzeigen des Berichts: {0}", ex.Message);
                        }
                        nextPage.Message = output;
                    }
                    else
                    {
                        // No matching file counts as a failure even though CreateReportAsPdf did
                        // not throw.
                        nextPage.Message = string.Format("Fehler beim Erstellen des Berichts '{0}'!\n Datei '{1}' nicht gefunden!",
                                                          selectedReport.ToString(),
                                                          transmissionHandler.OutputFileName
                                                          );
                    }
                }

                nextPage.ShowWizardPage(container);

                // The result page decides the loop in DoProcess: NextAction returns to report
                // selection, ExitAction ends it.
                if (nextPage.CreateAnotherReport)
                    return new NextAction();

                return new ExitAction();
            }
        }
    }
}
