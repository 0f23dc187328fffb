// Stand-in for the distributor's web service: the SOAP 1.1 service that takes the program's salary
// declarations (DeclareSalary, SynchronizeContract), hands them on to the institutions and answers
// the status and result queries, plus Ping and the interoperability check. It listens on
// http://127.0.0.1:<port>/ (--port N, default 8731), keeps what it accepted in memory and works out
// every answer from the requests: a new DeclarationID and JobKey per declaration; the job pending at
// the first status query and finished from the second on, with a state per institution of the
// declaration (a key and password for each one it serves) and warnings for the rule breaks it finds;
// each institution's result computed from the salaries declared for it. A pension fund (BVG-LPP) that
// some person with an AHV salary has no salary for must have its data completed: its state carries a
// completion link on this service (http://127.0.0.1:<port>/completion/<key>, open for ten days) and its
// result is CompletionReleaseIsMissing until that page is requested, which releases it. A canton's
// tax office needs the data completed where persons live in that canton but work in another: its
// state carries such a completion link too and names them. Signed
// requests are checked; a request it cannot accept (unreadable, encrypted, badly signed, unknown job,
// key or predecessor) gets a SOAP fault with an error response.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Syvevia.Elm.BusinessLogic;
using Syvevia.Elm.Entities;

namespace Distributor
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var port = 8731;
            if (!(args.Length == 0 || args.Length == 2 && args[0] == "--port" && int.TryParse(args[1], out port)))
            {
                Console.Error.WriteLine("Usage: Distributor.exe [--port N]");
                return 2;
            }

            var listener = new HttpListener();
            listener.Prefixes.Add(string.Format(CultureInfo.InvariantCulture, "http://127.0.0.1:{0}/", port));
            listener.Start();
            Console.WriteLine("Distributor stand-in listening on http://127.0.0.1:{0}/", port);
            Console.Out.Flush();

            var service = new DistributorService(port);
            while (true)
            {
                var context = listener.GetContext();
                try
                {
                    service.Handle(context);
                }
                catch (Exception ex)
                {
                    // The caller went away before the answer was written.
                    Console.Error.WriteLine(ex.Message);
                }
            }
        }
    }

    /// <summary>
    /// A request the service refuses; it becomes a SOAP fault whose detail is an error response
    /// with one notification: the reason under its own description code.
    /// </summary>
    internal sealed class Refusal : Exception
    {
        public Refusal(int code, string message, params object[] args)
            : base(string.Format(CultureInfo.CurrentCulture, message, args))
        {
            Code = code;
        }

        public int Code { get; private set; }
    }

    internal sealed class DistributorService
    {
        private const string Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string Wsse = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";

        /// <summary>
        /// Per institution kind (element name in the declaration): the identification its result
        /// request carries, its result type and its success type.
        /// </summary>
        private static readonly Dictionary<string, Type[]> kinds = new Dictionary<string, Type[]>
        {
            { "AHV-AVS", new[] { typeof(AHVAVSIdentificationType), typeof(AHVAVSSalaryResultType), typeof(AHVAVSSuccessType) } },
            { "BVG-LPP", new[] { typeof(BVGLPPIdentificationType), typeof(BVGLPPSalaryResultType), typeof(BVGLPPSuccessType) } },
            { "FAK-CAF", new[] { typeof(FAKCAFIdentificationType), typeof(FAKCAFSalaryResultType), typeof(SuccessType) } },
            { "KTG-AMC", new[] { typeof(KTGAMCIdentificationType), typeof(KTGAMCSalaryResultType), typeof(SuccessType) } },
            { "UVG-LAA", new[] { typeof(UVGLAAIdentificationType), typeof(UVGLAASalaryResultType), typeof(SuccessType) } },
            { "UVGZ-LAAC", new[] { typeof(UVGZLAACIdentificationType), typeof(UVGZLAACSalaryResultType), typeof(SuccessType) } },
            { "TaxAtSource", new[] { typeof(TaxAtSourceIdentificationType), typeof(TaxAtSourceSalaryResultType), typeof(TaxAtSourceResultSuccessType) } },
            { "Statistic", new[] { typeof(RequestIdentificationBaseType), typeof(StatisticSalaryResultType), typeof(StatisticSuccessType) } }
        };

        /// <summary>
        /// Per institution kind: the amount of a salary that its result sums up.
        /// </summary>
        private static readonly Dictionary<string, string> amounts = new Dictionary<string, string>
        {
            { "AHV-AVS", "AHV-AVS-Income" }, { "BVG-LPP", "InsuredSalary" }, { "FAK-CAF", "FAK-CAF-Income" }, { "KTG-AMC", "KTG-AMC-Income" },
            { "UVG-LAA", "UVG-LAA-Income" }, { "UVGZ-LAAC", "UVGZ-LAAC-Income" }, { "TaxAtSource", "TaxAtSourceAmount" }, { "Statistic", "BaseWage" }
        };

        private readonly Dictionary<string, Job> jobs = new Dictionary<string, Job>();
        private readonly Dictionary<string, Grant> grants = new Dictionary<string, Grant>();
        private readonly int port;

        public DistributorService(int port)
        {
            this.port = port;
        }

        public void Handle(HttpListenerContext context)
        {
            if (context.Request.HttpMethod == "GET")
            {
                Complete(context);
                return;
            }

            var answer = new XmlDocument();
            var body = answer.AppendChild(answer.CreateElement("s", "Envelope", Soap)).AppendChild(answer.CreateElement("s", "Body", Soap));
            string operation = "?";
            try
            {
                var request = new XmlDocument { PreserveWhitespace = true };
                try
                {
                    request.Load(context.Request.InputStream);
                }
                catch (XmlException ex)
                {
                    throw new Refusal(3001, "Die Anfrage ist kein XML-Dokument: {0}", ex.Message);
                }

                var message = request.GetElementsByTagName("Body", Soap).OfType<XmlElement>().SelectMany(x => x.ChildNodes.OfType<XmlElement>()).FirstOrDefault();
                if (message == null)
                {
                    throw new Refusal(3002, "Die Anfrage enthält keine SOAP-Nachricht.");
                }

                operation = message.LocalName;
                if (message.NamespaceURI == EncryptedXml.XmlEncNamespaceUrl)
                {
                    throw new Refusal(3003, "Verschlüsselte Anfragen kann dieser Verteiler nicht entschlüsseln; bitte ohne Verschlüsselung senden.");
                }

                CheckSignature(request);
                Write(body, Answer(message));
                context.Response.StatusCode = 200;
            }
            catch (Exception ex)
            {
                body.RemoveAll();
                var fault = body.AppendChild(answer.CreateElement("s", "Fault", Soap));
                fault.AppendChild(answer.CreateElement("faultcode")).InnerText = ex is Refusal ? "s:Client" : "s:Server";
                fault.AppendChild(answer.CreateElement("faultstring")).InnerText = ex.Message;
                if (ex is Refusal)
                {
                    var reason = new NotificationType1 { QualityLevel = QualityLevelType.Level_1, DescriptionCode = ((Refusal)ex).Code.ToString(CultureInfo.InvariantCulture), Description = ex.Message };
                    var error = new ErrorResponseType { QualityLevel = QualityLevelType.Level_1, ErrorEndUserInformation = ex.Message, Notification = new[] { reason } };
                    Write(fault.AppendChild(answer.CreateElement("detail")), error, new XmlRootAttribute("ErrorResponse") { Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes });
                }

                context.Response.StatusCode = 500;
            }

            Console.WriteLine("{0:HH:mm:ss} {1} -> {2}", DateTime.Now, operation, context.Response.StatusCode);
            var text = new MemoryStream();
            using (var writer = XmlWriter.Create(text, new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) }))
            {
                answer.Save(writer);
            }

            var bytes = text.ToArray();
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private object Answer(XmlElement message)
        {
            switch (message.NamespaceURI == SalaryDeclarationNamespaces.ServiceTypes ? message.LocalName : null)
            {
                case "PingRequest":
                    Read<PingRequest>(message);
                    return new PingResponse { SystemDateTime = DateTime.Now };
                case "CheckInteroperabilityRequest":
                    // The agreed test values are the ones the program sends by default.
                    var check = Read<CheckInteroperabilityRequest>(message);
                    return new CheckInteroperabilityResponse
                    {
                        UmlautString = check.UmlautString,
                        UmlautStringIsCorrect = check.UmlautString == DefaultSettingsProvider.UmlautString,
                        FirstOperandIsCorrect = check.FirstOperand == DefaultSettingsProvider.BrirelioFirstOperand,
                        AdditionResult = check.FirstOperand + check.SecondOperand,
                        SubtractionResult = check.FirstOperand - check.SecondOperand,
                        SystemDateTime = DateTime.Now
                    };
                case "DeclareSalaryRequest":
                    var declaration = Read<DeclareSalaryRequest>(message);
                    var job = Accept("DeclareSalary", declaration.RequestContext, declaration.Substitution, declaration.SalaryDeclaration);
                    return new DeclareSalaryResponse { ResponseContext = new ResponseContextType { DeclarationID = job.DeclarationId }, JobKey = job.Key };
                case "SynchronizeContractRequest":
                    var contract = Read<SynchronizeContractRequest>(message);
                    job = Accept("SynchronizeContract", contract.RequestContext, contract.Substitution, contract.SalaryDeclaration);
                    return new SynchronizeContractResponse { ResponseContext = new ResponseContextType { DeclarationID = job.DeclarationId }, JobKey = job.Key };
                case "GetStatusFromDeclareSalaryRequest":
                    job = Status("DeclareSalary", Read<GetStatusFromDeclareSalaryRequest>(message).JobKey);
                    return new GetStatusFromDeclareSalaryResponse { JobFinished = job.Notifications != null, PlausibilityState = job.State };
                case "GetStatusFromSynchronizeContractRequest":
                    job = Status("SynchronizeContract", Read<GetStatusFromSynchronizeContractRequest>(message).JobKey);
                    return new GetStatusFromSynchronizeContractResponse { JobFinished = job.Notifications != null, PlausibilityState = job.State };
                case "GetResultFromDeclareSalaryRequest":
                    return new GetResultFromDeclareSalaryResponse { SalaryResult = Result("DeclareSalary", Read<GetResultFromDeclareSalaryRequest>(message).DomainIdentification) };
                case "GetResultFromSynchronizeContractRequest":
                    return new GetResultFromSynchronizeContractResponse { SalaryResult = Result("SynchronizeContract", Read<GetResultFromSynchronizeContractRequest>(message).DomainIdentification) };
                default:
                    throw new Refusal(3004, "Die Operation '{0}' bietet dieser Verteiler nicht an.", message.LocalName);
            }
        }

        /// <summary>
        /// Takes a declaration addressed to at least one institution the distributor serves; a
        /// substitution must name a declaration it accepted before.
        /// </summary>
        private Job Accept(string operation, RequestContextType context, SubstitutionType substitution, SalaryDeclarationType declaration)
        {
            if (declaration == null || declaration.Company == null || declaration.Company.Institutions == null)
            {
                throw new Refusal(3005, "Die Anfrage enthält keine Lohndeklaration.");
            }

            var predecessor = substitution == null ? null : substitution.PredecessorDeclarationIDWithAcceptedState;
            if (!string.IsNullOrEmpty(predecessor) && !jobs.Values.Any(x => x.DeclarationId == predecessor))
            {
                throw new Refusal(3006, "Die zu ersetzende Deklaration '{0}' ist nicht bekannt.", predecessor);
            }

            var job = new Job { Operation = operation, Declaration = declaration, Test = context != null && context.TestCase != null, Accepted = DateTime.Now };
            if (!job.Institutions.Any(x => x.Served))
            {
                throw new Refusal(3007, "Die Deklaration richtet sich an keine Institution, die der Verteiler beliefert.");
            }

            job.Key = Guid.NewGuid().ToString("N");
            job.DeclarationId = job.Accepted.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + "-" + job.Key.Substring(0, 8);
            jobs.Add(job.Key, job);
            return job;
        }

        /// <summary>
        /// The first ask finds the job pending; from the second on it is finished, with a working
        /// state (and credentials) for every institution the distributor serves.
        /// </summary>
        private Job Status(string operation, string jobKey)
        {
            Job job;
            if (jobKey == null || !jobs.TryGetValue(jobKey, out job) || job.Operation != operation)
            {
                throw new Refusal(3008, "Der Auftrag '{0}' ist nicht bekannt.", jobKey);
            }

            if (job.State == null)
            {
                job.State = new PlausibilityStateType { Item = new EmptyType() };
            }
            else if (job.Notifications == null)
            {
                job.Notifications = Plausibility(job);
                job.State = new PlausibilityStateType { Item = job.Notifications };
            }

            return job;
        }

        private PlausibleNotificationsType Plausibility(Job job)
        {
            var warnings = new List<NotificationType1>();
            var known = job.Institutions.Select(x => x.Id).ToList();
            foreach (var person in job.Persons)
            {
                var name = Text(person, "Lastname") + " " + Text(person, "Firstname");
                foreach (var tax in Elements(person, "TaxSalary"))
                {
                    var net = Amount(tax, "GrossIncome") - Amount(tax, "SocialInsuranceContribution") - Amount(tax, "BVG-LPP-Contribution");
                    if (net != Amount(tax, "NetIncome"))
                    {
                        warnings.Add(Notification(1001, "{0}: Der Nettolohn {1:0.00} weicht vom berechneten Nettolohn {2:0.00} ab.", name, Amount(tax, "NetIncome"), net));
                    }
                }

                foreach (var salary in Elements(person, "*").Where(x => x.HasAttribute("institutionIDRef") && !known.Contains(x.GetAttribute("institutionIDRef"))))
                {
                    warnings.Add(Notification(1002, "{0}: Der Lohn '{1}' verweist auf die unbekannte Institution '{2}'.", name, salary.LocalName, salary.GetAttribute("institutionIDRef")));
                }
            }

            // Every institution of the declaration gets a state: those the distributor serves a
            // success with credentials, the others NotAvailable; the tax offices one per canton
            // where a person with a tax salary lives (or works).
            var state = new JobStateType();
            foreach (var kind in kinds.Keys.Where(x => x != "Statistic"))
            {
                var states = job.Institutions.Where(x => x.Kind == kind).Select(x => Working(job, x)).ToArray();
                typeof(JobStateType).GetProperty(kind.Replace("-", string.Empty)).SetValue(state, states.Length == 0 ? null : states);
            }

            state.Statistic = job.Institutions.Where(x => x.Kind == "Statistic").Select(x => Working(job, x)).FirstOrDefault();
            var taxOffice = job.Institutions.FirstOrDefault(x => x.Kind == "Tax");
            if (taxOffice != null)
            {
                var taxed = job.Persons.Where(x => Elements(x, "TaxSalary").Any()).ToList();
                state.Tax = taxed.Select(x => Text(x, "ResidenceCanton") ?? Text(x, "WorkplaceCanton")).Distinct().OrderBy(x => x).Select(canton =>
                {
                    if (!taxOffice.Served)
                    {
                        return new TaxWorkingStateType { canton = canton, ItemElementName = ItemChoiceType2.NotAvailable, Item = new EmptyType() };
                    }

                    // Persons who live in the canton but work in another are completed on the office's portal.
                    var commuters = taxed.Where(x => Text(x, "ResidenceCanton") == canton && (Text(x, "WorkplaceCanton") ?? canton) != canton).Select(x => Text(x, "Lastname") + " " + Text(x, "Firstname")).ToArray();
                    var success = new TaxStateSuccessType { ResponseState = new ResponseStateType { Code = ResponseCodeType.ok } };
                    if (commuters.Length > 0)
                    {
                        success.ResponseState.Info = new[] { Notification(2003, "Die Steuerdaten sind beim Steueramt {0} zu vervollständigen für: {1}.", canton, string.Join(", ", commuters)) };
                        success.CompletionAndResult = Completion(Issue(job, taxOffice, true));
                    }

                    return new TaxWorkingStateType { canton = canton, ItemElementName = ItemChoiceType2.SuccessResponse, Item = success };
                }).ToArray();
            }

            return new PlausibleNotificationsType
            {
                Warning = warnings.Count == 0 ? null : warnings.ToArray(),
                Info = job.Test ? new[] { Notification(1000, "Testmeldung: die Daten werden nur zum Test verarbeitet.") } : null,
                JobState = state
            };
        }

        /// <summary>
        /// The distributor handed the data on: it issues the key and password for the result,
        /// with a warning where an AHV salary's ALV income exceeds its AHV income, and with the
        /// completion link where a pension fund lacks persons that have an AHV salary. An
        /// institution the declaration leaves to the company is not available here.
        /// </summary>
        private WorkingStateType Working(Job job, Institution institution)
        {
            if (!institution.Served)
            {
                return new WorkingStateType { institutionIDRef = institution.Id, ItemElementName = ItemChoiceType2.NotAvailable, Item = new EmptyType() };
            }

            var warnings = Salaries(job, institution).Where(x => x.LocalName == "AHV-AVS-Salary" && Amount(x, "ALV-AC-Income") > Amount(x, "AHV-AVS-Income"))
                .Select(x => Notification(2001, "Das ALV-Einkommen {0:0.00} übersteigt das AHV-Einkommen {1:0.00}.", Amount(x, "ALV-AC-Income"), Amount(x, "AHV-AVS-Income"))).ToArray();
            var missing = institution.Kind != "BVG-LPP" ? new string[0] : job.Persons
                .Where(x => Elements(x, "AHV-AVS-Salary").Any() && !Elements(x, "BVG-LPP-Salary").Any(s => s.GetAttribute("institutionIDRef") == institution.Id))
                .Select(x => Text(x, "Lastname") + " " + Text(x, "Firstname")).ToArray();
            var grant = Issue(job, institution, missing.Length > 0);
            return new WorkingStateType
            {
                institutionIDRef = institution.Id,
                ItemElementName = ItemChoiceType2.SuccessResponse,
                Item = new SuccessResponseType
                {
                    ResponseState = new ResponseStateType
                    {
                        Code = warnings.Length == 0 ? ResponseCodeType.ok : ResponseCodeType.warning,
                        Warning = warnings.Length == 0 ? null : warnings,
                        Info = missing.Length == 0 ? null : new[] { Notification(2002, "Die Versicherungsdaten sind bei der Institution zu vervollständigen für: {0}.", string.Join(", ", missing)) }
                    },
                    Result = missing.Length == 0 ? new ResultType { Credentials = new CredentialsType { Key = grant.Key, Password = grant.Password } } : null,
                    CompletionAndResult = missing.Length == 0 ? null : Completion(grant)
                }
            };
        }

        /// <summary>
        /// Issues a key and password for the institution's data of the job.
        /// </summary>
        private Grant Issue(Job job, Institution institution, bool unreleased)
        {
            var grant = new Grant { Job = job, Institution = institution, Key = Guid.NewGuid().ToString("N"), Password = Guid.NewGuid().ToString("N").Substring(0, 12), Unreleased = unreleased };
            grants.Add(grant.Key, grant);
            return grant;
        }

        /// <summary>
        /// The completion link on this service, open for ten days, with the grant's credentials.
        /// </summary>
        private CompletionAndResultType Completion(Grant grant)
        {
            return new CompletionAndResultType
            {
                Completion = new CompletionType { Url = string.Format(CultureInfo.InvariantCulture, "http://127.0.0.1:{0}/completion/{1}", port, grant.Key), ExpiryDate = grant.Job.Accepted.AddDays(10) },
                Credentials = new CredentialsType { Key = grant.Key, Password = grant.Password }
            };
        }

        /// <summary>
        /// The completion page: requesting it releases the institution's result.
        /// </summary>
        private void Complete(HttpListenerContext context)
        {
            var segments = context.Request.Url.AbsolutePath.Split('/');
            Grant grant = null;
            var found = segments.Length == 3 && segments[1] == "completion" && grants.TryGetValue(segments[2], out grant);
            if (found)
            {
                grant.Unreleased = false;
            }

            Console.WriteLine("{0:HH:mm:ss} GET {1} -> {2}", DateTime.Now, context.Request.Url.AbsolutePath, found ? 200 : 404);
            var bytes = Encoding.UTF8.GetBytes(found
                ? "<html><body><p>Die Vervollständigung ist freigegeben.</p></body></html>"
                : "<html><body><p>Unbekannte Vervollständigung.</p></body></html>");
            context.Response.StatusCode = found ? 200 : 404;
            context.Response.ContentType = "text/html; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>
        /// The institution's result: the number of persons with a salary for it and the sum of
        /// their amounts; an institution without any salary answers with an error, one whose
        /// completion page was not requested yet with CompletionReleaseIsMissing.
        /// </summary>
        private SalaryResultType Result(string operation, DomainIdentificationType domain)
        {
            var identification = domain == null ? null : domain.Item as RequestIdentificationBaseType;
            Grant grant;
            if (identification == null || identification.Key == null || !grants.TryGetValue(identification.Key, out grant) || grant.Password != identification.Password
                || grant.Job.Operation != operation || kinds[grant.Institution.Kind][0] != identification.GetType())
            {
                throw new Refusal(3009, "Schlüssel oder Passwort sind ungültig.");
            }

            var kind = grant.Institution.Kind;
            var salaries = Salaries(grant.Job, grant.Institution).ToList();
            var persons = salaries.Select(x => x.ParentNode.ParentNode).Distinct().Count();
            var result = (SalaryResultBaseType)Activator.CreateInstance(kinds[kind][1]);
            object item;
            if (grant.Unreleased)
            {
                item = new BVGLPPMinimalResultStateType();
            }
            else if (persons == 0)
            {
                item = new ErrorResponseType { QualityLevel = QualityLevelType.Level_2, ErrorEndUserInformation = string.Format(CultureInfo.CurrentCulture, "Die Deklaration enthält keine Löhne für die Institution '{0}'.", grant.Institution.Id) };
            }
            else
            {
                item = Activator.CreateInstance(kinds[kind][2]);
                if (item is AHVAVSSuccessType)
                {
                    ((AHVAVSSuccessType)item).Items = new object[] { new AHVAVSSummaryType { NumberOfPersonTags = persons } };
                }

                result.Info = new[] { Notification(100, "Personen: {0}, Summe: {1:0.00}.", persons, salaries.Sum(x => Amount(x, amounts[kind]))) };
            }

            result.GetType().GetProperty("Item").SetValue(result, item);
            var choice = result.GetType().GetProperty("ItemElementName");
            if (choice != null)
            {
                choice.SetValue(result, persons == 0 ? ItemChoiceType.Error : ItemChoiceType.Success);
            }

            return new SalaryResultType { Item = result };
        }

        private static IEnumerable<XmlElement> Salaries(Job job, Institution institution)
        {
            var name = institution.Kind.Contains("-") ? institution.Kind + "-Salary" : institution.Kind + "Salary";
            return job.Persons.SelectMany(x => Elements(x, name)).Where(x => x.GetAttribute("institutionIDRef") == institution.Id);
        }

        private static void CheckSignature(XmlDocument request)
        {
            var signature = request.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl).OfType<XmlElement>().FirstOrDefault();
            if (signature == null)
            {
                return;
            }

            var token = request.GetElementsByTagName("BinarySecurityToken", Wsse).OfType<XmlElement>().FirstOrDefault();
            var signedXml = new WsuSignedXml(request);
            signedXml.LoadXml(signature);
            if (token == null || !signedXml.CheckSignature(new X509Certificate2(Convert.FromBase64String(token.InnerText)), true))
            {
                throw new Refusal(3010, "Die Signatur der Anfrage ist ungültig.");
            }
        }

        private static T Read<T>(XmlElement message)
        {
            try
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(new XmlNodeReader(message));
            }
            catch (InvalidOperationException ex)
            {
                throw new Refusal(3011, "Die Nachricht '{0}' ist nicht lesbar: {1}", message.LocalName, ex.InnerException == null ? ex.Message : ex.InnerException.Message);
            }
        }

        private static void Write(XmlNode parent, object value, XmlRootAttribute root = null)
        {
            var document = new XmlDocument();
            using (var writer = document.CreateNavigator().AppendChild())
            {
                new XmlSerializer(value.GetType(), root).Serialize(writer, value);
            }

            parent.AppendChild((parent.OwnerDocument ?? (XmlDocument)parent).ImportNode(document.DocumentElement, true));
        }

        private static NotificationType1 Notification(int code, string text, params object[] args)
        {
            return new NotificationType1 { QualityLevel = QualityLevelType.Level_2, DescriptionCode = code.ToString(CultureInfo.InvariantCulture), Description = string.Format(CultureInfo.CurrentCulture, text, args) };
        }

        private static IEnumerable<XmlElement> Elements(XmlElement parent, string name)
        {
            return parent.GetElementsByTagName(name, SalaryDeclarationNamespaces.SalaryDeclaration).OfType<XmlElement>();
        }

        private static string Text(XmlElement parent, string name)
        {
            var element = Elements(parent, name).FirstOrDefault();
            return element == null ? null : element.InnerText;
        }

        private static decimal Amount(XmlElement parent, string name)
        {
            var text = Text(parent, name);
            return text == null ? 0m : XmlConvert.ToDecimal(text);
        }

        private sealed class Job
        {
            public string Operation;
            public string Key;
            public string DeclarationId;
            public bool Test;
            public DateTime Accepted;
            public SalaryDeclarationType Declaration;
            public PlausibilityStateType State;
            public PlausibleNotificationsType Notifications;

            public IEnumerable<XmlElement> Persons
            {
                get { return Declaration.Company.Any.Where(x => x.LocalName == "Staff").SelectMany(x => Elements(x, "Person")); }
            }

            /// <summary>
            /// The company's institutions, typed or kept as they came (tax, statistic office).
            /// </summary>
            public IEnumerable<Institution> Institutions
            {
                get
                {
                    var institutions = new XmlDocument();
                    Write(institutions, Declaration.Company.Institutions, new XmlRootAttribute("Institutions") { Namespace = SalaryDeclarationNamespaces.SalaryDeclaration });
                    return institutions.DocumentElement.ChildNodes.OfType<XmlElement>().Select(x => new Institution { Kind = x.LocalName, Id = x.GetAttribute("institutionID"), Served = XmlConvert.ToBoolean(Text(x, "ProcessByDistributor") ?? "false") });
                }
            }
        }

        private sealed class Institution
        {
            public string Kind;
            public string Id;
            public bool Served;
        }

        private sealed class Grant
        {
            public Job Job;
            public Institution Institution;
            public string Key;
            public string Password;

            /// <summary>
            /// Whether the institution's data waits for its completion page to be requested.
            /// </summary>
            public bool Unreleased;
        }

        /// <summary>
        /// Finds the signed body by its wsu:Id.
        /// </summary>
        private sealed class WsuSignedXml : SignedXml
        {
            public WsuSignedXml(XmlDocument document)
                : base(document)
            {
            }

            public override XmlElement GetIdElement(XmlDocument document, string idValue)
            {
                return base.GetIdElement(document, idValue) ?? document.SelectNodes("//*[@*[local-name()='Id']]").OfType<XmlElement>().FirstOrDefault(x => x.Attributes.OfType<XmlAttribute>().Any(a => a.LocalName == "Id" && a.Value == idValue));
            }
        }
    }
}
