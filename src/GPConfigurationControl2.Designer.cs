namespace GP_GOConnector
{
	partial class GPConfigurationControl2
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.cbLimitingFactor = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.cbTheirCompanies = new System.Windows.Forms.ComboBox();
			this.clbLimitingValues = new System.Windows.Forms.CheckedListBox();
			this.gbAdvanced = new System.Windows.Forms.GroupBox();
			this.btnFullInstall = new System.Windows.Forms.Button();
			this.btnRefreshChecksums = new System.Windows.Forms.Button();
			this.cbSpecialMapping = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.gbAdvanced.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// cbLimitingFactor
			// 
			this.cbLimitingFactor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbLimitingFactor.FormattingEnabled = true;
			this.cbLimitingFactor.Location = new System.Drawing.Point(302, 14);
			this.cbLimitingFactor.Name = "cbLimitingFactor";
			this.cbLimitingFactor.Size = new System.Drawing.Size(204, 21);
			this.cbLimitingFactor.TabIndex = 1;
			this.cbLimitingFactor.SelectedIndexChanged += new System.EventHandler(this.cbLimitingFactor_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(14, 17);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(266, 13);
			this.label2.TabIndex = 4;
			this.label2.Text = "I would like to EXCLUDE employees according to their ";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(14, 54);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(54, 13);
			this.label1.TabIndex = 7;
			this.label1.Text = "Company:";
			// 
			// cbTheirCompanies
			// 
			this.cbTheirCompanies.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbTheirCompanies.FormattingEnabled = true;
			this.cbTheirCompanies.Location = new System.Drawing.Point(86, 51);
			this.cbTheirCompanies.Name = "cbTheirCompanies";
			this.cbTheirCompanies.Size = new System.Drawing.Size(196, 21);
			this.cbTheirCompanies.TabIndex = 8;
			this.cbTheirCompanies.SelectedIndexChanged += new System.EventHandler(this.cbTheirCompanies_SelectedIndexChanged);
			// 
			// clbLimitingValues
			// 
			this.clbLimitingValues.CheckOnClick = true;
			this.clbLimitingValues.FormattingEnabled = true;
			this.clbLimitingValues.Location = new System.Drawing.Point(17, 78);
			this.clbLimitingValues.Name = "clbLimitingValues";
			this.clbLimitingValues.Size = new System.Drawing.Size(489, 124);
			this.clbLimitingValues.TabIndex = 9;
			this.clbLimitingValues.SelectedIndexChanged += new System.EventHandler(this.clbLimitingValues_SelectedIndexChanged);
			// 
			// gbAdvanced
			// 
			this.gbAdvanced.Controls.Add(this.btnFullInstall);
			this.gbAdvanced.Controls.Add(this.btnRefreshChecksums);
			this.gbAdvanced.Location = new System.Drawing.Point(342, 219);
			this.gbAdvanced.Name = "gbAdvanced";
			this.gbAdvanced.Size = new System.Drawing.Size(164, 100);
			this.gbAdvanced.TabIndex = 11;
			this.gbAdvanced.TabStop = false;
			this.gbAdvanced.Text = "Advanced Options:";
			// 
			// btnFullInstall
			// 
			this.btnFullInstall.Location = new System.Drawing.Point(17, 58);
			this.btnFullInstall.Name = "btnFullInstall";
			this.btnFullInstall.Size = new System.Drawing.Size(130, 23);
			this.btnFullInstall.TabIndex = 1;
			this.btnFullInstall.Text = "Truncate Support";
			this.btnFullInstall.UseVisualStyleBackColor = true;
			this.btnFullInstall.Click += new System.EventHandler(this.btnFullInstall_Click);
			// 
			// btnRefreshChecksums
			// 
			this.btnRefreshChecksums.Location = new System.Drawing.Point(17, 24);
			this.btnRefreshChecksums.Name = "btnRefreshChecksums";
			this.btnRefreshChecksums.Size = new System.Drawing.Size(130, 23);
			this.btnRefreshChecksums.TabIndex = 0;
			this.btnRefreshChecksums.Text = "Sql Support";
			this.btnRefreshChecksums.UseVisualStyleBackColor = true;
			this.btnRefreshChecksums.Click += new System.EventHandler(this.btnRefreshChecksums_Click);
			// 
			// cbSpecialMapping
			// 
			this.cbSpecialMapping.Location = new System.Drawing.Point(26, 13);
			this.cbSpecialMapping.Name = "cbSpecialMapping";
			this.cbSpecialMapping.Size = new System.Drawing.Size(263, 81);
			this.cbSpecialMapping.TabIndex = 12;
			this.cbSpecialMapping.Text = "I want to map my GP Code(s) that I have setup for special state taxes on the next screen.";
			this.cbSpecialMapping.UseVisualStyleBackColor = true;
			this.cbSpecialMapping.CheckedChanged += new System.EventHandler(this.cbSpecialMapping_CheckedChanged_1);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.cbSpecialMapping);
			this.groupBox1.Location = new System.Drawing.Point(17, 219);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(319, 100);
			this.groupBox1.TabIndex = 13;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Need to map some codes?";
			// 
			// GPConfigurationControl2
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.gbAdvanced);
			this.Controls.Add(this.clbLimitingValues);
			this.Controls.Add(this.cbTheirCompanies);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.cbLimitingFactor);
			this.Name = "GPConfigurationControl2";
			this.Size = new System.Drawing.Size(734, 367);
			this.Load += new System.EventHandler(this.GPConfigurationControl2_Load);
			this.gbAdvanced.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.ComboBox cbLimitingFactor;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cbTheirCompanies;
		private System.Windows.Forms.CheckedListBox clbLimitingValues;
		private System.Windows.Forms.GroupBox gbAdvanced;
		private System.Windows.Forms.Button btnFullInstall;
		private System.Windows.Forms.Button btnRefreshChecksums;
		private System.Windows.Forms.CheckBox cbSpecialMapping;
		private System.Windows.Forms.GroupBox groupBox1;
	}
}
