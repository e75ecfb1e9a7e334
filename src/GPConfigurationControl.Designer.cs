namespace GP_GOConnector
{
	partial class GPConfigurationControl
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
			this.clbTheirIDs = new System.Windows.Forms.CheckedListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.rbYes = new System.Windows.Forms.RadioButton();
			this.rbNo = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// clbTheirIDs
			// 
			this.clbTheirIDs.CheckOnClick = true;
			this.clbTheirIDs.FormattingEnabled = true;
			this.clbTheirIDs.Location = new System.Drawing.Point(12, 29);
			this.clbTheirIDs.Name = "clbTheirIDs";
			this.clbTheirIDs.Size = new System.Drawing.Size(490, 184);
			this.clbTheirIDs.TabIndex = 0;
			this.clbTheirIDs.SelectedIndexChanged += new System.EventHandler(this.clbTheirIDs_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(9, 7);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(354, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Select the Dynamics GP Company Databases that you would like to sync.";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(9, 225);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(398, 34);
			this.label2.TabIndex = 2;
			this.label2.Text = "Would you like to restrict certain employees from being uploaded or map special state taxes to your GP codes?";
			// 
			// rbYes
			// 
			this.rbYes.AutoSize = true;
			this.rbYes.Location = new System.Drawing.Point(413, 227);
			this.rbYes.Name = "rbYes";
			this.rbYes.Size = new System.Drawing.Size(43, 17);
			this.rbYes.TabIndex = 3;
			this.rbYes.Text = "Yes";
			this.rbYes.UseVisualStyleBackColor = true;
			this.rbYes.CheckedChanged += new System.EventHandler(this.rbYes_CheckedChanged);
			// 
			// rbNo
			// 
			this.rbNo.AutoSize = true;
			this.rbNo.Checked = true;
			this.rbNo.Location = new System.Drawing.Point(462, 227);
			this.rbNo.Name = "rbNo";
			this.rbNo.Size = new System.Drawing.Size(39, 17);
			this.rbNo.TabIndex = 4;
			this.rbNo.TabStop = true;
			this.rbNo.Text = "No";
			this.rbNo.UseVisualStyleBackColor = true;
			// 
			// GPConfigurationControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.rbNo);
			this.Controls.Add(this.rbYes);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.clbTheirIDs);
			this.Name = "GPConfigurationControl";
			this.Size = new System.Drawing.Size(589, 358);
			this.Load += new System.EventHandler(this.GPConfigurationControl_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.CheckedListBox clbTheirIDs;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.RadioButton rbYes;
		private System.Windows.Forms.RadioButton rbNo;
	}
}
