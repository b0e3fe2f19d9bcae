namespace PCConfigUtilityViewModel
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Input;
    using BNCModel;
    using BNCModel.Utilities;
    using IPAddressValue = System.Net.IPAddress;

    /// <summary>
    /// View model of the Network tab: DHCP or a static address, mask, gateway and DNS servers.
    /// The values the root's Apply sends are kept in BNCDataProvider: IsPCDHCPEnabled and, for a
    /// static address, BPSIpAddress, BNCSubnetMask, BNCGateway and the two DNS servers.
    /// </summary>
    public class NetworkSettingsViewModel : INotifyPropertyChanged
    {
        #region Private Fields

        /// <summary>
        /// The root view model
        /// </summary>
        private readonly ConfigUtilityRootViewModel _configUtilityRootViewModel;

        /// <summary>
        /// Runs the read in the background
        /// </summary>
        private BackgroundWorker _worker;

        /// <summary>
        /// Output of StartProcess
        /// </summary>
        private string _output;

        /// <summary>
        /// Overwritten by the out value of StartProcess.
        /// </summary>
        private int _progressValue = 100;

        private bool _dhcpChecked;
        private bool _networkSettingsEnabled;
        private string _ipAddress;
        private string _subnetMask;
        private string _defaultGateway;
        private string _primaryDNS;
        private string _secondaryDNS;

        #endregion Private Fields

        #region Public Events

        /// <summary>
        /// Event Handler to trigger the UI to change when property changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Public Events

        #region Public Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkSettingsViewModel"/> class.
        /// </summary>
        /// <param name="configUtilityRootViewModel">the root view model</param>
        public NetworkSettingsViewModel(ConfigUtilityRootViewModel configUtilityRootViewModel)
        {
            _configUtilityRootViewModel = configUtilityRootViewModel;
        }

        #endregion Public Constructor

        #region Public Properties

        /// <summary>
        /// Gets or sets NetworkSettingsEnabled; false while neither Ethernet nor Wi-Fi is enabled
        /// </summary>
        public bool NetworkSettingsEnabled
        {
            get { return _networkSettingsEnabled; }
            set { _networkSettingsEnabled = value; NotifyPropertyChanged("NetworkSettingsEnabled"); }
        }

        /// <summary>
        /// Gets or sets DHCPChecked (the DHCP choice)
        /// </summary>
        public bool DHCPChecked
        {
            get
            {
                return _dhcpChecked;
            }

            set
            {
                _dhcpChecked = value;
                NotifyPropertyChanged("DHCPChecked");
                NotifyPropertyChanged("StaticChecked");
                ValidateToEnableApply();
            }
        }

        /// <summary>
        /// Gets or sets StaticChecked (the static address choice)
        /// </summary>
        public bool StaticChecked
        {
            get { return !DHCPChecked; }
            set { DHCPChecked = !value; }
        }

        public string IPAddress
        {
            get { return _ipAddress; }
            set { _ipAddress = value; NotifyPropertyChanged("IPAddress"); ValidateToEnableApply(); }
        }

        public string SubnetMask
        {
            get { return _subnetMask; }
            set { _subnetMask = value; NotifyPropertyChanged("SubnetMask"); ValidateToEnableApply(); }
        }

        public string DefaultGateway
        {
            get { return _defaultGateway; }
            set { _defaultGateway = value; NotifyPropertyChanged("DefaultGateway"); ValidateToEnableApply(); }
        }

        public string PrimaryDNS
        {
            get { return _primaryDNS; }
            set { _primaryDNS = value; NotifyPropertyChanged("PrimaryDNS"); ValidateToEnableApply(); }
        }

        public string SecondaryDNS
        {
            get { return _secondaryDNS; }
            set { _secondaryDNS = value; NotifyPropertyChanged("SecondaryDNS"); ValidateToEnableApply(); }
        }

        #endregion Public Properties

        #region Public Method

        /// <summary>
        /// Reads the card's address settings; runs on every selection of the tab
        /// </summary>
        public void OnClickRefresh()
        {
            try
            {
                if (BNCDataProvider.IsBNCEthernetEnabled || BNCDataProvider.IsBNCWiFiEnabled)
                {
                    NetworkSettingsEnabled = true;
                    Mouse.OverrideCursor = Cursors.Wait;
                    _configUtilityRootViewModel.ProcessWheelText = "Loading_Cont";
                    _configUtilityRootViewModel.MakeProcessAnimationVisible(Visibility.Visible);
                    _worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
                    _worker.DoWork += WiFiDirectSettingsViewModel.WorkerDoWork;
                    _worker.RunWorkerCompleted += WorkerRunWorkerCompleted;
                    ProgressProcessModel.CurrentWF = "PCConfigNetworkSettingsWF";
                    BNCModelInitialization.BncDataProvider.ProgressProcessModel = null;
                    BNCModelInitialization.BncDataProvider.StartProcess(_worker, out _output, out _progressValue);
                }
                else
                {
                    NetworkSettingsEnabled = false;
                    _configUtilityRootViewModel.EnableDisableButtons(false);
                    _configUtilityRootViewModel.IsNetworkSettingsDataChanged = false;
                }
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }

        #endregion Public Method

        #region Private Method

        /// <summary>
        /// This event handler deals with the results of the background operation.
        /// </summary>
        /// <param name="sender">where the call came from</param>
        /// <param name="e">RunWorkerCompletedEventArgs Arguments</param>
        private void WorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Arrow;
                _configUtilityRootViewModel.MakeProcessAnimationVisible(Visibility.Collapsed);
                if (BNCDataProvider.IsErrorOccured)
                {
                    NetworkSettingsEnabled = false;
                    if (!_configUtilityRootViewModel.CheckForError())
                    {
                        _configUtilityRootViewModel.ShowMessageBox("Message_CinfigurationFailure", ImageType.Error, ButtonsType.OK);
                    }
                }
                else
                {
                    // The fields are filled past the setters, so showing what was read leaves
                    // BNCDataProvider as it was read; only the user's edits write it.
                    // Convert.ToString gives an empty text for an address that was not read.
                    _ipAddress = Convert.ToString(BNCDataProvider.BPSIpAddress);
                    _subnetMask = Convert.ToString(BNCDataProvider.BNCSubnetMask);
                    _defaultGateway = Convert.ToString(BNCDataProvider.BNCGateway);
                    _primaryDNS = Convert.ToString(BNCDataProvider.BPSPrimaryDNSServer);
                    _secondaryDNS = Convert.ToString(BNCDataProvider.BPSSecondaryDNSServer);
                    _dhcpChecked = BNCDataProvider.IsBNCDHCPEnabled;
                    // An empty name tells the bindings that every property changed.
                    NotifyPropertyChanged(string.Empty);
                }

                // Values just read are not a change.
                _configUtilityRootViewModel.EnableDisableButtons(false);
                _configUtilityRootViewModel.IsNetworkSettingsDataChanged = false;
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Puts the form's values into BNCDataProvider and enables Apply when they can be sent:
        /// DHCP, or a static address, mask and gateway, with each DNS server empty or valid.
        /// </summary>
        private void ValidateToEnableApply()
        {
            try
            {
                bool isValid;
                if (DHCPChecked)
                {
                    // Clears the static fields and turns DHCP on.
                    _configUtilityRootViewModel.FillDefaultValuesForIPFields();
                    isValid = true;
                }
                else
                {
                    BNCDataProvider.IsPCDHCPEnabled = false;
                    BNCDataProvider.BPSIpAddress = ParseIPAddress(IPAddress);
                    BNCDataProvider.BNCSubnetMask = ParseIPAddress(SubnetMask);
                    BNCDataProvider.BNCGateway = ParseIPAddress(DefaultGateway);
                    BNCDataProvider.BPSPrimaryDNSServer = ParseIPAddress(PrimaryDNS);
                    BNCDataProvider.BPSSecondaryDNSServer = ParseIPAddress(SecondaryDNS);
                    isValid = BNCDataProvider.BPSIpAddress != null
                        && BNCDataProvider.BNCSubnetMask != null
                        && BNCDataProvider.BNCGateway != null
                        && (string.IsNullOrEmpty(PrimaryDNS) || BNCDataProvider.BPSPrimaryDNSServer != null)
                        && (string.IsNullOrEmpty(SecondaryDNS) || BNCDataProvider.BPSSecondaryDNSServer != null);
                }

                _configUtilityRootViewModel.EnableDisableButtons(isValid);
                _configUtilityRootViewModel.IsNetworkSettingsDataChanged = isValid;
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// The address of four dotted numbers, or null (an empty octet, as in "192..1.1", is no
        /// address)
        /// </summary>
        /// <param name="text">text of the address</param>
        /// <returns>the address, or null</returns>
        private static IPAddressValue ParseIPAddress(string text)
        {
            IPAddressValue address;
            if (string.IsNullOrEmpty(text) || text.Split('.').Length != 4 || !IPAddressValue.TryParse(text, out address))
            {
                return null;
            }

            return address;
        }

        /// <summary>
        /// Notifying whenever the property change.
        /// </summary>
        /// <param name="propertyName">propertyName</param>
        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion Private Method
    }
}
