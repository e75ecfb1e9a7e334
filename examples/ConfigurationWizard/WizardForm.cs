/*
 * Shows one configuration page at a time, starting from the connection page, and hands each page
 * the same settings object. NextPage chooses the following page from the current control's type
 * and the settings flags. With create false it only reports whether a page follows, which the Idle
 * handler turns into the Next or Finish label. Next pushes the current page on a stack before
 * showing the new one, or saves and closes when no page follows. Back pops the stack, which brings
 * back the same control object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GP_GOConnector;
using IGOConnector;

namespace ConfigurationWizard
{
    /// <summary>
    /// The shortest host of the configuration screens: shows them in turn with Back and Next,
    /// and saves the settings on Finish.
    /// </summary>
    public class WizardForm : Form
    {
        private readonly GPConnectorSettings settings;
        private readonly Stack<Control> history = new Stack<Control>();
        private readonly Panel pagePanel;
        private readonly Button btnBack;
        private readonly Button btnNext;
        private Control current;

        public WizardForm(GPConnectorSettings settings)
        {
            this.settings = settings;
            Text = "GP Connector Configuration";
            ClientSize = new Size(800, 520);
            pagePanel = new Panel { Location = new Point(0, 0), Size = new Size(800, 475), AutoScroll = true };
            btnBack = new Button { Name = "btnBack", Text = "< Back", Location = new Point(620, 485), Size = new Size(80, 25) };
            btnNext = new Button { Name = "btnNext", Location = new Point(708, 485), Size = new Size(80, 25) };
            btnBack.Click += btnBack_Click;
            btnNext.Click += btnNext_Click;
            Controls.AddRange(new Control[] { pagePanel, btnBack, btnNext });
            // The flags that decide the last page change on the pages themselves.
            Application.Idle += (sender, e) => btnNext.Text = NextPage(false) == null ? "Finish" : "Next >";
            ShowPage(new GPConnectionControl(settings));
        }

        private void ShowPage(Control page)
        {
            if (current != null)
            {
                // Controls.Remove does not dispose the page, so a page pushed on history keeps its
                // state for Back.
                pagePanel.Controls.Remove(current);
            }
            current = page;
            pagePanel.Controls.Add(page);
            btnBack.Enabled = history.Count > 0;
        }

        /// <summary>
        /// The page after the current one, or null when it is the last. Only when create is true
        /// is the page made, since making one reads the database.
        /// </summary>
        private Control NextPage(bool create)
        {
            if (current is GPConnectionControl)
            {
                // Without create, the current control is returned only as a non-null marker that
                // some page follows.
                if (!create) return current;
                if (settings.IsBinaryStream) return new BinaryStreamConfiguration1(settings);
                if (settings.IsMultiCompanyManyToOne) return new GPCombinedCompaniesConfiguration1(settings);
                return new GPConfigurationControl(settings);
            }
            if (current is GPConfigurationControl && settings.IsMultiCompanyOneToMany)
            {
                if (!create) return current;
                // Each syncing company other than an inner company gets a GPMultiCompany entry
                // unless Contains, which uses Equals, finds one already, so passes after Back add
                // no equal duplicates.
                foreach (TheirCompany company in settings.CurrentlySyncingGPIDs.Where(c => !(c is GPInnerCompany)).ToList())
                {
                    GPMultiCompany multiCompany = new GPMultiCompany(company);
                    if (!settings.CurrentlySyncingMultiCompanyCompanies.Contains(multiCompany))
                    {
                        settings.CurrentlySyncingMultiCompanyCompanies.Add(multiCompany);
                    }
                }
                return new GPMultiCompanyConfiguration2(settings);
            }
            // With both one-to-many and advanced on, the path runs configuration, multi-company,
            // then this advanced page; the configuration page gets here only when one-to-many is
            // off.
            if ((current is GPConfigurationControl || current is GPMultiCompanyConfiguration2) && settings.AdvancedSettings)
            {
                if (!create) return current;
                GPConfigurationControl2 advanced = new GPConfigurationControl2(settings);
                advanced.SetupConfigControl2();
                return advanced;
            }
            if (current is GPConfigurationControl2 && settings._showSpecialMapping)
            {
                return create ? new GPSpecialTaxMappingControl(settings) : current;
            }
            // Any other page is last, such as the Binary Stream and combined-companies pages, so
            // Next there saves and closes.
            return null;
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            GPConnectionControl connection = current as GPConnectionControl;
            if (connection != null)
            {
                // A non-null message stops here: it is shown together with ConnectionError, and
                // the same page stays.
                string message = connection.AttemptConnection();
                if (message != null)
                {
                    MessageBox.Show(message + Environment.NewLine + connection.ConnectionError, "Connection");
                    return;
                }
            }
            // Must run before the push, because NextPage switches on current.
            Control next = NextPage(true);
            if (next == null)
            {
                // Settings are saved only here; closing the window any other way saves nothing.
                settings.Save();
                Close();
                return;
            }
            history.Push(current);
            ShowPage(next);
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            if (history.Count > 0)
            {
                ShowPage(history.Pop());
            }
        }
    }
}
