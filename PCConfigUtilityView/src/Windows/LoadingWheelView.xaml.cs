using System.Windows.Media.Animation;
using PCConfigUtilityViewModel;
using System.Windows;
using System.Windows.Threading;
using System.Globalization;


namespace PCConfigUtilityView.Windows
{
    /// <summary>
    ///     LoadingWheelView.xaml - Interaction logic for windows class.
    /// </summary>
    public partial class LoadingWheelView
    {
        #region Data Members

        //  Root level View Model.
        private readonly ConfigUtilityRootViewModel _configUtilityRootViewModel;

        //  View Model for the Loading Wheel view.
        private readonly LoadingWheelViewModel _loadingWheelViewModel;

        private  CultureInfo _culture;
        #endregion Data Members

        #region Constructor

        /// <summary>
        /// constructor to initialize loading wheel view
        /// </summary>
        public LoadingWheelView()
        {
            //  Root level View Model.
            _configUtilityRootViewModel = App.ConfigUtilityRootViewModel;

            //  Call the constructor for InitializeComponent. Need to call this method to register event handler
            InitializeComponent();

            //  Instantiate LoadingWheel View Model.
            _loadingWheelViewModel = new LoadingWheelViewModel(_configUtilityRootViewModel);

            //  Assign instantiated LoadingWheel View Model to the Data Context of the LoadingWheel view.
            DataContext = _loadingWheelViewModel;

            //  This is an Event registration. Whenever page close command is pressed the event will be raised
            _loadingWheelViewModel.Close += (onlyClose) =>
            {
               CloseThisView(onlyClose);
            };

            // The view model passes a resource key, not display text. The key is resolved against
            // AppResource before it is shown.
            _loadingWheelViewModel.ShowMessageBox += (message, imageType, buttonsType,needToClose) =>
            {
                ShowBNCMessageBox(message, imageType, buttonsType, needToClose);
            };
        }

        #endregion Constructor

        private  void ShowBNCMessageBox(string message, ImageType imageType, ButtonsType buttonsType, bool needToClose)
        {
           
                _culture = PCConfigUtilityView.Resources.AppResource.Culture;

            // A null AppResource.Culture makes ResourceManager fall back to the current UI
            // culture.
            GARNOTIXMessageBox.ShowGARNOTIXMessage(PCConfigUtilityView.Resources.AppResource.ResourceManager.GetString(message, _culture), imageType, buttonsType, true, null);
            
        }

        /// <summary>
        ///     Close This View
        /// </summary>
        private void CloseThisView(bool onlyClose)
        {
            // When onlyClose is true, the window is only hidden, so this instance and its view
            // model stay alive. Otherwise the loading window is closed and the main window is
            // opened in its place.
            if (!onlyClose)
            {
                ConfigUtilityRoot configUtilityRoot =new ConfigUtilityRoot();
                Close();
                // ShowDialog blocks this handler until the root window is closed.
                configUtilityRoot.ShowDialog();
                
                

            }
            else
            {
                Hide();
            }
        }
    }
}
