namespace PCConfigUtilityViewModel
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Input;
    using BNCModel;
    using BNCModel.Utilities;
    using MvvmFramework.Command;

    /// <summary>
    /// View model of the Factory reset tab: restores the card's factory settings and has the
    /// General tab read the card again.
    /// </summary>
    public class FactoryResetViewModel : INotifyPropertyChanged
    {
        #region Private Fields

        /// <summary>
        /// The root view model
        /// </summary>
        private readonly ConfigUtilityRootViewModel _configUtilityRootViewModel;

        /// <summary>
        /// Command of the Restore Factory Defaults button
        /// </summary>
        private readonly ICommand _commandFactoryReset;

        /// <summary>
        /// Runs the reset in the background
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

        /// <summary>
        /// Visibility of the progress bar while the reset runs
        /// </summary>
        private Visibility _progressBarVisibility;

        #endregion Private Fields

        #region Public Events

        /// <summary>
        /// Event Handler to trigger the UI to change when property changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Public Events

        #region Public Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FactoryResetViewModel"/> class.
        /// </summary>
        /// <param name="configUtilityRootViewModel">the root view model</param>
        public FactoryResetViewModel(ConfigUtilityRootViewModel configUtilityRootViewModel)
        {
            _configUtilityRootViewModel = configUtilityRootViewModel;
            _commandFactoryReset = new RelayCommand(OnClickFactoryReset);
            ProgressBarVisibility = Visibility.Collapsed;
        }

        #endregion Public Constructor

        #region Public Properties

        /// <summary>
        /// Gets CommandFactoryReset
        /// </summary>
        public ICommand CommandFactoryReset
        {
            get { return _commandFactoryReset; }
        }

        /// <summary>
        /// Gets or sets ProgressBarVisibility
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get
            {
                return _progressBarVisibility;
            }

            set
            {
                _progressBarVisibility = value;
                NotifyPropertyChanged("ProgressBarVisibility");
            }
        }

        #endregion Public Properties

        #region Private Method

        /// <summary>
        /// Asks for confirmation and resets the card
        /// </summary>
        private void OnClickFactoryReset()
        {
            try
            {
                if (Mouse.OverrideCursor == Cursors.Wait
                    || _configUtilityRootViewModel.ShowMessageBox("Message_ConfirmationBeforeReset", ImageType.Information, ButtonsType.YesNo) != MessageBoxResult.Yes)
                {
                    return;
                }

                Mouse.OverrideCursor = Cursors.Wait;
                ProgressBarVisibility = Visibility.Visible;
                _configUtilityRootViewModel.ProcessWheelText = "Factory_Reset_In_Progress";
                _configUtilityRootViewModel.MakeProcessAnimationVisible(Visibility.Visible);
                _worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
                _worker.DoWork += WiFiDirectSettingsViewModel.WorkerDoWork;
                _worker.RunWorkerCompleted += WorkerRunWorkerCompleted;
                ProgressProcessModel.CurrentWF = "PCConfigFactoryResetWF";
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
                ProgressBarVisibility = Visibility.Collapsed;
                _configUtilityRootViewModel.MakeProcessAnimationVisible(Visibility.Collapsed);
                if (BNCDataProvider.IsErrorOccured)
                {
                    if (!_configUtilityRootViewModel.CheckForError())
                    {
                        _configUtilityRootViewModel.ShowMessageBox("Message_ResetFailure", ImageType.Error, ButtonsType.OK);
                    }

                    return;
                }

                _configUtilityRootViewModel.ShowMessageBox("Factory_Reset_Completed", ImageType.Success, ButtonsType.OK);
                // Every tab reads the card again: the General tab at once (it reloads when it is
                // selected with FactoryResetDone set), the others on their next visit.
                _configUtilityRootViewModel.IsWiFiTabLoaded = false;
                _configUtilityRootViewModel.IsWiFiDirectTabLoaded = false;
                _configUtilityRootViewModel.IsBTTabLoaded = false;
                _configUtilityRootViewModel.FactoryResetDone = true;
                _configUtilityRootViewModel.RefreshGeneralSettings();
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
