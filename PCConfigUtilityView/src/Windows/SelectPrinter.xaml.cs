/*
 * Lets the user pick a detected printer and shows the application's custom modal message box.
 * SelectPrinter builds its view model on construction and checks the printer list at once: a null
 * or empty list brings up an alert whose only button closes the application, a single printer goes
 * straight to the loading wheel, and more than one waits for OK or Cancel.
 * GARNOTIXMessageBox.ShowGARNOTIXMessage sets static state, configures a new window, blocks in
 * ShowDialog, then returns the result that a button handler or the Closing handler stored in the
 * static _msgResult list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using PCConfigUtilityView.Resources;
using System.Globalization;

using PCConfigUtilityViewModel;
using BNCModel.Utilities;

namespace PCConfigUtilityView.Windows
{
    /// <summary>
    /// Interaction logic for SelectPrinter.xaml
    /// </summary>
    public partial class SelectPrinter : Window
    {
        /// <summary>
        /// Built once in the constructor and also set as DataContext, so the bindings and the
        /// printer-count check see the same instance.
        /// </summary>
        private readonly SelectPrinterViewModel _selectPrinterViewModel;
        private CultureInfo _culture;
        public SelectPrinter()
        {
            InitializeComponent();
            _selectPrinterViewModel = new SelectPrinterViewModel();
            DataContext = _selectPrinterViewModel;
            // Runs during construction, so an empty list or a single printer is handled before
            // this window is ever shown.
            VerifyPrinterStatus();
        }

        /// <summary>
        /// This method checks if the printer has properly been detected by the Utility or not. Can happen if any issue occurs.
        /// </summary>
        private void VerifyPrinterStatus()
        {
            // Null and zero printers are treated alike: both show the alert.
            if (_selectPrinterViewModel.AvailablePrintersList == null || _selectPrinterViewModel.AvailablePrintersList.Count == 0)
            {
                _culture = AppResource.Culture;
                // needToClose is true and no owner is given, so the alert is centred on the screen
                // and its OK button shuts the application down.
                GARNOTIXMessageBox.ShowGARNOTIXMessage(AppResource.ResourceManager.GetString(Constants.MessageUSBConnectionLost,
                                                      _culture),
                                             ImageType.Alert, ButtonsType.OK, true, null);
                // Returning here skips the single-printer shortcut below.
                return;
            }

            // With exactly one printer there is nothing to choose, so the loading wheel opens at
            // once; with two or more this window stays open until OK or Cancel.
            if (_selectPrinterViewModel.AvailablePrintersList.Count == 1)
            {
                LoadWheelingScreen();
            }


        }

        private void LoadWheelingScreen()
        {
            // The loading view is created before this window closes and is shown afterwards; the
            // same path serves OK and the single-printer case.
            var wheelingScreen = new LoadingWheelView();
            Close();
            wheelingScreen.Show();
    
            
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            LoadWheelingScreen();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel only closes this window and opens nothing else.
            Close();
        }
    }

    /// <summary>
    /// Interaction logic for GARNOTIXMessageBox.xaml
    /// </summary>
    public partial class GARNOTIXMessageBox : Window
    {
        #region Private Members

        /// <summary>
        /// Static, so it holds the flag from the most recent ShowGARNOTIXMessage call; the click
        /// handlers read it from here.
        /// </summary>
        private static bool _needToCloseTheApplication;
        /// <summary>
        /// Static result slot. Each close path replaces it with a new single-item list, and
        /// ShowGARNOTIXMessage reads item 0 after ShowDialog returns.
        /// </summary>
        private static List<MessageBoxResult> _msgResult;
        /// <summary>
        /// Per instance; each button handler sets it before Close so that Window_Closing, which
        /// also runs for those closes, does not replace the stored result.
        /// </summary>
        private bool _alreadyClosed;
        /// <summary>
        /// Static copy of the resource culture, refreshed at the start of each ShowGARNOTIXMessage
        /// call.
        /// </summary>
        private static CultureInfo _culture;

        #endregion
        #region Constructor

        public GARNOTIXMessageBox()
        {

            InitializeComponent();
            _alreadyClosed = false;

        }

        #endregion Constructor

        #region Event Handler

        /// <summary>
        /// Displays the Message passed as a parameter on a custom message box.
        /// </summary>
        /// <param name="message">The message to be displayed.</param>
        /// <param name="imageType">The image to be displayed in custom message box.</param>
        /// <param name="needToClose">Flag in case there is a need to terminate the Application.</param>
        /// <param name="window">Parent window for which this message has to be showed.</param>    
        /// <returns>Custom set of Button Results.</returns>
        public static MessageBoxResult ShowGARNOTIXMessage(string message, ImageType imageType, ButtonsType buttonsType, bool needToClose, Window window)
        {
            _culture = AppResource.Culture;
            // Set before the window is created so the handlers of the dialog about to open see
            // this call's value.
            _needToCloseTheApplication = needToClose;

            var garnotixMessageBox = new GARNOTIXMessageBox();

            // A null window leaves the box unowned, which the next line uses to centre it on the
            // screen instead of over an owner.
            garnotixMessageBox.Owner = window == null ? null : window;

            garnotixMessageBox.WindowStartupLocation = garnotixMessageBox.Owner == null ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner;
            
            garnotixMessageBox.tbMessage.Text = message;

            // In close-application mode the OK button is relabelled from the Close_Application
            // resource string and widened to 200; the other buttons keep their labels.
            if (_needToCloseTheApplication)
            { 
                garnotixMessageBox.btnOK.Content = AppResource.ResourceManager.GetString("Close_Application", _culture);
                garnotixMessageBox.btnOK.Width = 200;
            }

            // An ImageType value not listed here leaves the image as the XAML defines it.
            switch (imageType)
            { 
                case ImageType.Error:
                    garnotixMessageBox.imgMessage.Source =  new System.Windows.Media.Imaging.BitmapImage(new Uri("/Images/Error.png", System.UriKind.RelativeOrAbsolute));
                    break;

                case ImageType.Alert:
                    garnotixMessageBox.imgMessage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Images/Icon_alert.png", System.UriKind.RelativeOrAbsolute));
                    break;

                case ImageType.Success:
                    garnotixMessageBox.imgMessage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Images/icon_tick.png", System.UriKind.RelativeOrAbsolute));
                    
                    break;
            }

            // Each case makes exactly one button panel visible and collapses the other three, e.g.
            // YesNo shows only stkYesNoButton; an unlisted value keeps the XAML visibilities.
            switch (buttonsType)
            {
                // Cancel shows only the Cancel panel; no OK button is visible in this mode.
                case ButtonsType.Cancel:
                    garnotixMessageBox.stkOKButton.Visibility = Visibility.Collapsed;
                    garnotixMessageBox.stkContinueCancelButton.Visibility = Visibility.Collapsed;
                    garnotixMessageBox.stkYesNoButton.Visibility = Visibility.Collapsed;
                    garnotixMessageBox.stkCancelButton.Visibility = Visibility.Visible;

                    break;

                case ButtonsType.OK:
                    garnotixMessageBox.stkOKButton.Visibility = Visibility.Visible;
                    garnotixMessageBox.stkCancelButton.Visibility = Visibility.Collapsed;
                    garnotixMessageBox.stkContinueCancelButton.Visibility = Visibility.Collapsed;
                    garnotixMessageBox.stkYesNoButton.Visibility = Visibility.Collapsed;
                    break;

                case ButtonsType.YesNo:
                    garnotixMessageBox.stkOKButton.Visibility = Visibility.Collapsed;
                    garnotixMessageBox.stkCancelButton.Visibility = Visibility.Collapsed;
                    garnotixMessageBox.stkContinueCancelButton.Visibility = Visibility.Collapsed;
                    garnotixMessageBox.stkYesNoButton.Visibility = Visibility.Visible;
                    break;

                case ButtonsType.ContinueCancel:
                    garnotixMessageBox.stkOKButton.Visibility = Visibility.Collapsed;
                    garnotixMessageBox.stkCancelButton.Visibility = Visibility.Collapsed;
                    garnotixMessageBox.stkYesNoButton.Visibility = Visibility.Collapsed;
                    garnotixMessageBox.stkContinueCancelButton.Visibility = Visibility.Visible;
                    break;

            }           
            // Blocks until the window closes; by then a button handler or Window_Closing has
            // stored a new result list.
            garnotixMessageBox.ShowDialog();
            
           return _msgResult[0];
           

        }        

 

        #endregion

        #region Private Event Handler

        /// <summary>
        /// With the close flag set, Shutdown is requested first, and the result is still recorded
        /// and the window closed afterwards.
        /// </summary>
        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            ///Application has to be terminated.
            if (_needToCloseTheApplication)
                Application.Current.Shutdown();

            _msgResult = new List<MessageBoxResult>();
            _msgResult.Add(MessageBoxResult.Yes);
            _alreadyClosed = true;
            this.Close();
        }

        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            ///Application has to be terminated.
            if (_needToCloseTheApplication)
                Application.Current.Shutdown();

            _msgResult = new List<MessageBoxResult>();
            _msgResult.Add(MessageBoxResult.No);
            _alreadyClosed = true;
            this.Close();
        }
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            ///Application has to be terminated.
            if (_needToCloseTheApplication)
                Application.Current.Shutdown();

            _msgResult = new List<MessageBoxResult>();
            _msgResult.Add(MessageBoxResult.OK);
            _alreadyClosed = true;
            this.Close();
        }
        /// <summary>
        /// MessageBoxResult has no Continue value, so Continue is reported as None; unlike the
        /// other buttons it does not check the close flag.
        /// </summary>
        private void btnContinue_Click(object sender, RoutedEventArgs e)
        {
            _msgResult = new List<MessageBoxResult>();
            _msgResult.Add(MessageBoxResult.None);
            _alreadyClosed = true;
            this.Close();
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            ///Application has to be terminated.
            if (_needToCloseTheApplication)
                Application.Current.Shutdown();

            _msgResult = new List<MessageBoxResult>();
            _msgResult.Add(MessageBoxResult.Cancel);
            _alreadyClosed = true;
            this.Close();
        }
        
        /// <summary>
        /// Runs for every close, including the Close calls in the button handlers; only a close not
        /// started by a button handler reaches the branch below and yields Cancel.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!_alreadyClosed)
            {
                if (_needToCloseTheApplication)
                    Application.Current.Shutdown();

                _msgResult = new List<MessageBoxResult>();
                _msgResult.Add(MessageBoxResult.Cancel);
            }
        }

        #endregion       

    }
}
