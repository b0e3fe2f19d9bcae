using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using PCConfigUtilityViewModel;

namespace PCConfigUtilityView.UserControls
{
    /// <summary>
    /// Interaction logic for NetworkSettingsView.xaml
    /// </summary>
    public partial class NetworkSettingsView : UserControl
    {
        #region Public Members

        public ConfigUtilityRootViewModel ConfigUtilityRootViewModel;

        #endregion Public Members

        #region Private Members

        /// <summary>
        /// Static, so InvokeOnclickRefresh can reach it without an instance. Each new view replaces
        /// it, so it always points at the last view model created.
        /// </summary>
        private static NetworkSettingsViewModel _networkSettingsViewModel;

        /// <summary>
        /// Set while the view model's values are written into the address boxes, so the
        /// IPAdressChanged events raised on the way do not send partial addresses back.
        /// </summary>
        private bool _fillingIPFields;

        #endregion Private Members

        #region Constructor

        public NetworkSettingsView()
        {
            ConfigUtilityRootViewModel = App.ConfigUtilityRootViewModel;
            InitializeComponent();
            _networkSettingsViewModel = new NetworkSettingsViewModel(ConfigUtilityRootViewModel);
            DataContext = _networkSettingsViewModel;

            // The IPAddressControl value cannot be bound into its four boxes, so the boxes are
            // filled here whenever the view model changes an address.
            _networkSettingsViewModel.PropertyChanged += NetworkSettingsViewModel_PropertyChanged;
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Reads the network settings from the printer again through the view model.
        /// </summary>
        public static void InvokeOnclickRefresh()
        {
            _networkSettingsViewModel.OnClickRefresh();
        }

        #endregion Public Methods

        #region Private Methods

        private void NetworkSettingsViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IPAddress":
                    FillIPAddressControl(ipIPAddress, _networkSettingsViewModel.IPAddress);
                    break;
                case "SubnetMask":
                    FillIPAddressControl(ipSubnetMask, _networkSettingsViewModel.SubnetMask);
                    break;
                case "DefaultGateway":
                    FillIPAddressControl(ipDefaultGateway, _networkSettingsViewModel.DefaultGateway);
                    break;
                case "PrimaryDNS":
                    FillIPAddressControl(ipPrimaryDNS, _networkSettingsViewModel.PrimaryDNS);
                    break;
                case "SecondaryDNS":
                    FillIPAddressControl(ipSecondaryDNS, _networkSettingsViewModel.SecondaryDNS);
                    break;
            }
        }

        /// <summary>
        /// Writes a dotted address into the four boxes of the control. A value the control itself
        /// sent is left alone, so typing is not disturbed.
        /// </summary>
        private void FillIPAddressControl(IPAddressControl ipAddressControl, string ipAddress)
        {
            if (ipAddress == ipAddressControl.IPAdressValue) return;

            // The appended dots give at least four parts, so a null or short value empties the
            // remaining boxes.
            var octets = (ipAddress + "...").Split('.');
            _fillingIPFields = true;
            ipAddressControl.txtIPAdd1.Text = octets[0];
            ipAddressControl.txtIPAdd2.Text = octets[1];
            ipAddressControl.txtIPAdd3.Text = octets[2];
            ipAddressControl.txtIPAdd4.Text = octets[3];
            _fillingIPFields = false;
        }

        #endregion Private Methods

        #region Event Handler

        /// <summary>
        /// Reflects an address typed by the user on the view model, chosen by the control's Name.
        /// </summary>
        private void IPAddressControl_IPAdressChanged(object sender, RoutedEventArgs e)
        {
            if (_fillingIPFields) return;

            var ipAddressControl = (IPAddressControl)sender;
            switch (ipAddressControl.Name)
            {
                case "ipIPAddress":
                    _networkSettingsViewModel.IPAddress = ipAddressControl.IPAdressValue;
                    break;
                case "ipSubnetMask":
                    _networkSettingsViewModel.SubnetMask = ipAddressControl.IPAdressValue;
                    break;
                case "ipDefaultGateway":
                    _networkSettingsViewModel.DefaultGateway = ipAddressControl.IPAdressValue;
                    break;
                case "ipPrimaryDNS":
                    _networkSettingsViewModel.PrimaryDNS = ipAddressControl.IPAdressValue;
                    break;
                case "ipSecondaryDNS":
                    _networkSettingsViewModel.SecondaryDNS = ipAddressControl.IPAdressValue;
                    break;
            }
        }

        #endregion Event Handler
    }
}
