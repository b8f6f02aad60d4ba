/*
 * Handles the events of the license screen. The navigation buttons pass their clicks on to the
 * inherited handlers. On load, the form takes its title and texts from Configuration, loads the
 * license file and disables Next. Next is enabled again only when the accept box is ticked and a
 * registered dialog follows License among the children of the first SCREEN element.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using setup.Support;

namespace setup
{
    public partial class License : FormsBase
    {
        /// <summary>
        /// When the PreviousButton is clicked, the install returns to the previous screen.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void PreviousButton_Click(object sender, EventArgs e)
        {
            try
            {
                PreviousButton_event(sender, e);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// When the NextButton is clicked, the install proceeds to the next screen.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void NextButton_Click(object sender, EventArgs e)
        {
            try 
            {
                NextButton_event(sender, e);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// CancelButton is used to cancel out of the install process.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void CancelBtn_Click(object sender, System.EventArgs e)
        {
            CancelBtn_event(sender, e);
        }

        private void SetUp_Buttons(object sender, EventArgs e)
        {
            // This runs on every visibility change. It passes false, so the translated texts are
            // reassigned but the license text already loaded is kept.
            AssignValuesToControls(Configuration.getLangageRootNode(Configuration.defaultLanguage), false);
        }
        private void License_Load(object sender, EventArgs e)
        {
            Load_event(sender, e);
            this.Text = Configuration.InstallerConfiguration.Get("PRODUCT_TITLE");

            try
            {
                // Passing true loads the license file into LicenseText, and this happens only
                // during Load.
                AssignValuesToControls(Configuration.getLangageRootNode(Configuration.defaultLanguage), true);
            }
            catch
            {
                throw;
            }

            NextButton.Select();
            XmlNodeList setupxmlList = Configuration.SetupDirectivesXML.GetElementsByTagName("SCREEN");
            // Next starts disabled, and only licenseAcceptCheckBox_CheckedChanged can enable it
            // again.
            NextButton.Enabled = false;
            // Previous is disabled when no registered dialog exists for the sibling that comes
            // before License in the first SCREEN element.
            string name = Configuration.getPreviousSiblingNodeOnName(setupxmlList[0].ChildNodes, "License");
            Form mycontainer = DialogRegistry.getNextDialog(name);
            if(mycontainer == null)
            {
                PreviousButton.Enabled = false;
            }
        }
        private void License_FormClosing(object sender, FormClosingEventArgs e)
        {
            FormClosingEvent_event(sender, e);
        }

        private void licenseAcceptCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking the box always disables Next. Checking it enables Next only if a dialog
            // follows License, so Next can stay disabled even when the box is ticked.
            if (licenseAcceptCheckBox.Checked == true)
            {
                XmlNodeList setupxmlList = Configuration.SetupDirectivesXML.GetElementsByTagName("SCREEN");
                string name = Configuration.getNextSiblingNodeOnName(setupxmlList[0].ChildNodes, "License");
                Form mycontainer = DialogRegistry.getNextDialog(name);
                if (mycontainer != null)
                {
                    NextButton.Enabled = true;
                }
            }
            else
            {
                NextButton.Enabled = false;
            }
        }
    }
}
