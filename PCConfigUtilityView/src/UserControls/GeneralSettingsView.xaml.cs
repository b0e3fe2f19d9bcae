/*
 * Shows four network-type switches (wired, wireless, Wi-Fi Direct, Bluetooth) as animated toggles
 * backed by a GeneralSettingsViewModel built from the application's root view model. A mouse press
 * on a toggle asks the view model to flip that setting. The view model's Update event then calls
 * UpdateEnableAndDisableControls, which starts the enabled or disabled storyboard for each type
 * from the current flags. The view model is held in a static field, so the static
 * InvokeOnclickRefresh can trigger a refresh without a reference to this control. A firmware
 * upgrade dialog is opened from a button and leads to a refresh when it reports success.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using PCConfigUtilityViewModel;
using PCConfigUtilityView.Windows;

namespace PCConfigUtilityView.UserControls
{
    /// <summary>
    /// Interaction logic for GeneralSettingsView.xaml
    /// </summary>
    public partial class GeneralSettingsView : UserControl
    {
        #region Storyboards
        //To get Storyboards
        private readonly Storyboard _wiredEnabledStoryboard;
        private readonly Storyboard _wiredDisabledStoryboard;
        private readonly Storyboard _wirelessEnabledStoryboard;
        private readonly Storyboard _wirelessDisabledStoryboard;
        private readonly Storyboard _wiFiDirectEnabledStoryboard;
        private readonly Storyboard _wiFiDirectDisabledStoryboard;
        private readonly Storyboard _bluetoothEnabledStoryboard;
        private readonly Storyboard _bluetoothDisabledStoryboard;
        #endregion Storyboards

        #region Constructor
        public GeneralSettingsView()
        {
            //For all the Updater to fetch Root View Model
            ConfigUtilityRootViewModel = App.ConfigUtilityRootViewModel;
            // InitializeComponent runs before the FindResource calls below so that resources
            // declared in this control's XAML are loaded when they are looked up.
            InitializeComponent();

            //fetching the storyboards from resources
            _wiredEnabledStoryboard = FindResource("OnClickWiredConnectionSupport1") as Storyboard;
            // Resource keys ending in 1 go to the enabled fields and those ending in 2 go to the
            // disabled fields. FindResource throws if a key is missing, and the as cast yields
            // null if the resource is not a Storyboard.
            _wiredDisabledStoryboard = FindResource("OnClickWiredConnectionSupport2") as Storyboard;
            _wirelessEnabledStoryboard = FindResource("OnClickWirelessConnectionSupport1") as Storyboard;
            _wirelessDisabledStoryboard = FindResource("OnClickWirelessConnectionSupport2") as Storyboard;
            _wiFiDirectEnabledStoryboard = FindResource("OnClickWiFiDirectConnectionSupport1") as Storyboard;
            _wiFiDirectDisabledStoryboard = FindResource("OnClickWiFiDirectConnectionSupport2") as Storyboard;
            _bluetoothEnabledStoryboard = FindResource("OnClickBluetoothConnectionSupport1") as Storyboard;
            _bluetoothDisabledStoryboard = FindResource("OnClickBluetoothConnectionSupport2") as Storyboard;

            // Each new instance replaces the static view model, so every instance and
            // InvokeOnclickRefresh act on the one built last.
            _generalSettingsViewModel = new GeneralSettingsViewModel(ConfigUtilityRootViewModel);
            DataContext = _generalSettingsViewModel;
            //defining the delegate to update the controls or controls based on the action
            _generalSettingsViewModel.Update += delegate
                                                    {
                                                        // Runs on every Update the view model raises,
                                                        // re-deriving all four animations from its current
                                                        // flags rather than only the one that changed.
                                                        UpdateEnableAndDisableControls();
                                                    };
            // Called once directly because the handler above is attached only after the view model
            // is constructed, so the toggles start out matching its initial flags.
            UpdateEnableAndDisableControls();
        }

        #endregion Constructor

        #region Fields

        public ConfigUtilityRootViewModel ConfigUtilityRootViewModel;
        /// <summary>
        /// Static, so it is shared by all instances of this control and read by the static
        /// InvokeOnclickRefresh.
        /// </summary>
        private static GeneralSettingsViewModel _generalSettingsViewModel;

        #endregion Fields

        #region Functions

        /// <summary>
        /// To Enable or Disable the Network Types
        /// </summary>
        private void UpdateEnableAndDisableControls()
        {
            //----------------Wired Network----------------------
            if (_generalSettingsViewModel.WiredNetworkEnabled)
                _wiredEnabledStoryboard.Begin();
            else
                _wiredDisabledStoryboard.Begin();

            //----------------Wireless Network----------------------
            if (_generalSettingsViewModel.WirelessNetworkEnabled)
                _wirelessEnabledStoryboard.Begin();
            else
                _wirelessDisabledStoryboard.Begin();

            //----------------Wifi Network----------------------
            if (_generalSettingsViewModel.WiFiDirectNetworkEnabled)
                _wiFiDirectEnabledStoryboard.Begin();
            else
                _wiFiDirectDisabledStoryboard.Begin();

            //----------------Bluetooth Network----------------------
            if (_generalSettingsViewModel.BluetoothNetworkEnabled)
                _bluetoothEnabledStoryboard.Begin();
            else
                _bluetoothDisabledStoryboard.Begin();
        }

        /// <summary>
        /// Click Refresh from Configuration Modifier Window
        /// </summary>
        public static void InvokeOnclickRefresh()
        {
            // Throws NullReferenceException if no GeneralSettingsView has been constructed yet,
            // since the field is set only in the constructor.
            _generalSettingsViewModel.OnClickRefresh();
        }

        /// <summary>
        /// To Open Firmware Upgradation
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Cleared before the dialog opens so that a true value afterwards can only come from
            // this dialog run. ShowDialog blocks until the upgrade window closes.
            ConfigUtilityRootViewModel.FirmwareUpgradationDone = false;
            new FirmwareUpgrade().ShowDialog();

            //Check if Firmware upgradation done for Refresh
            if (ConfigUtilityRootViewModel.FirmwareUpgradationDone)
            {
                _generalSettingsViewModel.OnClickRefresh();
            }
        }


        #region onClickEvents
        /// <summary>
        /// Reads the current flag and requests the opposite state. No storyboard is begun here; the
        /// animation follows from the Update handler if the view model raises it. The three
        /// handlers below follow the same pattern for their own network type.
        /// </summary>
        private void txtWirelessConnectionEnabled_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //------------wireless-------------
            if (_generalSettingsViewModel.WirelessNetworkEnabled)
                _generalSettingsViewModel.OnClickWirelessConnectionDisabled();
            else
                _generalSettingsViewModel.OnClickWirelessConnectionEnable();
        }

        private void txtWiredConnectionEnabled_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //------------------wired Network----------------
            if (_generalSettingsViewModel.WiredNetworkEnabled)
                _generalSettingsViewModel.OnClickWiredConnectionDisabled();
            else
                _generalSettingsViewModel.OnClickWiredConnectionEnable();
        }

        private void txtWiFiDirectConnectionEnabled_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //------------------wifi direct-----------
            if (_generalSettingsViewModel.WiFiDirectNetworkEnabled)
                _generalSettingsViewModel.OnClickWiFiDirectConnectionDisabled();
            else
                _generalSettingsViewModel.OnClickWiFiDirectConnectionEnable();
        }

        private void txtBluetoothConnectionEnabled_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //------------------Bluetooth-------------------
            if (_generalSettingsViewModel.BluetoothNetworkEnabled)
                _generalSettingsViewModel.OnClickBluetoothConnectionDisabled();
            else
                _generalSettingsViewModel.OnClickBluetoothConnectionEnable();
        }
        #endregion onClickEvents
        #endregion Functions
    }
}
