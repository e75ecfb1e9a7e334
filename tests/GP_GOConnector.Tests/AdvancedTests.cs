/*
 * xUnit tests of the advanced settings screen GPConfigurationControl2, run against the databases
 * that SqlServerFixture provides and shares across the class through IClassFixture. Each test
 * takes fresh settings from the fixture, opens the screen the way Open does, and drives its
 * controls by name through the Ui helpers. It then checks both the settings object and row counts
 * in the company databases. One test first saves an inner company through the multi-company
 * helpers, so the limiting values and the truncate window's database choice come from that setup.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace GP_GOConnector.Tests
{
    public class AdvancedTests : IClassFixture<SqlServerFixture>
    {
        private readonly SqlServerFixture db;

        public AdvancedTests(SqlServerFixture db)
        {
            this.db = db;
        }

        /// <summary>As the wizard makes the screen: set up, then shown.</summary>
        internal static GPConfigurationControl2 Open(GPConnectorSettings settings)
        {
            GPConfigurationControl2 screen = new GPConfigurationControl2(settings);
            // The setup call comes before Ui.Show, so the combo and list contents the tests read
            // are already in place when Open returns.
            screen.SetupConfigControl2();
            return Ui.Show(screen);
        }

        [Fact]
        public void LimitingValuesOfEachCompanyAreListedAndTheTicksSavedPerCompanyAndFactor()
        {
            GPConnectorSettings settings = db.Settings();
            // The order given here decides the company combo's order: TWO is shown first and NORTH
            // is at index 1.
            settings.CurrentlySyncingGPIDs = new List<IGOConnector.TheirCompany> { Sample.Two, Sample.North };
            GPConfigurationControl2 screen = Open(settings);
            ComboBox factors = Ui.Get<ComboBox>(screen, "cbLimitingFactor");
            ComboBox companies = Ui.Get<ComboBox>(screen, "cbTheirCompanies");
            CheckedListBox values = Ui.Get<CheckedListBox>(screen, "clbLimitingValues");

            Assert.Equal(new[] { "Employee Department", "Employee Class", "Employee Type", "Employee Location" }, factors.Items.Cast<object>().Select(o => o.ToString()));
            Assert.Equal("TWO", companies.Text);
            // "[Blank]" is always the last item after the real codes; ticking it is stored as an
            // empty string, as the next assertion shows.
            Assert.Equal(new[] { "ADMIN", "SALES", "WHSE", "[Blank]" }, Ui.Items(values));
            Ui.Tick(values, "SALES", true);
            Ui.Tick(values, "[Blank]", true);
            // LimitingFactors is keyed by company, then indexed by factor (0 is department, 3 is
            // location), and LimitingValues is keyed by company again.
            Assert.Equal(new[] { "SALES", "" }, settings.LimitingFactors[Sample.Two][0].LimitingValues[Sample.Two]);

            factors.SelectedIndex = 1;
            Assert.Equal(new[] { "HOURLY", "SALARY", "[Blank]" }, Ui.Items(values));
            factors.SelectedIndex = 2;
            // Only the count is checked for Employee Type, which gives six items for TWO including
            // "[Blank]".
            Assert.Equal(6, values.Items.Count);
            factors.SelectedIndex = 3;
            Assert.Equal(new[] { "CHICAGO", "DENVER", "[Blank]" }, Ui.Items(values));
            // Changing the company keeps the chosen factor, so the list now shows NORTH's
            // locations.
            companies.SelectedIndex = 1;
            Assert.Equal(new[] { "DULUTH", "FARGO", "[Blank]" }, Ui.Items(values));
            Ui.Tick(values, "FARGO", true);
            Assert.Equal(new[] { "FARGO" }, settings.LimitingFactors[Sample.North][3].LimitingValues[Sample.North]);
            // Ticks are kept per company and per factor, so NORTH's department list stays empty
            // after a location is ticked.
            Assert.Empty(settings.LimitingFactors[Sample.North][0].LimitingValues[Sample.North]);

            // A second screen on the same settings opens on the last company and factor used and
            // restores their ticks.
            GPConfigurationControl2 again = Open(settings);
            Assert.Equal("NORTH", Ui.Get<ComboBox>(again, "cbTheirCompanies").Text);
            Assert.Equal("Employee Location", Ui.Get<ComboBox>(again, "cbLimitingFactor").Text);
            Assert.Equal(new[] { "FARGO" }, Ui.Checked(Ui.Get<CheckedListBox>(again, "clbLimitingValues")));
            Ui.Get<ComboBox>(again, "cbLimitingFactor").SelectedIndex = 0;
            Ui.Get<ComboBox>(again, "cbTheirCompanies").SelectedIndex = 0;
            // Switching back brings TWO's department ticks back, with the stored empty string
            // shown again as "[Blank]".
            Assert.Equal(new[] { "SALES", "[Blank]" }, Ui.Checked(Ui.Get<CheckedListBox>(again, "clbLimitingValues")));
        }

        [Fact]
        public void AnInnerCompanyIsReadAndTruncatedInTheDatabaseItLivesIn()
        {
            GPConnectorSettings settings = db.Settings();
            GPMultiCompanyConfiguration2 multi = MultiCompanyTests.Open(settings, Sample.North);
            // Separator 2 splits NORTH by location; after Finish the inner company lives in
            // NORTH's own database.
            MultiCompanyTests.Split(multi, "NORTH", 2);
            MultiCompanyTests.Choose(multi, "DULUTH");
            MultiCompanyTests.Save(multi, "tbEIN", "41-0000001", "tbEmail", "duluth@northsupply.example");
            Ui.Raise(multi, "btnFinish_Click_3");
            GPConfigurationControl2 screen = Open(settings);
            Ui.Get<ComboBox>(screen, "cbLimitingFactor").SelectedIndex = 3;
            // The location list still offers every NORTH location, including the one given to the
            // inner company.
            Assert.Equal(new[] { "DULUTH", "FARGO", "[Blank]" }, Ui.Items(Ui.Get<CheckedListBox>(screen, "clbLimitingValues")));

            Ui.Raise(screen, "btnFullInstall_Click");
            // DoEvents lets pending window messages run so the truncate window that the click
            // opens is up before OpenForm searches for it.
            Application.DoEvents();
            TruncateScreen truncate = (TruncateScreen)Ui.OpenForm(f => f is TruncateScreen);
            CheckedListBox tables = Ui.Get<CheckedListBox>(truncate, "clbChecksumTables");
            // The truncate window starts on NORTH, the database that holds the inner company.
            Assert.Equal("NORTH", Ui.Get<ComboBox>(truncate, "cbDatabases").Text);
            // Only the first checksum table is ticked; the test expects this to empty
            // GOEmployeeCheckSums in NORTH.
            tables.SetItemChecked(0, true);
            Ui.Raise(truncate, "btnTruncate_Click");
            Assert.Equal(0, db.Count("NORTH", "GOEmployeeCheckSums"));
            truncate.Close();
        }

        [Fact]
        public void RefreshingChecksumsEmptiesBothPayRunChecksumTables()
        {
            GPConnectorSettings settings = db.Settings();
            // TWO starts with two pay run checksum rows, so the later zero shows that rows were
            // removed.
            Assert.Equal(2, db.Count("TWO", "EmployeeDesk_PayRunChecksums"));
            new GPConfigurationControl2(settings).RefreshChecksumsWhenChangingUploadStubType(settings.CompanyConnectionString("TWO"));
            Assert.Equal(0, db.Count("TWO", "EmployeeDesk_PayRunChecksums"));
            Assert.Equal(0, db.Count("TWO", "EmployeeDesk_PayRunTransactionChecksums"));
            // NORTH keeps its rows: only the database behind the given connection string is
            // emptied.
            Assert.Equal(2, db.Count("NORTH", "EmployeeDesk_PayRunChecksums"));
        }
    }
}
