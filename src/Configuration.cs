using System.Collections.Generic;
using System.Xml;

namespace Configuration
{
    /// <summary>
    /// The settings store: every setting of the directives, and the values the screens save.
    /// </summary>
    public class InstallerConfiguration
    {
        private static Dictionary<string, string> settings = new Dictionary<string, string>();

        protected InstallerConfiguration()
        {
        }

        /// <summary>
        /// Returns the value stored under key, or null when none is.
        /// </summary>
        public static string Get(string key)
        {
            string value;
            settings.TryGetValue(key, out value);
            return value;
        }

        public static void Set(string key, string value)
        {
            settings[key] = value;
        }
    }
}

namespace setup
{
    /// <summary>
    /// What the screens share: the log, the settings, the directives and texts, the installer
    /// packages and the pre-install tests.
    /// </summary>
    static class Configuration
    {
        /// <summary>
        /// The same store as Configuration.InstallerConfiguration of the namespace Configuration.
        /// </summary>
        public class InstallerConfiguration : global::Configuration.InstallerConfiguration
        {
        }

        public static Logger Log;
        public static XmlDocument SetupDirectivesXML;
        public static InstallerCall Install;
        public static PreTestRegistry PreTestReg = new PreTestRegistry();
        public static PreTestList PreTests;

        public static string defaultLanguage
        {
            get
            {
                return InstallerConfiguration.Get("DEFAULT_LANGUAGE");
            }
        }

        public static bool UpgradeMode()
        {
            return InstallerConfiguration.Get("UPGRADE_MODE") == "yes";
        }

        /// <summary>
        /// Returns node or the first of its next siblings whose attribute attr has the given
        /// value, or null when none has.
        /// </summary>
        public static XmlNode getSiblingNodeOnAttribute(XmlNode node, string attr, string value)
        {
            for (; node != null; node = node.NextSibling)
            {
                if (node.Attributes?[attr]?.Value == value)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the LANGUAGE element of the directives whose name is language, or null.
        /// </summary>
        public static XmlNode getLangageRootNode(string language)
        {
            return getSiblingNodeOnAttribute(SetupDirectivesXML.GetElementsByTagName("LANGUAGE")[0], "name", language);
        }

        /// <summary>
        /// Returns the first text entry of the default language.
        /// </summary>
        public static XmlNode getLanguageChild()
        {
            return getLangageRootNode(defaultLanguage).FirstChild.FirstChild;
        }

        /// <summary>
        /// Returns the name of the node after the one named name, or null when there is none.
        /// </summary>
        public static string getNextSiblingNodeOnName(XmlNodeList nodes, string name)
        {
            return getSiblingNameOnName(nodes, name, 1);
        }

        /// <summary>
        /// Returns the name of the node before the one named name, or null when there is none.
        /// </summary>
        public static string getPreviousSiblingNodeOnName(XmlNodeList nodes, string name)
        {
            return getSiblingNameOnName(nodes, name, -1);
        }

        private static string getSiblingNameOnName(XmlNodeList nodes, string name, int offset)
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i].Name == name)
                {
                    XmlNode sibling = nodes[i + offset];
                    return sibling == null ? null : sibling.Name;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the screen that the TEST element named testName shows when it fails, or null.
        /// </summary>
        public static string showScreenOnPretestFail(string testName)
        {
            XmlNode test = getSiblingNodeOnAttribute(SetupDirectivesXML.GetElementsByTagName("TEST")[0], "name", testName);
            return test?.Attributes["failScreen"]?.Value;
        }
    }
}
