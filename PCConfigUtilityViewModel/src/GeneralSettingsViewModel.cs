namespace PCConfigUtilityViewModel
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Input;
    using BNCModel;
    using BNCModel.Utilities;
    using MvvmFramework.Command;

    /// <summary>
    /// View model of the General tab: the card details, and switching the wired, wireless, Wi-Fi
    /// Direct and Bluetooth connections on and off.
    /// </summary>
    public class GeneralSettingsViewModel : INotifyPropertyChanged
    {
        #region Delegate

        /// <summary>
        /// Tells the view to show the connection states again
        /// </summary>
        public delegate void UpdateControls();

        #endregion Delegate

        #region Private Fields

        /// <summary>
        /// The root view model
        /// </summary>
        private readonly ConfigUtilityRootViewModel _configUtilityRootViewModel;

        /// <summary>
        /// Command of the refresh button
        /// </summary>
        private readonly ICommand _commandRefresh;

        /// <summary>
        /// Runs the workflows in the background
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

        private string _printerName;
        private string _networkCardModel;
        private string _hostName;
        private string _firmwareVersion;
        private string _ethernetMACAddress;
        private string _wifiMACAddress;
        private string _ipAddress;
        private bool _wiredNetworkEnabled;
        private bool _wirelessNetworkEnabled;
        private bool _wifiDirectNetworkEnabled;
        private bool _bluetoothNetworkEnabled;

        #endregion Private Fields

        #region Public Events

        /// <summary>
        /// Event Handler to trigger the UI to change when property changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised after the connection states have been read or changed
        /// </summary>
        public event UpdateControls Update;

        #endregion Public Events

        #region Public Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GeneralSettingsViewModel"/> class.
        /// </summary>
        /// <param name="configUtilityRootViewModel">the root view model</param>
        public GeneralSettingsViewModel(ConfigUtilityRootViewModel configUtilityRootViewModel)
        {
            _configUtilityRootViewModel = configUtilityRootViewModel;
            _commandRefresh = new RelayCommand(OnClickRefresh);
            // The card was read by the loading window before this tab is made, so the details are
            // shown from BNCDataProvider without a new read.
            FillGeneralSettingsDetails();
        }

        #endregion Public Constructor

        #region Public Properties

        /// <summary>
        /// Gets CommandRefresh
        /// </summary>
        public ICommand CommandRefresh
        {
            get { return _commandRefresh; }
        }

        public string PrinterName
        {
            get { return _printerName; }
            set { _printerName = value; NotifyPropertyChanged("PrinterName"); }
        }

        public string NetworkCardModel
        {
            get { return _networkCardModel; }
            set { _networkCardModel = value; NotifyPropertyChanged("NetworkCardModel"); }
        }

        public string HostName
        {
            get { return _hostName; }
            set { _hostName = value; NotifyPropertyChanged("HostName"); }
        }

        public string FirmwareVersion
        {
            get { return _firmwareVersion; }
            set { _firmwareVersion = value; NotifyPropertyChanged("FirmwareVersion"); }
        }

        public string EthernetMACAddress
        {
            get { return _ethernetMACAddress; }
            set { _ethernetMACAddress = value; NotifyPropertyChanged("EthernetMACAddress"); }
        }

        public string WiFiMACAddress
        {
            get { return _wifiMACAddress; }
            set { _wifiMACAddress = value; NotifyPropertyChanged("WiFiMACAddress"); }
        }

        public string IPAddress
        {
            get { return _ipAddress; }
            set { _ipAddress = value; NotifyPropertyChanged("IPAddress"); }
        }

        public bool WiredNetworkEnabled
        {
            get { return _wiredNetworkEnabled; }
            set { _wiredNetworkEnabled = value; NotifyPropertyChanged("WiredNetworkEnabled"); }
        }

        public bool WirelessNetworkEnabled
        {
            get { return _wirelessNetworkEnabled; }
            set { _wirelessNetworkEnabled = value; NotifyPropertyChanged("WirelessNetworkEnabled"); }
        }

        public bool WiFiDirectNetworkEnabled
        {
            get { return _wifiDirectNetworkEnabled; }
            set { _wifiDirectNetworkEnabled = value; NotifyPropertyChanged("WiFiDirectNetworkEnabled"); }
        }

        public bool BluetoothNetworkEnabled
        {
            get { return _bluetoothNetworkEnabled; }
            set { _bluetoothNetworkEnabled = value; NotifyPropertyChanged("BluetoothNetworkEnabled"); }
        }

        #endregion Public Properties

        #region Public Method

        /// <summary>
        /// Reads the card details and connection states again
        /// </summary>
        public void OnClickRefresh()
        {
            StartWorkflow("PCConfigGeneralSettingsWF", "Getting_Data_From_Syranex_Network_Card");
        }

        public void OnClickWiredConnectionEnable()
        {
            BNCDataProvider.IsPCEthernetEnabled = true;
            StartWorkflow("PCConfigWiredConnectionWF", "Applying_Settings_Cont");
        }

        public void OnClickWiredConnectionDisabled()
        {
            BNCDataProvider.IsPCEthernetEnabled = false;
            StartWorkflow("PCConfigWiredConnectionWF", "Applying_Settings_Cont");
        }

        public void OnClickWirelessConnectionEnable()
        {
            BNCDataProvider.IsPCWiFiEnabled = true;
            StartWorkflow("PCConfigWirelessConnectionWF", "Applying_Settings_Cont");
        }

        public void OnClickWirelessConnectionDisabled()
        {
            BNCDataProvider.IsPCWiFiEnabled = false;
            StartWorkflow("PCConfigWirelessConnectionWF", "Applying_Settings_Cont");
        }

        public void OnClickWiFiDirectConnectionEnable()
        {
            BNCDataProvider.IsPCWiFiDirectEnabled = true;
            StartWorkflow("PCConfigWiFiDirectConnectionWF", "Applying_Settings_Cont");
        }

        public void OnClickWiFiDirectConnectionDisabled()
        {
            BNCDataProvider.IsPCWiFiDirectEnabled = false;
            StartWorkflow("PCConfigWiFiDirectConnectionWF", "Applying_Settings_Cont");
        }

        public void OnClickBluetoothConnectionEnable()
        {
            BNCDataProvider.IsPCBTEnabled = true;
            StartWorkflow("PCConfigBluetoothConnectionWF", "Applying_Settings_Cont");
        }

        public void OnClickBluetoothConnectionDisabled()
        {
            BNCDataProvider.IsPCBTEnabled = false;
            StartWorkflow("PCConfigBluetoothConnectionWF", "Applying_Settings_Cont");
        }

        #endregion Public Method

        #region Private Method

        /// <summary>
        /// Runs the named workflow in the background with the busy overlay shown
        /// </summary>
        /// <param name="workflowName">name of the workflow</param>
        /// <param name="processWheelText">resource key of the overlay text</param>
        private void StartWorkflow(string workflowName, string processWheelText)
        {
            try
            {
                // The wait cursor makes the root ignore OK and Apply until the workflow ends.
                Mouse.OverrideCursor = Cursors.Wait;
                _configUtilityRootViewModel.ProcessWheelText = processWheelText;
                _configUtilityRootViewModel.MakeProcessAnimationVisible(Visibility.Visible);
                _worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
                _worker.DoWork += WiFiDirectSettingsViewModel.WorkerDoWork;
                _worker.RunWorkerCompleted += WorkerRunWorkerCompleted;
                ProgressProcessModel.CurrentWF = workflowName;
                BNCModelInitialization.BncDataProvider.ProgressProcessModel = null;
                BNCModelInitialization.BncDataProvider.StartProcess(_worker, out _output, out _progressValue);
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }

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
                // The other tabs read the card again on their next visit, since the states they
                // depend on may have changed.
                _configUtilityRootViewModel.IsWiFiTabLoaded = false;
                _configUtilityRootViewModel.IsWiFiDirectTabLoaded = false;
                _configUtilityRootViewModel.IsBTTabLoaded = false;
                if (BNCDataProvider.IsErrorOccured && !_configUtilityRootViewModel.CheckForError())
                {
                    _configUtilityRootViewModel.ShowMessageBox("Message_CinfigurationFailure", ImageType.Error, ButtonsType.OK);
                }

                // The states shown follow what the card last reported, so a failed switch shows
                // the old state again.
                FillGeneralSettingsDetails();
                Update();
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Shows the values read from the card
        /// </summary>
        private void FillGeneralSettingsDetails()
        {
            PrinterName = BNCModelInitialization.GlobalSettingsProvider.InstallPrinterName;
            NetworkCardModel = BNCDataProvider.SKUModel;
            HostName = BNCDataProvider.PCHostName;
            // e.g. 1.48 shows as 1.48 and 2 as 2.0.
            FirmwareVersion = BNCDataProvider.FirmwareVersion.ToString("0.0#", CultureInfo.InvariantCulture);
            EthernetMACAddress = BNCDataProvider.EthernetMACAddress;
            WiFiMACAddress = BNCDataProvider.WiFiMACAddress;
            IPAddress = BNCDataProvider.BPSIpAddress == null ? string.Empty : BNCDataProvider.BPSIpAddress.ToString();
            WiredNetworkEnabled = BNCDataProvider.IsBNCEthernetEnabled;
            WirelessNetworkEnabled = BNCDataProvider.IsBNCWiFiEnabled;
            WiFiDirectNetworkEnabled = BNCDataProvider.IsBNCWiFiDirectEnabled;
            BluetoothNetworkEnabled = BNCDataProvider.IsBNCBTEnabled;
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
