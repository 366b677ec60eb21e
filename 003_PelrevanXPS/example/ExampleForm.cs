/*
 * Builds the example's two-axis window: two ExampleAxis objects act as the stage, and the toolbox
 * controls on each tab page drive them. The X axis gets incremental and cyclic motion on its own
 * page, while the joystick and tracking controls drive both axes. Either of those two controls can
 * store the current X/Y pair in the memorized-position manager, and a list box mirrors that store.
 * Every accepted move raises PositionChanged, and ShowPosition writes the new position to the
 * matching text box on the UI thread.
 */
using System.Collections.Generic;
using System.Drawing;

using Pelrevan.XPS.AppletFormHandler;
using Pelrevan.XPS.AppletToolBox;
using Pelrevan.XPS.CommonApplet.AppletToolBox.Controls;

namespace ToolboxExample
{
    /// <summary>
    /// The applet's part: the toolbox controls placed on the pages of the two-axes form, each
    /// handed the example stage, and the memorized positions fed from the mouse.
    /// </summary>
    class ExampleForm : AppletTwoAxesForm
    {
        ExampleAxis[] m_axes;
        MemorizedPositionManager m_memorizedPositions = new MemorizedPositionManager(2);

        public ExampleForm(MouseConfiguration mouseConfiguration)
        {
            Text = "Toolbox example";
            // Both axes report to this form's status list. X accepts targets from -10 to 10 and Y
            // from -5 to 5; a target outside that range is refused without moving.
            m_axes = new ExampleAxis[] { new ExampleAxis(-10, 10, this), new ExampleAxis(-5, 5, this) };

            IncrementalMotionGroupControl incrementalMotion = new IncrementalMotionGroupControl();
            incrementalMotion.Location = new Point(6, 6);
            incrementalMotion.Device = m_axes[X];
            tabPageMainX.Controls.Add(incrementalMotion);

            CyclicMotionGroupControl cyclicMotion = new CyclicMotionGroupControl();
            cyclicMotion.Location = new Point(3, 60);
            cyclicMotion.Device = m_axes[X];
            cyclicMotion.FormInterface = this;
            tabPageMainX.Controls.Add(cyclicMotion);

            JoystickControl joystick = new JoystickControl();
            joystick.FormInterface = this;
            joystick.initializeInterface(X, m_axes[X]);
            joystick.initializeInterface(Y, m_axes[Y]);
            joystick.LoadMouseConfiguration(mouseConfiguration);
            joystick.MemorizeCurrentPosition += MemorizeCurrentPosition;
            tabPageMainY.Controls.Add(joystick);

            TrackingControl tracking = new TrackingControl();
            tracking.Location = new Point(101, 0);
            tracking.FormInterface = this;
            tracking.initializeInterface(X, m_axes[X]);
            tracking.initializeInterface(Y, m_axes[Y]);
            tracking.LoadMouseConfiguration(mouseConfiguration);
            tracking.MemorizeCurrentPosition += MemorizeCurrentPosition;
            tabPageTracking.Controls.Add(tracking);

            m_memorizedPositions.initializeInterface(X, m_axes[X]);
            m_memorizedPositions.initializeInterface(Y, m_axes[Y]);
            // The list box changes at the same index as the manager, so a list index always equals
            // a manager index, which the double-click Goto relies on.
            m_memorizedPositions.Inserted += (index, position) => memorizePositionListBox2.Items.Insert(index, position);
            m_memorizedPositions.Deleted += index => memorizePositionListBox2.Items.RemoveAt(index);
            memorizePositionListBox2.DoubleClick += delegate
            {
                // SelectedIndex is -1 when nothing is selected, so a double-click on empty space
                // does nothing.
                if (memorizePositionListBox2.SelectedIndex >= 0)
                    m_memorizedPositions.Goto(memorizePositionListBox2.SelectedIndex);
            };

            m_axes[X].PositionChanged += ShowPosition;
            m_axes[Y].PositionChanged += ShowPosition;

            UpdateTabVisible(true, true, true);
        }

        void MemorizeCurrentPosition()
        {
            // Called when the joystick or tracking control asks to memorize; it records both axes,
            // keyed by axis index.
            m_memorizedPositions.AddPosition(new Dictionary<int, double> { { X, m_axes[X].Position }, { Y, m_axes[Y].Position } });
        }

        /// <summary>
        /// Moves may come from the cyclic, jog or tracking threads.
        /// </summary>
        void ShowPosition(int axis, double newPosition, string strFormat)
        {
            // BeginInvoke posts the call to the UI thread without blocking the mover; there
            // InvokeRequired is false and the else branch runs.
            if (InvokeRequired)
                BeginInvoke(new ChangedPositionHandler(ShowPosition), axis, newPosition, strFormat);
            else
                ((axis == X) ? textBoxPositionX : textBoxPositionY).Text = newPosition.ToString(strFormat);
        }
    }
}
