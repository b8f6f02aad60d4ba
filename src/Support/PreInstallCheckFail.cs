/*
 * Runs the action of a failed pre-install test: Next starts the command held in ActionLabel,
 * blocks until it exits, logs the exit code and returns to PreInstallCheck. Previous returns there
 * without running anything. The button and label texts come from the default language's entries in
 * the directives, and the window title comes from the PRODUCT_TITLE setting.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml;

namespace setup.Support
{
    /// <summary>
    /// Shown when an earlier version keeps the setup from going on: Next runs that version's
    /// uninstaller, then the pre-install checks are shown again.
    /// </summary>
    public class PreInstallCheckFail : FormsBase
    {
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label PreInstallCheckFailBrief;
        private System.Windows.Forms.Label PreInstallCheckFailExplanation;
        private System.Windows.Forms.Label ActionLabel;
        private System.Windows.Forms.Button PreviousButton;
        private System.Windows.Forms.Button NextButton;
        private System.Windows.Forms.Button CancelBtn;

        public PreInstallCheckFail()
        {
            InitializeComponent();
        }

        public override string XmlName()
        {
            return "PreInstallCheckFail";
        }

        /// <summary>
        /// Keeps the failed test's value, the uninstaller that Next runs, and shows it.
        /// </summary>
        public void setAction(string action)
        {
            // The label is the only place the action is kept, and NextButton_Click reads its Text
            // back as the file to start.
            ActionLabel.Text = action;
        }

        private void PreInstallCheckFail_Load(object sender, EventArgs e)
        {
            Load_event(sender, e);
            this.Text = Configuration.InstallerConfiguration.Get("PRODUCT_TITLE");
            foreach (Control control in new Control[] { NextButton, PreviousButton, CancelBtn, PreInstallCheckFailBrief, PreInstallCheckFailExplanation })
            {
                // The lookup key is the control's Name. Renaming a control in InitializeComponent
                // therefore requires renaming its index entry in the directives to match.
                XmlNode valueNode = Configuration.getSiblingNodeOnAttribute(Configuration.getLanguageChild(), "index", control.Name);
                control.Text = valueNode.Attributes.GetNamedItem("value").Value;
            }
        }

        private void NextButton_Click(object sender, EventArgs e)
        {
            Configuration.Log.write("Executing: " + ActionLabel.Text);
            Process process = Process.Start(ActionLabel.Text);
            // WaitForExit blocks the UI thread until the process ends, so the screen does not
            // respond meanwhile. The exit code is only logged and does not change which screen
            // comes next.
            process.WaitForExit();
            Configuration.Log.write("Exit code: " + process.ExitCode);
            // Going back to PreInstallCheck lets the checks be rerun against the machine as the
            // action left it.
            ShowScreen("PreInstallCheck");
        }

        private void PreviousButton_Click(object sender, EventArgs e)
        {
            ShowScreen("PreInstallCheck");
        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            CancelBtn_event(sender, e);
        }

        private void PreInstallCheckFail_FormClosing(object sender, FormClosingEventArgs e)
        {
            FormClosingEvent_event(sender, e);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PreInstallCheckFail));
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.PreInstallCheckFailBrief = new System.Windows.Forms.Label();
            this.PreInstallCheckFailExplanation = new System.Windows.Forms.Label();
            this.ActionLabel = new System.Windows.Forms.Label();
            this.PreviousButton = new System.Windows.Forms.Button();
            this.NextButton = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            System.Windows.Forms.GroupBox groupBox1 = new System.Windows.Forms.GroupBox();
            groupBox1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(this.PreviousButton);
            groupBox1.Controls.Add(this.NextButton);
            groupBox1.Controls.Add(this.CancelBtn);
            groupBox1.Location = new System.Drawing.Point(-4, 325);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(590, 79);
            groupBox1.TabIndex = 10;
            groupBox1.TabStop = false;
            // 
            // PreviousButton
            // 
            this.PreviousButton.Location = new System.Drawing.Point(287, 19);
            this.PreviousButton.Name = "PreviousButton";
            this.PreviousButton.Size = new System.Drawing.Size(75, 23);
            this.PreviousButton.TabIndex = 2;
            this.PreviousButton.Click += new System.EventHandler(this.PreviousButton_Click);
            // 
            // NextButton
            // 
            this.NextButton.Location = new System.Drawing.Point(368, 19);
            this.NextButton.Name = "NextButton";
            this.NextButton.Size = new System.Drawing.Size(75, 23);
            this.NextButton.TabIndex = 0;
            this.NextButton.Click += new System.EventHandler(this.NextButton_Click);
            // 
            // CancelBtn
            // 
            this.CancelBtn.Location = new System.Drawing.Point(491, 19);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(75, 23);
            this.CancelBtn.TabIndex = 1;
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = setup.Properties.Resources._150x57;
            this.panel1.BackgroundImageLayout = ImageLayout.Stretch;
            this.panel1.Location = new System.Drawing.Point(-1, 1);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(171, 51);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panel2.Controls.Add(this.PreInstallCheckFailBrief);
            this.panel2.Location = new System.Drawing.Point(169, 1);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(412, 51);
            // 
            // PreInstallCheckFailBrief
            // 
            this.PreInstallCheckFailBrief.AutoSize = true;
            this.PreInstallCheckFailBrief.Location = new System.Drawing.Point(21, 18);
            this.PreInstallCheckFailBrief.Name = "PreInstallCheckFailBrief";
            // 
            // PreInstallCheckFailExplanation
            // 
            this.PreInstallCheckFailExplanation.Location = new System.Drawing.Point(81, 90);
            this.PreInstallCheckFailExplanation.Name = "PreInstallCheckFailExplanation";
            this.PreInstallCheckFailExplanation.Size = new System.Drawing.Size(418, 80);
            this.PreInstallCheckFailExplanation.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // ActionLabel
            // 
            this.ActionLabel.Location = new System.Drawing.Point(81, 180);
            this.ActionLabel.Name = "ActionLabel";
            this.ActionLabel.Size = new System.Drawing.Size(418, 40);
            this.ActionLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // PreInstallCheckFail
            // 
            this.AcceptButton = this.NextButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(583, 376);
            this.Controls.Add(groupBox1);
            this.Controls.Add(this.ActionLabel);
            this.Controls.Add(this.PreInstallCheckFailExplanation);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.Name = "PreInstallCheckFail";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.PreInstallCheckFail_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PreInstallCheckFail_FormClosing);
            groupBox1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
