/*
 * Builds an applet form with the toolbox controls on its X, Y and Tracking pages, each control
 * bound to a recording Stage per axis. The tests drive the controls by typing, clicking and
 * raising mouse handlers through reflection, then pump UI messages so worker threads and queued UI
 * calls can run. They then check the calls each Stage recorded, its position, and the form's
 * status list and bar. Further tests exercise the mouse configuration, MouseEventManager and
 * MemorizedPositionManager on their own.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Pelrevan.XPS.AppletFormHandler;
using Pelrevan.XPS.AppletFormInterface;
using Pelrevan.XPS.AppletToolBox;
using Pelrevan.XPS.CommonApplet.AppletToolBox.Controls;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The toolbox controls as an applet joins them: placed on the pages of a two-axes form and
    /// handed one recording stage per axis.
    /// </summary>
    public class ToolboxTests
    {
        /// <summary>
        /// Axis numbers taken from the form; they index Stages and key the positions passed to the
        /// memorized position manager.
        /// </summary>
        private const int X = AppletTwoAxesForm.X;
        private const int Y = AppletTwoAxesForm.Y;

        /// <summary>
        /// Binds each mouse action to a button and an event; attributes use single quotes, which
        /// XML accepts. The tests rely on Left Down/Up entering and leaving the joystick,
        /// Left/Right Click entering and leaving tracking, and Middle Click memorizing.
        /// </summary>
        private const string MOUSE_XML =
            "<MouseConfiguration>" +
            "<EnterPositionJoystick MouseButton='Left' MouseEvent='Down' />" +
            "<ExitPositionJoystick MouseButton='Left' MouseEvent='Up' />" +
            "<EnterPositionTracking MouseButton='Left' MouseEvent='Click' />" +
            "<ExitPositionTracking MouseButton='Right' MouseEvent='Click' />" +
            "<SelectXaxis MouseButton='XButton1' MouseEvent='Click' />" +
            "<SelectYaxis MouseButton='XButton2' MouseEvent='Click' />" +
            "<IncreaseSensibility MouseButton='Middle' MouseEvent='Wheel up' />" +
            "<DecreaseSensibility MouseButton='Middle' MouseEvent='Wheel down' />" +
            "<MemorizeCurrentPosition MouseButton='Middle' MouseEvent='Click' />" +
            "</MouseConfiguration>";

        /// <summary>
        /// One axis that records what the controls ask of it. Travel -10..10; a target outside it
        /// is refused, which checkState then reports as 0.
        /// </summary>
        private class Stage : ICyclicMotionDeviceInterface, IJoystickDeviceInterface, ITrackingDeviceInterface
        {
            /// <summary>
            /// Written by the controls' worker threads as well as the UI thread, hence the lock
            /// around every access.
            /// </summary>
            private readonly List<string> m_calls = new List<string>();
            /// <summary>
            /// "@" is the no-error value: checkState maps it to 1 and anything else to 0.
            /// </summary>
            private string m_error = "@";
            private int m_axis;
            public double Position;
            public bool Throws;

            public event ChangedPositionHandler PositionChanged;
            public event ChangedLimitHandler LimitChanged;
            public event ChangedStateHandler ControllerStateChanged;

            /// <summary>
            /// Returns a copy taken under the lock, so callers can enumerate it while threads keep
            /// recording.
            /// </summary>
            public string[] Calls { get { lock (m_calls) return m_calls.ToArray(); } }
            public double[] Values(string name)
            {
                // Reads back the numbers recorded under one name: "MoveAbsolute 1.5" gives 1.5 for
                // name MoveAbsolute. The prefix includes the space, so one name cannot match a
                // longer one.
                return Calls.Where(c => c.StartsWith(name + " ")).Select(c => double.Parse(c.Substring(name.Length + 1), CultureInfo.InvariantCulture)).ToArray();
            }
            private void Record(string name, object value)
            {
                // Values are written with the invariant culture, so recordings made under de-DE
                // still read 0.5 and parse back in Values.
                lock (m_calls) m_calls.Add(name + " " + Convert.ToString(value, CultureInfo.InvariantCulture));
            }

            public int Axis { set { m_axis = value; } }
            public int NbDigits { get { return 4; } }
            public int PollingInterval { get { return 10; } }
            public double LeftEndOfRun { get { return -10; } }
            public double RightEndOfRun { get { return 10; } }
            public double GetLeftEndOfRun() { return LeftEndOfRun; }
            public double GetRightEndOfRun() { return RightEndOfRun; }

            public void MoveAbsolute(double targetPosition)
            {
                // Recorded before the throw, so a failing call still appears in Calls, as
                // GoToThatThrowsChecksNoCommand expects.
                Record("MoveAbsolute", targetPosition);
                if (Throws)
                    throw new InvalidOperationException("no controller");
                // A target outside -10..10 sets the error and leaves Position unchanged; for
                // example 20 gives Out of travel and checkState then returns 0.
                m_error = (targetPosition < LeftEndOfRun || targetPosition > RightEndOfRun) ? "Out of travel" : "@";
                if (m_error == "@")
                    Position = targetPosition;
                // PositionChanged is raised even after a refused target, carrying the unchanged
                // position, so listening controls redraw with the stage's actual place.
                if (PositionChanged != null)
                    PositionChanged(m_axis, Position, "F4");
            }
            /// <summary>
            /// Relative moves are not checked against the travel limits.
            /// </summary>
            public void MoveRelative(double step) { Record("MoveRelative", step); Position += step; }
            public void MoveJogging(double jogValue) { Record("MoveJogging", jogValue); }
            public void StopMotion() { Record("StopMotion", ""); }
            public string ExecuteGetErrorCommand() { return m_error; }
            public int checkState() { return m_error == "@" ? 1 : 0; }
            public bool CheckErrorInCommand(string errMsg, string successMsg, string statusMsg, string command)
            {
                Record("CheckErrorInCommand", command + "|" + errMsg + "|" + successMsg);
                // Always reports success, so the controls take every checked command as done.
                return true;
            }
            public void ActivateTrackingMode() { Record("ActivateTrackingMode", ""); }
            public void DesactivateTrackingMode() { Record("DesactivateTrackingMode", ""); }
            public bool IsDisabled() { return false; }
        }

        /// <summary>
        /// What an applet does: the controls on Main X, Main Y and Tracking, the stages handed in,
        /// the mouse bindings loaded, memorized positions fed from the mouse.
        /// </summary>
        private class Applet : AppletTwoAxesForm
        {
            /// <summary>
            /// One Stage per axis, indexed by X and Y.
            /// </summary>
            public readonly Stage[] Stages = { new Stage(), new Stage() };
            public readonly IncrementalMotionGroupControl Incremental = new IncrementalMotionGroupControl();
            public readonly CyclicMotionGroupControl Cyclic = new CyclicMotionGroupControl();
            public readonly JoystickControl Joystick = new JoystickControl();
            public readonly TrackingControl Tracking = new TrackingControl();
            /// <summary>
            /// Constructed with 2, the same argument used in the capacity test.
            /// </summary>
            public readonly MemorizedPositionManager Memorized = new MemorizedPositionManager(2);

            public Applet()
            {
                MouseConfiguration mouseConfiguration = ReadMouseConfiguration(MOUSE_XML);

                // The incremental control keeps its default location; the cyclic control is placed
                // at (3, 60) on the same page.
                Incremental.Device = Stages[X];
                tabPageMainX.Controls.Add(Incremental);
                Cyclic.Location = new Point(3, 60);
                Cyclic.Device = Stages[X];
                Cyclic.FormInterface = this;
                tabPageMainX.Controls.Add(Cyclic);

                Joystick.FormInterface = this;
                // Joystick and tracking each get both axes; the memorized position manager is
                // given both as well.
                Joystick.initializeInterface(X, Stages[X]);
                Joystick.initializeInterface(Y, Stages[Y]);
                Joystick.LoadMouseConfiguration(mouseConfiguration);
                // Both the joystick and the tracking controls raise MemorizeCurrentPosition into
                // the same Memorize handler.
                Joystick.MemorizeCurrentPosition += Memorize;
                tabPageMainY.Controls.Add(Joystick);

                Tracking.FormInterface = this;
                Tracking.initializeInterface(X, Stages[X]);
                Tracking.initializeInterface(Y, Stages[Y]);
                Tracking.LoadMouseConfiguration(mouseConfiguration);
                Tracking.MemorizeCurrentPosition += Memorize;
                tabPageTracking.Controls.Add(Tracking);

                Memorized.initializeInterface(X, Stages[X]);
                Memorized.initializeInterface(Y, Stages[Y]);

                // All three pages are shown so every control can be reached through ShowPage.
                UpdateTabVisible(true, true, true);
                Show();
                // A short pump after Show lets the form handle its first layout and paint messages
                // before a test starts.
                Pump(() => false, 100);
            }

            private void Memorize()
            {
                // Takes both stage positions at the moment of the gesture; for example X at 1 and
                // Y at 2 give an entry 1;2.
                Memorized.AddPosition(new Dictionary<int, double> { { X, Stages[X].Position }, { Y, Stages[Y].Position } });
            }

            public TabControl Tabs { get { return tabControl; } }
            public string[] StatusLines { get { return listBoxStatus.Items.Cast<string>().ToArray(); } }
            public string StatusBar { get { return labelStatusBar.Text; } }
            public void ClearStatus() { buttonClearListBox.PerformClick(); }

            /// <summary>Brings the page holding the control to the front, as a user would.</summary>
            public void ShowPage(Control control)
            {
                // Walks up the parents until a tab page; the control must sit on one, or the walk
                // reaches a null parent and throws.
                while (!(control is TabPage))
                    control = control.Parent;
                tabControl.SelectedTab = (TabPage)control;
                // The pump lets the page switch and its painting happen before the test acts on
                // the control.
                Pump(() => false, 100);
            }
        }

        private static MouseConfiguration ReadMouseConfiguration(string xml)
        {
            // XmlSerializer maps the element and attribute names onto MouseConfiguration, turning
            // text such as Wheel up into its enum value.
            return (MouseConfiguration)new XmlSerializer(typeof(MouseConfiguration)).Deserialize(new StringReader(xml));
        }

        /// <summary>Handles the UI messages until done, or for at most the given time.</summary>
        private static bool Pump(Func<bool> done, int milliseconds = 5000)
        {
            // Messages are handled between checks, so worker threads that post to the UI thread
            // can finish. With done always false this is a plain wait of the given time that still
            // keeps the UI responsive.
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            // The condition is checked once more after the loop, so a condition met on the last
            // pass still counts.
            return done();
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants by Name and takes the first match; First throws if none is
            // found.
            return (T)parent.Controls.Find(name, true).First();
        }

        /// <summary>Raises a mouse event on a control the way Windows Forms does, through its On… method.</summary>
        private static void Mouse(Control control, string onEvent, MouseButtons button, int x, int y, int delta = 0)
        {
            // The protected On... handler is invoked directly, so the control's own handlers and
            // subscribers run as for a real mouse event with one click; delta carries the wheel
            // step, 120 for one notch up.
            typeof(Control).GetMethod(onEvent, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { new MouseEventArgs(button, 1, x, y, delta) });
        }

        /// <summary>
        /// A blank step and a lone minus keep the button disabled. The step 0.5, typed with a
        /// period, must be read as 0.5 under de-DE, and increment and decrement record +0.5 and
        /// -0.5.
        /// </summary>
        [Fact]
        public void IncrementalMotionMovesByTheTypedStepBothWays()
        {
            using (Applet applet = new Applet())
            {
                Control motion = Find<Control>(applet.Incremental, "incrementalMotionControl1");
                applet.ShowPage(motion);
                TextBox step = Find<TextBox>(motion, "textBoxIMotion1");
                Button increment = Find<Button>(motion, "buttonIncrement1");

                step.Text = " ";
                Assert.False(increment.Enabled);
                step.Text = "-";
                Assert.False(increment.Enabled);
                step.Text = "0.5";
                CommandInterfaceTests.WithDecimalComma(() =>
                {
                    increment.PerformClick();
                    Find<Button>(motion, "buttonDecrement1").PerformClick();
                });

                Assert.Equal(new[] { 0.5, -0.5 }, applet.Stages[X].Values("MoveRelative"));
            }
        }

        /// <summary>
        /// Go To on the second target records exactly two calls: MoveAbsolute 1.5, then
        /// CheckErrorInCommand with command PA and its failure and success messages.
        /// </summary>
        [Fact]
        public void GoToMovesToTheTypedTargetThenChecksTheCommand()
        {
            using (Applet applet = new Applet())
            {
                Control target = Find<Control>(applet.Cyclic, "targetMotionControl2");
                applet.ShowPage(target);
                Find<TextBox>(target, "textBoxTMotion1").Text = "1.5";
                CommandInterfaceTests.WithDecimalComma(() => Find<Button>(target, "buttonTIncrement").PerformClick());

                Assert.Equal(new[] { "MoveAbsolute 1.5", "CheckErrorInCommand PA|Target move failed: |Target move done" }, applet.Stages[X].Calls);
            }
        }

        /// <summary>
        /// When MoveAbsolute throws, no CheckErrorInCommand follows, so only the move is recorded.
        /// </summary>
        [Fact]
        public void GoToThatThrowsChecksNoCommand()
        {
            using (Applet applet = new Applet())
            {
                Control target = Find<Control>(applet.Cyclic, "targetMotionControl1");
                applet.ShowPage(target);
                applet.Stages[X].Throws = true;
                Find<TextBox>(target, "textBoxTMotion1").Text = "1";
                Find<Button>(target, "buttonTIncrement").PerformClick();

                Assert.Equal(new[] { "MoveAbsolute 1" }, applet.Stages[X].Calls);
            }
        }

        /// <summary>
        /// Fills in the loop count and both targets on the cyclic control, then clicks start; the
        /// page is shown first so the controls are visible.
        /// </summary>
        private static void StartCycles(Applet applet, string cycles, string target1, string target2)
        {
            applet.ShowPage(applet.Cyclic);
            Find<TextBox>(applet.Cyclic, "textBoxLoop").Text = cycles;
            Find<TextBox>(Find<Control>(applet.Cyclic, "targetMotionControl1"), "textBoxTMotion1").Text = target1;
            Find<TextBox>(Find<Control>(applet.Cyclic, "targetMotionControl2"), "textBoxTMotion1").Text = target2;
            Find<Button>(applet.Cyclic, "buttonCyclic").PerformClick();
        }

        /// <summary>
        /// Two cycles between 0.5 and 2 record five absolute moves, 0.5, 2, 0.5, 2, 0.5: each cycle
        /// visits both targets and a final move returns to the first. One status line is added per
        /// completed cycle, and the counter ends at 2/2.
        /// </summary>
        [Fact]
        public void TwoCyclesBetweenTwoTargetsEndAtTheFirstWithTheirMessages()
        {
            using (Applet applet = new Applet())
            {
                CommandInterfaceTests.WithDecimalComma(() =>
                {
                    StartCycles(applet, "2", "0.5", "2");
                    Assert.True(Pump(() => applet.StatusLines.Length == 2));
                });
                Assert.Equal(new[] { "1 cycle(s) completed", "2 cycle(s) completed" }, applet.StatusLines);
                Assert.Equal(new[] { 0.5, 2, 0.5, 2, 0.5 }, applet.Stages[X].Values("MoveAbsolute"));
                Assert.Equal(0.5, applet.Stages[X].Position);
                Assert.Equal("2/2", Find<TextBox>(applet.Cyclic, "textBoxCurrentLoop").Text);

                // A count that is no number leaves the button off.
                Button cyclic = Find<Button>(applet.Cyclic, "buttonCyclic");
                // A count of "-" disables the start button.
                Find<TextBox>(applet.Cyclic, "textBoxLoop").Text = "-";
                Assert.False(cyclic.Enabled);

                // Start, stop, and start again while the stopped cycle still makes its first move:
                // that cycle ends alone, and no second one starts beside it.
                Find<TextBox>(applet.Cyclic, "textBoxLoop").Text = "2";
                // Three quick clicks start, stop and start again. The status bar must show Motion
                // stopped, and after a further half second only one extra move to 0.5 has been
                // recorded.
                cyclic.PerformClick();
                cyclic.PerformClick();
                cyclic.PerformClick();
                Assert.True(Pump(() => applet.StatusBar == "Motion stopped"));
                Pump(() => false, 500);
                Assert.Equal(new[] { 0.5, 2, 0.5, 2, 0.5, 0.5 }, applet.Stages[X].Values("MoveAbsolute"));

                // A target that is no number stops the cycle with its message.
                Find<TextBox>(Find<Control>(applet.Cyclic, "targetMotionControl1"), "textBoxTMotion1").Text = ".";
                cyclic.PerformClick();
                Assert.True(Pump(() => applet.StatusLines.Contains(" Cyclic motion stopped")));
            }
        }

        /// <summary>
        /// The second target, 20, lies outside -10..10, so the stage refuses it and checkState
        /// returns 0. The cycle stops after two moves with the error text and the stop line.
        /// </summary>
        [Fact]
        public void CycleStopsWhenASecondTargetIsNotReached()
        {
            using (Applet applet = new Applet())
            {
                StartCycles(applet, "3", "1", "20");

                Assert.True(Pump(() => applet.StatusLines.Length == 2));
                Assert.Equal(new[] { "Cyclic motion error: Out of travel", "1 Cyclic motion stopped" }, applet.StatusLines);
                Assert.Equal(new[] { 1.0, 20 }, applet.Stages[X].Values("MoveAbsolute"));
            }
        }

        /// <summary>Whether the panel, as painted, is black at the point.</summary>
        private static bool PaintedBlack(Panel panel, int x, int y)
        {
            // Paints the panel into a bitmap of its own size and compares one pixel with black as
            // ARGB values.
            using (Bitmap bitmap = new Bitmap(panel.Width, panel.Height))
            {
                panel.DrawToBitmap(bitmap, new Rectangle(0, 0, panel.Width, panel.Height));
                return bitmap.GetPixel(x, y).ToArgb() == Color.Black.ToArgb();
            }
        }

        [Fact]
        public void BoundGestureJogsAndTheExitGestureStops()
        {
            // The jog thread must leave the controls to the UI thread.
            Control.CheckForIllegalCrossThreadCalls = true;
            try
            {
                using (Applet applet = new Applet())
                {
                    Panel panel = Find<Panel>(applet.Joystick, "panelPositionJoystick");
                    applet.ShowPage(panel);
                    Stage stage = applet.Stages[X];

                    // The stage marker shows where the stage is, after a sensibility step too.
                    stage.MoveAbsolute(2.5);
                    Mouse(panel, "OnMouseWheel", MouseButtons.None, 0, 0, 120);
                    Assert.True(PaintedBlack(panel, panel.Width * 3 / 4, panel.Height / 2));

                    // Left Down at the centre enters the joystick; the pause lets its jog thread
                    // start before the pointer moves.
                    Mouse(panel, "OnMouseDown", MouseButtons.Left, panel.Width / 2, panel.Height / 2);
                    Pump(() => false, 200);
                    Mouse(panel, "OnMouseMove", MouseButtons.Left, panel.Width * 3 / 4, panel.Height / 2);
                    // A pointer a quarter of the width right of centre must produce an X jog
                    // between 10 and 15. The pointer stays at mid height, so any Y jogs stay near
                    // 0.
                    Assert.True(Pump(() => stage.Values("MoveJogging").Any(v => v > 10 && v < 15)));
                    Assert.All(applet.Stages[Y].Values("MoveJogging"), v => Assert.True(Math.Abs(v) < 0.01));

                    // Left Up leaves the joystick and stops both stages. No jog may be recorded in
                    // the next 300 ms, which shows the jog thread has ended.
                    Mouse(panel, "OnMouseUp", MouseButtons.Left, panel.Width * 3 / 4, panel.Height / 2);
                    Assert.Contains("StopMotion ", stage.Calls);
                    Assert.Contains("StopMotion ", applet.Stages[Y].Calls);
                    int jogs = stage.Values("MoveJogging").Length;
                    Pump(() => false, 300);
                    Assert.Equal(jogs, stage.Values("MoveJogging").Length);

                    // A stop handled before the jog thread runs still ends it.
                    Mouse(panel, "OnMouseDown", MouseButtons.Left, panel.Width / 2, panel.Height / 2);
                    Mouse(panel, "OnMouseUp", MouseButtons.Left, panel.Width / 2, panel.Height / 2);
                    Pump(() => false, 200);
                    jogs = stage.Values("MoveJogging").Length;
                    Pump(() => false, 300);
                    Assert.Equal(jogs, stage.Values("MoveJogging").Length);
                }
            }
            finally
            {
                Control.CheckForIllegalCrossThreadCalls = false;
            }
        }

        [Fact]
        public void BoundGestureTracksTheMouseInTheZoomedWindowAndTheExitGestureStops()
        {
            using (Applet applet = new Applet())
            {
                Panel panel = Find<Panel>(applet.Tracking, "panelPositionTracking");
                applet.ShowPage(panel);
                Stage stage = applet.Stages[X];

                // One wheel notch up raises the zoom to 2.
                Mouse(panel, "OnMouseWheel", MouseButtons.None, 0, 0, 120);
                Assert.Equal(2, applet.Tracking.ZoomPosition);

                // Left Click at the centre enters tracking and activates tracking mode on the
                // stage.
                Mouse(panel, "OnMouseClick", MouseButtons.Left, panel.Width / 2, panel.Height / 2);
                Assert.Contains("ActivateTrackingMode ", stage.Calls);
                Pump(() => false, 200);
                // A quarter of the panel to the right in the zoomed window -5..5.
                Mouse(panel, "OnMouseMove", MouseButtons.None, panel.Width * 3 / 4, panel.Height / 2);
                Assert.True(Pump(() => stage.Position > 2 && stage.Position < 3));

                // Right Click leaves tracking. A later move to the left quarter must not pull the
                // position back below 2.
                Mouse(panel, "OnMouseClick", MouseButtons.Right, 0, 0);
                Assert.Contains("DesactivateTrackingMode ", stage.Calls);
                Mouse(panel, "OnMouseMove", MouseButtons.None, panel.Width / 4, panel.Height / 2);
                Pump(() => false, 300);
                Assert.True(stage.Position > 2);

                // A starting sensibility of 0 is the whole stage.
                applet.Tracking.SetParameters(0, 0.001, 0.001, 20, 20, 0.01, false, false);
                Assert.Equal(1, applet.Tracking.ZoomPosition);
            }

            // With the X stage alone, the tracking thread drives X only, and leaves the controls
            // to the UI thread.
            Control.CheckForIllegalCrossThreadCalls = true;
            try
            {
                using (Form form = new Form())
                {
                    Stage stage = new Stage();
                    TrackingControl tracking = new TrackingControl();
                    tracking.initializeInterface(X, stage);
                    tracking.LoadMouseConfiguration(ReadMouseConfiguration(MOUSE_XML));
                    form.Controls.Add(tracking);
                    form.Show();
                    Panel panel = Find<Panel>(tracking, "panelPositionTracking");

                    Mouse(panel, "OnMouseClick", MouseButtons.Left, panel.Width / 2, panel.Height / 2);
                    Pump(() => false, 200);
                    Mouse(panel, "OnMouseMove", MouseButtons.None, panel.Width * 3 / 4, panel.Height / 2);
                    Assert.True(Pump(() => stage.Position > 4 && stage.Position < 6));
                    Mouse(panel, "OnMouseClick", MouseButtons.Right, 0, 0);
                    Pump(() => false, 200);
                }
            }
            finally
            {
                Control.CheckForIllegalCrossThreadCalls = false;
            }
        }

        /// <summary>
        /// The parsed configuration maps Wheel up to Wheelup and marks the event as specified. In
        /// the applet, Middle Click memorizes once, and Right Click, bound to another action, adds
        /// nothing. Reloading with MemorizeCurrentPosition given a button but no event removes the
        /// earlier binding, so a second Middle Click memorizes nothing.
        /// </summary>
        [Fact]
        public void ConfigurationReadFromXmlBindsItsActionsAndAReloadReplacesThem()
        {
            MouseConfiguration configuration = ReadMouseConfiguration(MOUSE_XML);
            Assert.True(configuration.IncreaseSensibility.MouseEventSpecified);
            Assert.Equal(MouseParametersMouseEvent.Wheelup, configuration.IncreaseSensibility.MouseEvent);
            Assert.Equal(MouseParametersMouseButton.Middle, configuration.MemorizeCurrentPosition.MouseButton);

            using (Applet applet = new Applet())
            {
                int memorized = 0;
                applet.Memorized.Inserted += delegate { memorized++; };
                Panel panel = Find<Panel>(applet.Joystick, "panelPositionJoystick");
                applet.ShowPage(panel);

                Mouse(panel, "OnMouseClick", MouseButtons.Middle, 10, 10);
                Mouse(panel, "OnMouseClick", MouseButtons.Right, 10, 10);
                Assert.Equal(1, memorized);

                // An action given a button but no event stays unbound.
                applet.Joystick.LoadMouseConfiguration(ReadMouseConfiguration(MOUSE_XML.Replace("<MemorizeCurrentPosition MouseButton='Middle' MouseEvent='Click' />", "<MemorizeCurrentPosition MouseButton='Middle' />")));
                Mouse(panel, "OnMouseClick", MouseButtons.Middle, 10, 10);
                Assert.Equal(1, memorized);
            }
        }

        /// <summary>
        /// A wheel turn with no button pressed is routed to the middle button's wheel actions. Only
        /// the upward notch matches Wheelup, so the counter ends at 1.
        /// </summary>
        [Fact]
        public void WheelWithoutAButtonFallsBackToTheMiddleButtonActions()
        {
            using (Panel panel = new Panel())
            {
                MouseEventManager manager = new MouseEventManager(panel);
                int up = 0;
                manager.MouseEvents[MouseButtons.Middle][MouseParametersMouseEvent.Wheelup] += delegate { up++; };

                Mouse(panel, "OnMouseWheel", MouseButtons.None, 0, 0, 120);
                Mouse(panel, "OnMouseWheel", MouseButtons.None, 0, 0, -120);

                Assert.Equal(1, up);
            }
        }

        /// <summary>
        /// BeginInvoke queues the double click on the form's message queue, and the click is raised
        /// directly afterwards. For only double-click to be recorded by the time the assertion
        /// runs, the click handling must process messages while it waits, letting the queued double
        /// click arrive and cancel the pending click.
        /// </summary>
        [Fact]
        public void ClickIsDroppedWhenADoubleClickFollowsIt()
        {
            using (Form form = new Form())
            {
                form.Show();
                MouseEventManager manager = new MouseEventManager(form);
                List<string> actions = new List<string>();
                manager.MouseEvents[MouseButtons.Left][MouseParametersMouseEvent.Click] += delegate { actions.Add("click"); };
                manager.MouseEvents[MouseButtons.Left][MouseParametersMouseEvent.DoubleClick] += delegate { actions.Add("double-click"); };

                // The double click arrives while the click waits for it.
                form.BeginInvoke(new Action(() => Mouse(form, "OnMouseDoubleClick", MouseButtons.Left, 0, 0)));
                Mouse(form, "OnMouseClick", MouseButtons.Left, 0, 0);

                Assert.Equal(new[] { "double-click" }, actions);
            }
        }

        /// <summary>
        /// Two Middle Clicks on the tracking panel memorize (1,2) and then (3,4).
        /// ConfigurationString lists entries newest first as name;x;y. Rename(1, "Start") renames
        /// the older entry, and Move(0, 1) swaps the two, giving Start;1;2;Position #2;3;4.
        /// Remove(0) drops Start, assigning the saved string restores both, and Goto(0) moves X to
        /// 1 and Y to 2.
        /// </summary>
        [Fact]
        public void MemorizedPositionsRenameMoveRemoveRestoreAndGoTo()
        {
            using (Applet applet = new Applet())
            {
                Panel panel = Find<Panel>(applet.Tracking, "panelPositionTracking");
                applet.ShowPage(panel);
                applet.Stages[X].Position = 1;
                applet.Stages[Y].Position = 2;
                Mouse(panel, "OnMouseClick", MouseButtons.Middle, 10, 10);
                applet.Stages[X].Position = 3;
                applet.Stages[Y].Position = 4;
                Mouse(panel, "OnMouseClick", MouseButtons.Middle, 10, 10);

                MemorizedPositionManager positions = applet.Memorized;
                Assert.Equal("Position #2;3;4;Position #1;1;2", positions.ConfigurationString);
                positions.Rename(1, "Start");
                positions.Move(0, 1);
                string saved = positions.ConfigurationString;
                Assert.Equal("Start;1;2;Position #2;3;4", saved);

                positions.Remove(0);
                Assert.Equal("Position #2;3;4", positions.ConfigurationString);
                positions.ConfigurationString = saved;
                Assert.Equal(saved, positions.ConfigurationString);

                positions.Goto(0);
                Assert.Equal(new[] { 1.0 }, applet.Stages[X].Values("MoveAbsolute"));
                Assert.Equal(new[] { 2.0 }, applet.Stages[Y].Values("MoveAbsolute"));

                // A position without a value for an axis is saved and restored without it.
                positions.AddPosition(new Dictionary<int, double> { { X, 5 } });
                string partial = positions.ConfigurationString;
                Assert.StartsWith("Position #3;5;;", partial);
                positions.ConfigurationString = partial;
                Assert.Equal(partial, positions.ConfigurationString);
            }
        }

        /// <summary>
        /// With room for two entries, the third AddPosition evicts one entry and Deleted reports 1.
        /// The list is left with Position #3 and Position #2, so names keep counting rather than
        /// reusing #1.
        /// </summary>
        [Fact]
        public void MemorizingAtCapacityEvictsTheOldestAndNamesKeepCounting()
        {
            MemorizedPositionManager positions = new MemorizedPositionManager(2);
            positions.MaxMemorizePosition = 2;
            List<int> deleted = new List<int>();
            positions.Deleted += deleted.Add;
            for (int i = 1; i <= 3; i++)
                positions.AddPosition(new Dictionary<int, double> { { X, i }, { Y, -i } });

            Assert.Equal(new[] { 1 }, deleted);
            Assert.Equal("Position #3;3;-3;Position #2;2;-2", positions.ConfigurationString);
        }

        /// <summary>
        /// Tab order follows the visible axes, with About last. UpdateTabVisible(false, true,
        /// false) leaves Set Up, Main Y, Diagnostics and About, and (false, false, true) leaves
        /// only Set Up and About. Status calls made from a worker thread must reach the form's
        /// controls once messages are pumped. The inserted line goes on top and the updates are
        /// appended in order, and the clear button empties the list.
        /// </summary>
        [Fact]
        public void TabsFollowTheAxesWithAboutLastAndTheStatusTakesWorkerMessages()
        {
            using (Applet applet = new Applet())
            {
                Func<string[]> tabs = () => applet.Tabs.TabPages.Cast<TabPage>().Select(p => p.Text).ToArray();
                Assert.Equal(new[] { "Set Up", "Main X", "Main Y", "Tracking", "Diagnostics", "About" }, tabs());
                applet.UpdateTabVisible(false, true, false);
                Assert.Equal(new[] { "Set Up", "Main Y", "Diagnostics", "About" }, tabs());
                applet.UpdateTabVisible(false, false, true);
                Assert.Equal(new[] { "Set Up", "About" }, tabs());

                Thread worker = new Thread(() =>
                {
                    applet.UpdateStatusListbox("first");
                    applet.UpdateStatusListbox("second");
                    applet.InsertTextInStatusListBox("top");
                    applet.StatusBarText = "busy";
                });
                worker.Start();
                worker.Join();
                // The worker has ended, but its updates reach the controls only when the UI thread
                // handles them, so the pump waits for the status bar text.
                Assert.True(Pump(() => applet.StatusBar == "busy"));
                Assert.Equal(new[] { "top", "first", "second" }, applet.StatusLines);

                applet.ClearStatus();
                Assert.Empty(applet.StatusLines);
            }
        }
    }
}
