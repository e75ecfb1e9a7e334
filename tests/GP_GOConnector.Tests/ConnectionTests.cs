/*
 * Tests of the connection screen GPConnectionControl and of saving settings. AttemptConnection
 * returns null when it connects, or a short message with the detail left in ConnectionError. The
 * Connected property reports the outcome. SettingsTests points XDG_CONFIG_HOME at a fresh
 * temporary folder so Load and Save work on a private store, and restores the variable and removes
 * the folder in finally.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace GP_GOConnector.Tests
{
    public class ConnectionTests : IClassFixture<SqlServerFixture>
    {
        private readonly SqlServerFixture db;

        public ConnectionTests(SqlServerFixture db)
        {
            this.db = db;
        }

        [Fact]
        public void EmptySettingsAreFilledFromTheGscLogAndTheRightLoginConnects()
        {
            GPConnectorSettings settings = new GPConnectorSettings();
            GPConnectionControl screen = Ui.Show(new GPConnectionControl(settings));

            // With empty settings the server and user boxes are filled from the GSC log, while the
            // password box stays empty.
            Assert.Equal(db.Server, Ui.Get<TextBox>(screen, "txtServerName").Text);
            Assert.Equal(SqlServerFixture.User, Ui.Get<TextBox>(screen, "txtUserName").Text);
            Assert.Equal("", Ui.Get<TextBox>(screen, "txtPassword").Text);
            Assert.True(Ui.Get<GroupBox>(screen, "gbMultiOptions").Visible);

            Ui.Get<TextBox>(screen, "txtPassword").Text = SqlServerFixture.Password;
            // Once the right password is typed the connection succeeds, and the password is copied
            // into settings.
            Assert.Null(screen.AttemptConnection());
            Assert.True(screen.Connected);
            Assert.Equal(SqlServerFixture.Password, settings.Password);
        }

        [Fact]
        public void AWrongLoginOrADatabaseThatIsNotGpDoesNotConnect()
        {
            GPConnectionControl screen = Ui.Show(new GPConnectionControl(db.Settings()));
            TextBox password = Ui.Get<TextBox>(screen, "txtPassword");

            password.Text = "wrong";
            Assert.Equal("Could not connect to Dynamics", screen.AttemptConnection());
            // The short message stays general, and the server's login failure text goes into
            // ConnectionError.
            Assert.Contains("Login failed", screen.ConnectionError);
            Assert.False(screen.Connected);

            password.Text = SqlServerFixture.Password;
            // A TW000020 table in DYNAMICS makes the screen reject the server as not Dynamics GP
            // even with the right login.
            db.Scalar("DYNAMICS", "CREATE TABLE TW000020 (X int)");
            try
            {
                Assert.Equal("Could not connect to Dynamics", screen.AttemptConnection());
                Assert.Equal("You are trying to connect to a database that is not Dynamics GP.", screen.ConnectionError);
                Assert.False(screen.Connected);
            }
            finally
            {
                // The table is dropped in finally so the other tests sharing the fixture see
                // DYNAMICS unchanged even if an assertion fails.
                db.Scalar("DYNAMICS", "DROP TABLE TW000020");
            }
        }

        [Fact]
        public void TickingOneMultiCompanyBoxClearsTheOthersAndSetsItsFlag()
        {
            GPConnectorSettings settings = db.Settings();
            GPConnectionControl screen = Ui.Show(new GPConnectionControl(settings));
            CheckBox combined = Ui.Get<CheckBox>(screen, "cbCombinedCompanies");
            CheckBox multi = Ui.Get<CheckBox>(screen, "cbMultiCompany");
            CheckBox binary = Ui.Get<CheckBox>(screen, "cbBinaryStream");

            // The three boxes act like radio buttons: ticking one sets its own flag and clears the
            // other boxes and their flags.
            multi.Checked = true;
            Assert.True(settings.IsMultiCompanyOneToMany);
            binary.Checked = true;
            Assert.False(multi.Checked);
            Assert.True(settings.IsBinaryStream);
            Assert.False(settings.IsMultiCompanyOneToMany);
            combined.Checked = true;
            Assert.False(binary.Checked);
            Assert.True(settings.IsMultiCompanyManyToOne);
            Assert.False(settings.IsBinaryStream || settings.IsMultiCompanyOneToMany);
        }
    }

    public class SettingsTests : IClassFixture<SqlServerFixture>
    {
        private readonly SqlServerFixture db;

        public SettingsTests(SqlServerFixture db)
        {
            this.db = db;
        }

        [Fact]
        public void SavedSettingsComeBackOnTheNextStartWithThePasswordShown()
        {
            // A new GUID-named folder per run keeps saved settings from earlier runs out of the
            // test.
            string store = Path.Combine(Path.GetTempPath(), "gpgo-store-" + Guid.NewGuid().ToString("N"));
            string old = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", store);
            try
            {
                // With nothing saved yet, Load reports that no state came from user space.
                Assert.False(GPConnectorSettings.Load().LoadedStateFromUserSpace());
                GPConnectorSettings settings = db.Settings();
                settings.CurrentlySyncingGPIDs.Add(Sample.Two);
                settings.Save();

                GPConnectorSettings loaded = GPConnectorSettings.Load();
                Assert.True(loaded.LoadedStateFromUserSpace());
                Assert.Equal(new[] { Sample.Two }, loaded.CurrentlySyncingGPIDs);
                GPConnectionControl screen = Ui.Show(new GPConnectionControl(loaded));
                // The reloaded password is shown in the password box, not left for the user to
                // type again.
                Assert.Equal(SqlServerFixture.Password, Ui.Get<TextBox>(screen, "txtPassword").Text);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", old);
                if (Directory.Exists(store))
                {
                    // The folder is deleted with its contents, since Save may have created files
                    // or subfolders in it.
                    Directory.Delete(store, true);
                }
            }
        }
    }
}
