/*
 * Shows the factory reset screen: the constructor takes the shared root view model from App, keeps
 * it in a public field, builds the XAML content, and binds a new FactoryResetViewModel built on
 * that root model.
 */
using System.Windows;
using System.Windows.Controls;
using PCConfigUtilityViewModel;

namespace PCConfigUtilityView.UserControls
{
    /// <summary>
    /// Interaction logic for FactoryResetView.xaml
    /// </summary>
    public partial class FactoryResetView : UserControl
    {
         #region Public Members

        public ConfigUtilityRootViewModel ConfigUtilityRootViewModel;
        #endregion Public Members

        #region Constructor

        public FactoryResetView()
        {
            ConfigUtilityRootViewModel = App.ConfigUtilityRootViewModel;
            this.InitializeComponent();
            this.DataContext = new FactoryResetViewModel(ConfigUtilityRootViewModel);
           
        }

        #endregion Constructor


    }
}
