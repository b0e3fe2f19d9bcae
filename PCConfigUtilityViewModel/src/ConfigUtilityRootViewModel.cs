namespace PCConfigUtilityViewModel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO.Ports;
    using System.Net.NetworkInformation;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Input;
    using System.Xml;
    using BNCModel;
    using BNCModel.Utilities;
    using MvvmFramework.Command;

    /// <summary>
    /// ConfigUtilityRootViewModel
    /// </summary>
    public class ConfigUtilityRootViewModel : INotifyPropertyChanged
    {
        #region Private Fileds

        /// <summary>
        /// Declaring the Command Apply Field to Private & ReadOnly 
        /// </summary>
        private readonly ICommand _cmdApply;

        /// <summary>
        /// Declaring the Command OK Field to Private & ReadOnly 
        /// </summary>
        private readonly ICommand _cmdOK;

        /// <summary>
        /// Declaring the Command Cancel Field to Private & ReadOnly 
        /// </summary>
        private readonly ICommand _commandCancel;

        /// <summary>
        /// Declares the ProgressValue Field 
        /// </summary>
        private int _progressValue = 100;

        /// <summary>
        /// Declares the GrdContentEffect Field 
        /// </summary>
        private int _grdContentEffect;

        /// <summary>
        /// Declares the EnableApplyButton Field 
        /// </summary>
        private bool _enableApplyButton;

        /// <summary>
        /// Declares the WFGotTriggered Field 
        /// </summary>
        private bool _wfGotTriggered;

        /// <summary>
        /// Declares the HasToShutTheApplication Field 
        /// </summary>
        private bool _hasToShutTheApplication;

        /// <summary>
        /// Declares the _output Field 
        /// </summary>
        private string _output;

        /// <summary>
        /// Declares the ProcessWheelText Field 
        /// </summary>
        private string _processWheelText;

        /// <summary>
        /// Declaring the Worker Field
        /// </summary>
        private BackgroundWorker _worker;

        /// <summary>
        /// Declaring the BNCModelInitialization Field
        /// </summary>
        private BNCModelInitialization _bncModelInitialization;

        /// <summary>
        /// Declaring the _enterpriseAuthenticationTypesList  Field to Private & ReadOnly 
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, string>>
            _enterpriseAuthenticationTypesList = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Declares the WiFiDirectTabVisibility Field 
        /// </summary>
        private Visibility _wifiDirectTabVisibility;

        /// <summary>
        /// Declares the BT Tab Visibility Field 
        /// </summary>
        private Visibility _btTabVisibility;

        /// <summary>
        /// Declares the GrdProcessRunningVisibility Field 
        /// </summary>
        private Visibility _grdProcessRunningVisibility;

        /// <summary>
        /// Declares the WiFiTabVisibility Field 
        /// </summary>
        private Visibility _wifiTabVisibility;

        /// <summary>
        /// Declares the NetworkTabVisibility Field 
        /// </summary>
        private Visibility _networkTabVisibility;

        /// <summary>
        /// Declares the  _factoryTabVisibility Field 
        /// </summary>
        private Visibility _factoryTabVisibility;

       /// <summary>
       ///  Fields to save the Config file and store the culture into field
       ///  </summary>
        private XmlDocument _configDoc;

        /// <summary>
        ///  Fields to save the Element list file and store the culture into field
        ///  </summary>
        private XmlNodeList _elemList;

        #endregion Private Fileds

        #region Delegate

        /// <summary>
        /// Calling Refresh data at the time using refresh button and when open the Application 
        /// </summary>
        public delegate void RefreshGeneralSettingsTab();

        /// <summary>
        /// Calling all Messagebox through MessageBoxPopUpOut
        /// </summary>
        /// <param name="message">string Message</param>
        /// <param name="imageType">Type of the Image</param>
        /// <param name="buttonsType">Type of adding Buttons</param>
        /// <param name="needToClose">NeedToClose is true to exit the applicaiton</param>
        /// <param name="message1">String of the position 1</param>
        /// <param name="message2">String of the position 2</param>
        /// <returns>MessageBoxPopUpOut to be display</returns>
        public delegate MessageBoxResult ShowBNCMesaageBox(
            string message,
            ImageType imageType,
            ButtonsType buttonsType,
            bool needToClose = false,
            string message1 = null,
            string message2 = null);

        /// <summary>
        /// Calling to turnOffFile, where Each tab will invoke this method to Close External Application as well as this current Utility
        /// </summary>
        public delegate void TurnOffApplication();

        #endregion Delegate

        #region Public Events

        /// <summary>
        /// Declaring the Event Handler PropertyChanged
        /// </summary>

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Public Events

        #region Public Fileds

        /// <summary>
        /// refreshGeneralSettingsData Properties
        /// </summary>
        public RefreshGeneralSettingsTab RefreshGeneralSettingsData { get; set; }

        /// <summary>
        /// ShowMessageBox Properties
        /// </summary>
        public ShowBNCMesaageBox ShowMessageBox { get; set; }

        /// <summary>
        /// TurnOff Properties
        /// </summary>
        public TurnOffApplication TurnOff { get; set; }

        /// <summary>
        /// String property Language Culture
        /// </summary>
        public string LanguageCulture { get; set; }

        /// <summary>
        /// String property CurrentTabOpend
        /// </summary>
        public string CurrentTabOpend { get; set; }

        /// <summary>
        /// Boolean property CardInRecoveryMode
        /// </summary>
        public bool CardInRecoveryMode { get; set; }

        /// <summary>
        /// Boolean property IsNetworkSettingsDataChanged
        /// </summary>
        public bool IsNetworkSettingsDataChanged { get; set; }

        /// <summary>
        /// Boolean property IsWiFiDirectDataChanged
        /// </summary>
        public bool IsWiFiDirectDataChanged { get; set; }

        /// <summary>
        /// Boolean property IsBluetoothDataChanged
        /// </summary>
        public bool IsBluetoothDataChanged { get; set; }

        /// <summary>
        /// Boolean property FactoryResetDone
        /// </summary>
        public bool FactoryResetDone { get; set; }

        /// <summary>
        /// Boolean property FirmwareUpgradationDone
        /// </summary>
        public bool FirmwareUpgradationDone { get; set; }

        /// <summary>
        /// Boolean property IsWiFiTabLoaded
        /// </summary>
        public bool IsWiFiTabLoaded { get; set; }

        /// <summary>
        /// Boolean property IsWiFiDirectTabLoaded 
        /// </summary>
        public bool IsWiFiDirectTabLoaded { get; set; }

        /// <summary>
        /// Boolean property IsBTTabLoaded
        /// </summary>
        public bool IsBTTabLoaded { get; set; }

        /// <summary>
        /// Boolean property ChangePINIsDone
        /// </summary>
        public bool ChangePINIsDone { get; set; }

        #endregion Public Fileds

        #region Command Properties

        /// <summary>
        /// CommandApply Properties
        /// </summary>
        public ICommand CommandApply
        {
            get
            {
                return _cmdApply;
            }
        }

        /// <summary>
        /// CommandOK Properties
        /// </summary>
        public ICommand CommandOK
        {
            get
            {
                return _cmdOK;
            }
        }

        /// <summary>
        /// CommandCancel Properties
        /// </summary>
        public ICommand CommandCancel
        {
            get
            {
                return _commandCancel;
            }
        }

        #endregion Command Properties

        #region Public Properties

        /// <summary>
        /// Gets or sets ProcessWheelText
        /// </summary>
        public string ProcessWheelText
        {
            get
            {
                return _processWheelText;
            }

            set
            {
                _processWheelText = value;
                this.NotifyPropertyChanged("ProcessWheelText");
            }
        }

        /// <summary>
        /// Gets or sets GrdProcessRunningVisibility as the visible or collapse while doing the thread processing
        /// </summary>
        public Visibility GrdProcessRunningVisibility
        {
            get
            {
                return _grdProcessRunningVisibility;
            }

            set
            {
                _grdProcessRunningVisibility = value;
                this.NotifyPropertyChanged("GrdProcessRunningVisibility");
            }
        }

        /// <summary>
        /// Gets or sets WiFi Tab Visibility
        /// </summary>
        public Visibility WiFiTabVisibility
        {
            get
            {
                return _wifiTabVisibility;
            }

            set
            {
                _wifiTabVisibility = value;
                this.NotifyPropertyChanged("WiFiTabVisibility");
            }
        }

        /// <summary>
        /// Gets or sets WiFiDirect Tab Visibility
        /// </summary>
        public Visibility WiFiDirectTabVisibility
        {
            get
            {
                return _wifiDirectTabVisibility;
            }

            set
            {
                _wifiDirectTabVisibility = value;
                this.NotifyPropertyChanged("WiFiDirectTabVisibility");
            }
        }

        /// <summary>
        /// Gets or sets BT Tab Visibility
        /// </summary>
        public Visibility BTTabVisibility
        {
            get
            {
                return _btTabVisibility;
            }

            set
            {
                _btTabVisibility = value;
                this.NotifyPropertyChanged("BTTabVisibility");
            }
        }

        /// <summary>
        /// Gets or sets  Network Tab Visibility
        /// </summary>
        public Visibility NetworkTabVisibility
        {
            get
            {
                return _networkTabVisibility;
            }

            set
            {
                _networkTabVisibility = value;
                this.NotifyPropertyChanged("NetworkTabVisibility");
            }
        }

        /// <summary>
        /// Gets or sets _factoryTabVisibility Visibility
        /// </summary>
        public Visibility FactoryTabVisibility
        {
            get
            {
                return _factoryTabVisibility;
            }

            set
            {
                _factoryTabVisibility = value;
                this.NotifyPropertyChanged("FactoryTabVisibility");
            }
        }

        /// <summary>
        /// Gets or sets GrdContentEffect as the blur effect while  doing the thread processing
        /// </summary>
        public int GrdContentEffect
        {
            get
            {
                return _grdContentEffect;
            }

            set
            {
                _grdContentEffect = value;
                this.NotifyPropertyChanged("GrdContentEffect");
            }
        }

        /// <summary>
        /// Gets or sets EnableApplyButton and its enable the Apply button as it required for some tabs
        /// </summary>
        public bool EnableApplyButton
        {
            get
            {
                return _enableApplyButton;
            }

            set
            {
                _enableApplyButton = value;
                this.NotifyPropertyChanged("EnableApplyButton");
            }
        }
        #endregion

        #region Public Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigUtilityRootViewModel"/> class.
        /// </summary>
        public ConfigUtilityRootViewModel()
        {
            try
            {
                // Any exception in these steps is logged and stops the rest, so the commands, the
                // authentication map, the culture and IsPCConfigInvoked may be left unset.
                // GetEntryAssembly returns null when there is no managed entry assembly, which
                // makes this line throw.
                Constants.PCConfigExeName = Assembly.GetEntryAssembly().GetName().Name;
                _bncModelInitialization = new BNCModelInitialization("ConfigUtilityRootViewModel");
                _cmdApply = new RelayCommand(OnClickApply);
                _cmdOK = new RelayCommand(OnClickOK);
                _commandCancel = new RelayCommand(OnClickCancel);
                AuthenticationTypeAndControls();
                // With no argument the value is Collapsed, so the busy overlay starts hidden.
                MakeProcessAnimationVisible();
                CheckForLanguageCulture();
                BNCDataProvider.IsPCConfigInvoked = true;
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }

        #endregion Public Constructor

        #region Private Method

        /// <summary>
        /// Reading the xml file to get the culture code
        /// </summary>
        private void CheckForLanguageCulture()
        {
            try
            {
                #region Read Config.xml

                _configDoc = new XmlDocument();
                // With no resolver, Load does not fetch external DTDs or entities referenced by
                // the file.
                _configDoc.XmlResolver = null;
                _configDoc.Load(Constants.ApplicationDir + Constants.BackSlashPreRequisites + Constants.ConfigXMLFilePath);
                _elemList = _configDoc.GetElementsByTagName("InstalledCulture");
                // The culture is the first attribute of the first InstalledCulture element. With
                // no such element the indexer returns null and "en-US" is used. An element without
                // attributes throws here and leaves LanguageCulture null.
                LanguageCulture =
                    _elemList[0] != null ?
                   _elemList[0].Attributes[0].Value : "en-US";
                BNCLog.WriteLogMsg(Constants.LanguageCulture + Constants.CplonSpace + LanguageCulture);
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }

            #endregion Read Config.xml
        }

        /// <summary>
        /// When the Apply Button Clicked it will be save the values into CV device.
        /// </summary>
        private void OnClickApply()
        {
            // A wait cursor means a read or apply workflow is running, and clicks are ignored
            // until it is restored.
            if (Mouse.OverrideCursor != Cursors.Wait)
            {
                // Apply never closes the application, whatever an earlier click left here.
                _hasToShutTheApplication = false;
                this.SavaAllDataIntoDevice();
            }
        }

        /// <summary>
        /// SavaAllDataIntoDevice
        /// </summary>
        private void SavaAllDataIntoDevice()
        {
            try
            {
                // Each tab either picks its apply workflow and clears its changed flag, or sets
                // _hasToShutTheApplication and returns without starting a worker. OK sets that
                // flag too and Apply clears it, so only OK's workflow calls TurnOff.
                switch (CurrentTabOpend)
                {
                    case "NetworkSettings":

                        #region WiFiTab

                        if (this.IsNetworkSettingsDataChanged)
                        {
                            if (BNCDataProvider.IsBNCWiFiEnabled || BNCDataProvider.IsBNCEthernetEnabled)
                            {
                                // CurrentWF is static. The workflow name is assigned before
                                // StartProcess runs below.
                                BNCModel.ProgressProcessModel.CurrentWF = "PCConfigNetworkSettingsApplyButtonWF";
                                // The flag is cleared before the workflow runs, so Cancel will not
                                // ask about unsaved changes even if the apply then fails.
                                IsNetworkSettingsDataChanged = false;
                            }
                            else
                            {
                                // Changes exist, but neither Wi-Fi nor Ethernet is enabled on the
                                // device, so nothing is sent.
                                _hasToShutTheApplication = true;
                                return;
                            }
                        }
                        else
                        {
                            _hasToShutTheApplication = true;
                            return;
                        }

                        break;

                    #endregion WiFiTab

                    #region WiFiDirectTab

                    case "WiFiDirectSettings":
                        if (IsWiFiDirectDataChanged && BNCDataProvider.IsBNCWiFiDirectEnabled)
                        {
                            BNCModel.ProgressProcessModel.CurrentWF = "PCConfigWiFiDirectApplyButtonWF";
                            IsWiFiDirectDataChanged = false;
                        }
                        else
                        {
                            _hasToShutTheApplication = true;
                            return;
                        }

                        break;

                    #endregion WiFiDirectTab

                    #region BTTab

                    case "BluetoothSettings":
                        if (IsBluetoothDataChanged && BNCDataProvider.IsBNCBTEnabled)
                        {
                            BNCModel.ProgressProcessModel.CurrentWF = "PCConfigPCConfigBlueToothApplyButtonWF";
                            IsBluetoothDataChanged = false;
                        }
                        else
                        {
                            _hasToShutTheApplication = true;
                            return;
                        }

                        break;

                        #endregion BTTab

                    // For an unknown tab nothing is applied and the shutdown flag is left as it
                    // was. OnClickOK still closes, because no workflow was triggered.
                    default:
                        return;
                }

                #region BackGroundWork

                // This is set before the worker starts, so OnClickOK leaves closing to
                // WorkerRunWorkerCompleted.
                this._wfGotTriggered = true;
                MakeProcessAnimationVisible(Visibility.Visible);
                ProcessWheelText = "Applying_Settings_Cont";
                _worker = new BackgroundWorker() { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
                _worker.DoWork += WorkerDoWork;
                _worker.RunWorkerCompleted += WorkerRunWorkerCompleted;
                BNCModelInitialization.BncDataProvider.ProgressProcessModel = null;
                BNCModelInitialization.BncDataProvider.StartProcess(_worker, out _output, out _progressValue);
            }
            #endregion BackGroundWork
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Perform a background operation.
        /// </summary>
        /// <param name="sender">where the call came from</param>
        /// <param name="e">DoWorkEventArgs Arguments</param>
        private void WorkerDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var worker = sender as BackgroundWorker;
                var processProgressParam = e.Argument as ProgressProcessModel;
                var result = 0;
                MakeProcessAnimationVisible(Visibility.Visible);

                // For Each Status List
                foreach (int progress in processProgressParam)
                {
                    // Unlike the Bluetooth read loop, cancellation is checked before the error
                    // flag; both paths set the same Cancel and Result.
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        result = progress;
                        e.Result = result;
                        break;
                    }

                    if (BNCDataProvider.IsErrorOccured)
                    {
                        e.Cancel = true;
                        result = progress;
                        e.Result = result;
                        break;
                    }

                    if (worker.WorkerReportsProgress)
                    {
                        // For example, step 2 of ProgressValue 8 reports 25, with the text built
                        // from Constants.InProgressOf using 2 and 8.
                        int progressValue = (int)((float)progress / (float)processProgressParam.ProgressValue * 100);
                        string processText = string.Format(Constants.InProgressOf, progress, processProgressParam.ProgressValue);
                        worker.ReportProgress(progressValue, processText);

                        // The connection status is checked after each report. A lost connection
                        // stops the loop without setting IsErrorOccured here. The completion
                        // handler therefore treats it as an error only if that flag is set
                        // elsewhere. Reaching ProgressValue also stops the loop without asking the
                        // sequence for more steps.
                        if (ProgressProcessModel.CurrentStatus == "Unable_To_Establish_Connection")
                        {
                            e.Cancel = true;
                            result = progress;
                            e.Result = result;
                            break;
                        }
                        else if (progress == processProgressParam.ProgressValue)
                        {
                            result = progress;
                            e.Result = result;
                            break;
                        }
                    }

                    result = progress;
                }

                e.Result = result;
            }
            catch (Exception ex)
            {
                // The completion handler then reports the failure instead of success.
                BNCDataProvider.IsErrorOccured = true;
                BNCLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// This event handler deals with the results of the  background operation.
        /// </summary>
        /// <param name="sender">where the call came from</param>
        /// <param name="e">RunWorkerCompletedEventArgs Arguments</param>
        private void WorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // The overlay is hidden and the trigger flag cleared before any message box, so
                // both are reset even on the early return.
                MakeProcessAnimationVisible();
                this._wfGotTriggered = false;
                if (BNCDataProvider.IsErrorOccured)
                {
                    // For codes 1 and 2 the message is shown with needToClose set, and this
                    // handler returns without calling TurnOff or disabling Apply.
                    if (CheckForError())
                    {
                        return;
                    }

                    // Other error codes show this message and return too, so no success message
                    // follows and the window stays open.
                    ShowMessageBox(Constants.MessageBNCNotPresent, ImageType.Information, ButtonsType.OK);
                    return;
                }

                // ChangePINIsDone is set by the Bluetooth tab's Change PIN button and cleared only
                // by that tab's Cancel. A later apply on that tab shows this message again until
                // Cancel clears it.
                if (this.CurrentTabOpend == "BluetoothSettings" && this.ChangePINIsDone)
                {
                    ShowMessageBox(Constants.MessageChangePINSuccess, ImageType.Success, ButtonsType.OK);
                }

                // OK sets the flag and closes once the apply finishes. Apply leaves the window
                // open with the button disabled.
                if (_hasToShutTheApplication)
                {
                    TurnOff();
                }
                else
                {
                    EnableDisableButtons(false);
                }
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// CheckForError to handle the error
        /// </summary>
        /// <returns>Bool</returns>
        public bool CheckForError()
        {
            // Code 1 is a lost USB connection and code 2 a missing device; both are shown with
            // needToClose set. Any other code returns false, and the caller shows its own message.
            switch (BNCDataProvider.Errorcode)
            {
                case 1:
                    ShowMessageBox(Constants.MessageUSBConnectionLost, ImageType.Information, ButtonsType.OK, true);
                    return true;
                case 2:
                    ShowMessageBox(Constants.MessageBNCNotPresent, ImageType.Error, ButtonsType.OK, true);
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Authenication Type and Controls
        /// </summary>
        private void AuthenticationTypeAndControls()
        {
            try
            {
                /* To load the Enterprise Authentication Type and Its controls into disctionary  _enterpriseAuthenticationTypesList*/
                /* Which will be used to load the EAP Types for SecurityMode for WEP and WPA */
                foreach (var key in BNCModelInitialization.GlobalSettingsProvider.EnterpriseAuthenticationTypesList)
                {
                    // Names not listed here are skipped. A name repeated in the provider list
                    // makes Dictionary.Add throw; the catch logs it, and the map is never
                    // published to GlobalSettingsProvider.
                    switch (key)
                    {
                        case "EAP-TLS":
                            {
                                _enterpriseAuthenticationTypesList.Add(key, BNCModelInitialization.GlobalSettingsProvider.EAPTLSList);
                                break;
                            }

                        case "EAP-TTLS-PAP":
                            {
                                _enterpriseAuthenticationTypesList.Add(key, BNCModelInitialization.GlobalSettingsProvider.EAPTTLSPAPList);
                                break;
                            }

                        case "EAP-TTLS-CHAP":
                            {
                                _enterpriseAuthenticationTypesList.Add(key, BNCModelInitialization.GlobalSettingsProvider.EAPTTLSCHAPList);
                                break;
                            }

                        case "EAP-TTLS-MS-CHAP-V2":
                            {
                                _enterpriseAuthenticationTypesList.Add(key, BNCModelInitialization.GlobalSettingsProvider.EAPTTLSMSCHAPV2List);
                                break;
                            }

                        case "EAP-PEAP-GTC":
                            {
                                _enterpriseAuthenticationTypesList.Add(key, BNCModelInitialization.GlobalSettingsProvider.EAPPEAPGTCList);
                                break;
                            }

                        case "EAP-PEAP-MS-CHAP-V2":
                            {
                                _enterpriseAuthenticationTypesList.Add(key, BNCModelInitialization.GlobalSettingsProvider.EAPPEAPMSCHAPV2List);
                                break;
                            }

                        case "EAP-PEAP-TLS":
                            {
                                _enterpriseAuthenticationTypesList.Add(key, BNCModelInitialization.GlobalSettingsProvider.EAPPEAPTLSList);
                                break;
                            }

                        case "EAP-FAST-PAC":
                            {
                                _enterpriseAuthenticationTypesList.Add(key, BNCModelInitialization.GlobalSettingsProvider.EAPFASTPACList);
                                break;
                            }

                        case "EAP-FAST-TLS":
                            {
                                _enterpriseAuthenticationTypesList.Add(key, BNCModelInitialization.GlobalSettingsProvider.EAPFASTTLSList);
                                break;
                            }
                    }
                }

                // This is reached only after every listed name has been added.
                BNCModelInitialization.GlobalSettingsProvider.AuthenticationTypeAndControls = _enterpriseAuthenticationTypesList;
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// When the OK Button clicked it will apply the value into device and close the application
        /// </summary>
        private void OnClickOK()
        {
            if (Mouse.OverrideCursor != Cursors.Wait)
            {
                // The flag is set before the save, so WorkerRunWorkerCompleted closes the
                // application once the apply finishes.
                _hasToShutTheApplication = true;
                this.SavaAllDataIntoDevice();
                // No workflow started because nothing changed, the device feature is off, or the
                // tab is unknown, so close now.
                if (this._wfGotTriggered == false)
                {
                    TurnOff();
                }
            }
        }

        /// <summary>
        /// When the cancel button clicked it will close the application.
        /// </summary>
        private void OnClickCancel()
        {
            #region OnClickCancel

            try
            {
                switch (CurrentTabOpend)
                {
                    case "NetworkSettings":
                        if (IsNetworkSettingsDataChanged)
                        {
                            // Only Yes closes; No or a dismissed box keeps the window open. Tabs
                            // without changes, and unknown tabs, close without asking. On the
                            // Bluetooth tab IsBluetoothDataChanged follows the Apply button, so
                            // any valid form prompts.
                            MessageBoxResult messageBoxResult = ShowMessageBox(Constants.MessageExitWithoutSave, ImageType.Information, ButtonsType.YesNo);
                            if (messageBoxResult == MessageBoxResult.No || messageBoxResult == MessageBoxResult.Cancel)
                            {
                                return;
                            }
                        }

                        break;
                    case "WiFiDirectSettings":
                        if (IsWiFiDirectDataChanged)
                        {
                            MessageBoxResult messageResult = ShowMessageBox(Constants.MessageExitWithoutSave, ImageType.Information, ButtonsType.YesNo);
                            if (messageResult == MessageBoxResult.No || messageResult == MessageBoxResult.Cancel)
                            {
                                return;
                            }
                        }

                        break;

                    case "BluetoothSettings":
                        if (IsBluetoothDataChanged)
                        {
                            MessageBoxResult bluetoothMessageBoxResult = ShowMessageBox(Constants.MessageExitWithoutSave, ImageType.Information, ButtonsType.YesNo);
                            if (bluetoothMessageBoxResult == MessageBoxResult.No || bluetoothMessageBoxResult == MessageBoxResult.Cancel)
                            {
                                return;
                            }
                        }

                        break;
                }

                TurnOff();
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }
        #endregion OnClickCancel

        /// <summary>
        /// Notifying whenever the property change.
        /// </summary>
        /// <param name="propertyName">propertyName</param>
        private void NotifyPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Internal Method

        /// <summary>
        /// This Method to make the process animation with text Loading.
        /// </summary>
        /// <param name="processVisibility">Visibility processVisibility</param>
        internal void MakeProcessAnimationVisible(Visibility processVisibility = Visibility.Collapsed)
        {
            GrdProcessRunningVisibility = processVisibility;
        }
        #endregion

        #region Public Method

        /// <summary>
        /// Function to EnableDisableButtons
        /// </summary>
        /// <param name="apply">Boolean to Apply</param>
        public void EnableDisableButtons(bool apply = true)
        {
            // This is the only writer of EnableApplyButton in this class; called with no argument
            // it enables Apply.
            EnableApplyButton = apply;
        }

        /// <summary>
        /// FillDefaultValuesForIpFields fill the IP values in the text field
        /// </summary>
        internal void FillDefaultValuesForIPFields()
        {
            // This resets the static address fields to null and turns DHCP on.
            BNCDataProvider.BPSIpAddress = null;
            BNCDataProvider.BNCSubnetMask = null;
            BNCDataProvider.BNCGateway = null;
            BNCDataProvider.BPSPrimaryDNSServer = null;
            BNCDataProvider.BPSSecondaryDNSServer = null;
            BNCDataProvider.IsPCDHCPEnabled = true;
        }

        /// <summary>
        /// RefreshGeneralSettings
        /// </summary>
        internal void RefreshGeneralSettings()
        {
            try
            {
                // The delegate is invoked without a null check. An unassigned delegate throws
                // NullReferenceException, which the catch logs.
                RefreshGeneralSettingsData();
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }
        #endregion

    }
}
