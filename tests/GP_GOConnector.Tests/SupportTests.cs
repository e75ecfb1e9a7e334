/*
 * UI tests that show the tax-mapping, truncation and SQL-support screens on real forms against the
 * class's shared test server. They drive each screen through its private fields and handlers via
 * the Ui helper, then check both what the screen shows and the rows in the company databases.
 * Every test builds fresh settings from the fixture and adds the companies it needs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using IGOConnector;
using Syvetix.GSUtils;
using Xunit;

namespace GP_GOConnector.Tests
{
    public class SupportTests : IClassFixture<SqlServerFixture>
    {
        private readonly SqlServerFixture db;

        public SupportTests(SqlServerFixture db)
        {
            this.db = db;
        }

        /// <summary>
        /// Flattens each grid row into its cell values joined by '|', so a mapping row reads like
        /// CHIHT|description|Remove.
        /// </summary>
        private static List<string> Rows(DataGridView grid)
        {
            return grid.Rows.Cast<DataGridViewRow>().Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))).ToList();
        }

        [Fact]
        public void ASpecialCodeMappedToAGpCodeIsWrittenShownReplacedAndRemoved()
        {
            GPConnectorSettings settings = db.Settings();
            settings.CurrentlySyncingGPIDs.Add(Sample.Two);
            GPSpecialTaxMappingControl screen = Ui.Show(new GPSpecialTaxMappingControl(settings));
            ComboBox codes = Ui.Get<ComboBox>(screen, "comboBox1");
            ComboBox gpCodes = Ui.Get<ComboBox>(screen, "comboBox3");
            DataGridView grid = Ui.Get<DataGridView>(screen, "mappingsDataGridView");

            // With a single syncing company the company picker panel stays hidden. The
            // special-code list holds three entries and the GP code list two, each shown as code -
            // description.
            Assert.Equal(3, codes.Items.Count);
            Assert.False(Ui.Get<Panel>(screen, "comboBoxPanel").Visible);
            Assert.Equal(new[] { "CHIHT - Chicago Head Tax", "DENOPT - Denver Occupational Tax" }, gpCodes.Items.Cast<string>());
            // Choosing a special code and then a GP code is what writes the mapping. Index 1 is
            // stored as NJFLI with LocalMapping CHIHT, Type 5 and the company ID.
            codes.SelectedIndex = 1;
            gpCodes.SelectedIndex = 0;
            Assert.Equal("NJFLI|CHIHT|5|TWO", db.Scalar("TWO", "select SpecialTaxCode || '|' || LocalMapping || '|' || Type || '|' || CompanyID from GO_TAXCODEMAPPING"));
            Assert.Equal(new[] { "CHIHT|NJ Family Leave Insurance|Remove" }, Rows(grid));

            // Picking another GP code replaces the existing mapping instead of adding one, so the
            // table still holds one row.
            gpCodes.SelectedIndex = 1;
            Assert.Equal(1, db.Count("TWO", "GO_TAXCODEMAPPING"));
            Assert.Equal(new[] { "DENOPT|NJ Family Leave Insurance|Remove" }, Rows(grid));

            // Column 2 of row 0 is the Remove cell, and clicking it deletes the mapping from both
            // the database and the grid.
            Ui.Raise(screen, "mappingsDataGridView_CellContentClick", grid, new DataGridViewCellEventArgs(2, 0));
            Assert.Equal(0, db.Count("TWO", "GO_TAXCODEMAPPING"));
            Assert.Empty(Rows(grid));

            // Choosing the first GP code again gives the grid a row to select. The remove button
            // must then leave no mapping behind.
            gpCodes.SelectedIndex = 0;
            grid.Rows[0].Selected = true;
            Ui.Raise(screen, "removeButton_Click");
            Assert.Equal(0, db.Count("TWO", "GO_TAXCODEMAPPING"));
        }

        [Fact]
        public void SeveralCompaniesGetACompanyPickerAndMapIntoTheChosenCompany()
        {
            GPConnectorSettings settings = db.Settings();
            // A hyphen in a name as well as between name and ID in the picker.
            settings.CurrentlySyncingGPIDs.Add(new TheirCompany("SOUTH", "South-Services LLC", "", ""));
            // Two syncing companies make the picker visible, and its entries read name-ID in the
            // order the companies were added.
            settings.CurrentlySyncingGPIDs.Add(new TheirCompany("NORTH", "North-Supply Co.", "", ""));
            GPSpecialTaxMappingControl screen = Ui.Show(new GPSpecialTaxMappingControl(settings));
            ComboBox companies = Ui.Get<ComboBox>(screen, "comboBox4");

            Assert.True(Ui.Get<Panel>(screen, "comboBoxPanel").Visible);
            Assert.Equal(new[] { "South-Services LLC-SOUTH", "North-Supply Co.-NORTH" }, companies.Items.Cast<string>());
            // Index 1 picks the second company, so the Type 3 mapping lands in NORTH's database
            // and carries NORTH as its company ID.
            companies.SelectedIndex = 1;
            Ui.Get<ComboBox>(screen, "comboBox2").SelectedIndex = 2;
            Ui.Get<ComboBox>(screen, "comboBox3").SelectedIndex = 0;
            Assert.Equal("HSA|3|NORTH", db.Scalar("NORTH", "select LocalMapping || '|' || Type || '|' || CompanyID from GO_TAXCODEMAPPING"));
        }

        [Fact]
        public void TruncateEmptiesOnlyTheTickedChecksumTables()
        {
            GPConnectorSettings settings = db.Settings();
            settings.CurrentlySyncingGPIDs.Add(Sample.North);
            GPConfigurationControl2 advanced = AdvancedTests.Open(settings);
            // The company without a database is added only after the advanced screen opens, before
            // the truncate screen appears.
            settings.CurrentlySyncingGPIDs.Add(new TheirCompany("GONE", "A company whose database is gone", "", ""));
            Ui.Raise(advanced, "btnFullInstall_Click");
            Application.DoEvents();
            TruncateScreen screen = (TruncateScreen)Ui.OpenForm(f => f is TruncateScreen);
            CheckedListBox tables = Ui.Get<CheckedListBox>(screen, "clbChecksumTables");
            Label message = Ui.Get<Label>(screen, "labMessage");

            Assert.Equal(db.Server, Ui.Get<Label>(screen, "labServer").Text);
            Assert.Equal(new[] { "GOEmployeeCheckSums", "GOPayCodeCheckSums" }, Ui.Items(tables));
            ComboBox databases = Ui.Get<ComboBox>(screen, "cbDatabases");
            // Setting an item that is not in the list leaves the selection on NORTH, which shows
            // GONE was never offered.
            databases.SelectedItem = "GONE";
            Assert.Equal("NORTH", databases.SelectedItem);
            // With nothing ticked, truncating only shows a message and both checksum rows stay.
            Ui.Raise(screen, "btnTruncate_Click");
            Assert.Equal("Please select a table to truncate", message.Text);
            Assert.Equal(2, db.Count("NORTH", "GOEmployeeCheckSums"));

            // Check-all toggles: the first press ticks both tables and the second clears them.
            Ui.Raise(screen, "btnCheckAll_Click");
            Assert.Equal(2, Ui.Checked(tables).Count);
            Ui.Raise(screen, "btnCheckAll_Click");
            Assert.Empty(Ui.Checked(tables));

            // Ticking just the first table empties only it. The other checksum table and the
            // pay-run checksum table keep their two rows each.
            tables.SetItemChecked(0, true);
            Ui.Raise(screen, "btnTruncate_Click");
            Assert.Equal("Truncation Complete", message.Text);
            Assert.Equal(0, db.Count("NORTH", "GOEmployeeCheckSums"));
            Assert.Equal(2, db.Count("NORTH", "GOPayCodeCheckSums"));
            Assert.Equal(2, db.Count("NORTH", "EmployeeDesk_PayRunChecksums"));
            screen.Close();
        }

        [Fact]
        public void SqlSupportOpensOnTheDynamicsDatabaseAndRunsTheTypedSql()
        {
            // The link opens a separate SqlRunner form on the DYNAMICS database. The form is found
            // among open forms after pumping messages.
            GPCombinedCompaniesConfiguration1 combined = Ui.Show(new GPCombinedCompaniesConfiguration1(db.Settings()));
            Ui.Raise(combined, "llSqlSupport_LinkClicked");
            Application.DoEvents();
            SqlRunner runner = (SqlRunner)Ui.OpenForm(f => f is SqlRunner);

            Assert.Contains(db.Server, runner.Text);
            Assert.Contains("DYNAMICS", runner.Text);
            // The typed query runs through the Run button, and its one result row lands in the
            // results grid.
            runner.Controls.Find("txtSql", true)[0].Text = "select CMPNYNAM from SY01500 where CMPANYID = 2";
            ((Button)runner.Controls.Find("btnRun", true)[0]).PerformClick();
            Assert.Equal(new[] { "North Supply Co." }, Rows((DataGridView)runner.Controls.Find("dgvResults", true)[0]));
            runner.Close();
        }
    }
}
