namespace PrgUpdate
{
    partial class Main
    {
        private System.Windows.Forms.Label LblDevice;
        private System.Windows.Forms.ComboBox CombNum;
        private System.Windows.Forms.ComboBox CombBaud;
        private System.Windows.Forms.Label LblBaud;
        private System.IO.Ports.SerialPort SeriPort;
        private System.Windows.Forms.Label ComLed;
        private System.Windows.Forms.TextBox TextBoxXprgFile;
        private System.Windows.Forms.Button ButtSelectXprg;
        private System.Windows.Forms.Button ButtStarUpdate;
        private System.Windows.Forms.ComboBox CommType;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button ButtStartLink;
        private System.Windows.Forms.OpenFileDialog OpenXprgFile;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox CommSet;
        private System.Windows.Forms.ProgressBar ProBarPersent;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button ButtSelectHex;
        private System.Windows.Forms.Button ButtGenXprg;
        private System.Windows.Forms.TextBox TextBoxHexFile;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.OpenFileDialog OpenHexFile;

        private System.Windows.Forms.Timer TimerTimeOut;
        private System.Windows.Forms.Button ButtForceStopUpdate;

        private System.Windows.Forms.Timer TimerMain;
        
        private System.Windows.Forms.ProgressBar ProgBarStep;
        private System.Windows.Forms.RadioButton RadioStep2;
        private System.Windows.Forms.RadioButton RadioStep0;
        private System.Windows.Forms.RadioButton RadioStep4;
        private System.Windows.Forms.Label LabelBoot1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.RadioButton RadioStep3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.RadioButton RadioStep1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Timer TimerBusBusy;
        private System.Windows.Forms.Label LblState;
        private System.Windows.Forms.Label label9;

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
            this.components = new System.ComponentModel.Container();
            this.LblDevice = new System.Windows.Forms.Label();
            this.CombNum = new System.Windows.Forms.ComboBox();
            this.CombBaud = new System.Windows.Forms.ComboBox();
            this.LblBaud = new System.Windows.Forms.Label();
            this.SeriPort = new System.IO.Ports.SerialPort(this.components);
            this.ComLed = new System.Windows.Forms.Label();
            this.TextBoxXprgFile = new System.Windows.Forms.TextBox();
            this.ButtSelectXprg = new System.Windows.Forms.Button();
            this.ButtStarUpdate = new System.Windows.Forms.Button();
            this.CommType = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.ButtStartLink = new System.Windows.Forms.Button();
            this.OpenXprgFile = new System.Windows.Forms.OpenFileDialog();
            this.label2 = new System.Windows.Forms.Label();
            this.CommSet = new System.Windows.Forms.GroupBox();
            this.ProBarPersent = new System.Windows.Forms.ProgressBar();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ButtForceStopUpdate = new System.Windows.Forms.Button();
            this.ButtSelectHex = new System.Windows.Forms.Button();
            this.ButtGenXprg = new System.Windows.Forms.Button();
            this.TextBoxHexFile = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.OpenHexFile = new System.Windows.Forms.OpenFileDialog();
            this.TimerTimeOut = new System.Windows.Forms.Timer(this.components);
            this.TimerMain = new System.Windows.Forms.Timer(this.components);
            this.ProgBarStep = new System.Windows.Forms.ProgressBar();
            this.RadioStep2 = new System.Windows.Forms.RadioButton();
            this.RadioStep0 = new System.Windows.Forms.RadioButton();
            this.RadioStep4 = new System.Windows.Forms.RadioButton();
            this.LabelBoot1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.RadioStep3 = new System.Windows.Forms.RadioButton();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.RadioStep1 = new System.Windows.Forms.RadioButton();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.TimerBusBusy = new System.Windows.Forms.Timer(this.components);
            this.LblState = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.CommSet.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // LblDevice
            // 
            this.LblDevice.AutoSize = true;
            this.LblDevice.ForeColor = System.Drawing.SystemColors.ControlText;
            this.LblDevice.Location = new System.Drawing.Point(24, 52);
            this.LblDevice.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.LblDevice.Name = "LblDevice";
            this.LblDevice.Size = new System.Drawing.Size(131, 21);
            this.LblDevice.TabIndex = 9;
            this.LblDevice.Text = "Serial port";
            // 
            // CombNum
            // 
            this.CombNum.BackColor = System.Drawing.Color.White;
            this.CombNum.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CombNum.FormattingEnabled = true;
            this.CombNum.Location = new System.Drawing.Point(167, 44);
            this.CombNum.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.CombNum.Name = "CombNum";
            this.CombNum.Size = new System.Drawing.Size(242, 29);
            this.CombNum.TabIndex = 7;
            this.CombNum.SelectedIndexChanged += new System.EventHandler(this.CombNum_SelectedIndexChanged);
            // 
            // CombBaud
            // 
            this.CombBaud.BackColor = System.Drawing.Color.White;
            this.CombBaud.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CombBaud.FormattingEnabled = true;
            this.CombBaud.Items.AddRange(new object[] {
            "9600",
            "19200",
            "38400",
            "115200"});
            this.CombBaud.Location = new System.Drawing.Point(167, 95);
            this.CombBaud.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.CombBaud.Name = "CombBaud";
            this.CombBaud.Size = new System.Drawing.Size(242, 29);
            this.CombBaud.TabIndex = 8;
            this.CombBaud.SelectedIndexChanged += new System.EventHandler(this.CombBaud_SelectedIndexChanged);
            // 
            // LblBaud
            // 
            this.LblBaud.AutoSize = true;
            this.LblBaud.ForeColor = System.Drawing.SystemColors.ControlText;
            this.LblBaud.Location = new System.Drawing.Point(24, 98);
            this.LblBaud.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.LblBaud.Name = "LblBaud";
            this.LblBaud.Size = new System.Drawing.Size(109, 21);
            this.LblBaud.TabIndex = 6;
            this.LblBaud.Text = "Baud rate";
            // 
            // SeriPort
            // 
            this.SeriPort.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(this.SeriPort_DataReceived);
            // 
            // ComLed
            // 
            this.ComLed.BackColor = System.Drawing.Color.DimGray;
            this.ComLed.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ComLed.Location = new System.Drawing.Point(50, 161);
            this.ComLed.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.ComLed.Name = "ComLed";
            this.ComLed.Size = new System.Drawing.Size(26, 24);
            this.ComLed.TabIndex = 11;
            // 
            // TextBoxXprgFile
            // 
            this.TextBoxXprgFile.BackColor = System.Drawing.Color.White;
            this.TextBoxXprgFile.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.TextBoxXprgFile.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.TextBoxXprgFile.Location = new System.Drawing.Point(17, 73);
            this.TextBoxXprgFile.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.TextBoxXprgFile.Name = "TextBoxXprgFile";
            this.TextBoxXprgFile.ReadOnly = true;
            this.TextBoxXprgFile.ShortcutsEnabled = false;
            this.TextBoxXprgFile.Size = new System.Drawing.Size(255, 31);
            this.TextBoxXprgFile.TabIndex = 1;
            // 
            // ButtSelectXprg
            // 
            this.ButtSelectXprg.BackColor = System.Drawing.Color.AliceBlue;
            this.ButtSelectXprg.FlatAppearance.BorderColor = System.Drawing.SystemColors.Highlight;
            this.ButtSelectXprg.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.ButtSelectXprg.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ButtSelectXprg.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ButtSelectXprg.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ButtSelectXprg.Location = new System.Drawing.Point(304, 70);
            this.ButtSelectXprg.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.ButtSelectXprg.Name = "ButtSelectXprg";
            this.ButtSelectXprg.Size = new System.Drawing.Size(105, 38);
            this.ButtSelectXprg.TabIndex = 3;
            this.ButtSelectXprg.Text = "Browse";
            this.ButtSelectXprg.UseVisualStyleBackColor = false;
            this.ButtSelectXprg.Click += new System.EventHandler(this.ButtSelectXprg_Click);
            // 
            // ButtStarUpdate
            // 
            this.ButtStarUpdate.BackColor = System.Drawing.Color.AliceBlue;
            this.ButtStarUpdate.FlatAppearance.BorderColor = System.Drawing.SystemColors.Highlight;
            this.ButtStarUpdate.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.ButtStarUpdate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ButtStarUpdate.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ButtStarUpdate.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ButtStarUpdate.Location = new System.Drawing.Point(54, 142);
            this.ButtStarUpdate.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.ButtStarUpdate.Name = "ButtStarUpdate";
            this.ButtStarUpdate.Size = new System.Drawing.Size(339, 40);
            this.ButtStarUpdate.TabIndex = 4;
            this.ButtStarUpdate.Text = "Start programming";
            this.ButtStarUpdate.UseVisualStyleBackColor = false;
            this.ButtStarUpdate.Click += new System.EventHandler(this.ButtStarUpdate_Click);
            // 
            // CommType
            // 
            this.CommType.BackColor = System.Drawing.Color.White;
            this.CommType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CommType.FormattingEnabled = true;
            this.CommType.Items.AddRange(new object[] {
            "COM 1",
            "COM 2",
            "COM 3",
            "COM 4",
            "COM 5",
            "COM 6",
            "COM 7",
            "COM 8",
            "COM 9",
            "COM 10"});
            this.CommType.Location = new System.Drawing.Point(17, 74);
            this.CommType.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.CommType.Name = "CommType";
            this.CommType.Size = new System.Drawing.Size(392, 29);
            this.CommType.TabIndex = 7;
            this.CommType.SelectedIndexChanged += new System.EventHandler(this.CommType_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label1.Location = new System.Drawing.Point(13, 46);
            this.label1.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(153, 21);
            this.label1.TabIndex = 6;
            this.label1.Text = "Product model";
            // 
            // ButtStartLink
            // 
            this.ButtStartLink.BackColor = System.Drawing.Color.AliceBlue;
            this.ButtStartLink.FlatAppearance.BorderColor = System.Drawing.SystemColors.Highlight;
            this.ButtStartLink.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.ButtStartLink.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ButtStartLink.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ButtStartLink.Location = new System.Drawing.Point(163, 150);
            this.ButtStartLink.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.ButtStartLink.Name = "ButtStartLink";
            this.ButtStartLink.Size = new System.Drawing.Size(246, 40);
            this.ButtStartLink.TabIndex = 14;
            this.ButtStartLink.Text = "Open the serial port";
            this.ButtStartLink.UseVisualStyleBackColor = false;
            this.ButtStartLink.Click += new System.EventHandler(this.ButtStartLink_Click);
            // 
            // OpenXprgFile
            // 
            this.OpenXprgFile.DefaultExt = "xprg";
            this.OpenXprgFile.Filter = "Burning Files|*.xprg|All Files|*.*";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label2.Location = new System.Drawing.Point(13, 47);
            this.label2.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(217, 21);
            this.label2.TabIndex = 6;
            this.label2.Text = "Flash file（.xprg）";
            // 
            // CommSet
            // 
            this.CommSet.Controls.Add(this.CombNum);
            this.CommSet.Controls.Add(this.ButtStartLink);
            this.CommSet.Controls.Add(this.LblBaud);
            this.CommSet.Controls.Add(this.CombBaud);
            this.CommSet.Controls.Add(this.LblDevice);
            this.CommSet.Controls.Add(this.ComLed);
            this.CommSet.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.CommSet.Location = new System.Drawing.Point(22, 14);
            this.CommSet.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.CommSet.Name = "CommSet";
            this.CommSet.Padding = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.CommSet.Size = new System.Drawing.Size(467, 212);
            this.CommSet.TabIndex = 15;
            this.CommSet.TabStop = false;
            this.CommSet.Text = "Comm. settings";
            // 
            // ProBarPersent
            // 
            this.ProBarPersent.BackColor = System.Drawing.Color.White;
            this.ProBarPersent.Location = new System.Drawing.Point(528, 283);
            this.ProBarPersent.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.ProBarPersent.MarqueeAnimationSpeed = 10;
            this.ProBarPersent.Name = "ProBarPersent";
            this.ProBarPersent.Size = new System.Drawing.Size(653, 4);
            this.ProBarPersent.Step = 1;
            this.ProBarPersent.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.ProBarPersent.TabIndex = 13;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.ButtForceStopUpdate);
            this.groupBox1.Controls.Add(this.ButtSelectXprg);
            this.groupBox1.Controls.Add(this.ButtStarUpdate);
            this.groupBox1.Controls.Add(this.TextBoxXprgFile);
            this.groupBox1.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.groupBox1.Location = new System.Drawing.Point(22, 236);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.groupBox1.Size = new System.Drawing.Size(467, 266);
            this.groupBox1.TabIndex = 16;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Programming";
            // 
            // ButtForceStopUpdate
            // 
            this.ButtForceStopUpdate.BackColor = System.Drawing.Color.AliceBlue;
            this.ButtForceStopUpdate.FlatAppearance.BorderColor = System.Drawing.SystemColors.Highlight;
            this.ButtForceStopUpdate.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.ButtForceStopUpdate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ButtForceStopUpdate.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ButtForceStopUpdate.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ButtForceStopUpdate.Location = new System.Drawing.Point(54, 192);
            this.ButtForceStopUpdate.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.ButtForceStopUpdate.Name = "ButtForceStopUpdate";
            this.ButtForceStopUpdate.Size = new System.Drawing.Size(339, 40);
            this.ButtForceStopUpdate.TabIndex = 4;
            this.ButtForceStopUpdate.Text = "Stop programming";
            this.ButtForceStopUpdate.UseVisualStyleBackColor = false;
            this.ButtForceStopUpdate.Click += new System.EventHandler(this.ButtForceStopUpdate_Click);
            // 
            // ButtSelectHex
            // 
            this.ButtSelectHex.BackColor = System.Drawing.Color.AliceBlue;
            this.ButtSelectHex.FlatAppearance.BorderColor = System.Drawing.SystemColors.Highlight;
            this.ButtSelectHex.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.ButtSelectHex.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ButtSelectHex.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ButtSelectHex.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ButtSelectHex.Location = new System.Drawing.Point(284, 180);
            this.ButtSelectHex.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.ButtSelectHex.Name = "ButtSelectHex";
            this.ButtSelectHex.Size = new System.Drawing.Size(125, 38);
            this.ButtSelectHex.TabIndex = 3;
            this.ButtSelectHex.Text = "Browse";
            this.ButtSelectHex.UseVisualStyleBackColor = false;
            this.ButtSelectHex.Click += new System.EventHandler(this.ButtSelectHex_Click);
            // 
            // ButtGenXprg
            // 
            this.ButtGenXprg.BackColor = System.Drawing.Color.AliceBlue;
            this.ButtGenXprg.FlatAppearance.BorderColor = System.Drawing.SystemColors.Highlight;
            this.ButtGenXprg.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.ButtGenXprg.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ButtGenXprg.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ButtGenXprg.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ButtGenXprg.Location = new System.Drawing.Point(17, 229);
            this.ButtGenXprg.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.ButtGenXprg.Name = "ButtGenXprg";
            this.ButtGenXprg.Size = new System.Drawing.Size(392, 40);
            this.ButtGenXprg.TabIndex = 4;
            this.ButtGenXprg.Text = "Generate burning files";
            this.ButtGenXprg.UseVisualStyleBackColor = false;
            this.ButtGenXprg.Click += new System.EventHandler(this.ButtGenXprg_Click);
            // 
            // TextBoxHexFile
            // 
            this.TextBoxHexFile.BackColor = System.Drawing.Color.White;
            this.TextBoxHexFile.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.TextBoxHexFile.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.TextBoxHexFile.Location = new System.Drawing.Point(17, 182);
            this.TextBoxHexFile.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.TextBoxHexFile.Name = "TextBoxHexFile";
            this.TextBoxHexFile.ReadOnly = true;
            this.TextBoxHexFile.ShortcutsEnabled = false;
            this.TextBoxHexFile.Size = new System.Drawing.Size(255, 31);
            this.TextBoxHexFile.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label3.Location = new System.Drawing.Point(13, 152);
            this.label3.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(219, 21);
            this.label3.TabIndex = 6;
            this.label3.Text = "Original file(.HEX)";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.ButtSelectHex);
            this.groupBox2.Controls.Add(this.ButtGenXprg);
            this.groupBox2.Controls.Add(this.CommType);
            this.groupBox2.Controls.Add(this.TextBoxHexFile);
            this.groupBox2.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.groupBox2.Location = new System.Drawing.Point(22, 556);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.groupBox2.Size = new System.Drawing.Size(467, 289);
            this.groupBox2.TabIndex = 17;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Generate file";
            // 
            // OpenHexFile
            // 
            this.OpenHexFile.DefaultExt = "hex";
            this.OpenHexFile.Filter = "hex文件|*.hex|所有文件|*.*";
            // 
            // TimerTimeOut
            // 
            this.TimerTimeOut.Interval = 180;
            this.TimerTimeOut.Tick += new System.EventHandler(this.TimerTimeOut_Tick);
            // 
            // TimerMain
            // 
            this.TimerMain.Enabled = true;
            this.TimerMain.Tick += new System.EventHandler(this.TimerDisp_Tick);
            // 
            // ProgBarStep
            // 
            this.ProgBarStep.BackColor = System.Drawing.Color.White;
            this.ProgBarStep.Location = new System.Drawing.Point(528, 156);
            this.ProgBarStep.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.ProgBarStep.MarqueeAnimationSpeed = 10;
            this.ProgBarStep.Name = "ProgBarStep";
            this.ProgBarStep.Size = new System.Drawing.Size(642, 4);
            this.ProgBarStep.Step = 1;
            this.ProgBarStep.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.ProgBarStep.TabIndex = 13;
            // 
            // RadioStep2
            // 
            this.RadioStep2.AutoSize = true;
            this.RadioStep2.BackColor = System.Drawing.Color.Transparent;
            this.RadioStep2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.RadioStep2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.RadioStep2.ForeColor = System.Drawing.Color.ForestGreen;
            this.RadioStep2.Location = new System.Drawing.Point(836, 147);
            this.RadioStep2.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.RadioStep2.Name = "RadioStep2";
            this.RadioStep2.Size = new System.Drawing.Size(22, 21);
            this.RadioStep2.TabIndex = 18;
            this.RadioStep2.UseVisualStyleBackColor = false;
            // 
            // RadioStep0
            // 
            this.RadioStep0.AutoSize = true;
            this.RadioStep0.BackColor = System.Drawing.Color.Transparent;
            this.RadioStep0.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.RadioStep0.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.RadioStep0.ForeColor = System.Drawing.Color.ForestGreen;
            this.RadioStep0.Location = new System.Drawing.Point(515, 147);
            this.RadioStep0.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.RadioStep0.Name = "RadioStep0";
            this.RadioStep0.Size = new System.Drawing.Size(22, 21);
            this.RadioStep0.TabIndex = 19;
            this.RadioStep0.UseVisualStyleBackColor = false;
            // 
            // RadioStep4
            // 
            this.RadioStep4.AutoSize = true;
            this.RadioStep4.BackColor = System.Drawing.Color.Transparent;
            this.RadioStep4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.RadioStep4.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.RadioStep4.ForeColor = System.Drawing.Color.ForestGreen;
            this.RadioStep4.Location = new System.Drawing.Point(1159, 147);
            this.RadioStep4.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.RadioStep4.Name = "RadioStep4";
            this.RadioStep4.Size = new System.Drawing.Size(22, 21);
            this.RadioStep4.TabIndex = 20;
            this.RadioStep4.UseVisualStyleBackColor = false;
            // 
            // LabelBoot1
            // 
            this.LabelBoot1.AutoSize = true;
            this.LabelBoot1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.LabelBoot1.ForeColor = System.Drawing.Color.MediumSeaGreen;
            this.LabelBoot1.Location = new System.Drawing.Point(501, 174);
            this.LabelBoot1.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.LabelBoot1.Name = "LabelBoot1";
            this.LabelBoot1.Size = new System.Drawing.Size(65, 21);
            this.LabelBoot1.TabIndex = 21;
            this.LabelBoot1.Text = "Start";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label4.ForeColor = System.Drawing.Color.MediumSeaGreen;
            this.label4.Location = new System.Drawing.Point(1144, 174);
            this.label4.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(76, 21);
            this.label4.TabIndex = 21;
            this.label4.Text = "Finish";
            // 
            // RadioStep3
            // 
            this.RadioStep3.AutoSize = true;
            this.RadioStep3.BackColor = System.Drawing.Color.Transparent;
            this.RadioStep3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.RadioStep3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.RadioStep3.ForeColor = System.Drawing.Color.ForestGreen;
            this.RadioStep3.Location = new System.Drawing.Point(997, 147);
            this.RadioStep3.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.RadioStep3.Name = "RadioStep3";
            this.RadioStep3.Size = new System.Drawing.Size(22, 21);
            this.RadioStep3.TabIndex = 22;
            this.RadioStep3.UseVisualStyleBackColor = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label5.ForeColor = System.Drawing.Color.MediumSeaGreen;
            this.label5.Location = new System.Drawing.Point(812, 174);
            this.label5.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(87, 21);
            this.label5.TabIndex = 23;
            this.label5.Text = "Erasing";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label6.ForeColor = System.Drawing.Color.MediumSeaGreen;
            this.label6.Location = new System.Drawing.Point(974, 174);
            this.label6.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(98, 21);
            this.label6.TabIndex = 23;
            this.label6.Text = "Updating";
            // 
            // RadioStep1
            // 
            this.RadioStep1.AutoSize = true;
            this.RadioStep1.BackColor = System.Drawing.Color.Transparent;
            this.RadioStep1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.RadioStep1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.RadioStep1.ForeColor = System.Drawing.Color.ForestGreen;
            this.RadioStep1.Location = new System.Drawing.Point(677, 147);
            this.RadioStep1.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.RadioStep1.Name = "RadioStep1";
            this.RadioStep1.Size = new System.Drawing.Size(22, 21);
            this.RadioStep1.TabIndex = 18;
            this.RadioStep1.UseVisualStyleBackColor = false;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label7.ForeColor = System.Drawing.Color.MediumSeaGreen;
            this.label7.Location = new System.Drawing.Point(655, 174);
            this.label7.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(87, 21);
            this.label7.TabIndex = 23;
            this.label7.Text = "Waiting";
            // 
            // label8
            // 
            this.label8.Font = new System.Drawing.Font("微软雅黑", 65.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label8.ForeColor = System.Drawing.SystemColors.Control;
            this.label8.Location = new System.Drawing.Point(579, 313);
            this.label8.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(559, 194);
            this.label8.TabIndex = 24;
            this.label8.Text = "XPRG";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TimerBusBusy
            // 
            this.TimerBusBusy.Enabled = true;
            this.TimerBusBusy.Interval = 300;
            this.TimerBusBusy.Tick += new System.EventHandler(this.TimerBusBusy_Tick);
            // 
            // LblState
            // 
            this.LblState.AutoSize = true;
            this.LblState.ForeColor = System.Drawing.SystemColors.ScrollBar;
            this.LblState.Location = new System.Drawing.Point(587, 815);
            this.LblState.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.LblState.Name = "LblState";
            this.LblState.Size = new System.Drawing.Size(32, 21);
            this.LblState.TabIndex = 25;
            this.LblState.Text = "00";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.ForeColor = System.Drawing.SystemColors.ScrollBar;
            this.label9.Location = new System.Drawing.Point(501, 815);
            this.label9.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(87, 21);
            this.label9.TabIndex = 26;
            this.label9.Text = "States:";
            // 
            // Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1239, 859);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.LblState);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.RadioStep3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.LabelBoot1);
            this.Controls.Add(this.RadioStep4);
            this.Controls.Add(this.RadioStep0);
            this.Controls.Add(this.RadioStep1);
            this.Controls.Add(this.RadioStep2);
            this.Controls.Add(this.ProgBarStep);
            this.Controls.Add(this.ProBarPersent);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.CommSet);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.MaximizeBox = false;
            this.Name = "Main";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Programming";
            this.Load += new System.EventHandler(this.Main_Load);
            this.CommSet.ResumeLayout(false);
            this.CommSet.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
