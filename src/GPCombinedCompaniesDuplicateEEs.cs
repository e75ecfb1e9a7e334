using System;
using System.Collections.Generic;

using System.Windows.Forms;

namespace GP_GOConnector
{
    /// <summary>
    /// Shows the duplicate Employee IDs and the databases they occur in
    /// </summary>
    public partial class GPCombinedCompaniesDuplicateEEs : Form
    {
        /// <summary>
        /// Initialize and display Treeview
        /// </summary>
        /// <param name="dupedEEs"></param>
        public GPCombinedCompaniesDuplicateEEs(Dictionary<string, List<string>> dupedEEs)
        {
            InitializeComponent();
            // Builds one root per employee ID, with a child for each database it occurs in, listed
            // in the order found, so the first database scanned comes first.
            foreach (string key in dupedEEs.Keys)
            {
                TreeNode curNode = new TreeNode(key);
                foreach (string curEEIDDb in dupedEEs[key])
                {
                    curNode.Nodes.Add(curEEIDDb);
                }
                this.tvDupEEs.Nodes.Add(curNode);
            }
        }

        /// <summary>
        /// Close Button Method
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
