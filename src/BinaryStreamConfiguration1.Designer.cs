using Syvetix.GSUtils;
namespace GP_GOConnector
{
    partial class BinaryStreamConfiguration1
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.clbBSCompanies = new System.Windows.Forms.CheckedListBox();
            this.cmbDatabases = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // clbBSCompanies
            // 
            this.clbBSCompanies.CheckOnClick = true;
            this.clbBSCompanies.FormattingEnabled = true;
            this.clbBSCompanies.Location = new System.Drawing.Point( 21, 95 );
            this.clbBSCompanies.Name = "clbBSCompanies";
            this.clbBSCompanies.Size = new System.Drawing.Size( 505, 184 );
            this.clbBSCompanies.TabIndex = 0;
            this.clbBSCompanies.SelectedIndexChanged += new System.EventHandler(this.clbBSCompanies_SelectedIndexChanged);
            
            // 
            // cmbDatabases
            // 
            this.cmbDatabases.FormattingEnabled = true;
            this.cmbDatabases.Location = new System.Drawing.Point( 317, 68 );
            this.cmbDatabases.Name = "cmbDatabases";
            this.cmbDatabases.Size = new System.Drawing.Size( 209, 21 );
            this.cmbDatabases.TabIndex = 1;
            this.cmbDatabases.SelectedIndexChanged += new System.EventHandler(this.cmbDatabases_SelectedIndexChanged);
            
            //
            // label1
            this.label1.AutoSize = true;
            this.label1.Location= new System.Drawing.Point(18, 71);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(238, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Show me facilities from this Company (Database):";

            //
            // label2
            this.label2.Location = new System.Drawing.Point(18, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(452, 36);
            this.label2.TabIndex = 3;
            this.label2.Text = "Choose which facilities you would like to sync. Each facility will generate its own workspace on Syvetix Online.";

            AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add( this.cmbDatabases );
            this.Controls.Add( this.clbBSCompanies );
            this.Name = "BinaryStreamConfiguration1";
            this.Size = new System.Drawing.Size( 581, 343 );
            this.Load += new System.EventHandler( this.BinaryStreamConfiguration1_Load );
            
            this.ResumeLayout( false );
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckedListBox clbBSCompanies;
        private System.Windows.Forms.ComboBox cmbDatabases;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private bool isSettingUp = true;
        private bool syncing = true;
    }
}
