/*
 * Code-behind for a WPF Wi-Fi settings control, plus a converter that turns numeric scan-list
 * values into icon images. The constructor creates a WiFiSettingsViewModel from the application's
 * root view model, makes it the DataContext and stores it in a static field that all handlers and
 * the static refresh entry point use. PasswordBox.Password is not a dependency property, so typed
 * passwords are pushed into the view model by hand. The view model in turn raises RegainPassword
 * to put saved passwords back into the boxes, and ClearPassword to empty them. Changes to
 * selection, combo box or radio button empty some or all of the password boxes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using PCConfigUtilityViewModel;

namespace PCConfigUtilityView.UserControls
{
    /// <summary>
    /// Interaction logic for WiFiSettingsView.xaml
    /// </summary>
    public partial class WiFiSettingsView : UserControl
    {
        public ConfigUtilityRootViewModel ConfigUtilityRootViewModel;
        /// <summary>
        /// Static, so it holds the view model of the most recently constructed view and is null
        /// until a view has been created.
        /// </summary>
        private static WiFiSettingsViewModel _wiFiSettingsViewModel;
        public WiFiSettingsView()
        {
            ConfigUtilityRootViewModel = App.ConfigUtilityRootViewModel;
            InitializeComponent();
            // The view model is built after InitializeComponent, so the named password boxes
            // already exist when its events are handled.
            _wiFiSettingsViewModel = new WiFiSettingsViewModel(ConfigUtilityRootViewModel);
            DataContext = _wiFiSettingsViewModel;
            // The view model raises this to refill password boxes, for example with values it kept
            // for a network.
            _wiFiSettingsViewModel.RegainPassword +=
                delegate(string nwType, string password, string privateKeyPassword)
                    {
                        RegainPasswordValue(nwType, password, privateKeyPassword);
                    };
            _wiFiSettingsViewModel.ClearPassword += delegate() { ClearPasswordValue(); };
        }
        private void ClearPasswordValue()
        {
            ClearAllPasswordFields();
        }
        private void RegainPasswordValue(string nwType, string password, string privateKeyPassword)
        {
            // An empty or null network type selects the personal box, and any other value selects
            // the enterprise box. For example, nwType "" with password "abc" fills
            // pwdPersonalNWPasskey.
            if (string.IsNullOrEmpty(nwType))
                pwdPersonalNWPasskey.Password = password;
            else
                pwdEnterpriseNWPasskey.Password = password;
            // The private key box is written only for a non-empty value, so an empty value leaves
            // its current contents in place.
            if (!string.IsNullOrEmpty(privateKeyPassword))
                pwdEnterprisePrivateKeyPasskey.Password = privateKeyPassword;

            // Keeps the selected network row visible after the passwords are restored.
            dtgrdScanList.ScrollIntoView(dtgrdScanList.SelectedItem);
        }

        /// <summary>
        /// Lets other code trigger a refresh without holding a view instance. This needs a
        /// WiFiSettingsView to have been constructed first, because the static field is null before
        /// that.
        /// </summary>
        public static void InvokeOnclickRefresh()
        {
            _wiFiSettingsViewModel.OnClickRefresh();
        }

        private void dtgrdScanList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Picking another network empties every password box, so text typed for one network is
            // not kept for the next.
            ClearAllPasswordFields();
            _wiFiSettingsViewModel.ChangeTheImagesSelected();
        }

        private void ClearAllPasswordFields()
        {
            pwdPersonalNWPasskey.Password = string.Empty;
            pwdEnterpriseNWPasskey.Password = string.Empty;
            pwdEnterpriseONWPasskey.Password = string.Empty;
            pwdEnterprisePrivateKeyPasskey.Password = string.Empty;
            pwdEnterpriseOPrivateKeyPasskey.Password = string.Empty;
            pwdOPersonalNWPasskey.Password = string.Empty;
        }
        /// <summary>
        /// Sends the changed box's password to a view model property chosen by the box's Name. The
        /// two enterprise passkey boxes share EnterprisePassword, and the two private key boxes
        /// share EnterprisePrivateKeyPassword.
        /// </summary>
        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if(((PasswordBox)sender).Name=="pwdPersonalNWPasskey")
            {
                _wiFiSettingsViewModel.PersonalNWPasskey = ((PasswordBox)sender).Password;
                return;
            }
            if (((PasswordBox)sender).Name == "pwdEnterpriseNWPasskey" || ((PasswordBox)sender).Name == "pwdEnterpriseONWPasskey")
            {
                _wiFiSettingsViewModel.EnterprisePassword = ((PasswordBox)sender).Password;
                return;
            }
            if (((PasswordBox)sender).Name == "pwdEnterprisePrivateKeyPasskey" || ((PasswordBox)sender).Name == "pwdEnterpriseOPrivateKeyPasskey")
            {
                _wiFiSettingsViewModel.EnterprisePrivateKeyPassword = ((PasswordBox)sender).Password;
                return;
            }
            // Any box that matches none of the names above, such as pwdOPersonalNWPasskey, falls
            // through to OtherPersonalNWPasskey.
            _wiFiSettingsViewModel.OtherPersonalNWPasskey = ((PasswordBox)sender).Password;
        }

        private void AuthenticationType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changing an enterprise authentication type empties only the passkey and private key
            // boxes tied to that combo box.
            if (((ComboBox)sender).Name=="cmbEnterpriseAuthenticationTypes")
            {
                pwdEnterpriseNWPasskey.Password = string.Empty;
                pwdEnterprisePrivateKeyPasskey.Password = string.Empty;
            }
            if (((ComboBox)sender).Name == "cmbOEnterpriseAuthenticationTypes")
            {
                pwdEnterpriseONWPasskey.Password = string.Empty;
                pwdEnterpriseOPrivateKeyPasskey.Password = string.Empty;
            }
        }

        private void Security_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // cmbPersonalSecurity empties the "O" personal box, and cmbEnterpriseSecurity empties
            // the "O" enterprise boxes. The main personal and enterprise boxes are left as they
            // are.
            if (((ComboBox)sender).Name == "cmbPersonalSecurity")
            {
                pwdOPersonalNWPasskey.Password = string.Empty;
            }
            if (((ComboBox)sender).Name == "cmbEnterpriseSecurity")
            {
                pwdEnterpriseONWPasskey.Password = string.Empty;
                pwdEnterpriseOPrivateKeyPasskey.Password = string.Empty;
            }
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            ClearAllPasswordFields();
        }
    }
    public class ScanListImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Convert.ToInt16 returns 0 for null, so a null value gets past this line before the
            // null check.
            Int16 numericValue = System.Convert.ToInt16(value);
            if (value != null)
            {
                // The converter parameter picks the mapping: "Status", "Privacy" or "Signal". Any
                // other parameter returns null.
                switch (parameter.ToString())
                {
                    case "Status":
                        switch (numericValue)
                        {
                            case 1:
                                return new BitmapImage(new Uri("pack://application:,,,/Images/icon_tick.png"));
                            case 2:
                                return new BitmapImage(new Uri("pack://application:,,,/Images/icon_lock_selected.png"));
                            default:
                                return null;
                        }
                    case "Privacy":
                        switch (numericValue)
                        {
                            case 1:
                                return new BitmapImage(new Uri("pack://application:,,,/Images/icon_lock.png"));
                            case 2:
                                return new BitmapImage(new Uri("pack://application:,,,/Images/icon_lock_selected.png"));
                            default:
                                return null;
                        }
                    // Negative values use the normal icons: -55 to -1 gives signal 4, -65 to -56
                    // gives 3, -75 to -66 gives 2, and below -75 gives 1. Zero and positive values
                    // use the selected icons. For example, -60 gives "icon_signal 3.png", 0 gives
                    // "4_selected" and 70 gives "2_selected".
                    case "Signal":
                        if(numericValue>=-55 && numericValue< 0)
                            return new BitmapImage(new Uri("pack://application:,,,/Images/icon_signal 4.png"));
                        if(numericValue< -55 && numericValue >= -65)
                            return new BitmapImage(new Uri("pack://application:,,,/Images/icon_signal 3.png"));  
                        if(numericValue< -65 && numericValue >= -75)
                            return new BitmapImage(new Uri("pack://application:,,,/Images/icon_signal 2.png"));
                        if(numericValue< -75)
                            return new BitmapImage(new Uri("pack://application:,,,/Images/icon_signal 1.png"));
                        if (numericValue <= 55)
                            return new BitmapImage(new Uri("pack://application:,,,/Images/icon_signal 4_selected.png"));
                        if (numericValue > 55 && numericValue <= 65)
                            return new BitmapImage(new Uri("pack://application:,,,/Images/icon_signal 3_selected.png"));
                        if (numericValue > 65 && numericValue <= 75)
                            return new BitmapImage(new Uri("pack://application:,,,/Images/icon_signal 2_selected.png"));
                        if (numericValue > 75)
                            return new BitmapImage(new Uri("pack://application:,,,/Images/icon_signal 1_selected.png"));
                        break;
                }
            }
            return null;
        }


        /// <summary>
        /// Binding back from an image is not supported, so this always returns null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
