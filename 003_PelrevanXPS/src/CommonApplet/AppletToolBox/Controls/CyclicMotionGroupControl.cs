using System;
using System.Globalization;
using System.Windows.Forms;
using System.Threading;
using Pelrevan.XPS.AppletFormInterface;
using Pelrevan.XPS.AppletToolBox;

namespace Pelrevan.XPS.CommonApplet.AppletToolBox.Controls
{
	/// <summary>
	/// Controls tool.
	/// </summary>
	public partial class CyclicMotionGroupControl : System.Windows.Forms.UserControl
	{
		#region Delegates
		delegate void SetTextboxCurrentLoopValue(string currentLoop);
		#endregion

		#region Private members

		/// <summary>
		/// Time added to the polling interval between two state checks
		/// </summary>
		private const int THREAD_SLEEP_MORE_THAN_POLLING = 150;

		/// <summary>
		/// Maximum time between two state checks
		/// </summary>
		private const int GENERAL_EVENT_RATE = 1000;

		/// <summary>
		/// Device
		/// </summary>
		private ICyclicMotionDeviceInterface m_device;

		/// <summary>
		/// Global form interface
		/// </summary>
		IAppletBaseForm m_formInterface;

		/// <summary>
		/// Delegate
		/// </summary>
		SetTextboxCurrentLoopValue m_setTextBoxDelegate;

		/// <summary>
		/// The last cycle thread started
		/// </summary>
		ThreadInfo m_threadInfo;

		#endregion

        #region Windows elements

		private System.Windows.Forms.GroupBox groupBoxCMotion;
		private System.Windows.Forms.GroupBox groupBoxTMotion;
		private System.Windows.Forms.Label labelCurrentLoop;
		private System.Windows.Forms.TextBox textBoxLoop;
		private System.Windows.Forms.Label labelTempoTime;
		private System.Windows.Forms.Label labelLoop;
		private System.Windows.Forms.TextBox textBoxCurrentLoop;
		private System.Windows.Forms.Button buttonCyclic;
		private System.Windows.Forms.TextBox textBoxTempoTime;
		private Pelrevan.XPS.AppletToolBox.Controls.TargetMotionControl targetMotionControl1;
		private Pelrevan.XPS.AppletToolBox.Controls.TargetMotionControl targetMotionControl2;
		private Label labelMsec;
		#endregion

		#region Properties
        /// <summary>
        /// Set device
        /// </summary>
        public ICyclicMotionDeviceInterface Device
        {
			get { return m_device; }
            set
            {
				targetMotionControl1.Device = value;
				targetMotionControl2.Device = value;
                m_device = value;
            }
        }

		/// <summary>
		/// Set form interface
		/// </summary>
		public IAppletBaseForm FormInterface
        {
			set { m_formInterface = value; }
        }
		#endregion

        /// <summary>
        /// Is cycle
        /// </summary>
        private bool m_startCycle = false;
        #region Constructor
        public CyclicMotionGroupControl()
        {
            InitializeComponent();

            m_setTextBoxDelegate = new SetTextboxCurrentLoopValue(UpdateCurrentLoopTextbox);
        }

        /// <summary>
        /// Set default values to windows elements
        /// </summary>
        public void SetDefaultValues()
        {
            textBoxLoop.Text = "";
            textBoxCurrentLoop.Text = "";
            textBoxTempoTime.Text = "0";
			targetMotionControl1.SetDefaultValues();
			targetMotionControl2.SetDefaultValues();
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
			// With decimals allowed, '.' is accepted once per field, but '-' is accepted at any
			// position and any number of times.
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

        private void UpdateCurrentLoopTextbox(string currentLoop)
        {
            // Called from the worker thread, so the update is marshalled to the UI thread through
            // Invoke, which blocks until the UI thread has set the text.
            if (textBoxCurrentLoop.InvokeRequired)
                textBoxCurrentLoop.Invoke(m_setTextBoxDelegate, currentLoop);
            else
                textBoxCurrentLoop.Text = currentLoop;
        }

		/// <summary>
		/// Cyclic command
		/// </summary>
		/// <param name="targetPosition">Target position</param>
		private bool cyclicCommand(string targetPosition)
		{
            bool returnValue = false;
			// The wait between state checks is the device polling interval plus 150 ms, capped at
			// 1000 ms; a 200 ms polling interval gives 350 ms, a 900 ms one gives 1000 ms.
			int iMsEventRate = Device.PollingInterval + THREAD_SLEEP_MORE_THAN_POLLING > GENERAL_EVENT_RATE ? GENERAL_EVENT_RATE : Device.PollingInterval + THREAD_SLEEP_MORE_THAN_POLLING;
            // The target text is read with '.' as the decimal separator, as the key filter of the
            // target controls allows. It may be edited while the cycle runs; a text that is no
            // number, such as ".", fails the move.
            double target;
            if (!double.TryParse(targetPosition, NumberStyles.Float, CultureInfo.InvariantCulture, out target))
                return false;
            Device.MoveAbsolute(target);
            // Only state 1 (reached) or state 0 (failed) ends the wait; any other value keeps
            // polling, so a device that never reports 0 or 1 keeps this loop and its thread
            // running.
            while (true)
            {
                Thread.Sleep(iMsEventRate);
                int state = Device.checkState();
                if (state == 1)
                {
                    returnValue = true;
                    break;
                }
                if (state == 0)
                {
                    returnValue = false;
                    break;
                }

            } // while
            return returnValue;
		}

        /// <summary>
        /// Cyclic positions
        /// </summary>
        /// <param name="targetMotion">Target position loop</param>
        private void StartCycle(object targetMotion)
        {
            // The flag is set by the click handler before this thread starts, so a second click
            // stops this cycle rather than launching a second cycle thread.
            // The button is enabled only when the loop field holds an Int32; zero or a negative
            // count runs only the first move to target 1.
            int iLoopNumber = Convert.ToInt32(textBoxLoop.Text.Trim());
            int iTimerBetweenTwoPosition = 0;

            int iPollingInterval = Device.PollingInterval;
            // The dwell is never shorter than the polling interval; with a 100 ms interval a typed
            // 50 gives 100 ms and a typed 500 gives 500 ms.
            iTimerBetweenTwoPosition = iPollingInterval >= Convert.ToInt32(textBoxTempoTime.Text) ? iPollingInterval : Convert.ToInt32(textBoxTempoTime.Text);

            UpdateCurrentLoopTextbox(string.Empty);
			if (cyclicCommand(targetMotionControl1.Target.Trim()))
            {
                for (int i = 1; i <= iLoopNumber; i++)
                {
                    // Checked once per cycle and again after the dwell, so a stop request finishes
                    // the move in progress before the cycle ends.
                    if (m_startCycle)
                    {
                        // Progress is shown as "current/total", for example "3/10".
                        UpdateCurrentLoopTextbox(i.ToString() + "/" + iLoopNumber.ToString());
						if (cyclicCommand(targetMotionControl2.Target.Trim()))
                        {
                            Thread.Sleep(iTimerBetweenTwoPosition);
                            if (m_startCycle)
							{
								if (cyclicCommand(targetMotionControl1.Target.Trim()))
								{
									Thread.Sleep(iTimerBetweenTwoPosition);
									// The status list is updated from the worker thread; only the
									// current-cycle text box is marshalled to the UI thread here.
									m_formInterface.UpdateStatusListbox( i.ToString() + m_formInterface.GetString("Cycle_Complete"));
								} // if
								else
								{
									string errorString = Device.ExecuteGetErrorCommand();
									m_formInterface.UpdateStatusListbox(m_formInterface.GetString("Error_Loop") + errorString);
									m_formInterface.UpdateStatusListbox( i.ToString() + m_formInterface.GetString("Cyclic_Motion_Stop"));
									break;
								}
							} // if
                            else
                            {
                                m_formInterface.ConexLog.Info(m_formInterface.LogSource, m_formInterface.GetString("Motion_Stop"));
                                m_formInterface.StatusBarText = m_formInterface.GetString("Motion_Stop");
                                break;
                            }
                        } // if
                        else
                        {
                            //cyclicCommand false -> error
                            string errorString = Device.ExecuteGetErrorCommand();
                            m_formInterface.UpdateStatusListbox(m_formInterface.GetString("Error_Loop") + errorString);
                            m_formInterface.UpdateStatusListbox(i.ToString() + m_formInterface.GetString("Cyclic_Motion_Stop"));
                            break;
                        }
                    }// if
                    else
                    {
                        m_formInterface.ConexLog.Info(m_formInterface.LogSource, m_formInterface.GetString("Motion_Stop"));
                        m_formInterface.StatusBarText = m_formInterface.GetString("Motion_Stop");
                        break;
                    }
                } // for
            } // if
            else
			{
				//cyclicCommand false -> error
				m_formInterface.UpdateStatusListbox(m_formInterface.GetString("Cyclic_Motion_Stop"));
			}
            // Cleared on every exit path, so the button toggles back to starting a new cycle once
            // this thread ends.
            m_startCycle = false;
        }

		#endregion

		#region Thread
        /// <summary>
        /// Start thread for cycle.
        /// </summary>
		private void StartThread(string targetValue)
		{
            ThreadInfo threadInfo = new ThreadInfo();

			threadInfo.m_targetValue = targetValue;
            // The thread is a background thread so that closing the application does not wait for
            // a running cycle to end.
            threadInfo.m_threadForCycle = new Thread(StartCycle);
            threadInfo.m_threadForCycle.IsBackground = true;
            // The argument passed to StartCycle is not used there; the targets are read again from
            // the target controls.
            threadInfo.m_threadForCycle.Start(threadInfo.m_targetValue);
            m_threadInfo = threadInfo;
		}
		#endregion

        #region Events
        private void buttonCyclic_Click(object sender, System.EventArgs e)
        {
            // The same button starts a cycle when none runs and requests a stop otherwise; the
            // stop takes effect only at the next flag check in StartCycle. A stopped cycle thread
            // still finishing its move is left to end before a new cycle can start.
            if (!m_startCycle)
            {
                if ((m_threadInfo == null) || !m_threadInfo.m_threadForCycle.IsAlive)
                {
                    m_startCycle = true;
                    StartThread(targetMotionControl1.Target.Trim());
                }
            } // if
            else
                StopCycle();
        }

        /// <summary>
        /// Calculate button cyclic enable
        /// </summary>
        /// <returns></returns>
        private bool CalculateCyclicEnabled()
        {
            bool returnValue = false;
            int count;
            // The button is enabled only when all four fields are non-empty after trimming, and
            // the cycle count and the dwell are Int32 values, as the cycle thread converts them.
            if (textBoxLoop.Text.Trim() == string.Empty || targetMotionControl1.Target.Trim() == string.Empty || 
				targetMotionControl2.Target.Trim() == string.Empty || textBoxTempoTime.Text.Trim() == string.Empty)
                returnValue = false;
            else
            {
                if (int.TryParse(textBoxLoop.Text.Trim(), out count) && targetMotionControl1.Target.Trim() != string.Empty &&
					targetMotionControl2.Target.Trim() != string.Empty && int.TryParse(textBoxTempoTime.Text.Trim(), out count))
                    returnValue = true;
            } // if

            return returnValue;
        }

        private void textBox_TextChanged(object sender, System.EventArgs e)
        {
            buttonCyclic.Enabled = CalculateCyclicEnabled();
        }

        /// <summary>
        /// Loop textbox keypress
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxLoop_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            NumericTextbox(sender, e, false);
        }

        /// <summary>
        /// Tempo time textbox keypress
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxTempoTime_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            NumericTextbox(sender, e, false);
        }
        #endregion
        public void SetEnabled(bool value)
        {
            groupBoxTMotion.Enabled = value;
            groupBoxCMotion.Enabled = value;
            //Cycle
			if (m_startCycle)
            {
                buttonCyclic.Enabled = true;
            }
            else
                buttonCyclic.Enabled = value && CalculateCyclicEnabled();
        }
        #region Public methods
        public void StopCycle()
        {
            // Only requests the stop; the worker thread ends after its current move and dwell.
            m_startCycle = false;
        }
        #endregion
		private void targetMotionControl_CommandSent(object sender, EventArgs e)
		{
			if (Device != null)
				Device.CheckErrorInCommand(m_formInterface.GetString("Error_Target_Move"), m_formInterface.GetString("Target_Move_Success"),
			  m_formInterface.GetString("Target_Move_Success"), m_formInterface.GetString("PA"));
		}
	}
}
