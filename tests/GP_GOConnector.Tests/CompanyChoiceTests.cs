/*
 * Tests of two company pickers, which write ticks straight into settings.CurrentlySyncingGPIDs as
 * they change, so each assertion reads settings right after a Tick with no save step.
 * GPConfigurationControl lists every company ID and also sets AdvancedSettings from its yes/no
 * radio buttons. BinaryStreamConfiguration1 lists the facilities of one company at a time and
 * keeps the ticks of each company while the user moves between them.
 */
using System.Linq;
using System.Windows.Forms;
using IGOConnector;
using Xunit;

namespace GP_GOConnector.Tests
{
    public class CompanyChoiceTests : IClassFixture<SqlServerFixture>
    {
        private readonly SqlServerFixture db;

        public CompanyChoiceTests(SqlServerFixture db)
        {
            this.db = db;
        }

        [Fact]
        public void CompaniesAreListedWithTheSavedOnesTickedAndTicksRewriteTheSyncList()
        {
            GPConnectorSettings settings = db.Settings();
            settings.CurrentlySyncingGPIDs.Add(Sample.North);
            GPConfigurationControl screen = Ui.Show(new GPConfigurationControl(settings));
            CheckedListBox list = Ui.Get<CheckedListBox>(screen, "clbTheirIDs");

            Assert.Equal(new[] { "NORTH", "SOUTH", "TWO" }, Ui.Items(list));
            // The company saved before opening comes up ticked.
            Assert.Equal(new[] { "NORTH" }, Ui.Checked(list));
            Ui.Tick(list, "TWO", true);
            // Ticking adds an entry after the ones already there; unticking, two lines on, removes
            // it.
            Assert.Equal(new[] { "NORTH", "TWO" }, settings.CurrentlySyncingGPIDs.Select(c => c.TheirCompanyID));
            Ui.Tick(list, "NORTH", false);
            Assert.Equal(new[] { "TWO" }, settings.CurrentlySyncingGPIDs.Select(c => c.TheirCompanyID));
            // The entry also carries the company name read from the database, not only its ID.
            Assert.Equal("Fabrikam, Inc.", settings.CurrentlySyncingGPIDs[0].TheirCompanyName);

            Ui.Get<RadioButton>(screen, "rbYes").Checked = true;
            Assert.True(settings.AdvancedSettings);
            Ui.Get<RadioButton>(screen, "rbNo").Checked = true;
            Assert.False(settings.AdvancedSettings);
        }

        [Fact]
        public void BinaryStreamListsEachFacilityOfTheChosenCompanyOnceAndKeepsTicksAcrossCompanies()
        {
            GPConnectorSettings settings = db.Settings();
            settings.CurrentlySyncingGPIDs.Add(Sample.Two);
            BinaryStreamConfiguration1 screen = Ui.Show(new BinaryStreamConfiguration1(settings));
            ComboBox companies = Ui.Get<ComboBox>(screen, "cmbDatabases");
            CheckedListBox facilities = Ui.Get<CheckedListBox>(screen, "clbBSCompanies");

            // SOUTH has no B3980108; plain companies saved before are dropped.
            Assert.Empty(settings.CurrentlySyncingGPIDs);
            // Each combo item is the company name followed by its database in parentheses.
            Assert.Equal(new[] { "North Supply Co.(NORTH)", "Fabrikam, Inc.(TWO)" }, companies.Items.Cast<object>().Select(o => o.ToString()));
            // F100 exists in both NORTH and TWO, so facility codes alone do not identify an entry.
            Assert.Equal(new[] { "F100", "N300" }, Ui.Items(facilities));
            Ui.Tick(facilities, "F100", true);

            companies.SelectedIndex = 1;
            Assert.Equal(new[] { "F100", "F200" }, Ui.Items(facilities));
            // TWO's list shows none ticked even though F100 is ticked under NORTH, because ticks
            // are kept per company.
            Assert.Empty(Ui.Checked(facilities));
            Ui.Tick(facilities, "F200", true);

            companies.SelectedIndex = 0;
            Assert.Equal(new[] { "F100", "N300" }, Ui.Items(facilities));
            Assert.Equal(new[] { "F100" }, Ui.Checked(facilities));
            // Entries are compared as ID plus database, sorted, so the same code in two databases
            // would stay apart.
            Assert.Equal(new[] { "F100@NORTH", "F200@TWO" }, settings.CurrentlySyncingGPIDs
                .Select(c => c.TheirCompanyID + "@" + GPConnector.GetDatabase(c)).OrderBy(s => s));
            GPBinaryStreamFacility facility = (GPBinaryStreamFacility)settings.CurrentlySyncingGPIDs.First(c => GPConnector.GetDatabase(c) == "NORTH");
            Assert.Equal("Duluth Plant", facility.TheirCompanyName);
            // A facility entry keeps its name and city as well as its code.
            Assert.Equal("Duluth", facility.City);

            // The next run ticks a facility of one company only; the other's saved tick stays.
            facilities = Ui.Get<CheckedListBox>(Ui.Show(new BinaryStreamConfiguration1(settings)), "clbBSCompanies");
            Ui.Tick(facilities, "N300", true);
            // The earlier F200 of TWO is still present beside the two NORTH facilities.
            Assert.Equal(new[] { "F100@NORTH", "F200@TWO", "N300@NORTH" }, settings.CurrentlySyncingGPIDs
                .Select(c => c.TheirCompanyID + "@" + GPConnector.GetDatabase(c)).OrderBy(s => s));
        }
    }
}
