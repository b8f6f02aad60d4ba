/*
 * Reads the directives XML into the shared Configuration statics and builds the setup from it.
 * SETTING pairs go into the settings store, PACKAGE elements into the installer call list and TEST
 * elements into the pre-install list. Start also registers the two test implementations and the
 * five screens, then returns the screen named by the first child of the first SCREEN element. Main
 * runs that screen as the main form and closes the log once the message loop ends. The order
 * matters: the log and the document must exist before anything reads them, and the screens must be
 * registered before the first one is looked up.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using setup.Support;

namespace setup
{
    static class Setup
    {
        /// <summary>
        /// Windows Forms needs its UI thread to be a single-threaded apartment.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The directives path is relative, so it resolves against the current directory, and
            // setup must be started from the folder that holds the file.
            Application.Run(Start("SetupDirectives.xml"));
            // This runs only after the message loop has ended, whether through Application.Exit or
            // through the main form closing.
            Configuration.Log.Close();
        }

        /// <summary>
        /// Loads the directives file, its settings and installer packages, registers the
        /// pre-install tests and the screens, and returns the first screen of the first SCREEN
        /// element.
        /// </summary>
        public static FormsBase Start(string directivesFile)
        {
            // The log is created first, so that the steps below and the screens' Load handlers can
            // write to it.
            Configuration.Log = new Logger("setup.log");
            Configuration.SetupDirectivesXML = new XmlDocument();
            Configuration.SetupDirectivesXML.Load(directivesFile);
            Configuration.Log.write("Loaded directives: " + directivesFile);

            // Set replaces a stored value, so when two SETTING elements share a name, the later
            // one wins.
            foreach (XmlElement setting in Configuration.SetupDirectivesXML.GetElementsByTagName("SETTING"))
            {
                Configuration.InstallerConfiguration.Set(setting.GetAttribute("name"), setting.GetAttribute("value"));
            }
            // ARCH is set after the SETTING loop, so it overrides any ARCH in the directives.
            // Is64BitOperatingSystem gives x64 on a 64-bit system even when this process is
            // 32-bit.
            Configuration.InstallerConfiguration.Set("ARCH", Environment.Is64BitOperatingSystem ? "x64" : "x86");

            Configuration.Install = new InstallerCall();
            // Each PACKAGE becomes one InstallerCallData, in document order. Each ARG pairs a
            // command-line key with the name of the setting that supplies its value.
            foreach (XmlElement package in Configuration.SetupDirectivesXML.GetElementsByTagName("PACKAGE"))
            {
                InstallerCallData data = new InstallerCallData();
                data.Filename = package.GetAttribute("file");
                data.Arch = package.GetAttribute("arch");
                // GetElementsByTagName searches every descendant of the PACKAGE, not only its
                // direct children.
                foreach (XmlElement argument in package.GetElementsByTagName("ARG"))
                {
                    data.CommandLineArguments.Add(argument.GetAttribute("key"), argument.GetAttribute("setting"));
                }
                Configuration.Install.InstallerData.Add(data);
            }

            // The keys are the names the TEST elements use. getTest indexes this dictionary, so it
            // throws for a name that is not registered here.
            Configuration.PreTestReg["INCOMPATIBLE_VERSION_CHECK"] = new Tests.IncompatibleVersion();
            Configuration.PreTestReg["HTTP_PORT_CHECK"] = new Tests.HttpPort();

            // There is one instance per screen for the whole run, and moving between screens means
            // hiding and showing these same forms. Register keys each one by XmlName, so the child
            // names of the SCREEN element must match those names.
            foreach (FormsBase screen in new FormsBase[] { new License(), new PreInstallCheck(), new HttpPort(), new Finish(), new PreInstallCheckFail() })
            {
                DialogRegistry.Register(screen);
            }

            // This only fills PreTests. None of the tests runs here.
            LoadPreTests();
            XmlNodeList screens = Configuration.SetupDirectivesXML.GetElementsByTagName("SCREEN");
            // The first child of the first SCREEN element names the opening screen. The result is
            // null when that name is not registered.
            return DialogRegistry.getNextDialog(screens[0].FirstChild.Name);
        }

        /// <summary>
        /// Builds the pre-install test list afresh, untested, from the TEST elements.
        /// </summary>
        public static void LoadPreTests()
        {
            // Each call makes a new list, so calling again discards earlier results and every
            // isPassed and isTested goes back to false.
            Configuration.PreTests = new PreTestList();
            foreach (XmlElement test in Configuration.SetupDirectivesXML.GetElementsByTagName("TEST"))
            {
                // A flag is true only for the exact text "yes". Any other value, or a missing
                // attribute, gives false.
                Configuration.PreTests.PreTestData.Add(new PreTestData
                {
                    TestName = test.GetAttribute("name"),
                    DisplayName = test.GetAttribute("display"),
                    testValue = test.GetAttribute("value"),
                    testValueDisplay = test.GetAttribute("valueDisplay"),
                    ShowExpected = test.GetAttribute("showExpected") == "yes",
                    Show = test.GetAttribute("show") == "yes",
                    isCritical = test.GetAttribute("critical") == "yes",
                    passMessage = test.GetAttribute("pass"),
                    failMessage = test.GetAttribute("fail"),
                    errorHtmlPage = test.GetAttribute("errorPage")
                });
            }
        }
    }
}
