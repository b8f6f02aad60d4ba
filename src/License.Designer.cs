using System;
using System.Windows.Forms;

namespace setup
{
    partial class License
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public string ControlName = "License";

        public License()
        {
            InitializeComponent();
        }
        public override string XmlName()
        {
            return ControlName;
        }
        private void AssignValuesToControls(System.Xml.XmlNode list, bool loadLicenseFile)
        {
            if (list == null)
            {
                MessageBox.Show("List was null");
                Application.Exit();
                return;
            }

            try
            {
                System.Xml.XmlNode valueNode = Configuration.getSiblingNodeOnAttribute(list.FirstChild.FirstChild, "index", "NextButton");
                NextButton.Text = valueNode.Attributes.GetNamedItem("value").Value;
                valueNode = Configuration.getSiblingNodeOnAttribute(list.FirstChild.FirstChild, "index", "CancelBtn");
                CancelBtn.Text = valueNode.Attributes.GetNamedItem("value").Value;
                valueNode = Configuration.getSiblingNodeOnAttribute(list.FirstChild.FirstChild, "index", "PreviousButton");
                PreviousButton.Text = valueNode.Attributes.GetNamedItem("value").Value;
                valueNode = Configuration.getSiblingNodeOnAttribute(list.FirstChild.FirstChild, "index", "LicenseAgreement");
                LicenseAgreement.Text = valueNode.Attributes.GetNamedItem("value").Value;
                valueNode = Configuration.getSiblingNodeOnAttribute(list.FirstChild.FirstChild, "index", "LicenseAccept_Message");
                licenseAcceptCheckBox.Text = valueNode.Attributes.GetNamedItem("value").Value;

                if (loadLicenseFile) 
                {
                    valueNode = Configuration.getSiblingNodeOnAttribute(list.FirstChild.FirstChild, "index", "LicenseText");
                    string fileName = valueNode.Attributes.GetNamedItem("value").Value;
                    LicenseText.LoadFile(fileName, RichTextBoxStreamType.RichText);
                }
            }
            catch (System.IO.IOException ex)
            {
                Configuration.Log.write(ex.Message);
                throw;
            }
            catch (System.NullReferenceException e)

            {
                Configuration.Log.write(e.Message);
                throw;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(setup.License));
            this.NextButton = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.PreviousButton = new System.Windows.Forms.Button();
            this.LicenseAgreement = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.LicenseText = new System.Windows.Forms.RichTextBox();
            this.licenseAcceptCheckBox = new System.Windows.Forms.CheckBox();
            System.Windows.Forms.GroupBox groupBox1;
            groupBox1 = new System.Windows.Forms.GroupBox();
            groupBox1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(this.NextButton);
            groupBox1.Controls.Add(this.CancelBtn);
            groupBox1.Controls.Add(this.PreviousButton);
            groupBox1.Location = new System.Drawing.Point(2, 325);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(582, 57);
            groupBox1.TabIndex = 8;
            groupBox1.TabStop = false;
            // 
            // NextButton
            // 
            this.NextButton.Location = new System.Drawing.Point(390, 16);
            this.NextButton.Name = "NextButton";
            this.NextButton.Size = new System.Drawing.Size(75, 23);
            this.NextButton.TabIndex = 0;
            this.NextButton.Text = "NextButton";
            this.NextButton.UseVisualStyleBackColor = true;
            this.NextButton.Click += new System.EventHandler(this.NextButton_Click);
            // 
            // CancelBtn
            // 
            this.CancelBtn.Location = new System.Drawing.Point(494, 16);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(75, 23);
            this.CancelBtn.TabIndex = 1;
            this.CancelBtn.Text = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // PreviousButton
            // 
            this.PreviousButton.Location = new System.Drawing.Point(309, 16);
            this.PreviousButton.Name = "PreviousButton";
            this.PreviousButton.Size = new System.Drawing.Size(75, 23);
            this.PreviousButton.TabIndex = 2;
            this.PreviousButton.Text = "PreviousButton";
            this.PreviousButton.UseVisualStyleBackColor = true;
            this.PreviousButton.Click += new System.EventHandler(this.PreviousButton_Click);
            // 
            // LicenseAgreement
            // 
            this.LicenseAgreement.AutoSize = true;
            this.LicenseAgreement.Location = new System.Drawing.Point(21, 18);
            this.LicenseAgreement.Name = "LicenseAgreement";
            this.LicenseAgreement.Size = new System.Drawing.Size(95, 13);
            this.LicenseAgreement.TabIndex = 4;
            this.LicenseAgreement.Text = "LicenseAgreement";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panel2.Controls.Add(this.LicenseAgreement);
            this.panel2.Location = new System.Drawing.Point(172, 1);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(484, 51);
            this.panel2.TabIndex = 6;
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = setup.Properties.Resources._150x57;
            this.panel1.BackgroundImageLayout = ImageLayout.Stretch;
            this.panel1.Location = new System.Drawing.Point(2, 1);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(172, 51);
            this.panel1.TabIndex = 5;
            // 
            // LicenseText
            // 
            this.LicenseText.Location = new System.Drawing.Point(12, 68);
            this.LicenseText.Name = "LicenseText";
            this.LicenseText.Size = new System.Drawing.Size(559, 228);
            this.LicenseText.TabIndex = 7;
            this.LicenseText.TabStop = false;
            this.LicenseText.Text = "LicenseText";
            // 
            // licenseAcceptCheckBox
            // 
            this.licenseAcceptCheckBox.AutoSize = true;
            this.licenseAcceptCheckBox.Location = new System.Drawing.Point(13, 302);
            this.licenseAcceptCheckBox.Name = "licenseAcceptCheckBox";
            this.licenseAcceptCheckBox.Size = new System.Drawing.Size(142, 17);
            this.licenseAcceptCheckBox.TabIndex = 9;
            this.licenseAcceptCheckBox.Text = "licenseAcceptCheckBox";
            this.licenseAcceptCheckBox.UseVisualStyleBackColor = true;
            this.licenseAcceptCheckBox.CheckedChanged += new System.EventHandler(this.licenseAcceptCheckBox_CheckedChanged);
            // 
            // License
            // 
            this.AcceptButton = NextButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(583, 376);
            this.Controls.Add(this.licenseAcceptCheckBox);
            this.Controls.Add(groupBox1);
            this.Controls.Add(this.LicenseText);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.Name = "License";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "License";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.License_FormClosing);
            this.Load += new System.EventHandler(this.License_Load);
            this.VisibleChanged += new EventHandler(this.SetUp_Buttons);
            groupBox1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label LicenseAgreement;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RichTextBox LicenseText;
        private System.Windows.Forms.Button NextButton;
        private System.Windows.Forms.Button PreviousButton;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.CheckBox licenseAcceptCheckBox;
    }
}
