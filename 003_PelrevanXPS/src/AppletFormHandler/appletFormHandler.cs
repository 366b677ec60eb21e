/*
 * Declares the delegate types used as callback and event signatures. The device interfaces in
 * AppletFormInterface raise their position, limit and controller-state events through
 * ChangedPositionHandler, ChangedLimitHandler and ChangedStateHandler.
 */
namespace Pelrevan.XPS.AppletFormHandler
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using Pelrevan.XPS.AppletFormInterface;
    using Pelrevan.XPS.AppletToolBox.Led;
    using System.Net.Sockets;

    public delegate void VoidHandler();

    public delegate void ChangedVelocityHandler(int axis, double newVelocity);
    public delegate void ChangedPositionHandler(int axis, double newPosition, string strFormat);
    public delegate void ChangedLimitHandler( int axis , double newLeftEndOfRun , double newRightEndOfRun );
    public delegate void ChangedStateHandler( int axis , string newError , int newState);
    /// <summary>
    /// Carries one position per device in a single call, keyed by the device's
    /// IMoveableDeviceInterface.
    /// </summary>
    public delegate void PositionHandler(Dictionary<IMoveableDeviceInterface, double> positions);
    public delegate void ChangeButtonStateHandler(string text, bool enabled);
    public delegate void ToolTipHandler(string text);
    public delegate void ChangeLedStateHandler(Color onColor, Color offColor, LedBlinkMode blinkMode, TimeSpan interval, bool enabled, string controllerStatus);
}
