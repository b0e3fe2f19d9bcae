using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace PCConfigUtilityView.UserControls
{
    /// <summary>
    /// Interaction logic for EnableDisableControl.xaml
    /// </summary>
    public partial class EnableDisableControl : UserControl
    {
       /// <summary>
       /// Each control's own storyboards, started by the property-changed callback of that control.
       /// </summary>
       private Storyboard _enabledStoryboard;
       private Storyboard _disabledStoryboard;
       public static readonly DependencyProperty IsMediaEnabledProperty;

       //Routed Event
       public static readonly RoutedEvent EnabledOrDisabledEvent;

        #region Constructor


        static EnableDisableControl()
        {
            // Register the routed event
            EnabledOrDisabledEvent = EventManager.RegisterRoutedEvent(
                "EnabledOrDisabled", RoutingStrategy.Bubble,
                typeof(RoutedEventHandler), typeof(EnableDisableControl));

            // Default is false, so OnClick2 (the Disabled display) matches the initial XAML state.
            // The callback fires only when the value actually changes.
            IsMediaEnabledProperty = DependencyProperty.Register("IsMediaEnabled",
                typeof(bool), typeof(EnableDisableControl), new FrameworkPropertyMetadata
                    (false, new PropertyChangedCallback(OnEnableDisablePropertyChanged)));
            
                       
        }

        public EnableDisableControl()
        {
            this.InitializeComponent();

            // Must run after InitializeComponent, because the storyboards live in this control's
            // resources.
            _enabledStoryboard = this.FindResource("OnClick1") as Storyboard;
            _disabledStoryboard = this.FindResource("OnClick2") as Storyboard;
        }

        #endregion Constructor

        #region Public Properties

        /// <summary>
        /// Indicates whether the control is in the enabled state.
        /// </summary>
        public bool IsMediaEnabled
        { 
            get
            {
                return (bool)GetValue(IsMediaEnabledProperty);
            }
            set
            {
                SetValue(IsMediaEnabledProperty, value);
            }
        }

        #endregion Public Properties

        #region Event Handler

        // Provide CLR accessors for the event
        public event RoutedEventHandler EnabledOrDisabled
        {
            add { AddHandler(EnabledOrDisabledEvent, value); }
            remove { RemoveHandler(EnabledOrDisabledEvent, value); }
        }

        #endregion Event Handler

        #region Private Event Handlers

        private void button_Click(object sender, RoutedEventArgs e)
        {
            // Only raises the routed event. The IsMediaEnabled value is left to whoever handles
            // EnabledOrDisabled; the XAML triggers switch the visuals on the click.
            RaiseEnableDisableChangedEvent();
        }

        #endregion Private Event Handlers


        #region Public Method

        public void RaiseEnableDisableChangedEvent()
        {
            // The event bubbles, so a parent can handle toggles from many controls with one
            // handler and tell them apart by OriginalSource.
            RaiseEvent(new RoutedEventArgs(EnabledOrDisabledEvent));
        }

        #endregion Public Method

        #region Private Methods

        /// <summary>
        /// This method will capture the change either from enabled to disabled or disabled to enabled.
        /// It will trigger appropriate storyboard for animations.
        /// </summary>
        /// <param name="dependencyObject"></param>
        /// <param name="e"></param>
        private static void OnEnableDisablePropertyChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            // A bool dependency property never yields a null NewValue, so in practice only the
            // type check filters anything here.
            var control = dependencyObject as EnableDisableControl;
            if (control != null && e.NewValue != null)
            {
                if((bool)e.NewValue)
                    control._enabledStoryboard.Begin();
                else
                    control._disabledStoryboard.Begin();

            }
        }

        #endregion Private Methods


    }
}
