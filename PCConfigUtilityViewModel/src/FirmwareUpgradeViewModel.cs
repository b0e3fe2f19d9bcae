namespace PCConfigUtilityViewModel
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Globalization;
    using System.IO;
    using System.Windows;
    using System.Windows.Input;
    using BNCModel;
    using BNCModel.Utilities;
    using MvvmFramework.Command;
    using DialogResult = System.Windows.Forms.DialogResult;
    using OpenFileDialog = System.Windows.Forms.OpenFileDialog;

    /// <summary>
    /// View model of the firmware upgrade window: picks the firmware file and sends it to the card
    /// with the firmware upgrade command 0x0013 (SendRequest writes it in chunks).
    /// </summary>
    public class FirmwareUpgradeViewModel : INotifyPropertyChanged
    {
        #region Delegate

        /// <summary>
        /// Closes the firmware upgrade window
        /// </summary>
        public delegate void ClosePopUp();

        #endregion Delegate

        #region Private Fields

        /// <summary>
        /// Firmware upgrade command
        /// </summary>
        private const string FirmwareUpgradeCommand = "0x0013";

        /// <summary>
        /// The root view model
        /// </summary>
        private readonly ConfigUtilityRootViewModel _configUtilityRootViewModel;

        private readonly ICommand _commandBrowse;
        private readonly ICommand _commandUpgrade;

        /// <summary>
        /// Sends the file in the background
        /// </summary>
        private BackgroundWorker _worker;

        private string _fileLocation;
        private int _progressPercentage;
        private Visibility _upgradationDataVisibility;
        private Visibility _progressBarVisibility;

        #endregion Private Fields

        #region Public Events

        /// <summary>
        /// Event Handler to trigger the UI to change when property changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised when the upgrade is done and the window can close
        /// </summary>
        public event ClosePopUp ClosePopUpWIndow;

        #endregion Public Events

        #region Public Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FirmwareUpgradeViewModel"/> class.
        /// </summary>
        /// <param name="configUtilityRootViewModel">the root view model</param>
        public FirmwareUpgradeViewModel(ConfigUtilityRootViewModel configUtilityRootViewModel)
        {
            _configUtilityRootViewModel = configUtilityRootViewModel;
            _commandBrowse = new RelayCommand(OnClickBrowse);
            _commandUpgrade = new RelayCommand(OnClickUpgrade);
            UpgradationDataVisibility = Visibility.Visible;
            ProgressBarVisibility = Visibility.Collapsed;
        }

        #endregion Public Constructor

        #region Public Properties

        public ICommand CommandBrowse
        {
            get { return _commandBrowse; }
        }

        public ICommand CommandUpgrade
        {
            get { return _commandUpgrade; }
        }

        /// <summary>
        /// Gets or sets FileLocation, the path of the firmware file
        /// </summary>
        public string FileLocation
        {
            get { return _fileLocation; }
            set { _fileLocation = value; NotifyPropertyChanged("FileLocation"); }
        }

        /// <summary>
        /// Gets or sets ProgressPercentage: 0 before and after a failed upgrade, 100 when done, in
        /// between while the file is sent
        /// </summary>
        public int ProgressPercentage
        {
            get { return _progressPercentage; }
            set { _progressPercentage = value; NotifyPropertyChanged("ProgressPercentage"); }
        }

        public Visibility UpgradationDataVisibility
        {
            get { return _upgradationDataVisibility; }
            set { _upgradationDataVisibility = value; NotifyPropertyChanged("UpgradationDataVisibility"); }
        }

        public Visibility ProgressBarVisibility
        {
            get { return _progressBarVisibility; }
            set { _progressBarVisibility = value; NotifyPropertyChanged("ProgressBarVisibility"); }
        }

        #endregion Public Properties

        #region Private Method

        /// <summary>
        /// Picks the firmware file
        /// </summary>
        private void OnClickBrowse()
        {
            var openFileDialog = new OpenFileDialog();
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                FileLocation = openFileDialog.FileName;
            }
        }

        /// <summary>
        /// Checks the file, asks for confirmation and starts sending it
        /// </summary>
        private void OnClickUpgrade()
        {
            try
            {
                // An empty or missing file is no firmware.
                if (string.IsNullOrEmpty(FileLocation) || !File.Exists(FileLocation) || new FileInfo(FileLocation).Length == 0)
                {
                    _configUtilityRootViewModel.ShowMessageBox("Message_InvalidFWFileSeleted", ImageType.Error, ButtonsType.OK);
                    return;
                }

                if (_configUtilityRootViewModel.ShowMessageBox("Message_ConfirmationBeforeUpgrade", ImageType.Information, ButtonsType.YesNo) != MessageBoxResult.Yes)
                {
                    return;
                }

                Mouse.OverrideCursor = Cursors.Wait;
                UpgradationDataVisibility = Visibility.Collapsed;
                ProgressBarVisibility = Visibility.Visible;
                // Above 0, so closing the window now asks first.
                ProgressPercentage = 1;
                _worker = new BackgroundWorker { WorkerReportsProgress = true };
                _worker.DoWork += WorkerDoWork;
                _worker.ProgressChanged += WorkerProgressChanged;
                _worker.RunWorkerCompleted += WorkerRunWorkerCompleted;
                _worker.RunWorkerAsync(FileLocation);
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Sends the firmware file with its size and reads the card's answer.
        /// </summary>
        /// <param name="sender">where the call came from</param>
        /// <param name="e">DoWorkEventArgs Arguments; the argument is the file path</param>
        private void WorkerDoWork(object sender, DoWorkEventArgs e)
        {
            var isUpgraded = false;
            try
            {
                var worker = (BackgroundWorker)sender;
                var filePath = (string)e.Argument;
                var bncConfiguration = new BNCConfiguration();
                var data = new ArrayList
                {
                    Constants.FileSize + new FileInfo(filePath).Length.ToString(CultureInfo.InvariantCulture)
                };
                var firstResponse = new byte[0];
                var parsedResponse = new ArrayList();
                BNCDataProvider.IsErrorOccured = false;
                bncConfiguration.GetWaitingTime(FirmwareUpgradeCommand);
                worker.ReportProgress(10);
                if (bncConfiguration.SendRequest(FirmwareUpgradeCommand, data, filePath))
                {
                    worker.ReportProgress(50);
                    // The card answers Complete once it has received the whole file.
                    isUpgraded = bncConfiguration.GetCompleteResponse(FirmwareUpgradeCommand, data, 0, ref firstResponse, ref parsedResponse);
                }
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }

            e.Result = isUpgraded;
        }

        private void WorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ProgressPercentage = e.ProgressPercentage;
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
                if ((bool)e.Result)
                {
                    ProgressPercentage = 100;
                    _configUtilityRootViewModel.ShowMessageBox("Firmware_Upgrade_Is_Successful", ImageType.Success, ButtonsType.OK);
                    // The General tab reads the card again when the window has closed.
                    _configUtilityRootViewModel.FirmwareUpgradationDone = true;
                    ClosePopUpWIndow();
                    return;
                }

                // Back to 0, so the window can close without asking.
                ProgressPercentage = 0;
                ProgressBarVisibility = Visibility.Collapsed;
                UpgradationDataVisibility = Visibility.Visible;
                if (!BNCDataProvider.IsErrorOccured || !_configUtilityRootViewModel.CheckForError())
                {
                    _configUtilityRootViewModel.ShowMessageBox("Message_UpgradeFail", ImageType.Error, ButtonsType.OK);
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
