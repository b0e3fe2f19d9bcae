/*
 * Hosts the configuration tabs and binds them to the view model that the application constructor
 * creates and stores statically. It subscribes to the view model's events so that the view model
 * can show localized message boxes, shut the app down or bring the General tab forward without
 * referencing the window. Selecting a tab updates the Save and Cancel button state, loads that
 * tab's data when needed and records the tab's name in CurrentTabOpend. The window's content
 * scales with its size, and a button opens a localized PDF installation guide.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using PCConfigUtilityView.Resources;
using PCConfigUtilityView.UserControls;
using PCConfigUtilityView.Windows;
using PCConfigUtilityViewModel;

namespace PCConfigUtilityView
{
    public partial class ConfigUtilityRoot : Window
    {
        /// <summary>
        /// Same instance as App.ConfigUtilityRootViewModel, so the window and the application share
        /// one state.
        /// </summary>
        public ConfigUtilityRootViewModel ConfigUtilityRootViewModel;

        public GARNOTIXMessageBox GARNOTIXMessageBox;

        /// <summary>
        /// Reset from AppResource.Culture on every message box call, so the current language is
        /// always used.
        /// </summary>
        private CultureInfo _culture;

        #region Scaling for main window
        /* scaling code for maintaining the difference between the window control size and te window size for the 
         * pagescalex and pagescaley*/

        private readonly string _dirPath;
        private readonly string _fileSearchPattern;

        /// <summary>
        /// Ratios of the current window size to the 505 x 700 design size, applied to the PageScale
        /// transform.
        /// </summary>
        public double PageScaleX { get; set; }
        public double PageScaleY { get; set; }

        private const double OriginalWidth = 505d;
        private const double OriginalHeight = 700d;
        #endregion

        public ConfigUtilityRoot()
        {
            InitializeComponent();
            // Needs the App constructor to have run first. If the static field were still null,
            // the event subscriptions below would throw.
            ConfigUtilityRootViewModel = App.ConfigUtilityRootViewModel;
            DataContext = ConfigUtilityRootViewModel;

            // Removing the handler before adding it keeps it from being attached twice.
            SizeChanged -= View_SizeChanged;
            SizeChanged += View_SizeChanged;

            ConfigUtilityRootViewModel.ShowMessageBox += (message, imageType, buttonsType, needToClose, message1, message2) =>
                                                            ShowBNCMessageBox(message, imageType, buttonsType, needToClose, message1, message2);

            ConfigUtilityRootViewModel.TurnOff += () =>
                                                  TurnOffApplication();

            ConfigUtilityRootViewModel.RefreshGeneralSettingsData += () =>
                                                    RefreshGeneralSettingsData();

            // Folder that the guide button searches. The path is fixed under Program Files and is
            // not configurable.
            _dirPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Syranex Corporation\\Syranex Network Card Configuration Utility\\Installer\\PreRequisites\\InstallationGuide\\";
            _fileSearchPattern = "*.pdf";
        }

        private void RefreshGeneralSettingsData()
        {
            // Brings the General tab to the front when the view model raises
            // RefreshGeneralSettingsData.
            tabGeneral.IsSelected = true;
        }

        private void TurnOffApplication()
        {
            Application.Current.Shutdown();
        }

        /// <summary>
        /// message and message2 are resource keys, but message1 is literal text. With keys "A" and
        /// "B" and message1 "X", the box shows "text(A) X text(B)". When message1 is empty,
        /// message2 is ignored. The user's button choice is returned.
        /// </summary>
        private MessageBoxResult ShowBNCMessageBox(string message, ImageType imageType, ButtonsType buttonsType, bool needToClose = false, string message1 = null,
                string message2 = null)
        {
            _culture = AppResource.Culture;
            if (!string.IsNullOrEmpty(message1))
            {
                message = AppResource.ResourceManager.GetString(message, _culture) + " " + message1 + " " + AppResource.ResourceManager.GetString(message2, _culture); ;
                return GARNOTIXMessageBox.ShowGARNOTIXMessage(message, imageType, buttonsType, needToClose, this);
            }
            return GARNOTIXMessageBox.ShowGARNOTIXMessage(AppResource.ResourceManager.GetString(message, _culture), imageType, buttonsType, needToClose, this);
        }

        private void View_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Width and height scale independently, so the aspect ratio can change. For a 757.5 x
            // 700 window, ScaleX is 1.5 and ScaleY is 1.0.
            PageScaleX = e.NewSize.Width / OriginalWidth;
            PageScaleY = e.NewSize.Height / OriginalHeight;
            PageScale.ScaleY = PageScaleY;
            PageScale.ScaleX = PageScaleX;
        }


        /// <summary>
        /// Unlike the other tabs, Network Settings reloads on every visit, not just the first.
        /// </summary>
        private void tabNetworkSettings_Selected(object sender, RoutedEventArgs e)
        {
            NetworkSettingsView.InvokeOnclickRefresh();
            ConfigUtilityRootViewModel.CurrentTabOpend = "NetworkSettings";
        }

        private void tabWiFiSetings_Selected(object sender, RoutedEventArgs e)
        {
            ConfigUtilityRootViewModel.EnableDisableButtons(false);
            // The Loaded flag is set before the refresh, so data loads only on the first visit.
            if (!ConfigUtilityRootViewModel.IsWiFiTabLoaded)
            {
                ConfigUtilityRootViewModel.IsWiFiTabLoaded = true;
                WiFiSettingsView.InvokeOnclickRefresh();
            }
            ConfigUtilityRootViewModel.CurrentTabOpend = "WiFiSettings";
        }

        private void tabWiFiDirectSettings_Selected(object sender, RoutedEventArgs e)
        {
            // Buttons are re-enabled only while Wi-Fi Direct changes are pending. Otherwise their
            // state from the previous tab is left unchanged.
            if (ConfigUtilityRootViewModel.IsWiFiDirectDataChanged)
            {
                ConfigUtilityRootViewModel.EnableDisableButtons(true);
            }
            if (!ConfigUtilityRootViewModel.IsWiFiDirectTabLoaded)
            {
                ConfigUtilityRootViewModel.IsWiFiDirectTabLoaded = true;
                WiFiDirectSettingsView.InvokeOnclickRefresh();
            }

            ConfigUtilityRootViewModel.CurrentTabOpend = "WiFiDirectSettings";
        }

        private void tabFactoryReset_Selected(object sender, RoutedEventArgs e)
        {
            // The Factory Reset tab always disables the shared buttons.
            ConfigUtilityRootViewModel.EnableDisableButtons(false);
            ConfigUtilityRootViewModel.CurrentTabOpend = "FactoryReset";
        }

        private void tabGeneral_Selected(object sender, RoutedEventArgs e)
        {
            ConfigUtilityRootViewModel.EnableDisableButtons(false);
            // General reloads only after a factory reset. Clearing the flag stops later visits
            // from reloading again.
            if (ConfigUtilityRootViewModel.FactoryResetDone)
            {
                ConfigUtilityRootViewModel.FactoryResetDone = false;
                GeneralSettingsView.InvokeOnclickRefresh();
            }
            ConfigUtilityRootViewModel.CurrentTabOpend = "GeneralSettings";
        }

        private void tabBluetoothSetings_Selected(object sender, RoutedEventArgs e)
        {
            // Same pattern as the Wi-Fi Direct tab: pending Bluetooth changes re-enable the
            // buttons. This tab calls InvokeRefresh, not InvokeOnclickRefresh.
            if (ConfigUtilityRootViewModel.IsBluetoothDataChanged)
            {
                ConfigUtilityRootViewModel.EnableDisableButtons(true);
            }
            if (!ConfigUtilityRootViewModel.IsBTTabLoaded)
            {
                ConfigUtilityRootViewModel.IsBTTabLoaded = true;
                BluetoothSettingsView.InvokeRefresh();
            }
            ConfigUtilityRootViewModel.CurrentTabOpend = "BluetoothSettings";
        }

        #region GetButtonInfo
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            try
            {
                var guideDirectory = new DirectoryInfo(_dirPath);
                FileInfo[] files = guideDirectory.GetFiles(_fileSearchPattern);

                // With no PDF files in the folder, nothing is opened.
                if (files.Count() != 0)
                {
                    // Opens the first guide whose last '_'-separated name part contains the
                    // culture name, e.g. Guide_en-US.pdf for en-US; with no saved culture the
                    // current UI culture, which the resources also fall back to. With no match
                    // the index throws, and the empty catch leaves the click with no effect, as it
                    // does for a missing folder.
                    Process.Start(_dirPath + files.Where(file => file.Name.Split('_').Last().Contains((AppResource.Culture ?? CultureInfo.CurrentUICulture).ToString())).Select(file => file.Name).ToList()[0]);
                }

            }
            catch { }

        }
        #endregion
    }
}
