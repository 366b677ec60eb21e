using System;

using Pelrevan.XPS.AppletFormHandler;
using Pelrevan.XPS.AppletFormInterface;

namespace ToolboxExample
{
    /// <summary>
    /// One axis of the example's own two-axis stage. A move inside the travel takes effect at once
    /// and raises PositionChanged; a target outside it is refused and leaves an error. The error
    /// reply is "@" when there is none.
    /// </summary>
    class ExampleAxis : ICyclicMotionDeviceInterface, IJoystickDeviceInterface, ITrackingDeviceInterface
    {
        const string NO_ERROR = "@";
        const string STR_FORMAT = "F4";
        /// <summary>
        /// Distance moved by one jog command at 1 %.
        /// </summary>
        const double JOG_STEP = 0.001;

        int m_axis;
        double m_position;
        string m_error = NO_ERROR;
        IStatusContainer m_status;

        public ExampleAxis(double leftEndOfRun, double rightEndOfRun, IStatusContainer status)
        {
            LeftEndOfRun = leftEndOfRun;
            RightEndOfRun = rightEndOfRun;
            m_status = status;
        }

        public event ChangedPositionHandler PositionChanged;
        public event ChangedLimitHandler LimitChanged;
        public event ChangedStateHandler ControllerStateChanged;

        public double Position { get { return m_position; } }
        public int Axis { set { m_axis = value; } }
        public int NbDigits { get { return 4; } }
        public int PollingInterval { get { return 100; } }
        public double LeftEndOfRun { get; private set; }
        public double RightEndOfRun { get; private set; }

        public double GetLeftEndOfRun() { return LeftEndOfRun; }
        public double GetRightEndOfRun() { return RightEndOfRun; }

        public void MoveAbsolute(double targetPosition)
        {
            if ((targetPosition < LeftEndOfRun) || (targetPosition > RightEndOfRun))
            {
                m_error = "Target out of travel";
                return;
            }

            m_error = NO_ERROR;
            m_position = targetPosition;
            if (PositionChanged != null)
                PositionChanged(m_axis, m_position, STR_FORMAT);
        }

        public void MoveRelative(double step)
        {
            MoveAbsolute(m_position + step);
        }

        /// <summary>
        /// Each jog command moves by the jog percentage times JOG_STEP, stopping at the travel ends.
        /// </summary>
        public void MoveJogging(double jogValue)
        {
            if (jogValue != 0)
                MoveAbsolute(Math.Max(LeftEndOfRun, Math.Min(RightEndOfRun, m_position + jogValue * JOG_STEP)));
        }

        public void StopMotion()
        {
        }

        public string ExecuteGetErrorCommand()
        {
            return m_error;
        }

        /// <summary>
        /// 1 when the last move reached its target, 0 when it was refused.
        /// </summary>
        public int checkState()
        {
            return (m_error == NO_ERROR) ? 1 : 0;
        }

        public bool CheckErrorInCommand(string errMsg, string successMsg, string statusMsg, string command)
        {
            bool success = (m_error == NO_ERROR);
            m_status.UpdateStatusListbox(command + ": " + (success ? successMsg : errMsg + m_error));
            return success;
        }

        public void ActivateTrackingMode()
        {
        }

        public void DesactivateTrackingMode()
        {
        }

        public bool IsDisabled()
        {
            return false;
        }
    }
}
