using System.Linq;
using System.Windows;
using System.Windows.Controls;
using PCConfigUtilityViewModel;

namespace PCConfigUtilityView.UserControls
{
    /// <summary>
    /// Interaction logic for BluetoothSettingsView.xaml
    /// </summary>
    public partial class BluetoothSettingsView : UserControl
    {
        #region Read-only Members

        private readonly ConfigUtilityRootViewModel _configUtilityRootViewModel;

        #endregion Read-only Members

        #region Private Members

        /// <summary>
        /// Static, so InvokeRefresh can reach it without an instance. Each new view replaces it, so
        /// it always points at the last view model created.
        /// </summary>
        static private BluetoothSettingsViewModel _bluetoothSettingsViewModel;

        #endregion Private Members

        #region Constructor

        public BluetoothSettingsView()
        {
            _configUtilityRootViewModel = App.ConfigUtilityRootViewModel;
            this.InitializeComponent();
            // The root view model must be fetched before this line, because it is passed into the
            // Bluetooth view model.
            _bluetoothSettingsViewModel = new BluetoothSettingsViewModel(_configUtilityRootViewModel);
            this.DataContext = _bluetoothSettingsViewModel;

            // Subscribes to Clear so the view model can empty the PasswordBoxes. Their Password
            // property cannot be bound.
            _bluetoothSettingsViewModel.Clear += ClearPINFields;
        }

        #endregion Constructor
        
        #region Private Methods

        /// <summary>
        /// Clears PIN fields after data is cleared in case of Bluetooth encryption is disabled.
        /// </summary>
        private void ClearPINFields()
        {
            txtConfirmPIN.Password = string.Empty;
            txtNewPIN.Password = string.Empty;
        }

        #endregion Private Methods

        #region Event Handler

        /// <summary>
        /// Reflects password entry by the user on the view model as well.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtPIN_PasswordChanged(object sender, RoutedEventArgs e)
        {         
            // Both PasswordBoxes share this handler, so the sender's Name decides which property
            // of this view's own view model gets updated.
            var bluetoothSettingsViewModel = (BluetoothSettingsViewModel)DataContext;
            if (((PasswordBox)sender).Name == "txtConfirmPIN")
            {
                bluetoothSettingsViewModel.BluetoothReEnteredPIN = ((PasswordBox)sender).Password;
            }
            else if (((PasswordBox)sender).Name == "txtNewPIN")
            {
                bluetoothSettingsViewModel.BluetoothPIN = ((PasswordBox)sender).Password;
                // Changing the new PIN clears the confirmation box. That raises this handler again
                // for txtConfirmPIN, which then sets BluetoothReEnteredPIN to empty.
                txtConfirmPIN.Password = string.Empty;
            }
            else
            {
                bluetoothSettingsViewModel.BluetoothPIN = null;
            }

        }

        #endregion Event Handler

        #region Internal Methods

        /// <summary>
        /// This method calls the Refresh method of view model to collect updated properties from the printer.
        /// </summary>
        internal static void InvokeRefresh()
        {
            // Throws NullReferenceException if no BluetoothSettingsView has been constructed yet.
            _bluetoothSettingsViewModel.Refresh();
        }
        #endregion Internal Methods
    }
}
