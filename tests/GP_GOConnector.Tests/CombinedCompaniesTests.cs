/*
 * Tests of the combined companies screen, where ticked grid rows are grouped into one syncing
 * company under a single main company. Create sets both tick columns of every row from the given
 * names, so any name left out is cleared, and then clicks Create. It returns the list Ui.Answering
 * collects, which the tests compare with message texts. Tree flattens the syncing tree into one
 * string per group. The tests check the refusals, the grid dropping rows once they are used, and
 * the deletion of a whole group.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace GP_GOConnector.Tests
{
    public class CombinedCompaniesTests : IClassFixture<SqlServerFixture>
    {
        private readonly SqlServerFixture db;

        public CombinedCompaniesTests(SqlServerFixture db)
        {
            this.db = db;
        }

        /// <summary>Ticks the grid's Include and Main boxes of the named companies, then clicks Create.</summary>
        private static List<string> Create(GPCombinedCompaniesConfiguration1 screen, string[] include, params string[] main)
        {
            DataGridView grid = Ui.Get<DataGridView>(screen, "dgvCombinedCompanies");
            foreach (DataGridViewRow row in grid.Rows)
            {
                string name = (string)row.Cells["CompanyName"].Value;
                // Every row is written on each call, so ticks left from an earlier Create never
                // carry over.
                row.Cells["Include"].Value = include.Contains(name);
                row.Cells["IsMainCompany"].Value = main.Contains(name);
            }
            // An empty list returned here is taken as success with no message shown.
            return Ui.Answering(() => Ui.Raise(screen, "btnCreateCompany_Click"));
        }

        private static List<string> Tree(GPCombinedCompaniesConfiguration1 screen)
        {
            // Each top node becomes its text followed by its children's texts joined by "/"; a
            // main company A with child B gives "A/B", and a lone company gives just its name.
            return Ui.Get<TreeView>(screen, "tvSyncingCompanies").Nodes.Cast<TreeNode>()
                .Select(n => string.Join("/", new[] { n.Text }.Concat(n.Nodes.Cast<TreeNode>().Select(c => c.Text)))).ToList();
        }

        [Fact]
        public void ASingleCompanyIsCreatedAndCompaniesSharingEmployeeIdsAreLeftOut()
        {
            GPConnectorSettings settings = db.Settings();
            GPCombinedCompaniesConfiguration1 screen = Ui.Show(new GPCombinedCompaniesConfiguration1(settings));

            Assert.Empty(Create(screen, new[] { "South Services LLC" }));
            Assert.Equal(new[] { "South Services LLC" }, Tree(screen));
            GPCombinedCompany south = (GPCombinedCompany)settings.CurrentlySyncingGPIDs.Single();
            // A lone included company with no Main tick becomes the main company itself.
            Assert.True(south.IsMainCompany);
            Assert.Equal("SOUTH", south.Database);
            // The grid drops the used company, going from three rows to two.
            Assert.Equal(2, Ui.Get<DataGridView>(screen, "dgvCombinedCompanies").Rows.Count);

            List<string> shown = Create(screen, new[] { "North Supply Co.", "Fabrikam, Inc." }, "Fabrikam, Inc.");
            // NORTH and TWO share employee ID SHARED0001, so the group is refused and the message
            // names the duplicate.
            Assert.Contains("Duplicate Employee IDs | ", shown.Single());
            Assert.Contains("SHARED0001", shown.Single());
            Assert.Equal(new[] { "South Services LLC" }, Tree(screen));
            // After the refusal the tree and the sync list still hold only the earlier SOUTH
            // company.
            Assert.Equal(new[] { "SOUTH" }, settings.CurrentlySyncingGPIDs.Select(GPConnector.GetDatabase));
        }

        [Fact]
        public void IncludeAndMainMistakesAreRefusedWithTheirMessages()
        {
            GPConnectorSettings settings = db.Settings();
            GPCombinedCompaniesConfiguration1 screen = Ui.Show(new GPCombinedCompaniesConfiguration1(settings));

            // The three refusals are checked in turn: nothing included, two included with no main,
            // and two mains.
            Assert.StartsWith("Include At Least One Company", Create(screen, new string[0]).Single());
            Assert.StartsWith("Select Main Company", Create(screen, new[] { "North Supply Co.", "South Services LLC" }).Single());
            Assert.StartsWith("Too Many Main Companies", Create(screen, new[] { "North Supply Co.", "South Services LLC" }, "North Supply Co.", "South Services LLC").Single());
            Assert.Empty(settings.CurrentlySyncingGPIDs);
            Assert.Empty(Tree(screen));
        }

        [Fact]
        public void DeletingAMainCompanyRemovesItsWholeGroup()
        {
            GPConnectorSettings settings = db.Settings();
            GPCombinedCompaniesConfiguration1 screen = Ui.Show(new GPCombinedCompaniesConfiguration1(settings));
            Assert.Empty(Create(screen, new[] { "Fabrikam, Inc.", "South Services LLC" }, "Fabrikam, Inc."));
            Assert.Equal(new[] { "Fabrikam, Inc./South Services LLC" }, Tree(screen));
            // Both databases of the group enter the sync list; they are sorted so the check does
            // not depend on insertion order.
            Assert.Equal(new[] { "SOUTH", "TWO" }, settings.CurrentlySyncingGPIDs.Select(GPConnector.GetDatabase).OrderBy(d => d));

            TreeView tree = Ui.Get<TreeView>(screen, "tvSyncingCompanies");
            tree.SelectedNode = tree.Nodes[0];
            Assert.True(Ui.Get<Button>(screen, "btnDeleteSyncingCompany").Enabled);
            // DialogResult.Yes answers the confirmation box, whose text comes back in shown.
            List<string> shown = Ui.Answering(() => Ui.Raise(screen, "btnDeleteSyncingCompany_Click"), DialogResult.Yes);

            Assert.StartsWith("Delete this?", shown.Single());
            Assert.Empty(settings.CurrentlySyncingGPIDs);
            Assert.Empty(Tree(screen));
            // Deleting the main node removes its child too, and all three companies return to the
            // grid.
            Assert.Equal(3, Ui.Get<DataGridView>(screen, "dgvCombinedCompanies").Rows.Count);
        }
    }
}
