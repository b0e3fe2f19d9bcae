/*
 * Composes a dotted address from four text boxes, txtIPAdd1 to txtIPAdd4. After every text change,
 * UpdateText filters the edited box: it removes a dot, caps the length at three characters, keeps
 * only digits and clamps to 255. The four texts are then joined with dots into the IPAdressValue
 * dependency property, and the bubbling IPAdressChanged routed event is raised. ShiftFocusToRight
 * and ShiftFocusToLeft move between boxes when an octet is complete, a dot is entered, or arrow
 * and backspace keys reach a box edge. Clipboard commands are blocked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace PCConfigUtilityView.UserControls
{
    /// <summary>
    /// Interaction logic for IPAddressControl.xaml
    /// </summary>
    public partial class IPAddressControl
    {
        #region Constructors

        public IPAddressControl()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Dependency Properties

        public static readonly DependencyProperty IPAdressValueProperty;

        #endregion Dependency Properties

        #region Routed Events

        public static readonly RoutedEvent IPAdressChangedEvent;

        public event RoutedEventHandler IPAdressChanged
        {
            add { AddHandler(IPAdressChangedEvent, value); }
            remove { RemoveHandler(IPAdressChangedEvent, value); }
        }

        #endregion Routed Events

        #region Static Initializer

        static IPAddressControl()
        {
            var routedEventHandlerType = typeof(RoutedEventHandler);
            var ownerControlType = typeof(IPAddressControl);
            var propertyMetadata = new FrameworkPropertyMetadata("1.0.0.0");

            // Both registrations happen in the static constructor, so the identifiers exist before
            // any instance or XAML binding uses them.
            IPAdressChangedEvent = EventManager.RegisterRoutedEvent("IPAdressChanged", RoutingStrategy.Bubble, routedEventHandlerType, ownerControlType);
            IPAdressValueProperty = DependencyProperty.Register("IPAdressValue", typeof(string), ownerControlType, propertyMetadata);
        }

        #endregion Static Initializer

        #region Routed Event Raiser

        public void RaiseIPAdressChangedEvent()
        {
            RaiseEvent(new RoutedEventArgs(IPAdressChangedEvent));
        }

        #endregion Routed Event Raiser

        #region Properties

        public string IPAdressValue
        {
            get { return (string)GetValue(IPAdressValueProperty); }
            set { SetValue(IPAdressValueProperty, value); }
        }

        #endregion Properties

        #region Functions

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // UpdateText assigns textBox.Text, which can raise TextChanged again for the same box
            // and re-enter this handler with the already filtered text.
            UpdateText((TextBox)sender);
            // Empty boxes are joined as they are, so 192, 168, an empty box and 1 give 192.168..1.
            // No check of the whole address happens here.
            IPAdressValue = txtIPAdd1.Text + "." + txtIPAdd2.Text +
                            "." + txtIPAdd3.Text + "." + txtIPAdd4.Text;
            RaiseIPAdressChangedEvent();
        }

        private void UpdateText(TextBox textBox)
        {
            //Using copy/paste the '.' character could be entered, moving the value to the next textbox
            var val = textBox.Text;
            // Only the first dot is removed. Focus is sent to the next box, but ShiftFocusToRight
            // moves only when the caret is at the end of the text.
            if (val.Contains("."))
            {
                if (textBox.Text.Length != 0)
                {
                    ShiftFocusToRight(textBox, "TextBox");
                }
                val = textBox.Text.Remove(textBox.Text.IndexOf('.'), 1);
            }
            if (val.Length > 3)
            {
                // Drops the character just before the caret, which is the one just typed. With 123
                // and the caret at the end, typing 4 gives 1234 with SelectionStart 4, so index 3
                // is removed and 123 remains.
                val = val.Remove(textBox.SelectionStart - 1, 1);
            }
            for (var i = 0; i < val.Length; i++)
            {
                var asciiCode = val[i];
                // 48 to 57 are the character codes of 0 to 9, so any other character is removed.
                if (asciiCode < 48 || asciiCode > 57)
                {
                    val = textBox.Text.Remove(i, 1);
                }
            }
            // Three digits complete an octet, so focus moves on and the value is clamped and
            // normalised: 300 becomes 255 and 007 becomes 7.
            if (val.Length == 3)
            {
                ShiftFocusToRight(textBox, "TextBox");
                // to ensure that the value is inside scope;
                if (Convert.ToInt16(val) > 255) { val = "255"; }
                else
                {
                    val = Convert.ToInt16(val).ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            textBox.Text = val;
        }

        private void ShiftFocusToRight(TextBox tbControl, string trigger)
        {
            // Moves only when the caret is at the end of the text. From txtIPAdd4 there is no
            // case, so nothing happens.
            if (tbControl.Text != null && tbControl.CaretIndex != tbControl.Text.Length) return;
            switch (tbControl.Name)
            {
                case "txtIPAdd1":
                    txtIPAdd2.Focus();
                    txtIPAdd2.CaretIndex = 0;
                    // A Cursor trigger (Right arrow) leaves the caret at the start of the next
                    // box. Any other trigger also selects its text, so the next digit replaces the
                    // old octet.
                    if (trigger == "Cursor") return;
                    txtIPAdd2.SelectAll();
                    break;
                case "txtIPAdd2":
                    txtIPAdd3.Focus();
                    txtIPAdd3.CaretIndex = 0;
                    if (trigger == "Cursor") return;
                    txtIPAdd3.SelectAll();
                    break;
                case "txtIPAdd3":
                    txtIPAdd4.Focus();
                    txtIPAdd4.CaretIndex = 0;
                    if (trigger == "Cursor") return;
                    txtIPAdd4.SelectAll();
                    break;
            }
        }

        private void ShiftFocusToLeft(TextBox tbControl)
        {
            // Moves left only when the box is empty or the caret sits at position 0 with nothing
            // selected. txtIPAdd1 has no case, so it never moves.
            if (!String.IsNullOrEmpty(tbControl.Text) && (!(tbControl.CaretIndex == 0 && tbControl.SelectionLength == 0))) return;
            switch (tbControl.Name)
            {
                case "txtIPAdd2":
                    txtIPAdd1.Focus();
                    if (String.IsNullOrEmpty(txtIPAdd1.Text)) break;
                    // The caret goes to the end of the previous box so editing continues from
                    // there. An empty previous box only receives focus.
                    txtIPAdd1.CaretIndex = txtIPAdd1.Text.Length;
                    break;
                case "txtIPAdd3":
                    txtIPAdd2.Focus();
                    if (String.IsNullOrEmpty(txtIPAdd2.Text)) break;
                    txtIPAdd2.CaretIndex = txtIPAdd2.Text.Length;
                    break;
                case "txtIPAdd4":
                    txtIPAdd3.Focus();
                    if (String.IsNullOrEmpty(txtIPAdd3.Text)) break;
                    txtIPAdd3.CaretIndex = txtIPAdd3.Text.Length;
                    break;
            }
        }

        /// <summary>
        /// Selecting all on focus means typing into a box replaces its whole octet.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Marks the numeric-keypad Decimal key as handled when the box is empty or has a
            // selection.
            if (((TextBox)sender).SelectionLength > 0 || ((TextBox)sender).Text.Length == 0)
            {
                if (e.Key == Key.Decimal)
                {
                    e.Handled = true;
                }
            }
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                // Left and Backspace both step back to the previous box at a left edge. Right uses
                // the Cursor trigger, so the next box is entered without selecting its text.
                case Key.Left:
                    ShiftFocusToLeft((TextBox)sender);
                    break;
                case Key.Back:
                    ShiftFocusToLeft((TextBox)sender);
                    break;
                case Key.Right:
                    ShiftFocusToRight((TextBox)sender, "Cursor");
                    break;
            }
        }

        private void TextBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Only Copy, Cut and Paste are marked handled, which stops them from running in the
            // box. Every other command passes through.
            if (e.Command != ApplicationCommands.Copy && e.Command != ApplicationCommands.Cut && e.Command != ApplicationCommands.Paste) return;
            e.Handled = true;
        }

        #endregion Functions
    }
}
