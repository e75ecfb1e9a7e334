/*
 * Opens the wizard on an STA thread with the stored settings, or fresh ones when none are saved.
 */
using System;
using System.Windows.Forms;
using GP_GOConnector;

namespace ConfigurationWizard
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new WizardForm(GPConnectorSettings.Load()));
        }
    }
}
