/*
 * Sends payroll declarations and contract synchronizations to the declaration service and collects
 * their status and per-institution results. Every operation builds a fresh ElmProxy through
 * GetElmProxy from the current endpoint settings, then points its request and response file names
 * into a working or archive folder so the exchanged XML stays on disk. A declaration is sent
 * through DeclareSalaryOrSynchronizeContract, which yields an archive entry.
 * GetStatusAndResultFromDeclareSalaryOrSynchronizeContract later reads that entry back, asks for
 * the job status and fetches each institution's result through a callback. It reuses cached
 * institution states that are no longer pending. Failures are wrapped in ElmException, and SOAP
 * faults also get a FaultInformation tagged with the level at which they occurred.
 */
namespace Syvevia.Elm.BusinessLogic
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Security;
    using System.ServiceModel;
    using System.Xml;
    using System.Xml.Schema;
    using Entities;
    using Properties;
    using Brirelio;
    using Brirelio.Elm.Transmitter;

    /// <summary>
    /// Suppresses the code-analysis coupling warning, since the class touches many generated
    /// request, response, identification and result types.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    internal static class Transmitter
    {
        /// <summary>
        /// Sends a ping carrying the local time and builds a readable message from the reply. A
        /// returned server time more than five minutes away from the sent time adds a clock
        /// warning. A null reply gives only the "request written" message.
        /// </summary>
        public static PingResult Ping()
        {
            try
            {
                // The ping's request and response XML files are placed in the directory returned
                // here, under fixed names, so a later ping in the same directory writes to the
                // same names.
                var workingDirectory = ArchiveProvider.CreateWorkingDirectory();

                // Settings are loaded anew on every call, so changed endpoint settings take effect
                // at the next ping without restarting anything.
                var settings = EndpointSettingsProvider.LoadCurrentEndpointSettings();

                var elmProxy = GetElmProxy(settings);
                // Must come after GetElmProxy, which has already copied the protection level from
                // the settings; this assignment replaces that value with None for the ping only.
                elmProxy.ProtectionLevel = ProtectionLevel.None;
                elmProxy.RequestFilename = Path.Combine(workingDirectory, "PingRequest.xml");
                elmProxy.ResponseFilename = Path.Combine(workingDirectory, "PingResponse.xml");
                // The request keeps this local timestamp, and the comparison below measures the
                // server's answer against it rather than against the time the reply arrives.
                var request = new PingRequest { SystemDateTime = DateTime.Now };

                var response = elmProxy.Ping(request);

                if (response != null)
                {
                    string additionalMessage = null;

                    // Math.Abs makes the check work in both directions. Example: sent at 10:00:00,
                    // server reports 10:06:30, giving 6.5 minutes, which is more than 5, so the
                    // note is added. A server at 09:57:00 gives 3 and adds nothing.
                    if (Math.Abs((response.SystemDateTime - request.SystemDateTime).TotalMinutes) > 5)
                    {
                        // Three line breaks separate the clock note from the server time line in
                        // the final message.
                        additionalMessage = string.Format(Environment.NewLine + Environment.NewLine + Environment.NewLine +
                            "Achtung, die gemessene Differenz der Server- und der lokalen Systemzeit beträgt mehr als 5 Minuten.");
                    }

                    // The server time is concatenated with DateTime's default formatting, and a
                    // null additionalMessage adds nothing to the string.
                    return new PingResult
                    {
                        Message = "Ping-Vorgang erfolgreich ausgeführt." + "\n" +
                        "Server-Systemzeit: " + response.SystemDateTime + additionalMessage
                    };
                }
                else
                {
                    // Reached when the proxy returns no response object; the result then only
                    // reports that the request was written.
                    return new PingResult { Message = "Anfrage erfolgreich geschrieben" };
                }
            }
            catch (Exception ex)
            {
                // Every failure is wrapped here, including ones from creating the directory or
                // loading settings, and no Fault is attached, unlike in the other operations.
                throw new ElmException("Fehler beim Ping.", ex);
            }
        }

        /// <summary>
        /// Sends test values to the service and checks what comes back. It checks the server's own
        /// correctness flags, compares the echoed text to what was sent, and recomputes the sum and
        /// difference locally. The message lists each mismatch and then the raw echoed values.
        /// </summary>
        public static InteroperabilityResult CheckInteroperability(InteroperabilityParameter parameter)
        {
            // Checked outside the try block, so a null parameter surfaces as ArgumentNullException
            // and is not wrapped into ElmException.
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }

            try
            {
                var workingDirectory = ArchiveProvider.CreateWorkingDirectory();

                var settings = EndpointSettingsProvider.LoadCurrentEndpointSettings();

                // All test values come from the caller; only the timestamp is taken from the local
                // clock at request creation.
                var request = new CheckInteroperabilityRequest
                {
                    UmlautString = parameter.UmlautString,
                    FirstOperand = parameter.FirstOperand,
                    SecondOperand = parameter.SecondOperand,
                    SystemDateTime = DateTime.Now,
                    MonitoringID = parameter.MonitoringId
                };

                var elmProxy = GetElmProxy(settings);
                // Unlike Ping, the protection level is taken from the parameter, replacing the
                // value GetElmProxy copied from the settings.
                elmProxy.ProtectionLevel = parameter.ProtectionLevel;
                elmProxy.RequestFilename = Path.Combine(workingDirectory, "InteroperabilityRequest.xml");
                elmProxy.ResponseFilename = Path.Combine(workingDirectory, "InteroperabilityResponse.xml");
                var response = elmProxy.CheckInteroperability(request);
                string message = null;

                if (response != null)
                {
                    // Each failed check appends one line, so an empty builder after all checks
                    // means every check passed.
                    var errors = new System.Text.StringBuilder();

                    // These two checks use flags computed by the server; the three that follow are
                    // computed locally from the echoed values.
                    if (!response.UmlautStringIsCorrect)
                    {
                        errors.AppendLine("- UmlautString ist nicht korrekt");
                    }

                    if (!response.FirstOperandIsCorrect)
                    {
                        errors.AppendLine("- FirstOperand ist nicht korrekt");
                    }

                    // Compared case-insensitively and ordinally. If parameter.UmlautString is
                    // null, Equals throws a NullReferenceException, which the general catch below
                    // wraps into an ElmException.
                    if (!parameter.UmlautString.Equals(response.UmlautString, StringComparison.OrdinalIgnoreCase))
                    {
                        errors.AppendLine("- UmlautString ist nicht korrekt");
                    }

                    // Example: FirstOperand 7 and SecondOperand 3 expect AdditionResult 10; any
                    // other echoed sum adds the addition line.
                    if (parameter.FirstOperand + parameter.SecondOperand != response.AdditionResult)
                    {
                        errors.AppendLine("- AdditionResult ist nicht korrekt");
                    }

                    // With the same operands, 7 minus 3 gives 4. Operand order matters here, so a
                    // server that swaps them and answers -4 is reported.
                    if (parameter.FirstOperand - parameter.SecondOperand != response.SubtractionResult)
                    {
                        errors.AppendLine("- SubtractionResult ist nicht korrekt");
                    }

                    // An empty builder yields the success text; otherwise the header is followed
                    // by the collected lines, which already end in line breaks.
                    if (string.IsNullOrEmpty(errors.ToString()))
                    {
                        message = "Die Interoperabilitätsprüfung wurde erfolgreich ausgeführt!";
                    }
                    else
                    {
                        message = "Bei der Interoperabilitätsprüfung sind Fehler aufgetreten:" + Environment.NewLine + errors;
                    }

                    // The echoed values are appended in both cases, so a successful check still
                    // shows what the server returned.
                    message += Environment.NewLine + Environment.NewLine +
                        "UmlautString: " + response.UmlautString + Environment.NewLine +
                        "AdditionResult: " + response.AdditionResult + Environment.NewLine +
                        "SubtractionResult: " + response.SubtractionResult + Environment.NewLine +
                        "SystemDateTime: " + response.SystemDateTime;

                    // The difference is truncated toward zero by the int cast and is negative when
                    // the server is behind. Example: server 10:45:50 against local 10:00:00 gives
                    // 45.8, which becomes 45. Server 10:30:59 gives 30.98, which becomes 30 and
                    // triggers no note.
                    var differenceInMinutes = (int)response.SystemDateTime.Subtract(DateTime.Now).TotalMinutes;

                    // The threshold here is 30 minutes, and it is measured against the time the
                    // reply is processed rather than the request's own timestamp.
                    if (Math.Abs(differenceInMinutes) > 30)
                    {
                        message += Environment.NewLine + Environment.NewLine +
                            string.Format(CultureInfo.CurrentUICulture, "Bitte prüfen Sie Ihre Systemzeit. Wir haben eine Zeitdifferenz von {0} Minuten gemessen.", differenceInMinutes);
                    }

                    return new InteroperabilityResult { Message = message };
                }
                else
                {
                    // A null response from the proxy gives the same "request written" message as
                    // in Ping.
                    return new InteroperabilityResult { Message = "Anfrage erfolgreich geschrieben" };
                }
            }
            catch (FaultException ex)
            {
                // SOAP faults get a FaultInformation at Transmission level, so callers can show
                // the service's fault details and not just the message text.
                throw new ElmException("Fehler beim Interopability-Check.", ex) { Fault = FaultInformation.FromFault(Level.Transmission, ex) };
            }
            catch (Exception ex)
            {
                // All other failures, including schema validation errors raised by the proxy's
                // validation handler, are wrapped without a Fault.
                throw new ElmException("Fehler beim Interopability-Check.", ex);
            }
        }

        /// <summary>
        /// Signs a declaration file in place by letting the proxy build a DeclareSalary request
        /// without sending it online. The signed request file the proxy writes then replaces the
        /// original file under its original name.
        /// </summary>
        public static void SignXml(string xmlFileName)
        {
            // Both null and empty names throw ArgumentNullException, and this happens before the
            // try block, so they are not wrapped.
            if (string.IsNullOrEmpty(xmlFileName))
            {
                throw new ArgumentNullException("xmlFileName");
            }

            try
            {
                var settings = EndpointSettingsProvider.LoadCurrentEndpointSettings();

                var elmProxy = GetElmProxy(settings);
                // Online is false here, and the return value of DeclareSalary below is discarded;
                // only the request file the proxy writes is used afterwards.
                elmProxy.Online = false;

                // Path.GetTempFileName creates an empty .tmp file and returns its path; swapping
                // the extension gives an .xml name in the temp folder for the proxy to write the
                // request to.
                elmProxy.RequestFilename = Path.GetTempFileName().Replace(".tmp", ".xml");
                elmProxy.ResponseFilename = Path.GetTempFileName().Replace(".tmp", ".xml");

                // The caller's file is parsed into a request, and only its MonitoringID is
                // overwritten from the current settings before it is handed to the proxy.
                var request = ElmUtils.DeclareSalaryRequestFromFile(xmlFileName);
                request.RequestContext.MonitoringID = settings.MonitoringId;

                // Called only for the request file it produces; any response is ignored.
                elmProxy.DeclareSalary(request);

                // Searches the temp folder for files starting with the request file's base name
                // and ending in .xml. Example: for tmpA1B2.xml the pattern tmpA1B2*.xml matches
                // tmpA1B2.xml as well as any suffixed variant. The first match is taken.
                var fileWithRequest = Directory.GetFiles(Path.GetDirectoryName(elmProxy.RequestFilename), Path.GetFileNameWithoutExtension(elmProxy.RequestFilename) + "*.xml").FirstOrDefault();

                if (!string.IsNullOrEmpty(fileWithRequest))
                {
                    // File.Move throws when the target exists, so the original is deleted first,
                    // and the signed file then takes over its exact path.
                    File.Delete(xmlFileName);
                    File.Move(fileWithRequest, xmlFileName);
                }
                else
                {
                    // This exception is itself caught by the general catch below and rewrapped, so
                    // the caller sees the generic prefix, a line break and then this message.
                    throw new ElmException(string.Format(CultureInfo.CurrentCulture, "Beim Signieren der Datei ist ein Fehler aufgetreten. Datei '{0}' wurde nicht signiert!", xmlFileName));
                }
            }
            catch (FaultException ex)
            {
                // Only the fault's message text is kept; neither the inner exception nor a
                // FaultInformation is attached here.
                throw new ElmException(string.Format(CultureInfo.CurrentCulture, "Beim Signieren der Datei ist ein Fehler aufgetreten. \n{0}", ex.Message));
            }
            catch (Exception ex)
            {
                // Wraps every other failure the same way, including the ElmException thrown above
                // when no signed file was found.
                throw new ElmException(string.Format(CultureInfo.CurrentCulture, "Beim Signieren der Datei ist ein Fehler aufgetreten. \n{0}", ex.Message));
            }
        }

        /// <summary>
        /// Routes a document by its declaration type. AHV or BVG pre-adjustments go to
        /// SynchronizeContract and every other type goes to DeclareSalary. Both return the archive
        /// entry created for the transmission.
        /// </summary>
        public static ArchiveEntry DeclareSalaryOrSynchronizeContract(TransmissionDocument xml, bool offline, bool test, string substitutionDeclarationId)
        {
            if (xml == null)
            {
                // Checked here as well as in the two targets, so a null document fails before the
                // declaration type is read.
                throw new ArgumentNullException("xml");
            }

            ArchiveEntry archiveEntry = null;

            if (xml.DeclarationType == DeclarationType.AhvPreAdjustment || xml.DeclarationType == DeclarationType.BvgPreAdjustment)
            {
                archiveEntry = SynchronizeContract(xml, offline, test, substitutionDeclarationId);
            }
            else
            {
                archiveEntry = DeclareSalary(xml, offline, test, substitutionDeclarationId);
            }

            return archiveEntry;
        }

        /// <summary>
        /// Returns the per-institution states of a transmitted job, or null while the job is
        /// unfinished or has no plausible notifications. States already stored for the entry
        /// short-circuit the status query, and their finished institutions are not queried again.
        /// </summary>
        public static InstitutionStates GetStatusAndResultFromDeclareSalaryOrSynchronizeContract(ArchiveEntry archiveEntry, ReportProgressCaller reportProgress)
        {
            try
            {
                // A null archiveEntry fails with a NullReferenceException at the first member
                // access below; that exception is not an ElmException and passes through the catch
                // unchanged.
                var settings = EndpointSettingsProvider.LoadCurrentEndpointSettings();

                // Loads the stored states lazily, only when a latest institution file is recorded
                // and nothing is loaded yet, so repeated calls on the same entry reuse the object.
                if (!string.IsNullOrEmpty(archiveEntry.LatestInstitutionFile) && archiveEntry.LatestInstitutionStates == null)
                {
                    archiveEntry.LatestInstitutionStates = ArchiveProvider.ReadInstitutionStates(archiveEntry.LatestInstitutionFile);
                }

                // Uses the same two pre-adjustment types as DeclareSalaryOrSynchronizeContract, so
                // an entry is always queried with the operation it was sent with.
                if (archiveEntry.ElmXml.DeclarationType == DeclarationType.AhvPreAdjustment || archiveEntry.ElmXml.DeclarationType == DeclarationType.BvgPreAdjustment)
                {
                    // The signed XML from the archive is parsed into a request again, so each call
                    // works on a fresh request object whose context can be changed freely.
                    var synchronizeContractRequest = ElmUtils.SynchronizeContractRequestFromFile(archiveEntry.ElmXmlSigned);
                    synchronizeContractRequest.RequestContext.MonitoringID = settings.MonitoringId;

                    var jobFinished = false;
                    PlausibleNotificationsType plausibleNotifications = null;

                    // Stored states imply the job had already finished, so their plausible
                    // notifications are reused and no status request is sent.
                    if (archiveEntry.LatestInstitutionStates != null)
                    {
                        jobFinished = true;
                        plausibleNotifications = archiveEntry.LatestInstitutionStates.PlausibleNotifications;
                    }
                    else
                    {
                        // A status query is made only when nothing is stored; its Item is cast
                        // with as, so any other item type yields null and the method returns null.
                        var result = GetStatusFromSynchronizeContract(archiveEntry);

                        jobFinished = result.JobFinished;
                        plausibleNotifications = result.PlausibilityState.Item as PlausibleNotificationsType;
                    }

                    // Both conditions are required. A job that is still running, or whose
                    // plausibility item is not a PlausibleNotificationsType, produces no states
                    // and ends at the final return null.
                    if (jobFinished && plausibleNotifications != null)
                    {
                        var institutionStates = new InstitutionStates();
                        institutionStates.PlausibleNotifications = plausibleNotifications;
                        // The lambda captures the declaration id and this request, so the shared
                        // helper can fetch results without knowing which operation is in use.
                        // ToArray copies the returned array.
                        institutionStates.States = GetResultFromDeclareSalaryOrSynchronizeContract(archiveEntry, plausibleNotifications, synchronizeContractRequest.SalaryDeclaration.Company.Institutions, d => GetResultFromSynchronizeContract(archiveEntry.DeclarationId, synchronizeContractRequest, d), reportProgress).ToArray();
                        return institutionStates;
                    }
                }
                else
                {
                    // Mirrors the branch above for salary declarations, reading the signed request
                    // again from the archive entry.
                    var declareSalaryRequest = ElmUtils.DeclareSalaryRequestFromFile(archiveEntry.ElmXmlSigned);
                    declareSalaryRequest.RequestContext.MonitoringID = settings.MonitoringId;
                    var requestContext = declareSalaryRequest.RequestContext;
                    // The context object is shared with every later result query for this request,
                    // and GetResultFromDeclareSalary sets yet another random RequestID before each
                    // one.
                    requestContext.RequestID = ElmUtils.GetRandomRequestID();

                    var jobFinished = false;
                    PlausibleNotificationsType plausibleNotifications = null;

                    if (archiveEntry.LatestInstitutionStates != null)
                    {
                        jobFinished = true;
                        plausibleNotifications = archiveEntry.LatestInstitutionStates.PlausibleNotifications;
                    }
                    else
                    {
                        // Queries the declare-salary job status only when no stored states exist
                        // for this entry.
                        var result = GetStatusFromDeclareSalary(archiveEntry);

                        jobFinished = result.JobFinished;
                        plausibleNotifications = result.PlausibilityState.Item as PlausibleNotificationsType;
                    }

                    if (jobFinished && plausibleNotifications != null)
                    {
                        var institutionStates = new InstitutionStates();
                        institutionStates.PlausibleNotifications = plausibleNotifications;
                        // Same as the synchronize branch, but each pending institution's result is
                        // fetched through GetResultFromDeclareSalary.
                        institutionStates.States = GetResultFromDeclareSalaryOrSynchronizeContract(archiveEntry, plausibleNotifications, declareSalaryRequest.SalaryDeclaration.Company.Institutions, d => GetResultFromDeclareSalary(archiveEntry.DeclarationId, declareSalaryRequest, d), reportProgress).ToArray();
                        return institutionStates;
                    }
                }

                // Reached when the job is unfinished or the plausibility state holds no
                // PlausibleNotificationsType.
                return null;
            }
            catch (ElmException ex)
            {
                // Only ElmException is caught. When it carries a fault, a states record holding
                // just the fault is saved before rethrowing, so the archive shows why the run
                // stopped. Other failures leave the archive untouched.
                if (ex.Fault != null)
                {
                    ArchiveProvider.SaveNewInstitutionStates(archiveEntry, new InstitutionStates { Fault = ex.Fault });
                }
                // Rethrows with throw; so the original stack trace is kept for the caller.
                throw;
            }
        }

        /// <summary>
        /// Builds one InstitutionState per addressed institution in a fixed order: AHVAVS, BVGLPP,
        /// FAKCAF, KTGAMC, UVGLAA, UVGZLAAC, TaxAtSource, then the Tax cantons and Statistic from
        /// the job state. Each institution's stored state is reused unless IsInstitutionPending
        /// says it needs fetching again. A fetched state gets its Addessee from the document's
        /// address list.
        /// </summary>
        private static InstitutionState[] GetResultFromDeclareSalaryOrSynchronizeContract(ArchiveEntry archiveEntry, PlausibleNotificationsType notificationType, CustomerIdentificationType institutions, GetResultCallback getResultCallback, ReportProgressCaller reportProgressDelegate)
        {
            // These checks run before any progress is reported, and ArgumentNullException is not
            // an ElmException, so the caller's catch lets it through.
            if (archiveEntry == null)
            {
                throw new ArgumentNullException("archiveEntry");
            }

            if (notificationType == null)
            {
                throw new ArgumentNullException("notificationType");
            }

            if (institutions == null)
            {
                throw new ArgumentNullException("institutions");
            }

            // The two counters only feed the progress delegate; they do not affect which states
            // are returned.
            var institutionsStates = new List<InstitutionState>();
            var countInstances = 0;
            var countInstancesDone = 0;

            if (notificationType != null)
            {
                // The summary entry is only added when the distributor sent infos or warnings.
                // Example: one warning and two infos give three notifications and the code
                // warning; two infos alone give the code ok.
                if (notificationType.Info != null || notificationType.Warning != null)
                {
                    var institutionState = new InstitutionState();
                    var notificationPlausibilityList = new List<NotificationInformation>();

                    // This entry has no Addessee, so the cache lookups below never match it, and
                    // it is rebuilt from the current notifications on each call.
                    institutionState.InstitutionId = "Distributor";
                    notificationPlausibilityList.AddRange(GetNotification(Level.Distributor, NotificationSeverity.Warning, notificationType.Warning));
                    notificationPlausibilityList.AddRange(GetNotification(Level.Distributor, NotificationSeverity.Info, notificationType.Info));
                    institutionState.DistributorStatus = ItemChoiceType2.SuccessResponse;
                    institutionState.DistributorSuccessResponseCode = notificationPlausibilityList.Any(x => x.Severity == NotificationSeverity.Warning) ? ResponseCodeType.warning : ResponseCodeType.ok;
                    institutionState.Notifications = notificationPlausibilityList.ToArray();

                    institutionsStates.Add(institutionState);
                }

                // The total is only computed when a delegate is given. Example: 2 AHVAVS, 1
                // BVGLPP, 3 Tax cantons and a Statistic state give 2 + 1 + 3 + 1 = 7.
                if (reportProgressDelegate != null)
                {
                    // Null institution arrays count as zero; notificationType.JobState itself is
                    // dereferenced without a check.
                    countInstances = (institutions.AHVAVS == null ? 0 : institutions.AHVAVS.Length)
                    + (institutions.BVGLPP == null ? 0 : institutions.BVGLPP.Length)
                    + (institutions.FAKCAF == null ? 0 : institutions.FAKCAF.Length)
                    + (institutions.KTGAMC == null ? 0 : institutions.KTGAMC.Length)
                    + (institutions.TaxAtSource == null ? 0 : institutions.TaxAtSource.Length)
                    + (institutions.UVGLAA == null ? 0 : institutions.UVGLAA.Length)
                    + (institutions.UVGZLAAC == null ? 0 : institutions.UVGZLAAC.Length)
                    + (notificationType.JobState.Tax == null ? 0 : notificationType.JobState.Tax.Length) +
                    (notificationType.JobState.Statistic == null ? 0 : 1);

                    // The first report is always (total, 0), before any institution is handled.
                    reportProgressDelegate(countInstances, countInstancesDone);
                }

                if (institutions.AHVAVS != null)
                {
                    foreach (var institution in institutions.AHVAVS)
                    {
                        // Progress is reported before each institution, so the done count lags by
                        // one. With 7 institutions the reports run (7,0), (7,0), (7,1) through
                        // (7,6), and this method never reports (7,7).
                        if (reportProgressDelegate != null)
                        {
                            reportProgressDelegate(countInstances, countInstancesDone);
                        }

                        InstitutionState state = null;

                        if (archiveEntry.LatestInstitutionStates != null)
                        {
                            // A stored state matches on addressee name and institution id; entries
                            // without an Addessee, such as the distributor summary, are skipped,
                            // and among duplicates the first wins.
                            state = archiveEntry.LatestInstitutionStates.States.FirstOrDefault(x => x.Addessee != null && x.Addessee.Name == InstitutionType.AhvAvg && x.InstitutionId == institution.institutionID);
                        }

                        // A missing stored state also counts as pending, so on the first pass
                        // every institution is fetched through the helper.
                        if (IsInstitutionPending(state))
                        {
                            // The helper builds a new state from the job state and the
                            // institution's own result query.
                            state = GetResultFromDeclareSalaryOrSynchronizeContractAHVAVS(institution, notificationType, getResultCallback);
                            // Single throws InvalidOperationException unless exactly one address
                            // in the document matches the type and id. That exception is not an
                            // ElmException, so it stops the whole run.
                            state.Addessee = archiveEntry.ElmXml.Addresses.Single(x => x.Name == InstitutionType.AhvAvg && x.InstitutionId == state.InstitutionId);
                            institutionsStates.Add(state);
                        }
                        else
                        {
                            // A stored state that is no longer pending is reused as it is, and no
                            // request is sent for it.
                            institutionsStates.Add(state);
                        }

                        countInstancesDone++;
                    }
                }

                // Same reuse-or-fetch pattern as the AHVAVS group, matched on the BvgLpp addressee
                // name.
                if (institutions.BVGLPP != null)
                {
                    foreach (var institution in institutions.BVGLPP)
                    {
                        if (reportProgressDelegate != null)
                        {
                            reportProgressDelegate(countInstances, countInstancesDone);
                        }

                        InstitutionState state = null;

                        if (archiveEntry.LatestInstitutionStates != null)
                        {
                            state = archiveEntry.LatestInstitutionStates.States.FirstOrDefault(x => x.Addessee != null && x.Addessee.Name == InstitutionType.BvgLpp && x.InstitutionId == institution.institutionID);
                        }

                        if (IsInstitutionPending(state))
                        {
                            // The BVGLPP helper decides the status from the result item's runtime
                            // type rather than by parsing an element name.
                            state = GetResultFromDeclareSalaryOrSynchronizeContractBVGLPP(institution, notificationType, getResultCallback);
                            state.Addessee = archiveEntry.ElmXml.Addresses.Single(x => x.Name == InstitutionType.BvgLpp && x.InstitutionId == state.InstitutionId);
                            institutionsStates.Add(state);
                        }
                        else
                        {
                            institutionsStates.Add(state);
                        }

                        countInstancesDone++;
                    }
                }

                // Same pattern for the FAKCAF group, matched on the FakCaf addressee name and
                // institution id.
                if (institutions.FAKCAF != null)
                {
                    foreach (var institution in institutions.FAKCAF)
                    {
                        if (reportProgressDelegate != null)
                        {
                            reportProgressDelegate(countInstances, countInstancesDone);
                        }

                        InstitutionState state = null;

                        if (archiveEntry.LatestInstitutionStates != null)
                        {
                            state = archiveEntry.LatestInstitutionStates.States.FirstOrDefault(x => x.Addessee != null && x.Addessee.Name == InstitutionType.FakCaf && x.InstitutionId == institution.institutionID);
                        }

                        if (IsInstitutionPending(state))
                        {
                            state = GetResultFromDeclareSalaryOrSynchronizeContractFAKCAF(institution, notificationType, getResultCallback);
                            state.Addessee = archiveEntry.ElmXml.Addresses.Single(x => x.Name == InstitutionType.FakCaf && x.InstitutionId == state.InstitutionId);
                            institutionsStates.Add(state);
                        }
                        else
                        {
                            institutionsStates.Add(state);
                        }

                        countInstancesDone++;
                    }
                }

                // Same pattern for the KTGAMC group; the ids are unchanged but the addressee name
                // is KtgAmc.
                if (institutions.KTGAMC != null)
                {
                    foreach (var institution in institutions.KTGAMC)
                    {
                        if (reportProgressDelegate != null)
                        {
                            reportProgressDelegate(countInstances, countInstancesDone);
                        }

                        InstitutionState state = null;

                        if (archiveEntry.LatestInstitutionStates != null)
                        {
                            state = archiveEntry.LatestInstitutionStates.States.FirstOrDefault(x => x.Addessee != null && x.Addessee.Name == InstitutionType.KtgAmc && x.InstitutionId == institution.institutionID);
                        }

                        if (IsInstitutionPending(state))
                        {
                            state = GetResultFromDeclareSalaryOrSynchronizeContractKTGAMC(institution, notificationType, getResultCallback);
                            state.Addessee = archiveEntry.ElmXml.Addresses.Single(x => x.Name == InstitutionType.KtgAmc && x.InstitutionId == state.InstitutionId);
                            institutionsStates.Add(state);
                        }
                        else
                        {
                            institutionsStates.Add(state);
                        }

                        countInstancesDone++;
                    }
                }

                // Same pattern for the UVGLAA group, matched on the UvgLaa addressee name.
                if (institutions.UVGLAA != null)
                {
                    foreach (var institution in institutions.UVGLAA)
                    {
                        if (reportProgressDelegate != null)
                        {
                            reportProgressDelegate(countInstances, countInstancesDone);
                        }

                        InstitutionState state = null;

                        if (archiveEntry.LatestInstitutionStates != null)
                        {
                            state = archiveEntry.LatestInstitutionStates.States.FirstOrDefault(x => x.Addessee != null && x.Addessee.Name == InstitutionType.UvgLaa && x.InstitutionId == institution.institutionID);
                        }

                        if (IsInstitutionPending(state))
                        {
                            state = GetResultFromDeclareSalaryOrSynchronizeContractUVGLAA(institution, notificationType, getResultCallback);
                            state.Addessee = archiveEntry.ElmXml.Addresses.Single(x => x.Name == InstitutionType.UvgLaa && x.InstitutionId == state.InstitutionId);
                            institutionsStates.Add(state);
                        }
                        else
                        {
                            institutionsStates.Add(state);
                        }

                        countInstancesDone++;
                    }
                }

                // Same pattern for the UVGZLAAC group, matched on the UvgzLaac addressee name.
                if (institutions.UVGZLAAC != null)
                {
                    foreach (var institution in institutions.UVGZLAAC)
                    {
                        if (reportProgressDelegate != null)
                        {
                            reportProgressDelegate(countInstances, countInstancesDone);
                        }

                        InstitutionState state = null;

                        if (archiveEntry.LatestInstitutionStates != null)
                        {
                            state = archiveEntry.LatestInstitutionStates.States.FirstOrDefault(x => x.Addessee != null && x.Addessee.Name == InstitutionType.UvgzLaac && x.InstitutionId == institution.institutionID);
                        }

                        if (IsInstitutionPending(state))
                        {
                            state = GetResultFromDeclareSalaryOrSynchronizeContractUVGZLAAC(institution, notificationType, getResultCallback);
                            state.Addessee = archiveEntry.ElmXml.Addresses.Single(x => x.Name == InstitutionType.UvgzLaac && x.InstitutionId == state.InstitutionId);
                            institutionsStates.Add(state);
                        }
                        else
                        {
                            institutionsStates.Add(state);
                        }

                        countInstancesDone++;
                    }
                }

                // Handled after all insurance groups, although the progress total adds the
                // TaxAtSource count before the UVG counts; only the sum matters there.
                if (institutions.TaxAtSource != null)
                {
                    foreach (var institution in institutions.TaxAtSource)
                    {
                        if (reportProgressDelegate != null)
                        {
                            reportProgressDelegate(countInstances, countInstancesDone);
                        }

                        InstitutionState state = null;

                        if (archiveEntry.LatestInstitutionStates != null)
                        {
                            state = archiveEntry.LatestInstitutionStates.States.FirstOrDefault(x => x.Addessee != null && x.Addessee.Name == InstitutionType.TaxAtSource && x.InstitutionId == institution.institutionID);
                        }

                        if (IsInstitutionPending(state))
                        {
                            state = GetResultFromDeclareSalaryOrSynchronizeContractTaxAtSource(institution, notificationType, getResultCallback);
                            state.Addessee = archiveEntry.ElmXml.Addresses.Single(x => x.Name == InstitutionType.TaxAtSource && x.InstitutionId == state.InstitutionId);
                            institutionsStates.Add(state);
                        }
                        else
                        {
                            institutionsStates.Add(state);
                        }

                        countInstancesDone++;
                    }
                }

                // Tax entries come from the job state rather than from the request's institutions,
                // one per canton reported by the distributor.
                if (notificationType.JobState.Tax != null)
                {
                    foreach (var institution in notificationType.JobState.Tax)
                    {
                        if (reportProgressDelegate != null)
                        {
                            reportProgressDelegate(countInstances, countInstancesDone);
                        }

                        InstitutionState state = null;

                        if (archiveEntry.LatestInstitutionStates != null)
                        {
                            // Tax states are matched by canton rather than institution id,
                            // comparing the canton's ToString form with the stored CantonId.
                            state = archiveEntry.LatestInstitutionStates.States.FirstOrDefault(x => x.Addessee != null && x.Addessee.Name == InstitutionType.Tax && x.Addessee.CantonId == institution.canton.ToString());
                        }

                        if (IsInstitutionPending(state))
                        {
                            // The Tax helper takes no callback, so no result query is sent for
                            // these entries.
                            state = GetResultFromDeclareSalaryOrSynchronizeContractTax(institution);
                            // The addressee is built here from the canton instead of being looked
                            // up in the document's address list.
                            state.Addessee = new Addressee { Name = InstitutionType.Tax, CantonId = institution.canton.ToString() };
                            institutionsStates.Add(state);
                        }
                        else
                        {
                            institutionsStates.Add(state);
                        }

                        countInstancesDone++;
                    }
                }

                // Statistic has at most one entry, so no loop is needed and the cache lookup
                // matches on the addressee name alone.
                if (notificationType.JobState.Statistic != null)
                {
                    if (reportProgressDelegate != null)
                    {
                        reportProgressDelegate(countInstances, countInstancesDone);
                    }

                    InstitutionState state = null;

                    if (archiveEntry.LatestInstitutionStates != null)
                    {
                        state = archiveEntry.LatestInstitutionStates.States.FirstOrDefault(x => x.Addessee != null && x.Addessee.Name == InstitutionType.Statistic);
                    }

                    if (IsInstitutionPending(state))
                    {
                        // Receives the job state's Statistic element and uses the callback for the
                        // actual result query.
                        state = GetResultFromDeclareSalaryOrSynchronizeContractStatistic(notificationType.JobState.Statistic, getResultCallback);
                        state.Addessee = new Addressee { Name = InstitutionType.Statistic };
                        institutionsStates.Add(state);
                    }
                    else
                    {
                        institutionsStates.Add(state);
                    }

                    countInstancesDone++;
                }

                // Cached and freshly fetched states appear in the same fixed order as the groups
                // above, after the optional distributor summary.
                return institutionsStates.ToArray();
            }

            return null;
        }

        /// <summary>
        /// Combines the distributor's job state for one AHVAVS institution with that institution's
        /// own result. The state is found by institution id in the job state. On distributor
        /// success it reads notifications and credentials and queries the result through the
        /// callback. The element name of the result decides the status.
        /// </summary>
        private static InstitutionState GetResultFromDeclareSalaryOrSynchronizeContractAHVAVS(AHVAVSCustomerIdentificationType institutionRequest, PlausibleNotificationsType notificationType, GetResultCallback getResultCallback)
        {
            var notifications = new List<NotificationInformation>();
            var institutionState = new InstitutionState();

            institutionState.InstitutionId = institutionRequest.institutionID;

            // Senden der Lohndaten
            var workingState = notificationType.JobState.AHVAVS.FirstOrDefault(x => x.institutionIDRef == institutionRequest.institutionID);

            if (workingState != null)
            {
                // ItemElementName tells which choice Item holds, so the casts below rely on it
                // matching the item's type.
                institutionState.DistributorStatus = workingState.ItemElementName;

                if (institutionState.DistributorStatus == ItemChoiceType2.SuccessResponse)
                {
                    institutionState.DistributorSuccessResponse = workingState.Item as SuccessResponseType;
                    // The distributor's response code is copied out so it stays readable without
                    // the response object.
                    institutionState.DistributorSuccessResponseCode = institutionState.DistributorSuccessResponse.ResponseState.Code;

                    notifications.AddRange(GetNotification(Level.Distributor, NotificationSeverity.Warning, institutionState.DistributorSuccessResponse.ResponseState.Warning));
                    notifications.AddRange(GetNotification(Level.Distributor, NotificationSeverity.Info, institutionState.DistributorSuccessResponse.ResponseState.Info));

                    // CompletionAndResult is kept on the state as returned by the distributor.
                    institutionState.CompletionAndResult = institutionState.DistributorSuccessResponse.CompletionAndResult;

                    // The credentials from the distributor's success response are passed to the
                    // institution result query as Key and Password.
                    var credentials = GetCredentials(institutionState.DistributorSuccessResponse);

                    // The identification sent with the result query repeats the institution's
                    // numbers from the request, wrapped in the consumer type the result operation
                    // expects.
                    var domain = new DomainIdentificationType
                    {
                        Item = new AHVAVSIdentificationType
                        {
                            Institution = new AHVAVSCustomerIdentificationConsumerType
                            {
                                AKCCBranchNumber = institutionRequest.AKCCBranchNumber,
                                AKCCCustomerNumber = institutionRequest.AKCCCustomerNumber,
                                AKCCSubNumber = institutionRequest.AKCCSubNumber,
                                Comment = institutionRequest.Comment
                            },
                            Key = credentials.Key,
                            Password = credentials.Password
                        }
                    };

                    // Ausführen der Monatsmeldung (je Einrichtung)
                    try
                    {
                        // Runs GetResultFromDeclareSalary or GetResultFromSynchronizeContract,
                        // depending on which lambda the top-level method passed in.
                        var providerResult = getResultCallback(domain);

                        // The path of the archived result file, or null when the query left no
                        // response file.
                        institutionState.ResultXml = providerResult.ResultFile;

                        var statusResult = providerResult.SalaryResult.Item as AHVAVSSalaryResultType;

                        notifications.AddRange(GetNotification(Level.Institution, NotificationSeverity.Warning, statusResult.Warning));
                        notifications.AddRange(GetNotification(Level.Institution, NotificationSeverity.Info, statusResult.Info));

                        // Maps the result's element name onto InstitutionStatusValue by enum name.
                        // Example: an element name Processing yields
                        // InstitutionStatusValue.Processing; a name with no matching member makes
                        // Enum.Parse throw ArgumentException.
                        institutionState.InstitutionStatus = (InstitutionStatusValue)Enum.Parse(typeof(InstitutionStatusValue), statusResult.ItemElementName.ToString());

                        switch (institutionState.InstitutionStatus)
                        {
                            case InstitutionStatusValue.Processing:
                                var processingResult = statusResult.Item as AHVAVSProcessingType;

                                // The generated Specified flag marks whether ExpectedAvailability
                                // was present, so the date is only copied when it is flagged.
                                if (processingResult.ExpectedAvailabilitySpecified)
                                {
                                    institutionState.InstitutionExpectedAvailability = processingResult.ExpectedAvailability;
                                }

                                break;
                            case InstitutionStatusValue.Success:
                                var successResult = statusResult.Item as AHVAVSSuccessType;

                                if (successResult.Items != null)
                                {
                                    // Only the first summary item is looked at; any other item
                                    // types in Items are ignored.
                                    var summaryResult = successResult.Items.FirstOrDefault(x => x is AHVAVSSummaryType) as AHVAVSSummaryType;

                                    if (summaryResult != null)
                                    {
                                        // Example: a summary with NumberOfPersonTags 0 leaves
                                        // ProcessInDIAS false, while 3 sets it.
                                        if (summaryResult.NumberOfPersonTags != 0)
                                        {
                                            institutionState.ProcessInDIAS = true;
                                        }
                                    }
                                }

                                break;
                            case InstitutionStatusValue.Error:
                                institutionState.Fault = FaultInformation.FromErrorResponse(Level.Institution, statusResult.Item as ErrorResponseType);
                                break;
                        }
                    }
                    catch (ElmException ex)
                    {
                        // A faulted ElmException marks only this institution as Error and lets the
                        // loop go on with the others. One without a fault is rethrown and ends the
                        // whole run.
                        if (ex.Fault != null)
                        {
                            institutionState.InstitutionStatus = InstitutionStatusValue.Error;
                            institutionState.Fault = ex.Fault;
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
                else if (institutionState.DistributorStatus == ItemChoiceType2.ErrorResponse)
                {
                    // A distributor error response records the fault at Distributor level, and no
                    // institution query is made.
                    institutionState.Fault = FaultInformation.FromErrorResponse(Level.Distributor, workingState.Item as ErrorResponseType);
                }
            }
            else
            {
                // No job state for this institution: it is marked NotAvailable and stays
                // pending-free, since NotAvailable is not one of the pending states.
                institutionState.DistributorStatus = ItemChoiceType2.NotAvailable;
            }

            // Notifications gathered from both levels are stored at the end, even when the result
            // query failed with a fault.
            institutionState.Notifications = notifications.ToArray();

            return institutionState;
        }

        /// <summary>
        /// Same flow as the AHVAVS helper for a BVGLPP institution. The status comes from the
        /// result item's runtime type, and a minimal result state marks the institution as waiting
        /// for completion release.
        /// </summary>
        private static InstitutionState GetResultFromDeclareSalaryOrSynchronizeContractBVGLPP(BVGLPPCustomerIdentificationMultiType institutionRequest, PlausibleNotificationsType notificationType, GetResultCallback getResultCallback)
        {
            var notifications = new List<NotificationInformation>();
            var institutionState = new InstitutionState();

            institutionState.InstitutionId = institutionRequest.institutionID;

            // Senden der Lohndaten
            var workingState = notificationType.JobState.BVGLPP.FirstOrDefault(x => x.institutionIDRef == institutionRequest.institutionID);

            if (workingState != null)
            {
                institutionState.DistributorStatus = workingState.ItemElementName;

                if (institutionState.DistributorStatus == ItemChoiceType2.SuccessResponse)
                {
                    institutionState.DistributorSuccessResponse = workingState.Item as SuccessResponseType;
                    institutionState.DistributorSuccessResponseCode = institutionState.DistributorSuccessResponse.ResponseState.Code;

                    notifications.AddRange(GetNotification(Level.Distributor, NotificationSeverity.Warning, institutionState.DistributorSuccessResponse.ResponseState.Warning));
                    notifications.AddRange(GetNotification(Level.Distributor, NotificationSeverity.Info, institutionState.DistributorSuccessResponse.ResponseState.Info));

                    institutionState.CompletionAndResult = institutionState.DistributorSuccessResponse.CompletionAndResult;

                    var credentials = GetCredentials(institutionState.DistributorSuccessResponse);

                    // The BVGLPP identification carries more request fields than the AHVAVS one:
                    // contract, customer, validity date, insurer, insurance id and payroll unit.
                    var domain = new DomainIdentificationType
                    {
                        Item = new BVGLPPIdentificationType
                        {
                            Institution = new BVGLPPCustomerIdentificationMultiConsumerType
                            {
                                ContractIdentity = institutionRequest.ContractIdentity,
                                CustomerIdentity = institutionRequest.CustomerIdentity,
                                GeneralValidAsOf = institutionRequest.GeneralValidAsOf,
                                InsuranceCompanyName = institutionRequest.InsuranceCompanyName,
                                InsuranceID = institutionRequest.InsuranceID,
                                PayrollUnit = institutionRequest.PayrollUnit,
                                Comment = institutionRequest.Comment
                            },
                            Key = credentials.Key,
                            Password = credentials.Password
                        }
                    };

                    // Ausführen der Monatsmeldung (je Einrichtung)
                    try
                    {
                        var providerResult = getResultCallback(domain);

                        institutionState.ResultXml = providerResult.ResultFile;

                        var statusResult = providerResult.SalaryResult.Item as BVGLPPSalaryResultType;

                        notifications.AddRange(GetNotification(Level.Institution, NotificationSeverity.Warning, statusResult.Warning));
                        notifications.AddRange(GetNotification(Level.Institution, NotificationSeverity.Info, statusResult.Info));

                        // The checks run in order and the first match wins; an item of none of
                        // these types leaves InstitutionStatus at its default value.
                        if (statusResult.Item is BVGLPPProcessingType)
                        {
                            institutionState.InstitutionStatus = InstitutionStatusValue.Processing;
                            var processingResult = statusResult.Item as BVGLPPProcessingType;

                            if (processingResult.ExpectedAvailabilitySpecified)
                            {
                                institutionState.InstitutionExpectedAvailability = processingResult.ExpectedAvailability;
                            }
                        }
                        else if (statusResult.Item is BVGLPPSuccessType)
                        {
                            institutionState.InstitutionStatus = InstitutionStatusValue.Success;
                            // Unlike AHVAVS, any BVGLPP success sets ProcessInDIAS without looking
                            // at a summary.
                            institutionState.ProcessInDIAS = true;
                        }
                        else if (statusResult.Item is BVGLPPMinimalResultStateType)
                        {
                            // CompletionReleaseIsMissing counts as pending in
                            // IsInstitutionPending, so this institution is queried again on the
                            // next call.
                            institutionState.InstitutionStatus = InstitutionStatusValue.CompletionReleaseIsMissing;
                        }
                        else if (statusResult.Item is ErrorResponseType)
                        {
                            institutionState.InstitutionStatus = InstitutionStatusValue.Error;
                            institutionState.Fault = FaultInformation.FromErrorResponse(Level.Institution, statusResult.Item as ErrorResponseType);
                        }
                    }
                    catch (ElmException ex)
                    {
                        if (ex.Fault != null)
                        {
                            institutionState.InstitutionStatus = InstitutionStatusValue.Error;
                            institutionState.Fault = ex.Fault;
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
                else if (institutionState.DistributorStatus == ItemChoiceType2.ErrorResponse)
                {
                    institutionState.Fault = FaultInformation.FromErrorResponse(Level.Distributor, workingState.Item as ErrorResponseType);
                }
            }
            else
            {
                institutionState.DistributorStatus = ItemChoiceType2.NotAvailable;
            }

            institutionState.Notifications = notifications.ToArray();

            return institutionState;
        }

        /// <summary>
        /// Same flow as the AHVAVS helper for a FAKCAF institution, using the FAKCAF branch,
        /// customer and sub numbers for the identification.
        /// </summary>
        private static InstitutionState GetResultFromDeclareSalaryOrSynchronizeContractFAKCAF(FAKCAFCustomerIdentificationType institutionRequest, PlausibleNotificationsType notificationType, GetResultCallback getResultCallback)
        {
            var notifications = new List<NotificationInformation>();
            var institutionState = new InstitutionState();

            institutionState.InstitutionId = institutionRequest.institutionID;

            // Senden der Lohndaten
            var workingState = notificationType.JobState.FAKCAF.FirstOrDefault(x => x.institutionIDRef == institutionRequest.institutionID);

            if (workingState != null)
            {
                institutionState.DistributorStatus = workingState.ItemElementName;

                if (institutionState.DistributorStatus == ItemChoiceType2.SuccessResponse)
                {
                    institutionState.DistributorSuccessResponse = workingState.Item as SuccessResponseType;
                    institutionState.DistributorSuccessResponseCode = institutionState.DistributorSuccessResponse.ResponseState.Code;

                    notifications.AddRange(GetNotification(Level.Distributor, NotificationSeverity.Warning, institutionState.DistributorSuccessResponse.ResponseState.Warning));
                    notifications.AddRange(GetNotification(Level.Distributor, NotificationSeverity.Info, institutionState.DistributorSuccessResponse.ResponseState.Info));

                    institutionState.CompletionAndResult = institutionState.DistributorSuccessResponse.CompletionAndResult;

                    var credentials = GetCredentials(institutionState.DistributorSuccessResponse);

                    var domain = new DomainIdentificationType
                    {
                        Item = new FAKCAFIdentificationType
                        {
                            Institution = new FAKCAFCustomerIdentificationConsumerType
                            {
                                FAKCAFBranchNumber = institutionRequest.FAKCAFBranchNumber,
                                FAKCAFCustomerNumber = institutionRequest.FAKCAFCustomerNumber,
                                FAKCAFSubNumber = institutionRequest.FAKCAFSubNumber,
                                Comment = institutionRequest.Comment
                            },
                            Key = credentials.Key,
                            Password = credentials.Password
                        }
                    };

                    // Ausführen der Monatsmeldung (je Einrichtung)
                    try
                    {
                        var providerResult = getResultCallback(domain);

                        institutionState.ResultXml = providerResult.ResultFile;

                        var statusResult = providerResult.SalaryResult.Item as FAKCAFSalaryResultType;

                        notifications.AddRange(GetNotification(Level.Institution, NotificationSeverity.Warning, statusResult.Warning));
                        notifications.AddRange(GetNotification(Level.Institution, NotificationSeverity.Info, statusResult.Info));

                        // Uses the same name mapping as AHVAVS; a Success status adds nothing to
                        // the state beyond the status itself.
                        institutionState.InstitutionStatus = (InstitutionStatusValue)Enum.Parse(typeof(InstitutionStatusValue), statusResult.ItemElementName.ToString());

                        switch (institutionState.InstitutionStatus)
                        {
                            case InstitutionStatusValue.Processing:
                                var processingResult = statusResult.Item as FAKCAFProcessingType;

                                if (processingResult.ExpectedAvailabilitySpecified)
                                {
                                    institutionState.InstitutionExpectedAvailability = processingResult.ExpectedAvailability;
                                }

                                break;
                            case InstitutionStatusValue.Success:
                                break;
                            case InstitutionStatusValue.Error:
                                institutionState.Fault = FaultInformation.FromErrorResponse(Level.Institution, statusResult.Item as ErrorResponseType);
                                break;
                        }
                    }
                    catch (ElmException ex)
                    {
                        if (ex.Fault != null)
                        {
                            institutionState.InstitutionStatus = InstitutionStatusValue.Error;
                            institutionState.Fault = ex.Fault;
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
                else if (institutionState.DistributorStatus == ItemChoiceType2.ErrorResponse)
                {
                    institutionState.Fault = FaultInformation.FromErrorResponse(Level.Distributor, workingState.Item as ErrorResponseType);
                }
            }
            else
            {
                institutionState.DistributorStatus = ItemChoiceType2.NotAvailable;
            }

            institutionState.Notifications = notifications.ToArray();

            return institutionState;
        }

        /// <summary>
        /// KTGAMC variant; its identification takes only the contract, customer, insurer, insurance
        /// id and comment from the generic request type.
        /// </summary>
        private static InstitutionState GetResultFromDeclareSalaryOrSynchronizeContractKTGAMC(GenericCustomerIdentificationMultiType institutionRequest, PlausibleNotificationsType notificationType, GetResultCallback getResultCallback)
        {
            var notifications = new List<NotificationInformation>();
            var institutionState = new InstitutionState();

            institutionState.InstitutionId = institutionRequest.institutionID;

            // Senden der Lohndaten
            var workingState = notificationType.JobState.KTGAMC.FirstOrDefault(x => x.institutionIDRef == institutionRequest.institutionID);

            if (workingState != null)
            {
                institutionState.DistributorStatus = workingState.ItemElementName;

                if (institutionState.DistributorStatus == ItemChoiceType2.SuccessResponse)
                {
                    institutionState.DistributorSuccessResponse = workingState.Item as SuccessResponseType;
                    institutionState.DistributorSuccessResponseCode = institutionState.DistributorSuccessResponse.ResponseState.Code;

                    notifications.AddRange(GetNotification(Level.Distributor, NotificationSeverity.Warning, institutionState.DistributorSuccessResponse.ResponseState.Warning));
                    notifications.AddRange(GetNotification(Level.Distributor, NotificationSeverity.Info, institutionState.DistributorSuccessResponse.ResponseState.Info));

                    institutionState.CompletionAndResult = institutionState.DistributorSuccessResponse.CompletionAndResult;

                    var credentials = GetCredentials(institutionState.DistributorSuccessResponse);

                    var domain = new DomainIdentificationType
                    {
                        Item = new KTGAMCIdentificationType
                        {
                            Institution = new BaseCustomerIdentificationMultiConsumerType
                            {
                                ContractIdentity = institutionRequest.ContractIdentity,
                                CustomerIdentity = institutionRequest.CustomerIdentity,
                                InsuranceCompanyName = institutionRequest.InsuranceCompanyName,
                                InsuranceID = institutionRequest.InsuranceID,
                                Comment = institutionRequest.Comment
                            },
                            Key = credentials.Key,
                            Password = credentials.Password
                        }
                    };

                    // Ausführen der Monatsmeldung (je Einrichtung)
                    try
                    {
                        var providerResult = getResultCallback(domain);

                        institutionState.ResultXml = providerResult.ResultFile;

                        var statusResult = providerResult.SalaryResult.Item as KTGAMCSalaryResultType;

                        notifications.AddRange(GetNotification(Level.Institution, NotificationSeverity.Warning, statusResult.Warning));
                        notifications.AddRange(GetNotification(Level.Institution, NotificationSeverity.Info, statusResult.Info));

                        // Same enum-name mapping and switch as FAKCAF, with the KTGAMC processing
                        // type for the availability date.
                        institutionState.InstitutionStatus = (InstitutionStatusValue)Enum.Parse(typeof(InstitutionStatusValue), statusResult.ItemElementName.ToString());

                        switch (institutionState.InstitutionStatus)
                        {
                            case InstitutionStatusValue.Processing:
                                var processingResult = statusResult.Item as KTGAMCProcessingType;

                                if (processingResult.ExpectedAvailabilitySpecified)
                                {
                                    institutionState.InstitutionExpectedAvailability = processingResult.ExpectedAvailability;
                                }

                                break;
                            case InstitutionStatusValue.Success:
                                break;
                            case InstitutionStatusValue.Error:
                                institutionState.Fault = FaultInformation.FromErrorResponse(Level.Institution, statusResult.Item as ErrorResponseType);
                                break;
                        }
                    }
                    catch (ElmException ex)
                    {
                        if (ex.Fault != null)
                        {
                            institutionState.InstitutionStatus = InstitutionStatusValue.Error;
                            institutionState.Fault = ex.Fault;
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
                else if (institutionState.DistributorStatus == ItemChoiceType2.ErrorResponse)
                {
                    institutionState.Fault = FaultInformation.FromErrorResponse(Level.Distributor, workingState.Item as ErrorResponseType);
                }
            }
            else
            {
                institutionState.DistributorStatus = ItemChoiceType2.NotAvailable;
            }

            institutionState.Notifications = notifications.ToArray();

            return institutionState;
        }

        /// <summary>
        /// UVGLAA variant, identical to KTGAMC apart from the job state array, the identification
        /// wrapper and the result types.
        /// </summary>
        private static InstitutionState GetResultFromDeclareSalaryOrSynchronizeContractUVGLAA(GenericCustomerIdentificationMultiType institutionRequest, PlausibleNotificationsType notificationType, GetResultCallback getResultCallback)
        {
            var notifications = new List<NotificationInformation>();
            var institutionState = new InstitutionState();

            institutionState.InstitutionId = institutionRequest.institutionID;

            // Senden der Lohndaten
            var workingState = notificationType.JobState.UVGLAA.FirstOrDefault(x => x.institutionIDRef == institutionRequest.institutionID);

            if (workingState != null)
            {
                institutionState.DistributorStatus = workingState.ItemElementName;

                if (institutionState.DistributorStatus == ItemChoiceType2.SuccessResponse)
                {
                    institutionState.DistributorSuccessResponse = workingState.Item as SuccessResponseType;
                    institutionState.DistributorSuccessResponseCode = institutionState.DistributorSuccessResponse.ResponseState.Code;

                    notifications.AddRange(GetNotification(Level.Distributor, NotificationSeverity.Warning, institutionState.DistributorSuccessResponse.ResponseState.Warning));
                    notifications.AddRange(GetNotification(Level.Distributor, NotificationSeverity.Info, institutionState.DistributorSuccessResponse.ResponseState.Info));

                    institutionState.CompletionAndResult = institutionState.DistributorSuccessResponse.CompletionAndResult;

                    var credentials = GetCredentials(institutionState.DistributorSuccessResponse);

                    var domain = new DomainIdentificationType
                    {
                        Item = new UVGLAAIdentificationType
                        {
                            Institution = new BaseCustomerIdentificationMultiConsumerType
                            {
                                ContractIdentity = institutionRequest.ContractIdentity,
                                CustomerIdentity = institutionRequest.CustomerIdentity,
                                InsuranceCompanyName = institutionRequest.InsuranceCompanyName,
                                InsuranceID = institutionRequest.InsuranceID,
                                Comment = institutionRequest.Comment
                            },
                            Key = credentials.Key,
                            Password = credentials.Password
                        }
                    };

                    // Ausführen der Monatsmeldung (je Einrichtung)
                    try
                    {
                        var providerResult = getResultCallback(domain);

                        institutionState.ResultXml = providerResult.ResultFile;

                        var statusResult = providerResult.SalaryResult.Item as UVGLAASalaryResultType;

                        notifications.AddRange(GetNotification(Level.Institution, NotificationSeverity.Warning, statusResult.Warning));
                        notifications.AddRange(GetNotification(Level.Institution, NotificationSeverity.Info, statusResult.Info));

                        // Same enum-name mapping as the KTGAMC helper; Success records only the
                        // status.
                        institutionState.InstitutionStatus = (InstitutionStatusValue)Enum.Parse(typeof(InstitutionStatusValue), statusResult.ItemElementName.ToString());

                        switch (institutionState.InstitutionStatus)
                        {
                            case InstitutionStatusValue.Processing:
                                var processingResult = statusResult.Item as UVGLAAProcessingType;

                                if (processingResult.ExpectedAvailabilitySpecified)
                                {
                                    institutionState.InstitutionExpectedAvailability = processingResult.ExpectedAvailability;
                                }

                                break;
                            case InstitutionStatusValue.Success:
                                break;
                            case InstitutionStatusValue.Error:
                                institutionState.Fault = FaultInformation.FromErrorResponse(Level.Institution, statusResult.Item as ErrorResponseType);
                                break;
                        }
                    }
                    catch (ElmException ex)
                    {
                        if (ex.Fault != null)
                        {
                            institutionState.InstitutionStatus = InstitutionStatusValue.Error;
                            institutionState.Fault = ex.Fault;
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
                else if (institutionState.DistributorStatus == ItemChoiceType2.ErrorResponse)
                {
                    institutionState.Fault = FaultInformation.FromErrorResponse(Level.Distributor, workingState.Item as ErrorResponseType);
                }
            }
            else
            {
                institutionState.DistributorStatus = ItemChoiceType2.NotAvailable;
            }

            institutionState.Notifications = notifications.ToArray();

            return institutionState;
        }

        /// <summary>
        /// UVGZLAAC variant, again identical to KTGAMC apart from its job state array,
        /// identification wrapper and result types.
        /// </summary>
        private static InstitutionState GetResultFromDeclareSalaryOrSynchronizeContractUVGZLAAC(GenericCustomerIdentificationMultiType institutionRequest, PlausibleNotificationsType notificationType, GetResultCallback getResultCallback)
        {
            var notifications = new List<NotificationInformation>();
            var institutionState = new InstitutionState();

            institutionState.InstitutionId = institutionRequest.institutionID;

            // Senden der Lohndaten
            var workingState = notificationType.JobState.UVGZLAAC.FirstOrDefault(x => x.institutionIDRef == institutionRequest.institutionID);

            if (workingState != null)
            {
                institutionState.DistributorStatus = workingState.ItemElementName;

                if (institutionState.DistributorStatus == ItemChoiceType2.SuccessResponse)
                {
                    institutionState.DistributorSuccessResponse = workingState.Item as SuccessResponseType;
                    institutionState.DistributorSuccessResponseCode = institutionState.DistributorSuccessResponse.ResponseState.Code;

                    notifications.AddRange(GetNotification(Level.Distributor, NotificationSeverity.Warning, institutionState.DistributorSuccessResponse.ResponseState.Warning));
                    notifications.AddRange(GetNotification(Level.Distributor, NotificationSeverity.Info, institutionState.DistributorSuccessResponse.ResponseState.Info));

                    institutionState.CompletionAndResult = institutionState.DistributorSuccessResponse.CompletionAndResult;

                    var credentials = GetCredentials(institutionState.DistributorSuccessResponse);

                    var domain = new DomainIdentificationType
                    {
                        Item = new UVGZLAACIdentificationType
                        {
                            Institution = new BaseCustomerIdentificationMultiConsumerType
                            {
                                ContractIdentity = institutionRequest.ContractIdentity,
                                CustomerIdentity = institutionRequest.CustomerIdentity,
                                InsuranceCompanyName = institutionRequest.InsuranceCompanyName,
                                InsuranceID = institutionRequest.InsuranceID,
                                Comment = institutionRequest.Comment
                            },
                            Key = credentials.Key,
                            Password = credentials.Password
                        }
                    };

                    // Ausführen der Monatsmeldung (je Einrichtung)
                    try
                    {
                        var providerResult = getResultCallback(domain);

                        institutionState.ResultXml = providerResult.ResultFile;

                        var statusResult = providerResult.SalaryResult.Item as UVGZLAACSalaryResultType;

                        notifications.AddRange(GetNotification(Level.Institution, NotificationSeverity.Warning, statusResult.Warning));
                        notifications.AddRange(GetNotification(Level.Institution, NotificationSeverity.Info, statusResult.Info));

                        // Same enum-name mapping as the other generic insurance helpers.
                        institutionState.InstitutionStatus = (InstitutionStatusValue)Enum.Parse(typeof(InstitutionStatusValue), statusResult.ItemElementName.ToString());

                        switch (institutionState.InstitutionStatus)
                        {
                            case InstitutionStatusValue.Processing:
                                var processingResult = statusResult.Item as UVGZLAACProcessingType;

                                if (processingResult.ExpectedAvailabilitySpecified)
                                {
                                    institutionState.InstitutionExpectedAvailability = processingResult.ExpectedAvailability;
                                }

                                break;
                            case InstitutionStatusValue.Success:
                                break;
                            case InstitutionStatusValue.Error:
                                institutionState.Fault = FaultInformation.FromErrorResponse(Level.Institution, statusResult.Item as ErrorResponseType);
                                break;
                        }
                    }
                    catch (ElmException ex)
                    {
                        if (ex.Fault != null)
                        {
                            institutionState.InstitutionStatus = InstitutionStatusValue.Error;
                            institutionState.Fault = ex.Fault;
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
                else if (institutionState.DistributorStatus == ItemChoiceType2.ErrorResponse)
                {
                    institutionState.Fault = FaultInformation.FromErrorResponse(Level.Distributor, workingState.Item as ErrorResponseType);
                }
            }
            else
            {
                institutionState.DistributorStatus = ItemChoiceType2.NotAvailable;
            }

            institutionState.Notifications = notifications.ToArray();

            return institutionState;
        }

        /// <summary>
        /// TaxAtSource variant, following BVGLPP in choosing the status by the result item's type
        /// and marking success for DIAS processing.
        /// </summary>
        private static InstitutionState GetResultFromDeclareSalaryOrSynchronizeContractTaxAtSource(TaxAtSourceCustomerIdentificationType institutionRequest, PlausibleNotificationsType notificationType, GetResultCallback getResultCallback)
        {
            var notifications = new List<NotificationInformation>();
            var institutionState = new InstitutionState();

            institutionState.InstitutionId = institutionRequest.institutionID;

            // Senden der Lohndaten
            var workingState = notificationType.JobState.TaxAtSource.FirstOrDefault(x => x.institutionIDRef == institutionRequest.institutionID);

            if (workingState != null)
            {
                institutionState.DistributorStatus = workingState.ItemElementName;

                if (institutionState.DistributorStatus == ItemChoiceType2.SuccessResponse)
                {
                    institutionState.DistributorSuccessResponse = workingState.Item as SuccessResponseType;
                    institutionState.DistributorSuccessResponseCode = institutionState.DistributorSuccessResponse.ResponseState.Code;

                    notifications.AddRange(GetNotification(Level.Distributor, NotificationSeverity.Warning, institutionState.DistributorSuccessResponse.ResponseState.Warning));
                    notifications.AddRange(GetNotification(Level.Distributor, NotificationSeverity.Info, institutionState.DistributorSuccessResponse.ResponseState.Info));

                    institutionState.CompletionAndResult = institutionState.DistributorSuccessResponse.CompletionAndResult;

                    var credentials = GetCredentials(institutionState.DistributorSuccessResponse);

                    // The identification carries the canton, customer identity, payroll unit and
                    // comment taken from the request.
                    var domain = new DomainIdentificationType
                    {
                        Item = new TaxAtSourceIdentificationType
                        {
                            Institution = new TaxAtSourceCustomerIdentificationConsumerType
                            {
                                CantonID = institutionRequest.CantonID,
                                CustomerIdentity = institutionRequest.CustomerIdentity,
                                PayrollUnit = institutionRequest.PayrollUnit,
                                Comment = institutionRequest.Comment
                            },
                            Key = credentials.Key,
                            Password = credentials.Password
                        }
                    };

                    // Ausführen der Monatsmeldung (je Einrichtung)
                    try
                    {
                        var providerResult = getResultCallback(domain);

                        institutionState.ResultXml = providerResult.ResultFile;

                        var statusResult = providerResult.SalaryResult.Item as TaxAtSourceSalaryResultType;

                        notifications.AddRange(GetNotification(Level.Institution, NotificationSeverity.Warning, statusResult.Warning));
                        notifications.AddRange(GetNotification(Level.Institution, NotificationSeverity.Info, statusResult.Info));

                        // The checks run in order and the first match wins; an unknown item type
                        // leaves InstitutionStatus unchanged.
                        if (statusResult.Item is TaxAtSourceProcessingType)
                        {
                            institutionState.InstitutionStatus = InstitutionStatusValue.Processing;
                            var processingResult = statusResult.Item as TaxAtSourceProcessingType;

                            if (processingResult.ExpectedAvailabilitySpecified)
                            {
                                institutionState.InstitutionExpectedAvailability = processingResult.ExpectedAvailability;
                            }
                        }
                        else if (statusResult.Item is TaxAtSourceResultSuccessType)
                        {
                            institutionState.InstitutionStatus = InstitutionStatusValue.Success;
                            institutionState.ProcessInDIAS = true;
                        }
                        else if (statusResult.Item is TaxAtSourceMinimalResultStateType)
                        {
                            // CompletionReleaseIsMissing counts as pending, so the next status
                            // call queries this institution again.
                            institutionState.InstitutionStatus = InstitutionStatusValue.CompletionReleaseIsMissing;
                        }
                        else if (statusResult.Item is ErrorResponseType)
                        {
                            institutionState.InstitutionStatus = InstitutionStatusValue.Error;
                            institutionState.Fault = FaultInformation.FromErrorResponse(Level.Institution, statusResult.Item as ErrorResponseType);
                        }
                    }
                    catch (ElmException ex)
                    {
                        if (ex.Fault != null)
                        {
                            institutionState.InstitutionStatus = InstitutionStatusValue.Error;
                            institutionState.Fault = ex.Fault;
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
                else if (institutionState.DistributorStatus == ItemChoiceType2.ErrorResponse)
                {
                    institutionState.Fault = FaultInformation.FromErrorResponse(Level.Distributor, workingState.Item as ErrorResponseType);
                }
            }
            else
            {
                institutionState.DistributorStatus = ItemChoiceType2.NotAvailable;
            }

            institutionState.Notifications = notifications.ToArray();

            return institutionState;
        }

        /// <summary>
        /// Builds a state for one Tax canton from the distributor's job state alone, without any
        /// result query. A distributor success marks it NotSupported, which IsInstitutionPending
        /// treats as settled.
        /// </summary>
        private static InstitutionState GetResultFromDeclareSalaryOrSynchronizeContractTax(TaxWorkingStateType workingStatus)
        {
            var notifications = new List<NotificationInformation>();
            var institutionState = new InstitutionState();

            // The id is built from the canton's string form, so a canton value X gives the id "Tax
            // X".
            institutionState.InstitutionId = "Tax " + workingStatus.canton;

            // Senden der Lohndaten

            if (workingStatus != null)
            {
                // The element name comes from a different enum, so it is converted to
                // ItemChoiceType2 by name; a name without a matching member throws
                // ArgumentException.
                institutionState.DistributorStatus = (ItemChoiceType2)Enum.Parse(typeof(ItemChoiceType2), workingStatus.ItemElementName.ToString());

                if (institutionState.DistributorStatus == ItemChoiceType2.SuccessResponse)
                {
                    // TaxStateSuccessType is cast with as and read directly; its fields are
                    // repackaged below so the state has the same shape as the other distributor
                    // responses.
                    var successResult = workingStatus.Item as TaxStateSuccessType;

                    // ResponseState and CompletionAndResult are copied over. The wrapper carries
                    // no Result.
                    institutionState.DistributorSuccessResponse = new SuccessResponseType
                    {
                        ResponseState = successResult.ResponseState,
                        CompletionAndResult = successResult.CompletionAndResult
                    };

                    // The code is read from the original object, which holds the same
                    // ResponseState as the wrapper.
                    institutionState.DistributorSuccessResponseCode = successResult.ResponseState.Code;

                    notifications.AddRange(GetNotification(Level.Distributor, NotificationSeverity.Warning, institutionState.DistributorSuccessResponse.ResponseState.Warning));
                    notifications.AddRange(GetNotification(Level.Distributor, NotificationSeverity.Info, institutionState.DistributorSuccessResponse.ResponseState.Info));

                    institutionState.CompletionAndResult = institutionState.DistributorSuccessResponse.CompletionAndResult;

                    // NotSupported is not among the pending states in IsInstitutionPending, so a
                    // successful Tax entry is taken from the cache on later calls.
                    institutionState.InstitutionStatus = InstitutionStatusValue.NotSupported;
                }
                else if (institutionState.DistributorStatus == ItemChoiceType2.ErrorResponse)
                {
                    // A distributor error for the canton records the fault at Distributor level.
                    institutionState.Fault = FaultInformation.FromErrorResponse(Level.Distributor, workingStatus.Item as ErrorResponseType);
                }
            }
            else
            {
                institutionState.DistributorStatus = ItemChoiceType2.NotAvailable;
            }

            institutionState.Notifications = notifications.ToArray();

            return institutionState;
        }

        /// <summary>
        /// Statistic variant: the identification holds only the credentials, since no institution
        /// numbers belong to it. The status is chosen by the result item's type.
        /// </summary>
        private static InstitutionState GetResultFromDeclareSalaryOrSynchronizeContractStatistic(WorkingStateType workingStatus, GetResultCallback getResultCallback)
        {
            var notifications = new List<NotificationInformation>();
            var institutionState = new InstitutionState();

            institutionState.InstitutionId = "Statistic";

            // Senden der Lohndaten

            if (workingStatus != null)
            {
                institutionState.DistributorStatus = workingStatus.ItemElementName;

                if (institutionState.DistributorStatus == ItemChoiceType2.SuccessResponse)
                {
                    institutionState.DistributorSuccessResponse = workingStatus.Item as SuccessResponseType;
                    institutionState.DistributorSuccessResponseCode = institutionState.DistributorSuccessResponse.ResponseState.Code;

                    notifications.AddRange(GetNotification(Level.Distributor, NotificationSeverity.Warning, institutionState.DistributorSuccessResponse.ResponseState.Warning));
                    notifications.AddRange(GetNotification(Level.Distributor, NotificationSeverity.Info, institutionState.DistributorSuccessResponse.ResponseState.Info));

                    institutionState.CompletionAndResult = institutionState.DistributorSuccessResponse.CompletionAndResult;

                    var credentials = GetCredentials(institutionState.DistributorSuccessResponse);

                    // A bare RequestIdentificationBaseType is sent, so the archived request and
                    // response file names end in that type's name.
                    var domain = new DomainIdentificationType
                    {
                        Item = new RequestIdentificationBaseType
                        {
                            Key = credentials.Key,
                            Password = credentials.Password
                        }
                    };

                    // Ausführen der Monatsmeldung (je Einrichtung)
                    try
                    {
                        var providerResult = getResultCallback(domain);

                        institutionState.ResultXml = providerResult.ResultFile;

                        var statusResult = providerResult.SalaryResult.Item as StatisticSalaryResultType;

                        notifications.AddRange(GetNotification(Level.Institution, NotificationSeverity.Warning, statusResult.Warning));
                        notifications.AddRange(GetNotification(Level.Institution, NotificationSeverity.Info, statusResult.Info));

                        // The checks run in order and the first match wins, so a processing or
                        // success item is never reported as CompletionReleaseIsMissing.
                        if (statusResult.Item is StatisticProcessingType)
                        {
                            institutionState.InstitutionStatus = InstitutionStatusValue.Processing;
                            var processingResult = statusResult.Item as StatisticProcessingType;

                            if (processingResult.ExpectedAvailabilitySpecified)
                            {
                                institutionState.InstitutionExpectedAvailability = processingResult.ExpectedAvailability;
                            }
                        }
                        else if (statusResult.Item is StatisticSuccessType)
                        {
                            // Unlike BVGLPP and TaxAtSource, a Statistic success does not set
                            // ProcessInDIAS.
                            institutionState.InstitutionStatus = InstitutionStatusValue.Success;
                        }
                        else if (statusResult.Item is ResultStateBaseType)
                        {
                            institutionState.InstitutionStatus = InstitutionStatusValue.CompletionReleaseIsMissing;
                        }
                        else if (statusResult.Item is ErrorResponseType)
                        {
                            institutionState.InstitutionStatus = InstitutionStatusValue.Error;
                            institutionState.Fault = FaultInformation.FromErrorResponse(Level.Institution, statusResult.Item as ErrorResponseType);
                        }
                    }
                    catch (ElmException ex)
                    {
                        if (ex.Fault != null)
                        {
                            institutionState.InstitutionStatus = InstitutionStatusValue.Error;
                            institutionState.Fault = ex.Fault;
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
                else if (institutionState.DistributorStatus == ItemChoiceType2.ErrorResponse)
                {
                    institutionState.Fault = FaultInformation.FromErrorResponse(Level.Distributor, workingStatus.Item as ErrorResponseType);
                }
            }
            else
            {
                institutionState.DistributorStatus = ItemChoiceType2.NotAvailable;
            }

            institutionState.Notifications = notifications.ToArray();

            return institutionState;
        }

        /// <summary>
        /// Sends a salary declaration read from the document's XML file and records it as a new
        /// archive entry. The request context gets the monitoring id, the current time and a random
        /// request id. The job gets the user's contact details, plus the optional test marker and
        /// predecessor reference.
        /// </summary>
        private static ArchiveEntry DeclareSalary(TransmissionDocument xml, bool offline, bool test, string substitutionDeclarationId)
        {
            if (xml == null)
            {
                throw new ArgumentNullException("xml");
            }

            try
            {
                var settings = EndpointSettingsProvider.LoadCurrentEndpointSettings();

                var elmProxy = GetElmProxy(settings);
                // The caller's offline flag is inverted into the proxy's Online switch.
                elmProxy.Online = !offline;
                // The request and response files go to fixed names in the archive provider's
                // working directory, so each transmission uses the same two names.
                elmProxy.RequestFilename = Path.Combine(ArchiveProvider.WorkingDirectory, "DeclareSalaryRequest.xml");
                elmProxy.ResponseFilename = Path.Combine(ArchiveProvider.WorkingDirectory, "DeclareSalaryResponse.xml");

                var request = ElmUtils.DeclareSalaryRequestFromFile(xml.XmlFileName);
                request.RequestContext.MonitoringID = settings.MonitoringId;
                request.RequestContext.TransmissionDate = DateTime.Now;
                // Each transmission gets a new random request id, regardless of any id already in
                // the XML file.
                request.RequestContext.RequestID = ElmUtils.GetRandomRequestID();
                // The contact details come from the application settings, so changing them there
                // affects the next transmission.
                request.Job.EndUserNotification = GetUserNotification();

                if (test)
                {
                    // Signalisiert, dass es sich um eine Testmeldung handelt.
                    request.RequestContext.TestCase = new EmptyType();
                }

                if (!string.IsNullOrEmpty(substitutionDeclarationId))
                {
                    // Teilstorno-Lohndaten-Meldung
                    request.Substitution = new SubstitutionType { PredecessorDeclarationIDWithAcceptedState = substitutionDeclarationId };
                }

                DeclareSalaryResponse response = null;

                response = elmProxy.DeclareSalary(request);

                // The archive entry is created from the document together with the exact request
                // and response objects.
                return ArchiveProvider.CreateNewArchiveEntry(xml, request, response);
            }
            catch (FaultException ex)
            {
                // SOAP faults carry a FaultInformation at Transmission level.
                throw new ElmException("Bei der Lohndatenübermittlung ist ein Fehler aufgetreten.", ex) { Fault = FaultInformation.FromFault(Level.Transmission, ex) };
            }
            catch (Exception ex)
            {
                // Other failures are wrapped without a Fault, so
                // GetStatusAndResultFromDeclareSalaryOrSynchronizeContract would store nothing for
                // them.
                throw new ElmException("Bei der Lohndatenübermittlung ist ein Fehler aufgetreten.", ex);
            }
        }

        /// <summary>
        /// Contract-synchronization counterpart of DeclareSalary, with the same context, test and
        /// substitution handling, using its own request and response file names.
        /// </summary>
        private static ArchiveEntry SynchronizeContract(TransmissionDocument xml, bool offline, bool test, string substitutionDeclarationId)
        {
            if (xml == null)
            {
                throw new ArgumentNullException("xml");
            }

            try
            {
                var settings = EndpointSettingsProvider.LoadCurrentEndpointSettings();

                var elmProxy = GetElmProxy(settings);
                elmProxy.Online = !offline;
                elmProxy.RequestFilename = Path.Combine(ArchiveProvider.WorkingDirectory, "SynchronizeContractRequest.xml");
                elmProxy.ResponseFilename = Path.Combine(ArchiveProvider.WorkingDirectory, "SynchronizeContractResponse.xml");

                // Parsed as a SynchronizeContractRequest, so the file must be a pre-adjustment
                // document as chosen in DeclareSalaryOrSynchronizeContract.
                var request = ElmUtils.SynchronizeContractRequestFromFile(xml.XmlFileName);
                request.RequestContext.MonitoringID = settings.MonitoringId;
                request.RequestContext.TransmissionDate = DateTime.Now;
                request.RequestContext.RequestID = ElmUtils.GetRandomRequestID();
                request.Job.EndUserNotification = GetUserNotification();

                if (test)
                {
                    // Signalisiert, dass es sich um eine Testmeldung handelt.
                    request.RequestContext.TestCase = new EmptyType();
                }

                if (!string.IsNullOrEmpty(substitutionDeclarationId))
                {
                    // Teilstorno-Lohndaten-Meldung
                    request.Substitution = new SubstitutionType { PredecessorDeclarationIDWithAcceptedState = substitutionDeclarationId };
                }

                SynchronizeContractResponse response = null;

                response = elmProxy.SynchronizeContract(request);

                // Archived in the same way as a salary declaration.
                return ArchiveProvider.CreateNewArchiveEntry(xml, request, response);
            }
            catch (FaultException ex)
            {
                throw new ElmException("Bei der Lohndatenübermittlung ist ein Fehler aufgetreten.", ex) { Fault = FaultInformation.FromFault(Level.Transmission, ex) };
            }
            catch (Exception ex)
            {
                throw new ElmException("Bei der Lohndatenübermittlung ist ein Fehler aufgetreten.", ex);
            }
        }

        /// <summary>
        /// Asks the distributor for the job status of an archived salary declaration. It uses the
        /// request context of the signed XML with a new random id, plus the job key stored on the
        /// archive entry.
        /// </summary>
        private static GetStatusFromDeclareSalaryResponse GetStatusFromDeclareSalary(ArchiveEntry archiveEntry)
        {
            if (archiveEntry == null)
            {
                throw new ArgumentNullException("archiveEntry");
            }

            try
            {
                // The request and response files go into the entry's own folder, named by its
                // declaration id under the configured archive folder, so each status query
                // replaces the previous pair.
                var archivePath = Path.Combine(Settings.Default.ArchiveFolder, archiveEntry.DeclarationId);

                var settings = EndpointSettingsProvider.LoadCurrentEndpointSettings();

                var elmProxy = GetElmProxy(settings);
                elmProxy.RequestFilename = Path.Combine(archivePath, "GetStatusFromDeclareSalaryRequest.xml");
                elmProxy.ResponseFilename = Path.Combine(archivePath, "GetStatusFromDeclareSalaryResponse.xml");

                // Worst case, get new requestId da message Verborgene Störung
                var requestContext = ElmUtils.DeclareSalaryRequestFromFile(archiveEntry.ElmXmlSigned).RequestContext;
                requestContext.RequestID = ElmUtils.GetRandomRequestID();

                // The job key from the archive entry identifies the job on the service side.
                var request = new GetStatusFromDeclareSalaryRequest(requestContext, archiveEntry.JobKey);

                return elmProxy.GetStatusFromDeclareSalary(request);
            }
            catch (FaultException ex)
            {
                // Faults here are tagged at Distributor level, and
                // GetStatusAndResultFromDeclareSalaryOrSynchronizeContract saves them into the
                // entry's states.
                throw new ElmException("Bei der Statusabfrage ist ein Fehler aufgetreten.", ex) { Fault = FaultInformation.FromFault(Level.Distributor, ex) };
            }
            catch (Exception ex)
            {
                throw new ElmException("Bei der Statusabfrage ist ein Fehler aufgetreten.", ex);
            }
        }

        /// <summary>
        /// Synchronize-contract counterpart of GetStatusFromDeclareSalary, parsing the signed XML
        /// as a SynchronizeContractRequest.
        /// </summary>
        private static GetStatusFromSynchronizeContractResponse GetStatusFromSynchronizeContract(ArchiveEntry archiveEntry)
        {
            if (archiveEntry == null)
            {
                throw new ArgumentNullException("archiveEntry");
            }

            try
            {
                var archivePath = Path.Combine(Settings.Default.ArchiveFolder, archiveEntry.DeclarationId);

                var settings = EndpointSettingsProvider.LoadCurrentEndpointSettings();

                var elmProxy = GetElmProxy(settings);
                elmProxy.RequestFilename = Path.Combine(archivePath, "GetStatusFromSynchronizeContractRequest.xml");
                elmProxy.ResponseFilename = Path.Combine(archivePath, "GetStatusFromSynchronizeContractResponse.xml");

                // Worst case, get new requestId da message Verborgene Störung
                var requestContext = ElmUtils.SynchronizeContractRequestFromFile(archiveEntry.ElmXmlSigned).RequestContext;
                requestContext.RequestID = ElmUtils.GetRandomRequestID();

                var request = new GetStatusFromSynchronizeContractRequest(requestContext, archiveEntry.JobKey);

                return elmProxy.GetStatusFromSynchronizeContract(request);
            }
            catch (FaultException ex)
            {
                throw new ElmException("Bei der Statusabfrage ist ein Fehler aufgetreten.", ex) { Fault = FaultInformation.FromFault(Level.Distributor, ex) };
            }
            catch (Exception ex)
            {
                throw new ElmException("Bei der Statusabfrage ist ein Fehler aufgetreten.", ex);
            }
        }

        /// <summary>
        /// Fetches one institution's result for a salary declaration. It archives the response
        /// under a name that includes the identification type, then renames it without the Current
        /// marker. It returns the result item and the final path.
        /// </summary>
        private static GetResultCallbackResult GetResultFromDeclareSalary(string declarationId, DeclareSalaryRequest declareSalaryRequest, DomainIdentificationType domain)
        {
            try
            {
                // The runtime type name of the identification, for example
                // AHVAVSIdentificationType, goes into the file names so each institution type gets
                // its own files.
                var institutionType = domain.Item.GetType().Name;
                var archivePath = Path.Combine(Settings.Default.ArchiveFolder, declarationId);

                var settings = EndpointSettingsProvider.LoadCurrentEndpointSettings();

                var elmProxy = GetElmProxy(settings);
                elmProxy.RequestFilename = Path.Combine(archivePath, "GetResultFromDeclareSalaryRequest" + institutionType + ".xml");
                elmProxy.ResponseFilename = Path.Combine(archivePath, "GetResultFromDeclareSalaryResponseCurrent" + institutionType + ".xml");

                // Worst case, get new requestId da message Verborgene Störung
                var requestContext = declareSalaryRequest.RequestContext;
                // The context object is shared by all institution queries of one status call, so
                // every query overwrites the same object's RequestID with a new id.
                requestContext.RequestID = ElmUtils.GetRandomRequestID();

                var request = new GetResultFromDeclareSalaryRequest(requestContext, domain);

                var response = elmProxy.GetResultFromDeclareSalary(request);

                // Takes the first file in the folder whose name starts with the Current prefix,
                // matching case-insensitively.
                var currentResultFile = Directory.EnumerateFiles(archivePath).FirstOrDefault(x => Path.GetFileName(x).StartsWith("GetResultFromDeclareSalaryResponseCurrent", StringComparison.OrdinalIgnoreCase));
                string resultFile = null;

                if (!string.IsNullOrEmpty(currentResultFile))
                {
                    resultFile = currentResultFile.Replace("Current", string.Empty);
                    // File.Move does not overwrite on .NET Framework, so a result file of an
                    // earlier query under the target name is deleted first.
                    File.Delete(resultFile);
                    File.Move(currentResultFile, resultFile);
                }

                // ResultFile stays null when no Current file was found, and the helpers store that
                // null as ResultXml.
                return new GetResultCallbackResult
                {
                    SalaryResult = response.SalaryResult,
                    ResultFile = resultFile
                };
            }
            catch (FaultException ex)
            {
                // Faults here are tagged at Institution level, and the per-institution helpers
                // turn them into an Error state for that institution only.
                throw new ElmException("Bei der Statusabfrage ist ein Fehler aufgetreten.", ex) { Fault = FaultInformation.FromFault(Level.Institution, ex) };
            }
            catch (Exception ex)
            {
                throw new ElmException("Bei der Statusabfrage ist ein Fehler aufgetreten.", ex);
            }
        }

        /// <summary>
        /// Synchronize-contract counterpart of GetResultFromDeclareSalary, with its own file name
        /// prefixes and the same rename of the Current file.
        /// </summary>
        private static GetResultCallbackResult GetResultFromSynchronizeContract(string declarationId, SynchronizeContractRequest synchronizeContractRequest, DomainIdentificationType domain)
        {
            try
            {
                var institutionType = domain.Item.GetType().Name;
                var archivePath = Path.Combine(Settings.Default.ArchiveFolder, declarationId);

                var settings = EndpointSettingsProvider.LoadCurrentEndpointSettings();

                var elmProxy = GetElmProxy(settings);
                elmProxy.RequestFilename = Path.Combine(archivePath, "GetResultFromSynchronizeContractRequest" + institutionType + ".xml");
                elmProxy.ResponseFilename = Path.Combine(archivePath, "GetResultFromSynchronizeContractResponseCurrent" + institutionType + ".xml");

                // Worst case, get new requestId da message Verborgene Störung
                var requestContext = synchronizeContractRequest.RequestContext;
                requestContext.RequestID = ElmUtils.GetRandomRequestID();

                var request = new GetResultFromSynchronizeContractRequest(requestContext, domain);

                var response = elmProxy.GetResultFromSynchronizeContract(request);

                var currentResultFile = Directory.EnumerateFiles(archivePath).FirstOrDefault(x => Path.GetFileName(x).StartsWith("GetResultFromSynchronizeContractResponseCurrent", StringComparison.OrdinalIgnoreCase));
                string resultFile = null;

                if (!string.IsNullOrEmpty(currentResultFile))
                {
                    // Same rename as in GetResultFromDeclareSalary, using the synchronize-contract
                    // prefix.
                    resultFile = currentResultFile.Replace("Current", string.Empty);
                    File.Delete(resultFile);
                    File.Move(currentResultFile, resultFile);
                }

                return new GetResultCallbackResult
                {
                    SalaryResult = response.SalaryResult,
                    ResultFile = resultFile
                };
            }
            catch (FaultException ex)
            {
                throw new ElmException("Bei der Statusabfrage ist ein Fehler aufgetreten.", ex) { Fault = FaultInformation.FromFault(Level.Institution, ex) };
            }
            catch (Exception ex)
            {
                throw new ElmException("Bei der Statusabfrage ist ein Fehler aufgetreten.", ex);
            }
        }

        /// <summary>
        /// Turns notifications into NotificationInformation records with the given level and
        /// severity; a null array gives an empty one.
        /// </summary>
        private static NotificationInformation[] GetNotification(Level level, NotificationSeverity severity, NotificationType1[] notifications)
        {
            var result = new List<NotificationInformation>();

            if (notifications != null)
            {
                foreach (var notification in notifications)
                {
                    // DescriptionCode is converted with Convert.ToInt32 using the current culture.
                    // For example "42" becomes 42, while non-numeric text throws FormatException.
                    result.Add(new NotificationInformation { Level = level, Severity = severity, QualityLevel = notification.QualityLevel, Code = Convert.ToInt32(notification.DescriptionCode, CultureInfo.CurrentCulture), Description = notification.Description });
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Prefers the credentials in Result and falls back to CompletionAndResult; with both
        /// absent it returns null.
        /// </summary>
        private static CredentialsType GetCredentials(SuccessResponseType successResponse)
        {
            if (successResponse.Result != null)
            {
                return successResponse.Result.Credentials;
            }
            else if (successResponse.CompletionAndResult != null)
            {
                return successResponse.CompletionAndResult.Credentials;
            }

            return null;
        }

        /// <summary>
        /// Creates a proxy configured from the endpoint settings. It sets the protection level and
        /// a validation handler that throws on every schema event. It picks the client and service
        /// certificates by thumbprint from the current user's stores, sets the service address and
        /// sets the shared transport proxy.
        /// </summary>
        private static ElmProxy GetElmProxy(EndpointSettings settings)
        {
            var elmProxy = new ElmProxy();
            elmProxy.ProtectionLevel = settings.ProtectionLevel;
            // The handler throws without looking at the event's severity, so schema warnings end
            // the call just like errors.
            elmProxy.ValidationHandler = (sender, args) =>
            {
                throw new XmlSchemaValidationException(args.Message, args.Exception);
            };

            // The client certificate comes from the current user's personal store, while the
            // service certificate comes from the current user's TrustedPeople store.
            elmProxy.SetClientCertificate(System.Security.Cryptography.X509Certificates.StoreLocation.CurrentUser, System.Security.Cryptography.X509Certificates.StoreName.My, System.Security.Cryptography.X509Certificates.X509FindType.FindByThumbprint, settings.ClientCertificateThumbprint);
            elmProxy.SetServiceCertificate(System.Security.Cryptography.X509Certificates.StoreLocation.CurrentUser, System.Security.Cryptography.X509Certificates.StoreName.TrustedPeople, System.Security.Cryptography.X509Certificates.X509FindType.FindByThumbprint, settings.ServiceCertificateThumbprint);

            elmProxy.Uri = new UriBuilder(settings.Service).Uri;

            if (!Settings.Default.ProxyUseIeSettings)
            {
                // The second argument turns on bypassing the proxy for local addresses.
                var proxy = new WebProxy(Settings.Default.ProxyServer, true);

                if (!string.IsNullOrEmpty(Settings.Default.ProxyUserName))
                {
                    // An explicit user name selects the configured credentials; otherwise the
                    // process's default network credentials are used.
                    proxy.Credentials = new NetworkCredential(Settings.Default.ProxyUserName, Settings.Default.ProxyUserPassword);
                }
                else
                {
                    proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
                }

                // TransportProxy is static, so this setting applies to all ElmProxy instances, not
                // only the one being built.
                ElmProxy.TransportProxy = proxy;
            }
            else
            {
                // Setting it to null drops any explicit proxy set by an earlier call when the
                // IE-settings option is on.
                ElmProxy.TransportProxy = null;
            }

            return elmProxy;
        }

        /// <summary>
        /// Builds the end-user contact sent with each new job from the configured mail address,
        /// name and phone number.
        /// </summary>
        private static UserNotificationType GetUserNotification()
        {
            var userNotification = new UserNotificationType();
            userNotification.EmailAddress = Settings.Default.UserMail;
            userNotification.Name = Settings.Default.UserName;
            userNotification.PhoneNumber = Settings.Default.UserPhone;

            return userNotification;
        }

        /// <summary>
        /// True for a missing state, a distributor request still pending, or an institution still
        /// processing or waiting for completion release. Success, Error, NotSupported and
        /// NotAvailable states count as settled and are reused from the cache.
        /// </summary>
        private static bool IsInstitutionPending(InstitutionState institution)
        {
            return institution == null || institution.DistributorStatus == ItemChoiceType2.RequestPending || institution.InstitutionStatus == InstitutionStatusValue.Processing || institution.InstitutionStatus == InstitutionStatusValue.CompletionReleaseIsMissing;
        }

        /// <summary>
        /// Loads the file into an XmlDocument and validates it with ElmValidator. Any failure, such
        /// as a missing file, malformed XML or a schema error, becomes an ElmException with the
        /// original as inner exception.
        /// </summary>
        public static void ValidateXml(string xmlFile)
        {
            try
            {
                var xml = new XmlDocument();
                xml.Load(xmlFile);

                ElmValidator.Validate(xml);
            }
            catch (Exception ex)
            {
                throw new ElmException("Validierungsfehler", ex);
            }
        }
    }
}
