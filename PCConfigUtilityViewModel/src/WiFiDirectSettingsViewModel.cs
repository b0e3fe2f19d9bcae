/*
 * Shows and edits a device's Wi-Fi Direct name and passkey. OnClickRefresh either clears the tab,
 * when the device reports Wi-Fi Direct off, or builds a BackgroundWorker wired to WorkerDoWork and
 * WorkerRunWorkerCompleted and hands it to the data provider's StartProcess. The completion
 * handler either shows a message picked by the provider's error code or copies the device values
 * into the bound properties. The name and passkey setters check input, write accepted values into
 * the provider's PC-side fields and then call ValidateToEnableApply, which turns the root view
 * model's Apply buttons on or off. The steps share their state through static BNCDataProvider
 * members: the error flag, the error code and the device and PC values.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Text.RegularExpressions;
using BNCModel;
using BNCModel.Utilities;

namespace PCConfigUtilityViewModel
{
    /// <summary>
    /// Each setter raises PropertyChanged with a literal property name, so renaming a property also
    /// means changing the string in its setter.
    /// </summary>
    public class WiFiDirectSettingsViewModel : INotifyPropertyChanged
    {

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Cleared on the provider before StartProcess and read back after it, so it holds whatever
        /// model the provider left for the latest refresh.
        /// </summary>
        public ProgressProcessModel ProgressProcessModel;
        private readonly ConfigUtilityRootViewModel _configUtilityRootViewModel;
        /// <summary>
        /// Replaced with a new worker on every refresh that reaches the enabled branch.
        /// </summary>
        private BackgroundWorker _worker;
        private string _output;
        /// <summary>
        /// Backing field for BNCSerialNumber; it keeps the name exactly as typed, even when it
        /// fails the pattern check.
        /// </summary>
        private string _wifiDirectSSID;
        private string _wifiDirectPassword;
        /// <summary>
        /// Starts at 100, but StartProcess overwrites it through its out parameter on each refresh.
        /// </summary>
        private int _progressValue = 100;
        private bool _wifiDirectSettingsEnabled;
        private Visibility _errorLabelVisibility;
       

        /// <summary>
        /// The error label starts collapsed, so ValidateToEnableApply treats the name as valid
        /// until the BNCSerialNumber setter says otherwise.
        /// </summary>
        public WiFiDirectSettingsViewModel(ConfigUtilityRootViewModel configUtilityRootViewModel)
        {
            _configUtilityRootViewModel = configUtilityRootViewModel;
            WiFiDirectSettingsEnabled = true;
            ErrorLabelVisibility = Visibility.Collapsed;
        }

        public void OnClickRefresh()
        {
            try
            {
                // When Wi-Fi Direct is off, clearing the fields goes through their setters. The
                // PC-side name becomes empty, the passkey is cleared and Apply ends up disabled.
                if (BNCDataProvider.IsBNCWiFiDirectEnabled)
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    _configUtilityRootViewModel.ProcessWheelText = "Loading_Cont";
                    _configUtilityRootViewModel.MakeProcessAnimationVisible(Visibility.Visible);
                    _worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
                    _worker.DoWork += WorkerDoWork;
                    _worker.RunWorkerCompleted += WorkerRunWorkerCompleted;
                    ProgressProcessModel.CurrentWF = "PCConfigWiFiDirectWF";
                    // Nulling first means the read two lines down gives null, not an earlier run's
                    // model, unless StartProcess stores a new one.
                    BNCModelInitialization.BncDataProvider.ProgressProcessModel = null;
                    BNCModelInitialization.BncDataProvider.StartProcess(_worker, out _output, out _progressValue);
                    ProgressProcessModel = BNCModelInitialization.BncDataProvider.ProgressProcessModel;
                }
                else
                {
                    WiFiDirectSettingsEnabled = false;
                    BNCSerialNumber = string.Empty;
                    WiFiDirectPassword = string.Empty;
                }
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }


        // The General, Factory reset and Network tabs run their workflows with it too.
        internal static void WorkerDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var worker = (BackgroundWorker)sender;
                // The worker must be started with a ProgressProcessModel as its argument. Any
                // other argument throws here and is logged as an error, leaving e.Result unset.
                var progressProcessModel = (ProgressProcessModel)e.Argument;
                var result = 0;
                // Enumerating the model yields the step values as integers; result always holds
                // the last step reached.
                foreach (var progress in progressProcessModel)
                {
                    // Cancellation and a provider error both stop the loop the same way: e.Cancel
                    // is set and the step reached goes into e.Result.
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
                        // The float casts avoid integer division. For example, step 3 of
                        // ProgressValue 12 gives 3 / 12 * 100 = 25, where integer division would
                        // give 0.
                        var percentageComplete = (int)((float)progress / (float)progressProcessModel.ProgressValue * 100);
                        var message = string.Format(Constants.InProgressOf, progress, progressProcessModel.ProgressValue);
                        worker.ReportProgress(percentageComplete, message);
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

        private void WorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Arrow;
                _configUtilityRootViewModel.MakeProcessAnimationVisible(Visibility.Collapsed);
                // On error the tab is disabled and marked as not loaded. Code 1 shows a
                // USB-connection-lost notice and code 2 a no-response error. Any other code shows
                // a generic failure.
                if (BNCDataProvider.IsErrorOccured)
                {
                    WiFiDirectSettingsEnabled = false;
                    _configUtilityRootViewModel.IsWiFiDirectTabLoaded = false;
                    switch (BNCDataProvider.Errorcode)
                    {
                        case 1:
                            _configUtilityRootViewModel.ShowMessageBox(
                                Constants.MessageUSBConnectionLost,
                                ImageType.Information,
                                ButtonsType.OK,
                                true,
                                null,
                                null);
                            break;
                        case 2:
                            _configUtilityRootViewModel.ShowMessageBox(
                                Constants.MessageUnableToGetResponseFromPrinter,
                                ImageType.Error,
                                ButtonsType.OK,
                                false,
                                null,
                                null);
                            break;
                        default:
                            _configUtilityRootViewModel.ShowMessageBox(
                                "Message_CinfigurationFailure",
                                ImageType.Error,
                                ButtonsType.OK,
                                false,
                                null,
                                null);
                            // This return skips the two lines after the switch, so for unknown
                            // error codes the Apply buttons and the data-changed flag keep their
                            // previous state.
                            return;
                    }
                }
                else
                {
                    // FillTheWiFiDirectViewDetails already disables the buttons and resets the
                    // flag; the lines after the if/else do the same again on this path.
                    FillTheWiFiDirectViewDetails();
                    WiFiDirectSettingsEnabled = true;
                }

                _configUtilityRootViewModel.EnableDisableButtons(false);
                _configUtilityRootViewModel.IsWiFiDirectDataChanged = false;
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }

        private void FillTheWiFiDirectViewDetails()
        {
            try
            {
                // Assigning through the setters rather than the fields runs validation and fills
                // the PC-side values. The setters may turn Apply on, so the lines below turn it
                // off again, because freshly loaded values are not a user change.
                BNCSerialNumber = BNCDataProvider.BNCWiFiDirectSSID;
                WiFiDirectPassword = BNCDataProvider.BNCWiFiDirectPassKey;
                // Copies the device mode into the PC-side mode, so a refresh starts with the mode
                // unchanged.
                BNCDataProvider.PCWiFiDirectMode = BNCDataProvider.WiFiDirectMode;
                
                _configUtilityRootViewModel.EnableDisableButtons(false);
                _configUtilityRootViewModel.IsWiFiDirectDataChanged = false;

            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Bound to enable or disable the tab's inputs; cleared on refresh errors and when the
        /// device has Wi-Fi Direct off.
        /// </summary>
        public bool WiFiDirectSettingsEnabled
        {
            get { return _wifiDirectSettingsEnabled; }

            set
            {
                _wifiDirectSettingsEnabled = value;
                NotifyPropertyChanged("WiFiDirectSettingsEnabled");
            }
        }

        /// <summary>
        /// Shown while a non-empty name fails the pattern; ValidateToEnableApply also reads it as
        /// the name's validity flag.
        /// </summary>
        public Visibility  ErrorLabelVisibility
        {
            get { return _errorLabelVisibility; }
            set
            {
                _errorLabelVisibility = value;
                NotifyPropertyChanged("ErrorLabelVisibility");
            }
        }

        public string BNCSerialNumber
        {
            get { return _wifiDirectSSID; }

            set
            {
                _wifiDirectSSID = value;
                NotifyPropertyChanged("BNCSerialNumber");
                // A new Regex is built from Constants.PrinterNameExp on every assignment.
                var alphaRegex = new Regex(Constants.PrinterNameExp);

                // Three outcomes follow. A matching name is stored and hides the error label. A
                // non-matching one stores null on the provider and shows the label. An empty or
                // null name is stored as given and hides the label.
                if (!string.IsNullOrEmpty(_wifiDirectSSID) && alphaRegex.IsMatch(_wifiDirectSSID))
                {
                    BNCDataProvider.PCWiFiDirectSSID = value;
                    ErrorLabelVisibility = Visibility.Collapsed;
                }
                else if (!string.IsNullOrEmpty(_wifiDirectSSID) && !alphaRegex.IsMatch(_wifiDirectSSID))
                {
                    BNCDataProvider.PCWiFiDirectSSID = null;
                    ErrorLabelVisibility = Visibility.Visible;
                }
                else if (string.IsNullOrEmpty(value))
                {
                    BNCDataProvider.PCWiFiDirectSSID = value;
                    ErrorLabelVisibility = Visibility.Collapsed;
                }
                ValidateToEnableApply();
            }
        }

        /// <summary>
        /// For example, a valid name with a 7-character passkey leaves Apply off, and the same name
        /// with an 8-character passkey turns it on.
        /// </summary>
        private void ValidateToEnableApply()
        {
            try
            {
                // ErrorLabelVisibility doubles as the name's validity flag. Apply needs a stored
                // passkey, which only happens at 8 or more characters, plus a non-empty name that
                // matched the pattern.
                if (!string.IsNullOrEmpty(BNCDataProvider.PCWiFiDirectPassKey) &&
                   ErrorLabelVisibility == Visibility.Collapsed &&
                   !string.IsNullOrEmpty(BNCSerialNumber))
                {
                    // IsWiFiDirectDataChanged always moves together with the button state, in both
                    // branches.
                    _configUtilityRootViewModel.EnableDisableButtons(true);
                    _configUtilityRootViewModel.IsWiFiDirectDataChanged = true;
                }
                else
                {
                    _configUtilityRootViewModel.EnableDisableButtons(false);
                    _configUtilityRootViewModel.IsWiFiDirectDataChanged = false;
                }
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// The backing field and the displayed value keep the text as entered; only the copy stored
        /// on the provider is trimmed of newlines.
        /// </summary>
        public string WiFiDirectPassword
        {
            get { return _wifiDirectPassword; }
            set
            {
                _wifiDirectPassword = value;
                NotifyPropertyChanged("WiFiDirectPassword");
                // A passkey shorter than 8 characters, or null, clears the stored passkey, so
                // Apply stays disabled.
                if (string.IsNullOrEmpty(value) || value.Count() < 8)
                {
                    BNCDataProvider.PCWiFiDirectPassKey = string.Empty;
                }
                else
                {
                    // The length check runs on the raw value, before any newline is removed.
                    // Replace drops every occurrence of NewLineChar, not only the trailing one.
                    if (value.EndsWith(Constants.NewLineChar))
                    {
                        value = value.Replace(Constants.NewLineChar, string.Empty);
                    }
                    BNCDataProvider.PCWiFiDirectPassKey = value;
                }
                ValidateToEnableApply();
            }
        }
    }
}
