using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Brirelio.Elm.Transmitter;
using Syvevia.Elm.BusinessLogic;
using Syvevia.Elm.Entities;
using Syvevia.Elm.Properties;
using Xunit;

namespace Elm.Tests
{
    /// <summary>
    /// The distributor stand-in, started as its users start it, on a free port of this machine.
    /// </summary>
    public sealed class DistributorProcess : IDisposable
    {
        private readonly Process process;

        public DistributorProcess()
        {
            Port = FreePort();
            // Working from the test output folder lets "Distributor.exe" resolve there.
            // Redirecting standard output is what makes OutputDataReceived fire.
            var start = new ProcessStartInfo("mono", "Distributor.exe --port " + Port)
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            process = Process.Start(start);
            using (var listening = new ManualResetEvent(false))
            {
                // Any output line counts as the sign that it is listening. The handler is attached
                // before BeginOutputReadLine so that the first line cannot be missed.
                process.OutputDataReceived += (sender, e) => listening.Set();
                process.BeginOutputReadLine();
                // This waits at most 30 seconds. A constructor that throws leaves xUnit no object
                // to dispose, so the process is killed here first.
                if (!listening.WaitOne(30000))
                {
                    Dispose();
                    throw new TimeoutException("The distributor stand-in did not start.");
                }
            }
        }

        public int Port { get; private set; }

        /// <summary>
        /// Binding to port 0 makes the system assign a free port. That port is read back and
        /// released. StoppedServiceGivesTheProgramsMessage also uses this to get a port with
        /// nothing listening.
        /// </summary>
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            process.Kill();
            process.Dispose();
        }
    }

    /// <summary>
    /// Every transmission job through Transmitter and ArchiveProvider as the program calls them,
    /// against the distributor stand-in; the endpoint is read from EndpointTest.xml.
    /// </summary>
    [Collection("Program settings")]
    public class TransmissionTests : IClassFixture<DistributorProcess>, IDisposable
    {
        private static readonly string endpointFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EndpointTest.xml");
        /// <summary>
        /// The file's text is read when the instance is created. Dispose writes it back, so
        /// endpoint settings saved by a test do not outlast that test.
        /// </summary>
        private readonly string shippedEndpoint = File.ReadAllText(endpointFile);
        private readonly string dir = Path.Combine(Path.GetTempPath(), "elm-transmission-" + Guid.NewGuid().ToString("N"));

        public TransmissionTests(DistributorProcess distributor)
        {
            PointEndpointAt(distributor.Port);
            Directory.CreateDirectory(dir);
            Settings.Default.ArchiveFolder = dir;
            Settings.Default.EndpointType = "Test";
        }

        public void Dispose()
        {
            File.WriteAllText(endpointFile, shippedEndpoint);
            Directory.Delete(dir, true);
        }

        private static void PointEndpointAt(int port)
        {
            var settings = EndpointSettingsProvider.LoadEndpointSettings(EndpointSettingsType.Test);
            Assert.Equal(ProtectionLevel.None, settings.ProtectionLevel);
            settings.Service = "http://127.0.0.1:" + port + "/";
            EndpointSettingsProvider.SaveEndpointSettings(settings);
        }

        /// <summary>
        /// Loads a declaration as the program does: copied into a fresh working folder as ELM.xml.
        /// </summary>
        private static TransmissionDocument Load(Func<string, string> change = null)
        {
            // Each load gets a new working folder. The name ELM.xml is also expected later in the
            // archive, next to the declaration's own file.
            var file = Path.Combine(ArchiveProvider.CreateWorkingDirectory(), "ELM.xml");
            var text = File.ReadAllText(DataLayerTests.Sample);
            // The optional change edits the sample's XML text before loading. Tests use it, for
            // example, to rename the request element or remove salaries.
            File.WriteAllText(file, change == null ? text : change(text));
            var document = new TransmissionDocument();
            Assert.True(document.LoadXmlFile(file), document.ErrorDescription);
            return document;
        }

        private static ArchiveEntry Declare(Func<string, string> change = null, bool offline = false, bool test = false, string substitution = null)
        {
            // With the defaults this is an online, non-test declaration with no predecessor.
            return Transmitter.DeclareSalaryOrSynchronizeContract(Load(change), offline, test, substitution);
        }

        private static InstitutionStates Feedback(ArchiveEntry entry)
        {
            // The feedback page shows the progress as 100 / total * done.
            var states = Transmitter.GetStatusAndResultFromDeclareSalaryOrSynchronizeContract(entry, (total, done) => Assert.InRange(done, 0, total - 1));
            // Null means the job is still pending, as on the first query after declaring. Only
            // real states are saved, so the archive keeps the last answer it had.
            if (states != null)
            {
                ArchiveProvider.SaveNewInstitutionStates(entry, states);
            }

            return states;
        }

        private static InstitutionState State(InstitutionStates states, string institutionId)
        {
            // Single also fails the test if an institution id is missing or appears twice.
            return states.States.Single(x => x.InstitutionId == institutionId);
        }

        private string[] Files(ArchiveEntry entry, string prefix)
        {
            // Each declaration is archived in a subfolder named by its id. An empty prefix lists
            // every file there.
            return Directory.GetFiles(Path.Combine(dir, entry.DeclarationId), prefix + "*").Select(Path.GetFileName).ToArray();
        }

        [Fact]
        public void PingShowsTheServerTime()
        {
            var message = Transmitter.Ping().Message;

            Assert.StartsWith("Ping-Vorgang erfolgreich ausgeführt.", message);
            Assert.Contains("Server-Systemzeit: ", message);
            Assert.DoesNotContain("Achtung", message);
            // Two files whose names start with Ping are left as XML in the working directory.
            Assert.Equal(2, Directory.GetFiles(ArchiveProvider.WorkingDirectory, "Ping*.xml").Length);
        }

        [Fact]
        public void InteroperabilityCheckPassesAndListsAWrongOperand()
        {
            // The default operands come from the program's defaults, so the first check must pass
            // and report their sum.
            var parameter = new InteroperabilityParameter
            {
                UmlautString = DefaultSettingsProvider.UmlautString,
                FirstOperand = DefaultSettingsProvider.BrirelioFirstOperand,
                SecondOperand = DefaultSettingsProvider.BrirelioSecondOperand,
                ProtectionLevel = ProtectionLevel.None
            };
            var message = Transmitter.CheckInteroperability(parameter).Message;
            Assert.StartsWith("Die Interoperabilitätsprüfung wurde erfolgreich ausgeführt!", message);
            Assert.Contains("AdditionResult: " + (parameter.FirstOperand + parameter.SecondOperand), message);

            // Only FirstOperand changes. The regex collects each "- ... ist nicht korrekt" line,
            // and exactly one must name FirstOperand.
            parameter.FirstOperand = 7;
            message = Transmitter.CheckInteroperability(parameter).Message;
            Assert.StartsWith("Bei der Interoperabilitätsprüfung sind Fehler aufgetreten:", message);
            Assert.Equal(new[] { "- FirstOperand ist nicht korrekt" }, Regex.Matches(message, "- .*ist nicht korrekt").Cast<Match>().Select(x => x.Value.TrimEnd()));
        }

        [Fact]
        public void OnlineDeclarationIsArchivedUnderItsDeclarationId()
        {
            // The mail setting has to reach the signed request as the end-user notification
            // address, which the last assertion reads back.
            Settings.Default.UserMail = "lohn@muster-holz.example";
            var entry = Declare();

            Assert.Equal(SubmissionMode.Online, entry.SubmissionMode);
            Assert.False(string.IsNullOrEmpty(entry.JobKey));
            Assert.False(entry.FullyConfirmed);
            // The working folder is gone once the online declaration is archived.
            Assert.False(Directory.Exists(ArchiveProvider.WorkingDirectory));
            // Apart from the Declare* request and response files, only the declaration's own XML
            // and the copied ELM.xml are archived.
            Assert.Equal(new[] { entry.DeclarationId + ".xml", "ELM.xml" }, Files(entry, string.Empty).Where(x => !x.StartsWith("Declare")).OrderBy(x => x).ToArray());
            Assert.Single(Files(entry, "DeclareSalaryResponse_"));
            Assert.Equal(entry.ElmXmlSigned, Directory.GetFiles(Path.Combine(dir, entry.DeclarationId), "DeclareSalaryRequest_*").Single());
            Assert.Equal("Muster Holzbau AG", ArchiveProvider.ReadAllArchiveEntries().Single().Company);
            Assert.Equal(Settings.Default.UserMail, ElmUtils.DeclareSalaryRequestFromFile(entry.ElmXmlSigned).Job.EndUserNotification.EmailAddress);
        }

        [Theory]
        [InlineData("DeclareSalary")]
        [InlineData("SynchronizeContract")]
        public void StatusThenResultsGiveAStatePerInstitution(string operation)
        {
            // Renaming the root request element sends the same data as the other operation.
            // DeclarationType follows it: Elm for DeclareSalary, AhvPreAdjustment otherwise.
            var entry = Declare(x => x.Replace("DeclareSalaryRequest", operation + "Request"));
            Assert.Equal(operation == "DeclareSalary" ? DeclarationType.Elm : DeclarationType.AhvPreAdjustment, entry.DeclarationType);

            Assert.Null(Feedback(entry));
            Assert.Null(entry.LatestInstitutionFile);

            var states = Feedback(entry);
            Assert.Equal(
                new[] { "#AHV", "#BVG", "#FAK", "#KTG", "#UVG", "#UVGZ", "#QST-BE", "#QST-ZH", "Tax BE", "Tax ZH", "Statistic" },
                states.States.Select(x => x.InstitutionId));
            Assert.Equal(ItemChoiceType2.NotAvailable, State(states, "#UVGZ").DistributorStatus);
            // All "#" institutions other than #UVGZ and #BVG succeed, and so does Statistic. The
            // two tax offices are not part of this check.
            Assert.All(states.States.Where(x => x.InstitutionId.StartsWith("#") && x.InstitutionId != "#UVGZ" && x.InstitutionId != "#BVG" || x.InstitutionId == "Statistic"), x => Assert.Equal(InstitutionStatusValue.Success, x.InstitutionStatus));
            // 8 is the 11 institutions less the two tax offices and #UVGZ, which the distributor
            // marks NotAvailable.
            Assert.Equal(8, Files(entry, "GetResultFrom" + operation + "Response").Length);
            // The pension fund waits for its completion.
            Assert.False(entry.FullyConfirmed);
            Assert.Equal(entry.LatestInstitutionFile, ArchiveProvider.ReadAllArchiveEntries().Single().LatestInstitutionFile);

            var result = new TransmissionDocument();
            // The AHV result is a file that loads as a document with a result in it.
            Assert.True(result.LoadXmlFile(State(states, "#AHV").ResultXml), result.ErrorDescription);
            Assert.True(result.ContainsResult);
        }

        [Fact]
        public void OnlyPendingInstitutionsAreAskedAgain()
        {
            var entry = Declare();
            Feedback(entry);
            var stored = Feedback(entry);
            // Three institutions are reopened in three different ways: institution status
            // Processing, a missing completion release, and distributor status RequestPending.
            // Saving the states makes the next query see them.
            State(stored, "#FAK").InstitutionStatus = InstitutionStatusValue.Processing;
            State(stored, "#KTG").InstitutionStatus = InstitutionStatusValue.CompletionReleaseIsMissing;
            State(stored, "#UVG").DistributorStatus = ItemChoiceType2.RequestPending;
            ArchiveProvider.SaveNewInstitutionStates(entry, stored);
            Assert.False(entry.FullyConfirmed);
            // The existing count of result requests is the baseline for the four new ones.
            var asked = Files(entry, "GetResultFromDeclareSalaryRequest").Length;

            var states = Feedback(entry);

            // The three set open and the pension fund, which waits for its completion.
            Assert.Equal(asked + 4, Files(entry, "GetResultFromDeclareSalaryRequest").Length);
            // The closed institutions are not asked again. Their state objects are taken over as
            // the same instances.
            Assert.Same(State(stored, "#AHV"), State(states, "#AHV"));
            Assert.Same(State(stored, "Tax BE"), State(states, "Tax BE"));
            Assert.Equal(InstitutionStatusValue.Success, State(states, "#FAK").InstitutionStatus);
            Assert.Equal(ItemChoiceType2.SuccessResponse, State(states, "#UVG").DistributorStatus);
            Assert.False(entry.FullyConfirmed);
        }

        [Fact]
        public void CompletionIsOpenUntilItsPageIsRequested()
        {
            var entry = Declare();
            Feedback(entry);
            // The first feedback is the pending answer. The second brings the BVG state that waits
            // for completion.
            var bvg = State(Feedback(entry), "#BVG");

            Assert.Equal(InstitutionStatusValue.CompletionReleaseIsMissing, bvg.InstitutionStatus);
            Assert.Equal("Die Freigabe der Vervollständigung fehlt.", bvg.StatusMessage);
            Assert.False(bvg.ProcessInDIAS);
            Assert.False(entry.FullyConfirmed);

            new WebClient().DownloadString(bvg.CompletionAndResult.Completion.Url);
            bvg = State(Feedback(entry), "#BVG");

            Assert.Equal(InstitutionStatusValue.Success, bvg.InstitutionStatus);
            Assert.True(bvg.ProcessInDIAS);
            // The archive entry, read back from disk, is fully confirmed once BVG is the last open
            // institution to succeed.
            Assert.True(ArchiveProvider.ReadAllArchiveEntries().Single().FullyConfirmed);
        }

        [Fact]
        public void ResultsAndNotificationsAreReadPerInstitutionType()
        {
            // Three edits of the sample: the KTG salaries are removed, and the net income and the
            // ALV income get other amounts.
            var entry = Declare(x => Regex.Replace(x, "<KTG-AMC-Salaries>.*?</KTG-AMC-Salaries>", string.Empty, RegexOptions.Singleline)
                .Replace("<NetIncome>69841.20</NetIncome>", "<NetIncome>69000.00</NetIncome>")
                .Replace("<ALV-AC-Income>9000.00</ALV-AC-Income>", "<ALV-AC-Income>9500.00</ALV-AC-Income>"));
            Feedback(entry);
            var states = Feedback(entry);

            // Unlike the unchanged sample's eleven, these states include one with the id
            // "Distributor", which holds the distributor's warning notification 1001.
            var distributor = State(states, "Distributor");
            Assert.Equal(ResponseCodeType.warning, distributor.DistributorSuccessResponseCode);
            Assert.Equal(1001, distributor.Notifications.Single().Code);
            var ahv = State(states, "#AHV");
            Assert.Equal(ResponseCodeType.warning, ahv.DistributorSuccessResponseCode);
            // AHV carries a distributor-level notification and then an institution-level one. Its
            // warning response code gives it DisplayState Attention.
            Assert.Equal(new[] { Level.Distributor, Level.Institution }, ahv.Notifications.Select(x => x.Level).ToArray());
            Assert.Equal(DisplayState.Attention, ahv.DisplayState);

            var ktg = State(states, "#KTG");
            // KTG's error is reported at institution level, and its end-user text names the
            // institution.
            Assert.Equal(InstitutionStatusValue.Error, ktg.InstitutionStatus);
            Assert.Equal(Level.Institution, ktg.Fault.Level);
            Assert.Contains("#KTG", ktg.Fault.ErrorEndUserInformation);

            // DIAS takes the results of AHV (with persons), BVG (once completed) and tax at source;
            // the tax offices get no result query.
            Assert.Equal(new[] { "#AHV", "#QST-BE", "#QST-ZH" }, states.States.Where(x => x.ProcessInDIAS).Select(x => x.InstitutionId));
            Assert.Equal(InstitutionStatusValue.NotSupported, State(states, "Tax ZH").InstitutionStatus);
            // The tax office's addressee is known by its type name, Tax, and not by an "#" id.
            Assert.Equal(InstitutionType.Tax, State(states, "Tax ZH").Addessee.Name);
            Assert.Null(State(states, "Tax ZH").ResultXml);
            // Beispiel and Rossi live in BE and work in ZH: the BE tax office asks for completion.
            Assert.Null(State(states, "Tax ZH").CompletionAndResult);
            var taxBe = State(states, "Tax BE");
            Assert.Equal(InstitutionStatusValue.NotSupported, taxBe.InstitutionStatus);
            // The completion link for Tax BE contains the credentials key after "/completion/".
            Assert.Contains("/completion/" + taxBe.CompletionAndResult.Credentials.Key, taxBe.CompletionAndResult.Completion.Url);
            Assert.Equal("Die Lohndaten müssen bei der Institution vervollständigt werden.", taxBe.StatusMessage);
            // Open only for the pension fund's completion.
            Assert.False(entry.FullyConfirmed);
        }

        [Fact]
        public void OfflineDeclarationWritesTheSignedAndTheEncryptedRequest()
        {
            // Offline nothing is sent, so the entry has no job to wait for.
            var entry = Declare(offline: true);

            Assert.Equal(SubmissionMode.Offline, entry.SubmissionMode);
            Assert.Matches("^offline_[0-9]{14}$", entry.DeclarationId);
            // With no feedback to wait for, an offline entry counts as fully confirmed at once.
            Assert.True(entry.FullyConfirmed);
            Assert.Contains("encrypted", Path.GetFileName(entry.ElmXmlEncrypted));
            // There are two request files, the signed one and the encrypted one, and no response
            // file.
            Assert.Equal(2, Files(entry, "DeclareSalaryRequest_").Length);
            Assert.Empty(Files(entry, "DeclareSalaryResponse"));
            // The encrypted file still reads as a request, and the second tax-at-source
            // institution in it is #QST-ZH.
            Assert.Equal("#QST-ZH", ElmUtils.DeclareSalaryRequestFromFile(entry.ElmXmlEncrypted).SalaryDeclaration.Company.Institutions.TaxAtSource[1].institutionID);
        }

        [Fact]
        public void TestFlagAndSubstitutionReachTheRequest()
        {
            var first = Declare();

            // The second declaration is a test that replaces the first by its id.
            var second = Declare(test: true, substitution: first.DeclarationId);

            Assert.True(second.TestCase);
            Assert.True(second.IsSubstitution);
            Assert.Equal(first.DeclarationId, second.SubstitutedDeclarationId);
            var sent = ElmUtils.DeclareSalaryRequestFromFile(second.ElmXmlSigned);
            Assert.NotNull(sent.RequestContext.TestCase);
            Assert.Equal(first.DeclarationId, sent.Substitution.PredecessorDeclarationIDWithAcceptedState);
            // The first declaration's request has no TestCase element, so the flag is set only
            // when asked for.
            Assert.Null(ElmUtils.DeclareSalaryRequestFromFile(first.ElmXmlSigned).RequestContext.TestCase);
        }

        [Fact]
        public void ServiceFaultBecomesAnElmExceptionWithItsFaultInformation()
        {
            var ex = Assert.Throws<ElmException>(() => Declare(substitution: "D-unbekannt"));

            Assert.Equal("Bei der Lohndatenübermittlung ist ein Fehler aufgetreten.", ex.Message);
            Assert.Equal(Level.Transmission, ex.Fault.Level);
            Assert.Equal("Anfrage (Client)", ex.Fault.CodeDescription);
            Assert.Contains("D-unbekannt", ex.Fault.ErrorEndUserInformation);
            var reason = Assert.Single(ex.Fault.Notifications);
            Assert.Equal(3006, reason.Code);
            // The fault's single notification, code 3006, repeats the end-user text. The
            // declaration is not archived.
            Assert.Equal(ex.Fault.ErrorEndUserInformation, reason.Description);
            Assert.Empty(ArchiveProvider.ReadAllArchiveEntries());
        }

        [Fact]
        public void StoppedServiceGivesTheProgramsMessage()
        {
            var entry = Declare();
            // Nothing listens on a freshly freed port, so both later calls fail at the connection.
            // Dispose restores the endpoint file afterwards.
            PointEndpointAt(DistributorProcess.FreePort());

            Assert.Equal("Fehler beim Ping.", Assert.Throws<ElmException>(() => Transmitter.Ping()).Message);
            var ex = Assert.Throws<ElmException>(() => Feedback(entry));
            Assert.Equal("Bei der Statusabfrage ist ein Fehler aufgetreten.", ex.Message);
            // A connection failure keeps the WebException as the inner exception and carries no
            // service fault.
            Assert.IsType<WebException>(ex.InnerException);
            Assert.Null(ex.Fault);
            // A failed query stores no states and writes no InstitutionStates file.
            Assert.Null(entry.LatestInstitutionStates);
            Assert.Empty(Files(entry, "InstitutionStates"));
        }
    }
}
