namespace Dranolix.OpenCIM.DeviceDrivers
{
    partial class TemplateLookupTableWindows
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
            this.dataGridViewTemplates = new System.Windows.Forms.DataGridView();
            this.columnRFIDTag = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnTemplateID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnComment = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.labelRFIDTag = new System.Windows.Forms.Label();
            this.textBoxRFIDTag = new System.Windows.Forms.TextBox();
            this.labelTemplateID = new System.Windows.Forms.Label();
            this.textBoxTemplateID = new System.Windows.Forms.TextBox();
            this.labelComment = new System.Windows.Forms.Label();
            this.textBoxComment = new System.Windows.Forms.TextBox();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonChange = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewTemplates)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridViewTemplates
            // 
            this.dataGridViewTemplates.AllowUserToAddRows = false;
            this.dataGridViewTemplates.AllowUserToDeleteRows = false;
            this.dataGridViewTemplates.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnRFIDTag,
            this.columnTemplateID,
            this.columnComment});
            this.dataGridViewTemplates.Location = new System.Drawing.Point(12, 12);
            this.dataGridViewTemplates.MultiSelect = false;
            this.dataGridViewTemplates.Name = "dataGridViewTemplates";
            this.dataGridViewTemplates.ReadOnly = true;
            this.dataGridViewTemplates.RowHeadersVisible = false;
            this.dataGridViewTemplates.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewTemplates.Size = new System.Drawing.Size(554, 225);
            this.dataGridViewTemplates.TabIndex = 0;
            this.dataGridViewTemplates.SelectionChanged += new System.EventHandler(this.dataGridViewTemplates_SelectionChanged);
            // 
            // columnRFIDTag
            // 
            this.columnRFIDTag.HeaderText = "RFID Tag";
            this.columnRFIDTag.Name = "columnRFIDTag";
            this.columnRFIDTag.ReadOnly = true;
            this.columnRFIDTag.Width = 120;
            // 
            // columnTemplateID
            // 
            this.columnTemplateID.HeaderText = "Template ID";
            this.columnTemplateID.Name = "columnTemplateID";
            this.columnTemplateID.ReadOnly = true;
            this.columnTemplateID.Width = 100;
            // 
            // columnComment
            // 
            this.columnComment.HeaderText = "Comment";
            this.columnComment.Name = "columnComment";
            this.columnComment.ReadOnly = true;
            this.columnComment.Width = 310;
            // 
            // labelRFIDTag
            // 
            this.labelRFIDTag.Location = new System.Drawing.Point(12, 253);
            this.labelRFIDTag.Name = "labelRFIDTag";
            this.labelRFIDTag.Size = new System.Drawing.Size(90, 13);
            this.labelRFIDTag.TabIndex = 1;
            this.labelRFIDTag.Text = "RFID tag";
            // 
            // textBoxRFIDTag
            // 
            this.textBoxRFIDTag.Location = new System.Drawing.Point(105, 250);
            this.textBoxRFIDTag.Name = "textBoxRFIDTag";
            this.textBoxRFIDTag.Size = new System.Drawing.Size(120, 20);
            this.textBoxRFIDTag.TabIndex = 2;
            // 
            // labelTemplateID
            // 
            this.labelTemplateID.Location = new System.Drawing.Point(240, 253);
            this.labelTemplateID.Name = "labelTemplateID";
            this.labelTemplateID.Size = new System.Drawing.Size(70, 13);
            this.labelTemplateID.TabIndex = 3;
            this.labelTemplateID.Text = "Template ID";
            // 
            // textBoxTemplateID
            // 
            this.textBoxTemplateID.Location = new System.Drawing.Point(315, 250);
            this.textBoxTemplateID.Name = "textBoxTemplateID";
            this.textBoxTemplateID.Size = new System.Drawing.Size(80, 20);
            this.textBoxTemplateID.TabIndex = 4;
            // 
            // labelComment
            // 
            this.labelComment.Location = new System.Drawing.Point(12, 283);
            this.labelComment.Name = "labelComment";
            this.labelComment.Size = new System.Drawing.Size(90, 13);
            this.labelComment.TabIndex = 5;
            this.labelComment.Text = "Comment";
            // 
            // textBoxComment
            // 
            this.textBoxComment.Location = new System.Drawing.Point(105, 280);
            this.textBoxComment.Name = "textBoxComment";
            this.textBoxComment.Size = new System.Drawing.Size(290, 20);
            this.textBoxComment.TabIndex = 6;
            // 
            // buttonAdd
            // 
            this.buttonAdd.Location = new System.Drawing.Point(410, 248);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(75, 23);
            this.buttonAdd.TabIndex = 7;
            this.buttonAdd.Text = "Add";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonChange
            // 
            this.buttonChange.Location = new System.Drawing.Point(410, 278);
            this.buttonChange.Name = "buttonChange";
            this.buttonChange.Size = new System.Drawing.Size(75, 23);
            this.buttonChange.TabIndex = 8;
            this.buttonChange.Text = "Change";
            this.buttonChange.UseVisualStyleBackColor = true;
            this.buttonChange.Click += new System.EventHandler(this.buttonChange_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.Location = new System.Drawing.Point(491, 248);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(75, 23);
            this.buttonDelete.TabIndex = 9;
            this.buttonDelete.Text = "Delete";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(491, 278);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 10;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            // 
            // TemplateLookupTableWindows
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(578, 313);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.buttonChange);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.textBoxComment);
            this.Controls.Add(this.labelComment);
            this.Controls.Add(this.textBoxTemplateID);
            this.Controls.Add(this.labelTemplateID);
            this.Controls.Add(this.textBoxRFIDTag);
            this.Controls.Add(this.labelRFIDTag);
            this.Controls.Add(this.dataGridViewTemplates);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TemplateLookupTableWindows";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Templates Lookup Table";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TemplateLookupTableWindows_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewTemplates)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DataGridView dataGridViewTemplates;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnRFIDTag;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnTemplateID;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnComment;
        private System.Windows.Forms.Label labelRFIDTag;
        private System.Windows.Forms.TextBox textBoxRFIDTag;
        private System.Windows.Forms.Label labelTemplateID;
        private System.Windows.Forms.TextBox textBoxTemplateID;
        private System.Windows.Forms.Label labelComment;
        private System.Windows.Forms.TextBox textBoxComment;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Button buttonChange;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.Button buttonClose;
    }
}
