#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using BNCModel;
using BNCModel.Utilities;
using MvvmFramework.Command;
using Cursors = System.Windows.Input.Cursors;
using DialogResult = System.Windows.Forms.DialogResult;
using Keyboard = System.Windows.Input.Keyboard;
using MessageBox = System.Windows.MessageBox;
using Mouse = System.Windows.Input.Mouse;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using UserControl = System.Windows.Controls.UserControl;

#endregion

namespace PCConfigUtilityViewModel
{
    /// <summary>
    ///     Class WiFiSettingsViewModel
    /// </summary>
    public class WiFiSettingsViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The workflow of the last scan or connect. WorkerDoWork and CheckForError read the static
        /// ProgressProcessModel.CurrentStatus, not this field.
        /// </summary>
        public ProgressProcessModel ProgressProcessModel;
        /// <summary>
        ///     The _connect enabled
        /// </summary>
        private bool _connectEnabled;

        /// <summary>
        ///     The _other enable
        /// </summary>
        private bool _otherEnable;

        /// <summary>
        ///     The _refresh enable
        /// </summary>
        private bool _refreshEnable;

        /// <summary>
        ///     The _personal checked
        /// </summary>
        private bool _personalChecked;

        /// <summary>
        ///     The _enterprise checked
        /// </summary>
        private bool _enterpriseChecked;

        /// <summary>
        ///     The _PWDO personal nw passkey enabled
        /// </summary>
        private bool _pwdOPersonalNWPasskeyEnabled;

        /// <summary>
        ///     The _PWD personal nw passkey enabled
        /// </summary>
        private bool _pwdPersonalNWPasskeyEnabled;

        /// <summary>
        ///     The _client private key enabled
        /// </summary>
        private bool _clientPrivateKeyEnabled;

        /// <summary>
        ///     The _private key password enable
        /// </summary>
        private bool _privateKeyPasswordEnabled;

        /// <summary>
        ///     The _wifi tab
        /// </summary>
        private bool _wifiTabEnabled;

        /// <summary>
        ///     The _restore connected network
        /// </summary>
        private bool _restoreConnectedNetwork;

        private bool _enterpriseNWRBEnabled;

        /// <summary>
        /// Stays false until the first certificate check has run, so that check never calls
        /// ClearPassword.
        /// </summary>
        private bool _isLoadedFirstTime;
        /// <summary>
        ///     The _cmd connect
        /// </summary>
        private readonly ICommand _cmdConnect;

        /// <summary>
        ///     The _cmd refresh
        /// </summary>
        private readonly ICommand _cmdRefresh;

        /// <summary>
        ///     The _cmd other
        /// </summary>
        private readonly ICommand _cmdOther;

        /// <summary>
        ///     The _cmd other personal
        /// </summary>
        private readonly ICommand _cmdOtherPersonal;

        /// <summary>
        ///     The _cmd other enterprise
        /// </summary>
        private readonly ICommand _cmdOtherEnterprise;

        /// <summary>
        ///     The _command client private key
        /// </summary>
        private readonly ICommand _cmdClientPrivateKey;

        /// <summary>
        ///     The _command client certificate
        /// </summary>
        private readonly ICommand _cmdClientCertificate;

        /// <summary>
        ///     The _command certificate authority
        /// </summary>
        private readonly ICommand _cmdCertificateAuthority;

        /// <summary>
        ///     The _selected grid index
        /// </summary>
        private int _selectedGridIndex;

        /// <summary>
        ///     The _connected index
        /// </summary>
        private int _connectedIndex;

        /// <summary>
        ///     The _progress value
        /// </summary>
        private int _progressValue = 100;

        /// <summary>
        ///     The _output
        /// </summary>
        private string _output;

        /// <summary>
        ///     The _enterprise authentication type selected
        /// </summary>
        private string _enterpriseAuthenticationTypeSelected;

        /// <summary>
        ///     The _enterprise security type selected
        /// </summary>
        private string _enterpriseSecurityTypeSelected;

        /// <summary>
        ///     The _personal security type selected
        /// </summary>
        private string _personalSecurityTypeSelected;

        /// <summary>
        ///     The _selected network name
        /// </summary>
        private string _selectedNetworkName;

        /// <summary>
        ///     The _selected security
        /// </summary>
        private string _selectedSecurity;

        /// <summary>
        ///     The _personal NW passkey
        /// </summary>
        private string _personalNWPasskey;

        /// <summary>
        ///     The _other personal NW passkey
        /// </summary>
        private string _otherPersonalNWPasskey;

        /// <summary>
        ///     The _TXT o personal NW name
        /// </summary>
        private string _txtOPersonalNWName;

        /// <summary>
        ///     The _TXT cirtificate authority
        /// </summary>
        private string _txtCirtificateAuthority;

        /// <summary>
        ///     The _TXT client cirtificate
        /// </summary>
        private string _txtClientCirtificate;

        /// <summary>
        ///     The _TXT client private key
        /// </summary>
        private string _txtClientPrivateKey;

        /// <summary>
        ///     The _TXT o enterprise NW name
        /// </summary>
        private string _txtOEnterpriseNWName;

        /// <summary>
        ///     The _enterprise user name
        /// </summary>
        private string _enterpriseUserName;

        /// <summary>
        ///     The _enterprise password
        /// </summary>
        private string _enterprisePassword;

        /// <summary>
        ///     The _enterprise private key password
        /// </summary>
        private string _enterprisePrivateKeyPassword;

        /// <summary>
        ///     The _connected SSID
        /// </summary>
        private string _connectedSSID;

        /// <summary>
        ///     The _grid data
        /// </summary>
        private ObservableCollection<NetworkScanListDetails> _gridData;

        /// <summary>
        /// The _bnc wi fi security validator
        /// </summary>
        private readonly BNCWiFiSecurityValidator _bncWiFiSecurityValidator;

        /// <summary>
        /// The _config utility root view model
        /// </summary>
        private readonly ConfigUtilityRootViewModel _configUtilityRootViewModel;

        /// <summary>
        /// The _worker
        /// </summary>
        private BackgroundWorker _worker;

        /// <summary>
        /// The _worker connect
        /// </summary>
        private BackgroundWorker _workerConnect;

        /// <summary>
        ///     The _GRD personal setting visibility
        /// </summary>
        private Visibility _grdPersonalSettingVisibility;

        /// <summary>
        ///     The _GRD enterprise setting visibility
        /// </summary>
        private Visibility _grdEnterpriseSettingVisibility;

        /// <summary>
        ///     The _GRD other network visibility
        /// </summary>
        private Visibility _grdOtherNetworkVisibility;

        /// <summary>
        ///     The _GRD other enterprise network visibility
        /// </summary>
        private Visibility _grdOtherEnterpriseNetworkVisibility;

        /// <summary>
        ///     The _GRD other personal network visibility
        /// </summary>
        private Visibility _grdOtherPersonalNetworkVisibility;

        /// <summary>
        ///     The _identity controls visibility
        /// </summary>
        private Visibility _identityControlsVisibility;

        /// <summary>
        ///     The _password controls visibility
        /// </summary>
        private Visibility _passwordControlsVisibility;

        /// <summary>
        ///     The _client certificate controls visibility
        /// </summary>
        private Visibility _clientCertificateControlsVisibility;

        /// <summary>
        ///     The _private key controls visibility
        /// </summary>
        private Visibility _privateKeyControlsVisibility;

        /// <summary>
        ///     The _CA certificate controls visibility
        /// </summary>
        private Visibility _caCertificateControlsVisibility;

        /// <summary>
        ///     The _CA certificate controls optional visibility
        /// </summary>
        private Visibility _caCertificateControlsOptionalVisibility;

        /// <summary>
        ///     The _private key password controls visibility
        /// </summary>
        private Visibility _privateKeyPasswordControlsVisibility;

        /// <summary>
        ///     The _private key password controls optional visibility
        /// </summary>
        private Visibility _privateKeyPasswordControlsOptionalVisibility;

        /// <summary>
        ///     The _warning stack panel visibility
        /// </summary>
        private Visibility _warningStackPanelVisibility;

        /// <summary>
        ///     The _network properties group visibility
        /// </summary>
        private Visibility _networkPropertiesGroupVisibility;

        /// <summary>
        ///     Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///     Initializes a new instance of the <see cref="WiFiSettingsViewModel" /> class.
        /// </summary>
        /// <param name="configUtilityRootViewModel">The config utility root view model.</param>
        public WiFiSettingsViewModel(ConfigUtilityRootViewModel configUtilityRootViewModel)
        {
            // Order matters here. The security defaults come before LoadAllControlsInDefaultMode,
            // and the authentication type is set last: its setter clears fields and runs the first
            // certificate check before the view can set ClearPassword.
            _configUtilityRootViewModel = configUtilityRootViewModel;
            _cmdConnect = new RelayCommand(OnClickConnect);
            _cmdRefresh = new RelayCommand(OnClickRefresh);
            _cmdOther = new RelayCommand(OnClickOther);
            _cmdClientPrivateKey = new RelayCommand(OnClickClientPrivateKeyBrowse);
            _cmdClientCertificate = new RelayCommand(OnClickClientCertificateBrowse);
            _cmdCertificateAuthority = new RelayCommand(OnClickCertificateAuthorityBrowse);
            _cmdOtherPersonal = new RelayCommand(OnClickOtherPersonal);
            _cmdOtherEnterprise = new RelayCommand(OnClickOtherEnterprise);
            _bncWiFiSecurityValidator = new BNCWiFiSecurityValidator();
            // Each provider list needs at least one entry, or indexing [0] throws.
            EnterpriseSecurityTypeSelected = EnterpriseSecurityList[0];
            PersonalSecurityTypeSelected = PersonalSecurityTypesList[0];
            LoadAllControlsInDefaultMode();
            EnterpriseAuthenticationTypeSelected = EnterpriseAuthenticationTypeList[0];
        }

        #region Commands

        /// <summary>
        ///     Gets the command connect.
        /// </summary>
        /// <value>The command connect.</value>
        public ICommand CommandConnect
        {
            get { return _cmdConnect; }
        }

        /// <summary>
        ///     Gets the command refresh.
        /// </summary>
        /// <value>The command refresh.</value>
        public ICommand CommandRefresh
        {
            get { return _cmdRefresh; }
        }

        /// <summary>
        ///     Gets the command other.
        /// </summary>
        /// <value>The command other.</value>
        public ICommand CommandOther
        {
            get { return _cmdOther; }
        }

        /// <summary>
        ///     Gets the command other personal.
        /// </summary>
        /// <value>The command other personal.</value>
        public ICommand CommandOtherPersonal
        {
            get { return _cmdOtherPersonal; }
        }

        /// <summary>
        ///     Gets the command other enterprise.
        /// </summary>
        /// <value>The command other enterprise.</value>
        public ICommand CommandOtherEnterprise
        {
            get { return _cmdOtherEnterprise; }
        }

        /// <summary>
        ///     Gets the command browse CA cirtificate.
        /// </summary>
        /// <value>The command browse CA cirtificate.</value>
        public ICommand CommandCertificateAuthority
        {
            get { return _cmdCertificateAuthority; }
        }

        /// <summary>
        ///     Gets the command browse client cirtificate.
        /// </summary>
        /// <value>The command browse client cirtificate.</value>
        public ICommand CommandClientCertificate
        {
            get { return _cmdClientCertificate; }
        }

        /// <summary>
        ///     Gets the command browse client private key.
        /// </summary>
        /// <value>The command browse client private key.</value>
        public ICommand CommandClientPrivateKey
        {
            get { return _cmdClientPrivateKey; }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Set by the view. RegainPassword is called when a connected network is restored;
        /// ClearPassword is called after a failed connect and on certificate changes after the
        /// first.
        /// </summary>
        public WiFiSettingsViewModel.RegainPasswordField RegainPassword { get; set; }
        public WiFiSettingsViewModel.ClearPasswordField ClearPassword { get; set; }

        /// <summary>
        ///     Gets the enterprise authentication type list.
        /// </summary>
        /// <value>The enterprise authentication type list.</value>
        public List<string> EnterpriseAuthenticationTypeList
        {
            get { return BNCModelInitialization.GlobalSettingsProvider.EnterpriseAuthenticationTypesList; }
        }

        /// <summary>
        ///     Gets the personal security list.
        /// </summary>
        /// <value>The personal security list.</value>
        public List<string> PersonalSecurityTypesList
        {
            get { return BNCModelInitialization.GlobalSettingsProvider.PersonalNetworkSecurityList; }
        }

        /// <summary>
        ///     Gets the ENTERPRISE security list.
        /// </summary>
        /// <value>The ENTERPRISE security list.</value>
        public List<string> EnterpriseSecurityList
        {
            get { return BNCModelInitialization.GlobalSettingsProvider.EnterpriseNetworkSecurityList; }
        }

        /// <summary>
        ///     Gets or sets the enterprise authentication type selected.
        /// </summary>
        /// <value>The enterprise authentication type selected.</value>
        public string EnterpriseAuthenticationTypeSelected
        {
            get { return _enterpriseAuthenticationTypeSelected; }
            set
            {
                _enterpriseAuthenticationTypeSelected = value;
                NotifyPropertyChanged("EnterpriseAuthenticationTypeSelected");
                // The provider is updated before the lookup, so it holds the new type even if the
                // lookup throws.
                BNCDataProvider.EnterpriseAuthenticationType = value;

                // Every authentication type must have all seven keys used below, or the lookup
                // throws KeyNotFoundException.
                var controlsVisibility = BNCModelInitialization.GlobalSettingsProvider.AuthenticationTypeAndControls[value];
                ChangeTheVisibilityDependsOnSelectedAuthenticationType(controlsVisibility["Identity"],
                                                                           controlsVisibility["Password"],
                                                                           controlsVisibility["CA_Cert"],
                                                                           controlsVisibility["Client_Cert"],
                                                                           controlsVisibility["Private_Key"],
                                                                           controlsVisibility["Private_Key_Password"],
                                                                           controlsVisibility["PAC"]);
                // Clearing runs after the visibility change, so fields from the previous type do
                // not carry over. Each cleared field reruns the Connect checks.
                MakeAllFieldsClear();
            }
        }

        /// <summary>
        ///     Gets the enterprise security type selected.
        /// </summary>
        /// <value>The enterprise security type selected.</value>
        public string EnterpriseSecurityTypeSelected
        {
            get { return _enterpriseSecurityTypeSelected; }
            set
            {
                _enterpriseSecurityTypeSelected = value;
                NotifyPropertyChanged("EnterpriseSecurityTypeSelected");
                BNCDataProvider.OtherEnterpriseSecurity = value;
            }
        }

        /// <summary>
        ///     Gets the personal security type selected.
        /// </summary>
        /// <value>The personal security type selected.</value>
        public string PersonalSecurityTypeSelected
        {
            get { return _personalSecurityTypeSelected; }
            set
            {
                _personalSecurityTypeSelected = value;
                NotifyPropertyChanged("PersonalSecurityTypeSelected");
                // Passkey entry is enabled for every type except Constants.None.
                PwdOPersonalNWPasskeyEnabled = value != Constants.None;
                BNCDataProvider.OtherPersonalSecurity = value;

                if ((!PwdOPersonalNWPasskeyEnabled && !string.IsNullOrEmpty(TxtOPersonalNWName)) ||
                    (_bncWiFiSecurityValidator.GetSecurityFromIndexAndValidatePasskey(PersonalSecurityTypeSelected, OtherPersonalNWPasskey) &&
                     !string.IsNullOrEmpty(TxtOPersonalNWName)))
                {
                    ConnectEnabled = true;
                }
                else
                {
                    ConnectEnabled = false;
                }
            }
        }

        /// <summary>
        ///     Gets the name of the selected network.
        /// </summary>
        /// <value>The name of the selected network.</value>
        public string SelectedNetworkName
        {
            get { return _selectedNetworkName; }
            set
            {
                _selectedNetworkName = value; NotifyPropertyChanged("SelectedNetworkName");
                ValidationForPersonalNetworkData();
            }
        }

        /// <summary>
        ///     Gets the selected security.
        /// </summary>
        /// <value>The selected security.</value>
        public string SelectedSecurity
        {
            get { return _selectedSecurity; }
            set
            {
                _selectedSecurity = value; NotifyPropertyChanged("SelectedSecurity");
            }
        }

        /// <summary>
        ///     Gets or sets the _PWD personal nw passkey.
        /// </summary>
        /// <value>The _PWD personal nw passkey.</value>
        public string PersonalNWPasskey
        {
            get { return _personalNWPasskey; }
            set
            {
                _personalNWPasskey = value;
                // With passkey entry disabled, any value turns Connect on. The security comes from
                // the selected network's "BNCSecurity", or is null with no network selected.
                if (!PwdPersonalNWPasskeyEnabled ||
                    _bncWiFiSecurityValidator.GetSecurityFromIndexAndValidatePasskey(
                        BNCDataProvider.CurrentSelectedWiFiList != null ? BNCDataProvider.CurrentSelectedWiFiList["BNCSecurity"] : null,
                        value))
                {
                    ConnectEnabled = true;
                    // The provider keeps only passkeys that reach this branch; a rejected one
                    // leaves the last stored value.
                    BNCDataProvider.CurrentPasskeyEntered = value;
                }
                else
                {
                    ConnectEnabled = false;
                }
            }
        }

        /// <summary>
        ///     Gets the other personal nw passkey.
        /// </summary>
        /// <value>The other personal nw passkey.</value>
        public string OtherPersonalNWPasskey
        {
            get { return _otherPersonalNWPasskey; }
            set
            {
                _otherPersonalNWPasskey = value;
                // A hidden personal network needs a name and a passkey the validator accepts for
                // the chosen security.
                if (!string.IsNullOrEmpty(TxtOPersonalNWName) &&
                    _bncWiFiSecurityValidator.GetSecurityFromIndexAndValidatePasskey(PersonalSecurityTypeSelected, value))
                {
                    ConnectEnabled = true;
                    BNCDataProvider.CurrentPasskeyEntered = value;
                }
                else
                {
                    ConnectEnabled = false;
                }
            }
        }

        /// <summary>
        ///     Gets the TXT o personal NW name.
        /// </summary>
        /// <value>The TXT o personal NW name.</value>
        public string TxtOPersonalNWName
        {
            get { return _txtOPersonalNWName; }
            set
            {
                _txtOPersonalNWName = value;
                NotifyPropertyChanged("TxtOPersonalNWName");
                BNCDataProvider.OtherPersonalSSID = value;
                // Mirrors the passkey setter, so Connect ends up the same whichever field is
                // filled last.
                if (!string.IsNullOrEmpty(value)
                    && (!PwdOPersonalNWPasskeyEnabled ||
                        _bncWiFiSecurityValidator.GetSecurityFromIndexAndValidatePasskey(PersonalSecurityTypeSelected, OtherPersonalNWPasskey)))
                {
                    ConnectEnabled = true;
                    return;
                }
                ConnectEnabled = false;
            }
        }

        /// <summary>
        ///     Gets the TXT o enterprise NW name.
        /// </summary>
        /// <value>The TXT o enterprise NW name.</value>
        public string TxtOEnterpriseNWName
        {
            get { return _txtOEnterpriseNWName; }
            set
            {
                _txtOEnterpriseNWName = value;
                NotifyPropertyChanged("TxtOEnterpriseNWName");

                // The provider's hidden enterprise SSID only takes non-empty names. An empty name
                // keeps the old SSID and turns Connect off.
                if (!string.IsNullOrEmpty(value))
                {
                    ValidationForPersonalNetworkData();
                    BNCDataProvider.OtherEnterpriseSSID = value;
                }
                else
                {
                    ConnectEnabled = false;
                }
            }
        }

        /// <summary>
        ///     Gets the TXT cirtificate authority.
        /// </summary>
        /// <value>The TXT cirtificate authority.</value>
        public string TxtCirtificateAuthority
        {
            get { return _txtCirtificateAuthority; }
            set
            {
                _txtCirtificateAuthority = value;
                NotifyPropertyChanged("TxtCirtificateAuthority");
                BNCDataProvider.EntprCertificateAuthority = value;
                ValidationForPersonalNetworkData();
            }
        }

        /// <summary>
        ///     Gets the TXT client cirtificate.
        /// </summary>
        /// <value>The TXT client cirtificate.</value>
        public string TxtClientCirtificate
        {
            get { return _txtClientCirtificate; }
            set
            {
                _txtClientCirtificate = value;
                NotifyPropertyChanged("TxtClientCirtificate");
                BNCDataProvider.EntprClientCertification = value;
                // Enables or disables the key file and key password fields to match the
                // certificate type.
                ValidateForEnablingDisablingOfCertificateControls();
            }
        }

        /// <summary>
        ///     Gets the TXT client private key.
        /// </summary>
        /// <value>The TXT client private key.</value>
        public string TxtClientPrivateKey
        {
            get { return _txtClientPrivateKey; }
            set
            {
                _txtClientPrivateKey = value;
                NotifyPropertyChanged("TxtClientPrivateKey");
                BNCDataProvider.EntprClientPrivateKey = value;
                ValidationForPersonalNetworkData();
            }
        }

        /// <summary>
        ///     Gets the name of the enterprise user.
        /// </summary>
        /// <value>The name of the enterprise user.</value>
        public string EnterpriseUserName
        {
            get { return _enterpriseUserName; }
            set
            {
                _enterpriseUserName = value;
                NotifyPropertyChanged("EnterpriseUserName");
                ValidationForPersonalNetworkData();
                // Empty values never overwrite the provider, so clearing the form keeps the last
                // entered user name for the connect run.
                BNCDataProvider.EnterpriseUserName = string.IsNullOrEmpty(value) ? BNCDataProvider.EnterpriseUserName : value;
            }
        }

        /// <summary>
        ///     Gets the enterprise password.
        /// </summary>
        /// <value>The enterprise password.</value>
        public string EnterprisePassword
        {
            get { return _enterprisePassword; }
            set
            {
                _enterprisePassword = value;
                NotifyPropertyChanged("EnterprisePassword");
                ValidationForPersonalNetworkData();
                // As with the user name, an empty value keeps the provider's stored password.
                BNCDataProvider.EnterprisePassword = string.IsNullOrEmpty(value) ? BNCDataProvider.EnterprisePassword : value;
            }
        }

        /// <summary>
        ///     Gets the enterprise private key password password.
        /// </summary>
        /// <value>The enterprise private key password password.</value>
        public string EnterprisePrivateKeyPassword
        {
            get { return _enterprisePrivateKeyPassword; }
            set
            {
                _enterprisePrivateKeyPassword = value;
                NotifyPropertyChanged("EnterprisePrivateKeyPasswordPassword");
                ValidationForPersonalNetworkData();
                // As with the user name, an empty value keeps the provider's stored key password.
                BNCDataProvider.EnterprisePrivateKeyPassword = string.IsNullOrEmpty(value) ? BNCDataProvider.EnterprisePrivateKeyPassword : value;
            }
        }

        /// <summary>
        ///     Gets the _PWD personal nw passkey enabled.
        /// </summary>
        /// <value>The _PWD personal nw passkey enabled.</value>
        public bool PwdPersonalNWPasskeyEnabled
        {
            get { return _pwdPersonalNWPasskeyEnabled; }
            set
            {
                _pwdPersonalNWPasskeyEnabled = value;
                NotifyPropertyChanged("PwdPersonalNWPasskeyEnabled");
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [_connect enabled].
        /// </summary>
        /// <value><c>true</c> if [_connect enabled]; otherwise, <c>false</c>.</value>
        public bool ConnectEnabled
        {
            get { return _connectEnabled; }
            set
            {
                _connectEnabled = value;
                NotifyPropertyChanged("ConnectEnabled");
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [refresh enable].
        /// </summary>
        /// <value><c>true</c> if [refresh enable]; otherwise, <c>false</c>.</value>
        public bool RefreshEnable
        {
            get { return _refreshEnable; }
            set
            {
                _refreshEnable = value;
                NotifyPropertyChanged("RefreshEnable");
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [other enable].
        /// </summary>
        /// <value><c>true</c> if [other enable]; otherwise, <c>false</c>.</value>
        public bool OtherEnable
        {
            get { return _otherEnable; }
            set
            {
                _otherEnable = value;
                NotifyPropertyChanged("OtherEnable");
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [personal checked].
        /// </summary>
        /// <value><c>true</c> if [personal checked]; otherwise, <c>false</c>.</value>
        public bool PersonalChecked
        {
            get { return _personalChecked; }
            set
            {
                _personalChecked = value;
                NotifyPropertyChanged("PersonalChecked");
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [enterprise checked].
        /// </summary>
        /// <value><c>true</c> if [enterprise checked]; otherwise, <c>false</c>.</value>
        public bool EnterpriseChecked
        {
            get { return _enterpriseChecked; }
            set
            {
                _enterpriseChecked = value;
                NotifyPropertyChanged("EnterpriseChecked");
            }
        }

        /// <summary>
        ///     Gets or sets the _PWDO personal nw passkey enabled.
        /// </summary>
        /// <value>The _PWDO personal nw passkey enabled.</value>
        public bool PwdOPersonalNWPasskeyEnabled
        {
            get { return _pwdOPersonalNWPasskeyEnabled; }
            set
            {
                _pwdOPersonalNWPasskeyEnabled = value;
                NotifyPropertyChanged("PwdOPersonalNWPasskeyEnabled");
            }
        }

        /// <summary>
        ///     Gets or sets the client private key enabled.
        /// </summary>
        /// <value>The client private key enabled.</value>
        public bool ClientPrivateKeyEnabled
        {
            get { return _clientPrivateKeyEnabled; }
            set
            {
                _clientPrivateKeyEnabled = value;
                NotifyPropertyChanged("ClientPrivateKeyEnabled");
            }
        }

        /// <summary>
        ///     Gets or sets the private key password enabled.
        /// </summary>
        /// <value>The private key password enabled.</value>
        public bool PrivateKeyPasswordEnabled
        {
            get { return _privateKeyPasswordEnabled; }
            set
            {
                _privateKeyPasswordEnabled = value;
                NotifyPropertyChanged("PrivateKeyPasswordEnabled");
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [WiFi tab enabled].
        /// </summary>
        /// <value><c>true</c> if [WiFi tab enabled]; otherwise, <c>false</c>.</value>
        public bool WiFiTabEnabled
        {
            get { return _wifiTabEnabled; }
            set
            {
                _wifiTabEnabled = value;
                NotifyPropertyChanged("WiFiTabEnabled");
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [ENTERPRISE network type radio button enabled].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [ENTERPRISE network type radio button enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool EnterpriseNWRBEnabled
        {
            get { return _enterpriseNWRBEnabled; }
            set
            {
                _enterpriseNWRBEnabled = value;
                NotifyPropertyChanged("EnterpriseNWRBEnabled");
            }
        }

        /// <summary>
        ///     Gets the _grid data.
        /// </summary>
        /// <value>The _grid data.</value>
        public ObservableCollection<NetworkScanListDetails> GridData
        {
            get { return _gridData; }
            set
            {
                _gridData = value;
                NotifyPropertyChanged("GridData");
            }
        }

        /// <summary>
        ///     Gets the GRD personal network visibility.
        /// </summary>
        /// <value>The GRD personal network visibility.</value>
        public Visibility GrdPersonalNetworkVisibility
        {
            get { return _grdPersonalSettingVisibility; }
            set
            {
                _grdPersonalSettingVisibility = value;
                NotifyPropertyChanged("GrdPersonalNetworkVisibility");
            }
        }

        /// <summary>
        ///     Gets the GRD enterprise network visibility.
        /// </summary>
        /// <value>The GRD enterprise network visibility.</value>
        public Visibility GrdEnterpriseNetworkVisibility
        {
            get { return _grdEnterpriseSettingVisibility; }
            set
            {
                _grdEnterpriseSettingVisibility = value;
                NotifyPropertyChanged("GrdEnterpriseNetworkVisibility");
            }
        }

        /// <summary>
        ///     Gets the GRD other network visibility.
        /// </summary>
        /// <value>The GRD other network visibility.</value>
        public Visibility GrdOtherNetworkVisibility
        {
            get { return _grdOtherNetworkVisibility; }
            set
            {
                _grdOtherNetworkVisibility = value;
                NotifyPropertyChanged("GrdOtherNetworkVisibility");
            }
        }

        /// <summary>
        ///     Gets the GRD other Enterprise network visibility.
        /// </summary>
        /// <value>The GRD other Enterprise network visibility.</value>
        public Visibility GrdOtherEnterpriseNetworkVisibility
        {
            get { return _grdOtherEnterpriseNetworkVisibility; }
            set
            {
                _grdOtherEnterpriseNetworkVisibility = value;
                NotifyPropertyChanged("GrdOtherEnterpriseNetworkVisibility");
            }
        }

        /// <summary>
        ///     Gets the GRD other personal network visibility.
        /// </summary>
        /// <value>The GRD other personal network visibility.</value>
        public Visibility GrdOtherPersonalNetworkVisibility
        {
            get { return _grdOtherPersonalNetworkVisibility; }
            set
            {
                _grdOtherPersonalNetworkVisibility = value;
                NotifyPropertyChanged("GrdOtherPersonalNetworkVisibility");
            }
        }

        /// <summary>
        ///     Gets the identity controls visibility.
        /// </summary>
        /// <value>The identity controls visibility.</value>
        public Visibility IdentityControlsVisibility
        {
            get { return _identityControlsVisibility; }
            set
            {
                _identityControlsVisibility = value;
                NotifyPropertyChanged("IdentityControlsVisibility");
            }
        }

        /// <summary>
        ///     Gets the password controls visibility.
        /// </summary>
        /// <value>The password controls visibility.</value>
        public Visibility PasswordControlsVisibility
        {
            get { return _passwordControlsVisibility; }
            set
            {
                _passwordControlsVisibility = value;
                NotifyPropertyChanged("PasswordControlsVisibility");
            }
        }

        /// <summary>
        ///     Gets the client certificate controls visibility.
        /// </summary>
        /// <value>The client certificate controls visibility.</value>
        public Visibility ClientCertificateControlsVisibility
        {
            get { return _clientCertificateControlsVisibility; }
            set
            {
                _clientCertificateControlsVisibility = value;
                NotifyPropertyChanged("ClientCertificateControlsVisibility");
            }
        }

        /// <summary>
        ///     Gets the private key controls visibility.
        /// </summary>
        /// <value>The private key controls visibility.</value>
        public Visibility PrivateKeyControlsVisibility
        {
            get { return _privateKeyControlsVisibility; }
            set
            {
                _privateKeyControlsVisibility = value;
                NotifyPropertyChanged("PrivateKeyControlsVisibility");
            }
        }

        /// <summary>
        ///     Gets the CA certificate controls visibility.
        /// </summary>
        /// <value>The CA certificate controls visibility.</value>
        public Visibility CACertificateControlsVisibility
        {
            get { return _caCertificateControlsVisibility; }
            set
            {
                _caCertificateControlsVisibility = value;
                NotifyPropertyChanged("CACertificateControlsVisibility");
            }
        }

        /// <summary>
        ///     Gets the CA certificate controls optional visibility.
        /// </summary>
        /// <value>The CA certificate controls optional visibility.</value>
        public Visibility CACertificateControlsOptionalVisibility
        {
            get { return _caCertificateControlsOptionalVisibility; }
            set
            {
                _caCertificateControlsOptionalVisibility = value;
                NotifyPropertyChanged("CACertificateControlsOptionalVisibility");
            }
        }

        /// <summary>
        ///     Gets the private key password controls visibility.
        /// </summary>
        /// <value>The private key password controls visibility.</value>
        public Visibility PrivateKeyPasswordControlsVisibility
        {
            get { return _privateKeyPasswordControlsVisibility; }
            set
            {
                _privateKeyPasswordControlsVisibility = value;
                NotifyPropertyChanged("PrivateKeyPasswordControlsVisibility");
            }
        }

        /// <summary>
        ///     Gets the private key password controls optional visibility.
        /// </summary>
        /// <value>The private key password controls optional visibility.</value>
        public Visibility PrivateKeyPasswordControlsOptionalVisibility
        {
            get { return _privateKeyPasswordControlsOptionalVisibility; }
            set
            {
                _privateKeyPasswordControlsOptionalVisibility = value;
                NotifyPropertyChanged("PrivateKeyPasswordControlsOptionalVisibility");
            }
        }

        /// <summary>
        ///     Gets the warning stack panel visibility.
        /// </summary>
        /// <value>The warning stack panel visibility.</value>
        public Visibility WarningStackPanelVisibility
        {
            get { return _warningStackPanelVisibility; }
            set
            {
                _warningStackPanelVisibility = value;
                NotifyPropertyChanged("WarningStackPanelVisibility");
            }
        }

        /// <summary>
        ///     Gets the network properties group visibility.
        /// </summary>
        /// <value>The network properties group visibility.</value>
        public Visibility NetworkPropertiesGroupVisibility
        {
            get { return _networkPropertiesGroupVisibility; }
            set
            {
                _networkPropertiesGroupVisibility = value;
                NotifyPropertyChanged("NetworkPropertiesGroupVisibility");
            }
        }

        /// <summary>
        ///     Gets or sets the index of the selected grid.
        /// </summary>
        /// <value>The index of the selected grid.</value>
        public int SelectedGridIndex
        {
            get { return _selectedGridIndex; }
            set
            {
                _selectedGridIndex = value;
                NotifyPropertyChanged("SelectedGridIndex");
            }
        }

        /// <summary>
        ///     Gets or sets the index of the connected.
        /// </summary>
        /// <value>The index of the connected.</value>
        public int ConnectedIndex { get; set; }

        #endregion

        /// <summary>
        ///     Called when [worker do work].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DoWorkEventArgs" /> instance containing the event data.</param>
        private void WorkerDoWork(object sender, DoWorkEventArgs e)
        {
            // Shared by the scan and connect workers. It walks the progress steps, reports each
            // one, and stops early on cancellation or failure.
            try
            {
                var worker = (BackgroundWorker)sender;

                var progressModel = (ProgressProcessModel)e.Argument;

                var lastStep = 0;
                // The model is enumerated as a sequence of step numbers. The last step reached
                // becomes the worker result.
                foreach (var i in progressModel)
                {
                    // Cancellation, a provider error, or one of the two failure statuses below all
                    // stop the loop with the step reached as the result. e.Cancel marks the run as
                    // cancelled.
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        lastStep = i;
                        e.Result = lastStep;
                        break;
                    }

                    if (BNCDataProvider.IsErrorOccured)
                    {
                        e.Cancel = true;
                        lastStep = i;
                        e.Result = lastStep;
                        break;
                    }

                    if (worker.WorkerReportsProgress)
                    {
                        // The float casts keep the division from truncating to 0. Example: step 3
                        // of 12 reports 25 percent.
                        var progressPercentage = (int)(((float)i / (float)progressModel.ProgressValue) * 100);
                        worker.ReportProgress(progressPercentage, string.Format(Constants.InProgressOf, i, progressModel.ProgressValue));

                        // CurrentStatus is static, so this reads the status the workflow sets, not
                        // the ProgressProcessModel field. These statuses are checked only when the
                        // worker reports progress, which both workers here enable.
                        if (ProgressProcessModel.CurrentStatus == "Unable_To_Establish_Connection")
                        {
                            e.Cancel = true;
                            lastStep = i;
                            e.Result = lastStep;
                            break;
                        }

                        if (ProgressProcessModel.CurrentStatus == "Enterprise_Passkey_Failure")
                        {
                            e.Cancel = true;
                            lastStep = i;
                            e.Result = lastStep;
                            break;
                        }

                        // Reaching ProgressValue ends the run even if the sequence yields more
                        // steps.
                        if (i == progressModel.ProgressValue)
                        {
                            lastStep = i;
                            e.Result = lastStep;
                            break;
                        }
                    }
                    lastStep = i;
                }
                e.Result = lastStep;
            }
            catch (Exception ex)
            {
                // Any exception is logged and flagged as an error, as the completed handler
                // decides from BNCDataProvider.IsErrorOccured alone.
                BNCDataProvider.IsErrorOccured = true;
                BNCLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        ///     Called when [worker run worker completed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">
        ///     The <see cref="RunWorkerCompletedEventArgs" /> instance containing the event data.
        /// </param>
        private void WorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // BackgroundWorker raises this on the thread that started it, so the cursor and
                // animation are changed there.
                Mouse.OverrideCursor = Cursors.Arrow;
                _configUtilityRootViewModel.MakeProcessAnimationVisible(Visibility.Collapsed);

                if (BNCDataProvider.IsErrorOccured)
                {
                    CheckForError();
                }
                else
                {
                    // Set so that ParseScannedDataAndDisplay moves and marks the connected network
                    // again after each scan.
                    _restoreConnectedNetwork = true;
                    ParseScannedDataAndDisplay();
                }
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        ///     Checks for error.
        /// </summary>
        private void CheckForError()
        {
            // Maps the failure status or error code left by the workflow to one message box.
            if (ProgressProcessModel.CurrentStatus == Constants.UnableToAcquireNetworkAddress)
            {
                _configUtilityRootViewModel.ShowMessageBox(Constants.MessageUnableToAquireNWAddress, ImageType.Information, ButtonsType.OK, false,
                                                            null, null);
            }
            else if (ProgressProcessModel.CurrentStatus == "Unable_To_Establish_Connection"
                     || ProgressProcessModel.CurrentStatus == "Enterprise_Passkey_Failure")
            {
                // OtherEnable is true after a listed network was picked and false in
                // hidden-network mode. The message therefore names either the listed SSID or the
                // hidden SSID for the chosen network type. This relies on CheckForError running
                // before ParseScannedDataAndDisplay, which sets OtherEnable to true.
                if (OtherEnable)
                {
                    _configUtilityRootViewModel.ShowMessageBox(Constants.UnableToConnectTo, ImageType.Error, ButtonsType.OK, false,
                                                                BNCDataProvider.CurrentSelectedWiFiList["SSID"],
                                                                Constants.MessageConnectionFail);
                }
                else
                {
                    _configUtilityRootViewModel.ShowMessageBox(Constants.UnableToConnectTo, ImageType.Error, ButtonsType.OK, false,
                                                                EnterpriseChecked ? BNCDataProvider.OtherEnterpriseSSID : BNCDataProvider.OtherPersonalSSID,
                                                                Constants.MessageConnectionFailForOthers);
                }
            }
            else
            {
                // Only codes 1 and 2 show a message; any other code shows nothing.
                switch (BNCDataProvider.Errorcode)
                {
                    case 1:
                        _configUtilityRootViewModel.ShowMessageBox(Constants.MessageUSBConnectionLost, ImageType.Information, ButtonsType.OK, true,
                                                                    null, null);
                        break;
                    case 2:
                        _configUtilityRootViewModel.ShowMessageBox(Constants.MessageUnableToGetResponseFromPrinter, ImageType.Error, ButtonsType.OK, false,
                                                                    null, null);
                        break;
                }
            }
        }

        /// <summary>
        ///     Called when [worker run worker connect completed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">
        ///     The <see cref="RunWorkerCompletedEventArgs" /> instance containing the event data.
        /// </param>
        private void WorkerRunWorkerConnectCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Arrow;
            // Set so the rescan display below moves and marks the connected network again.
            _restoreConnectedNetwork = true;
            if (!BNCDataProvider.IsErrorOccured)
            {
                _configUtilityRootViewModel.ShowMessageBox(Constants.MessageConnectionSuccess, ImageType.Success, ButtonsType.OK, false, null, null);
            }
            else
            {
                // The failure message is shown before the grid is rebuilt below (see CheckForError
                // for why this order matters). ClearPassword then empties the password boxes held
                // by the view.
                CheckForError();
                ClearPassword();
            }
            ParseScannedDataAndDisplay();
            _configUtilityRootViewModel.MakeProcessAnimationVisible(Visibility.Collapsed);

        }

        /// <summary>
        ///     Loads all controls in default mode.
        /// </summary>
        private void LoadAllControlsInDefaultMode()
        {
            // Firmware below 1.48 leaves the enterprise option disabled.
            EnterpriseNWRBEnabled = !(BNCDataProvider.FirmwareVersion < Constants.FWVersion1Point48);
            GrdPersonalNetworkVisibility = Visibility.Collapsed;
            GrdEnterpriseNetworkVisibility = Visibility.Collapsed;
            GrdOtherNetworkVisibility = Visibility.Collapsed;
            ConnectEnabled = false;
            OtherEnable = false;
            SelectedGridIndex = 0;
            // -1 means no connected row is known.
            ConnectedIndex = -1;
        }

        /// <summary>
        ///     Called when [click connect].
        /// </summary>
        private void OnClickConnect()
        {
            try
            {
                // A stored WEP security value replaces the selected network's entry under key
                // Constants.WiFiList[3] before connecting.
                if (BNCDataProvider.WepSecurity != null)
                {
                    BNCDataProvider.CurrentSelectedWiFiList[Constants.WiFiList[3]] = BNCDataProvider.WepSecurity;
                }
                // This must run before MakeAllFieldsClear below. Clearing the certificate and key
                // text fields also empties the provider's Entpr paths through their setters, so
                // collecting the file details afterwards would find nothing.
                FillEnterpriseFileDetails();
                Mouse.OverrideCursor = Cursors.Wait;
                _configUtilityRootViewModel.MakeProcessAnimationVisible(Visibility.Visible);
                _configUtilityRootViewModel.ProcessWheelText = "Connecting_To_Network_Cont";
                // The user name, password and private key password setters skip empty values when
                // copying to the provider. Clearing the form here therefore keeps the provider's
                // credentials for the connect run.
                MakeAllFieldsClear();

                _workerConnect = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };

                _workerConnect.DoWork += WorkerDoWork;
                _workerConnect.RunWorkerCompleted += WorkerRunWorkerConnectCompleted;
                ProgressProcessModel.CurrentWF = "PCConfigConnectWiFiWF";
                BNCModelInitialization.BncDataProvider.ProgressProcessModel = null;
                BNCModelInitialization.BncDataProvider.StartProcess(_workerConnect, out _output, out _progressValue);
                // Assigned after StartProcess; CurrentStatus itself is static, so the worker does
                // not wait for this field.
                ProgressProcessModel = BNCModelInitialization.BncDataProvider.ProgressProcessModel;
                
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Builds the provider's list of certificate and key files for an enterprise connect. Any
        /// exception is logged, and the entries added before it stay in the list.
        /// </summary>
        public void FillEnterpriseFileDetails()
        {
            try
            {
                // && binds tighter than ||. This reads as: either a listed network is selected and
                // is enterprise, or the hidden network type is enterprise.
                if (BNCDataProvider.CurrentSelectedWiFiList != null &&
                BNCDataProvider.CurrentSelectedWiFiList[Constants.WiFiList[9]] == Constants.Enterprise
                || BNCDataProvider.OtherNetworkType == Constants.Enterprise)
                {
                    // Rebuilt on every connect. Each entry is [slot, extension, path]: slot 1 is
                    // the CA certificate, 2 the client certificate, 3 the private key. A file with
                    // an empty path adds no entry.
                    BNCDataProvider.EnterPriseFileDetails = new List<ArrayList>();

                    if (!string.IsNullOrEmpty(BNCDataProvider.EntprCertificateAuthority))
                    {
                        // The extension is the text after the last dot, e.g. "C:\certs\ca.pem"
                        // gives "pem". A path with no dot yields the whole path, since LastIndexOf
                        // returns -1.
                        var fileType = BNCDataProvider.EntprCertificateAuthority.Substring(BNCDataProvider.EntprCertificateAuthority.LastIndexOf('.') + 1);
                        var fileDetail = new ArrayList()
                        {
                            1,
                            fileType,
                            BNCDataProvider.EntprCertificateAuthority.ToString(CultureInfo.InvariantCulture)
                        };
                        BNCDataProvider.EnterPriseFileDetails.Add(fileDetail);
                    }

                    if (!string.IsNullOrEmpty(BNCDataProvider.EntprClientCertification))
                    {
                        var fileType = BNCDataProvider.EntprClientCertification.Substring(BNCDataProvider.EntprClientCertification.LastIndexOf('.') + 1);
                        var fileDetail = new ArrayList()
                        {
                            2,
                            fileType,
                            BNCDataProvider.EntprClientCertification.ToString(CultureInfo.InvariantCulture)
                        };
                        BNCDataProvider.EnterPriseFileDetails.Add(fileDetail);
                    }

                    if (!string.IsNullOrEmpty(BNCDataProvider.EntprClientPrivateKey))
                    {
                        var fileType = BNCDataProvider.EntprClientPrivateKey.Substring(BNCDataProvider.EntprClientPrivateKey.LastIndexOf('.') + 1);
                        var fileDetail = new ArrayList()
                        {
                            3,
                            fileType,
                            BNCDataProvider.EntprClientPrivateKey.ToString(CultureInfo.InvariantCulture)
                        };
                        BNCDataProvider.EnterPriseFileDetails.Add(fileDetail);
                    }
                }
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }

        }

        /// <summary>
        ///     Called when [refresh].
        /// </summary>
        public void OnClickRefresh()
        {
            try
            {
                // When IsBNCWiFiEnabled is false, no scan runs. The list is emptied and the
                // warning panel replaces the network properties.
                if (BNCDataProvider.IsBNCWiFiEnabled)
                {
                    WarningStackPanelVisibility = Visibility.Collapsed;
                    NetworkPropertiesGroupVisibility = Visibility.Visible;
                    Mouse.OverrideCursor = Cursors.Wait;
                    WiFiTabEnabled = true;
                    _configUtilityRootViewModel.MakeProcessAnimationVisible(Visibility.Visible);
                    _configUtilityRootViewModel.ProcessWheelText = "Searching_For_WiFi_Network_Cont";
                    // Emptied so the previous scan is not shown while the new one runs.
                    GridData = new ObservableCollection<NetworkScanListDetails>();
                    _worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };

                    _worker.DoWork += WorkerDoWork;
                    _worker.RunWorkerCompleted += WorkerRunWorkerCompleted;
                    ProgressProcessModel.CurrentWF = "PCConfigWiFiSettingsWF";
                    BNCModelInitialization.BncDataProvider.ProgressProcessModel = null; 
                    BNCModelInitialization.BncDataProvider.StartProcess(_worker, out _output, out _progressValue);
                    ProgressProcessModel = BNCModelInitialization.BncDataProvider.ProgressProcessModel;
                    // Runs after the scan has started. It turns off Connect and Other and clears
                    // the connected row until the results arrive.
                    LoadAllControlsInDefaultMode();
                }
                else
                {
                    GridData = new ObservableCollection<NetworkScanListDetails>();
                    NetworkPropertiesGroupVisibility = Visibility.Collapsed;
                    WarningStackPanelVisibility = Visibility.Visible;
                    WiFiTabEnabled = false;
                }
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        ///     Called when [click client private key browse].
        /// </summary>
        private void OnClickClientPrivateKeyBrowse()
        {
            TxtClientPrivateKey = BrowseCertificateFile();
        }

        /// <summary>
        ///     Called when [click client cirtificate browse].
        /// </summary>
        private void OnClickClientCertificateBrowse()
        {
            TxtClientCirtificate = BrowseCertificateFile();
            // The TxtClientCirtificate setter has already run this check, so it runs twice per
            // browse.
            ValidateForEnablingDisablingOfCertificateControls();
        }

        /// <summary>
        /// Validates for enabling disabling of certificate controls.
        /// </summary>
        private void ValidateForEnablingDisablingOfCertificateControls()
        {
            if (string.IsNullOrEmpty(TxtClientCirtificate))
            {
                PrivateKeyPasswordEnabled = false;
                // Skipped on the very first call. That call comes from the constructor through
                // MakeAllFieldsClear, before the view can assign ClearPassword.
                if(_isLoadedFirstTime)
                    ClearPassword();
                _isLoadedFirstTime = true;
                ClientPrivateKeyEnabled = false;
                // With no client certificate, the key file and key password are emptied too.
                TxtClientPrivateKey = string.Empty;
                EnterprisePrivateKeyPassword = string.Empty;
            }
            else if (TxtClientCirtificate.EndsWith(Constants.PfxExtension))
            {
                PrivateKeyPasswordEnabled = true;
                ClientPrivateKeyEnabled = false;
            }
            else
            {
                PrivateKeyPasswordEnabled = false;
                if (_isLoadedFirstTime)
                    ClearPassword();
                _isLoadedFirstTime = true;
                // Any other certificate type needs a separate private key file instead of a key
                // password.
                ClientPrivateKeyEnabled = true;
            }
            // Rechecks the required fields now that the enabled state of the key controls has
            // changed.
            ValidationForPersonalNetworkData();
        }

        /// <summary>
        ///     Called when [click CA cirtificate browse].
        /// </summary>
        private void OnClickCertificateAuthorityBrowse()
        {
            TxtCirtificateAuthority = BrowseCertificateFile();
        }

        /// <summary>
        ///     Called when [click other].
        /// </summary>
        private void OnClickOther()
        {
            // Switches to the hidden-network form. The scan list and selection are dropped, so
            // later checks rely on the hidden network's own fields.
            GrdPersonalNetworkVisibility = Visibility.Collapsed;
            GrdEnterpriseNetworkVisibility = Visibility.Collapsed;
            GrdOtherNetworkVisibility = Visibility.Visible;
            OtherEnable = false;
            PersonalChecked = true;
            OnClickOtherPersonal();
            GridData = new ObservableCollection<NetworkScanListDetails>();
            ConnectedIndex = -1;
            // With no selected network, FillEnterpriseFileDetails decides by OtherNetworkType
            // alone, and the listed-network passkey check gets a null security.
            BNCDataProvider.CurrentSelectedWiFiList = null;
        }


        /// <summary>
        ///     Called when [click other personal].
        /// </summary>
        private void OnClickOtherPersonal()
        {
            GrdOtherPersonalNetworkVisibility = Visibility.Visible;
            GrdOtherEnterpriseNetworkVisibility = Visibility.Collapsed;
            BNCDataProvider.OtherNetworkType = Constants.Personal;
            // Resetting the security type recomputes Connect in its setter. The empty name on the
            // next line then turns Connect off.
            PersonalSecurityTypeSelected = PersonalSecurityTypesList[0];

            TxtOPersonalNWName = string.Empty;
        }

        /// <summary>
        ///     Called when [click other enterprise].
        /// </summary>
        private void OnClickOtherEnterprise()
        {
            GrdOtherPersonalNetworkVisibility = Visibility.Collapsed;
            GrdOtherEnterpriseNetworkVisibility = Visibility.Visible;
            BNCDataProvider.OtherNetworkType = Constants.Enterprise;

            // Resets the enterprise form so no values from a previous choice carry over.
            ResetAllEnterpriceData();
        }

        /// <summary>
        ///     Parses the scanned data and display.
        /// </summary>
        private void ParseScannedDataAndDisplay()
        {
            // Rebuilds the grid from WiFiScanList and enables Refresh and Other. After a scan or
            // connect it also moves the connected network to the top and restores its fields.
            try
            {
                GridData = new ObservableCollection<NetworkScanListDetails>();
                RefreshEnable = true;
                OtherEnable = true;
                if (BNCDataProvider.WiFiScanList != null)
                {
                    foreach (Dictionary<string, string> scanEntry in BNCDataProvider.WiFiScanList)
                    {
                        short parsedPrivacy;
                        var rowValues = new ArrayList();
                        var privacy = scanEntry["Privacy"];
                        // A privacy value that does not parse as a short is shown as 0.
                        if (short.TryParse(privacy, out parsedPrivacy))
                        {
                            rowValues.Add(privacy);
                        }
                        else
                        {
                            rowValues.Add(0);
                        }
                        rowValues.Add(scanEntry["SSID"]);
                        rowValues.Add(scanEntry["RSSI"]);

                        GridData.Add(new NetworkScanListDetails(rowValues[0], rowValues[1], rowValues[2]));
                    }
                    if (_restoreConnectedNetwork)
                    {
                        // This is reset before the recursive call at the end of this block.
                        // Otherwise the nested call would enter this block again and never return.
                        _restoreConnectedNetwork = false;
                        _connectedSSID = BNCDataProvider.ConnectedSSIDList != null && BNCDataProvider.ConnectedSSIDList.Count != 0
                                             ? BNCDataProvider.ConnectedSSIDList["SSID"]
                                             : string.Empty;
                        if (BNCDataProvider.ConnectedSSIDList["ConnectedStatus"] == Constants.Connected)
                        {
                            if (GridData.Count != 0 && !string.IsNullOrEmpty(_connectedSSID))
                            {
                                _connectedIndex = GridData.IndexOf(GridData.Where(a => a.NetworkName == _connectedSSID).Select(a => a).ToList()[0]);
                                // A connected network at index 0 is already at the top, so only
                                // one further down is moved. Example: with the connected row at 3
                                // of five, the list is sorted by RSSI and that entry is then
                                // placed first, with the other four following in signal order.
                                if (_connectedIndex > 0)
                                {
                                    // The entry is captured before sorting. The sort builds a new
                                    // ArrayList holding the same dictionary objects, so IndexOf
                                    // finds this entry again by reference in the reordered list.
                                    var connectedEntry = BNCDataProvider.WiFiScanList[_connectedIndex];
                                    SortSSIDAccordingToTheSignalStrength();
                                    var newList = new ArrayList { BNCDataProvider.WiFiScanList[BNCDataProvider.WiFiScanList.IndexOf(connectedEntry)] };
                                    BNCDataProvider.WiFiScanList.RemoveAt(BNCDataProvider.WiFiScanList.IndexOf(connectedEntry));

                                    for (var i = 0; i <= BNCDataProvider.WiFiScanList.Count - 1; i++)
                                    {
                                        newList.Add(BNCDataProvider.WiFiScanList[i]);
                                    }
                                    BNCDataProvider.WiFiScanList.Clear();
                                    BNCDataProvider.WiFiScanList = newList;
                                }
                            }
                            // Rebuilds GridData from the reordered scan list. Grid rows and scan
                            // list entries then stay at matching indexes, which
                            // ChangeTheImagesSelected relies on.
                            ParseScannedDataAndDisplay();
                            // Runs after the grid is rebuilt, so the connected network's stored
                            // fields are restored against the final row order.
                            RegainDataofConnectedFields();
                        }
                    }
                    // Runs in both the nested and the outer call, marking the connected row each
                    // time the grid is rebuilt.
                    HighlightConnectedSSID();
                }
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        ///     Sorts the SSID according to the signal strength.
        /// </summary>
        private void SortSSIDAccordingToTheSignalStrength()
        {
            try
            {
                // Each scan entry is keyed by its own dictionary object and ranked by RSSI,
                // strongest first. Example: RSSI "-40", "-70", "-55" gives the order -40, -55,
                // -70. A value Convert.ToInt16 cannot parse throws; the catch logs it and the list
                // keeps its previous order.
                BNCDataProvider.WiFiScanList = new ArrayList(BNCDataProvider.WiFiScanList.Cast<Dictionary<string, string>>().ToDictionary(
                    item => item,
                    item => (int)Convert.ToInt16(item["RSSI"])).OrderByDescending(x => x.Value).ToDictionary(k => k.Key, v => v.Value).Keys);
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Marks the connected row and points the selection at it.
        /// </summary>
        private void HighlightConnectedSSID()
        {
            // Nothing is marked without rows or a connected SSID.
            if (GridData.Count == 0 || string.IsNullOrEmpty(_connectedSSID))
            {
                return;
            }
            _connectedIndex = GridData.IndexOf(GridData.Where(a => a.NetworkName == _connectedSSID).Select(a => a).ToList()[0]);
            // Image status 1 marks the connected network and 0 any other state.
            GridData[_connectedIndex].ImgStatus = BNCDataProvider.ConnectedSSIDList["ConnectedStatus"] == Constants.Connected ? 1 : 0;
            // When connected, Connect is off. Otherwise Connect is on only for an open network,
            // where SelectedSecurity equals Constants.NONE.
            ConnectEnabled = BNCDataProvider.ConnectedSSIDList["ConnectedStatus"] == Constants.Connected ? false : ConnectEnabled =
                             SelectedSecurity == Constants.NONE;
            // Both indexes point at the connected row, or at row 0 when not connected.
            SelectedGridIndex = ConnectedIndex = BNCDataProvider.ConnectedSSIDList["ConnectedStatus"] == Constants.Connected
                                                     ? _connectedIndex
                                                     : 0;
        }

        /// <summary>
        /// Regains the data of connected fields.
        /// </summary>
        private void RegainDataofConnectedFields()
        {
            string authenticationType;
            // Keys are matched exactly as written here. A missing key leaves the out value null,
            // which is passed on to the view as is.
            BNCDataProvider.ConnectedSSIDList.TryGetValue("AuthenticaitonType", out authenticationType);
            string passkey;
            BNCDataProvider.ConnectedSSIDList.TryGetValue("PassKey", out passkey);
            string password;
            BNCDataProvider.ConnectedSSIDList.TryGetValue("Password", out password);
            string privateKeyPassword;
            BNCDataProvider.ConnectedSSIDList.TryGetValue("Private_Key_Password", out privateKeyPassword); 

            // An empty authentication type is treated as a personal network and the view gets the
            // passkey. Otherwise the enterprise password is handed over and the enterprise fields
            // are restored.
            if (string.IsNullOrEmpty(authenticationType))
            {
                RegainPassword(authenticationType, passkey, privateKeyPassword);
            }
            else
            {
                // Set before the password and user name because this setter calls
                // MakeAllFieldsClear, which would wipe anything restored earlier.
                EnterpriseAuthenticationTypeSelected = BNCDataProvider.ConnectedSSIDList["AuthenticaitonType"];
                RegainPassword(authenticationType, password, privateKeyPassword);
                EnterpriseUserName = BNCDataProvider.ConnectedSSIDList["UserName"];
                EnterpriseSecurityTypeSelected = BNCDataProvider.ConnectedSSIDList["NetworkAutehnticationType"];
            }
            // The restored network is the connected one, so Connect stays off until something is
            // changed.
            ConnectEnabled = false;
        }

        /// <summary>
        ///     Changes the images selected.
        /// </summary>
        public void ChangeTheImagesSelected()
        {
            // Called when the grid selection changes. Exceptions go to Trace only, so updates made
            // before one stay in place.
            try
            {
                MakeAllFieldsClear();
                if (GridData.Count != 0)
                {
                    ConnectEnabled = false;
                    foreach (var data in GridData)
                    {
                        // Resets every row to the unselected image encoding. Privacy 2 becomes 1,
                        // and a signal without a hyphen gets one prefixed, e.g. 45 becomes -45.
                        // Values that already contain a hyphen are left as they are.
                        data.ImgPrivacy = data.ImgPrivacy == 2 ? 1 : data.ImgPrivacy;
                        data.ImgSignal = Convert.ToInt16(data.ImgSignal.ToString(CultureInfo.InvariantCulture).Contains(Constants.Hyphen)
                                                              ? data.ImgSignal
                                                              : Convert.ToInt16(Constants.Hyphen + data.ImgSignal));
                    }
                    // A negative selection index is drawn as row 0.
                    var index = SelectedGridIndex < 0 ? 0 : SelectedGridIndex;
                    // The selected row gets the opposite encoding. Privacy 1 becomes 2 and the
                    // leading hyphen is stripped, e.g. -45 becomes 45.
                    GridData[index].ImgPrivacy = GridData[index].ImgPrivacy == 1 ? 2 : GridData[index].ImgPrivacy;
                    GridData[index].ImgSignal = Convert.ToInt16(GridData[index].ImgSignal.ToString(CultureInfo.InvariantCulture).Contains(Constants.Hyphen)
                        ? Convert.ToInt16(GridData[index].ImgSignal.ToString(CultureInfo.InvariantCulture).Substring(1))
                        : GridData[index].ImgSignal);

                    // Grid rows are built from WiFiScanList in the same order, so the grid index
                    // addresses the matching scan entry.
                    BNCDataProvider.CurrentSelectedWiFiList = (Dictionary<string, string>)BNCDataProvider.WiFiScanList[index];
                    DisplayRequiredGrid(BNCDataProvider.CurrentSelectedWiFiList["Network"]);
                    BNCDataProvider.OtherNetworkType = SelectedNetworkName = BNCDataProvider.CurrentSelectedWiFiList["SSID"];

                    // For WPA auto networks, the raw Security text is shown with the PSK or EAP
                    // suffix replaced by a space and CCMP renamed to AES. Other networks show
                    // BNCSecurity as is.
                    if (BNCDataProvider.CurrentSelectedWiFiList["BNCSecurity"].Contains(Constants.WPAAuto))
                    {
                        SelectedSecurity = BNCDataProvider.CurrentSelectedWiFiList["Security"];

                        if (SelectedSecurity.Contains(Constants.PSK))
                        {
                            SelectedSecurity = SelectedSecurity.Replace(Constants.HyphenPSK, " ");
                        }
                        else if (SelectedSecurity.Contains(Constants.EAP))
                        {
                            SelectedSecurity = SelectedSecurity.Replace(Constants.HyphenEAP, " ");
                        }

                        if (SelectedSecurity.Contains(Constants.CCMP))
                        {
                            SelectedSecurity = SelectedSecurity.Replace(Constants.CCMP, Constants.AES);
                        }
                    }
                    else
                    {
                        SelectedSecurity = BNCDataProvider.CurrentSelectedWiFiList["BNCSecurity"];
                    }

                    OtherEnable = true;
                    // Passkey entry is enabled for secured networks, and Connect starts enabled
                    // only for an open one.
                    PwdPersonalNWPasskeyEnabled = SelectedSecurity != Constants.NONE;
                    ConnectEnabled = SelectedSecurity == Constants.NONE ? true : false;

                    // Selecting the top row while it is the connected network restores its stored
                    // credentials instead of leaving the fields blank.
                    if (GridData[0].ImgStatus == 1 && SelectedGridIndex == 0)
                    {
                        RegainDataofConnectedFields();
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }

        }

        /// <summary>
        ///     Resets all enterprice data.
        /// </summary>
        private void ResetAllEnterpriceData()
        {
            // Each setter has side effects. The authentication type resets visibility and clears
            // fields, and the empty hidden name turns Connect off.
            EnterpriseAuthenticationTypeSelected = EnterpriseAuthenticationTypeList[0];
            EnterpriseSecurityTypeSelected = EnterpriseSecurityList[0];
            EnterpriseUserName = string.Empty;
            TxtOEnterpriseNWName = string.Empty;
            ClientPrivateKeyEnabled = false;
            PrivateKeyPasswordEnabled = false;
        }

        /// <summary>
        ///     Displaies the required grid.
        /// </summary>
        /// <param name="selectedtNetworkType">Type of the selectedt network.</param>
        private void DisplayRequiredGrid(string selectedtNetworkType)
        {
            // Any network type other than Constants.Personal gets the enterprise form, with its
            // data reset.
            if (selectedtNetworkType == Constants.Personal)
            {
                GrdPersonalNetworkVisibility = Visibility.Visible;
                GrdEnterpriseNetworkVisibility = Visibility.Collapsed;
            }
            else
            {
                GrdPersonalNetworkVisibility = Visibility.Collapsed;
                GrdEnterpriseNetworkVisibility = Visibility.Visible;
                ResetAllEnterpriceData();
            }

            GrdOtherNetworkVisibility = Visibility.Collapsed;
        }

        /// <summary>
        ///     Notifies the property changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void NotifyPropertyChanged(string propertyName)
        {
            if ((PropertyChanged != null))
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        ///     Browses the certificate file.
        /// </summary>
        /// <returns>System.String.</returns>
        private string BrowseCertificateFile()
        {
            var openFileDialog = new OpenFileDialog { Filter = Constants.CertificateFilter };
            // Cancelling returns null, which the text setters and the checks treat like an empty
            // path.
            return openFileDialog.ShowDialog() != DialogResult.OK ? null : openFileDialog.FileName;
        }

        /// <summary>
        ///     Validates for personal network.
        /// </summary>
        private void ValidationForPersonalNetworkData()
        {
            try
            {
                List<string> controls;
                // Only these three authentication types are checked; any other type leaves
                // ConnectEnabled as it was.
                switch (EnterpriseAuthenticationTypeSelected)
                {
                    case "EAP-TLS":
                    {
                        // The required fields are those marked Constants.TrueString in the
                        // provider's list for this type.
                        controls =
                            BNCModelInitialization.GlobalSettingsProvider.EAPTLSList.Where(a => a.Value == Constants.TrueString).Select(a => a.Key).ToList();
                        ValidaeControlsToEnableConnect(controls);
                        break;
                    }
                    case "EAP-TTLS-MS-CHAP-V2":
                    {
                        controls =
                            BNCModelInitialization.GlobalSettingsProvider.EAPTTLSMSCHAPV2List.Where(a => a.Value == Constants.TrueString).Select(a => a.Key).ToList();
                        ValidaeControlsToEnableConnect(controls);
                        break;
                    }

                    case "EAP-PEAP-MS-CHAP-V2":
                    {
                        controls =
                            BNCModelInitialization.GlobalSettingsProvider.EAPPEAPMSCHAPV2List.Where(a => a.Value == Constants.TrueString).Select(a => a.Key).ToList();
                        ValidaeControlsToEnableConnect(controls);
                        break;
                    }
                }
            }
            catch (Exception exception)
            {
                BNCLog.WriteErrorLog(exception);
            }
        }

        /// <summary>
        /// Validaes the controls to enable connect.
        /// </summary>
        /// <param name="controls">The controls.</param>
        private void ValidaeControlsToEnableConnect(List<string> controls)
        {
            // While OtherEnable is false, a hidden enterprise network name is required before any
            // field is checked.
            if (!OtherEnable && string.IsNullOrEmpty(TxtOEnterpriseNWName))
            {
                ConnectEnabled = false;
                return;
            }

            // Connect stays off for an empty list. The loop stops at the first required field that
            // is empty. "PAC" keeps the previous result, so a list starting with it stops at once.
            // Example: with Identity and Password required, a filled user name and an empty
            // password leave Connect off.
            var connect = false;
            foreach (var control in controls)
            {
                switch (control)
                {
                    case "Identity":
                        connect = !string.IsNullOrEmpty(EnterpriseUserName);
                        break;
                    case "Password":
                        connect = !string.IsNullOrEmpty(EnterprisePassword);
                        break;
                    case "CA_Cert":
                        connect = !string.IsNullOrEmpty(TxtCirtificateAuthority);
                        break;
                    case "Client_Cert":
                        connect = !string.IsNullOrEmpty(TxtClientCirtificate);
                        break;
                    case "Private_Key":
                        // A private key file is required only while its field is enabled, which is
                        // when the client certificate does not end in Constants.PfxExtension.
                        connect = ClientPrivateKeyEnabled ? !string.IsNullOrEmpty(TxtClientPrivateKey) : true;
                        break;
                    case "Private_Key_Password":
                        // A key password is required only while its field is enabled, which is
                        // when the client certificate ends in Constants.PfxExtension.
                        connect = PrivateKeyPasswordEnabled ? !string.IsNullOrEmpty(EnterprisePrivateKeyPassword) : true;
                        break;
                    case "PAC":
                        break;
                }
                if (!connect)
                {
                    break;
                }
            }
            ConnectEnabled = connect;
        }

        /// <summary>
        /// Changes the visibility depends on selected authentication type.
        /// </summary>
        private void ChangeTheVisibilityDependsOnSelectedAuthenticationType(string identity, string password, string caCert, string clientCert, string privateKey, string privateKeyPassword, string pac)
        {
            // Convert.ToBoolean accepts "True" or "False" in any case and returns false for null;
            // other text throws FormatException. That is why the CA certificate and key password
            // values, which may be "Optional", are compared before conversion.
            IdentityControlsVisibility = Convert.ToBoolean(identity) ? Visibility.Visible : Visibility.Collapsed;
            PasswordControlsVisibility = Convert.ToBoolean(password) ? Visibility.Visible : Visibility.Collapsed;

            ClientCertificateControlsVisibility = Convert.ToBoolean(clientCert) ? Visibility.Visible : Visibility.Collapsed;
            PrivateKeyControlsVisibility = Convert.ToBoolean(privateKey) ? Visibility.Visible : Visibility.Collapsed;

            // "Optional" shows both the field and its optional marker.
            if (caCert != "Optional")
            {
                CACertificateControlsVisibility = Convert.ToBoolean(caCert) ? Visibility.Visible : Visibility.Collapsed;
                CACertificateControlsOptionalVisibility = Visibility.Collapsed;
            }
            else
            {
                CACertificateControlsVisibility = Visibility.Visible;
                CACertificateControlsOptionalVisibility = Visibility.Visible;
            }
            if (privateKeyPassword != "Optional")
            {
                PrivateKeyPasswordControlsVisibility = Convert.ToBoolean(privateKeyPassword) ? Visibility.Visible : Visibility.Collapsed;
                PrivateKeyPasswordControlsOptionalVisibility = Visibility.Collapsed;
            }
            else
            {
                PrivateKeyPasswordControlsVisibility = Visibility.Visible;
                PrivateKeyPasswordControlsOptionalVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Makes all fields clear.
        /// </summary>
        private void MakeAllFieldsClear()
        {
            // Each setter runs its own checks and copies to the provider, but the three credential
            // setters keep the provider's stored values when given an empty string.
            TxtCirtificateAuthority = string.Empty;
            TxtClientCirtificate = string.Empty;
            TxtClientPrivateKey = string.Empty;
            EnterpriseUserName = string.Empty;
            EnterprisePassword = string.Empty;
            EnterprisePrivateKeyPassword = string.Empty;
        }

        #region Nested type: NetworkScanListDetails

        /// <summary>
        ///     Class NetworkScanListDetails
        /// </summary>
        public class NetworkScanListDetails : INotifyPropertyChanged
        {
            /// <summary>
            ///     The _image signal
            /// </summary>
            private int _signal;

            /// <summary>
            ///     The _image privacy
            /// </summary>
            private int _privacy;

            /// <summary>
            ///     The _network name
            /// </summary>
            private string _networkName;

            /// <summary>
            ///     The _image status
            /// </summary>
            private int _status;

            /// <summary>
            ///     Occurs when a property value changes.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            ///     Initializes a new instance of the <see cref="NetworkScanListDetails" /> class.
            /// </summary>
            /// <param name="privacy">The privacy.</param>
            /// <param name="networkName">Name of the network.</param>
            /// <param name="signal">The signal.</param>
            /// <param name="status">The status.</param>
            public NetworkScanListDetails(object privacy, object networkName, object signal, object status = null)
            {
                // Status defaults to 0. Privacy goes through Convert.ToUInt16, so a negative value
                // throws OverflowException.
                ImgStatus = status == null ? 0 : Convert.ToInt16(status);
                NetworkName = networkName.ToString();
                ImgPrivacy = Convert.ToUInt16(privacy);
                ImgSignal = Convert.ToInt16(signal);
            }

            /// <summary>
            ///     Gets or sets the image signal.
            /// </summary>
            /// <value>The image signal.</value>
            public int ImgSignal
            {
                get { return _signal; }
                set
                {
                    _signal = value;
                    NotifyPropertyChanged("ImgSignal");
                }
            }

            /// <summary>
            ///     Gets or sets the image privacy.
            /// </summary>
            /// <value>The image privacy.</value>
            public int ImgPrivacy
            {
                get { return _privacy; }
                set
                {
                    _privacy = value;
                    NotifyPropertyChanged("ImgPrivacy");
                }
            }

            /// <summary>
            ///     Gets or sets the name of the network.
            /// </summary>
            /// <value>The name of the network.</value>
            public string NetworkName
            {
                get { return _networkName; }
                set
                {
                    _networkName = value;
                    NotifyPropertyChanged("NetworkName");
                }
            }

            /// <summary>
            ///     Gets or sets the image status.
            /// </summary>
            /// <value>The image status.</value>
            public int ImgStatus
            {
                get { return _status; }
                set
                {
                    _status = value;
                    NotifyPropertyChanged("ImgStatus");
                }
            }

            /// <summary>
            ///     Notifies the property changed.
            /// </summary>
            /// <param name="propertyName">Name of the property.</param>
            private void NotifyPropertyChanged(string propertyName)
            {
                if ((PropertyChanged != null))
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }

        #endregion

        #region Delegates

        /// <summary>
        ///     Clears the password fields of the view.
        /// </summary>
        public delegate void ClearPasswordField();

        /// <summary>
        ///     Restores the password fields of the view.
        /// </summary>
        /// <param name="nwType">Type of the network.</param>
        /// <param name="password">The password.</param>
        /// <param name="privateKeyPassword">The private key password.</param>
        public delegate void RegainPasswordField(string nwType, string password, string privateKeyPassword);

        #endregion
    }
}
