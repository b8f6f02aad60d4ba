/*
 * Wizard screen for the HTTP and HTTPS port numbers. Load fills both text boxes from HTTP_PORT and
 * HTTPS_PORT, sets captions from the default-language XML and enables navigation from the SCREEN
 * list. Next requires both values to be integers from 1 to 65535, asks with a yes/no prompt when
 * the connection table from Tests.HttpPort contains one of them, and then writes both back to the
 * configuration before base navigation. Previous validates and writes only the HTTP value.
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
    public class HttpPort : FormsBase
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label HttpPortBrief;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button PreviousButton;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.Button NextButton;
        private System.Windows.Forms.TextBox HttpPortEdit;
        private System.Windows.Forms.Label HttpPortLabel;
        private System.Windows.Forms.Label HttpPortExplanation;
        private System.Windows.Forms.Label HttpsPortLabel;
        /// <summary>
        /// This box is created hidden in InitializeComponent, yet its text is still loaded from
        /// HTTPS_PORT and validated on Next.
        /// </summary>
        private System.Windows.Forms.TextBox HttpsPortEdit;
        private System.Windows.Forms.Label PortScreenNoteLabel;
        private System.Windows.Forms.Panel panel3;

        public HttpPort()
        {
            InitializeComponent();
        }

        public override string XmlName()
        {
            return "HttpPort";
        }


        /// <summary>
        /// The configuration values are copied into the boxes before the captions are assigned. The
        /// catch only rethrows, so any failure here propagates out of the Load event.
        /// </summary>
        private void HttpPort_Load(object sender, EventArgs e)
        {
            try
            {
                base.Load_event(sender, e);

                this.Text = InstallerConfiguration.Get("PRODUCT_TITLE");

                HttpPortEdit.Text = InstallerConfiguration.Get("HTTP_PORT");
                HttpsPortEdit.Text = InstallerConfiguration.Get("HTTPS_PORT");
                AssignValuesToControls(Configuration.getLangageRootNode(Configuration.defaultLanguage));

                // Enable/Disable navigation buttons
                XmlNodeList Screens = Configuration.SetupDirectivesXML.GetElementsByTagName("SCREEN");
                // Navigation neighbours are resolved around the "HttpPort" entry of the
                // first SCREEN element. A button is disabled when no dialog is registered for its
                // neighbour.
                String indexName = Configuration.getNextSiblingNodeOnName(Screens[0].ChildNodes, "HttpPort");
                Form nextForm = DialogRegistry.getNextDialog(indexName);
                if (nextForm == null)
                {
                    NextButton.Enabled = false;
                }

                indexName = Configuration.getPreviousSiblingNodeOnName(Screens[0].ChildNodes, "HttpPort");
                nextForm = DialogRegistry.getNextDialog(indexName);
                if (nextForm == null)
                {
                    PreviousButton.Enabled = false;
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Uses the same caption lookup as the Finish screen: siblings of the first grandchild of
        /// the language root, matched on index, with the text taken from value. Unlike that screen,
        /// a missing key here shows the stack trace in a message box and exits the application
        /// without rethrowing.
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

                node = Configuration.getSiblingNodeOnAttribute(list.FirstChild.FirstChild, "index", "CancelBtn");
                this.CancelBtn.Text = node.Attributes.GetNamedItem("value").Value;

                node = Configuration.getSiblingNodeOnAttribute(list.FirstChild.FirstChild, "index", "PreviousButton");
                this.PreviousButton.Text = node.Attributes.GetNamedItem("value").Value;

                node = Configuration.getSiblingNodeOnAttribute(list.FirstChild.FirstChild, "index", "HttpPortLabel");
                this.HttpPortLabel.Text = node.Attributes.GetNamedItem("value").Value;

                node = Configuration.getSiblingNodeOnAttribute(list.FirstChild.FirstChild, "index", "HttpsPortLabel");
                this.HttpsPortLabel.Text = node.Attributes.GetNamedItem("value").Value;

                node = Configuration.getSiblingNodeOnAttribute(list.FirstChild.FirstChild, "index", "HttpPortExplanation");
                this.HttpPortExplanation.Text = node.Attributes.GetNamedItem("value").Value;

                node = Configuration.getSiblingNodeOnAttribute(list.FirstChild.FirstChild, "index", "HttpPortBrief");
                this.HttpPortBrief.Text = node.Attributes.GetNamedItem("value").Value;

                node = Configuration.getSiblingNodeOnAttribute(list.FirstChild.FirstChild, "index", "PortScreenNoteLabel");
                this.PortScreenNoteLabel.Text = node.Attributes.GetNamedItem("value").Value;
            }
            catch (NullReferenceException ne)
            {
                Configuration.Log.write(ne.Message);
                MessageBox.Show("Failed to get control text" + ne.StackTrace);
                Application.Exit();
            }
        }

        /// <summary>
        /// Only the HTTP box is checked and saved before going back; the HTTPS text is not stored.
        /// An invalid HTTP value keeps the user on this screen.
        /// </summary>
        public void PreviousButton_Click(object sender, EventArgs e)
        {
            if (!validateInteger(HttpPortEdit.Text))
            {
                return;
            }
            try
            {
                InstallerConfiguration.Set("HTTP_PORT", HttpPortEdit.Text);
                base.PreviousButton_event(sender, e);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// int.Parse throws on empty, non-numeric or out-of-int-range text, and the two range
        /// checks throw as well. Every one of these lands in the catch, which shows a single
        /// message and returns false. Examples: "8080" gives true; "0" and "70000" give false
        /// through the range checks; "abc" and "" give false through Parse.
        /// </summary>
        private bool validateInteger(string t)
        {
            try
            {

                int x = int.Parse(t);
                if (x < 1)
                {
                    throw new Exception("Value is below 1");
                }
                if (x > System.Net.IPEndPoint.MaxPort)
                {
                    throw new Exception("Value is above 65535");
                }
            }
            catch
            {
                MessageBox.Show("Value in the port edit box must be an integer between 1 and 65535");
                return false;
            }
            return true;
        }

        public void NextButton_Click(object sender, EventArgs e)
        {
            // The HTTPS box is validated even though it is hidden, so an unusable HTTPS_PORT value
            // blocks Next with the same message.
            if (!validateInteger(HttpPortEdit.Text))
            {
                return;
            }
            if (!validateInteger(HttpsPortEdit.Text))
            {
                return;
            }

            // Both boxes have already passed validateInteger, so these TryParse calls succeed and
            // the zero defaults are never kept.
            int httpPort = 0;
            int.TryParse(HttpPortEdit.Text, out httpPort);

            int httpsPort = 0;
            int.TryParse(HttpsPortEdit.Text, out httpsPort);


            // The connection table is fetched once per click, and both ports are checked against
            // it.
            Tests.HttpPort HttpPortTester = new Tests.HttpPort();
            System.Collections.Hashtable TCPconns = HttpPortTester.GetTcpConnections();

            // Grab the localized messages from the configuration XML and store them

            XmlNode node;
            // Both prompt texts are read before the port checks. A missing PortInUseError or
            // PortInUseErrorTitle entry leaves node null and throws here even when neither port is
            // in the table.
            XmlNode langage_root_node = Configuration.getLangageRootNode(Configuration.defaultLanguage);
            node = Configuration.getSiblingNodeOnAttribute(langage_root_node.FirstChild.FirstChild, "index", "PortInUseError");
            String errorMessage = node.Attributes.GetNamedItem("value").Value;

            node = Configuration.getSiblingNodeOnAttribute(langage_root_node.FirstChild.FirstChild, "index", "PortInUseErrorTitle");
            String errorTitle = node.Attributes.GetNamedItem("value").Value;

            // Keys are compared by Hashtable equality against the boxed int, so a match needs an
            // int key equal to the port. At most one prompt appears, because the HTTPS port is
            // checked only when the HTTP port is absent. Yes continues on to saving; No leaves the
            // screen as it is.
            if (TCPconns.ContainsKey(httpPort))
            {
                DialogResult ok = MessageBox.Show(errorMessage, errorTitle, MessageBoxButtons.YesNo);
                if (ok == DialogResult.No)
                {
                    return;
                }
            }
            else if (TCPconns.ContainsKey(httpsPort))
            {
                DialogResult ok = MessageBox.Show(errorMessage, errorTitle, MessageBoxButtons.YesNo);
                if (ok == DialogResult.No)
                {
                    return;
                }
            }


            try
            {
                // The entered text is stored, not the parsed int, so "08080" is saved as "08080"
                // even though it validated as 8080.
                InstallerConfiguration.Set("HTTP_PORT", HttpPortEdit.Text);
                InstallerConfiguration.Set("HTTPS_PORT", HttpsPortEdit.Text);

                base.NextButton_event(sender, e);
            }
            catch
            {
                throw;
            }
        }

        public void CancelBtn_Click(object sender, EventArgs e)
        {
            try
            {
                base.CancelBtn_event(sender, e);
            }
            catch
            {
                throw;
            }
        }

        private void HttpPortEdit_TextChanged(object sender, EventArgs e)
        {

        }

        private void HttpPort_FormClosing(object sender, FormClosingEventArgs e)
        {
            base.FormClosingEvent_event(sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// HttpsPortLabel and HttpsPortEdit start hidden. PortScreenNoteLabel fills panel3, which
        /// sits just above the button group. AcceptButton routes Enter to NextButton_Click and its
        /// checks.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HttpPort));
            this.CancelBtn = new System.Windows.Forms.Button();
            this.NextButton = new System.Windows.Forms.Button();
            this.PreviousButton = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.HttpPortBrief = new System.Windows.Forms.Label();
            this.HttpPortEdit = new System.Windows.Forms.TextBox();
            this.HttpPortLabel = new System.Windows.Forms.Label();
            this.HttpPortExplanation = new System.Windows.Forms.Label();
            this.HttpsPortLabel = new System.Windows.Forms.Label();
            this.HttpsPortEdit = new System.Windows.Forms.TextBox();
            this.PortScreenNoteLabel = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            System.Windows.Forms.GroupBox groupBox1 = new System.Windows.Forms.GroupBox();
            groupBox1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(this.CancelBtn);
            groupBox1.Controls.Add(this.NextButton);
            groupBox1.Controls.Add(this.PreviousButton);
            groupBox1.Location = new System.Drawing.Point(-4, 325);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(598, 100);
            groupBox1.TabIndex = 20;
            groupBox1.TabStop = false;
            // 
            // CancelBtn
            // 
            this.CancelBtn.Location = new System.Drawing.Point(491, 19);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(75, 23);
            this.CancelBtn.TabIndex = 4;
            this.CancelBtn.Text = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // NextButton
            // 
            this.NextButton.Location = new System.Drawing.Point(368, 19);
            this.NextButton.Name = "NextButton";
            this.NextButton.Size = new System.Drawing.Size(75, 23);
            this.NextButton.TabIndex = 3;
            this.NextButton.Text = "NextButton";
            this.NextButton.UseVisualStyleBackColor = true;
            this.NextButton.Click += new System.EventHandler(this.NextButton_Click);
            // 
            // PreviousButton
            // 
            this.PreviousButton.Location = new System.Drawing.Point(287, 19);
            this.PreviousButton.Name = "PreviousButton";
            this.PreviousButton.Size = new System.Drawing.Size(75, 23);
            this.PreviousButton.TabIndex = 5;
            this.PreviousButton.Text = "PreviousButton";
            this.PreviousButton.UseVisualStyleBackColor = true;
            this.PreviousButton.Click += new System.EventHandler(this.PreviousButton_Click);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panel2.Controls.Add(this.HttpPortBrief);
            this.panel2.Location = new System.Drawing.Point(172, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(411, 51);
            this.panel2.TabIndex = 11;
            // 
            // HttpPortBrief
            // 
            this.HttpPortBrief.AutoSize = true;
            this.HttpPortBrief.Location = new System.Drawing.Point(33, 18);
            this.HttpPortBrief.Name = "HttpPortBrief";
            this.HttpPortBrief.Size = new System.Drawing.Size(67, 13);
            this.HttpPortBrief.TabIndex = 0;
            this.HttpPortBrief.Text = "HttpPortBrief";
            // 
            // HttpPortEdit
            // 
            this.HttpPortEdit.Location = new System.Drawing.Point(244, 171);
            this.HttpPortEdit.Name = "HttpPortEdit";
            this.HttpPortEdit.Size = new System.Drawing.Size(136, 20);
            this.HttpPortEdit.TabIndex = 0;
            this.HttpPortEdit.TextChanged += new System.EventHandler(this.HttpPortEdit_TextChanged);
            // 
            // HttpPortLabel
            // 
            this.HttpPortLabel.AutoSize = true;
            this.HttpPortLabel.Location = new System.Drawing.Point(142, 171);
            this.HttpPortLabel.Name = "HttpPortLabel";
            this.HttpPortLabel.Size = new System.Drawing.Size(72, 13);
            this.HttpPortLabel.TabIndex = 18;
            this.HttpPortLabel.Text = "HttpPortLabel";
            // 
            // HttpPortExplanation
            // 
            this.HttpPortExplanation.Location = new System.Drawing.Point(98, 76);
            this.HttpPortExplanation.Name = "HttpPortExplanation";
            this.HttpPortExplanation.Size = new System.Drawing.Size(375, 79);
            this.HttpPortExplanation.TabIndex = 19;
            this.HttpPortExplanation.Text = "HttpPortExplanation";
            this.HttpPortExplanation.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // HttpsPortLabel
            // 
            this.HttpsPortLabel.AutoSize = true;
            this.HttpsPortLabel.Location = new System.Drawing.Point(142, 197);
            this.HttpsPortLabel.Name = "HttpsPortLabel";
            this.HttpsPortLabel.Size = new System.Drawing.Size(77, 13);
            this.HttpsPortLabel.TabIndex = 22;
            this.HttpsPortLabel.Text = "HttpsPortLabel";
            this.HttpsPortLabel.Visible = false;
            // 
            // HttpsPortEdit
            // 
            this.HttpsPortEdit.Location = new System.Drawing.Point(244, 197);
            this.HttpsPortEdit.Name = "HttpsPortEdit";
            this.HttpsPortEdit.Size = new System.Drawing.Size(136, 20);
            this.HttpsPortEdit.TabIndex = 1;
            this.HttpsPortEdit.Visible = false;
            // 
            // PortScreenNoteLabel
            // 
            this.PortScreenNoteLabel.Location = new System.Drawing.Point(0, 0);
            this.PortScreenNoteLabel.Name = "PortScreenNoteLabel";
            this.PortScreenNoteLabel.Size = new System.Drawing.Size(559, 40);
            this.PortScreenNoteLabel.TabIndex = 23;
            this.PortScreenNoteLabel.Text = "PortScreenNoteLabel";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.PortScreenNoteLabel);
            this.panel3.Location = new System.Drawing.Point(12, 279);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(559, 40);
            this.panel3.TabIndex = 24;
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = global::setup.Properties.Resources._150x57;
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(172, 51);
            this.panel1.TabIndex = 10;
            // 
            // HttpPort
            // 
            this.AcceptButton = this.NextButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(583, 376);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.HttpsPortLabel);
            this.Controls.Add(this.HttpsPortEdit);
            this.Controls.Add(groupBox1);
            this.Controls.Add(this.HttpPortExplanation);
            this.Controls.Add(this.HttpPortLabel);
            this.Controls.Add(this.HttpPortEdit);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "HttpPort";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "HttpPort";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HttpPort_FormClosing);
            this.Load += new System.EventHandler(this.HttpPort_Load);
            groupBox1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        
    }
}
