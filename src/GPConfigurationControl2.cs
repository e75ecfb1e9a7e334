/*
 * Builds the employee exclusion screen. SetupConfigControl2 reads each syncing company's
 * departments, classes and locations from that company's database, adds fixed employment types,
 * and offers them as four limiting factors. Picking a factor and a company fills the checked list
 * from the values saved in settings.LimitingFactors, and each check change writes the checked
 * values back under that company and factor index. SetupConfigControl2 must run before the combo
 * boxes are used, because the handlers index the per-company dictionaries and settings entries it
 * creates without checking for them. The two buttons open truncate and SQL windows for the syncing
 * companies.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Syvetix.GSUtils;
using Syvetix;
using System.Data.SqlClient;
using IGOConnector;
using System.Linq;

namespace GP_GOConnector
{
	[Serializable]
	public partial class GPConfigurationControl2 : UserControl
	{
		private GPConnectorSettings settings;
		/// <summary>
		/// The four dictionaries hold the candidate values per company for each factor and are
		/// rebuilt by SetupConfigControl2; every list except the type list ends with a "[Blank]"
		/// entry.
		/// </summary>
		private Dictionary<TheirCompany, List<String>> departmentLimitingValues = new Dictionary<TheirCompany, List<string>>();
		private Dictionary<TheirCompany, List<String>> classLimitingValues = new Dictionary<TheirCompany, List<string>>();
		private Dictionary<TheirCompany, List<String>> typeLimitingValues = new Dictionary<TheirCompany, List<string>>();
		private Dictionary<TheirCompany, List<String>> locationLimitingValues = new Dictionary<TheirCompany, List<string>>();
		/// <summary>
		/// Refers to the candidate dictionary of the selected factor;
		/// cbLimitingFactor_SelectedIndexChanged reassigns it.
		/// </summary>
		private Dictionary<TheirCompany, List<String>> currentLimitingValues = new Dictionary<TheirCompany, List<string>>();
		/// <summary>
		/// True while SetupConfigControl2 sets SelectedIndex on the combo boxes, which raises their
		/// change handlers mid-setup.
		/// </summary>
		private bool settingUpTheScreen = false;
		/// <summary>
		/// Position in the selected company's LimitingFactors list whose ColumnName matches the
		/// chosen factor.
		/// </summary>
		private int currentLFIndex;

		public GPConfigurationControl2(GPConnectorSettings settings)
		{
			this.settings = settings;
			InitializeComponent();
		}

		public void SetupConfigControl2()
		{
			try
			{
				settingUpTheScreen = true;
				// Dictionary.Add below throws on an existing key, so these must be emptied for a
				// second run to succeed.
				departmentLimitingValues.Clear();
				classLimitingValues.Clear();
				typeLimitingValues.Clear();
				locationLimitingValues.Clear();

				if (settings.LimitingFactor == null)
				{
					this.settings.LimitingFactor = new LimitingFactor();
				}

				// Aligns the keys of LimitingValues with the sync list: missing companies get an
				// empty list, then companies no longer syncing are removed.
				foreach (TheirCompany tc in settings.CurrentlySyncingGPIDs)
				{
					if (!settings.LimitingFactor.LimitingValues.ContainsKey(tc))
					{
						settings.LimitingFactor.LimitingValues.Add(tc, new List<string>());
					}
				}

				// Stale keys are gathered first because removing from a dictionary while
				// enumerating its Keys throws.
				List<TheirCompany> uncheckedTheirCompanies = new List<TheirCompany>();
				foreach (TheirCompany company in settings.LimitingFactor.LimitingValues.Keys)
				{
					if (!settings.CurrentlySyncingGPIDs.Contains(company))
					{
						uncheckedTheirCompanies.Add(company);
					}
				}
				foreach (TheirCompany company in uncheckedTheirCompanies)
				{
					settings.LimitingFactor.LimitingValues.Remove(company);
				}

				using (SqlConnection dynamicsConnection = new SqlConnection(settings.DynamicsConnectionString))
				{
					dynamicsConnection.Open();
					foreach (TheirCompany gpCompany in settings.CurrentlySyncingGPIDs)
					{
						// One open connection is switched to each company's database in turn, so
						// the unqualified UPR table names resolve per company.
						dynamicsConnection.ChangeDatabase(GPConnector.GetDatabase(gpCompany));
						departmentLimitingValues.Add(gpCompany, new List<string>());
						classLimitingValues.Add(gpCompany, new List<string>());
						typeLimitingValues.Add(gpCompany, new List<string>());
						locationLimitingValues.Add(gpCompany, new List<string>());

						SqlCommand command = new SqlCommand("select DEPRTMNT from UPR40300 order by DEPRTMNT", dynamicsConnection);
						using (SqlDataReader reader = command.ExecuteReader())
						{
							while (reader.Read())
							{
								departmentLimitingValues[gpCompany].Add(reader.GetString(0).Trim());
							}
						}
						// "[Blank]" is offered as a choice; the check handler stores it as the
						// empty string.
						departmentLimitingValues[gpCompany].Add("[Blank]");

						command.CommandText = "select EMPLCLAS from UPR41200 order by EMPLCLAS";

						using (SqlDataReader reader = command.ExecuteReader())
						{
							while (reader.Read())
							{
								classLimitingValues[gpCompany].Add(reader.GetString(0).Trim());
							}
						}
						classLimitingValues[gpCompany].Add("[Blank]");

						// Employment types are a fixed list, not queried.
						typeLimitingValues[gpCompany].Add("Full Time Regular");
						typeLimitingValues[gpCompany].Add("Full Time Temp");
						typeLimitingValues[gpCompany].Add("Part Time Regular");
						typeLimitingValues[gpCompany].Add("Part Time Temp");
						typeLimitingValues[gpCompany].Add("Intern");
						typeLimitingValues[gpCompany].Add("Other");

						// Location IDs come from SY00600 joined to the company's SY01500 row; for
						// IDs starting with "FAKEGP" the SY01500 name is left unqualified,
						// otherwise it is prefixed with DYNAMICS.dbo.
						command.CommandText = string.Format(
							"select l.LOCATNID from SY00600 l inner join {0}SY01500 s on s.CMPANYID = l.CMPANYID where s.INTERID = @interId order by l.LOCATNID",
							gpCompany.TheirCompanyID.StartsWith("FAKEGP") ? "" : "DYNAMICS.dbo.");
						command.Parameters.AddWithValue("@interId", GPConnector.GetDatabase(gpCompany));

						using (SqlDataReader reader = command.ExecuteReader())
						{
							while (reader.Read())
							{
								locationLimitingValues[gpCompany].Add(reader.GetString(0).Trim());
							}
						}
						locationLimitingValues[gpCompany].Add("[Blank]");
					}
					// This order (department, class, type, location) must match the per-company
					// LimitingFactors lists built below, since LimitingFactorIndex uses the combo
					// index to index those lists.
					cbLimitingFactor.Items.Clear();
					cbLimitingFactor.Items.Add(new LimitingFactor("Employee Department", "Department",
						this.departmentLimitingValues));
					cbLimitingFactor.Items.Add(new LimitingFactor("Employee Class", "Class", this.classLimitingValues));
					cbLimitingFactor.Items.Add(new LimitingFactor("Employee Type", "EmploymentType",
						this.typeLimitingValues));
					cbLimitingFactor.Items.Add(new LimitingFactor("Employee Location", "Location",
						this.locationLimitingValues));

					// Reselects the saved factor by Equals and falls back to the first. Setting
					// SelectedIndex raises cbLimitingFactor_SelectedIndexChanged while the setup
					// flag is set, which points currentLimitingValues at the chosen dictionary.
					for (int i = 0; i < cbLimitingFactor.Items.Count; i++)
					{
						if (((LimitingFactor)cbLimitingFactor.Items[i]).Equals(this.settings.LimitingFactor))
						{
							cbLimitingFactor.SelectedIndex = i;
							break;
						}
					}
					if (cbLimitingFactor.SelectedIndex == -1)
					{
						cbLimitingFactor.SelectedIndex = 0;
					}

					// Gives each syncing company four factor entries, each holding a list under
					// that company's key. Existing entries are kept, so saved exclusions survive a
					// rerun.
					foreach (TheirCompany company in this.settings.CurrentlySyncingGPIDs)
					{
						if (!this.settings.LimitingFactors.ContainsKey(company))
						{
							this.settings.LimitingFactors.Add(company, new List<LimitingFactor>());
							this.settings.LimitingFactors[company].Add(new LimitingFactor("Employee Department", "Department",
								new Dictionary<TheirCompany, List<string>>()));
							this.settings.LimitingFactors[company].Add(new LimitingFactor("Employee Class", "Class",
								new Dictionary<TheirCompany, List<string>>()));
							this.settings.LimitingFactors[company].Add(new LimitingFactor("Employee Type", "EmploymentType",
								new Dictionary<TheirCompany, List<string>>()));
							this.settings.LimitingFactors[company].Add(new LimitingFactor("Employee Location", "Location",
								new Dictionary<TheirCompany, List<string>>()));
						}
						for (int i = 0; i < this.settings.LimitingFactors[company].Count; i++)
						{
							if (!this.settings.LimitingFactors[company][i].LimitingValues.ContainsKey(company))
							{
								this.settings.LimitingFactors[company][i].LimitingValues.Add(company, new List<string>());
							}
						}
					}
					// Selecting the last edited company, or else the first, raises
					// cbTheirCompanies_SelectedIndexChanged, which fills the checked list.
					cbTheirCompanies.Items.Clear();
					cbTheirCompanies.Items.AddRange(this.settings.CurrentlySyncingGPIDs.ToArray());
					for (int i = 0; i < cbTheirCompanies.Items.Count; i++)
					{
						if (((TheirCompany)cbTheirCompanies.Items[i]).Equals(this.settings.LastLimitingFactorCompanyEdited))
						{
							cbTheirCompanies.SelectedIndex = i;
							break;
						}
					}
					if ((cbTheirCompanies.Items.Count > 0) && (cbTheirCompanies.SelectedIndex == -1))
					{
						cbTheirCompanies.SelectedIndex = 0;
					}
					// On an exception this line is skipped, and the catch clears the flag instead.
					settingUpTheScreen = false;
				}
			}
			catch (Exception ex)
			{
				Logger.WriteToLog("Error loading GPConfigControl2", ex);
				settingUpTheScreen = false;
			}
		}

		private void GPConfigurationControl2_Load(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Returns the selected factor's index, or 0 when nothing is selected (-1).
		/// </summary>
		private int LimitingFactorIndex()
		{
			if (cbLimitingFactor.SelectedIndex < 0)
			{
				return 0;
			}
			return cbLimitingFactor.SelectedIndex;
		}

		private void cbLimitingFactor_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (cbLimitingFactor.SelectedItem != null)
				{
					LimitingFactor clickedItem = (LimitingFactor)cbLimitingFactor.SelectedItem;
					// Only Name and ColumnName are copied into the existing
					// settings.LimitingFactor; its LimitingValues are left as they are.
					this.currentLimitingValues = clickedItem.LimitingValues;
					this.settings.LimitingFactor.Name = clickedItem.Name;
					this.settings.LimitingFactor.ColumnName = clickedItem.ColumnName;
					if (!this.settingUpTheScreen)
					{
						// Needs a selected company; a null key makes the dictionary throw, and
						// that is caught and logged below.
						for (int i = 0; i < this.settings.LimitingFactors[(TheirCompany)cbTheirCompanies.SelectedItem].Count; i++)
						{
							if (this.settings.LimitingFactors[(TheirCompany)cbTheirCompanies.SelectedItem][i].ColumnName == clickedItem.ColumnName)
							{
								this.currentLFIndex = i;
								break;
							}
						}
					}
					// Refills the checked list for the new factor and the current company.
					cbTheirCompanies_SelectedIndexChanged(sender, e);
				}
			}
			catch (Exception ex)
			{
				Logger.WriteToLog("Error changing limiting factors", ex);
			}
		}

		private void cbTheirCompanies_SelectedIndexChanged(object sender, EventArgs e)
		{
			TheirCompany clickedCompany = (TheirCompany)cbTheirCompanies.SelectedItem;
			if (clickedCompany != null)
			{
				clbLimitingValues.Items.Clear();
				// A company with no candidates for this factor leaves the list empty.
				if (this.currentLimitingValues.ContainsKey(clickedCompany))
				{
					foreach (String value in this.currentLimitingValues[clickedCompany])
					{
						if (value == "[Blank]")
						{
							// "[Blank]" is checked when the stored list holds either "" (as the
							// check handler saves it) or the literal "[Blank]".
							clbLimitingValues.Items.Add(value,
								this.settings.LimitingFactors[clickedCompany][LimitingFactorIndex()].LimitingValues[clickedCompany].Contains("") ||
								this.settings.LimitingFactors[clickedCompany][LimitingFactorIndex()].LimitingValues[clickedCompany].Contains("[Blank]"));
						}
						else
						{
							clbLimitingValues.Items.Add(value,
								this.settings.LimitingFactors[clickedCompany][LimitingFactorIndex()].LimitingValues[clickedCompany].Contains(value));
						}
					}
				}
				// Writes back only the items just checked, so stored values that are no longer
				// candidates drop out. "[Blank]" is stored literally here, which the check test
				// above also accepts.
				this.settings.LimitingFactors[clickedCompany][LimitingFactorIndex()].LimitingValues[clickedCompany] = this.clbLimitingValues.CheckedItems.OfType<String>().ToList();
				this.settings.LastLimitingFactorCompanyEdited = clickedCompany;
			}
		}

		/// <summary>
		/// Example: checked {"SALES", "[Blank]"} is stored as {"SALES", ""}. This needs a selected
		/// company for the dictionary lookups.
		/// </summary>
		private void clbLimitingValues_SelectedIndexChanged(object sender, EventArgs e)
		{
			TheirCompany clickedCompany = (TheirCompany)cbTheirCompanies.SelectedItem;
			List<String> checkedItems = this.clbLimitingValues.CheckedItems.OfType<String>().ToList();
			if (checkedItems.Contains("[Blank]"))
			{
				checkedItems.Remove("[Blank]");
				checkedItems.Add("");
			}
			this.settings.LimitingFactors[clickedCompany][LimitingFactorIndex()].LimitingValues[clickedCompany] = checkedItems;
		}

		private void chkIncludeInactive_CheckedChanged(object sender, EventArgs e)
		{

		}

		private void comboBoxStubTypes_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Outside setup, it only warns when no company is selected; otherwise it does nothing.
			if (!this.settingUpTheScreen)
			{
				TheirCompany clickedCompany = (TheirCompany)cbTheirCompanies.SelectedItem;
				if (clickedCompany == null)
				{
					MessageBox.Show("Please select the company that you wish to alter.", "No Company Selected", MessageBoxButtons.OK,
						MessageBoxIcon.Information);
					return;
				}
			}
		}

		/// <summary>
		/// Empties both pay run checksum tables through the given connection string. Both
		/// statements share one command, so if the first fails the second is skipped, and the error
		/// is logged, not thrown.
		/// </summary>
		public void RefreshChecksumsWhenChangingUploadStubType(string connectionstring)
		{
			try
			{
				using (SqlConnection con = new SqlConnection(connectionstring))
				{
					con.Open();
					Logger.WriteToLog("Truncating checksums because the client wants to upload a new stub type...");

					SqlCommand com = new SqlCommand("TRUNCATE TABLE EmployeeDesk_PayRunChecksums", con);
					com.CommandTimeout = 3600000;
					com.CommandType = CommandType.Text;
					com.ExecuteNonQuery();
					com.CommandText = "TRUNCATE TABLE EmployeeDesk_PayRunTransactionChecksums";
					com.ExecuteNonQuery();
					con.Close();
				}
				Logger.WriteToLog("Successfully truncated pay run checksums");
			}
			catch (Exception ex)
			{
				Logger.WriteToLog("Error Truncating Payrun Checksum tables", ex);
			}

		}

		private void btnFullInstall_Click(object sender, EventArgs e)
		{
			Logger.WriteToLog("Truncate Support button has been selected");
			// At least one syncing company is required. The truncate screen gets every syncing
			// company but the connection string of the first.
			if (settings.CurrentlySyncingGPIDs.Count == 0)
			{
				System.Windows.Forms.MessageBox.Show("Please select a company to sync.", "No Company Selected");
			}
			else
			{
				try
				{
					TruncateScreen truncateScreen = new TruncateScreen(settings.CurrentlySyncingGPIDs, settings.CompanyConnectionString(settings.CurrentlySyncingGPIDs[0].TheirCompanyID), settings.Server);
					truncateScreen.Show();
				}
				catch(Exception ex)
				{
					Logger.WriteToLog("Error Opening Trucate Screen", ex);
				}
			}
		}

		private void btnRefreshChecksums_Click(object sender, EventArgs e)
		{
			Logger.WriteToLog("Refresh Checksums button has been selected");
			try
			{

			// With no company selected this is null, and the property access below throws; the
			// catch logs it.
			TheirCompany selectedCompany = (TheirCompany)cbTheirCompanies.SelectedItem;


			SqlRunner sqlRunner = new SqlRunner(settings.Server, selectedCompany.TheirCompanyID, settings.Username, settings.Password, 
				settings.CompanyConnectionString(selectedCompany.TheirCompanyID));
            sqlRunner.Show();
            

			}
			catch (Exception ex)
			{
				Logger.WriteToLog("Error Running Sql Runner", ex);
			}
		}



		private void cbSyncOptions_CheckedChanged(object sender, EventArgs e)
		{

		}

		private void llResetReplaceW2Option_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{

		}

		private void checkBox1_CheckedChanged(object sender, EventArgs e)
		{
			
		}

    private void cbSpecialMapping_CheckedChanged_1(object sender, EventArgs e)
    {
         // Stores the checkbox state in the settings on every toggle.
         settings._showSpecialMapping = cbSpecialMapping.Checked;
    }

	}
}
