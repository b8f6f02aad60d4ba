/*
 * Xunit tests that drive the real screens in-process. The constructor calls Setup.Start on the
 * shipped directives in the output folder, so each test begins with a freshly loaded document,
 * installer list and screen instances. Dispose closes the log, disposes the five screens and
 * removes the files and folder the tests create. Screens are shown with Show and buttons are
 * pressed with PerformClick, and Application.DoEvents then processes queued messages before the
 * asserts. Tests change the shared statics directly, such as settings, the directives document and
 * the installer list, to reach each case.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Xml;
using setup;
using setup.Support;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SetupTests
{
    using Configuration = setup.Configuration;

    /// <summary>
    /// Each test starts the setup from the shipped directives in the test's output folder, as
    /// setup.exe does in its media folder, and drives its screens.
    /// </summary>
    public class WizardTests : IDisposable
    {
        /// <summary>
        /// This must name every registered screen: Dispose disposes each one by these names, and
        /// the first test checks that each resolves to a screen with that XmlName.
        /// </summary>
        static readonly string[] ScreenNames = { "License", "PreInstallCheck", "HttpPort", "Finish", "PreInstallCheckFail" };
        readonly FormsBase first;
        readonly string arch;

        public WizardTests()
        {
            // Start and the tests use relative paths such as SetupDirectives.xml, setup.log,
            // installed and args.txt, so the working directory is set to the test output folder
            // first.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            first = Setup.Start("SetupDirectives.xml");
            // This is kept so that packages built inside a test match the ARCH that Start stored
            // for this machine.
            arch = Configuration.InstallerConfiguration.Get("ARCH");
        }

        public void Dispose()
        {
            Configuration.Log.Close();
            foreach (string name in ScreenNames)
            {
                // Each test's Start registers new instances, which replace these in the registry,
                // so the old ones are disposed here.
                DialogRegistry.getNextDialog(name).Dispose();
            }
            foreach (string file in new[] { "newEnterprise.dat", "args.txt" })
            {
                // File.Delete does nothing for an absent file, so tests that create neither file
                // need no cleanup of their own.
                File.Delete(file);
            }
            if (Directory.Exists("installed"))
            {
                // The recursive delete removes the copied earlier version and anything the
                // packages installed there.
                Directory.Delete("installed", true);
            }
        }

        static T Find<T>(Form form, string name) where T : Control
        {
            // Find searches nested controls too, which is needed because the buttons sit inside a
            // group box. A name that is not found throws on the empty array.
            return (T)form.Controls.Find(name, true)[0];
        }

        static void Click(Form form, string button)
        {
            // PerformClick does nothing for a hidden or disabled button, so a screen must be shown
            // before its buttons are clicked.
            Find<Button>(form, button).PerformClick();
            Application.DoEvents();
        }

        static FormsBase Show(string name)
        {
            FormsBase screen = DialogRegistry.getNextDialog(name);
            screen.Show();
            Application.DoEvents();
            return screen;
        }

        static string[] Row(Form checks, int index)
        {
            // Returns the cell texts of one TestGrid row: name, status and message, in that order.
            return Find<ListView>(checks, "TestGrid").Items[index].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(cell => cell.Text).ToArray();
        }

        static TcpListener Listen()
        {
            // Port 0 lets the system choose a free loopback port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            return listener;
        }

        static string Port(TcpListener listener)
        {
            return ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
        }

        static string FreePort()
        {
            // Takes a port the system reports as free, then releases it, so the HttpPort screen
            // finds it unused.
            TcpListener listener = Listen();
            string port = Port(listener);
            listener.Stop();
            return port;
        }

        static void InstallEarlierVersion()
        {
            // Copies the earlier-version files into installed, which makes the earlier-version
            // check fail, as the fail-screen test shows.
            Directory.CreateDirectory("installed");
            foreach (string file in Directory.GetFiles("earlier-version"))
            {
                File.Copy(file, Path.Combine("installed", Path.GetFileName(file)));
            }
        }

        /// <summary>
        /// Runs the checks with the port of HTTP_PORT held by a listener.
        /// </summary>
        static FormsBase RunChecksWithHttpPortTaken()
        {
            TcpListener listener = Listen();
            try
            {
                Configuration.InstallerConfiguration.Set("HTTP_PORT", Port(listener));
                // The checks run while the screen is shown, so the port is still held at that
                // point. The finally block stops the listener only after Show has returned.
                return Show("PreInstallCheck");
            }
            finally
            {
                listener.Stop();
            }
        }

        static InstallerCallData Package(string file, string arch, params string[] keysAndSettings)
        {
            InstallerCallData package = new InstallerCallData { Filename = file, Arch = arch };
            // Arguments come in key and setting pairs, so the array needs an even count. For
            // example, "/D=", "FOLDER" maps /D= to the FOLDER setting.
            for (int i = 0; i < keysAndSettings.Length; i += 2)
            {
                package.CommandLineArguments.Add(keysAndSettings[i], keysAndSettings[i + 1]);
            }
            return package;
        }

        [Fact]
        public void StartRegistersEveryScreenAndGivesLicenseFirst()
        {
            Assert.IsType<License>(first);
            foreach (string name in ScreenNames)
            {
                Assert.Equal(name, DialogRegistry.getNextDialog(name).XmlName());
            }
            // getNextDialog returns null both for an unregistered name and for null, and
            // ShowScreen treats null as the end of the setup.
            Assert.Null(DialogRegistry.getNextDialog("Unknown"));
            Assert.Null(DialogRegistry.getNextDialog(null));
        }

        [Fact]
        public void LicenseShowsItsTextsAndNextFollowsTheAcceptBox()
        {
            // The form is shown first so that its Load handler sets the texts asserted below.
            first.Show();
            Button next = Find<Button>(first, "NextButton");
            CheckBox accept = Find<CheckBox>(first, "licenseAcceptCheckBox");

            Assert.Equal("Example Server 1.0 Setup", first.Text);
            Assert.Equal("I accept the terms of the license agreement", accept.Text);
            Assert.Contains("End-User License Agreement", Find<RichTextBox>(first, "LicenseText").Text);
            Assert.False(next.Enabled);
            accept.Checked = true;
            Assert.True(next.Enabled);
            accept.Checked = false;
            Assert.False(next.Enabled);
        }

        [Fact]
        public void NextAndPreviousMoveAlongTheScreenOrder()
        {
            first.Show();
            // Checking the box enables Next; without that, PerformClick would do nothing.
            Find<CheckBox>(first, "licenseAcceptCheckBox").Checked = true;
            Click(first, "NextButton");
            FormsBase checks = DialogRegistry.getNextDialog("PreInstallCheck");
            Assert.False(first.Visible);
            Assert.True(checks.Visible);

            // Previous returns to License because License directly precedes PreInstallCheck among
            // the SCREEN children.
            Click(checks, "PreviousButton");
            Assert.True(first.Visible);
            Assert.False(checks.Visible);
        }

        [Fact]
        public void ConfigurationLookupsGiveNullWhenNothingMatches()
        {
            XmlNodeList screens = Configuration.SetupDirectivesXML.GetElementsByTagName("SCREEN")[0].ChildNodes;
            // Each lookup reports no match as null rather than throwing. Finish is last and
            // License is first, "xx" names no language, and the HTTP port test has no failScreen.
            Assert.Equal("PreInstallCheck", Configuration.getNextSiblingNodeOnName(screens, "License"));
            Assert.Null(Configuration.getNextSiblingNodeOnName(screens, "Finish"));
            Assert.Null(Configuration.getPreviousSiblingNodeOnName(screens, "License"));
            Assert.Null(Configuration.getNextSiblingNodeOnName(screens, "Unknown"));
            Assert.Null(Configuration.getSiblingNodeOnAttribute(Configuration.getLanguageChild(), "index", "Unknown"));
            Assert.Null(Configuration.getLangageRootNode("xx"));
            Assert.Null(Configuration.showScreenOnPretestFail("HTTP_PORT_CHECK"));
            Assert.Null(global::Configuration.InstallerConfiguration.Get("NEVER_SET"));
        }

        [Fact]
        public void PreInstallChecksShowEachTestWithItsStatus()
        {
            // With its port held, the non-critical HTTP port test shows Not recommended and still
            // leaves Next enabled.
            FormsBase checks = RunChecksWithHttpPortTaken();

            Assert.Equal(new[] { "Earlier version", "Passed", "No earlier version is installed." }, Row(checks, 0));
            Assert.Equal(new[] { "HTTP port", "Not recommended", "The HTTP port is in use; choose another port on the next screen." }, Row(checks, 1));
            Assert.True(Find<Button>(checks, "NextButton").Enabled);
        }

        [Fact]
        public void AFailedCriticalTestKeepsNextDisabled()
        {
            ((XmlElement)Configuration.SetupDirectivesXML.GetElementsByTagName("TEST")[1]).SetAttribute("critical", "yes");
            FormsBase checks = RunChecksWithHttpPortTaken();

            // The only change from the previous test is the critical flag, and it turns Not
            // recommended into Failed and keeps Next disabled.
            Assert.Equal("Failed", Row(checks, 1)[1]);
            Assert.False(Find<Button>(checks, "NextButton").Enabled);
        }

        [Fact]
        public void AnEarlierVersionOpensTheFailScreenWhoseNextRunsItsUninstaller()
        {
            InstallEarlierVersion();
            FormsBase checks = Show("PreInstallCheck");
            FormsBase fail = DialogRegistry.getNextDialog("PreInstallCheckFail");
            Assert.Equal("Failed", Row(checks, 0)[1]);

            // The fail screen is a dialog: the timer answers it while it is up.
            string action = null;
            // A Windows Forms timer ticks on this thread through whichever message loop is
            // running, including the one that runs while the fail screen is up.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                // The timer is stopped first so that a later tick cannot click a second time.
                timer.Stop();
                action = Find<Label>(fail, "ActionLabel").Text;
                Find<Button>(fail, "NextButton").PerformClick();
            };
            timer.Start();
            // With the earlier-version test failed, Next opens the fail screen. This call returns
            // only after the timer's click has run the uninstaller.
            Click(checks, "NextButton");

            Assert.Equal("installed/uninstall.sh", action);
            Assert.False(Directory.Exists("installed"));
            // Enabled is asserted too, because a screen shown while a dialog is up must be
            // re-enabled by ShowScreen.
            Assert.True(checks.Visible && checks.Enabled);
            // ReExecTests reruns the checks, and with the installed folder gone the
            // earlier-version test passes.
            Click(checks, "ReExecTests");
            Assert.Equal("Passed", Row(checks, 0)[1]);
        }

        [Fact]
        public void InUpgradeModeAnEarlierVersionLetsNextGoStraightOn()
        {
            InstallEarlierVersion();
            // In upgrade mode, an earlier version no longer stops Next, and no fail screen is
            // opened.
            Configuration.InstallerConfiguration.Set("UPGRADE_MODE", "yes");
            FormsBase checks = Show("PreInstallCheck");
            Click(checks, "NextButton");

            Assert.True(DialogRegistry.getNextDialog("HttpPort").Visible);
            Assert.False(DialogRegistry.getNextDialog("PreInstallCheckFail").Visible);
        }

        [Fact]
        public void HttpPortNextSavesBothPortsAndShowsFinish()
        {
            // Free ports are used so that the HttpPort screen's checks accept the values entered.
            string http = FreePort(), https = FreePort();
            FormsBase ports = Show("HttpPort");
            // With the shipped directives, the HTTP field starts at 8080.
            Assert.Equal("8080", Find<TextBox>(ports, "HttpPortEdit").Text);
            Find<TextBox>(ports, "HttpPortEdit").Text = http;
            Find<TextBox>(ports, "HttpsPortEdit").Text = https;
            Click(ports, "NextButton");

            Assert.Equal(http, Configuration.InstallerConfiguration.Get("HTTP_PORT"));
            Assert.Equal(https, Configuration.InstallerConfiguration.Get("HTTPS_PORT"));
            Assert.True(DialogRegistry.getNextDialog("Finish").Visible);
        }

        [Fact]
        public void FinishRunsThePackagesWithTheChosenSettings()
        {
            // An empty newEnterprise.dat in the working folder is enough for the packages to be
            // given NEW_ENTERPRISE_EDITION=TRUE.
            File.WriteAllText("newEnterprise.dat", "");
            Configuration.InstallerConfiguration.Set("HTTP_PORT", "8081");
            Click(Show("Finish"), "NextButton");

            string installed = File.ReadAllText("installed/server.txt");
            Assert.Contains("HTTP_PORT=8081", installed);
            Assert.Contains("NEW_ENTERPRISE_EDITION=TRUE", installed);
        }

        [Fact]
        public void AFailedInstallShowsTheErrorAndGoesNoFurther()
        {
            XmlNode screens = Configuration.SetupDirectivesXML.GetElementsByTagName("SCREEN")[0];
            // Appending License after the last screen gives Finish a next screen, so the final
            // assert can tell whether the setup moved on.
            screens.AppendChild(Configuration.SetupDirectivesXML.CreateElement("License"));
            // An empty package list makes the install fail, because RunInstallers throws for it,
            // as the last test shows.
            Configuration.Install.InstallerData = new ArrayList();
            FormsBase finish = Show("Finish");

            // The timer answers the error message while it is up.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                // The error message is the only open form that is not a setup screen, and closing
                // it lets the click on Finish return.
                Application.OpenForms.Cast<Form>().First(form => !(form is FormsBase)).Close();
            };
            timer.Start();
            Click(finish, "NextButton");

            // License would be visible if Finish had gone on to its next screen.
            Assert.False(first.Visible);
        }

        [Fact]
        public void InstallerArgumentsAreQuotedButForTheUnquotedInstallFolder()
        {
            Configuration.InstallerConfiguration.Set("NAME", "a b");
            Configuration.InstallerConfiguration.Set("FOLDER", "c d");
            // The second package has a different arch and a missing file, yet RunInstallers
            // completes without throwing.
            Configuration.Install.InstallerData = new ArrayList
            {
                Package("./record-args.sh", arch, "/NAME=", "NAME", "/D=", "FOLDER"),
                Package("./missing.sh", "other")
            };
            Configuration.Install.RunInstallers();

            // NAME is passed as one argument, "a b", while /D= is passed unquoted, so "c d" splits
            // into two arguments.
            Assert.Equal(new[] { "/NAME=a b", "/D=c", "d" }, File.ReadAllLines("args.txt"));
        }

        [Fact]
        public void AWildcardMatchingNothingStopsTheRunAndAnEmptyListIsRefused()
        {
            Configuration.Install.InstallerData = new ArrayList { Package("nothing-*.sh", arch), Package("./record-args.sh", arch) };
            // A wildcard that matches no file throws before the second package runs, so args.txt
            // is never written.
            Assert.Throws<Exception>(() => Configuration.Install.RunInstallers());
            Assert.False(File.Exists("args.txt"));

            Configuration.Install.InstallerData = new ArrayList();
            // An empty package list throws as well.
            Assert.Throws<Exception>(() => Configuration.Install.RunInstallers());
        }
    }
}
