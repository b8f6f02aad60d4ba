using System;
using System.Windows.Forms;

namespace setup.Support
{
    /// <summary>
    /// A screen of the setup: moves along the first SCREEN element of the directives.
    /// </summary>
    public abstract class FormsBase : Form
    {
        /// <summary>
        /// The screen's name in the directives and in the DialogRegistry.
        /// </summary>
        public abstract string XmlName();

        protected void Load_event(object sender, EventArgs e)
        {
            Configuration.Log.write("Showing screen: " + XmlName());
        }

        protected void NextButton_event(object sender, EventArgs e)
        {
            ShowScreen(Configuration.getNextSiblingNodeOnName(Screens(), XmlName()));
        }

        protected void PreviousButton_event(object sender, EventArgs e)
        {
            ShowScreen(Configuration.getPreviousSiblingNodeOnName(Screens(), XmlName()));
        }

        protected void CancelBtn_event(object sender, EventArgs e)
        {
            Configuration.Log.write("Setup cancelled on screen: " + XmlName());
            Application.Exit();
        }

        /// <summary>
        /// Closing a screen's window ends the setup. A hidden screen's closing is not the user's:
        /// Mono closes a dialog when it is hidden, as ShowScreen does.
        /// </summary>
        protected void FormClosingEvent_event(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing && Visible)
            {
                Application.Exit();
            }
        }

        private static System.Xml.XmlNodeList Screens()
        {
            return Configuration.SetupDirectivesXML.GetElementsByTagName("SCREEN")[0].ChildNodes;
        }

        /// <summary>
        /// Hides this screen and shows the one registered under name; the setup ends when there
        /// is none.
        /// </summary>
        protected void ShowScreen(string name)
        {
            FormsBase next = DialogRegistry.getNextDialog(name);
            if (next == null)
            {
                Configuration.Log.write("Setup ended after screen: " + XmlName());
                Application.Exit();
                return;
            }
            Visible = false;
            next.Visible = true;
            // Mono disables a screen shown while a dialog, such as PreInstallCheckFail, is up.
            next.Enabled = true;
        }
    }
}
