namespace BelraRo
{
	partial class FormDebugListener
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.textBoxListenerStatus = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.textBoxNegotiatorData = new System.Windows.Forms.TextBox();
			this.butSend1 = new System.Windows.Forms.Button();
			this.textBoxListenerData = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.butRunListener = new System.Windows.Forms.Button();
			this.textBoxListenerPort = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.textBoxNegotiatorStatus = new System.Windows.Forms.TextBox();
			this.butClearStatus = new System.Windows.Forms.Button();
			this.textBoxSocketTimeoutSec = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.butGetListenerPortFromDB = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.textBoxSpoofListenerIP = new System.Windows.Forms.TextBox();
			this.label21 = new System.Windows.Forms.Label();
			this.butRunHeartbeat = new System.Windows.Forms.Button();
			this.checkBoxEndTransmissionPremature = new System.Windows.Forms.CheckBox();
			this.butDbInfo = new System.Windows.Forms.Button();
			this.checkBoxHqHeartbeat = new System.Windows.Forms.CheckBox();
			this.checkBoxUseDatabase = new System.Windows.Forms.CheckBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.butEncryptionTestFile = new System.Windows.Forms.Button();
			this.checkBoxRequireEcho = new System.Windows.Forms.CheckBox();
			this.butEncryptionTestUnit = new System.Windows.Forms.Button();
			this.textBoxConnectionRequestTimeoutSec = new System.Windows.Forms.TextBox();
			this.label18 = new System.Windows.Forms.Label();
			this.textBoxPassPerSec = new System.Windows.Forms.TextBox();
			this.label15 = new System.Windows.Forms.Label();
			this.textBoxConcurrentTestThreads = new System.Windows.Forms.TextBox();
			this.label17 = new System.Windows.Forms.Label();
			this.textBoxTransmissionTimeoutSec = new System.Windows.Forms.TextBox();
			this.label16 = new System.Windows.Forms.Label();
			this.textBoxEchoFailed = new System.Windows.Forms.TextBox();
			this.label14 = new System.Windows.Forms.Label();
			this.comboBoxListenerPublicIP = new System.Windows.Forms.ComboBox();
			this.butReset = new System.Windows.Forms.Button();
			this.textBoxYield = new System.Windows.Forms.TextBox();
			this.label12 = new System.Windows.Forms.Label();
			this.textBoxFailed = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.textBoxPassed = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.textBoxTestThreadFeqMS = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.butRunTest = new System.Windows.Forms.Button();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.checkBoxCompress = new System.Windows.Forms.CheckBox();
			this.checkBoxEncrypt = new System.Windows.Forms.CheckBox();
			this.textBoxMaxLogLength = new System.Windows.Forms.TextBox();
			this.label13 = new System.Windows.Forms.Label();
			this.comboBoxLogLevel = new System.Windows.Forms.ComboBox();
			this.label9 = new System.Windows.Forms.Label();
			this.timerRefreshTestResults = new System.Windows.Forms.Timer(this.components);
			this.butManager = new System.Windows.Forms.Button();
			this.groupQueryString = new System.Windows.Forms.GroupBox();
			this.textQueryStringOutput = new System.Windows.Forms.TextBox();
			this.label20 = new System.Windows.Forms.Label();
			this.butQueryStringGenerate = new System.Windows.Forms.Button();
			this.textQueryStringArgs = new System.Windows.Forms.TextBox();
			this.label19 = new System.Windows.Forms.Label();
			this.butThreadLockTest = new System.Windows.Forms.Button();
			this.butMakeWebSchedQueryString = new System.Windows.Forms.Button();
			this.butMakeMobileWebQueryString = new System.Windows.Forms.Button();
			this.butMakePatientPortalQueryString = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupQueryString.SuspendLayout();
			this.SuspendLayout();
			// 
			// textBoxListenerStatus
			// 
			this.textBoxListenerStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.textBoxListenerStatus.Location = new System.Drawing.Point(572, 324);
			this.textBoxListenerStatus.Multiline = true;
			this.textBoxListenerStatus.Name = "textBoxListenerStatus";
			this.textBoxListenerStatus.ReadOnly = true;
			this.textBoxListenerStatus.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxListenerStatus.Size = new System.Drawing.Size(537, 188);
			this.textBoxListenerStatus.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(569, 308);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(117, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Listener Thread Status:";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(2, 87);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(109, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Negotiator Test Data:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxNegotiatorData
			// 
			this.textBoxNegotiatorData.Location = new System.Drawing.Point(117, 83);
			this.textBoxNegotiatorData.MaxLength = 1000000;
			this.textBoxNegotiatorData.Multiline = true;
			this.textBoxNegotiatorData.Name = "textBoxNegotiatorData";
			this.textBoxNegotiatorData.Size = new System.Drawing.Size(294, 20);
			this.textBoxNegotiatorData.TabIndex = 3;
			this.textBoxNegotiatorData.Text = "Negotiator Data";
			// 
			// butSend1
			// 
			this.butSend1.Location = new System.Drawing.Point(117, 106);
			this.butSend1.Name = "butSend1";
			this.butSend1.Size = new System.Drawing.Size(75, 23);
			this.butSend1.TabIndex = 4;
			this.butSend1.Text = "Send 1";
			this.butSend1.UseVisualStyleBackColor = true;
			this.butSend1.Click += new System.EventHandler(this.butSendNegotiatorData_Click);
			// 
			// textBoxListenerData
			// 
			this.textBoxListenerData.Location = new System.Drawing.Point(120, 87);
			this.textBoxListenerData.MaxLength = 100000;
			this.textBoxListenerData.Multiline = true;
			this.textBoxListenerData.Name = "textBoxListenerData";
			this.textBoxListenerData.Size = new System.Drawing.Size(262, 20);
			this.textBoxListenerData.TabIndex = 6;
			this.textBoxListenerData.Text = "Listener Data";
			this.textBoxListenerData.TextChanged += new System.EventHandler(this.textBoxListenerData_TextChanged);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(17, 90);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(100, 13);
			this.label3.TabIndex = 5;
			this.label3.Text = "Listener Test Data:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// butRunListener
			// 
			this.butRunListener.Location = new System.Drawing.Point(208, 147);
			this.butRunListener.Name = "butRunListener";
			this.butRunListener.Size = new System.Drawing.Size(174, 23);
			this.butRunListener.TabIndex = 8;
			this.butRunListener.Text = "Run Listener";
			this.butRunListener.UseVisualStyleBackColor = true;
			this.butRunListener.Click += new System.EventHandler(this.butRunListener_Click);
			// 
			// textBoxListenerPort
			// 
			this.textBoxListenerPort.Location = new System.Drawing.Point(123, 22);
			this.textBoxListenerPort.Name = "textBoxListenerPort";
			this.textBoxListenerPort.Size = new System.Drawing.Size(50, 20);
			this.textBoxListenerPort.TabIndex = 10;
			this.textBoxListenerPort.Text = "25201";
			this.textBoxListenerPort.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.textBoxListenerPort.TextChanged += new System.EventHandler(this.textBoxListenerPort_TextChanged);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(26, 25);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(91, 13);
			this.label4.TabIndex = 9;
			this.label4.Text = "Listener Port #:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(43, 16);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(156, 13);
			this.label5.TabIndex = 11;
			this.label5.Text = "Connect To Listener Public IP:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(12, 308);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(151, 13);
			this.label6.TabIndex = 14;
			this.label6.Text = "Negotiator Transaction Status:";
			// 
			// textBoxNegotiatorStatus
			// 
			this.textBoxNegotiatorStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.textBoxNegotiatorStatus.Location = new System.Drawing.Point(15, 324);
			this.textBoxNegotiatorStatus.Multiline = true;
			this.textBoxNegotiatorStatus.Name = "textBoxNegotiatorStatus";
			this.textBoxNegotiatorStatus.ReadOnly = true;
			this.textBoxNegotiatorStatus.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxNegotiatorStatus.Size = new System.Drawing.Size(537, 188);
			this.textBoxNegotiatorStatus.TabIndex = 13;
			// 
			// butClearStatus
			// 
			this.butClearStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.butClearStatus.Location = new System.Drawing.Point(1034, 518);
			this.butClearStatus.Name = "butClearStatus";
			this.butClearStatus.Size = new System.Drawing.Size(75, 23);
			this.butClearStatus.TabIndex = 15;
			this.butClearStatus.Text = "Clear Status";
			this.butClearStatus.UseVisualStyleBackColor = true;
			this.butClearStatus.Click += new System.EventHandler(this.butClearStatus_Click);
			// 
			// textBoxSocketTimeoutSec
			// 
			this.textBoxSocketTimeoutSec.Location = new System.Drawing.Point(123, 47);
			this.textBoxSocketTimeoutSec.Name = "textBoxSocketTimeoutSec";
			this.textBoxSocketTimeoutSec.Size = new System.Drawing.Size(50, 20);
			this.textBoxSocketTimeoutSec.TabIndex = 17;
			this.textBoxSocketTimeoutSec.Text = "3";
			this.textBoxSocketTimeoutSec.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.textBoxSocketTimeoutSec.TextChanged += new System.EventHandler(this.textBoxSocketTimeoutMS_TextChanged);
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(6, 49);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(111, 13);
			this.label7.TabIndex = 16;
			this.label7.Text = "Socket Timeout (sec):";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// butGetListenerPortFromDB
			// 
			this.butGetListenerPortFromDB.Location = new System.Drawing.Point(179, 20);
			this.butGetListenerPortFromDB.Name = "butGetListenerPortFromDB";
			this.butGetListenerPortFromDB.Size = new System.Drawing.Size(95, 23);
			this.butGetListenerPortFromDB.TabIndex = 18;
			this.butGetListenerPortFromDB.Text = "Get From DB";
			this.butGetListenerPortFromDB.UseVisualStyleBackColor = true;
			this.butGetListenerPortFromDB.Click += new System.EventHandler(this.butGetListenerPortFromDB_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.textBoxSpoofListenerIP);
			this.groupBox1.Controls.Add(this.label21);
			this.groupBox1.Controls.Add(this.butRunHeartbeat);
			this.groupBox1.Controls.Add(this.checkBoxEndTransmissionPremature);
			this.groupBox1.Controls.Add(this.butDbInfo);
			this.groupBox1.Controls.Add(this.checkBoxHqHeartbeat);
			this.groupBox1.Controls.Add(this.checkBoxUseDatabase);
			this.groupBox1.Controls.Add(this.textBoxListenerData);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.butRunListener);
			this.groupBox1.Location = new System.Drawing.Point(721, 73);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(388, 202);
			this.groupBox1.TabIndex = 19;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Listener";
			// 
			// textBoxSpoofListenerIP
			// 
			this.textBoxSpoofListenerIP.Location = new System.Drawing.Point(120, 113);
			this.textBoxSpoofListenerIP.MaxLength = 100000;
			this.textBoxSpoofListenerIP.Multiline = true;
			this.textBoxSpoofListenerIP.Name = "textBoxSpoofListenerIP";
			this.textBoxSpoofListenerIP.Size = new System.Drawing.Size(262, 20);
			this.textBoxSpoofListenerIP.TabIndex = 18;
			this.textBoxSpoofListenerIP.Text = "10.10.2.18";
			// 
			// label21
			// 
			this.label21.Location = new System.Drawing.Point(17, 116);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(100, 13);
			this.label21.TabIndex = 17;
			this.label21.Text = "Spoofed IP:";
			this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// butRunHeartbeat
			// 
			this.butRunHeartbeat.Location = new System.Drawing.Point(208, 175);
			this.butRunHeartbeat.Name = "butRunHeartbeat";
			this.butRunHeartbeat.Size = new System.Drawing.Size(174, 23);
			this.butRunHeartbeat.TabIndex = 16;
			this.butRunHeartbeat.Text = "Start Heartbeat Stress Test";
			this.butRunHeartbeat.UseVisualStyleBackColor = true;
			this.butRunHeartbeat.Click += new System.EventHandler(this.butRunHeartbeat_Click);
			// 
			// checkBoxEndTransmissionPremature
			// 
			this.checkBoxEndTransmissionPremature.AutoSize = true;
			this.checkBoxEndTransmissionPremature.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.checkBoxEndTransmissionPremature.Location = new System.Drawing.Point(39, 64);
			this.checkBoxEndTransmissionPremature.Name = "checkBoxEndTransmissionPremature";
			this.checkBoxEndTransmissionPremature.Size = new System.Drawing.Size(96, 17);
			this.checkBoxEndTransmissionPremature.TabIndex = 13;
			this.checkBoxEndTransmissionPremature.Text = "End Premature";
			this.checkBoxEndTransmissionPremature.UseVisualStyleBackColor = true;
			this.checkBoxEndTransmissionPremature.CheckedChanged += new System.EventHandler(this.checkBoxEndTransmissionPremature_CheckedChanged);
			// 
			// butDbInfo
			// 
			this.butDbInfo.Location = new System.Drawing.Point(141, 37);
			this.butDbInfo.Name = "butDbInfo";
			this.butDbInfo.Size = new System.Drawing.Size(65, 23);
			this.butDbInfo.TabIndex = 12;
			this.butDbInfo.Text = "DB Info...";
			this.butDbInfo.UseVisualStyleBackColor = true;
			this.butDbInfo.Click += new System.EventHandler(this.butDbInfo_Click);
			// 
			// checkBoxHqHeartbeat
			// 
			this.checkBoxHqHeartbeat.AutoSize = true;
			this.checkBoxHqHeartbeat.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.checkBoxHqHeartbeat.Location = new System.Drawing.Point(43, 18);
			this.checkBoxHqHeartbeat.Name = "checkBoxHqHeartbeat";
			this.checkBoxHqHeartbeat.Size = new System.Drawing.Size(92, 17);
			this.checkBoxHqHeartbeat.TabIndex = 11;
			this.checkBoxHqHeartbeat.Text = "HQ Heartbeat";
			this.checkBoxHqHeartbeat.UseVisualStyleBackColor = true;
			this.checkBoxHqHeartbeat.CheckedChanged += new System.EventHandler(this.checkBoxHqHeartbeat_CheckedChanged);
			// 
			// checkBoxUseDatabase
			// 
			this.checkBoxUseDatabase.AutoSize = true;
			this.checkBoxUseDatabase.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.checkBoxUseDatabase.Location = new System.Drawing.Point(10, 41);
			this.checkBoxUseDatabase.Name = "checkBoxUseDatabase";
			this.checkBoxUseDatabase.Size = new System.Drawing.Size(125, 17);
			this.checkBoxUseDatabase.TabIndex = 10;
			this.checkBoxUseDatabase.Text = "Forward to Database";
			this.checkBoxUseDatabase.UseVisualStyleBackColor = true;
			this.checkBoxUseDatabase.CheckedChanged += new System.EventHandler(this.checkBoxUseDatabase_CheckedChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.butEncryptionTestFile);
			this.groupBox2.Controls.Add(this.checkBoxRequireEcho);
			this.groupBox2.Controls.Add(this.butEncryptionTestUnit);
			this.groupBox2.Controls.Add(this.textBoxConnectionRequestTimeoutSec);
			this.groupBox2.Controls.Add(this.label18);
			this.groupBox2.Controls.Add(this.textBoxPassPerSec);
			this.groupBox2.Controls.Add(this.label15);
			this.groupBox2.Controls.Add(this.textBoxConcurrentTestThreads);
			this.groupBox2.Controls.Add(this.label17);
			this.groupBox2.Controls.Add(this.textBoxTransmissionTimeoutSec);
			this.groupBox2.Controls.Add(this.label16);
			this.groupBox2.Controls.Add(this.textBoxEchoFailed);
			this.groupBox2.Controls.Add(this.label14);
			this.groupBox2.Controls.Add(this.comboBoxListenerPublicIP);
			this.groupBox2.Controls.Add(this.butReset);
			this.groupBox2.Controls.Add(this.textBoxYield);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.label12);
			this.groupBox2.Controls.Add(this.textBoxFailed);
			this.groupBox2.Controls.Add(this.label11);
			this.groupBox2.Controls.Add(this.textBoxPassed);
			this.groupBox2.Controls.Add(this.label10);
			this.groupBox2.Controls.Add(this.textBoxTestThreadFeqMS);
			this.groupBox2.Controls.Add(this.label8);
			this.groupBox2.Controls.Add(this.butRunTest);
			this.groupBox2.Controls.Add(this.textBoxNegotiatorData);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.butSend1);
			this.groupBox2.Location = new System.Drawing.Point(298, 75);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(417, 227);
			this.groupBox2.TabIndex = 20;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Negotiator";
			// 
			// butEncryptionTestFile
			// 
			this.butEncryptionTestFile.Location = new System.Drawing.Point(285, 131);
			this.butEncryptionTestFile.Name = "butEncryptionTestFile";
			this.butEncryptionTestFile.Size = new System.Drawing.Size(126, 23);
			this.butEncryptionTestFile.TabIndex = 35;
			this.butEncryptionTestFile.Text = "Encyrption File Test";
			this.butEncryptionTestFile.UseVisualStyleBackColor = true;
			this.butEncryptionTestFile.Click += new System.EventHandler(this.butEncryptionTestFile_Click);
			// 
			// checkBoxRequireEcho
			// 
			this.checkBoxRequireEcho.AutoSize = true;
			this.checkBoxRequireEcho.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.checkBoxRequireEcho.Location = new System.Drawing.Point(20, 111);
			this.checkBoxRequireEcho.Name = "checkBoxRequireEcho";
			this.checkBoxRequireEcho.Size = new System.Drawing.Size(91, 17);
			this.checkBoxRequireEcho.TabIndex = 14;
			this.checkBoxRequireEcho.Text = "Require Echo";
			this.checkBoxRequireEcho.UseVisualStyleBackColor = true;
			// 
			// butEncryptionTestUnit
			// 
			this.butEncryptionTestUnit.Location = new System.Drawing.Point(285, 106);
			this.butEncryptionTestUnit.Name = "butEncryptionTestUnit";
			this.butEncryptionTestUnit.Size = new System.Drawing.Size(126, 23);
			this.butEncryptionTestUnit.TabIndex = 34;
			this.butEncryptionTestUnit.Text = "Encyrption Unit Test";
			this.butEncryptionTestUnit.UseVisualStyleBackColor = true;
			this.butEncryptionTestUnit.Click += new System.EventHandler(this.butEncryptionTestUnit_Click);
			// 
			// textBoxConnectionRequestTimeoutSec
			// 
			this.textBoxConnectionRequestTimeoutSec.Location = new System.Drawing.Point(205, 39);
			this.textBoxConnectionRequestTimeoutSec.Name = "textBoxConnectionRequestTimeoutSec";
			this.textBoxConnectionRequestTimeoutSec.Size = new System.Drawing.Size(50, 20);
			this.textBoxConnectionRequestTimeoutSec.TabIndex = 33;
			this.textBoxConnectionRequestTimeoutSec.Text = "10";
			this.textBoxConnectionRequestTimeoutSec.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// label18
			// 
			this.label18.Location = new System.Drawing.Point(15, 43);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(184, 13);
			this.label18.TabIndex = 32;
			this.label18.Text = "Connection Request Timeout (sec):";
			this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxPassPerSec
			// 
			this.textBoxPassPerSec.BackColor = System.Drawing.SystemColors.Control;
			this.textBoxPassPerSec.Location = new System.Drawing.Point(285, 203);
			this.textBoxPassPerSec.Name = "textBoxPassPerSec";
			this.textBoxPassPerSec.ReadOnly = true;
			this.textBoxPassPerSec.Size = new System.Drawing.Size(64, 20);
			this.textBoxPassPerSec.TabIndex = 31;
			this.textBoxPassPerSec.Text = "0";
			this.textBoxPassPerSec.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new System.Drawing.Point(209, 206);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(74, 13);
			this.label15.TabIndex = 30;
			this.label15.Text = "Pass Per Sec:";
			this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// textBoxConcurrentTestThreads
			// 
			this.textBoxConcurrentTestThreads.Location = new System.Drawing.Point(158, 132);
			this.textBoxConcurrentTestThreads.Name = "textBoxConcurrentTestThreads";
			this.textBoxConcurrentTestThreads.Size = new System.Drawing.Size(82, 20);
			this.textBoxConcurrentTestThreads.TabIndex = 29;
			this.textBoxConcurrentTestThreads.Text = "1";
			this.textBoxConcurrentTestThreads.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// label17
			// 
			this.label17.Location = new System.Drawing.Point(2, 136);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(146, 13);
			this.label17.TabIndex = 28;
			this.label17.Text = "Concurrent Threads:";
			this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxTransmissionTimeoutSec
			// 
			this.textBoxTransmissionTimeoutSec.Location = new System.Drawing.Point(205, 62);
			this.textBoxTransmissionTimeoutSec.Name = "textBoxTransmissionTimeoutSec";
			this.textBoxTransmissionTimeoutSec.Size = new System.Drawing.Size(50, 20);
			this.textBoxTransmissionTimeoutSec.TabIndex = 25;
			this.textBoxTransmissionTimeoutSec.Text = "30";
			this.textBoxTransmissionTimeoutSec.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// label16
			// 
			this.label16.Location = new System.Drawing.Point(53, 66);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(146, 13);
			this.label16.TabIndex = 24;
			this.label16.Text = "Transmission Timeout (sec):";
			this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxEchoFailed
			// 
			this.textBoxEchoFailed.BackColor = System.Drawing.Color.Tomato;
			this.textBoxEchoFailed.Location = new System.Drawing.Point(285, 183);
			this.textBoxEchoFailed.Name = "textBoxEchoFailed";
			this.textBoxEchoFailed.ReadOnly = true;
			this.textBoxEchoFailed.Size = new System.Drawing.Size(64, 20);
			this.textBoxEchoFailed.TabIndex = 26;
			this.textBoxEchoFailed.Text = "0";
			this.textBoxEchoFailed.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Location = new System.Drawing.Point(221, 187);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(66, 13);
			this.label14.TabIndex = 25;
			this.label14.Text = "Echo Failed:";
			this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// comboBoxListenerPublicIP
			// 
			this.comboBoxListenerPublicIP.FormattingEnabled = true;
			this.comboBoxListenerPublicIP.Items.AddRange(new object[] {
            "127.0.0.1",
            "203.0.113.10",
            "10.10.1.218",
            "10.10.1.190",
            "203.0.113.11",
            "203.0.113.12"});
			this.comboBoxListenerPublicIP.Location = new System.Drawing.Point(205, 14);
			this.comboBoxListenerPublicIP.Name = "comboBoxListenerPublicIP";
			this.comboBoxListenerPublicIP.Size = new System.Drawing.Size(137, 21);
			this.comboBoxListenerPublicIP.TabIndex = 24;
			this.comboBoxListenerPublicIP.Text = "127.0.0.1";
			// 
			// butReset
			// 
			this.butReset.Location = new System.Drawing.Point(358, 182);
			this.butReset.Name = "butReset";
			this.butReset.Size = new System.Drawing.Size(53, 23);
			this.butReset.TabIndex = 23;
			this.butReset.Text = "Reset";
			this.butReset.UseVisualStyleBackColor = true;
			this.butReset.Click += new System.EventHandler(this.butReset_Click);
			// 
			// textBoxYield
			// 
			this.textBoxYield.Location = new System.Drawing.Point(52, 206);
			this.textBoxYield.Name = "textBoxYield";
			this.textBoxYield.ReadOnly = true;
			this.textBoxYield.Size = new System.Drawing.Size(64, 20);
			this.textBoxYield.TabIndex = 22;
			this.textBoxYield.Text = "0";
			this.textBoxYield.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(7, 209);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(44, 13);
			this.label12.TabIndex = 21;
			this.label12.Text = "Yield %:";
			this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// textBoxFailed
			// 
			this.textBoxFailed.BackColor = System.Drawing.Color.Tomato;
			this.textBoxFailed.Location = new System.Drawing.Point(155, 184);
			this.textBoxFailed.Name = "textBoxFailed";
			this.textBoxFailed.ReadOnly = true;
			this.textBoxFailed.Size = new System.Drawing.Size(64, 20);
			this.textBoxFailed.TabIndex = 20;
			this.textBoxFailed.Text = "0";
			this.textBoxFailed.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(119, 188);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(38, 13);
			this.label11.TabIndex = 19;
			this.label11.Text = "Failed:";
			this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// textBoxPassed
			// 
			this.textBoxPassed.BackColor = System.Drawing.Color.Lime;
			this.textBoxPassed.Location = new System.Drawing.Point(52, 184);
			this.textBoxPassed.Name = "textBoxPassed";
			this.textBoxPassed.ReadOnly = true;
			this.textBoxPassed.Size = new System.Drawing.Size(64, 20);
			this.textBoxPassed.TabIndex = 18;
			this.textBoxPassed.Text = "0";
			this.textBoxPassed.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(6, 187);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(45, 13);
			this.label10.TabIndex = 17;
			this.label10.Text = "Passed:";
			this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// textBoxTestThreadFeqMS
			// 
			this.textBoxTestThreadFeqMS.Location = new System.Drawing.Point(158, 157);
			this.textBoxTestThreadFeqMS.Name = "textBoxTestThreadFeqMS";
			this.textBoxTestThreadFeqMS.Size = new System.Drawing.Size(82, 20);
			this.textBoxTestThreadFeqMS.TabIndex = 16;
			this.textBoxTestThreadFeqMS.Text = "10";
			this.textBoxTestThreadFeqMS.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(2, 161);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(146, 13);
			this.label8.TabIndex = 15;
			this.label8.Text = "Test Thread Frequency (MS):";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// butRunTest
			// 
			this.butRunTest.Location = new System.Drawing.Point(198, 106);
			this.butRunTest.Name = "butRunTest";
			this.butRunTest.Size = new System.Drawing.Size(85, 23);
			this.butRunTest.TabIndex = 14;
			this.butRunTest.Text = "Run Test";
			this.butRunTest.UseVisualStyleBackColor = true;
			this.butRunTest.Click += new System.EventHandler(this.butRunTest_Click);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.checkBoxCompress);
			this.groupBox3.Controls.Add(this.checkBoxEncrypt);
			this.groupBox3.Controls.Add(this.textBoxMaxLogLength);
			this.groupBox3.Controls.Add(this.label13);
			this.groupBox3.Controls.Add(this.comboBoxLogLevel);
			this.groupBox3.Controls.Add(this.label9);
			this.groupBox3.Controls.Add(this.textBoxListenerPort);
			this.groupBox3.Controls.Add(this.butGetListenerPortFromDB);
			this.groupBox3.Controls.Add(this.label4);
			this.groupBox3.Controls.Add(this.textBoxSocketTimeoutSec);
			this.groupBox3.Controls.Add(this.label7);
			this.groupBox3.Location = new System.Drawing.Point(12, 72);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(280, 203);
			this.groupBox3.TabIndex = 21;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Shared By Both";
			// 
			// checkBoxCompress
			// 
			this.checkBoxCompress.AutoSize = true;
			this.checkBoxCompress.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.checkBoxCompress.Location = new System.Drawing.Point(39, 148);
			this.checkBoxCompress.Name = "checkBoxCompress";
			this.checkBoxCompress.Size = new System.Drawing.Size(98, 17);
			this.checkBoxCompress.TabIndex = 24;
			this.checkBoxCompress.Text = "Compress Data";
			this.checkBoxCompress.UseVisualStyleBackColor = true;
			// 
			// checkBoxEncrypt
			// 
			this.checkBoxEncrypt.AutoSize = true;
			this.checkBoxEncrypt.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.checkBoxEncrypt.Location = new System.Drawing.Point(49, 125);
			this.checkBoxEncrypt.Name = "checkBoxEncrypt";
			this.checkBoxEncrypt.Size = new System.Drawing.Size(88, 17);
			this.checkBoxEncrypt.TabIndex = 23;
			this.checkBoxEncrypt.Text = "Encrypt Data";
			this.checkBoxEncrypt.UseVisualStyleBackColor = true;
			// 
			// textBoxMaxLogLength
			// 
			this.textBoxMaxLogLength.Location = new System.Drawing.Point(123, 99);
			this.textBoxMaxLogLength.Name = "textBoxMaxLogLength";
			this.textBoxMaxLogLength.Size = new System.Drawing.Size(50, 20);
			this.textBoxMaxLogLength.TabIndex = 22;
			this.textBoxMaxLogLength.Text = "1000";
			this.textBoxMaxLogLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(6, 103);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(111, 13);
			this.label13.TabIndex = 21;
			this.label13.Text = "Max Log Length:";
			this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// comboBoxLogLevel
			// 
			this.comboBoxLogLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxLogLevel.FormattingEnabled = true;
			this.comboBoxLogLevel.Location = new System.Drawing.Point(123, 74);
			this.comboBoxLogLevel.Name = "comboBoxLogLevel";
			this.comboBoxLogLevel.Size = new System.Drawing.Size(151, 21);
			this.comboBoxLogLevel.TabIndex = 20;
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(55, 77);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(62, 13);
			this.label9.TabIndex = 19;
			this.label9.Text = "Log Level:";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// timerRefreshTestResults
			// 
			this.timerRefreshTestResults.Enabled = true;
			this.timerRefreshTestResults.Interval = 1000;
			this.timerRefreshTestResults.Tick += new System.EventHandler(this.timerRefreshTestResults_Tick);
			// 
			// butManager
			// 
			this.butManager.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.butManager.Location = new System.Drawing.Point(901, 518);
			this.butManager.Name = "butManager";
			this.butManager.Size = new System.Drawing.Size(127, 23);
			this.butManager.TabIndex = 22;
			this.butManager.Text = "Launch Portal Manager";
			this.butManager.UseVisualStyleBackColor = true;
			this.butManager.Click += new System.EventHandler(this.butManager_Click);
			// 
			// groupQueryString
			// 
			this.groupQueryString.Controls.Add(this.butMakePatientPortalQueryString);
			this.groupQueryString.Controls.Add(this.butMakeMobileWebQueryString);
			this.groupQueryString.Controls.Add(this.butMakeWebSchedQueryString);
			this.groupQueryString.Controls.Add(this.textQueryStringOutput);
			this.groupQueryString.Controls.Add(this.label20);
			this.groupQueryString.Controls.Add(this.butQueryStringGenerate);
			this.groupQueryString.Controls.Add(this.textQueryStringArgs);
			this.groupQueryString.Controls.Add(this.label19);
			this.groupQueryString.Location = new System.Drawing.Point(12, 2);
			this.groupQueryString.Name = "groupQueryString";
			this.groupQueryString.Size = new System.Drawing.Size(1097, 64);
			this.groupQueryString.TabIndex = 23;
			this.groupQueryString.TabStop = false;
			this.groupQueryString.Text = "Cust Listener Query String Creator";
			// 
			// textQueryStringOutput
			// 
			this.textQueryStringOutput.Location = new System.Drawing.Point(380, 35);
			this.textQueryStringOutput.MaxLength = 1000000;
			this.textQueryStringOutput.Multiline = true;
			this.textQueryStringOutput.Name = "textQueryStringOutput";
			this.textQueryStringOutput.ReadOnly = true;
			this.textQueryStringOutput.Size = new System.Drawing.Size(711, 20);
			this.textQueryStringOutput.TabIndex = 18;
			this.textQueryStringOutput.WordWrap = false;
			// 
			// label20
			// 
			this.label20.Location = new System.Drawing.Point(377, 18);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(297, 14);
			this.label20.TabIndex = 17;
			this.label20.Text = "Output Query Args For Listener Service";
			// 
			// butQueryStringGenerate
			// 
			this.butQueryStringGenerate.Location = new System.Drawing.Point(309, 33);
			this.butQueryStringGenerate.Name = "butQueryStringGenerate";
			this.butQueryStringGenerate.Size = new System.Drawing.Size(65, 23);
			this.butQueryStringGenerate.TabIndex = 14;
			this.butQueryStringGenerate.Text = "Generate";
			this.butQueryStringGenerate.UseVisualStyleBackColor = true;
			this.butQueryStringGenerate.Click += new System.EventHandler(this.butQueryStringGenerate_Click);
			// 
			// textQueryStringArgs
			// 
			this.textQueryStringArgs.Location = new System.Drawing.Point(9, 35);
			this.textQueryStringArgs.MaxLength = 1000000;
			this.textQueryStringArgs.Multiline = true;
			this.textQueryStringArgs.Name = "textQueryStringArgs";
			this.textQueryStringArgs.Size = new System.Drawing.Size(294, 20);
			this.textQueryStringArgs.TabIndex = 16;
			this.textQueryStringArgs.Text = "E.g. \"?RSID=31363732&RID=31&C=1264\"";
			// 
			// label19
			// 
			this.label19.Location = new System.Drawing.Point(6, 18);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(131, 14);
			this.label19.TabIndex = 15;
			this.label19.Text = "Patient Facing Query Args";
			// 
			// butThreadLockTest
			// 
			this.butThreadLockTest.Location = new System.Drawing.Point(12, 518);
			this.butThreadLockTest.Name = "butThreadLockTest";
			this.butThreadLockTest.Size = new System.Drawing.Size(137, 23);
			this.butThreadLockTest.TabIndex = 19;
			this.butThreadLockTest.Text = "Thread Lock Test";
			this.butThreadLockTest.UseVisualStyleBackColor = true;
			this.butThreadLockTest.Click += new System.EventHandler(this.butThreadLockTest_Click);
			// 
			// butMakeWebSchedQueryString
			// 
			this.butMakeWebSchedQueryString.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.butMakeWebSchedQueryString.Location = new System.Drawing.Point(141, 11);
			this.butMakeWebSchedQueryString.Name = "butMakeWebSchedQueryString";
			this.butMakeWebSchedQueryString.Size = new System.Drawing.Size(67, 23);
			this.butMakeWebSchedQueryString.TabIndex = 19;
			this.butMakeWebSchedQueryString.Text = "WebSched";
			this.butMakeWebSchedQueryString.UseVisualStyleBackColor = true;
			this.butMakeWebSchedQueryString.Click += new System.EventHandler(this.butMakeWebSchedQueryString_Click);
			// 
			// butMakeMobileWebQueryString
			// 
			this.butMakeMobileWebQueryString.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.butMakeMobileWebQueryString.Location = new System.Drawing.Point(207, 11);
			this.butMakeMobileWebQueryString.Name = "butMakeMobileWebQueryString";
			this.butMakeMobileWebQueryString.Size = new System.Drawing.Size(67, 23);
			this.butMakeMobileWebQueryString.TabIndex = 20;
			this.butMakeMobileWebQueryString.Text = "MobileWeb";
			this.butMakeMobileWebQueryString.UseVisualStyleBackColor = true;
			this.butMakeMobileWebQueryString.Click += new System.EventHandler(this.butMakeMobileWebQueryString_Click);
			// 
			// butMakePatientPortalQueryString
			// 
			this.butMakePatientPortalQueryString.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.butMakePatientPortalQueryString.Location = new System.Drawing.Point(273, 11);
			this.butMakePatientPortalQueryString.Name = "butMakePatientPortalQueryString";
			this.butMakePatientPortalQueryString.Size = new System.Drawing.Size(67, 23);
			this.butMakePatientPortalQueryString.TabIndex = 21;
			this.butMakePatientPortalQueryString.Text = "Portal";
			this.butMakePatientPortalQueryString.UseVisualStyleBackColor = true;
			this.butMakePatientPortalQueryString.Click += new System.EventHandler(this.butMakePatientPortalQueryString_Click);
			// 
			// FormDebugListener
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(1117, 546);
			this.Controls.Add(this.butThreadLockTest);
			this.Controls.Add(this.groupQueryString);
			this.Controls.Add(this.butManager);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.butClearStatus);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.textBoxNegotiatorStatus);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.textBoxListenerStatus);
			this.Name = "FormDebugListener";
			this.Text = "VelreTix";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormDebugListener_FormClosing);
			this.Load += new System.EventHandler(this.FormDebugListener_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupQueryString.ResumeLayout(false);
			this.groupQueryString.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.TextBox textBoxListenerStatus;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxNegotiatorData;
		private System.Windows.Forms.Button butSend1;
		private System.Windows.Forms.TextBox textBoxListenerData;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button butRunListener;
		private System.Windows.Forms.TextBox textBoxListenerPort;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox textBoxNegotiatorStatus;
		private System.Windows.Forms.Button butClearStatus;
		private System.Windows.Forms.TextBox textBoxSocketTimeoutSec;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Button butGetListenerPortFromDB;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.TextBox textBoxTestThreadFeqMS;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Button butRunTest;
		private System.Windows.Forms.ComboBox comboBoxLogLevel;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox textBoxYield;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.TextBox textBoxFailed;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox textBoxPassed;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Timer timerRefreshTestResults;
		private System.Windows.Forms.Button butReset;
		private System.Windows.Forms.ComboBox comboBoxListenerPublicIP;
		private System.Windows.Forms.TextBox textBoxMaxLogLength;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.TextBox textBoxEchoFailed;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.CheckBox checkBoxUseDatabase;
		private System.Windows.Forms.CheckBox checkBoxHqHeartbeat;
		private System.Windows.Forms.Button butDbInfo;
		private System.Windows.Forms.TextBox textBoxTransmissionTimeoutSec;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.CheckBox checkBoxEndTransmissionPremature;
		private System.Windows.Forms.TextBox textBoxConcurrentTestThreads;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.TextBox textBoxPassPerSec;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.TextBox textBoxConnectionRequestTimeoutSec;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.CheckBox checkBoxEncrypt;
		private System.Windows.Forms.CheckBox checkBoxCompress;
		private System.Windows.Forms.Button butEncryptionTestUnit;
		private System.Windows.Forms.CheckBox checkBoxRequireEcho;
		private System.Windows.Forms.Button butManager;
		private System.Windows.Forms.GroupBox groupQueryString;
		private System.Windows.Forms.TextBox textQueryStringOutput;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.Button butQueryStringGenerate;
		private System.Windows.Forms.TextBox textQueryStringArgs;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.Button butEncryptionTestFile;
		private System.Windows.Forms.Button butThreadLockTest;
		private System.Windows.Forms.Button butRunHeartbeat;
		private System.Windows.Forms.TextBox textBoxSpoofListenerIP;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.Button butMakePatientPortalQueryString;
		private System.Windows.Forms.Button butMakeMobileWebQueryString;
		private System.Windows.Forms.Button butMakeWebSchedQueryString;
	}
}
