namespace Dranolix.OpenCIM.DeviceDrivers
{
    partial class MainWindow
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainWindow));
            this.listBoxDeviceLog = new System.Windows.Forms.ListBox();
            this.label5 = new System.Windows.Forms.Label();
            this.PassBtn = new System.Windows.Forms.Button();
            this.FailBtn = new System.Windows.Forms.Button();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.settingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.templatesLookupTableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.OpenCIMHelpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutRFIDDeviceDriverToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.listBoxCIMLog = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelIPAddress = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelWarning = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelCommport = new System.Windows.Forms.ToolStripStatusLabel();
            this.comboBoxControlMode = new System.Windows.Forms.ComboBox();
            this.labelControlMode = new System.Windows.Forms.Label();
            this.labelFailureRate = new System.Windows.Forms.Label();
            this.textBoxFailureRate = new System.Windows.Forms.TextBox();
            this.menuStrip1.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBoxDeviceLog
            // 
            this.listBoxDeviceLog.FormattingEnabled = true;
            this.listBoxDeviceLog.HorizontalScrollbar = true;
            this.listBoxDeviceLog.Location = new System.Drawing.Point(525, 43);
            this.listBoxDeviceLog.Name = "listBoxDeviceLog";
            this.listBoxDeviceLog.Size = new System.Drawing.Size(275, 225);
            this.listBoxDeviceLog.TabIndex = 6;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(603, 27);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(122, 13);
            this.label5.TabIndex = 7;
            this.label5.Text = "RFID device log";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // PassBtn
            // 
            this.PassBtn.Location = new System.Drawing.Point(12, 244);
            this.PassBtn.Name = "PassBtn";
            this.PassBtn.Size = new System.Drawing.Size(75, 23);
            this.PassBtn.TabIndex = 12;
            this.PassBtn.Text = "PASS";
            this.PassBtn.UseVisualStyleBackColor = true;
            this.PassBtn.Click += new System.EventHandler(this.PassBtn_Click);
            // 
            // FailBtn
            // 
            this.FailBtn.Location = new System.Drawing.Point(145, 244);
            this.FailBtn.Name = "FailBtn";
            this.FailBtn.Size = new System.Drawing.Size(75, 23);
            this.FailBtn.TabIndex = 13;
            this.FailBtn.Text = "FAIL";
            this.FailBtn.UseVisualStyleBackColor = true;
            this.FailBtn.Click += new System.EventHandler(this.FailBtn_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.settingToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(812, 24);
            this.menuStrip1.TabIndex = 10;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // settingToolStripMenuItem
            // 
            this.settingToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.templatesLookupTableToolStripMenuItem});
            this.settingToolStripMenuItem.Name = "settingToolStripMenuItem";
            this.settingToolStripMenuItem.Size = new System.Drawing.Size(61, 20);
            this.settingToolStripMenuItem.Text = "Settings";
            // 
            // templatesLookupTableToolStripMenuItem
            // 
            this.templatesLookupTableToolStripMenuItem.Enabled = false;
            this.templatesLookupTableToolStripMenuItem.Name = "templatesLookupTableToolStripMenuItem";
            this.templatesLookupTableToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
            this.templatesLookupTableToolStripMenuItem.Text = "Template Lookup Table";
            this.templatesLookupTableToolStripMenuItem.Click += new System.EventHandler(this.templatesLookupTableToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.OpenCIMHelpMenuItem,
            this.aboutRFIDDeviceDriverToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // OpenCIMHelpMenuItem
            // 
            this.OpenCIMHelpMenuItem.Name = "OpenCIMHelpMenuItem";
            this.OpenCIMHelpMenuItem.Size = new System.Drawing.Size(215, 22);
            this.OpenCIMHelpMenuItem.Text = "OpenCIM Help";
            this.OpenCIMHelpMenuItem.Click += new System.EventHandler(this.OpenCIMHelpMenuItem_Click);
            // 
            // aboutRFIDDeviceDriverToolStripMenuItem
            // 
            this.aboutRFIDDeviceDriverToolStripMenuItem.Name = "aboutRFIDDeviceDriverToolStripMenuItem";
            this.aboutRFIDDeviceDriverToolStripMenuItem.Size = new System.Drawing.Size(215, 22);
            this.aboutRFIDDeviceDriverToolStripMenuItem.Text = "About RFID Device Driver...";
            this.aboutRFIDDeviceDriverToolStripMenuItem.Click += new System.EventHandler(this.aboutRFIDDeviceDriverToolStripMenuItem_Click);
            // 
            // listBoxCIMLog
            // 
            this.listBoxCIMLog.FormattingEnabled = true;
            this.listBoxCIMLog.HorizontalScrollbar = true;
            this.listBoxCIMLog.Location = new System.Drawing.Point(236, 43);
            this.listBoxCIMLog.Name = "listBoxCIMLog";
            this.listBoxCIMLog.Size = new System.Drawing.Size(275, 225);
            this.listBoxCIMLog.TabIndex = 6;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(312, 27);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(137, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Open CIM Messages";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelIPAddress,
            this.toolStripStatusLabelWarning,
            this.toolStripStatusLabelCommport});
            this.statusStrip.Location = new System.Drawing.Point(0, 271);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(812, 22);
            this.statusStrip.TabIndex = 14;
            // 
            // toolStripStatusLabelIPAddress
            // 
            this.toolStripStatusLabelIPAddress.AutoSize = false;
            this.toolStripStatusLabelIPAddress.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.toolStripStatusLabelIPAddress.BorderStyle = System.Windows.Forms.Border3DStyle.Sunken;
            this.toolStripStatusLabelIPAddress.Name = "toolStripStatusLabelIPAddress";
            this.toolStripStatusLabelIPAddress.Size = new System.Drawing.Size(100, 17);
            // 
            // toolStripStatusLabelWarning
            // 
            this.toolStripStatusLabelWarning.AutoSize = false;
            this.toolStripStatusLabelWarning.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.toolStripStatusLabelWarning.BorderStyle = System.Windows.Forms.Border3DStyle.Sunken;
            this.toolStripStatusLabelWarning.Name = "toolStripStatusLabelWarning";
            this.toolStripStatusLabelWarning.Size = new System.Drawing.Size(540, 17);
            // 
            // toolStripStatusLabelCommport
            // 
            this.toolStripStatusLabelCommport.AutoSize = false;
            this.toolStripStatusLabelCommport.BorderStyle = System.Windows.Forms.Border3DStyle.Sunken;
            this.toolStripStatusLabelCommport.Name = "toolStripStatusLabelCommport";
            this.toolStripStatusLabelCommport.Size = new System.Drawing.Size(155, 17);
            // 
            // comboBoxControlMode
            // 
            this.comboBoxControlMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxControlMode.FormattingEnabled = true;
            this.comboBoxControlMode.Location = new System.Drawing.Point(12, 61);
            this.comboBoxControlMode.Name = "comboBoxControlMode";
            this.comboBoxControlMode.Size = new System.Drawing.Size(213, 21);
            this.comboBoxControlMode.TabIndex = 15;
            this.comboBoxControlMode.SelectedIndexChanged += new System.EventHandler(this.comboBoxControlMode_SelectedIndexChanged);
            // 
            // labelControlMode
            // 
            this.labelControlMode.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelControlMode.Location = new System.Drawing.Point(12, 35);
            this.labelControlMode.Name = "labelControlMode";
            this.labelControlMode.Size = new System.Drawing.Size(213, 23);
            this.labelControlMode.TabIndex = 16;
            this.labelControlMode.Text = "Control Mode";
            this.labelControlMode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelFailureRate
            // 
            this.labelFailureRate.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelFailureRate.Location = new System.Drawing.Point(64, 108);
            this.labelFailureRate.Name = "labelFailureRate";
            this.labelFailureRate.Size = new System.Drawing.Size(109, 23);
            this.labelFailureRate.TabIndex = 17;
            this.labelFailureRate.Text = "Failure Rate in %";
            this.labelFailureRate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // textBoxFailureRate
            // 
            this.textBoxFailureRate.Enabled = false;
            this.textBoxFailureRate.Location = new System.Drawing.Point(64, 145);
            this.textBoxFailureRate.Name = "textBoxFailureRate";
            this.textBoxFailureRate.Size = new System.Drawing.Size(109, 20);
            this.textBoxFailureRate.TabIndex = 18;
            this.textBoxFailureRate.Text = "0";
            // 
            // MainWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(812, 293);
            this.Controls.Add(this.textBoxFailureRate);
            this.Controls.Add(this.labelFailureRate);
            this.Controls.Add(this.labelControlMode);
            this.Controls.Add(this.comboBoxControlMode);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.FailBtn);
            this.Controls.Add(this.PassBtn);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.listBoxCIMLog);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.listBoxDeviceLog);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Name = "MainWindow";
            this.Text = "RFID Device Driver";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainWindow_FormClosing);
            this.Load += new System.EventHandler(this.MainWindow_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListBox listBoxDeviceLog;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button PassBtn;
        private System.Windows.Forms.Button FailBtn;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem settingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem templatesLookupTableToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ListBox listBoxCIMLog;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripMenuItem OpenCIMHelpMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutRFIDDeviceDriverToolStripMenuItem;
        private System.Windows.Forms.ComboBox comboBoxControlMode;
        private System.Windows.Forms.Label labelControlMode;
        private System.Windows.Forms.Label labelFailureRate;
        private System.Windows.Forms.TextBox textBoxFailureRate;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelIPAddress;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelWarning;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelCommport;
    }
}
