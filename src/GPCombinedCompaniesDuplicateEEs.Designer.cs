namespace GP_GOConnector
{
    partial class GPCombinedCompaniesDuplicateEEs
    {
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GPCombinedCompaniesDuplicateEEs));
            this.tvDupEEs = new System.Windows.Forms.TreeView();
            this.label1 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.lbl2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // tvDupEEs
            // 
            this.tvDupEEs.Location = new System.Drawing.Point(12, 106);
            this.tvDupEEs.Name = "tvDupEEs";
            this.tvDupEEs.Size = new System.Drawing.Size(298, 250);
            this.tvDupEEs.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(298, 69);
            this.label1.TabIndex = 1;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(235, 417);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // lbl2
            // 
            this.lbl2.Location = new System.Drawing.Point(12, 369);
            this.lbl2.Name = "lbl2";
            this.lbl2.Size = new System.Drawing.Size(298, 45);
            this.lbl2.TabIndex = 3;
            this.lbl2.Text = "Employee IDs must be unique in order to use the combined companies functionality.";
            // 
            // GPCombinedCompaniesDuplicateEEs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(320, 449);
            this.Controls.Add(this.lbl2);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tvDupEEs);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GPCombinedCompaniesDuplicateEEs";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Duplicate Employee IDs";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TreeView tvDupEEs;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label lbl2;
    }
}
