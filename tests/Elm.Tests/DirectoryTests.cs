using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Syvevia.Elm.BusinessLogic;
using Xunit;

namespace Elm.Tests
{
    /// <summary>
    /// The first start's directory lookup of the user, as the program calls it, against Debian's
    /// slapd started here on port 389 of every address of this machine.
    /// </summary>
    public class DirectoryTests
    {
        private const string Slapd = "/usr/sbin/slapd";

        /// <summary>
        /// The directory attributes the program reads; the OIDs are those of Active Directory.
        /// </summary>
        private const string Schema =
            "attributetype ( 1.2.840.113556.1.4.221 NAME 'sAMAccountName' EQUALITY caseIgnoreMatch SYNTAX 1.3.6.1.4.1.1466.115.121.1.15 SINGLE-VALUE )\n" +
            "objectclass ( 1.2.840.113556.1.5.9 NAME 'user' SUP organizationalPerson STRUCTURAL MAY ( sAMAccountName $ givenName $ mail ) )\n";

        /// <summary>
        /// Runs one of slapd's programs and returns it; its log is gathered in <paramref name="log"/>,
        /// and <paramref name="ready"/> is set once slapd serves or the program has ended.
        /// </summary>
        private static Process Start(string program, string arguments, StringBuilder log, ManualResetEventSlim ready)
        {
            var process = Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardError = true });
            process.ErrorDataReceived += (sender, e) =>
            {
                lock (log) log.AppendLine(e.Data);
                if (e.Data == null || e.Data.EndsWith("slapd starting")) ready.Set();
            };
            process.BeginErrorReadLine();
            return process;
        }

        private static bool Listening()
        {
            try
            {
                using (new TcpClient("localhost", 389)) return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        [Fact]
        public void FirstStartFindsTheUserInTheDirectory()
        {
            Assert.True(File.Exists(Slapd), "slapd is not installed: apt-get install slapd");
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "elm-slapd-" + Guid.NewGuid().ToString("N"))).FullName;
            var config = Path.Combine(dir, "slapd.conf");
            File.WriteAllText(Path.Combine(dir, "user.schema"), Schema);
            Directory.CreateDirectory(Path.Combine(dir, "db"));
            // Mono's DirectorySearcher on "LDAP://<domain>" searches the subtree of the empty DN,
            // so the users stand in a database of the empty suffix.
            File.WriteAllText(config, string.Join("\n",
                "include /etc/ldap/schema/core.schema", "include " + dir + "/user.schema",
                "modulepath /usr/lib/ldap", "moduleload back_mdb",
                "database mdb", "suffix \"\"", "directory " + dir + "/db", ""));
            File.WriteAllText(Path.Combine(dir, "users.ldif"), string.Join("\n",
                "dn: cn=" + Environment.UserName, "objectClass: user", "cn: " + Environment.UserName,
                "sAMAccountName: " + Environment.UserName, "givenName: Anna", "sn: Muster",
                "telephoneNumber: 031 123 45 67", "mail: anna.muster@example.ch", ""));
            var log = new StringBuilder();
            using (var slapadd = Start("/usr/sbin/slapadd", "-f " + config + " -l " + dir + "/users.ldif", log, new ManualResetEventSlim()))
            {
                slapadd.WaitForExit();
                Assert.True(slapadd.ExitCode == 0, "slapadd failed:\n" + log);
            }
            var ready = new ManualResetEventSlim();
            using (var slapd = Start(Slapd, "-f " + config + " -h ldap:/// -d stats", log, ready))
            {
                try
                {
                    // Port 389 may be held by the system's slapd (service slapd stop).
                    var started = ready.Wait(TimeSpan.FromSeconds(30));
                    lock (log) Assert.True(started && log.ToString().Contains("slapd starting"), "slapd did not start:\n" + log);
                    // slapd logs that it starts before it listens.
                    for (var tries = 0; !Listening() && tries < 100; tries++) Thread.Sleep(100);

                    var user = ActiveDirectoryProvider.GetUserInformationFromActiveDirectory(Environment.UserDomainName, Environment.UserName);

                    Assert.Equal(new[] { "Anna Muster", "031 123 45 67", "anna.muster@example.ch" }, new[] { user.Name, user.Phone, user.Mail });
                    // "*" is no user's name; as a filter it would match every user.
                    Assert.Null(ActiveDirectoryProvider.GetUserInformationFromActiveDirectory(Environment.UserDomainName, "*"));
                }
                finally
                {
                    if (!slapd.HasExited) slapd.Kill();
                    slapd.WaitForExit();
                    Directory.Delete(dir, true);
                }
            }
        }
    }
}
