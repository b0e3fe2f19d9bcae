using System.Windows.Controls;
using PCConfigUtilityViewModel;

namespace PCConfigUtilityView.UserControls
{
    /// <summary>
    /// Interaction logic for WiFiDirectSettingsView.xaml
    /// </summary>
    public partial class WiFiDirectSettingsView : UserControl
    {
        #region Public Members

        public ConfigUtilityRootViewModel ConfigUtilityRootViewModel;

        #endregion Public Members

        #region Private Members

        /// <summary>
        /// Static, so InvokeOnclickRefresh can reach it without an instance. Each new view replaces
        /// it, so it always points at the last view model created.
        /// </summary>
        private static WiFiDirectSettingsViewModel _wiFiDirectSettingsViewModel;

        #endregion Private Members

        #region Constructor

        public WiFiDirectSettingsView()
        {
            ConfigUtilityRootViewModel = App.ConfigUtilityRootViewModel;
            InitializeComponent();
            _wiFiDirectSettingsViewModel = new WiFiDirectSettingsViewModel(ConfigUtilityRootViewModel);
            DataContext = _wiFiDirectSettingsViewModel;
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Reads the Wi-Fi Direct settings from the printer again through the view model.
        /// </summary>
        public static void InvokeOnclickRefresh()
        {
            _wiFiDirectSettingsViewModel.OnClickRefresh();
        }

        #endregion Public Methods
    }
}
