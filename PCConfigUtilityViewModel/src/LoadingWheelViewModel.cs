namespace PCConfigUtilityViewModel
{
    using System;
    using System.ComponentModel;
    using BNCModel;
    using BNCModel.Utilities;

    /// <summary>
    /// View model of the loading window: reads the card once at start, then opens the main window
    /// or shows why the card could not be read.
    /// </summary>
    public class LoadingWheelViewModel
    {
        #region Delegate

        /// <summary>
        /// Closes the loading window
        /// </summary>
        /// <param name="onlyClose">true only hides it; false closes it and opens the main window</param>
        public delegate void CloseView(bool onlyClose);

        /// <summary>
        /// Shows a message box
        /// </summary>
        /// <param name="message">resource key of the message</param>
        /// <param name="imageType">Type of the Image</param>
        /// <param name="buttonsType">Type of adding Buttons</param>
        /// <param name="needToClose">NeedToClose is true to exit the applicaiton</param>
        public delegate void ShowBNCMessageBox(string message, ImageType imageType, ButtonsType buttonsType, bool needToClose);

        #endregion Delegate

        #region Private Fields

        /// <summary>
        /// Runs the card read in the background
        /// </summary>
        private readonly BackgroundWorker _worker;

        /// <summary>
        /// Output of StartProcess
        /// </summary>
        private string _output;

        /// <summary>
        /// Overwritten by the out value of StartProcess.
        /// </summary>
        private int _progressValue = 100;

        #endregion Private Fields

        #region Public Events

        /// <summary>
        /// Raised when the card read is over
        /// </summary>
        public event CloseView Close;

        /// <summary>
        /// Raised with a resource key when the card cannot be read
        /// </summary>
        public event ShowBNCMessageBox ShowMessageBox;

        #endregion Public Events

        #region Public Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="LoadingWheelViewModel"/> class and starts
        /// reading the card. The result arrives after the view has subscribed to the events,
        /// because the worker reports its completion through the view's message loop.
        /// </summary>
        /// <param name="configUtilityRootViewModel">the root view model (the read needs nothing of it)</param>
        public LoadingWheelViewModel(ConfigUtilityRootViewModel configUtilityRootViewModel)
        {
            try
            {
                _worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
                _worker.DoWork += WorkerDoWork;
                _worker.RunWorkerCompleted += WorkerRunWorkerCompleted;
                ProgressProcessModel.CurrentWF = "PCConfigGeneralSettingsWF";
                BNCModelInitialization.BncDataProvider.ProgressProcessModel = null;
                BNCModelInitialization.BncDataProvider.StartProcess(_worker, out _output, out _progressValue);
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }

        #endregion Public Constructor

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
                // The card is reached through the USB port of the chosen printer, which this
                // finds (Constants.PrinterName). A printer that is not online is a lost USB
                // connection (error code 1), and the card is not asked.
                BNCModelInitialization.BncDataProvider.BNCDriverInstaller.CheckPrinterOnline(BNCModelInitialization.GlobalSettingsProvider.InstallDriverName);
                if (!BNCDataProvider.IsPrinterOnline)
                {
                    BNCDataProvider.IsErrorOccured = true;
                    BNCDataProvider.Errorcode = 1;
                    return;
                }

                // Then the steps run as on the other tabs.
                WiFiDirectSettingsViewModel.WorkerDoWork(sender, e);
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
                if (BNCDataProvider.IsErrorOccured)
                {
                    // The loading window is hidden and the message closes the application: code 1
                    // is a lost USB connection, any other code a card that does not answer.
                    Close(true);
                    ShowMessageBox(
                        BNCDataProvider.Errorcode == 1 ? Constants.MessageUSBConnectionLost : Constants.MessageBNCNotPresent,
                        ImageType.Error,
                        ButtonsType.OK,
                        true);
                    return;
                }

                Close(false);
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }

        #endregion Private Method
    }
}
