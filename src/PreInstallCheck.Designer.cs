using System;
using System.Windows.Forms;

namespace setup
{
    public partial class PreInstallCheck : setup.Support.FormsBase
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public PreInstallCheck()
        {
            InitializeComponent();
        }

        public override string XmlName()
        {
            return "PreInstallCheck";
        }

        /// <summary>
        /// Execute the test and store the result
        /// </summary>
        /// <param name="data"></param>
        public void ExecuteTest(PreTestData data)
        {
            setup.Tests.SetupTest test = Configuration.PreTestReg.getTest(data.TestName);
            test.executeTest(data); 
            bool passed = test.isPassed;

            // Record whether the test passed
            Configuration.PreTests.setTestStatus(data.TestName, passed);

            // Set to the global indicator variable
            if (data.TestName == "INCOMPATIBLE_VERSION_CHECK" && passed == false)
            {
                isPreviousVersionInstalled = true;
            }
        }

        /// <summary>
        /// Execute all tests and display the result
        /// </summary>
        private void executeTests()
        {
            this.Cursor = Cursors.WaitCursor;
            bool hasPrevious = PreviousButton.Enabled;

            // Disable Next and Cancel buttons in order to prevent user from clicking
            NextButton.Enabled = false;
            CancelBtn.Enabled = false;
            enableNextButton = true;
            ReExecTests.Enabled = false;
            PreviousButton.Enabled = false;
            isPreviousVersionInstalled = false;

            foreach (PreTestData data in Configuration.PreTests.PreTestData)
            {
                this.Cursor = Cursors.WaitCursor;

                // Refresh the report
                ShowTestStatus();
                this.Update();
                Configuration.Log.write("Executing test: '" + data.TestName + "'");

                // Execute test and save result
                ExecuteTest(data);
                data.isTested = true;

                this.Cursor = Cursors.Default;
            }

            ShowTestStatus();

            // Enable screen controls now that tests are complete
            if (enableNextButton == false && isPreviousVersionInstalled == false)
            {
                NextButton.Enabled = false;
            }
            else
            {
                NextButton.Enabled = true;
            }

            ReExecTests.Enabled = true;
            PreviousButton.Enabled = hasPrevious;
            CancelBtn.Enabled = true;
        }

        /// <summary>
        /// PreviousButton is returning to the previous screen and releasing control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void PreviousButton_Click(object sender, EventArgs e)
        {
            PreviousButton_event(sender, e);
        }

        /// <summary>
        /// NextButton is proceeding to the follow screen and releasing control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void NextButton_Click(object sender, EventArgs e)
        {
            if (!enableNextButton && !Configuration.UpgradeMode())
            {
                foreach (PreTestData data in Configuration.PreTests.PreTestData)
                {
                    if (!Configuration.PreTests.getTestStatus(data.TestName))
                    {
                        setup.Support.PreInstallCheckFail nextDialog = (setup.Support.PreInstallCheckFail)DialogRegistry.getNextDialog(Configuration.showScreenOnPretestFail(data.TestName));
                        if (nextDialog != null)
                        {
                            nextDialog.setAction(data.testValue);
                            this.Visible = false;
                            if (nextDialog.Modal)
                            {
                                nextDialog.Visible = true;
                            }
                            else
                            {
                                nextDialog.ShowDialog();
                            }

                            return;
                        }

                    }
                }
            }

            NextButton_event(sender, e);
        }

        /// <summary>
        /// CancelButton is used to cancel out of the install process.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void CancelBtn_Click(object sender, EventArgs e)
        {
            CancelBtn_event(sender, e);
        }

        /// <summary>
        /// Define the column names and widths for the test report. The widths are derived
        /// from the length of the displayed text and the size of the report's font.
        /// </summary>
        private void InitializeTestReport()
        {
            try
            {
                
                TestGrid.Clear();
                TestNameHeader = new ColumnHeader();
                
                System.Xml.XmlNode valueNode = Configuration.getSiblingNodeOnAttribute(Configuration.getLanguageChild(), "index", "PreTestTestNameColumnHeader");
                TestNameHeader.Text = valueNode.Attributes.GetNamedItem("value").Value;
                int len = TestNameHeader.Text.Length * (int)TestGrid.Font.SizeInPoints;

                foreach (PreTestData data in Configuration.PreTests.PreTestData)
                {
                    int len1 = data.DisplayName.Length * (int)TestGrid.Font.SizeInPoints;
                    if (len1 > len)
                    {
                        len = len1;
                    }
                }

                TestNameHeader.Width = len;
                TestNameHeader.TextAlign = HorizontalAlignment.Center;

                StatusHeader = new ColumnHeader();
                valueNode = Configuration.getSiblingNodeOnAttribute(Configuration.getLanguageChild(), "index", "PreTestStatusColumnHeader");
                StatusHeader.Text = valueNode.Attributes.GetNamedItem("value").Value;
                len = StatusHeader.Text.Length * (int)TestGrid.Font.SizeInPoints;
                foreach (PreTestData data in Configuration.PreTests.PreTestData)
                {
                    int len1 = getTestStatus(data.isPassed, data.isTested, data.isCritical).Length * (int)TestGrid.Font.SizeInPoints;
                    {
                        if (len1 > len)
                        {
                            len = len1;
                        }
                    }
                }
                valueNode = Configuration.getSiblingNodeOnAttribute(Configuration.getLanguageChild(), "index", "TestNotRecommended");
                string recommend = valueNode.Attributes.GetNamedItem("value").Value;

                StatusHeader.Width = recommend.Length * (int)TestGrid.Font.SizeInPoints;

                ExpectedHeader = new ColumnHeader();
                valueNode = Configuration.getSiblingNodeOnAttribute(Configuration.getLanguageChild(), "index", "PreTestExpectedValueColumnHeader");
                ExpectedHeader.Text = valueNode.Attributes.GetNamedItem("value").Value;
                ExpectedHeader.Width = ExpectedHeader.Text.Length * (int)TestGrid.Font.SizeInPoints;

                ExpectedHeader.TextAlign = HorizontalAlignment.Center;

                MessageHeader = new ColumnHeader();
                valueNode = Configuration.getSiblingNodeOnAttribute(Configuration.getLanguageChild(), "index", "PreTestMessageColumnHeader");
                MessageHeader.Text = valueNode.Attributes.GetNamedItem("value").Value;
                MessageHeader.Width = TestGrid.Width - StatusHeader.Width - TestNameHeader.Width - 5;

                TestGrid.Columns.Add(TestNameHeader);
                TestGrid.Columns.Add(StatusHeader);
                TestGrid.Columns.Add(MessageHeader);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Return the description of the test (Pass or Fail)
        /// </summary>
        /// <param name="passed"></param>
        /// <param name="tested"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private string getTestMessage(bool passed, bool tested, PreTestData data)
        {
            if (tested == false)
            {
                return "";
            }
            

            if (!passed)
            {
                return data.failMessage;
            }
            return data.passMessage;
        }

        /// <summary>
        /// Get the expected value of the test
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private string getTestExpected(PreTestData data)
        {
            if (data.ShowExpected == true)
            {
                return data.testValueDisplay;
            }
            return "";
        }

        /// <summary>
        /// Display either "Passed", "Failed", or "Not Recommended" depending on the result
        /// </summary>
        /// <param name="passed"></param>
        /// <param name="tested"></param>
        /// <param name="critical"></param>
        /// <returns></returns>
        private string getTestStatus(bool passed, bool tested, bool critical)
        {
            try
            {
                if (!tested)
                {
                    return "";
                }

                System.Xml.XmlNode valueNode;
                if (!passed)
                {
                    if (critical == false)
                    {
                        valueNode = Configuration.getSiblingNodeOnAttribute(Configuration.getLanguageChild(), "index", "TestNotRecommended");
                    }
                    else
                    {
                        valueNode = Configuration.getSiblingNodeOnAttribute(Configuration.getLanguageChild(), "index", "TestFail");
                    }
                    return valueNode.Attributes.GetNamedItem("value").Value;
                }
                valueNode = Configuration.getSiblingNodeOnAttribute(Configuration.getLanguageChild(), "index", "TestPassed");
                return valueNode.Attributes.GetNamedItem("value").Value;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Show the result of the test
        /// </summary>
        private void ShowTestStatus()
        {
            // Set up the column names and widths for the report

            InitializeTestReport();
            enableNextButton = true;
            string[] row;             // Columns of a report row
            ListViewItem item;        // Row displayed in the report
            foreach (PreTestData data in Configuration.PreTests.PreTestData)
            {
                if (data.DisplayName.Length >= 1)
                {
                    // Retrieve result
                    row = new string[] {data.DisplayName,
                                getTestStatus(data.isPassed, data.isTested, data.isCritical),
                                getTestMessage(data.isPassed, data.isTested, data)};
                    // If test is critical and failed, don't proceed with next
                    if (data.isPassed == false && data.isCritical == true)
                    {
                        enableNextButton = false;
                    }

                    if (data.Show)
                    {
                        // Save result in a grid row
                        item = new ListViewItem(row);
                        item.ToolTipText = getTestMessage(data.isPassed, data.isTested, data);    // Set tooltip to final result message
                        // Insert row in the report
                        TestGrid.Items.Add(item);
                        TestGrid.Update();
                    }
                }
            }
        }

        /// <summary>
        /// This method sets up the screen prior to showing it to the user.  The different textual
        /// components are set up by AssignValuesToControls().
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PreInstallCheck_Load(object sender, EventArgs e)
        {
            try
            {
                Load_event(sender, e);
                this.Text = Configuration.InstallerConfiguration.Get("PRODUCT_TITLE");
                NextButton.Select();
                AssignValuesToControls(Configuration.getLangageRootNode(Configuration.defaultLanguage));
                System.Xml.XmlNodeList setupxmlList = Configuration.SetupDirectivesXML.GetElementsByTagName("SCREEN");
                string name = Configuration.getNextSiblingNodeOnName(setupxmlList[0].ChildNodes, "PreInstallCheck");

                Form mycontainer = DialogRegistry.getNextDialog(name);
                if (mycontainer == null)
                {
                    NextButton.Enabled = false;
                }

                name = Configuration.getPreviousSiblingNodeOnName(setupxmlList[0].ChildNodes, "PreInstallCheck");
                mycontainer = DialogRegistry.getNextDialog(name);
                if (mycontainer == null)
                {
                    PreviousButton.Enabled = false;
                }
                InitializeTestReport();
                ShowTestStatus();
            }
            catch (NullReferenceException ex)
            {
                throw ex;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// MethodName: AssignValuesToControls
        ///  
        /// Convenience Method that assigns values to all different text controls on the form.  This has been
        /// disconnected from the constructor to allow for later just-in-time implementation.
        /// 
        /// Parameters: the language root node holding the texts
        /// Return Values: None
        /// </summary>
        private void AssignValuesToControls(System.Xml.XmlNode list)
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

                valueNode = Configuration.getSiblingNodeOnAttribute(list.FirstChild.FirstChild, "index", "PreTestDetailsButtonValue");
                detailsCellStringValue = valueNode.Attributes.GetNamedItem("value").Value;

                valueNode = Configuration.getSiblingNodeOnAttribute(list.FirstChild.FirstChild, "index", "ReExecTests");
                ReExecTests.Text = valueNode.Attributes.GetNamedItem("value").Value;

                valueNode = Configuration.getSiblingNodeOnAttribute(list.FirstChild.FirstChild, "index", "CancelBtn");
                CancelBtn.Text = valueNode.Attributes.GetNamedItem("value").Value;

                valueNode = Configuration.getSiblingNodeOnAttribute(list.FirstChild.FirstChild, "index", "PreviousButton");
                PreviousButton.Text = valueNode.Attributes.GetNamedItem("value").Value;

                valueNode = Configuration.getSiblingNodeOnAttribute(list.FirstChild.FirstChild, "index", "PreInstallCheckBrief");
                PreInstallCheckBrief.Text = valueNode.Attributes.GetNamedItem("value").Value;

                valueNode = Configuration.getSiblingNodeOnAttribute(list.FirstChild.FirstChild, "index", "PreInstallCheckExplanation");
                PreInstallCheckExplanation.Text = valueNode.Attributes.GetNamedItem("value").Value;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// ReExecTests_Click reloads the tests and executes them again to re-examine
        /// the conditions of the target computer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReExecTests_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.NoMove2D;
            Setup.LoadPreTests();
            executeTests();
        }

        private void PreInstallCheck_Shown(object sender, EventArgs e)
        {
            ReExecTests_Click(sender, e);
        }

        private void TestGrid_Click(object sender, EventArgs e)
        {
            foreach (PreTestData data in Configuration.PreTests.PreTestData)
            {
                ListView l = (ListView)sender;
                if (data.DisplayName == l.FocusedItem.Text)
                {
                    string errorHtmlPage = "file://" + System.Environment.CurrentDirectory + @"\" + data.errorHtmlPage;
                    System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo(errorHtmlPage);
                    startInfo.UseShellExecute = true;
                    startInfo.Verb = "open";
                    System.Diagnostics.Process.Start(startInfo);
                }
            }
        }

        private void PreInstallCheck_FormClosing(object sender, FormClosingEventArgs e)
        {
            FormClosingEvent_event(sender, e);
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
            System.Windows.Forms.GroupBox groupBox1;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PreInstallCheck));
            this.ReExecTests = new System.Windows.Forms.Button();
            this.PreviousButton = new System.Windows.Forms.Button();
            this.NextButton = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.PreInstallCheckBrief = new System.Windows.Forms.Label();
            this.PreInstallCheckExplanation = new System.Windows.Forms.Label();
            this.TestGrid = new System.Windows.Forms.ListView();
            groupBox1 = new System.Windows.Forms.GroupBox();
            groupBox1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(this.ReExecTests);
            groupBox1.Controls.Add(this.PreviousButton);
            groupBox1.Controls.Add(this.NextButton);
            groupBox1.Controls.Add(this.CancelBtn);
            groupBox1.Location = new System.Drawing.Point(-4, 325);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(673, 100);
            groupBox1.TabIndex = 10;
            groupBox1.TabStop = false;
            // 
            // ReExecTests
            // 
            this.ReExecTests.Location = new System.Drawing.Point(16, 16);
            this.ReExecTests.Name = "ReExecTests";
            this.ReExecTests.Size = new System.Drawing.Size(75, 23);
            this.ReExecTests.TabIndex = 3;
            this.ReExecTests.Text = "ReExecTests";
            this.ReExecTests.UseVisualStyleBackColor = true;
            this.ReExecTests.Click += new System.EventHandler(this.ReExecTests_Click);
            // 
            // PreviousButton
            // 
            this.PreviousButton.Location = new System.Drawing.Point(390, 19);
            this.PreviousButton.Name = "PreviousButton";
            this.PreviousButton.Size = new System.Drawing.Size(75, 23);
            this.PreviousButton.TabIndex = 2;
            this.PreviousButton.Text = "PreviousButton";
            this.PreviousButton.UseVisualStyleBackColor = true;
            this.PreviousButton.Click += new System.EventHandler(this.PreviousButton_Click);
            // 
            // NextButton
            // 
            this.NextButton.Location = new System.Drawing.Point(471, 19);
            this.NextButton.Name = "NextButton";
            this.NextButton.Size = new System.Drawing.Size(75, 23);
            this.NextButton.TabIndex = 0;
            this.NextButton.Text = "NextButton";
            this.NextButton.UseVisualStyleBackColor = true;
            this.NextButton.Click += new System.EventHandler(this.NextButton_Click);
            // 
            // CancelBtn
            // 
            this.CancelBtn.Location = new System.Drawing.Point(567, 19);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(75, 23);
            this.CancelBtn.TabIndex = 1;
            this.CancelBtn.Text = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = setup.Properties.Resources._150x57;
            this.panel1.BackgroundImageLayout = ImageLayout.Stretch;
            this.panel1.Location = new System.Drawing.Point(1, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(172, 51);
            this.panel1.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panel2.Controls.Add(this.PreInstallCheckBrief);
            this.panel2.Location = new System.Drawing.Point(171, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(479, 51);
            this.panel2.TabIndex = 1;
            // 
            // PreInstallCheckBrief
            // 
            this.PreInstallCheckBrief.AutoSize = true;
            this.PreInstallCheckBrief.Location = new System.Drawing.Point(33, 13);
            this.PreInstallCheckBrief.Name = "PreInstallCheckBrief";
            this.PreInstallCheckBrief.Size = new System.Drawing.Size(102, 13);
            this.PreInstallCheckBrief.TabIndex = 0;
            this.PreInstallCheckBrief.Text = "PreInstallCheckBrief";
            // 
            // PreInstallCheckExplanation
            // 
            this.PreInstallCheckExplanation.Location = new System.Drawing.Point(56, 70);
            this.PreInstallCheckExplanation.Name = "PreInstallCheckExplanation";
            this.PreInstallCheckExplanation.Size = new System.Drawing.Size(512, 36);
            this.PreInstallCheckExplanation.TabIndex = 7;
            this.PreInstallCheckExplanation.Text = "PreInstallCheckExplanation";
            this.PreInstallCheckExplanation.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // TestGrid
            // 
            this.TestGrid.Activation = ItemActivation.OneClick;
            this.TestGrid.HotTracking = true;
            this.TestGrid.HoverSelection = true;
            this.TestGrid.Location = new System.Drawing.Point(12, 118);
            this.TestGrid.MultiSelect = false;
            this.TestGrid.Name = "TestGrid";
            this.TestGrid.Size = new System.Drawing.Size(626, 191);
            this.TestGrid.TabIndex = 8;
            this.TestGrid.TabStop = false;
            this.TestGrid.UseCompatibleStateImageBehavior = false;
            this.TestGrid.View = View.Details;
            this.TestGrid.Click += new EventHandler(this.TestGrid_Click);
            // 
            // PreInstallCheck
            // 
            this.AcceptButton = NextButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(650, 376);
            this.Controls.Add(groupBox1);
            this.Controls.Add(this.TestGrid);
            this.Controls.Add(this.PreInstallCheckExplanation);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.Name = "PreInstallCheck";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "PreInstall";
            this.Load += new System.EventHandler(this.PreInstallCheck_Load);
            this.Shown += new EventHandler(this.PreInstallCheck_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PreInstallCheck_FormClosing);
            groupBox1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ColumnHeader TestNameHeader;
        private System.Windows.Forms.ColumnHeader StatusHeader;
        private System.Windows.Forms.ColumnHeader MessageHeader;
        private ColumnHeader ExpectedHeader;
        private ColumnHeader DetailsHeader;
        private String detailsCellStringValue = "";
        private bool enableNextButton;
        private bool isPreviousVersionInstalled = false;
        private System.Windows.Forms.Label PreInstallCheckBrief;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button PreviousButton;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.Button NextButton;
        private System.Windows.Forms.Label PreInstallCheckExplanation;
        private System.Windows.Forms.ListView TestGrid;
        private System.Windows.Forms.Button ReExecTests;
    }
}
