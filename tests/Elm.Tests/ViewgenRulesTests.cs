/*
 * Checks rules the report plug-ins use from the shared Viewgen code. ViewgenDocument finds the
 * schema version and counts persons from a small inline declaration, and a subclass of the
 * statistic report facade exposes its protected output-name and log-argument rules. Each test
 * feeds in inputs and compares the results, so the cases double as worked examples.
 */
using Brirelio.Elm.Viewgen.Shared;
using Xunit;
using StatisticFacade = Brirelio.Elm.Viewgen.Plugin.Report.StatisticReport.sd20130514.StatisticReportFacade;

namespace Elm.Tests
{
    /// <summary>
    /// The rules the report plug-ins rest on: the document's version and persons, the output file
    /// name and the log argument.
    /// </summary>
    public class ViewgenRulesTests
    {
        /// <summary>
        /// There are two Person elements in the container's staff and a third outside the
        /// container. Counting 2 shows that only the staff inside the container are counted.
        /// </summary>
        private const string Declaration =
            "<r:Request xmlns:r='urn:request' xmlns:c='http://www.brirelio.ch/schema/sd/20130514/SalaryDeclarationContainer' xmlns:s='http://www.brirelio.ch/schema/sd/20130514/SalaryDeclaration'>" +
            "<c:SalaryDeclaration><s:Company><s:Staff><s:Person/><s:Person/></s:Staff></s:Company></c:SalaryDeclaration>" +
            "<s:Person/></r:Request>";

        /// <summary>
        /// Exposes the facade's protected rules as the host reaches them.
        /// </summary>
        private class Facade : StatisticFacade
        {
            /// <summary>
            /// The rules are protected in the facade, so this subclass passes the calls through.
            /// </summary>
            public string OutputFilename(Options options, ViewgenDocument vd)
            {
                return GetOutputFilename(options, vd);
            }

            public string LogArg(params string[] args)
            {
                return TestLogArg(args);
            }
        }

        [Fact]
        public void VersionAndPersonsComeFromTheContainer()
        {
            var vd = new ViewgenDocument(Declaration, "decl.xml");

            // The version comes from the 20130514 container namespace. A root without it, such as
            // "<x/>", gives Unknown.
            Assert.Equal(Version.NS20130514, vd.GetVersion);
            Assert.Equal(2, vd.GetNumberOfPersons());
            Assert.Equal(Version.Unknown, new ViewgenDocument("<x/>", "x.xml").GetVersion);
        }

        [Fact]
        public void OutputFilenameFollowsNameAndFolder()
        {
            var facade = new Facade();
            var vd = new ViewgenDocument(Declaration, "in/decl.xml");

            // With no folder and no name, the input file's stem gets ".pdf": "in/decl.xml" gives
            // "decl.pdf".
            Assert.Equal("decl.pdf", facade.OutputFilename(new Options { OutputDirectory = null }, vd));
            Assert.Equal("out/decl.pdf", facade.OutputFilename(new Options { OutputDirectory = "out" }, vd));
            // A name with no folder gets "./" in front of it.
            Assert.Equal("./r.pdf", facade.OutputFilename(new Options { OutputFilename = "r.pdf" }, vd));
            // With a folder set, only the file part of the name is kept: "x/r.pdf" gives
            // "out/r.pdf".
            Assert.Equal("out/r.pdf", facade.OutputFilename(new Options { OutputDirectory = "out", OutputFilename = "x/r.pdf" }, vd));
            // A rooted name is returned as it stands.
            Assert.Equal("/abs/r.pdf", facade.OutputFilename(new Options { OutputFilename = "/abs/r.pdf" }, vd));
        }

        [Fact]
        public void LogArgumentNamesTheFile()
        {
            var facade = new Facade();

            // "--log" takes the next argument as the file, even after other options.
            Assert.Equal("run.log", facade.LogArg("-l", "FR", "--log", "run.log"));
            // "-log" with no file after it, whether followed by another option or by nothing,
            // gives "viewgen.log". With no log option at all the result is an empty string.
            Assert.Equal("viewgen.log", facade.LogArg("-log", "-v"));
            Assert.Equal("viewgen.log", facade.LogArg("-log"));
            Assert.Equal("", facade.LogArg("-v"));
        }
    }
}
