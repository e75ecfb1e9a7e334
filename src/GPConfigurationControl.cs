/*
 * Lets the user pick which company databases to sync. On load it lists every company from SY01500
 * and pre-checks those already in the shared settings' sync list. As the user works, it writes the
 * checked set and the Yes/No advanced choice straight back into that settings object. It keeps no
 * copy of its own, so whoever holds the same settings instance sees the edits.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using IGOConnector;
using Syvetix;
using Syvetix.GSUtils;
using System.Data.SqlClient;
using System.Linq;

namespace GP_GOConnector
{
	[Serializable]
	public partial class GPConfigurationControl : UserControl
	{
		private GPConnectorSettings settings;
		public GPConfigurationControl(GPConnectorSettings settings)
		{
			this.settings = settings;
			InitializeComponent();
		}

		private void GPConfigurationControl_Load(object sender, EventArgs e)
		{
			// Assigning rbYes raises rbYes_CheckedChanged when the value changes, and that handler
			// writes the same value back into settings.
			rbYes.Checked = settings.AdvancedSettings;
			// Clearing first keeps a repeated Load from listing each company twice.
			clbTheirIDs.Items.Clear();
			using (SqlConnection dynConn = new SqlConnection(settings.DynamicsConnectionString))
			{
				dynConn.Open();
				SqlCommand com = new SqlCommand("select INTERID, CMPNYNAM, PHONE1, TAXREGTN from SY01500 order by INTERID", dynConn);
				using (GSSqlDataReader reader = com.ExecuteReader())
				{
					while (reader.Read())
					{
						Logger.WriteToLog(string.Format("ID: {0}, Name: {1}, Phone: {2}", reader.GetString("INTERID").Trim(), reader.GetString("CMPNYNAM").Trim(), reader.GetString("PHONE1").Trim()));
						TheirCompany comp = new TheirCompany(reader.GetString("INTERID").Trim(), reader.GetString("CMPNYNAM").Trim(), reader.GetString("PHONE1").Trim(), reader.GetString("TAXREGTN").Trim());
						Logger.WriteToLog(string.Format("Created TheirCompany. Null?: {0}, ID: {1}, Name: {2}", comp == null, comp.TheirCompanyID, comp.TheirCompanyName));
						Logger.WriteToLog(string.Format("CurrentlySyncingGPIDs count: {0}", settings.CurrentlySyncingGPIDs.Count));
						foreach (TheirCompany tc in settings.CurrentlySyncingGPIDs)
						{
							Logger.WriteToLog(string.Format("CurrentlySyncingCompany: ID: {0} Name: {1} Phone: {2}", tc.TheirCompanyID, tc.TheirCompanyName, tc.TheirMainPhoneNumber));
						}
						if (settings.CurrentlySyncingGPIDs != null && settings.CurrentlySyncingGPIDs.Count > 0)
						{
							// A company is pre-checked when List.Contains finds it in the saved
							// list, so the match goes through TheirCompany's Equals.
							clbTheirIDs.Items.Add(comp, settings.CurrentlySyncingGPIDs.Contains(comp));
						}
						else
						{
							Logger.WriteToLog("Adding company to DataSourceControl1");
							// With no saved selection, every company starts unchecked.
							clbTheirIDs.Items.Add(comp, false);
						}
					}
				}

			}
		}

		private void clbTheirIDs_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Rebuilds the whole sync list from the currently checked items on each change instead
			// of adding or removing single entries.
			settings.CurrentlySyncingGPIDs = clbTheirIDs.CheckedItems.OfType<TheirCompany>().ToList();
		}

		private void rbYes_CheckedChanged(object sender, EventArgs e)
		{
			settings.AdvancedSettings = rbYes.Checked;
		}

		private void button1_Click(object sender, EventArgs e)
		{
			// Opens the special tax mapping window on the same settings instance, so its edits
			// land there too.
			GPSpecialTaxMappingControl special = new GPSpecialTaxMappingControl(settings);
			special.Show();
		}
	
	}
}
