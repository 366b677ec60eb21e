using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Pelrevan.XPS.AppletFormInterface;

namespace Pelrevan.XPS.AppletToolBox.Controls
{
	/// <summary>
	/// Summary description for IncrementalMotionControl.
	/// </summary>
	public partial class IncrementalMotionControl : System.Windows.Forms.UserControl
	{
		#region Windows elements

		private System.Windows.Forms.Button buttonDecrement1;
		private System.Windows.Forms.Button buttonIncrement1;
		private System.Windows.Forms.TextBox textBoxIMotion1;
		private System.Windows.Forms.Label labelIncremental1;

		#endregion
		/// <summary>
		/// Device
		/// </summary>
		private IMoveableDeviceInterface m_device;

		#region Properties
		/// <summary>
		/// Set form number
		/// </summary>
		[DefaultValue("1")]
		public string Number
		{
			// The label always holds "#" followed by the number, so dropping the first character
			// returns the number; for "#2" this gives "2".
			get { return labelIncremental1.Text.Substring(1); }
			set { labelIncremental1.Text = "#" + value; }

		}

		/// <summary>
		/// Set device
		/// </summary>
		public IMoveableDeviceInterface Device
		{
			get
			{
				return m_device;
			}

			set
			{
				m_device = value;
			}
		}

		#endregion
		#region Constructor

		public IncrementalMotionControl()
		{
			InitializeComponent();		
		}

        /// <summary>
        /// Set default values to windows elements
        /// </summary>
        public void SetDefaultValues()
		{
            textBoxIMotion1.Text = "";
        }

		#endregion

		#region Private methods
		/// <summary>
		/// Digit Textbox
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <param name="bAllowDecimal"></param>
		private void NumericTextbox(Object sender, KeyPressEventArgs e, bool bAllowDecimal)
		{
			if (bAllowDecimal)
			{
				//check for a control character,a numeric digit, or a negative sign
				if (!(Char.IsControl(e.KeyChar) || Char.IsDigit(e.KeyChar) ||
					(e.KeyChar == '.') || (e.KeyChar == '-')))
				{
					//digit is not valid,so ignore input
					e.Handled = true;
				}
				//only allow one decimal
				if (e.KeyChar == '.' && (sender as TextBox).Text.IndexOf('.') > -1)
				{
					//decimal has already been entered,so ignore it
					e.Handled = true;
				}
			}

			else
			{
				//check for a control character,a digit,or negative sign
				if (Char.IsControl(e.KeyChar) || Char.IsDigit(e.KeyChar) || (e.KeyChar == '-'))
				{
					//character is valid,so allow input
					return;
				}
				else
				{
					//character is not valid,so ignore input
					e.Handled = true;
					return;
				}
			}
		}
		#endregion

		#region Events

		/// <summary>
		/// Field keypress.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void textBoxIMotion1_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Decimals are allowed here, unlike the cycle count and dwell fields, because the step
			// is a distance.
			NumericTextbox(sender, e, true);
		}


		/// <summary>
		/// Both direction buttons follow whether the step field holds a number, with '.' as the
		/// decimal separator as the key filter allows; content such as "-" or "." disables them.
		/// </summary>
		private void textBoxIMotion1_TextChanged(object sender, System.EventArgs e)
		{
			double step;
			if (!double.TryParse(textBoxIMotion1.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out step))
			{
				buttonIncrement1.Enabled = false;
				buttonDecrement1.Enabled = false;
			}
			else
			{
				buttonIncrement1.Enabled = true;
				buttonDecrement1.Enabled = true;
			}
		}

		/// <summary>
		/// Increment field 1 button
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonIncrement1_Click(object sender, System.EventArgs e)
		{
            // Clicks before a device is assigned do nothing.
            if (Device != null)
                Device.MoveRelative(Convert.ToDouble(textBoxIMotion1.Text, CultureInfo.InvariantCulture));
		}

        /// <summary>
        /// Decrement field 1 button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonDecrement1_Click(object sender, System.EventArgs e)
        {
            // The decrement sends the same step with its sign flipped; a typed 0.5 moves by -0.5
            // and a typed -0.5 moves by +0.5.
            double position = Convert.ToDouble(textBoxIMotion1.Text, CultureInfo.InvariantCulture) * -1;
            if (Device != null)
                Device.MoveRelative(position);
        }
		#endregion
	}
}
