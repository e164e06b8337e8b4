namespace App.Settings {
    partial class ProfileEditorForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (pictureBoxLarge.Image != null) {
                    pictureBoxLarge.Image.Dispose();
                }
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.label1 = new System.Windows.Forms.Label();
            this.txtUrl = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.cbCategory = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.pictureBoxLarge = new System.Windows.Forms.PictureBox();
            this.btnLater = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.lblFileSize = new System.Windows.Forms.Label();
            this.btnQueue = new System.Windows.Forms.Button();
            this.btnNewCategory = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLarge)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(10, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "URL:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtUrl
            // 
            this.txtUrl.Location = new System.Drawing.Point(88, 10);
            this.txtUrl.Name = "txtUrl";
            this.txtUrl.ReadOnly = true;
            this.txtUrl.Size = new System.Drawing.Size(333, 20);
            this.txtUrl.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(10, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(76, 20);
            this.label2.TabIndex = 2;
            this.label2.Text = "File name:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFileName
            // 
            this.txtFileName.Location = new System.Drawing.Point(88, 40);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.ReadOnly = true;
            this.txtFileName.Size = new System.Drawing.Size(295, 20);
            this.txtFileName.TabIndex = 3;
            // 
            // btnBrowse
            // 
            this.btnBrowse.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnBrowse.Location = new System.Drawing.Point(381, 40);
            this.btnBrowse.Name = ConfigPanel.DecodeString(366546598, 15L, 0);
            this.btnBrowse.Size = new System.Drawing.Size(40, 20);
            this.btnBrowse.TabIndex = 4;
            this.btnBrowse.Text = StringLookup.LookupString(null, 7, 1524087712, null);
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(10, 70);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(76, 21);
            this.label4.TabIndex = 5;
            this.label4.Text = "Category:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbCategory
            // 
            this.cbCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCategory.Location = new System.Drawing.Point(88, 71);
            this.cbCategory.Name = "cbCategory";
            this.cbCategory.Size = new System.Drawing.Size(295, 21);
            this.cbCategory.TabIndex = 6;
            this.cbCategory.SelectedIndexChanged += new System.EventHandler(this.cbCategory_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(10, 101);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(76, 20);
            this.label3.TabIndex = 8;
            this.label3.Text = "Description:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDescription
            // 
            this.txtDescription.Location = new System.Drawing.Point(88, 101);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(333, 20);
            this.txtDescription.TabIndex = 9;
            // 
            // pictureBoxLarge
            // 
            this.pictureBoxLarge.Location = new System.Drawing.Point(450, 36);
            this.pictureBoxLarge.Name = "pictureBoxLarge";
            this.pictureBoxLarge.Size = new System.Drawing.Size(32, 32);
            this.pictureBoxLarge.TabIndex = 11;
            this.pictureBoxLarge.TabStop = false;
            // 
            // btnLater
            // 
            this.btnLater.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnLater.Location = new System.Drawing.Point(9, 131);
            this.btnLater.Name = UrlFetchForm.DecodeString(7, 1848154004, 5);
            this.btnLater.Size = new System.Drawing.Size(115, 23);
            this.btnLater.TabIndex = 10;
            this.btnLater.Text = ToolBarController.DecodeString(0, 1264502323, typeof(Source));
            this.btnLater.Click += new System.EventHandler(this.OnOkClicked);
            // 
            // btnOk
            // 
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnOk.Location = new System.Drawing.Point(133, 131);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(115, 23);
            this.btnOk.TabIndex = 11;
            this.btnOk.Text = "Ok";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnClose.Location = new System.Drawing.Point(381, 131);
            this.btnClose.Name = StringLookup.LookupString(null, 7, 1524086786, null);
            this.btnClose.Size = new System.Drawing.Size(115, 23);
            this.btnClose.TabIndex = 13;
            this.btnClose.Text = UrlFetchForm.DecodeString(6, 1848154019, 11);
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lblFileSize
            // 
            this.lblFileSize.Location = new System.Drawing.Point(431, 78);
            this.lblFileSize.Name = RegistryBackup.LookupString(2036989704, '^', 1, typeof(Link));
            this.lblFileSize.Size = new System.Drawing.Size(70, 38);
            this.lblFileSize.TabIndex = 15;
            this.lblFileSize.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnQueue
            // 
            this.btnQueue.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnQueue.Location = new System.Drawing.Point(257, 131);
            this.btnQueue.Name = ExceptionMessages.LookupString(12L, 315538412, 1);
            this.btnQueue.Size = new System.Drawing.Size(115, 23);
            this.btnQueue.TabIndex = 12;
            this.btnQueue.Text = StringTable.DecodeString(typeof(DynamicAccessorFactory), 7, 606654043, 5);
            this.btnQueue.Click += new System.EventHandler(this.btnQueue_Click);
            // 
            // btnNewCategory
            // 
            this.btnNewCategory.Location = new System.Drawing.Point(382, 70);
            this.btnNewCategory.Name = TimedWebClient.DecodeString(8, 183008739, 1);
            this.btnNewCategory.Size = new System.Drawing.Size(40, 20);
            this.btnNewCategory.TabIndex = 7;
            this.btnNewCategory.Text = ExceptionMessages.LookupString(12L, 315538875, 7);
            this.btnNewCategory.UseVisualStyleBackColor = true;
            this.btnNewCategory.Click += new System.EventHandler(this.btnNewCategory_Click);
            // 
            // frmNew
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(504, 162);
            this.Controls.Add(this.btnNewCategory);
            this.Controls.Add(this.btnQueue);
            this.Controls.Add(this.lblFileSize);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnLater);
            this.Controls.Add(this.pictureBoxLarge);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cbCategory);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtFileName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtUrl);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "frmNew";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Deactivate += new System.EventHandler(this.OnDeactivate);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLarge)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtUrl;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtFileName;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cbCategory;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.PictureBox pictureBoxLarge;
        private System.Windows.Forms.Button btnLater;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label lblFileSize;
        private System.Windows.Forms.Button btnQueue;
        private System.Windows.Forms.Button btnNewCategory;
    }
}
