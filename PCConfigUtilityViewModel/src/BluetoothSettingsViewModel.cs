namespace PCConfigUtilityViewModel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Input;
    using BNCModel;
    using BNCModel.Utilities;
    using MvvmFramework.Command;

    /// <summary>
    /// Bluetooth Settings to handle the code of the Bluetooth.Cs
    /// </summary>
    public class BluetoothSettingsViewModel : INotifyPropertyChanged
    {
        #region Delegate
        /// <summary>
        /// Clearing the Pin text
        /// </summary>
        public delegate void ClearPINs();

        #endregion Delegate

        #region Private Fields
        
        /// <summary>
        /// We are taking the ConfigUtilityRootViewModel fields in a private readonly fields
        /// </summary>
        private readonly ConfigUtilityRootViewModel _configUtilityRootViewModel;

        /// <summary>
        /// CommandChangePIN that will be used to save the Change PIN within a private readonly fields
        /// </summary>
        private readonly ICommand _commandChangePIN;

        /// <summary>
        /// The commandCancel variable uses to save the command of the cancel button within a private readonly fields
        /// </summary>
        private readonly ICommand _commandCancel;

        /// <summary>
        /// The modeSelected is to save the selected mode of the BNC for bluetooth mode
        /// </summary>
        private int _modeSelected;

        /// <summary>
        /// This is used to run the Bluetooth settings workflow in the background
        /// </summary>
        private BackgroundWorker _worker;

        /// <summary>
        /// The _deviceName is used to save the BNC bluetooth name
        /// </summary>
        private string _deviceName;

        /// <summary>
        /// The _bluetoothPin is used to save the BNC bluetooth pin
        /// </summary>
        private string _bluetoothPIN;

        /// <summary>
        /// The _output is used to give the status of the BNC
        /// </summary>
        private string _output;

        /// <summary>
        /// Fields as to get from the user to compare with the BluetoothPin
        /// </summary>
        private string _bluetoothReEnteredPIN;

        /// <summary>
        /// Fields to save the value whether the encription is enabled within a private fields
        /// </summary>
        private bool _isEncryptionEnabled;

        /// <summary>
        /// Fields to save the value whether the bluetooth setting is enabled within a private fields
        /// </summary>
        private bool _bluetoothSettingsEnabled;

        /// <summary>
        /// Fields to save the value whether the confirm pin is enabled within a private fields
        /// </summary>
        private bool _confirmPINEnabled;

        /// <summary>
        /// Fields to see the visibility of the message invalid bt pin within a private fields
        /// </summary>
        private Visibility _messageInvalidBtpinVisibility;

        /// <summary>
        /// Fields to see the visibility of the message different bt pin within a private fields
        /// </summary>
        private Visibility _messageDifferentBtpinVisibility;

        /// <summary>
        /// Fields to see the visibility of the error label within a private fields
        /// </summary>
        private Visibility _errorLabelVisibility;

        /// <summary>
        /// Fields to see the visibility of the gb ChangePIN within a private fields
        /// </summary>
        private Visibility _gbChangePINVisibility;

        #endregion Private Fields

        #region Public Events

        /// <summary>
        /// Event Handler to trigger the UI to change when property changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Public Events

        #region Public Fields

        /// <summary>
        /// The progressProcessModel as a public field from BNCModel
        /// </summary>
        public ProgressProcessModel ProgressProcessModel;

        #endregion Public Fields

        #region Private Fields

        /// <summary>
        /// The progressValue uses to tell the value of the progress within a private field
        /// </summary>
        private int _progressValue = 100;

        #endregion Private Fields

        #region Public Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BluetoothSettingsViewModel"/> class.
        /// </summary>
        /// <param name="configUtilityRootViewModel">passing configUtility RootViewModel</param>
        public BluetoothSettingsViewModel(ConfigUtilityRootViewModel configUtilityRootViewModel)
        {
            _configUtilityRootViewModel = configUtilityRootViewModel;

            _commandChangePIN = new RelayCommand(OnClickChangePIN);
            _commandCancel = new RelayCommand(OnClickCancel);
            // All four panels and messages start Collapsed, so ValidateToEnableApply treats the
            // form as free of errors until a setter shows one.
            GBChangePINVisibility = Visibility.Collapsed;
            MessageInvalidBTPINVisibility = Visibility.Collapsed;
            MessageDifferentBTPINVisibility = Visibility.Collapsed;
            ErrorLabelVisibility = Visibility.Collapsed;
        }

        #endregion Public Constructor

        #region Public Properties

        /// <summary>
        /// Gets or sets Clear
        /// </summary>
        public ClearPINs Clear { get; set; }

        /// <summary>
        /// Gets CommandChangePIN Property
        /// </summary>
        public ICommand CommandChangePIN
        {
            get
            {
                return _commandChangePIN;
            }
        }

        /// <summary>
        /// Gets CommandCancel
        /// </summary>
        public ICommand CommandCancel
        {
            get
            {
                return _commandCancel;
            }
        }

        /// <summary>
        /// Gets set for ModeList
        /// </summary>
        public List<string> ModeList
        {
            // ModeSelected indexes into this list. -1 means no mode is selected, and any other
            // index outside the list throws when the setter reads it.
            get { return BNCModelInitialization.GlobalSettingsProvider.BluetoothModes; }
        }

        /// <summary>
        /// Gets or sets GB_ChangePIN Visibility
        /// </summary>
        public Visibility GBChangePINVisibility
        {
            get
            {
                return _gbChangePINVisibility;
            }

            set
            {
                _gbChangePINVisibility = value;
                this.NotifyPropertyChanged("GBChangePINVisibility");
            }
        }

        /// <summary>
        /// Gets or sets ErrorLabelVisibility
        /// </summary>
        public Visibility ErrorLabelVisibility
        {
            get
            {
                return _errorLabelVisibility;
            }

            set
            {
                _errorLabelVisibility = value;
                this.NotifyPropertyChanged("ErrorLabelVisibility");
            }
        }

        /// <summary>
        /// Gets or sets Message_Invalid_BTPIN_Visibility
        /// </summary>
        public Visibility MessageInvalidBTPINVisibility
        {
            get
            {
                return _messageInvalidBtpinVisibility;
            }

            set
            {
                _messageInvalidBtpinVisibility = value;
                this.NotifyPropertyChanged("MessageInvalidBTPINVisibility");
            }
        }

        /// <summary>
        /// Gets or sets Message_Different_BTPIN_Visibility
        /// </summary>
        public Visibility MessageDifferentBTPINVisibility
        {
            get
            {
                return _messageDifferentBtpinVisibility;
            }

            set
            {
                _messageDifferentBtpinVisibility = value;
                this.NotifyPropertyChanged("MessageDifferentBTPINVisibility");
            }
        }

        /// <summary>
        /// Gets or sets DeviceName
        /// </summary>
        public string DeviceName
        {
            get
            {
                return _deviceName;
            }

            set
            {
                _deviceName = value;
                this.NotifyPropertyChanged("DeviceName");
                // There are three outcomes. A non-empty name that matches Constants.PrinterNameExp
                // is stored in PCBluetoothName. A non-empty name that fails the pattern sets
                // PCBluetoothName to null and shows the error label. An empty or null name hides
                // the label and leaves PCBluetoothName as it was. In the last two cases Apply
                // stays off, because ValidateToEnableApply rejects a visible error label and an
                // empty name.
                Regex regex = new Regex(Constants.PrinterNameExp);

                if (!string.IsNullOrEmpty(_deviceName) && regex.IsMatch(_deviceName))
                {
                    BNCDataProvider.PCBluetoothName = value;
                    ErrorLabelVisibility = Visibility.Collapsed;
                }
                else if (!string.IsNullOrEmpty(_deviceName) && !regex.IsMatch(_deviceName))
                {
                    BNCDataProvider.PCBluetoothName = null;
                    ErrorLabelVisibility = Visibility.Visible;
                }
                else if (string.IsNullOrEmpty(value))
                {
                    ErrorLabelVisibility = Visibility.Collapsed;
                }

                this.ValidateToEnableApply();
            }
        }

        /// <summary>
        /// Gets or sets ModeSelected
        /// </summary>
        public int ModeSelected
        {
            get
            {
                return _modeSelected;
            }

            set
            {
                _modeSelected = value;
                this.NotifyPropertyChanged("ModeSelected");
                // -1 keeps the PCBluetoothMode already stored. Refresh passes -1 when Bluetooth is
                // off, and List.IndexOf returns -1 when the device's mode is not in ModeList.
                BNCDataProvider.PCBluetoothMode = value != -1 ? ModeList[value] : BNCDataProvider.PCBluetoothMode;
                this.ValidateToEnableApply();
            }
        }

        /// <summary>
        /// Gets or sets IsEncryptionEnabled
        /// </summary>
        public bool IsEncryptionEnabled
        {
            get
            {
                return _isEncryptionEnabled;
            }

            set
            {
                _isEncryptionEnabled = value;
                this.NotifyPropertyChanged("IsEncryptionEnabled");
                BNCDataProvider.IsPCBlueToothEncription = value;
                this.ValidateToEnableApply();
            }
        }

        /// <summary>
        /// Gets or sets BluetoothSettingsEnabled
        /// </summary>
        public bool BluetoothSettingsEnabled
        {
            get
            {
                return _bluetoothSettingsEnabled;
            }

            set
            {
                _bluetoothSettingsEnabled = value;
                this.NotifyPropertyChanged("BluetoothSettingsEnabled");
            }
        }

        /// <summary>
        /// Gets or sets ConfirmPINEnabled
        /// </summary>
        public bool ConfirmPINEnabled
        {
            get
            {
                return _confirmPINEnabled;
            }

            set
            {
                _confirmPINEnabled = value;
                this.NotifyPropertyChanged("ConfirmPINEnabled");
            }
        }

        /// <summary>
        /// Gets or sets BluetoothReenteredPIN
        /// </summary>
        public string BluetoothReEnteredPIN
        {
            get
            {
                return _bluetoothReEnteredPIN;
            }

            set
            {
                _bluetoothReEnteredPIN = value;
                long parsedPIN;
                // While typing, the confirmation is flagged only when it cannot become the PIN: it
                // is not numeric, it is longer than the PIN, or it is not contained in it. With
                // PIN "1234", "12" and "23" pass, while "125" and "12345" are flagged. Count() is
                // called on both value and BluetoothPIN, so both are expected to be non-null here;
                // OnClickCancel sets BluetoothPIN before this property.
                if ((!string.IsNullOrEmpty(value) && !long.TryParse(value, out parsedPIN))
                    || (value.Count() > BluetoothPIN.Count() || (value.Count() <= BluetoothPIN.Count() && !BluetoothPIN.Contains(value))))
                {
                    MessageDifferentBTPINVisibility = Visibility.Visible;
                }
                else
                {
                    MessageDifferentBTPINVisibility = Visibility.Collapsed;
                    // Only an exact match reaches BNCDataProvider; a partial confirmation stores
                    // null. The button state set here is recomputed by ValidateToEnableApply
                    // below.
                    BNCDataProvider.PCBlueToothPIN = value == BluetoothPIN ? BluetoothPIN : null;
                    _configUtilityRootViewModel.EnableDisableButtons(BNCDataProvider.PCBlueToothPIN == value);
                }

                this.ValidateToEnableApply();
            }
        }

        /// <summary>
        /// Gets or sets BluetoothPIN
        /// </summary>
        public string BluetoothPIN
        {
            get
            {
                return _bluetoothPIN;
            }

            set
            {
                _bluetoothPIN = value;
                // An empty PIN clears the PIN messages and keeps the confirmation box disabled.
                // long.TryParse with default styles also accepts a sign and surrounding white
                // space, and it rejects digit strings beyond the range of long, such as 20 digits.
                if (string.IsNullOrEmpty(value))
                {
                    ConfirmPINEnabled = false;
                    MessageInvalidBTPINVisibility = Visibility.Collapsed;
                }
                else
                {
                    long parsedPIN;
                    if (!string.IsNullOrEmpty(value) && !long.TryParse(value, out parsedPIN))
                    {
                        MessageInvalidBTPINVisibility = Visibility.Visible;
                        ConfirmPINEnabled = false;
                    }
                    else
                    {
                        MessageInvalidBTPINVisibility = Visibility.Collapsed;
                        ConfirmPINEnabled = true;
                    }
                }

                // Every PIN edit turns Apply off without revalidating. Apply comes back only
                // through the confirmation setter or another setter that calls
                // ValidateToEnableApply.
                _configUtilityRootViewModel.EnableDisableButtons(false);
            }
        }

        #endregion Public Properties

        #region Public Method
        /// <summary>
        /// When the change Pin button clicked the pin section will be visible
        /// </summary>
        private void OnClickChangePIN()
        {
            // ChangePINIsDone makes the root show the PIN success message after the next apply
            // completes. With the panel open and no confirmation entered, validation keeps Apply
            // off.
            GBChangePINVisibility = Visibility.Visible;
            _configUtilityRootViewModel.ChangePINIsDone = true;
            this.ValidateToEnableApply();
        }

        /// <summary>
        /// When the cancel button is clicked the pin section will get collapsed and the previous pin will get applied without changing.
        /// </summary>
        private void OnClickCancel()
        {
            // BluetoothPIN is cleared before the confirmation. The confirmation setter then
            // compares "" with "", stores "" as PCBlueToothPIN and flags no mismatch.
            BluetoothPIN = string.Empty;
            BluetoothReEnteredPIN = string.Empty;
            GBChangePINVisibility = Visibility.Collapsed;
            _configUtilityRootViewModel.ChangePINIsDone = false;
            // Clear is called without a null check, so the view must assign it before Cancel or
            // Refresh runs. Here an unassigned delegate throws out of the command; in Refresh the
            // catch logs it and the read is skipped.
            Clear();
            this.ValidateToEnableApply();
        }

        /// <summary>
        /// Refesh the value
        /// </summary>
        public void Refresh()
        {
            try
            {
                GBChangePINVisibility = Visibility.Collapsed;
                Clear();

                if (BNCDataProvider.IsBNCBTEnabled)
                {
                    BluetoothSettingsEnabled = true;
                    _configUtilityRootViewModel.MakeProcessAnimationVisible(Visibility.Visible);
                    _configUtilityRootViewModel.ProcessWheelText = "Loading_Cont";
                    // The wait cursor doubles as the busy flag. The root's Apply and OK handlers
                    // ignore clicks while it is set, and WorkerRunWorkerCompleted restores the
                    // arrow.
                    Mouse.OverrideCursor = Cursors.Wait;
                    _worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
                    _worker.DoWork += WorkerDoWork;
                    _worker.RunWorkerCompleted += WorkerRunWorkerCompleted;
                    ProgressProcessModel.CurrentWF = "PCConfigBlueToothWF";
                    // The provider's model is reset before StartProcess; the model read back on
                    // the next line is the one left after this call.
                    BNCModelInitialization.BncDataProvider.ProgressProcessModel = null;
                    BNCModelInitialization.BncDataProvider.StartProcess(_worker, out _output, out _progressValue);
                    ProgressProcessModel = BNCModelInitialization.BncDataProvider.ProgressProcessModel;
                }
                else
                {
                    BluetoothSettingsEnabled = false;
                    // With Bluetooth off, these setters blank the form. The empty name keeps Apply
                    // disabled, while PCBluetoothName and PCBluetoothMode keep their stored
                    // values.
                    DeviceName = string.Empty;
                    ModeSelected = -1;
                    IsEncryptionEnabled = false;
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
        /// Perform a background operation.
        /// </summary>
        /// <param name="sender">where the call came from</param>
        /// <param name="e">DoWorkEventArgs Arguments</param>
        private void WorkerDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var worker = sender as BackgroundWorker;
                // Enumerating the argument yields the workflow's progress steps. Errors are
                // checked before cancellation here, and both paths set the same Cancel and Result.
                var processProgressParam = e.Argument as ProgressProcessModel;
                var result = 0;

                // For Each Status List
                foreach (int progress in processProgressParam)
                {
                    if (BNCDataProvider.IsErrorOccured)
                    {
                        e.Cancel = true;
                        result = progress;
                        e.Result = result;
                        break;
                    }

                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        result = progress;
                        e.Result = result;
                        break;
                    }

                    if (worker.WorkerReportsProgress)
                    {
                        // Float division gives the percentage: step 3 of ProgressValue 12 gives
                        // 25. Integer division would give 0 for every step before the last. A
                        // ProgressValue of zero gives no meaningful percentage.
                        int progressValue = (int)((float)progress / (float)processProgressParam.ProgressValue * 100);
                        string processText = string.Format(Constants.InProgressOf, progress, processProgressParam.ProgressValue);
                        worker.ReportProgress(progressValue, processText);
                    }

                    result = progress;
                }

                // Result is the last step reached, whether the loop finished or broke early.
                e.Result = result;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and flagged as an error, as the completion handler relies
                // on BNCDataProvider.IsErrorOccured rather than e.Error or e.Cancelled.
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
                // This runs on the thread that started the worker. The overlay and cursor are
                // restored first, so every branch below, including the early return, leaves the UI
                // usable.
                _configUtilityRootViewModel.MakeProcessAnimationVisible(Visibility.Collapsed);
                Mouse.OverrideCursor = Cursors.Arrow;
                if (BNCDataProvider.IsErrorOccured)
                {
                    // A failed read marks the tab as not loaded and disables its controls.
                    _configUtilityRootViewModel.IsBTTabLoaded = false;
                    BluetoothSettingsEnabled = false;
                    // For codes 1 and 2, CheckForError has already shown a message that closes the
                    // application. Other codes get the generic failure message.
                    if (_configUtilityRootViewModel.CheckForError())
                    {
                        return;
                    }

                    _configUtilityRootViewModel.ShowMessageBox("Message_CinfigurationFailure", ImageType.Error, ButtonsType.OK);
                }
                else
                {
                    // These setters write the values back into the PC* fields and run
                    // ValidateToEnableApply, which can enable Apply and set
                    // IsBluetoothDataChanged. The two lines after them must follow to reset both,
                    // so freshly read data does not count as a change.
                    DeviceName = BNCDataProvider.BNCBluetoothName;
                    // IndexOf gives -1 when the device's mode is not in ModeList, and the setter
                    // then keeps the stored mode.
                    ModeSelected = ModeList.IndexOf(BNCDataProvider.BNCBluetoothMode);
                    IsEncryptionEnabled = BNCDataProvider.IsBNCBlueToothEncription;
                    _configUtilityRootViewModel.EnableDisableButtons(false);
                    _configUtilityRootViewModel.IsBluetoothDataChanged = false;
                }
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Notifying whenever the property change.
        /// </summary>
        /// <param name="propertyName">propertyName as string</param>
        private void NotifyPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// will be used to enable the apply button.
        /// </summary>
        private void ValidateToEnableApply()
        {
            try
            {
                // Apply is off when any of these holds: the change-PIN panel is open with no
                // confirmation, any error message is visible, the confirmation differs from the
                // PIN, or the name is empty. IsBluetoothDataChanged follows the button, so any
                // valid form counts as changed. For example, a valid name with both PINs null
                // enables Apply.
                if ((GBChangePINVisibility == Visibility.Visible && string.IsNullOrEmpty(BluetoothReEnteredPIN))
                    || (ErrorLabelVisibility == Visibility.Visible || MessageInvalidBTPINVisibility == Visibility.Visible
                    || MessageDifferentBTPINVisibility == Visibility.Visible
                     || BluetoothReEnteredPIN != BluetoothPIN || string.IsNullOrEmpty(DeviceName)))
                {
                    _configUtilityRootViewModel.EnableDisableButtons(false);
                    _configUtilityRootViewModel.IsBluetoothDataChanged = false;
                }
                else
                {
                    _configUtilityRootViewModel.EnableDisableButtons(true);
                    _configUtilityRootViewModel.IsBluetoothDataChanged = true;
                }
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }

        #endregion Private Method
    }
}
