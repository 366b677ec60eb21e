/*
 * Lets the user type a numeric target position and send it to a movable device as an absolute
 * move. Keystrokes are limited to digits, control keys and a single '.', and every text change
 * toggles the button and is re-raised as TargetChanged. A click parses the text with the invariant
 * culture, calls MoveAbsolute on Device when one is set, then raises CommandSent. Any exception
 * from parsing or the move is swallowed, so CommandSent follows only a move call that returned.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Pelrevan.XPS.AppletFormInterface;

namespace Pelrevan.XPS.AppletToolBox.Controls
{
    public partial class TargetMotionControl : UserControl
    {
        #region  - Properties -

        #region Number
        [DefaultValue("1")]
        public string Number
        {
            get
            {
                // Substring(1) drops the "#" prefix that the setter adds, so "#3" gives "3".
                return labelTarget1.Text.Substring(1);
            }
            set
            {
                labelTarget1.Text = "#" + value;
            }
        }
        #endregion

        public IMoveableDeviceInterface Device
        {
            get;
            set;
        }

        public string Target
        {
            get
            {
                return this.textBoxTMotion1.Text;
            }
        }
        #endregion

        #region - Events -

        public event EventHandler TargetChanged;
        public event EventHandler CommandSent;

        #endregion

        #region - Construction and Destruction -

        public TargetMotionControl()
        {
            InitializeComponent();
        }
        #endregion

        #region  - methods -

        /// <summary>
        /// Set default values to control items
        /// </summary>
        public void SetDefaultValues()
        {
            // Clearing the text fires TextChanged, which disables the button and raises
            // TargetChanged.
            this.textBoxTMotion1.Text = "";
        }
        #endregion

        #region  - textbox events -
        private void NumericTextbox(object sender, KeyPressEventArgs e, bool allowDecimal)
        {
            if (allowDecimal)
            {
                // '-' is never let through, so negative targets cannot be typed.
                if ((!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && (e.KeyChar != '.')) || (e.KeyChar == '-'))
                {
                    e.Handled = true;
                }
                // A second '.' is refused once the text already holds one, so "1.5" cannot become
                // "1.5.".
                if ((e.KeyChar == '.') && ((sender as TextBox).Text.IndexOf('.') > -1))
                {
                    e.Handled = true;
                }
            }
            else
            {
                if ((!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) ) || (e.KeyChar == '-'))
                {
                    e.Handled = true;
                }
            }

        }

        private void textBoxTMotion1_TextChanged(object sender, EventArgs e)
        {
            // Trim keeps the button disabled for text made only of spaces.
            if (this.textBoxTMotion1.Text.Trim() == "")
                buttonTIncrement.Enabled = false;
            else 
                buttonTIncrement.Enabled = true;

            if (TargetChanged != null)
                TargetChanged(sender, e);

        }
        private void textBoxTMotion1_KeyPress(object sender, KeyPressEventArgs e)
        {
            this.NumericTextbox(sender, e, true);
        }
        #endregion

        #region - control events -
        private void buttonTIncrement_Click(object sender, EventArgs e)
        {
            try
            {
                if (Device != null)
                {
                    // The key filter allows '.' alone as the decimal separator, whatever the culture.
                    Device.MoveAbsolute(Convert.ToDouble(this.Target, CultureInfo.InvariantCulture));

                    // Reached only when both the parse and MoveAbsolute did not throw.
                    if (CommandSent != null)
                        CommandSent(sender, e);

                }
            }
            catch
            {
            }
        }
        #endregion
    }
}
