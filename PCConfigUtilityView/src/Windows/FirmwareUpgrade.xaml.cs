using System.Windows;
using PCConfigUtilityViewModel;

namespace PCConfigUtilityView.Windows
{
    /// <summary>
    ///     FirmwareUpgrade.xaml - Interaction logic for windows.
    /// </summary>
    public partial class FirmwareUpgrade
    {
        #region  Data Members

        public ConfigUtilityRootViewModel ConfigUtilityRootViewModel;

        // View Model for this view.
        private readonly FirmwareUpgradeViewModel
            _firmwareUpgradeViewModel;

        #endregion  Data Members

        #region  Constructor

        /// <summary>
        /// FirmwareUpgrade
        /// </summary>
        public FirmwareUpgrade()
        {
            //  Initialize The Root Level View Model.
            ConfigUtilityRootViewModel = App.ConfigUtilityRootViewModel;

            //  Call To Built-In Function To Initialize Display And Controls.
            InitializeComponent();

            // Instantiate The Firmware Upgrade View Model.
            _firmwareUpgradeViewModel = new FirmwareUpgradeViewModel(ConfigUtilityRootViewModel);

            //  Assign The Current View Model To The Data Context Of The Current View.
            DataContext = _firmwareUpgradeViewModel;

            // Event Registration.
            _firmwareUpgradeViewModel.ClosePopUpWIndow += () =>
            {
                // Close() raises Closing, so a close requested by the view model is also held back
                // while an upgrade is running.
                CloseThisView();
            };
        }

        #endregion  Constructor

        #region Methods

        /// <summary>
        /// Close This View
        /// </summary>
        private void CloseThisView()
        {
            Close();
        }

        /// <summary>
        /// Button Click Event For Cancel Button Only.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Both Cancel buttons route here, so cancelling also goes through the progress check
            // in Window_Closing.
            Close();
        }

        /// <summary>
        ///     Window_Closing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Progress strictly between 0 and 100 means an upgrade is running. The user is warned,
            // and the close goes ahead on Yes, or when progress has reached 100 by the time the
            // message box returns. At 0 or 100 the window closes freely.
            if (_firmwareUpgradeViewModel.ProgressPercentage != 0 && _firmwareUpgradeViewModel.ProgressPercentage != 100)
            {
                //  Display PopUP Message stating popup close will cancel firmware upgradation
                MessageBoxResult messageBoxResult = ConfigUtilityRootViewModel.ShowMessageBox("Message_FWUpgradeCancellation", ImageType.Alert, ButtonsType.YesNo, false, null, null);

                //  Cancel The Popup close if NO/Close Button has been Pressed
                if (messageBoxResult != MessageBoxResult.Yes && _firmwareUpgradeViewModel.ProgressPercentage != 100) e.Cancel = true;
            }
        }

        #endregion Methods
    }
}
