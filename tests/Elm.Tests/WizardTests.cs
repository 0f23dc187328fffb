using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Syvevia.Elm;
using Syvevia.Elm.BusinessLogic;
using Syvevia.Elm.Entities;
using Syvevia.Elm.Properties;
using Syvevia.Elm.UserControls;
using Syvevia.Framework.NavigationList;
using Xunit;

namespace Elm.Tests
{
    /// <summary>
    /// Every job of the program as its users run it: Program.Main on a UI thread, and the test as
    /// the user, who waits for each page and then fills it in and presses its buttons; the
    /// distributor stand-in answers the transmissions.
    /// </summary>
    [Collection("Program settings")]
    public class WizardTests : IClassFixture<DistributorProcess>, IDisposable
    {
        private static readonly string endpointFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EndpointTest.xml");
        private readonly string shippedEndpoint = File.ReadAllText(endpointFile);
        private readonly string dir = Path.Combine(Path.GetTempPath(), "elm-wizard-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// This is the report folder's full path. Tests compare it with the written reports and
        /// with the path handed to the desktop.
        /// </summary>
        private readonly string reports;

        public WizardTests(DistributorProcess distributor)
        {
            var endpoint = EndpointSettingsProvider.LoadEndpointSettings(EndpointSettingsType.Test);
            endpoint.Service = "http://127.0.0.1:" + distributor.Port + "/";
            EndpointSettingsProvider.SaveEndpointSettings(endpoint);
            // The report and archive folders are separate subfolders of the test's folder, so
            // Dispose removes both.
            reports = Directory.CreateDirectory(Path.Combine(dir, "Report")).FullName;
            Settings.Default.ArchiveFolder = Directory.CreateDirectory(Path.Combine(dir, "Archiv")).FullName;
            Settings.Default.ReportFolder = reports;
            Settings.Default.EndpointType = "Test";
            // Otherwise the program would open on the first-start pages. The test for that case
            // sets this to true itself.
            Settings.Default.FirstStart = false;
            // Mono's file dialog opens in the folder it showed last or, once that is gone (as a
            // test's folder is), on the desktop; without a desktop folder it stops at a message box.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
        }

        public void Dispose()
        {
            File.WriteAllText(endpointFile, shippedEndpoint);
            Directory.Delete(dir, true);
        }

        #region The user

        /// <summary>
        /// One thing the user does: on the page of that name (or, for "dialog", in the file
        /// dialog), once it is shown.
        /// </summary>
        private delegate void Act(Control page);

        /// <summary>
        /// Each tick sets this from the open forms. The helper acts read it on the UI thread, and
        /// it refers to the program's window only while a Run is going.
        /// </summary>
        private static MainForm window;

        /// <summary>
        /// The one thread that runs the program, run after run (WinForms under Mono serves the
        /// timers of one thread only).
        /// </summary>
        private static readonly BlockingCollection<Action> ui = StartUi();

        private static BlockingCollection<Action> StartUi()
        {
            var runs = new BlockingCollection<Action>();
            // The thread runs queued actions one after another. Being a background thread, it does
            // not keep the test process alive.
            var thread = new Thread(() => { foreach (var run in runs.GetConsumingEnumerable()) run(); }) { IsBackground = true };
            // The apartment state has to be set before Start, and WinForms and its dialogs need
            // STA.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return runs;
        }

        /// <summary>
        /// Starts the program with the arguments and plays the steps, each on a new showing of
        /// its page; the last one has to end the program.
        /// </summary>
        private static void Run(string[] args, params object[] steps)
        {
            // These three are shared with the test thread. The first failure recorded is the one
            // reported.
            Exception failure = null;
            string shown = null;
            var ended = new ManualResetEventSlim();
            ui.Add(() =>
            {
                // next indexes the page name of the current pair and moves by 2. actedAt holds
                // window.PagesShown at the last act, so two steps for the same page need two
                // showings of it.
                int next = 0, actedAt = -1;
                // busy makes a tick that arrives while a step is still running, for example inside
                // a modal loop, return at once.
                var busy = false;
                var started = DateTime.Now;
                // Windows left by an earlier run are not this program's.
                var earlier = Application.OpenForms.Cast<Form>().ToList();
                using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
                {
                    timer.Tick += delegate
                    {
                        var forms = Application.OpenForms.Cast<Form>().Except(earlier).ToList();
                        window = forms.OfType<MainForm>().FirstOrDefault();
                        var dialog = forms.FirstOrDefault(x => x != window && x.Visible);
                        // Before Main shows its window, while a step runs, or after the last step,
                        // a tick does nothing but the closing below.
                        if (busy || window == null || next >= steps.Length)
                        {
                            // After a failure the program is closed until it ends: a close while
                            // a wait page runs is refused.
                            if (!busy && window != null && failure != null)
                            {
                                if (dialog != null) dialog.Close();
                                window.Close();
                            }
                            return;
                        }
                        busy = true;
                        try
                        {
                            // Only one wizard page is visible at a time, so the first visible one
                            // is the current page.
                            var page = Descendants(window).OfType<WizardPage>().FirstOrDefault(x => x.Visible);
                            // This text records what was awaited and what was seen, for the
                            // timeout and end-of-run messages.
                            shown = "waiting for " + steps[next] + ", shown: " + (dialog != null ? dialog.Text : page == null ? "-" : page.Name);
                            // A "dialog" step needs any visible dialog. A page step needs no
                            // dialog, the named page, and a showing other than the one last acted
                            // on.
                            if ((string)steps[next] == "dialog" ? dialog != null : dialog == null && page != null && page.Name == (string)steps[next] && window.PagesShown != actedAt)
                            {
                                try
                                {
                                    ((Act)steps[next + 1])(dialog ?? (Control)page);
                                    actedAt = window.PagesShown;
                                    next += 2;
                                }
                                catch (NotYet)
                                {
                                }
                            }
                            else if (DateTime.Now - started > TimeSpan.FromMinutes(2))
                            {
                                throw new TimeoutException(shown + " " + Message());
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any failure ends the steps. The next ticks then close the dialog and
                            // the window until Main returns.
                            failure = failure ?? ex;
                            next = steps.Length;
                        }
                        busy = false;
                    };
                    // The timer is started before Main, so its ticks are served by Main's own
                    // message loop on this thread.
                    timer.Start();
                    try
                    {
                        // Main returns when the program ends, and the using block then disposes
                        // the timer.
                        Program.Main(args);
                    }
                    catch (Exception ex)
                    {
                        failure = ex;
                    }
                }
                ended.Set();
            });
            // Four minutes lets a two-minute step timeout end the run with its own message first.
            Assert.True(ended.Wait(TimeSpan.FromMinutes(4)), "The program did not end (" + shown + (failure == null ? "" : "; " + failure.Message) + ").");
            if (failure != null)
            {
                // Wrapping the failure throws it on the test thread while keeping the original as
                // the inner exception.
                throw new Exception("Failed: " + failure.Message, failure);
            }
        }

        /// <summary>
        /// Thrown by a step that waits for something on its page: the step is tried again.
        /// </summary>
        private class NotYet : Exception
        {
        }

        private static void Until(bool condition)
        {
            // This is used inside an act. While the condition is false, the act ends early and the
            // step is tried again.
            if (!condition) throw new NotYet();
        }

        private static string Title()
        {
            return window.Controls["panelTitle"].Controls["lblTitle"].Text;
        }

        private static IEnumerable<Control> Descendants(Control control)
        {
            // Depth first, each control comes before its children.
            return control.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Descendants(x)));
        }

        private static T Find<T>(Control parent, string name = null) where T : Control
        {
            // First throws when nothing matches, and that becomes the run's failure.
            return Descendants(parent).OfType<T>().First(x => name == null || x.Name == name);
        }

        /// <summary>
        /// The message the window shows below the page, if any.
        /// </summary>
        private static string Message()
        {
            var panel = window.Controls["panelMessage"];
            // A hidden message panel counts as no message.
            return panel.Visible ? panel.Controls["lblMessage"].Text : "";
        }

        private static string Text(Control page, string name = "lblMessage")
        {
            return Find<Control>(page, name).Text;
        }

        /// <summary>
        /// Next and Back ignore the page they are given and use the window's navigation panel.
        /// </summary>
        private static readonly Act Next = page => Find<NavigationPanel>(window).NextButton.PerformClick();

        private static readonly Act Back = page => Find<NavigationPanel>(window).BackButton.PerformClick();

        /// <summary>
        /// Clicks a button of the page (the last one of a tool strip) once this step has ended,
        /// as it may open a dialog.
        /// </summary>
        private static Act Click(string name)
        {
            return page =>
            {
                var control = Find<Control>(page, name);
                // Posting the click lets the tick finish and clear busy first. A dialog the click
                // opens can then be served as the next step.
                window.BeginInvoke(new Action(() =>
                {
                    // For a tool strip, the button clicked is its last item.
                    var item = control is ToolStrip ? ((ToolStrip)control).Items.Cast<ToolStripItem>().Last() : null;
                    if (item != null) item.PerformClick(); else ((Button)control).PerformClick();
                }));
            };
        }

        private static Act Choose(string item, bool next = true)
        {
            return page =>
            {
                // The item is found by key. With next left true, Next is pressed at once.
                Find<NavigationList>(page).Items[item].Selected = true;
                if (next) Next(page);
            };
        }

        private static Act Type(string name, string text)
        {
            return page => Find<TextBox>(page, name).Text = text;
        }

        /// <summary>
        /// Types the file name into the file dialog and confirms it.
        /// </summary>
        private static Act FileName(string file)
        {
            return dialog =>
            {
                // The dialog's editable combo box is the file name field. Its buttons are found by
                // their English texts "Open" and "Save".
                Descendants(dialog).OfType<ComboBox>().First(x => x.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                Descendants(dialog).OfType<Button>().First(x => x.Text == "Open" || x.Text == "Save").PerformClick();
            };
        }

        private static Act Do(params Act[] acts)
        {
            // The acts run in order. If one throws NotYet, the whole Do runs again from its first
            // act on a later tick.
            return page => Array.ForEach(acts, x => x(page));
        }

        #endregion

        private static readonly Act Exit = Choose("lvwiExit");

        private static Act Check(string item)
        {
            return page => Find<NavigationList>(page).Items[item].Checked = true;
        }

        private static Act Pick(string text)
        {
            // Values[0] is the item's first column, for example the report name "Lohnstatistik".
            return page => Find<NavigationList>(page).Items.First(x => x.Values[0] == text).Selected = true;
        }

        /// <summary>
        /// Selects the first institution whose result goes to DIAS.
        /// </summary>
        private static readonly Act Dias = page => Find<NavigationList>(page).Items.First(x => x.Tag is InstitutionState && ((InstitutionState)x.Tag).ProcessInDIAS).Selected = true;

        private static readonly Act PensionFund = Institution("#BVG");

        private static Act Institution(string id)
        {
            return page => Find<NavigationList>(page).Items.First(x => x.Tag is InstitutionState && ((InstitutionState)x.Tag).InstitutionId == id).Selected = true;
        }

        private static Act Row(int row)
        {
            return page =>
            {
                var grid = Find<DataGridView>(page);
                // Setting the current cell selects that row for the page's Next.
                grid.CurrentCell = grid.Rows[row].Cells[0];
            };
        }

        /// <summary>
        /// Sends the sample online as the program does, then asks for its status (pending at the
        /// first query, with the results at the second).
        /// </summary>
        private static ArchiveEntry SentOnline(int statusQueries)
        {
            // This is the same path as the program's own declaration: a fresh working folder, the
            // file copied as ELM.xml, and an online, non-test declaration.
            var file = Path.Combine(ArchiveProvider.CreateWorkingDirectory(), "ELM.xml");
            File.Copy(DataLayerTests.Sample, file);
            var document = new TransmissionDocument();
            document.LoadXmlFile(file);
            var entry = Transmitter.DeclareSalaryOrSynchronizeContract(document, false, false, null);
            for (var i = 0; i < statusQueries; i++)
            {
                Query(entry);
            }
            return entry;
        }

        private static void Query(ArchiveEntry entry)
        {
            // Without a progress callback, only non-null states are saved, as in
            // TransmissionTests.
            var states = Transmitter.GetStatusAndResultFromDeclareSalaryOrSynchronizeContract(entry, null);
            if (states != null) ArchiveProvider.SaveNewInstitutionStates(entry, states);
        }

        /// <summary>
        /// Opens the completion page that the pension fund's feedback links to, as the user does
        /// in a browser.
        /// </summary>
        private static ArchiveEntry Complete(ArchiveEntry entry)
        {
            // This needs states from at least two queries, so that the BVG state carries its
            // completion link.
            new WebClient().DownloadString(entry.LatestInstitutionStates.States.Single(x => x.InstitutionId == "#BVG").CompletionAndResult.Completion.Url);
            return entry;
        }

        private ArchiveEntry[] Archive()
        {
            return ArchiveProvider.ReadAllArchiveEntries();
        }

        [Fact]
        public void StartShowsTheMainMenuAndExitEndsTheProgram()
        {
            // The shortest session: the main menu is shown and is left through its exit item.
            Run(new string[0], "PageMain", Do(page => Assert.Equal("Hauptmenü", Title()), Exit));
        }

        [Fact]
        public void FirstStartAsksTheSettingsSavesThemAndIsSkippedAfterwards()
        {
            // With FirstStart set, the program opens on the welcome page and walks through the
            // settings pages before the main menu.
            Settings.Default.FirstStart = true;
            var folder = Path.Combine(dir, "Neu");
            Run(new string[0],
                "PageMessageBoxNextOnly", Do(page => Assert.Equal("Willkommen", Title()), Next),
                "PageSettingsPersonalisation", Do(Type("tbUsername", "Anna Muster"), Type("tbPhone", "031 123 45 67"), Type("tbEmail", "anna@example.ch"), Next),
                "PageSettingsFolders", Do(Type("tbArchiveFolder", folder + "/Archiv"), Type("tbReportFolder", folder + "/Report"), Next),
                "PageSettingsInternetConnection", Do(page =>
                {
                    // With the box cleared, the ping is refused and a proxy is asked for. With it
                    // set again, the ping goes through Click, so its result page can be waited
                    // for.
                    Find<CheckBox>(page).Checked = false;
                    Find<Button>(page, "cmdPing").PerformClick();
                    Assert.Equal("Bitte geben Sie einen Proxy-Server an.", Message());
                    Find<CheckBox>(page).Checked = true;
                }, Click("cmdPing")),
                "PageMessageBoxNextOnly", Do(page => Assert.Contains("Server-Systemzeit", Text(page)), Next),
                "PageSettingsInternetConnection", Next,
                "PageMessageBoxQuestion", Next,
                "PageMessageBoxNextOnly", Do(page => Assert.Equal("Konfiguration abgeschlossen", Title()), Next),
                "PageMain", Exit);

            // Reload reads the saved settings back, so the assertions prove they were written and
            // not only held in memory.
            Settings.Default.Reload();
            Assert.False(Settings.Default.FirstStart);
            Assert.Equal(new[] { "Anna Muster", "anna@example.ch", folder + "/Report", "Test" },
                new[] { Settings.Default.UserName, Settings.Default.UserMail, Settings.Default.ReportFolder, Settings.Default.EndpointType });
            Assert.True(Directory.Exists(folder + "/Archiv"));
            // A second start goes straight to the main menu, which shows the first-start pages are
            // skipped.
            Run(new string[0], "PageMain", Exit);
        }

        [Fact]
        public void ClosingTheWindowEndsTheProgramFromAnyPage()
        {
            // Right after Close the window still reports itself visible. The run only passes once
            // Main returns with no step left.
            Run(new[] { DataLayerTests.Sample }, "PageSelectXmlFile", Do(page => window.Close(), page => Assert.True(window.Visible)));
        }

        [Fact]
        public void DeclarationFromTheCommandLineIsShownAndABrowsedOtherFileRefused()
        {
            Run(new[] { DataLayerTests.Sample },
                "PageSelectXmlFile", Do(page =>
                {
                    Assert.Equal("Muster Holzbau AG - ELM" + Environment.NewLine + "Personen: 4, ELM Version 4", Text(window, "lblXmlInfo"));
                    Assert.Equal(new[] { "lvwiXml", "lvwiReport" }, Find<NavigationList>(page).Items.Select(x => x.Name));
                }, Click("toolStrip")),
                "dialog", FileName(endpointFile),
                "PageSelectXmlFile", Do(page =>
                {
                    Assert.StartsWith("Die Datei 'ELM.xml' ist ungültig", Message());
                    Assert.Empty(Find<NavigationList>(page).Items);
                }, Back),
                "PageMain", Exit);
        }

        [Fact]
        public void DeclarationIsSentOnlineAndItsFeedbackFetched()
        {
            // The file is also accepted in the "/xml=" form.
            Run(new[] { "/xml=" + DataLayerTests.Sample },
                "PageSelectXmlFile", Next,
                "PageTransmissionOptions", Next,
                "PageSelectAddressee", Next,
                "PageMessageBoxNextOnly", Do(page => Assert.Equal("Lohndatenübermittlung durchgeführt", Title()), Next),
                "PageMessageBoxQuestion", Do(page => Assert.Contains("- UVGZ-LAAC - Unfallversicherung Mittelland", Text(page)), Back),
                "PageMessageBoxNextOnly", Do(page => Assert.Contains("noch verarbeitet", Text(page)), Next),
                "PageFeedback", Do(page => Assert.Equal(11, Find<NavigationList>(page).Items.Count), Back),
                "PageMain", Exit);

            var entry = Archive().Single();
            Assert.Equal(SubmissionMode.Online, entry.SubmissionMode);
            Assert.NotNull(entry.LatestInstitutionFile);
        }

        [Fact]
        public void RefusedTransmissionShowsTheServicesFault()
        {
            Run(new[] { DataLayerTests.Sample },
                "PageSelectXmlFile", Next,
                "PageTransmissionOptions", Next,
                "PageSelectAddressee", Do(page =>
                {
                    // Every addressee is unticked, and the transmission then ends on the fault
                    // page.
                    foreach (DataGridViewRow row in Find<DataGridView>(page).Rows) ((Addressee)row.DataBoundItem).ProcessByDistributor = false;
                }, Next),
                "PageFault", Do(page =>
                {
                    Assert.Equal("Anfrage (Client)", page.Controls["lblCode"].Text);
                    Assert.Equal("Qualitätsstufe 1", page.Controls["lblLocation"].Text);
                }, page => window.Close()));
            // The refused transmission leaves nothing in the archive.
            Assert.Empty(Archive());
        }

        [Fact]
        public void DeclarationIsSavedOfflineAsTestAndThenReplaced()
        {
            var file = Path.Combine(dir, "OhneQuellensteuer.xml");
            // The sample is written out without its tax-at-source salaries and tax-at-source
            // institutions.
            File.WriteAllText(file, Regex.Replace(Regex.Replace(File.ReadAllText(DataLayerTests.Sample),
                "<TaxAtSourceSalaries>.*?</TaxAtSourceSalaries>", "", RegexOptions.Singleline),
                "<TaxAtSource institutionID.*?</TaxAtSource>", "", RegexOptions.Singleline));
            Run(new[] { file },
                "PageSelectXmlFile", Next,
                "PageTransmissionOptions", Do(Check("lvwiSendOffline"), Check("lvwiSendAsTest"), Next),
                "PageSelectAddressee", Next,
                "PageMessageBoxNextOnly", Do(page => Assert.Equal("Die Lohndatenübermittlung wurde erfolgreich verschlüsselt.", Text(page)), Next),
                "dialog", FileName(Path.Combine(dir, "erste.xml")),
                "PageMain", Exit);
            var first = Archive().Single();
            Assert.True(first.TestCase);
            // The file saved through the dialog holds the same text as the archived encrypted
            // request.
            Assert.Equal(File.ReadAllText(first.ElmXmlEncrypted), File.ReadAllText(Path.Combine(dir, "erste.xml")));

            // This waits a second between the two offline declarations, whose ids the later Single
            // tells apart.
            Thread.Sleep(1000);
            Run(new[] { file },
                "PageSelectXmlFile", Next,
                "PageTransmissionOptions", Do(Check("lvwiSendOffline"), Check("lvwiReplacementMessage"), Next),
                "PageSelectArchiveEntry", Do(Row(0), Next),
                "PageMessageBoxNextOnly", Next,
                "dialog", FileName(Path.Combine(dir, "ersatz.xml")),
                "PageMain", Exit);
            var replacement = Archive().Single(x => x.DeclarationId != first.DeclarationId);
            // The replacement is offline, names the first declaration as its predecessor, and is
            // not marked as a test.
            Assert.Equal(new object[] { SubmissionMode.Offline, first.DeclarationId, false },
                new object[] { replacement.SubmissionMode, replacement.SubstitutedDeclarationId, replacement.TestCase });
            Assert.Equal(File.ReadAllText(replacement.ElmXmlEncrypted), File.ReadAllText(Path.Combine(dir, "ersatz.xml")));
        }

        [Fact]
        public void FeedbackFetchedInTheBackgroundIsListedWithDetails()
        {
            // One query leaves the declaration pending, so the program's own check finds the new
            // feedback. Until repeats the step until the main page says so.
            SentOnline(1);
            Run(new string[0],
                "PageMain", Do(page => Until(Message().Contains("neue Rückmeldungen")), Choose("lvwiCheckFeedback")),
                "PageFeedback", Do(Dias, Next),
                "PageFeedbackDetail", Do(page => Assert.Equal("DIAS", Find<NavigationPanel>(window).NextText), Back),
                "PageFeedback", Back,
                "PageMain", Exit);
            Assert.NotNull(Archive().Single().LatestInstitutionFile);
        }

        [Fact]
        public void CompletionShownInTheFeedbackDetailIsQueriedAgainOnceDone()
        {
            // After two queries BVG waits for completion, and its detail page shows the
            // confirmation panel.
            SentOnline(2);
            Run(new string[0],
                "PageMain", Do(page => Until(Message().Contains("neue Rückmeldungen")), Choose("lvwiCheckFeedback")),
                "PageFeedback", Do(PensionFund, Next),
                "PageFeedbackDetail", Do(page =>
                {
                    Assert.Equal("Status\nabfragen", Find<NavigationPanel>(window).NextText);
                    var completion = Find<ConfirmationPanel>(page);
                    Assert.True(completion.Visible);
                    new WebClient().DownloadString(completion.ConfirmationLink + "?key=" + completion.Key + "&password=" + completion.Password);
                }, Next),
                "PageFeedback", Do(PensionFund, page => Assert.Equal("Die Lohndaten wurden erfolgreich verarbeitet.", Find<NavigationList>(page).SelectedItem.Values[1]), Back),
                "PageMain", Exit);
            Assert.True(Archive().Single().FullyConfirmed);
        }

        [Fact]
        public void TaxOfficeCompletionIsConfirmedByHand()
        {
            SentOnline(2);
            Run(new string[0],
                "PageMain", Do(page => Until(Message().Contains("neue Rückmeldungen")), Choose("lvwiCheckFeedback")),
                "PageFeedback", Do(Institution("Tax BE"), Next),
                "PageFeedbackDetail", Do(page => Assert.Equal("Manuell\nBestätigt", Find<NavigationPanel>(window).NextText), Next),
                "PageFeedback", Do(Institution("Tax BE"), page => Assert.Equal("Die Vervollständigung wurde manuell bestätigt.", Find<NavigationList>(page).SelectedItem.Values[1]), Next),
                "PageFeedbackDetail", Do(page => Assert.False(Find<NavigationPanel>(window).NextEnabled), Back),
                "PageFeedback", Back,
                "PageMain", Exit);
            // The manual confirmation is stored in the latest institution file on disk.
            Assert.True(ArchiveProvider.ReadInstitutionStates(Archive().Single().LatestInstitutionFile).States.Single(x => x.InstitutionId == "Tax BE").ManualCompletion);
        }

        [Fact]
        public void ArchiveIsListedSortedAndItsEntriesActedOn()
        {
            // The first entry is completed. The second is sent a second later and never queried,
            // so it sorts after the first by creation date.
            Complete(SentOnline(2));
            Thread.Sleep(1000);
            var suppressed = SentOnline(0);
            Act feedback = Choose("lvwiCheckFeedback");
            Run(new string[0],
                "PageMain", Choose("lvwiArchive"),
                "PageSelectArchiveEntry", Do(page =>
                {
                    var grid = Find<DataGridView>(page);
                    grid.Sort(grid.Columns["ColumnDateCreated"], System.ComponentModel.ListSortDirection.Ascending);
                    Assert.Equal(suppressed.DeclarationId, ((ArchiveEntry)grid.Rows[1].DataBoundItem).DeclarationId);
                }, Row(1), Next),
                "PageSelectArchiveAction", Choose("lvwiSuppressFeedback"),
                "PageMessageBoxQuestion", Next,
                "PageSelectArchiveEntry", Do(Row(0), Next),
                "PageSelectArchiveAction", Choose("lvwiCheckFeedback"),
                "PageFeedback", Back,
                "PageSelectArchiveAction", Choose("lvwiDisplayFeedbackStatus"),
                "PageFeedback", Back,
                "PageSelectArchiveAction", Choose("lvwiReport"),
                "PageSelectReport", Back,
                "PageSelectArchiveEntry", Back,
                "PageMain", Exit);
            // Both entries end fully confirmed: the first after the feedback check in the session,
            // the second through suppression.
            Assert.All(Archive(), x => Assert.True(x.FullyConfirmed));
            Assert.Null(Archive().Single(x => x.DeclarationId == suppressed.DeclarationId).LatestInstitutionFile);
        }

        [Fact]
        public void ReportsAreWrittenToTheReportFolder()
        {
            Run(new[] { DataLayerTests.Sample },
                "PageSelectXmlFile", Choose("lvwiReport"),
                "PageSelectReport", Do(Pick("Lohnstatistik"), Next),
                "PageReportResult", Do(page => Assert.StartsWith("Bericht 'Lohnstatistik' wurde erfolgreich erstellt", Text(page)), page => Find<CheckBox>(page).Checked = true, Next),
                "PageSelectReport", Do(Pick("Lohnausweis Adresse links"), Next),
                "PageSelectStaff", Do(page =>
                {
                    // The sample's four persons are listed. With none selected, Next is refused
                    // and a message is shown.
                    Assert.Equal(4, Find<DataGridView>(page).Rows.Count);
                    Find<ToolStrip>(page).Items["tcmdSelectNone"].PerformClick();
                    Next(page);
                    Assert.Equal("Sie müssen mindestens eine Person auswählen.", Message());
                    // The first person ticked in the grid, its check box still being edited.
                    var grid = Find<DataGridView>(page);
                    grid.CurrentCell = grid.Rows[0].Cells["ColumnProcessByDistributor"];
                    grid.BeginEdit(false);
                    ((IDataGridViewEditingCell)grid.CurrentCell).EditingCellFormattedValue = true;
                    // Marking the cell dirty leaves the ticked value pending in the edit, and Next
                    // has to take that pending value.
                    grid.NotifyCurrentCellDirty(true);
                }, Next),
                "PageReportResult", Next,
                "PageMain", Exit);
            // Only one statistic PDF is in the report folder, even though the report result page
            // was shown twice.
            Assert.Single(Directory.GetFiles(reports, "Lohnstatistik*.pdf"));
        }

        [Fact]
        public void ResultIsCopiedForDias()
        {
            // The third query, made after the completion, brings BVG's final state before the
            // program starts.
            var entry = Complete(SentOnline(2));
            Query(entry);
            Run(new string[0],
                "PageMain", Choose("lvwiArchive"),
                "PageSelectArchiveEntry", Next,
                "PageSelectArchiveAction", Choose("lvwiDisplayFeedbackStatus"),
                "PageFeedback", Do(Dias, Next),
                "PageFeedbackDetail", Next,
                "PageMain", Do(page => Assert.StartsWith("Es ist ein unerwarteter Fehler aufgetreten", Message()), Exit));
            var copy = Directory.GetFiles(Path.GetDirectoryName(entry.ElmXmlSigned), "*DIAS.ncm").Single();
            // The second line of the copy points PCUPTH at the XML file with the same name.
            Assert.Equal("PCUPTH=" + Path.ChangeExtension(copy, ".xml"), File.ReadAllLines(copy)[1]);
        }

        [Fact]
        public void SettingsAreChosenPingedAndCheckedForInteroperability()
        {
            Run(new string[0],
                "PageMain", Choose("lvwiSettings"),
                "PageSettingsChooser", Choose("lvwiEndpoint"),
                "PageSettingsEndpoint", Click("cmdPing"),
                "PageMessageBoxNextOnly", Do(page => Assert.StartsWith("Ping-Vorgang erfolgreich", Text(page)), Next),
                "PageSettingsEndpoint", Next,
                "PageMessageBoxQuestion", Do(page => Assert.Equal("Möchten Sie den Endpunkt wirklich auf Test ändern?", Text(page)), Next),
                "PageSettingsChooser", Choose("lvwiAdvancedBrirelio"),
                "PageSettingsAdvancedBrirelio", Do(Type("tbSecondOperand", "zehn"), Next, page => Assert.Contains("Zahl", Message()), Type("tbSecondOperand", "10.50"), Next),
                "PageMessageBoxNextOnly", Do(page => Assert.StartsWith("Die Interoperabilitätsprüfung wurde erfolgreich ausgeführt!", Text(page)), Next),
                "PageSettingsAdvancedBrirelio", Back,
                "PageSettingsChooser", Choose("lvwiFirstStart"),
                "PageSettingsPersonalisation", Back,
                "PageSettingsChooser", Back,
                "PageMain", Exit);

            // Leaving on the question keeps the endpoint as it was.
            Run(new string[0],
                "PageMain", Choose("lvwiSettings"),
                "PageSettingsChooser", Choose("lvwiEndpoint"),
                "PageSettingsEndpoint", Do(page => Find<ComboBox>(page).SelectedItem = "Showcase", Next),
                "PageMessageBoxQuestion", Do(page => window.Close()));
            // The question was left by closing the window, so the earlier choice, Test, is still
            // the endpoint type.
            Assert.Equal("Test", Settings.Default.EndpointType);
        }

        [Fact]
        public void HelpAndReportFolderAreHandedToTheDesktop()
        {
            // The log's path is passed to the stub through the EXPLORER_LOG environment variable.
            var log = Path.Combine(dir, "explorer.log");
            Environment.SetEnvironmentVariable("EXPLORER_LOG", log);
            // Executables in the stubs/bin folder, placed first on PATH, stand in for the
            // desktop's opener. The test expects the log to hold the path they were given.
            Environment.SetEnvironmentVariable("PATH", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/bin")) + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            Run(new string[0],
                "PageMain", Choose("lvwiHelp"),
                "PageMain", Do(page => Assert.StartsWith("Es ist ein unerwarteter Fehler aufgetreten", Message()), Choose("lvwiReports")),
                "PageMain", Do(page => Until(File.Exists(log)), Exit));
            Assert.Equal(reports, File.ReadAllText(log).Trim());
        }
    }
}
