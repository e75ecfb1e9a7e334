/*
 * Tests of the multi-company screen GPMultiCompanyConfiguration2, which splits one company into
 * inner companies by department or location. The inner companies are stored in GO_InnerCompanies
 * and GO_InnerCompanyValues inside that company's own database. The helpers follow the screen's
 * order: Open lists the company and shows the screen, Split selects its node and clicks GO!,
 * Choose ticks values and clicks Create Company, and Save fills boxes and clicks Save. A Finish
 * click then ends the round. The helpers are internal so AdvancedTests can reuse them, and each
 * returns the list Ui.Answering collects; an empty list means no message was expected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using IGOConnector;
using Xunit;

namespace GP_GOConnector.Tests
{
    public class MultiCompanyTests : IClassFixture<SqlServerFixture>
    {
        private readonly SqlServerFixture db;

        public MultiCompanyTests(SqlServerFixture db)
        {
            this.db = db;
        }

        internal static GPMultiCompanyConfiguration2 Open(GPConnectorSettings settings, TheirCompany company)
        {
            // The company is wrapped and added to the multi-company list before the screen is
            // built, so the screen opens with that company in its tree.
            settings.CurrentlySyncingMultiCompanyCompanies.Add(new GPMultiCompany(company));
            return Ui.Show(new GPMultiCompanyConfiguration2(settings));
        }

        private static TreeView Tree(GPMultiCompanyConfiguration2 screen)
        {
            return Ui.Get<TreeView>(screen, "tvSyncingCompanies");
        }

        /// <summary>Selects the company's node, picks the separator (1 department, 2 location) and clicks GO!.</summary>
        internal static List<string> Split(GPMultiCompanyConfiguration2 screen, string company, int separator)
        {
            // Single throws unless exactly one top node has the given text.
            Tree(screen).SelectedNode = Tree(screen).Nodes.Cast<TreeNode>().Single(n => n.Text == company);
            Ui.Get<ComboBox>(screen, "cbSeperatorOptions").SelectedIndex = separator;
            return Ui.Answering(() => Ui.Raise(screen, "btnSeperateCompany_Click_1"));
        }

        /// <summary>Ticks the values and clicks Create Company.</summary>
        internal static List<string> Choose(GPMultiCompanyConfiguration2 screen, params string[] codes)
        {
            CheckedListBox values = Ui.Get<CheckedListBox>(screen, "cklbSeperatorValues");
            for (int i = 0; i < values.Items.Count; i++)
            {
                // Every item is set, so values not named are unticked; items are Seperater objects
                // matched by their Code, not by their shown text.
                values.SetItemChecked(i, codes.Contains(((Seperater)values.Items[i]).Code));
            }
            return Ui.Answering(() => Ui.Raise(screen, "btnCreateCompany_Click_2"));
        }

        /// <summary>Fills the company information boxes that are given and clicks Save.</summary>
        internal static List<string> Save(GPMultiCompanyConfiguration2 screen, params string[] boxAndText)
        {
            // The arguments come in pairs of box name and text, for example "tbEIN" then its
            // number.
            for (int i = 0; i < boxAndText.Length; i += 2)
            {
                Ui.Get<TextBox>(screen, boxAndText[i]).Text = boxAndText[i + 1];
            }
            return Ui.Answering(() => Ui.Raise(screen, "btnSave_Click_2"));
        }

        /// <summary>
        /// The full set of company information boxes in Save's name and text pairs, for tests that
        /// need every box filled.
        /// </summary>
        private static readonly string[] Info = { "tbName", "Fabrikam Sales", "tbEIN", "36-0000001", "tbEmail", "sales@fabrikam.example",
            "tbPhone", "3125550199", "tbAddress", "1 Sales Way", "tbCity", "Chicago", "tbState", "IL", "tbZip", "60601" };

        [Fact]
        public void ACompanySplitByDepartmentIsSavedAndLoadedAgain()
        {
            Assert.Equal(0, Convert.ToInt32(db.Scalar("TWO", "select count(*) from INFORMATION_SCHEMA.TABLES where TABLE_NAME like 'GO_InnerCompan%'")));
            GPConnectorSettings settings = db.Settings();
            GPMultiCompanyConfiguration2 screen = Open(settings, Sample.Two);
            // Opening the screen creates the two inner company tables in TWO, where none existed
            // before.
            Assert.Equal(2, Convert.ToInt32(db.Scalar("TWO", "select count(*) from INFORMATION_SCHEMA.TABLES where TABLE_NAME like 'GO_InnerCompan%'")));

            Assert.Empty(Split(screen, "TWO", 1));
            // Department values are listed as code, then " - ", then description.
            Assert.Equal(new[] { "ADMIN - Administration", "SALES - Sales", "WHSE - Warehouse" }, Ui.Items(Ui.Get<CheckedListBox>(screen, "cklbSeperatorValues")));
            Assert.Empty(Choose(screen, "ADMIN", "SALES"));
            Assert.Empty(Save(screen, Info));
            Ui.Raise(screen, "btnFinish_Click_3");

            // The first inner company of TWO gets ID TWO_1 and is stored as active, with its
            // catalog and the word Department as separator.
            Assert.Equal("Fabrikam Sales", db.Scalar("TWO", "select CompanyName from GO_InnerCompanies where InnerCompanyID = 'TWO_1' and Active = 1 and Catalog = 'TWO' and Seperator = 'Department'"));
            // Each ticked value is stored as its own row; the ordered subquery makes the joined
            // result "ADMIN,SALES".
            Assert.Equal("ADMIN,SALES", db.Scalar("TWO", "select group_concat(InnerCompanyValue) from (select InnerCompanyValue from GO_InnerCompanyValues where InnerCompanyID = 'TWO_1' order by 1)"));
            // After Finish the sync list holds the inner company's ID in place of TWO.
            Assert.Equal(new[] { "TWO_1" }, settings.CurrentlySyncingGPIDs.Select(c => c.TheirCompanyID));

            GPMultiCompanyConfiguration2 again = Open(db.Settings(), Sample.Two);
            TreeNode inner = Tree(again).Nodes[0].Nodes.Cast<TreeNode>().Single();
            Assert.Equal("Fabrikam Sales", inner.Text);
            // On reload the inner company becomes a child node whose tooltip lists its values
            // quoted and comma-separated, with the full record in Tag.
            Assert.Equal("'ADMIN', 'SALES'", inner.ToolTipText);
            Assert.Equal("60601", ((GPInnerCompany)inner.Tag).InnerCompanyZip);
        }

        [Fact]
        public void ABlankNameAValueUsedTwiceAndASecondSeparatorAreRefused()
        {
            GPMultiCompanyConfiguration2 screen = Open(db.Settings(), Sample.South);
            Split(screen, "SOUTH", 1);
            Choose(screen, "ADMIN");
            Assert.Empty(Save(screen, Info));
            // After one inner company holding ADMIN is saved, a second one is started on the same
            // split.
            Ui.Raise(screen, "btnCreateAnotherCompany_Click_3");

            // A name of one space counts as blank; messages come back as title, " | ", then text.
            Assert.Equal(new[] { "No Company Name | Please enter a company name." }, Save(screen, Info.Concat(new[] { "tbName", " " }).ToArray()));
            Ui.Raise(screen, "btnCancelInfo_Click_2");
            // ADMIN already belongs to the first inner company, so a second company cannot take
            // it.
            Assert.StartsWith("Cannot add value | This department (ADMIN - Administration) cannot be added", Choose(screen, "ADMIN", "WHSE").Single());
            Ui.Raise(screen, "btnCancel_Click_2");

            // SOUTH is already split by department, so a split by location is refused.
            Assert.StartsWith("Invalid Selection | You are trying to create an child company using location", Split(screen, "SOUTH", 2).Single());
            // Only the first inner company reached the database.
            Assert.Equal(1, db.Count("SOUTH", "GO_InnerCompanies"));
        }

        [Fact]
        public void LocationsFillTheCompanyInfoAndInnerCompaniesCanBeEditedAndDeleted()
        {
            GPConnectorSettings settings = db.Settings();
            GPMultiCompanyConfiguration2 screen = Open(settings, Sample.North);
            Split(screen, "NORTH", 2);
            Choose(screen, "DULUTH");
            // Choosing a location fills the name and zip boxes from that location's record, so
            // Save only needs the EIN and email.
            Assert.Equal("Duluth Yard", Ui.Get<TextBox>(screen, "tbName").Text);
            Assert.Equal("55802", Ui.Get<TextBox>(screen, "tbZip").Text);
            Assert.Empty(Save(screen, "tbEIN", "41-0000001", "tbEmail", "duluth@northsupply.example"));
            Ui.Raise(screen, "btnCreateAnotherCompany_Click_3");
            Choose(screen, "FARGO");
            Assert.Empty(Save(screen, "tbEIN", "41-0000002", "tbEmail", "fargo@northsupply.example"));
            Ui.Raise(screen, "btnFinish_Click_3");
            // Both inner companies appear under NORTH in the order they were created.
            Assert.Equal(new[] { "Duluth Yard", "Fargo Depot" }, Tree(screen).Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));

            Tree(screen).SelectedNode = Tree(screen).Nodes[0].Nodes[0];
            Ui.Raise(screen, "btnEditInnerCompany_Click");
            // Edit loads the saved values back into the boxes.
            Assert.Equal("duluth@northsupply.example", Ui.Get<TextBox>(screen, "tbEmail").Text);
            Assert.Empty(Save(screen, "tbName", "Duluth Harbor Yard"));
            // The inner company's ID is taken from the node's Tag to look up its row.
            string duluthId = ((GPInnerCompany)Tree(screen).Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Duluth Harbor Yard").Tag).TheirCompanyID;
            Assert.Equal("Duluth Harbor Yard", db.Scalar("NORTH", "select CompanyName from GO_InnerCompanies where InnerCompanyID = '" + duluthId + "'"));

            Tree(screen).SelectedNode = Tree(screen).Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Fargo Depot");
            Assert.StartsWith("Delete this?", Ui.Answering(() => Ui.Raise(screen, "btnDeleteInnerCompany_Click_1"), DialogResult.Yes).Single());
            // Deleting sets Active to 0 instead of removing the row; the value is read as a long
            // so the check does not depend on the column's numeric type.
            Assert.Equal(0L, Convert.ToInt64(db.Scalar("NORTH", "select Active from GO_InnerCompanies where CompanyName = 'Fargo Depot'")));
            // A screen opened again lists only the active inner company.
            Assert.Equal(new[] { "Duluth Harbor Yard" }, Tree(Open(db.Settings(), Sample.North)).Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
        }
    }
}
