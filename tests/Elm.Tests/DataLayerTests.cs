/*
 * Exercises the program's data layer against the sample declaration in the test output's data
 * folder: loading and validation, the addressee list and writing it back, the request type's XML
 * round trip, the archive, and how faults are turned into messages. Each test instance gets its
 * own temporary folder. The constructor creates it and points the shared ArchiveFolder setting at
 * it, and Dispose deletes it with everything in it. Because the settings object is shared, the
 * "Program settings" collection keeps these tests from running in parallel with other tests that
 * change it. Copy writes edited text copies of the sample into the folder, Load parses a file into
 * a TransmissionDocument, and Transmit and State build archive entries and institution states.
 */
using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Syvevia.Elm.BusinessLogic;
using Syvevia.Elm.Entities;
using Syvevia.Elm.Properties;
using Xunit;

namespace Elm.Tests
{
    /// <summary>
    /// The program's data layer as the program calls it: the declaration loaded and checked, its
    /// addressees and staff, the request read from it, and the archive.
    /// </summary>
    [Collection("Program settings")]
    public class DataLayerTests : IDisposable
    {
        /// <summary>
        /// Sample declaration next to the test assembly; it is internal so InstitutionReportTests
        /// can load the same file.
        /// </summary>
        internal static readonly string Sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "Lohndeklaration.xml");
        /// <summary>
        /// A new GUID in "N" form (32 hex digits, no dashes) for each test instance, so instances
        /// never share a folder.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "elm-tests-" + Guid.NewGuid().ToString("N"));

        public DataLayerTests()
        {
            Directory.CreateDirectory(dir);
            // Settings.Default is shared by the whole process. After this line, archive entries
            // from the tests land in this folder and not in any earlier-configured archive.
            Settings.Default.ArchiveFolder = dir;
        }

        public void Dispose()
        {
            // The delete is recursive because the tests leave copies, request files and archive
            // output beneath the folder.
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Returns the document even when loading fails, so callers check IsValid and
        /// ErrorDescription instead of the boolean that LoadXmlFile returns.
        /// </summary>
        private static TransmissionDocument Load(string file)
        {
            var document = new TransmissionDocument();
            document.LoadXmlFile(file);
            return document;
        }

        private string Copy(Func<string, string> change)
        {
            // A random name, so one test can write several variants of the sample side by side
            // without collisions.
            var file = Path.Combine(dir, Guid.NewGuid().ToString("N") + ".xml");
            // change receives the full sample text and returns the text to write; the identity
            // lambda x => x gives a plain writable copy.
            File.WriteAllText(file, change(File.ReadAllText(Sample)));
            return file;
        }

        [Fact]
        public void SampleLoadsWithVersionStaffAndType()
        {
            // Loads the shared sample directly; nothing in this test writes to it.
            var document = Load(Sample);

            Assert.True(document.IsValid, document.ErrorDescription);
            Assert.Equal("4", document.SalaryStandardVersion);
            Assert.Equal(DeclarationType.Elm, document.DeclarationType);
            // The sample carries declared data only, no result part.
            Assert.False(document.ContainsResult);
            Assert.True(document.ContainsTaxAtSource);
            // Staff keeps the order of the persons in the file.
            Assert.Equal(new[] { "Muster", "Beispiel", "Rossi", "Costa" }, document.Staff.Select(x => x.LastName));
            // Index 2 is the third person; the array comparison checks number, first name and
            // address fields in one assertion.
            var rossi = document.Staff[2];
            Assert.Equal(new[] { "1003", "Luca", "Lorrainestrasse 8", "Bern", "BE" }, new[] { rossi.EmployeeNumber, rossi.FirstName, rossi.Street, rossi.City, rossi.Canton });
        }

        [Fact]
        public void BrokenDeclarationIsRefusedWithTheValidatorsMessage()
        {
            // Dropping one required element must fail validation, and the validator's message must
            // name that element.
            var document = Load(Copy(x => x.Replace("<Lastname>Rossi</Lastname>", "")));

            Assert.False(document.IsValid);
            Assert.Contains("Lastname", document.ErrorDescription);
            // A null path is refused with false, not with an exception.
            Assert.False(new TransmissionDocument().LoadXmlFile(null));
            // Changing the namespace date to one the validator does not know also makes the
            // document invalid.
            Assert.False(Load(Copy(x => x.Replace("sd/20130514", "sd/19990101"))).IsValid);

            // Loaded at the same time (the feedback check in the background and the user), each
            // declaration keeps its own result.
            var broken = Copy(x => x.Replace("<Lastname>Rossi</Lastname>", ""));
            // Ten rounds give the two parallel loads a chance to overlap; each round must still
            // give the broken file its own failure and the sample its own success.
            for (int i = 0; i < 10; i++)
            {
                // Both tasks start before either Result is read, so the two loads can run at the
                // same time.
                var loads = new[] { Task.Run(() => Load(broken)), Task.Run(() => Load(Sample)) };
                Assert.False(loads[0].Result.IsValid);
                Assert.True(loads[1].Result.IsValid, loads[1].Result.ErrorDescription);
            }
        }

        [Fact]
        public void AddresseesComeFromTheInstitutionsAndChangesAreWrittenBack()
        {
            // An identity copy, because ChangeAddressees writes into the file it was loaded from,
            // and the shared sample must stay untouched.
            var file = Copy(x => x);
            var document = Load(file);

            // The addressees follow the institutions in file order, and each of the two
            // tax-at-source cantons gets its own addressee.
            Assert.Equal(
                new[] { "#AHV", "#BVG", "#FAK", "#KTG", "#UVG", "#UVGZ", "#QST-BE", "#QST-ZH", "#TAX", "#BFS" },
                document.Addresses.Select(x => x.InstitutionId));
            Assert.Equal(
                new[] { InstitutionType.AhvAvg, InstitutionType.BvgLpp, InstitutionType.FakCaf, InstitutionType.KtgAmc, InstitutionType.UvgLaa, InstitutionType.UvgzLaac, InstitutionType.TaxAtSource, InstitutionType.TaxAtSource, InstitutionType.Tax, InstitutionType.Statistic },
                document.Addresses.Select(x => x.Name).ToArray());
            // In the sample, exactly one addressee is not processed by the distributor.
            Assert.Equal("#UVGZ", document.Addresses.Single(x => !x.ProcessByDistributor).InstitutionId);
            // ToString joins the institution ID and the institution's name with " - ".
            Assert.Equal("#BVG - Vorsorgestiftung Holz", document.Addresses[1].ToString());
            // The short institution label is followed by the canton for a tax-at-source addressee.
            Assert.Equal("QuSt - Quellensteuer ZH", document.Addresses[7].ToInstitutionDescription());

            // This swaps the flags: AHV is excluded and UVGZ (index 5) is included, so AHV becomes
            // the single excluded addressee that the reload must show.
            document.Addresses[0].ProcessByDistributor = false;
            document.Addresses[5].ProcessByDistributor = true;
            // Persists the current ProcessByDistributor flags into the loaded file.
            document.ChangeAddressees();

            var reloaded = Load(file);
            // The rewritten file must still pass validation.
            Assert.True(reloaded.IsValid, reloaded.ErrorDescription);
            Assert.Equal("#AHV", reloaded.Addresses.Single(x => !x.ProcessByDistributor).InstitutionId);
        }

        [Fact]
        public void RequestReadFromTheDeclarationCarriesItWhole()
        {
            // The sample's root element is a DeclareSalaryRequest, so the declaration file
            // deserializes straight into the request type.
            var serializer = new XmlSerializer(typeof(DeclareSalaryRequest));
            DeclareSalaryRequest request;
            using (var stream = File.OpenRead(Sample))
            {
                request = (DeclareSalaryRequest)serializer.Deserialize(stream);
            }

            var institutions = request.SalaryDeclaration.Company.Institutions;
            // TaxAtSource is an array with one entry per canton, in file order.
            Assert.Equal(new[] { "BE", "ZH" }, institutions.TaxAtSource.Select(x => x.CantonID));
            Assert.Equal("Taggeld Versicherung AG", institutions.KTGAMC[0].InsuranceCompanyName);
            // Fills two optional members before writing; the written file must still load as
            // valid.
            request.RequestContext.TestCase = new EmptyType();
            request.Substitution = new SubstitutionType { PredecessorDeclarationIDWithAcceptedState = "D-1" };

            var file = Path.Combine(dir, "request.xml");
            using (var stream = File.Create(file))
            {
                serializer.Serialize(stream, request);
            }

            // Reloads through the program's loader. The same person and addressee counts as the
            // sample show that the round trip lost nothing.
            var sent = Load(file);
            Assert.True(sent.IsValid, sent.ErrorDescription);
            Assert.Equal(4, sent.Staff.Count);
            Assert.Equal(10, sent.Addresses.Count);
            // The serialized output must keep this element under its schema name.
            Assert.Contains("<GeneralSalaryDeclarationDescription", File.ReadAllText(file));
        }

        /// <summary>
        /// Builds an archive entry the way a send does. It makes a fresh working directory, copies
        /// the declaration into it as ELM.xml and as DeclareSalaryRequest.xml, then creates the
        /// entry from the loaded copy, a request carrying only a transmission date, and the given
        /// response. A null response stands for an offline send.
        /// </summary>
        private ArchiveEntry Transmit(DeclareSalaryResponse response)
        {
            var working = ArchiveProvider.CreateWorkingDirectory();
            File.Copy(Sample, Path.Combine(working, "ELM.xml"));
            File.Copy(Sample, Path.Combine(working, "DeclareSalaryRequest.xml"));
            // The fixed transmission date is what the offline declaration ID is built from.
            var request = new DeclareSalaryRequest { RequestContext = new RequestContextType { TransmissionDate = new DateTime(2015, 1, 20, 9, 30, 5) } };
            return ArchiveProvider.CreateNewArchiveEntry(Load(Path.Combine(working, "ELM.xml")), request, response);
        }

        /// <summary>
        /// One AHV institution state that combines a distributor status with an institution status,
        /// so tests can mix success and pending states.
        /// </summary>
        private static InstitutionState State(ItemChoiceType2 distributorStatus, InstitutionStatusValue institutionStatus)
        {
            return new InstitutionState
            {
                InstitutionId = "#AHV",
                Addessee = new Addressee("#AHV", "AHV-AVS", true),
                DistributorStatus = distributorStatus,
                InstitutionStatus = institutionStatus
            };
        }

        [Fact]
        public void ArchivedEntryIsListedBackWithItsStates()
        {
            var entry = Transmit(new DeclareSalaryResponse { ResponseContext = new ResponseContextType { DeclarationID = "D-4711" }, JobKey = "J-1" });
            // The declaration ID and job key come from the response; the company name comes from
            // the declaration.
            Assert.Equal(new[] { "D-4711", "Muster Holzbau AG", "J-1" }, new[] { entry.DeclarationId, entry.Company, entry.JobKey });
            Assert.Equal(SubmissionMode.Online, entry.SubmissionMode);
            // No institution states have been saved yet, so the entry is not confirmed.
            Assert.False(entry.FullyConfirmed);
            // The signed copy is the DeclareSalaryRequest.xml that Transmit placed in the working
            // directory.
            Assert.Equal("DeclareSalaryRequest.xml", Path.GetFileName(entry.ElmXmlSigned));

            // Saves a new institution file for the entry; with its only state successful, the
            // entry counts as confirmed.
            ArchiveProvider.SaveNewInstitutionStates(entry, new InstitutionStates { States = new[] { State(ItemChoiceType2.SuccessResponse, InstitutionStatusValue.Success) } });

            // Reading the archive back finds only this entry, because the archive folder was
            // created for this test.
            var listed = ArchiveProvider.ReadAllArchiveEntries().Single();
            Assert.Equal(DeclarationType.Elm, listed.DeclarationType);
            Assert.True(listed.FullyConfirmed);
            // LatestInstitutionFile points at the file just saved, and the addressee read from it
            // maps back to the AHV institution type.
            var state = ArchiveProvider.ReadInstitutionStates(listed.LatestInstitutionFile).States.Single();
            Assert.Equal(InstitutionType.AhvAvg, state.Addessee.Name);
            Assert.Equal(DisplayState.Success, state.DisplayState);

            // Without a response, the ID is "offline_" followed by the transmission date and time
            // as yyyyMMddHHmmss, and the entry counts as confirmed at once.
            var offline = Transmit(null);
            Assert.Equal("offline_20150120093005", offline.DeclarationId);
            Assert.True(offline.FullyConfirmed);
        }

        /// <summary>
        /// The first saved state is always a success, so the second decides. Only a finally
        /// processed distributor status counts as done; a pending request, a processing institution
        /// or a missing completion release keeps the entry open.
        /// </summary>
        [Theory]
        [InlineData(ItemChoiceType2.FinallyProcessed, InstitutionStatusValue.None, true)]
        [InlineData(ItemChoiceType2.RequestPending, InstitutionStatusValue.None, false)]
        [InlineData(ItemChoiceType2.SuccessResponse, InstitutionStatusValue.Processing, false)]
        [InlineData(ItemChoiceType2.SuccessResponse, InstitutionStatusValue.CompletionReleaseIsMissing, false)]
        public void EntryIsConfirmedWhenNoInstitutionIsPending(ItemChoiceType2 distributorStatus, InstitutionStatusValue institutionStatus, bool confirmed)
        {
            var entry = Transmit(new DeclareSalaryResponse { ResponseContext = new ResponseContextType { DeclarationID = "D-1" } });

            ArchiveProvider.SaveNewInstitutionStates(entry, new InstitutionStates { States = new[] { State(ItemChoiceType2.SuccessResponse, InstitutionStatusValue.Success), State(distributorStatus, institutionStatus) } });

            // The same entry object is read, so SaveNewInstitutionStates updates FullyConfirmed on
            // it in place.
            Assert.Equal(confirmed, entry.FullyConfirmed);
        }

        [Fact]
        public void FaultInformationComesFromTheFault()
        {
            // A fault without detail: the end-user text is the fault reason, the code "Server" is
            // described as "Dienst (Server)", and the quality level is unknown. No notifications
            // are produced.
            var plain = FaultInformation.FromFault(Level.Distributor, new FaultException(new FaultReason("Dienst nicht bereit"), new FaultCode("Server")));
            Assert.Equal(new[] { "Dienst nicht bereit", "Dienst (Server)", "Unbekannt" }, new[] { plain.ErrorEndUserInformation, plain.CodeDescription, plain.QualityLevelDescription });
            Assert.Equal(Level.Distributor, plain.Level);
            Assert.Empty(plain.Notifications);

            var detail = new ErrorResponseType
            {
                QualityLevel = QualityLevelType.Level_2,
                ErrorEndUserInformation = "Deklaration abgelehnt",
                Notification = new[] { new NotificationType1 { QualityLevel = QualityLevelType.Level_2, DescriptionCode = "42", Description = "Person ohne Lohn" } }
            };
            // A typed fault with an ErrorResponseType. Its end-user text wins over the reason "x",
            // the code "Client" becomes "Anfrage (Client)", and the quality level text comes from
            // QualityLevel.
            var detailed = FaultInformation.FromFault(Level.Transmission, new FaultException<ErrorResponseType>(detail, new FaultReason("x"), new FaultCode("Client")));
            Assert.Equal(new[] { "Deklaration abgelehnt", "Anfrage (Client)", "Qualitätsstufe 2" }, new[] { detailed.ErrorEndUserInformation, detailed.CodeDescription, detailed.QualityLevelDescription });
            var notification = detailed.Notifications.Single();
            // The notification's code string "42" is parsed into the integer 42, and its level 2
            // gives Error severity.
            Assert.Equal(42, notification.Code);
            Assert.Equal(NotificationSeverity.Error, notification.Severity);
            // The notification takes the Level passed to FromFault, not a level of its own.
            Assert.Equal(Level.Transmission, notification.Level);

            // An institution status of Error shows as Error even though the distributor succeeded,
            // and the status message is the fault's end-user text.
            var state = new InstitutionState { DistributorStatus = ItemChoiceType2.SuccessResponse, InstitutionStatus = InstitutionStatusValue.Error, Fault = detailed };
            Assert.Equal(DisplayState.Error, state.DisplayState);
            Assert.Equal("Deklaration abgelehnt", state.StatusMessage);
        }
    }
}
