using System;
using System.Diagnostics;
using BNCModel.Utilities;
using PCConfigUtilityView.Resources;
using PCConfigUtilityViewModel;

namespace PCConfigUtilityView
{
    /// <summary>
    ///     Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        public static ConfigUtilityRootViewModel ConfigUtilityRootViewModel;

        private App()
        {
            //to prevent multiple instances of the same  applicatio
            if (Process.GetProcessesByName(Constants.PCConfigApp).Length > 1)
            {
                Environment.Exit(0);
            }

            // for intializing the ConfigUtilityRootViewModel
            ConfigUtilityRootViewModel = new ConfigUtilityRootViewModel();

            // Only a saved culture overrides the culture used for resource lookups.
            if (ConfigUtilityRootViewModel.LanguageCulture != null)
            {
                AppResource.Culture = new System.Globalization.CultureInfo(ConfigUtilityRootViewModel.LanguageCulture);
            }

        }
    }
}
