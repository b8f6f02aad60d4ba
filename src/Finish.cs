/*
 * Final wizard screen. On Load it fills its captions from the default-language XML, enables
 * Previous and Next from the dialog registry and the SCREEN list, and takes its title from
 * PRODUCT_TITLE. Pressing Next records NEW_ENTERPRISE_EDITION, runs the component installers, and
 * only after they succeed passes control to the base class navigation. An installer failure shows
 * its message and ends the application instead of navigating.
 */
using Configuration;
using setup.Support;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;


namespace setup
{
    public class Finish : FormsBase
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button PreviousButton;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.Button NextButton;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label FinishBrief;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label FinishExplanation;

        public Finish()
        {
            this.InitializeComponent();
        }


        /// <summary>
        /// Fixed screen key. The Load handler uses the same "Finish" string to find the previous
        /// SCREEN entry.
        /// </summary>
        public override string XmlName()
        {
            return "Finish";
        }

        #region Boilerplate

        private void PreviousButton_Click(object sender, EventArgs e)
        {
            base.PreviousButton_event(sender, e);
        }

        private void NextButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The flag is written before RunInstallers is called, so it is already in the
                // configuration when the installers run. The path is relative, so File.Exists
                // checks the current directory: "TRUE" when newEnterprise.dat is there, "FALSE"
                // otherwise.
                if (System.IO.File.Exists("newEnterprise.dat"))
                {
                    InstallerConfiguration.Set("NEW_ENTERPRISE_EDITION", "TRUE");
                }
                else
                {
                    InstallerConfiguration.Set("NEW_ENTERPRISE_EDITION", "FALSE");
                }

                Configuration.Install.RunInstallers();

                Configuration.Log.write("Installers Run");
            }
            catch (Exception ex)
            {
                MessageBox.Show("There was a problem executing the component installers ('" + ex.Message + "')", "Error");
                // Application.Exit only requests shutdown and then returns, so the explicit return
                // is what stops base.NextButton_event from navigating after a failed install.
                Application.Exit();
                return;
            }

            // Reached only when every call in the try block finished without throwing.
            base.NextButton_event(sender, e);
        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            base.CancelBtn_event(sender, e);
        }

        private void Finish_Load(object sender, EventArgs e)
        { 
            // Base load handling runs first, followed by captions, navigation state and title in
            // that order.
            base.Load_event(sender, e);
            this.AssignValuesToControls(Configuration.getLangageRootNode(Configuration.defaultLanguage));

            // Enable/Disable navigation buttons
            XmlNodeList Screens = Configuration.SetupDirectivesXML.GetElementsByTagName("SCREEN");
            // A button is disabled when the dialog registry has nothing for the neighbouring screen
            // name in the first SCREEN element. Next, which runs the installers, is looked up
            // around the "License" entry, Previous around "Finish".
            String indexName = Configuration.getNextSiblingNodeOnName(Screens[0].ChildNodes, "License");
            Form nextForm = DialogRegistry.getNextDialog(indexName);
            if (nextForm == null)
            {
                NextButton.Enabled = false;
            }

            indexName = Configuration.getPreviousSiblingNodeOnName(Screens[0].ChildNodes, "Finish");
            nextForm = DialogRegistry.getNextDialog(indexName);
            if (nextForm == null)
            {
                PreviousButton.Enabled = false;
            }

            this.Text = Configuration.InstallerConfiguration.Get("PRODUCT_TITLE");

            // In upgrade mode Previous is disabled whatever the registry lookup above decided.
            if (Configuration.UpgradeMode())
            {
                PreviousButton.Enabled = false;
            }
        }

        /// <summary>
        /// Captions come from the sibling chain that starts at the first grandchild of the language
        /// root, matched on the index attribute and read from the value attribute. A null root
        /// shows a message and exits. A missing key gives a null node; the resulting
        /// NullReferenceException is logged with its stack trace and rethrown, so the Load handler
        /// fails.
        /// </summary>
        private void AssignValuesToControls(XmlNode list)
        {
            if (list == null)
            {
                MessageBox.Show("List was null");
                Application.Exit();
                return;
            }

            try
            {
                XmlNode node;
                node = Configuration.getSiblingNodeOnAttribute(list.FirstChild.FirstChild, "index", "NextButton");
                this.NextButton.Text = node.Attributes.GetNamedItem("value").Value;

                node = Configuration.getSiblingNodeOnAttribute(list.FirstChild.FirstChild, "index", "PreviousButton");
                this.PreviousButton.Text = node.Attributes.GetNamedItem("value").Value;

                node = Configuration.getSiblingNodeOnAttribute(list.FirstChild.FirstChild, "index", "CancelBtn");
                this.CancelBtn.Text = node.Attributes.GetNamedItem("value").Value;

                node = Configuration.getSiblingNodeOnAttribute(list.FirstChild.FirstChild, "index", "FinishBrief");
                this.FinishBrief.Text = node.Attributes.GetNamedItem("value").Value;

                node = Configuration.getSiblingNodeOnAttribute(list.FirstChild.FirstChild, "index", "FinishExplanation");
                this.FinishExplanation.Text = node.Attributes.GetNamedItem("value").Value;

            }
            catch (NullReferenceException ne)
            {
                Configuration.Log.write(ne.Message);
                Configuration.Log.write(ne.StackTrace);
                throw;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        private void Finish_FormClosing(object sender, FormClosingEventArgs e)
        {
            base.FormClosingEvent_event(sender, e);
        }

        /// <summary>
        /// components stays null unless something is added to it, hence the check before disposing
        /// it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The control texts assigned here are replaced from the language XML on Load. AcceptButton
        /// makes Enter act as Next, so pressing Enter on this screen also starts the installers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Finish));
            this.CancelBtn = new System.Windows.Forms.Button();
            this.NextButton = new System.Windows.Forms.Button();
            this.PreviousButton = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.FinishBrief = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.FinishExplanation = new System.Windows.Forms.Label();
            System.Windows.Forms.GroupBox groupBox1 = new System.Windows.Forms.GroupBox();
            groupBox1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(this.CancelBtn);
            groupBox1.Controls.Add(this.NextButton);
            groupBox1.Controls.Add(this.PreviousButton);
            groupBox1.Location = new System.Drawing.Point(-4, 325);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(590, 79);
            groupBox1.TabIndex = 10;
            groupBox1.TabStop = false;
            // 
            // CancelBtn
            // 
            this.CancelBtn.Location = new System.Drawing.Point(491, 19);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(75, 23);
            this.CancelBtn.TabIndex = 1;
            this.CancelBtn.Text = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // NextButton
            // 
            this.NextButton.Location = new System.Drawing.Point(368, 19);
            this.NextButton.Name = "NextButton";
            this.NextButton.Size = new System.Drawing.Size(75, 23);
            this.NextButton.TabIndex = 0;
            this.NextButton.Text = "NextButton";
            this.NextButton.UseVisualStyleBackColor = true;
            this.NextButton.Click += new System.EventHandler(this.NextButton_Click);
            // 
            // PreviousButton
            // 
            this.PreviousButton.Location = new System.Drawing.Point(287, 19);
            this.PreviousButton.Name = "PreviousButton";
            this.PreviousButton.Size = new System.Drawing.Size(75, 23);
            this.PreviousButton.TabIndex = 4;
            this.PreviousButton.Text = "PreviousButton";
            this.PreviousButton.UseVisualStyleBackColor = true;
            this.PreviousButton.Click += new System.EventHandler(this.PreviousButton_Click);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panel2.Controls.Add(this.FinishBrief);
            this.panel2.Location = new System.Drawing.Point(169, 1);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(412, 51);
            this.panel2.TabIndex = 8;
            // 
            // FinishBrief
            // 
            this.FinishBrief.AutoSize = true;
            this.FinishBrief.Location = new System.Drawing.Point(21, 18);
            this.FinishBrief.Name = "FinishBrief";
            this.FinishBrief.Size = new System.Drawing.Size(55, 13);
            this.FinishBrief.TabIndex = 4;
            this.FinishBrief.Text = "FinishBrief";
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = global::setup.Properties.Resources._150x57;
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel1.Location = new System.Drawing.Point(-1, 1);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(171, 51);
            this.panel1.TabIndex = 7;
            // 
            // FinishExplanation
            // 
            this.FinishExplanation.Location = new System.Drawing.Point(81, 103);
            this.FinishExplanation.Name = "FinishExplanation";
            this.FinishExplanation.Size = new System.Drawing.Size(418, 120);
            this.FinishExplanation.TabIndex = 9;
            this.FinishExplanation.Text = "FinishExplanation";
            this.FinishExplanation.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // Finish
            // 
            this.AcceptButton = this.NextButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(583, 376);
            this.Controls.Add(groupBox1);
            this.Controls.Add(this.FinishExplanation);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "Finish";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Finish";
            this.Load += new System.EventHandler(this.Finish_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Finish_FormClosing);
            groupBox1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
