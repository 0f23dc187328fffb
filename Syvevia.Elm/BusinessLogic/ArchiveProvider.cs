/*
 * Keeps the archive as one subfolder per declaration under the configured archive folder, plus a
 * Working subfolder that collects the files of the transmission in progress.
 * CreateWorkingDirectory empties Working, and CreateNewArchiveEntry then renames it after the
 * declaration id, writes the entry's XML description into it and reads it back. Institution state
 * snapshots are added later as time-stamped files, and each save updates the entry's latest-file
 * pointer and confirmation flag before rewriting the entry XML. ReadAllArchiveEntries rebuilds
 * entries from every subfolder except Working.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Syvevia.Elm.Entities;
using System.Xml.Serialization;
using Syvevia.Elm.Properties;
using System.Linq;
using System.Globalization;

namespace Syvevia.Elm.BusinessLogic
{
    /// <summary>
    /// Performs read and write operation on the elm archive including signed files.
    /// </summary>
    internal static class ArchiveProvider
    {
        /// <summary>
        /// Name of the staging subfolder; ReadAllArchiveEntries skips it and CreateNewArchiveEntry
        /// renames it.
        /// </summary>
        private const string workingDirectory = "Working";

        /// <summary>
        /// Reads every declaration folder in the archive; nothing is caught here, so one unreadable
        /// folder makes the whole call throw.
        /// </summary>
        public static ArchiveEntry[] ReadAllArchiveEntries()
        {
            var elements = new List<ArchiveEntry>();
            foreach (var directory in Directory.EnumerateDirectories(Settings.Default.ArchiveFolder))
            {
                if (Path.GetFileName(directory) != workingDirectory)
                {
                    elements.Add(ReadArchiveEntry(directory));
                }
            }

            return elements.ToArray();
        }

        /// <summary>
        /// Reads an archive entry from the specified archive folder.
        /// </summary>
        /// <param name="archiveFolder"></param>
        /// <returns></returns>
        private static ArchiveEntry ReadArchiveEntry(string archiveFolder)
        {
            // Expects a folder holding a file named after the folder plus .xml with the serialized
            // entry, ELM.xml with the transmitted document, and request files whose names start
            // with DeclareSalaryRequest or SynchronizeContractRequest.
            var files = Directory.EnumerateFiles(archiveFolder).ToArray();

            // read xml-file
            ArchiveEntry element = null;
            XmlSerializer formatter = new XmlSerializer(typeof(ArchiveEntry));
            using (FileStream stream = new FileStream(Path.Combine(archiveFolder, Path.GetFileName(archiveFolder) + ".xml"), FileMode.Open))
            {
                element = formatter.Deserialize(stream) as ArchiveEntry;
            }

            element.ElmXml = new TransmissionDocument();
            element.ElmXml.LoadXmlFile(files.FirstOrDefault(x => Path.GetFileName(x) == "ELM.xml"));
            // The signed file is the first name-matching request file in enumeration order; the
            // encrypted one must also have "encrypted" somewhere in its full path.
            element.ElmXmlSigned = files.FirstOrDefault(x => Path.GetFileName(x).StartsWith("DeclareSalaryRequest", StringComparison.OrdinalIgnoreCase) || Path.GetFileName(x).StartsWith("SynchronizeContractRequest", StringComparison.OrdinalIgnoreCase));
            element.ElmXmlEncrypted = files.Where(x => x.Contains("encrypted")).FirstOrDefault(x => Path.GetFileName(x).StartsWith("DeclareSalaryRequest", StringComparison.OrdinalIgnoreCase) || Path.GetFileName(x).StartsWith("SynchronizeContractRequest", StringComparison.OrdinalIgnoreCase));

            // Creation and change times come from the folder path's file-system timestamps, not
            // from the serialized entry.
            FileInfo fileInfo = new FileInfo(archiveFolder);
            element.DateCreated = fileInfo.CreationTime;
            element.DateChanged = fileInfo.LastWriteTime;

            return element;
        }

        /// <summary>
        /// Creates a new archive entry and saves it into the current archive folder.
        /// </summary>
        /// <param name="xml"></param>
        /// <param name="request"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static ArchiveEntry CreateNewArchiveEntry(TransmissionDocument xml, DeclareSalaryRequest request, DeclareSalaryResponse response)
        {
            if (xml == null)
            {
                throw new ArgumentNullException("xml");
            }

            // initialize an archive element
            var element = new ArchiveEntry();
            // A null response marks an offline submission, which gets a synthetic id and is marked
            // fully confirmed at once; otherwise id and job key come from the response.
            element.TransmissionDate = request.RequestContext.TransmissionDate;
            // The test flag is set by the mere presence of a TestCase element, whatever its
            // content.
            element.TestCase = request.RequestContext.TestCase != null;
            if ((request.Substitution != null) && (!string.IsNullOrEmpty(request.Substitution.PredecessorDeclarationIDWithAcceptedState)))
            {
                element.SubstitutedDeclarationId = request.Substitution.PredecessorDeclarationIDWithAcceptedState;
            }
            if (response != null)
            {
                element.SubmissionMode = SubmissionMode.Online;
                element.DeclarationId = response.ResponseContext.DeclarationID;
                element.JobKey = response.JobKey;
            }
            else
            {
                element.SubmissionMode = SubmissionMode.Offline;
                // Offline ids are "offline_" plus the transmission time to the second, so two
                // offline submissions in the same second map to the same folder and the second
                // move throws.
                element.DeclarationId = "offline_" + element.TransmissionDate.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                element.FullyConfirmed = true;
            }

            // create archive folder from declaration id
            var archiveFolder = Path.Combine(Settings.Default.ArchiveFolder, element.DeclarationId);
            // The Working folder must already hold the transmission files; the move has to come
            // before SaveArchiveEntry, which writes into the declaration folder and fails if that
            // folder is missing.
            Directory.Move(WorkingDirectory, Path.Combine(Settings.Default.ArchiveFolder, archiveFolder));

            // save archive element
            SaveArchiveEntry(element);

            // Reloading from disk fills ElmXml, the signed and encrypted file paths and the folder
            // timestamps, none of which the in-memory entry has.
            return ReadArchiveEntry(archiveFolder);
        }

        /// <summary>
        /// Creates a new archive entry and saves it into the current archive folder.
        /// </summary>
        /// <param name="xml"></param>
        /// <param name="request"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static ArchiveEntry CreateNewArchiveEntry(TransmissionDocument xml, SynchronizeContractRequest request, SynchronizeContractResponse response)
        {
            if (xml == null)
            {
                throw new ArgumentNullException("xml");
            }

            // initialize an archive element
            var element = new ArchiveEntry();
            // Same steps as the salary-declaration overload, applied to a contract synchronization
            // request and response.
            element.TransmissionDate = request.RequestContext.TransmissionDate;
            element.TestCase = request.RequestContext.TestCase != null;
            if ((request.Substitution != null) && (!string.IsNullOrEmpty(request.Substitution.PredecessorDeclarationIDWithAcceptedState)))
            {
                element.SubstitutedDeclarationId = request.Substitution.PredecessorDeclarationIDWithAcceptedState;
            }
            if (response != null)
            {
                element.SubmissionMode = SubmissionMode.Online;
                element.DeclarationId = response.ResponseContext.DeclarationID;
                element.JobKey = response.JobKey;
            }
            else
            {
                element.SubmissionMode = SubmissionMode.Offline;
                element.DeclarationId = "offline_" + element.TransmissionDate.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                element.FullyConfirmed = true;
            }

            // create archive folder from declaration id
            var archiveFolder = Path.Combine(Settings.Default.ArchiveFolder, element.DeclarationId);
            Directory.Move(WorkingDirectory, Path.Combine(Settings.Default.ArchiveFolder, archiveFolder));

            // save archive element
            SaveArchiveEntry(element);

            return ReadArchiveEntry(archiveFolder);
        }

        /// <summary>
        /// Writes the entry to its declaration folder's own XML file and replaces any earlier
        /// version; the folder must exist.
        /// </summary>
        public static void SaveArchiveEntry(ArchiveEntry archiveEntry)
        {
            if (archiveEntry == null)
            {
                throw new ArgumentNullException("archiveEntry");
            }

            XmlSerializer formatter = new XmlSerializer(typeof(ArchiveEntry));
            using (FileStream stream = new FileStream(Path.Combine(Settings.Default.ArchiveFolder, archiveEntry.DeclarationId, archiveEntry.DeclarationId + ".xml"), FileMode.Create))
            {
                formatter.Serialize(stream, archiveEntry);
            }
        }

        /// <summary>
        /// Deserializes a states snapshot from the given path; the file must exist, or
        /// FileMode.Open throws.
        /// </summary>
        public static InstitutionStates ReadInstitutionStates(string institutionStatesFile)
        {
            InstitutionStates institutionStates = null;

            XmlSerializer formatter = new XmlSerializer(typeof(InstitutionStates));
            using (FileStream stream = new FileStream(institutionStatesFile, FileMode.Open))
            {
                institutionStates = formatter.Deserialize(stream) as InstitutionStates;
            }

            return institutionStates;
        }

        /// <summary>
        /// Stores a new snapshot, then points the entry at it, recomputes FullyConfirmed and
        /// persists the entry, so after this call the entry XML names the newest snapshot file.
        /// </summary>
        public static string SaveNewInstitutionStates(ArchiveEntry archiveEntry, InstitutionStates institutionStates)
        {
            if (archiveEntry == null)
            {
                throw new ArgumentNullException("archiveEntry");
            }
            if (institutionStates == null)
            {
                throw new ArgumentNullException("institutionStates");
            }

            // The file-time suffix keeps every states snapshot, and FileMode.CreateNew fails
            // rather than overwriting if the name repeats.
            var institutionStatesFile = Path.Combine(Settings.Default.ArchiveFolder, archiveEntry.DeclarationId, "InstitutionStates_" + DateTime.Now.ToFileTime().ToString() + ".xml");
            XmlSerializer formatter = new XmlSerializer(typeof(InstitutionStates));

            using (FileStream stream = new FileStream(institutionStatesFile, FileMode.CreateNew))
            {
                formatter.Serialize(stream, institutionStates);
            }

            archiveEntry.LatestInstitutionFile = institutionStatesFile;
            archiveEntry.LatestInstitutionStates = institutionStates;
            archiveEntry.FullyConfirmed = IsFullyConfirmed(archiveEntry);
            SaveArchiveEntry(archiveEntry);

            return institutionStatesFile;
        }

        /// <summary>
        /// A fault in the snapshot short-circuits to true without looking at the individual states.
        /// </summary>
        private static bool IsFullyConfirmed(ArchiveEntry archiveEntry)
        {
            if (archiveEntry.LatestInstitutionStates.Fault != null)
            {
                return true;
            }

            // Confirmed only when every state is neither pending at the distributor nor
            // processing at the institution, and none is missing completion release. An empty
            // state list counts as confirmed.
            return !archiveEntry.LatestInstitutionStates.States.Any(
                    x => !((x.DistributorStatus != ItemChoiceType2.RequestPending) &&
                          (x.InstitutionStatus != InstitutionStatusValue.Processing)) ||
                         (x.InstitutionStatus == InstitutionStatusValue.CompletionReleaseIsMissing));
        }

        /// <summary>
        /// Compare all elements of the old (if there is an old one) with the new institution states.
        /// Updates the latest institution file.
        /// </summary>
        /// <param name="archiveEntry"></param>
        /// <param name="newInstitutionStates"></param>
        public static bool CompareAndUpdateInstitutionStates(ArchiveEntry archiveEntry, InstitutionStates newInstitutionStates)
        {
            // The previous path is captured first because SaveNewInstitutionStates overwrites
            // LatestInstitutionFile. The method returns true when there is no earlier snapshot
            // (File.Exists is false for a null path) or when the two files' text differs, and
            // false when no new states are given. The new snapshot is saved even when its text is
            // identical to the old one.
            var oldInstitutionStatesFile = archiveEntry.LatestInstitutionFile;

            if (newInstitutionStates != null)
            {
                var institutionStatesFile = SaveNewInstitutionStates(archiveEntry, newInstitutionStates);
                if (File.Exists(oldInstitutionStatesFile))
                {
                    return File.ReadAllText(oldInstitutionStatesFile) != File.ReadAllText(institutionStatesFile);
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Deletes any leftover Working folder with its contents before recreating it, so files
        /// from an unfinished earlier transmission do not mix into the next entry.
        /// </summary>
        public static string CreateWorkingDirectory()
        {
            var wd = WorkingDirectory;
            if (Directory.Exists(wd))
            {
                Directory.Delete(wd, true);
            }

            Directory.CreateDirectory(wd);

            return wd;
        }

        /// <summary>
        /// Full path of the staging folder under the configured archive folder.
        /// </summary>
        public static string WorkingDirectory
        {
            get
            {
                return Path.Combine(Settings.Default.ArchiveFolder, workingDirectory);
            }
        }
    }
}
