/*
 * Defines the contracts between applet forms and motion devices. IStatusContainer and
 * IAppletBaseForm cover status text, logging and string lookup on the form side, and
 * IMoveableDeviceInterface is the shared base for absolute and relative moves. Tracking and
 * joystick devices extend it with an axis selector, end-of-run limits, error queries and change
 * events typed by the AppletFormHandler delegates. ICyclicMotionDeviceInterface joins moving with
 * error checking and a polling interval.
 */
namespace Pelrevan.XPS.AppletFormInterface
{
	using Pelrevan.XPS.AppletFormHandler;
    using Diagnostics.Logging.Applet;
    using Pelrevan.XPS.AppletToolBox.Led;

	/// <summary>
	/// Summary description for IStatusContainer.
	/// </summary>
	public interface IStatusContainer
	{
		void UpdateStatusListbox(string status);
		void InsertTextInStatusListBox (string msgString);
		string StatusBarText{set;}
	}

    /// <summary>
    /// Summary description for IAppletBaseForm.
    /// </summary>
    public interface IAppletBaseForm : IStatusContainer
    {
        Log ConexLog { get; }
        string LogSource { get; }
        string GetString(string text);
    }

    public interface IMoveableDeviceInterface
    {
        void MoveAbsolute( double targetPosition );
        void MoveRelative( double step );
    }

    public interface ITrackingDeviceInterface : IMoveableDeviceInterface
    {
        /// <summary>
        /// Write-only, so a caller can pick the axis but cannot read it back through this
        /// interface.
        /// </summary>
        int Axis{ set; }
        string ExecuteGetErrorCommand();
        double GetLeftEndOfRun();
        double GetRightEndOfRun();
        double LeftEndOfRun{ get; }
        double RightEndOfRun{ get; }
        void ActivateTrackingMode();
        void DesactivateTrackingMode();
        bool IsDisabled();
        event ChangedPositionHandler PositionChanged;
        event ChangedLimitHandler LimitChanged;
        event ChangedStateHandler ControllerStateChanged;
    }

    public interface IErrorManagerDeviceInterface
    {
        bool CheckErrorInCommand( string errMsg , string successMsg , string statusMsg , string command );
        string ExecuteGetErrorCommand();
    	int checkState();
    }

    /// <summary>
    /// Any implementer must provide the error-checking members as well as the two move methods.
    /// </summary>
    public interface ICyclicMotionDeviceInterface : IErrorManagerDeviceInterface, IMoveableDeviceInterface
    {
        int PollingInterval{ get; }
    }


    public interface IJoystickDeviceInterface : IMoveableDeviceInterface
    {
        int Axis{ set; }
        int NbDigits {get;}
        string ExecuteGetErrorCommand();
        void MoveJogging(double jogValue);
        void StopMotion();
        double GetLeftEndOfRun();
        double GetRightEndOfRun();
        double LeftEndOfRun{ get; }
        double RightEndOfRun{ get; }
        event ChangedPositionHandler PositionChanged;
        event ChangedLimitHandler LimitChanged;
    }
}
