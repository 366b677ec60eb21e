/*
 * A WinForms user control that turns mouse deflection inside a square panel into jog speeds for up
 * to two stage axes, and draws the stage's position on the same panel. Devices are attached per
 * axis through initializeInterface; their PositionChanged and LimitChanged events feed the stage
 * limits and the next marker rectangle. LoadMouseConfiguration binds configured mouse buttons to
 * entering and leaving jog mode, zooming and memorizing. In jog mode the cursor is clipped to the
 * panel, the UI thread turns each mouse move into cubic jog percentages, and a background thread
 * sends them to each shown axis every m_joystickTempo ms. That thread posts marker refreshes back
 * to the UI thread. The jog thread and the UI thread share m_isJoystickPositionMode and
 * m_currentJogValue, and OnHandleDestroyed ends the thread before the handle it posts to goes
 * away.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Runtime.InteropServices;

using Pelrevan.XPS.AppletFormHandler;
using Pelrevan.XPS.AppletFormInterface;
using Diagnostics.Logging.Applet;

namespace Pelrevan.XPS.AppletToolBox
{
    public partial class JoystickControl : UserControl
    {
        #region Constants

        /// <summary>
        /// Index of the horizontal axis in every per-axis array. Y indexes the vertical axis, whose
        /// pixel coordinate grows downward while its stage position and jog percentage grow upward.
        /// </summary>
        public const Int32 X = 0;
        public const Int32 Y = 1;

        /// <summary>
        /// Size of every per-axis array; the loops over axes run from X up to this bound.
        /// </summary>
        private const Int32 MAX_AXES = 2;
        /// <summary>
        /// Default pause in milliseconds between two passes of the jog thread, copied into
        /// m_joystickTempo.
        /// </summary>
        private const Int32 TEMPO = 100;

        /// <summary>
        /// Slope of the guide lines around the horizontal axis, applied to pixels in
        /// drawJoystickZones and to percentages in UpdateJogValueFromMouseLocation, where a Y jog
        /// smaller in magnitude than a quarter of the X jog becomes zero.
        /// </summary>
        private const Double COEF_Av = 0.25; // Y = COEF_EOT_Av.X
        /// <summary>
        /// Inverse slope of the guides around the vertical axis: an X jog smaller in magnitude than
        /// a quarter of the Y jog becomes zero.
        /// </summary>
        private const Double COEF_Au = 4; // X = COEF_Bu.Y

        private const Int32 DEFAULT_POS_MIN = -1;
        private const Int32 DEFAULT_POS_MAX = 1;
        /// <summary>
        /// Position every axis is reset to by initializePanelPositionJoystick until its device
        /// reports one.
        /// </summary>
        private const Int32 DEFAULT_POS_HOME = 0;

        /// <summary>
        /// Base marker size in pixels. UpdatePanelLimits multiplies it by m_zoomPosition, so the
        /// marker is 5 px at level 1 and 15 px at level 3.
        /// </summary>
        private const Int32 CURSOR_HEIGHT = 5;
        private const Int32 CURSOR_WIDTH = 5;
        /// <summary>
        /// Pen width of the axis cross drawn by drawRepere.
        /// </summary>
        private const Single LINE_WIDTH_REPERE = 2;

        /// <summary>
        /// Length in pixels, on each side of the centre line, of the ticks drawn when only one axis
        /// is shown.
        /// </summary>
        private const Int32 SCALE_LENGTH = 5;
        /// <summary>
        /// Number of divisions of both the pixel grid and the position window; a 270-pixel panel
        /// gets grid lines every 27 pixels.
        /// </summary>
        private const Int32 NB_DIV = 10;

        /// <summary>
        /// Six-decimal fixed-point format. Device_PositionChanged replaces it with the device's own
        /// format, which the jog label then uses.
        /// </summary>
        private const String STR_FORMAT_DOUBLE = "F6";

        // min sensibility : 0.001%
        private const Double PRECISION_MIN = 0.00001;
        /// <summary>
        /// Largest window fraction, the whole stage travel. ModifyMoveLimits also uses it as the
        /// lowest value of m_zoomPosition.
        /// </summary>
        private const Int32 PRECISION_MAX = 1;

        // zoom
        private const Int32 ZOOM_STEP = 2;
        private const Int32 ZOOM_LEVEL_MAX = 20; // >= log2(1/PRECISION_MIN)

        private const Int32 WHEEL_DELTA = 120;

        #endregion Constants

        #region Private members

        /// <summary>
        /// Ticks per second of the high-resolution counter, taken from Stopwatch in the
        /// constructor.
        /// </summary>
        private long m_frequency;

        /// <summary>
        /// Supplies the log that the drawing helpers write to when they catch an exception.
        /// </summary>
        private IAppletBaseForm m_formInterface;

        // Joystick
        private Boolean m_isJoystickPositionMode;
        /// <summary>
        /// Current jog thread. Joystick compares it with Thread.CurrentThread, so a thread replaced
        /// by a later StartJoystickMode leaves its loop.
        /// </summary>
        private Thread m_threadJoystickPosition;

        /// <summary>
        /// One device per axis; a null slot marks the axis as hidden through m_bShowAxis.
        /// </summary>
        private IJoystickDeviceInterface[] m_Device = new IJoystickDeviceInterface[MAX_AXES];

        // format string for double values
        private String m_strPrecisionFormat = STR_FORMAT_DOUBLE;

        // interface
        private Boolean m_isRefreshing = false;
        /// <summary>
        /// Set once the Load handler has run. Before that, initializeInterface skips RefreshPanel,
        /// which would move the mouse pointer.
        /// </summary>
        private Boolean m_alreadyLoaded = false;

        private Point m_LOCATION_Panel;
        private Point m_LOCATION_AmplitudeX;
        private Point m_LOCATION_AmplitudeY;

        /// <summary>
        /// Panel centre in client pixels, the rest position of the stick and the zero of both jog
        /// percentages; a 270×270 panel gives (135, 135).
        /// </summary>
        private Point m_CENTERPoint;
        /// <summary>
        /// Last point the pointer was moved to by SetMouseCursorToCenter.
        /// </summary>
        private Point m_lastPoint;
        private Point m_mousePositionEnd;
        /// <summary>
        /// Tip of the stick drawn by drawJoystick. It follows the mouse only while jogging and goes
        /// back to the centre on stop and on every geometry rebuild.
        /// </summary>
        private Point m_mousePositionCurrent;

        /// <summary>
        /// Where the stage marker will be drawn on the next RefreshPanelPositionJoystick;
        /// Device_PositionChanged fills it in one axis at a time.
        /// </summary>
        private Rectangle m_nextPositionRect;
        /// <summary>
        /// Marker rectangle currently painted by drawCurrentPosition.
        /// </summary>
        private Rectangle m_positionRect;
        /// <summary>
        /// Marker painted before the last refresh. It is kept so that the union of old and new can
        /// be invalidated, which erases the old marker.
        /// </summary>
        private Rectangle m_positionRectPrevious;
        /// <summary>
        /// Knob of the stick, a 12×12 rectangle centred on m_mousePositionCurrent.
        /// </summary>
        private Rectangle m_joystickRect;

        private Int32 m_joystickTempo = TEMPO;

        /// <summary>
        /// True for an axis with an attached device. Hidden axes are neither jogged nor given a
        /// marker coordinate.
        /// </summary>
        private Boolean[] m_bShowAxis = new Boolean[MAX_AXES];
        /// <summary>
        /// Per axis, whether CursorPositionToPercentage flips the sign of the jog; set by
        /// SetParameters.
        /// </summary>
        private Boolean[] m_negativeAxis = new Boolean[MAX_AXES];

        /// <summary>
        /// Pixel extent of the panel per axis: MIN is always 0, MAX is the panel width or height,
        /// and LENGTH is their difference.
        /// </summary>
        private Int32[] m_MIN = new Int32[MAX_AXES];
        private Int32[] m_MAX = new Int32[MAX_AXES];

        private Double[] m_LENGTH = new Double[MAX_AXES];
        private Double[] m_RATIO = new Double[MAX_AXES];
        /// <summary>
        /// Pixel spacing of the grid, LENGTH / NB_DIV.
        /// </summary>
        private Double[] m_GRID_STEP = new Double[MAX_AXES];
        /// <summary>
        /// Pixel offsets of the dead-zone guide lines from the centre: a quarter of the centre X
        /// for Y, and the centre Y divided by four for X. Both are 33 on a 270-pixel panel.
        /// </summary>
        private Int32[] m_Coef_B = new Int32[MAX_AXES];

        /// <summary>
        /// Mouse position in pixels that UpdateJogValueFromMouseLocation converts to jog
        /// percentages.
        /// </summary>
        private Double[] m_cursor = new Double[MAX_AXES];
        /// <summary>
        /// Pixel centre of the stage marker per axis.
        /// </summary>
        private Double[] m_cursorCurrentPosition = new Double[MAX_AXES];

        // current value for jog mode
        private Double[] m_currentJogValue = new Double[MAX_AXES];
        private Double[] m_currentJogMin = new Double[MAX_AXES];
        private Double[] m_currentJogMax = new Double[MAX_AXES];

        // current position of the stage
        private Double[] m_currentPosition = new Double[MAX_AXES];

        // current position limits in current mode
        private Double[] m_currentMinPosition = new Double[MAX_AXES];
        /// <summary>
        /// Stage-position window currently mapped onto the panel, with its centre, width and tenth
        /// of width. It is narrower than the stage when zoomed in.
        /// </summary>
        private Double[] m_currentMaxPosition = new Double[MAX_AXES];
        private Double[] m_currentCenterPosition = new Double[MAX_AXES];
        private Double[] m_currentAmplitude = new Double[MAX_AXES];
        private Double[] m_currentScale = new Double[MAX_AXES];

        // real position limits of the stage
        private Double[] m_stageMinPosition = new Double[MAX_AXES];
        /// <summary>
        /// Full stage travel reported by the device for each axis, with its midpoint and width.
        /// </summary>
        private Double[] m_stageMaxPosition = new Double[MAX_AXES];
        private Double[] m_stageCenterPosition = new Double[MAX_AXES];
        private Double[] m_stageAmplitude = new Double[MAX_AXES];

        /// <summary>
        /// Fraction of the stage width shown in the window: 1 shows all of it, and each zoom-in
        /// step halves it.
        /// </summary>
        private Double m_precisionPurcent;

        // zoom
        private Int32 m_zoomPosition;

        // mouse events
        private MouseEventManager mouseEventManager;
        /// <summary>
        /// Kept so that MoveModeStart and MoveModeStop can swap the enter and exit bindings.
        /// </summary>
        private MouseConfiguration m_mouseConfiguration;

        #endregion Private members

        #region Events handling

        /// <summary>
        /// Raised by OnMemorizeCurrentPosition. The control only signals it; subscribers decide
        /// what to store.
        /// </summary>
        public event VoidHandler MemorizeCurrentPosition;

        /// <summary>
        /// P/Invoke declarations of the Windows high-resolution counter functions.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool QueryPerformanceFrequency(out long lpFrequency);
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool QueryPerformanceCounter(out long lpPerformanceCount);

        #endregion Events handling

        #region Constructors

        /// <summary>
        /// The mouse event manager wraps panelPositionJoystick, so it can only be created after
        /// InitializeComponent has built the panel.
        /// </summary>
        public JoystickControl()
        {
            m_frequency = System.Diagnostics.Stopwatch.Frequency;

            InitializeComponent();

            // mouse events
            mouseEventManager = new MouseEventManager(panelPositionJoystick);

            this.ContextMenuStrip = new ContextMenuStrip();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Write-only. It must be set before a drawing exception can be caught, because the catch
        /// blocks log through it.
        /// </summary>
        public IAppletBaseForm FormInterface
        {
            set { m_formInterface = value; }
        }

        #endregion Properties

        #region methods

        /// <summary>
        /// Called by a device when its travel limits change. It stores them with their width and
        /// midpoint, so -10 and 30 give width 40 and centre 10, then RefreshPanel rebuilds the
        /// window and marker from them.
        /// </summary>
        private void Device_LimitChanged(Int32 axis, Double newLeftEndOfRun, Double newRightEndOfRun)
        {
            m_stageMinPosition[axis] = newLeftEndOfRun;
            m_stageMaxPosition[axis] = newRightEndOfRun;
            m_stageAmplitude[axis] = m_stageMaxPosition[axis] - m_stageMinPosition[axis];
            m_stageCenterPosition[axis] = m_stageMinPosition[axis] + m_stageAmplitude[axis] / 2;

            RefreshPanel();
        }

        /// <summary>
        /// Stores the new stage position and computes where the marker will go. The marker itself
        /// moves on the next RefreshPanelPositionJoystick. While jogging, that call is posted by the
        /// jog thread, so it is not made here.
        /// </summary>
        private void Device_PositionChanged(Int32 axis, Double newPosition, String strFormat)
        {
            m_strPrecisionFormat = strFormat;

            m_currentPosition[axis] = newPosition;

            // Only the size is copied here. The coordinate of the axis that changed is set below,
            // so the other coordinate keeps the value of its last event.
            m_nextPositionRect.Height = m_positionRect.Height;
            m_nextPositionRect.Width = m_positionRect.Width;

            Int32 rectPosition;

            // A hidden axis keeps its marker at the pixel of stage position 0. Both conversions
            // pass bCenterPosition false, so the window never moves here, and a position outside
            // the stage travel maps to pixel 0.
            if (m_bShowAxis[axis])
            {
                m_cursorCurrentPosition[axis] = ControllerPositionToCursorPosition(axis, newPosition, false, false);

                rectPosition = ControllerPositionToCursorPosition(axis, newPosition, false, true);
            }
            else
            {
                m_cursorCurrentPosition[axis] = ControllerPositionToCursorPosition(axis, 0, false, false);

                rectPosition = ControllerPositionToCursorPosition(axis, 0, false, true);
            }

            switch (axis)
            {
                case Y:
                    // Y
                    m_nextPositionRect.Y = rectPosition;
                    break;
                case X:
                    // X
                    m_nextPositionRect.X = rectPosition;
                    break;
            }

            if (!m_isJoystickPositionMode) RefreshPanelPositionJoystick();
        }

        /// <summary>
        /// Attaches dev to axis, or hides the axis when dev is null. Handlers are first removed
        /// from the previous device, so that device no longer moves the marker and a reattached
        /// device is not subscribed twice. initializePanelPositionJoystick then resets zoom, jog
        /// values and positions of both axes, not only this one.
        /// </summary>
        public void initializeInterface(Int32 axis, IJoystickDeviceInterface dev)
        {
            if (m_Device[axis] != null)
            {
                m_Device[axis].PositionChanged -= Device_PositionChanged;
                m_Device[axis].LimitChanged -= Device_LimitChanged;
            }

            m_Device[axis] = dev;

            if (m_Device[axis] != null)
            {
                // The device is told its index so that the events it raises carry it back to
                // Device_PositionChanged and Device_LimitChanged.
                m_Device[axis].Axis = axis;
                m_Device[axis].PositionChanged += Device_PositionChanged;
                m_Device[axis].LimitChanged += Device_LimitChanged;
            }

            if (m_Device[axis] != null)
            {
                m_bShowAxis[axis] = true;

                m_stageMinPosition[axis] = m_Device[axis].GetLeftEndOfRun();
                m_stageMaxPosition[axis] = m_Device[axis].GetRightEndOfRun();
                m_stageAmplitude[axis] = m_stageMaxPosition[axis] - m_stageMinPosition[axis];
                m_stageCenterPosition[axis] = m_stageMinPosition[axis] + m_stageAmplitude[axis] / 2;
            }
            else
            {
                m_bShowAxis[axis] = false;
            }

            initializePanelPositionJoystick();

            // Before Load, the Load handler makes the first RefreshPanel call.
            if (m_alreadyLoaded)
            {
                // refresh UI
                RefreshPanel();
            }
        }

        /// <summary>
        /// Rebuilds the pixel geometry from the panel size and resets the zoom, the jog values and
        /// the windows of both axes to the full stage travel. It paints nothing itself.
        /// </summary>
        private void initializePanelPositionJoystick()
        {
            // define limits
            m_LOCATION_Panel = panelPositionJoystick.Location;

            // define margins
            m_MIN[X] = 0;
            m_MIN[Y] = 0;
            m_MAX[X] = panelPositionJoystick.Size.Width;
            m_MAX[Y] = panelPositionJoystick.Size.Height;
            // With the designer's 270×270 panel: MAX 270, LENGTH 270, grid step 27, centre (135,
            // 135).
            m_LENGTH[X] = m_MAX[X] - m_MIN[X];
            m_LENGTH[Y] = m_MAX[Y] - m_MIN[Y];
            m_RATIO[X] = 1;
            m_RATIO[Y] = 1;
            m_GRID_STEP[X] = m_LENGTH[X] / NB_DIV;
            m_GRID_STEP[Y] = m_LENGTH[Y] / NB_DIV;

            // define center
            m_CENTERPoint.X = m_MIN[X] + (Int32)(m_LENGTH[X] / 2.0);
            m_CENTERPoint.Y = m_MIN[Y] + (Int32)(m_LENGTH[Y] / 2.0);
            m_mousePositionCurrent.X = m_CENTERPoint.X;
            m_mousePositionCurrent.Y = m_CENTERPoint.Y;

            // hyperbolic
            m_Coef_B[Y] = (Int32)(COEF_Av * m_CENTERPoint.X);
            // Truncated to whole pixels: (Int32)(0.25 × 135) = 33 and (Int32)(135 / 4) = 33, the
            // offsets drawJoystickZones uses.
            m_Coef_B[X] = (Int32)(m_CENTERPoint.Y / COEF_Au);

            // joystick slider
            m_zoomPosition = PRECISION_MAX;
            // The sensibility bar starts empty and the zoom level at 1, matching a window fraction
            // of 1.
            Double value = 0;
            progressBarSensibility.Value = (Int32)value;
            toolTipSensibility.SetToolTip(progressBarSensibility, value.ToString("F2") + "%");

            // joystick zoom
            m_precisionPurcent = PRECISION_MAX;

            for (Int32 axe = X; axe < MAX_AXES; axe++)
            {
                // define jog values
                m_currentJogValue[axe] = 0;
                m_currentJogMin[axe] = -100;
                m_currentJogMax[axe] = 100;

                // define positions
                m_currentPosition[axe] = DEFAULT_POS_HOME;

                // define limits
                m_currentMinPosition[axe] = m_stageMinPosition[axe];
                m_currentMaxPosition[axe] = m_stageMaxPosition[axe];
                m_currentCenterPosition[axe] = m_stageCenterPosition[axe];
                m_currentAmplitude[axe] = m_stageAmplitude[axe];
                // The scale is a tenth of the window width, so a 40-unit stage gives 4.
                m_currentScale[axe] = m_stageAmplitude[axe] / NB_DIV;

                // The marker starts at the panel centre, and m_cursor mirrors it.
                if (axe == Y)
                    m_cursorCurrentPosition[axe] = m_CENTERPoint.Y;
                else
                    m_cursorCurrentPosition[axe] = m_CENTERPoint.X;

                // initialize
                m_cursor[axe] = m_cursorCurrentPosition[axe];
            }
        }

        /// <summary>
        /// With jogging true, the enter handler is removed and the exit handler added; with false,
        /// the reverse. A single button binding therefore toggles jog mode instead of restarting it
        /// while it runs. Each binding is touched only when the configuration specifies both its
        /// button and its event.
        /// </summary>
        private void AddRemoveEnterExitPositionJoystick(MouseConfiguration mouseConfiguration, Boolean jogging)
        {
            // start jog mode
            if (mouseConfiguration.EnterPositionJoystick.MouseButtonSpecified && mouseConfiguration.EnterPositionJoystick.MouseEventSpecified)
            {
                if (jogging)
                {
                    mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.EnterPositionJoystick.MouseButton)][mouseConfiguration.EnterPositionJoystick.MouseEvent] -= MoveModeStart;
                }
                else
                {
                    mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.EnterPositionJoystick.MouseButton)][mouseConfiguration.EnterPositionJoystick.MouseEvent] += MoveModeStart;
                }
            }

            // stop jog mode
            if (mouseConfiguration.ExitPositionJoystick.MouseButtonSpecified && mouseConfiguration.ExitPositionJoystick.MouseEventSpecified)
            {
                if (jogging)
                {
                    mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.ExitPositionJoystick.MouseButton)][mouseConfiguration.ExitPositionJoystick.MouseEvent] += MoveModeStop;
                }
                else
                {
                    mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.ExitPositionJoystick.MouseButton)][mouseConfiguration.ExitPositionJoystick.MouseEvent] -= MoveModeStop;
                }

            }
        }

        /// <summary>
        /// Replaces every mouse binding with those of mouseConfiguration. Clearing first keeps a
        /// second load from adding handlers twice. The enter/exit pair is bound according to
        /// whether a jog is running, and each other action is bound only when both its button and
        /// its event are specified.
        /// </summary>
        public void LoadMouseConfiguration(MouseConfiguration mouseConfiguration)
        {
            mouseEventManager.ClearMouseEvents();

            m_mouseConfiguration = mouseConfiguration;

            AddRemoveEnterExitPositionJoystick(m_mouseConfiguration, m_isJoystickPositionMode);

            // select x axis
            if (mouseConfiguration.SelectXaxis.MouseButtonSpecified && mouseConfiguration.SelectXaxis.MouseEventSpecified)
            {
                mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.SelectXaxis.MouseButton)][mouseConfiguration.SelectXaxis.MouseEvent] += SelectXAxis;
            }

            // select y axis
            if (mouseConfiguration.SelectYaxis.MouseButtonSpecified && mouseConfiguration.SelectYaxis.MouseEventSpecified)
            {
                mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.SelectYaxis.MouseButton)][mouseConfiguration.SelectYaxis.MouseEvent] += SelectYAxis;
            }

            // increase sensibility
            if (mouseConfiguration.IncreaseSensibility.MouseButtonSpecified && mouseConfiguration.IncreaseSensibility.MouseEventSpecified)
            {
                mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.IncreaseSensibility.MouseButton)][mouseConfiguration.IncreaseSensibility.MouseEvent] += IncreaseSensibility;
            }

            // decrease sensibility
            if (mouseConfiguration.DecreaseSensibility.MouseButtonSpecified && mouseConfiguration.DecreaseSensibility.MouseEventSpecified)
            {
                mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.DecreaseSensibility.MouseButton)][mouseConfiguration.DecreaseSensibility.MouseEvent] += DecreaseSensibility;
            }

            // memorize current position
            if (mouseConfiguration.MemorizeCurrentPosition.MouseButtonSpecified && mouseConfiguration.MemorizeCurrentPosition.MouseEventSpecified)
            {
                mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.MemorizeCurrentPosition.MouseButton)][mouseConfiguration.MemorizeCurrentPosition.MouseEvent] += OnMemorizeCurrentPosition;
            }

        }

        /// <summary>
        /// Dotted grid. With both axes shown, it draws full lines at each multiple of the grid
        /// step, i from 1 to NB_DIV - 1, so 27, 54 … 243 on 270 px. With one axis, it draws short
        /// ticks SCALE_LENGTH pixels on each side of the centre line.
        /// </summary>
        private void drawGrid(PaintEventArgs e)
        {
            Pen p = new Pen(Brushes.LightGray);
            p.DashStyle = DashStyle.Dot;

            if ((m_bShowAxis[X]) && (!(m_bShowAxis[Y])))
            {
                for (Int32 i = 1; i < NB_DIV; i++)
                {
                    e.Graphics.DrawLine(p, (Single)(m_GRID_STEP[X] * i), m_CENTERPoint.Y + SCALE_LENGTH, (Single)(m_GRID_STEP[X] * i), m_CENTERPoint.Y - SCALE_LENGTH);
                }
            }
            else if (m_bShowAxis[X])
            {
                for (Int32 i = 1; i < NB_DIV; i++)
                {
                    e.Graphics.DrawLine(p, (Single)(m_GRID_STEP[X] * i), m_MIN[Y], (Single)(m_GRID_STEP[X] * i), m_MAX[Y]);
                }
            }

            if ((m_bShowAxis[Y]) && (!(m_bShowAxis[X])))
            {
                for (Int32 i = 1; i < NB_DIV; i++)
                {
                    e.Graphics.DrawLine(p, m_CENTERPoint.X - SCALE_LENGTH, (Single)(m_GRID_STEP[Y] * i), m_CENTERPoint.X + SCALE_LENGTH, (Single)(m_GRID_STEP[Y] * i));
                }
            }
            else if (m_bShowAxis[Y])
            {
                for (Int32 i = 1; i < NB_DIV; i++)
                {
                    e.Graphics.DrawLine(p, m_MIN[X], (Single)(m_GRID_STEP[Y] * i), m_MAX[X], (Single)(m_GRID_STEP[Y] * i));
                }
            }

            p.Dispose();
        }

        /// <summary>
        /// With both axes shown, it draws a solid cross through the centre; otherwise a single line
        /// across the panel near the centre. Overflow and null exceptions are logged through
        /// m_formInterface instead of reaching Paint.
        /// </summary>
        private void drawRepere(PaintEventArgs e)
        {
            try
            {
                Pen p = new Pen(Brushes.LightGray);
                p.DashStyle = DashStyle.Solid;
                p.Width = LINE_WIDTH_REPERE;

                if ((m_bShowAxis[X]) && (m_bShowAxis[Y]))
                {
                    e.Graphics.DrawLine(p, m_MIN[X], m_CENTERPoint.Y, m_MAX[X], m_CENTERPoint.Y);
                    e.Graphics.DrawLine(p, m_CENTERPoint.X, m_MIN[Y], m_CENTERPoint.X, m_MAX[Y]);
                }
                else if (!(m_bShowAxis[X]))
                {
                    e.Graphics.DrawLine(p, m_MIN[Y], m_CENTERPoint.Y - SCALE_LENGTH, m_MAX[Y], m_CENTERPoint.Y + SCALE_LENGTH);
                }
                else if (m_bShowAxis[X])
                {
                    e.Graphics.DrawLine(p, m_CENTERPoint.X - SCALE_LENGTH, m_MIN[X], m_CENTERPoint.X + SCALE_LENGTH, m_MAX[X]);
                }
                p.Dispose();
            }
            catch (System.OverflowException)
            {
                m_formInterface.ConexLog.Error(m_formInterface.LogSource, "Over flow exception occured when drawing repere.");
            }
            catch (System.NullReferenceException)
            {
                m_formInterface.ConexLog.Error(m_formInterface.LogSource, "Null Reference exception occured when drawing repere.");
            }

        }

        /// <summary>
        /// Fills m_positionRect, the stage marker, in black. An overflow is logged and the marker
        /// skipped for this paint.
        /// </summary>
        private void drawCurrentPosition(PaintEventArgs e)
        {
            try
            {
                SolidBrush brush = new SolidBrush(Color.Black);
                e.Graphics.FillEllipse(brush, m_positionRect);
                brush.Dispose();
            }
            catch (System.OverflowException)
            {
                m_formInterface.ConexLog.Error(m_formInterface.LogSource, "Over flow exception occured when drawing current position.");
            }
        }

        /// <summary>
        /// Draws dotted guides only when both axes are shown. Two lines of slope ±COEF_Av pass
        /// through the offsets above and below the centre, and two of inverse slope ±COEF_Au
        /// through those left and right. On 270 px the first runs from (0, 102) to (270, 169). They
        /// are pixel guides for the dead zones that UpdateJogValueFromMouseLocation applies in
        /// percent.
        /// </summary>
        private void drawJoystickZones(PaintEventArgs e)
        {
            Pen p = new Pen(Brushes.LightGray);
            p.DashStyle = DashStyle.Dot;

            Int32 Xpos = m_CENTERPoint.X + m_Coef_B[X];
            Int32 Xneg = m_CENTERPoint.X - m_Coef_B[X];
            Int32 Yneg = m_CENTERPoint.Y - m_Coef_B[Y];
            Int32 Ypos = m_CENTERPoint.Y + m_Coef_B[Y];

            if ((m_bShowAxis[X]) && (m_bShowAxis[Y]))
            {
                e.Graphics.DrawLine(p, m_MIN[X], (Int32)(COEF_Av * m_MIN[X]) + Yneg, m_MAX[X], (Int32)(COEF_Av * m_MAX[X]) + Yneg);
                e.Graphics.DrawLine(p, m_MIN[X], (Int32)(-COEF_Av * m_MIN[X]) + Ypos, m_MAX[X], (Int32)(-COEF_Av * m_MAX[X]) + Ypos);
                e.Graphics.DrawLine(p, (Int32)(m_MIN[Y] / COEF_Au) + Xneg, m_MIN[Y], (Int32)(m_MAX[Y] / COEF_Au) + Xneg, m_MAX[Y]);
                e.Graphics.DrawLine(p, (Int32)(m_MIN[Y] / -COEF_Au) + Xpos, m_MIN[Y], (Int32)(m_MAX[Y] / -COEF_Au) + Xpos, m_MAX[Y]);
            }
            p.Dispose();
        }

        /// <summary>
        /// Draws the stick from the centre to m_mousePositionCurrent, 3 px wide, with a 12×12 knob
        /// centred on its tip; outside jog mode only the knob at the centre shows.
        /// </summary>
        private void drawJoystick(PaintEventArgs e)
        {
            Pen p = new Pen(Brushes.Black);
            p.Width = 3;
            p.DashStyle = DashStyle.Solid;

            SolidBrush cursorBrush = new SolidBrush(Color.Black);
            e.Graphics.DrawLine(p, m_CENTERPoint.X, m_CENTERPoint.Y, m_mousePositionCurrent.X, m_mousePositionCurrent.Y);
            m_joystickRect.X = m_mousePositionCurrent.X - 6;
            m_joystickRect.Y = m_mousePositionCurrent.Y - 6;
            m_joystickRect.Height = 12;
            m_joystickRect.Width = 12;
            e.Graphics.FillEllipse(cursorBrush, m_joystickRect);
            cursorBrush.Dispose();
            p.Dispose();
        }

        /// <summary>
        /// Called on resize. It rebuilds the geometry like initializePanelPositionJoystick but
        /// keeps jog values, zoom level and the stage position. It recentres the stick and the 5×5
        /// marker, and resets each axis window to the full stage travel.
        /// </summary>
        private void resizePanelMouseMove()
        {
            // define margins
            m_MIN[Y] = 0;
            m_MIN[X] = 0;
            m_MAX[Y] = panelPositionJoystick.Size.Height;
            m_MAX[X] = panelPositionJoystick.Size.Width;
            m_LENGTH[Y] = m_MAX[Y] - m_MIN[Y];
            m_LENGTH[X] = m_MAX[X] - m_MIN[X];
            m_RATIO[Y] = 1;
            m_RATIO[X] = 1;
            m_GRID_STEP[Y] = m_LENGTH[Y] / NB_DIV;
            m_GRID_STEP[X] = m_LENGTH[X] / NB_DIV;

            // define center
            m_CENTERPoint.X = m_MIN[X] + (Int32)(m_LENGTH[X] / 2.0);
            m_CENTERPoint.Y = m_MIN[Y] + (Int32)(m_LENGTH[Y] / 2.0);
            m_mousePositionCurrent.X = m_CENTERPoint.X;
            m_mousePositionCurrent.Y = m_CENTERPoint.Y;

            // hyperbolic limits
            m_Coef_B[Y] = (Int32)(COEF_Av * m_CENTERPoint.X);
            m_Coef_B[X] = (Int32)(m_CENTERPoint.Y / COEF_Au);

            // current position
            m_cursorCurrentPosition[X] = m_CENTERPoint.X;
            m_cursorCurrentPosition[Y] = m_CENTERPoint.Y;
            m_positionRect.X = (Int32)(m_cursorCurrentPosition[X] - (m_positionRect.Width / 2.0));
            m_positionRect.Y = (Int32)(m_cursorCurrentPosition[Y] - (m_positionRect.Height / 2.0));

            // adapt size
            m_positionRect.Height = (Int32)(CURSOR_HEIGHT * m_RATIO[Y]);
            m_positionRect.Width = (Int32)(CURSOR_WIDTH * m_RATIO[X]);

            // next position
            m_nextPositionRect = m_positionRect;

            // Resets each axis window to the full stage travel and recomputes its centre, width
            // and scale.
            for (Int32 i = 0; i < MAX_AXES; i++)
            {
                m_currentMinPosition[i] = m_stageMinPosition[i];
                m_currentMaxPosition[i] = m_stageMaxPosition[i];

                UpdateAmplitude(ref m_currentMinPosition[i], ref m_currentMaxPosition[i], ref m_currentCenterPosition[i], ref m_currentAmplitude[i], ref m_currentScale[i]);
            }
        }

        /// <summary>
        /// convert stage axis to View axis
        /// </summary>
        /// <param name="axis"></param>
        /// <param name="ControllerPosition"></param>
        /// <param name="bCenterPosition"></param>
        /// <param name="bRectangleCoord"></param>
        /// <returns></returns>
        private Int32 ControllerPositionToCursorPosition(Int32 axis, Double ControllerPosition, Boolean bCenterPosition, Boolean bRectangleCoord)
        {
            Int32 position = 0;

            // A position outside the stage travel returns 0, the panel's top or left edge.
            if ((ControllerPosition >= m_stageMinPosition[axis]) && (ControllerPosition <= m_stageMaxPosition[axis]))
            {

                // check if the value is in current limits
                if ((bCenterPosition) && ((ControllerPosition <= m_currentMinPosition[axis]) || (ControllerPosition >= m_currentMaxPosition[axis])))
                {
                    // new current min
                    Double midAmplitude = m_currentAmplitude[axis] / 2.0;
                    // When centring is asked and the position is on or past a window edge, the
                    // window keeps its width, is recentred on the position, then is slid back
                    // inside the stage. Example: stage 0..100, window 40..60, position 95 gives
                    // 85..105, shifted to 80..100.
                    m_currentMinPosition[axis] = ControllerPosition - midAmplitude;
                    m_currentMaxPosition[axis] = ControllerPosition + midAmplitude;
                    if (m_currentMinPosition[axis] < m_stageMinPosition[axis])
                    {
                        m_currentMaxPosition[axis] += m_stageMinPosition[axis] - m_currentMinPosition[axis];
                        m_currentMinPosition[axis] = m_stageMinPosition[axis];
                    }
                    if (m_currentMaxPosition[axis] > m_stageMaxPosition[axis])
                    {
                        m_currentMinPosition[axis] -= m_currentMaxPosition[axis] - m_stageMaxPosition[axis];
                        m_currentMaxPosition[axis] = m_stageMaxPosition[axis];
                    }
                    UpdateAmplitude(ref m_currentMinPosition[axis], ref m_currentMaxPosition[axis], ref m_currentCenterPosition[axis], ref m_currentAmplitude[axis], ref m_currentScale[axis]);
                }
                switch (axis)
                {
                    case X:
                        // Linear map from the window to pixels, measured from the window minimum:
                        // window 80..100, 270 px, position 95 gives 15 × 270 / 20 = 202. With
                        // bRectangleCoord, half the marker size is subtracted to give the
                        // rectangle's top-left corner.
                        position = (Int32)(m_MIN[axis] + Math.Abs(ControllerPosition - m_currentMinPosition[axis]) * (m_MAX[axis] - m_MIN[axis]) / (m_currentMaxPosition[axis] - m_currentMinPosition[axis]));
                        if (bRectangleCoord) position -= (Int32)(m_positionRect.Width / 2.0);
                        break;
                    case Y:
                        // Y is measured from the window maximum so that larger positions sit
                        // higher. The same example gives 5 × 270 / 20 = 67.
                        position = (Int32)(m_MIN[axis] + Math.Abs(m_currentMaxPosition[axis] - ControllerPosition) * (m_MAX[axis] - m_MIN[axis]) / (m_currentMaxPosition[axis] - m_currentMinPosition[axis]));
                        if (bRectangleCoord) position -= (Int32)(m_positionRect.Height / 2.0);
                        break;
                }
            }
            return position;
        }

        /// <summary>
        /// Cursor position to controller position
        /// </summary>
        /// <param name="axis"></param>
        /// <param name="CursorPosition"></param>
        /// <returns></returns>
        private Double CursorPositionToControllerPosition(Int32 axis, Double CursorPosition)
        {
            // Inverse of ControllerPositionToCursorPosition, clamped to the window: pixel 135 of
            // 270 in window 80..100 gives 90 on either axis. X needs the pixel strictly inside the
            // panel, Y accepts the edges, and a Y pixel above the top gives the window maximum.
            Double dControllerPosition = 0;

            switch (axis)
            {
                case X:
                    // x axis, View has the same direction as the controller
                    if ((CursorPosition > m_MIN[X]) && (CursorPosition < m_MAX[X]))
                        dControllerPosition = m_currentMinPosition[X] + ((CursorPosition - m_MIN[X]) * (m_currentMaxPosition[X] - m_currentMinPosition[X]) / (m_MAX[X] - m_MIN[X]));
                    else
                    {
                        if (CursorPosition <= m_MIN[X])
                            dControllerPosition = m_currentMinPosition[X];
                        else
                            dControllerPosition = m_currentMaxPosition[X];
                    }
                    break;

                case Y:
                    // y axis, View has inverse direction compared to the controller
                    if ((CursorPosition >= m_MIN[Y]) && (CursorPosition <= m_MAX[Y]))
                        dControllerPosition = m_currentMinPosition[Y] + ((m_MAX[Y] - CursorPosition) * (m_currentMaxPosition[Y] - m_currentMinPosition[Y]) / (m_MAX[Y] - m_MIN[Y]));
                    else
                    {
                        if (CursorPosition <= m_MIN[Y])
                            dControllerPosition = m_currentMaxPosition[Y];
                        else
                            dControllerPosition = m_currentMinPosition[Y];
                    }
                    break;
            }
            return dControllerPosition;
        }

        /// <summary>
        /// convert % value to view axis
        /// </summary>
        /// <param name="axis"></param>
        /// <param name="dPercentageValue"></param>
        /// <param name="bCenterPosition"></param>
        /// <param name="bRectangleCoord"></param>
        /// <returns></returns>
        private Int32 PercentageToCursorPosition(Int32 axis, Double dPercentageValue, Boolean bCenterPosition, Boolean bRectangleCoord)
        {
            Int32 position = 0;
            Double tmp = 0;
            // Only -100 to 100 is accepted; any other value returns 0.
            if ((dPercentageValue >= -100) && (dPercentageValue <= 100))
            {
                tmp = dPercentageValue / 100;
                // The cube root undoes the cube that CursorPositionToPercentage applies.
                tmp = Math.Pow(tmp, 1.0 / 3.0);
                switch (axis)
                {
                    case X:
                        position = (Int32)(((m_MAX[axis] - m_MIN[axis]) / 2.0) * tmp) - m_MAX[axis];
                        break;
                    case Y:
                        position = (Int32)(((m_MAX[axis] - m_MIN[axis]) / 2.0) * tmp) + m_MIN[axis];
                        break;
                }
            }
            return position;
        }

        /// <summary>
        /// convert View axis to % value
        /// </summary>
        /// <param name="axis"></param>
        /// <param name="CursorMousePosition"></param>
        /// <returns></returns>
        private Double CursorPositionToPercentage(Int32 axis, Double CursorMousePosition)
        {
            Double Percentage = 0.0;

            switch (axis)
            {
                // x axis
                case X:
                    // X maps the left edge to -1, the centre to 0 and the right edge to +1; pixel
                    // 202 of 270 gives 202 × 2 / 270 − 1 ≈ 0.496. Pixels outside the panel clamp
                    // to ±1.
                    if ((CursorMousePosition >= m_MIN[X]) && (CursorMousePosition <= m_MAX[X]))
                    {
                        Percentage = CursorMousePosition * (2 / ((Double)m_MAX[X] - (Double)m_MIN[X])) - 1;
                    }
                    else
                    {
                        if (CursorMousePosition < m_MIN[X])
                        {
                            Percentage = -1;
                        }
                        else if (CursorMousePosition > m_MAX[X])
                        {
                            Percentage = 1;
                        }
                    }
                    break;
                // y axis with inverted direction
                case Y:
                    // Y is inverted, with the top at +1 and the bottom at −1; pixel 67 of 270
                    // gives 67 × 2 / −270 + 1 ≈ 0.504.
                    if ((CursorMousePosition >= m_MIN[Y]) && (CursorMousePosition <= m_MAX[Y]))
                    {
                        Percentage = CursorMousePosition * (2 / ((Double)m_MIN[Y] - (Double)m_MAX[Y])) + 1;
                    }
                    else
                    {
                        if (CursorMousePosition < m_MIN[Y])
                        {
                            Percentage = 1;
                        }
                        else if (CursorMousePosition > m_MAX[Y])
                        {
                            Percentage = -1;
                        }
                    }
                    break;
            }

            // slider effective
            Percentage = Math.Pow(Percentage, 3) * 100;

            // The deflection has just been cubed and scaled to percent: 0.496 becomes about 12.2%,
            // half deflection 12.5%, full deflection 100%. Small moves near the centre therefore
            // give fine speeds. An inverted axis then flips the sign.
            if (m_negativeAxis[axis])
            {
                Percentage = Percentage * -1;
            }

            return Percentage;
        }

        private void UpdatePanelLimits()
        {
            // Recomputes the window and the marker for the current zoom. The marker becomes
            // CURSOR_WIDTH × m_zoomPosition pixels wide. Each shown axis gets a window of stage
            // width × m_precisionPurcent centred on the stage centre: 0..100 at 0.25 gives a
            // margin of 37.5 and window 37.5..62.5.
            Int32[] Position = new Int32[MAX_AXES];
            Position[X] = m_positionRect.X;
            Position[Y] = m_positionRect.Y;

            m_positionRect.Height = CURSOR_HEIGHT * m_zoomPosition;
            m_positionRect.Width = CURSOR_WIDTH * m_zoomPosition;

            for (Int32 axis = 0; axis < MAX_AXES; axis++)
            {
                // check if the JS axis are defined
                if (m_bShowAxis[axis])
                {
                    // if the zoom is larger than the limits
                    // the zoom is done from the low limit
                    Double amplitudeDiff = (m_stageAmplitude[axis] - ((m_stageMaxPosition[axis] - m_stageMinPosition[axis]) * m_precisionPurcent)) / 2.0;
                    Double newMinPosition = m_stageMinPosition[axis] + amplitudeDiff;
                    Double newMaxPosition = m_stageMaxPosition[axis] - amplitudeDiff;

                    // This test fails only when the fraction exceeds 1; the window and the marker
                    // coordinate then keep their previous values.
                    if ((newMinPosition >= m_stageMinPosition[axis]) && (newMaxPosition <= m_stageMaxPosition[axis]))
                    {
                        // update position limits
                        m_currentMinPosition[axis] = newMinPosition;
                        m_currentMaxPosition[axis] = newMaxPosition;
                        // The window is set before the next two conversions. The first may slide
                        // it to the stage position: position 90 in 37.5..62.5 gives 77.5..102.5,
                        // slid to 75..100. The second then computes the marker's top-left in that
                        // final window.
                        UpdateAmplitude(ref m_currentMinPosition[axis], ref m_currentMaxPosition[axis], ref m_currentCenterPosition[axis], ref m_currentAmplitude[axis], ref m_currentScale[axis]);

                        // update the cursor position
                        m_cursorCurrentPosition[axis] = ControllerPositionToCursorPosition(axis, m_currentPosition[axis], true, false);

                        // transform cursor position to rectangle coordinates
                        Position[axis] = ControllerPositionToCursorPosition(axis, m_currentPosition[axis], false, true);
                    }

                    switch (axis)
                    {
                        case X:
                            // x axis is horizontal
                            m_positionRect.X = Position[axis];
                            break;

                        case Y:
                            // y axis is vertical
                            m_positionRect.Y = Position[axis];
                            break;
                    }

                }
            }
        }

        private void UpdateAmplitude(ref Double minPosition, ref Double maxPosition, ref Double centerPosition, ref Double distanceTotal, ref Double distanceSegment)
        {
            // The width is taken as an absolute value, so swapped limits still give a positive
            // one. Window 75..100 gives width 25, centre 87.5 and scale 2.5.
            distanceTotal = Math.Abs(maxPosition - minPosition);
            centerPosition = minPosition + distanceTotal / 2.0;
            distanceSegment = distanceTotal / NB_DIV;
        }

        private void selectCursor()
        {
            if ((m_currentJogValue[X] == 0) && (m_currentJogValue[Y] == 0))
                panelPositionJoystick.Cursor = Cursors.Hand;
            else if ((m_currentJogValue[X] < 0) && (m_currentJogValue[Y] < 0))
                panelPositionJoystick.Cursor = Cursors.PanSW;
            else if ((m_currentJogValue[X] < 0) && (m_currentJogValue[Y] > 0))
                panelPositionJoystick.Cursor = Cursors.PanNW;
            else if ((m_currentJogValue[X] > 0) && (m_currentJogValue[Y] < 0))
                panelPositionJoystick.Cursor = Cursors.PanSE;
            else if ((m_currentJogValue[X] > 0) && (m_currentJogValue[Y] > 0))
                panelPositionJoystick.Cursor = Cursors.PanNE;
            else if ((m_currentJogValue[X] > 0) && (m_currentJogValue[Y] == 0))
                panelPositionJoystick.Cursor = Cursors.PanEast;
            else if ((m_currentJogValue[X] < 0) && (m_currentJogValue[Y] == 0))
                panelPositionJoystick.Cursor = Cursors.PanWest;
            else if ((m_currentJogValue[X] == 0) && (m_currentJogValue[Y] > 0))
                panelPositionJoystick.Cursor = Cursors.PanNorth;
            else if ((m_currentJogValue[X] == 0) && (m_currentJogValue[Y] < 0))
                panelPositionJoystick.Cursor = Cursors.PanSouth;
        }

        private void ModifyMoveLimits(Int32 nb)
        {
            // nb ≥ 0 zooms in by halving the window fraction and raising the zoom level; nb ≤ 0
            // zooms out; nb 0 takes the first branch. From 1, seventeen halvings reach 1/131072 ≈
            // 7.6e-6, below PRECISION_MIN, which stops further steps with the level at 18.
            // Doubling back from a power of two returns exactly to 1, and the level never drops
            // below 1.
            if ((nb >= 0) && (m_precisionPurcent > PRECISION_MIN))
            {
                m_precisionPurcent = m_precisionPurcent / 2.0;
                m_zoomPosition = m_zoomPosition + 1;
            }
            else if ((nb <= 0) && (m_precisionPurcent < PRECISION_MAX))
            {
                m_precisionPurcent = m_precisionPurcent * 2.0;
                if (m_zoomPosition > PRECISION_MAX)
                    m_zoomPosition = m_zoomPosition - 1;
            }
            RefreshPanel();
        }

        /// <summary>
        /// Zoom in
        /// </summary>
        /// <param name="nb"></param>
        private void Zoom(Int32 nb)
        {
            // Only requests of at most ZOOM_LEVEL_MAX levels are applied. A positive nb divides
            // the fraction by 2^nb, so 3 takes 1 to 0.125. m_zoomPosition takes nb itself, which
            // sets the marker size on the following UpdatePanelLimits.
            if (Math.Abs(nb) <= ZOOM_LEVEL_MAX)
            {
                if ((nb > 0) && (m_precisionPurcent > PRECISION_MIN))
                {
                    m_precisionPurcent = m_precisionPurcent / Math.Pow(2.0, nb);
                }
                else if ((nb < 0) && (m_precisionPurcent < PRECISION_MAX))
                {
                    m_precisionPurcent = m_precisionPurcent * Math.Pow(2.0, nb);
                }

                m_zoomPosition = nb;

                RefreshPanel();
            }
        }

        /// <summary>
        /// Recomputes the window and marker, recentres the mouse and redraws. m_isRefreshing is
        /// held for the whole call so that RefreshPanelPositionJoystick, whether from a device
        /// event or posted by the jog thread, does nothing meanwhile.
        /// </summary>
        private void RefreshPanel()
        {
            m_isRefreshing = true;

            UpdatePanelLimits();

            // The real pointer is moved to the panel centre on every refresh, including zoom steps
            // and limit changes.
            SetMouseCursorToCenter();

            // The bar shows how far the view is zoomed: fraction 0.25 gives 75 and the tooltip
            // "75.00%". At 1/131072 the value is 99.99924, so the bar shows 99 and the tooltip
            // "100.00%".
            Double value = 100 - m_precisionPurcent * 100;
            progressBarSensibility.Value = (Int32)value;
            toolTipSensibility.SetToolTip(progressBarSensibility, value.ToString("F2") + "%");

            panelPositionJoystick.Invalidate();

            // Syncing the pending rectangle keeps a later RefreshPanelPositionJoystick from
            // putting the marker back where it was before this refresh.
            m_nextPositionRect = m_positionRect;

            m_isRefreshing = false;
        }

        private void SetMouseCursorToCenter()
        {
            // The centre is converted from panel client to screen coordinates, which
            // Cursor.Position expects.
            m_lastPoint = new Point(m_CENTERPoint.X, m_CENTERPoint.Y);
            Cursor.Position = panelPositionJoystick.PointToScreen(m_lastPoint);
        }

        /// <summary>
        /// checks whether the mouse position is inside the panel limits
        /// </summary>
        /// <returns></returns>
        private Boolean checkMousePosition(MouseEventArgs e)
        {
            Boolean bMove = false;

            // Bounds are inclusive, so x = 270 on a 270-pixel panel still counts as inside.
            if ((e.X >= m_MIN[X]) && (e.X <= m_MAX[X]) && (e.Y >= m_MIN[Y]) && (e.Y <= m_MAX[Y])) bMove = true;

            return bMove;
        }

        private void SelectAxis(Int32 axis)
        {
        }

        #region Joystick thread method

        /// <summary>
        /// start joystick thread
        /// </summary>
        public void StartJoystickMode()
        {
            // The flag is raised here, before the thread starts, so a stop handled before the
            // thread runs still ends it.
            m_isJoystickPositionMode = true;

            // A new thread is made on each call. Storing it here makes any earlier jog thread fail
            // its identity check and end. As a background thread, it does not keep the process
            // alive.
            m_threadJoystickPosition = new Thread(Joystick);
            m_threadJoystickPosition.Priority = ThreadPriority.AboveNormal;
            m_threadJoystickPosition.IsBackground = true;
            m_threadJoystickPosition.Start();
        }

        /// <summary>
        /// stop joystick thread and moving
        /// </summary>
        public void StopJoystickMode()
        {
            // stop the move of every shown axis
            for (Int32 axis = X; axis < MAX_AXES; axis++)
                if (m_bShowAxis[axis]) m_Device[axis].StopMotion();

            // This method clears neither m_isJoystickPositionMode nor the thread; MoveModeStop and
            // OnHandleDestroyed clear the flag before calling it. Zeroing the jog values leaves
            // the next jog at rest until the mouse moves.
            for (Int32 axis = X; axis < MAX_AXES; axis++)
                m_currentJogValue[axis] = 0;

            labelMessage.Text = String.Empty;

            // Moves the marker to the position last reported, since while jogging
            // Device_PositionChanged only stores it.
            RefreshPanelPositionJoystick();
        }

        /// <summary>
        /// Body of the jog thread. Each pass sends the current jog value to every shown axis, reads
        /// back its error, has the UI thread show the pair and redraw the marker, then sleeps m_joystickTempo ms
        /// (100 by default). The loop ends when m_isJoystickPositionMode is cleared, which
        /// MoveModeStop does, or when a newer jog thread has replaced this one.
        /// </summary>
        private void Joystick(object obj)
        {
            String Err = String.Empty;

            while (m_isJoystickPositionMode && (m_threadJoystickPosition == Thread.CurrentThread))
            {
                // The flag is also checked per axis, so a stop arriving mid-pass skips the
                // remaining axes.
                for (Int32 i = 0; (i < MAX_AXES) && m_isJoystickPositionMode; i++)
                {
                    if (m_bShowAxis[i])
                    {
                        // Reads m_currentJogValue, which the UI thread writes in
                        // UpdateJogValueFromMouseLocation, so each pass sends the latest
                        // deflection.
                        m_Device[i].MoveJogging(m_currentJogValue[i]);

                        Err = m_Device[i].ExecuteGetErrorCommand();
                    }
                }

                // The label and the marker belong to the UI thread, so they are updated there.
                BeginInvoke(new MethodInvoker(delegate
                {
                    // The flag is tested again on the UI thread, so a stop request handled
                    // meanwhile is followed by no more pair or redraw.
                    if (m_isJoystickPositionMode)
                    {
                        labelMessage.Text = "(" + m_currentJogValue[X].ToString(m_strPrecisionFormat) + ", " + m_currentJogValue[Y].ToString(m_strPrecisionFormat) + ")";
                        RefreshPanelPositionJoystick();
                    }
                }));

                // BeginInvoke posts without waiting, so this loop never blocks on the UI thread,
                // which may be waiting in Join. Skipping the sleep once the flag is cleared lets
                // the loop exit at once.
                if (m_isJoystickPositionMode) Thread.Sleep(m_joystickTempo);
            }

        }

        #endregion

        /// <summary>
        /// refresh the joystick panel
        /// </summary>
        private void RefreshPanelPositionJoystick()
        {
            // Returns at once while RefreshPanel is running, so a marker update cannot interleave
            // with a full rebuild.
            if (m_isRefreshing) return;

            m_isRefreshing = true;

            m_positionRectPrevious = m_positionRect;
            m_positionRect = m_nextPositionRect;

            // Only the union is repainted: a marker moving from (100, 100, 5, 5) to (110, 100, 5,
            // 5) invalidates (100, 100, 15, 5). That erases the old marker and draws the new one
            // without repainting the whole panel.
            panelPositionJoystick.Invalidate(Rectangle.Union(m_positionRectPrevious, m_positionRect));

            m_isRefreshing = false;
        }

        #region joystick mouse move event handling

        private void MoveModeStart(object sender, MouseEventArgs e)
        {
            // RefreshPanel runs first: it rebuilds the window around the stage position and puts
            // the pointer on the centre, so the first deflection is measured from rest. The jog
            // values stay as last left, zero after a stop or after initialization, until the mouse
            // moves.
            RefreshPanel();

            // mouse focus on the panel
            panelPositionJoystick.Focus();

            // mouse icon
            panelPositionJoystick.Cursor = Cursors.Hand;

            // clip cursor to the client area
            // resets location
            Cursor.Clip = panelPositionJoystick.RectangleToScreen(panelPositionJoystick.ClientRectangle);

            // disable start mode
            AddRemoveEnterExitPositionJoystick(m_mouseConfiguration, true);

            // enable mouse position
            m_mousePositionCurrent.X = m_CENTERPoint.X;
            // The stick is drawn at rest until the first mouse move.
            m_mousePositionCurrent.Y = m_CENTERPoint.Y;

            // joystick thread
            StartJoystickMode();
        }

        private void MoveModeStop(object sender, MouseEventArgs e)
        {
            // controller position have to be update before
            m_isJoystickPositionMode = false;
            // The flag has already been cleared, so the jog thread ends after its current pass and
            // its posted callbacks do nothing. The stick is redrawn at rest.
            m_mousePositionCurrent.X = m_CENTERPoint.X;
            m_mousePositionCurrent.Y = m_CENTERPoint.Y;
            panelPositionJoystick.Invalidate();

            // Stops motion on every shown axis and shows the final marker position.
            StopJoystickMode();

            // mouse icon
            panelPositionJoystick.Cursor = Cursors.Default;

            // free cursor movement
            Cursor.Clip = Rectangle.Empty;

            // enable start mode
            AddRemoveEnterExitPositionJoystick(m_mouseConfiguration, false);

            // The release point is only stored in m_cursor. It is not turned into a jog value,
            // because jog mode has ended.
            m_mousePositionEnd.X = e.X;
            m_mousePositionEnd.Y = e.Y;
            m_cursor[X] = m_mousePositionEnd.X;
            m_cursor[Y] = m_mousePositionEnd.Y;

            labelMessage.Text = String.Empty;
        }

    #endregion

        private void JoystickMove(MouseEventArgs e)
        {
            // Jog values are recomputed here on the UI thread and picked up by the jog thread on
            // its next pass, up to m_joystickTempo ms later. The whole panel is invalidated
            // because the stick spans from the centre to the mouse.
            if (m_isJoystickPositionMode)
            {
                m_mousePositionCurrent.X = e.X;
                m_mousePositionCurrent.Y = e.Y;
                m_cursor[X] = m_mousePositionCurrent.X;
                m_cursor[Y] = m_mousePositionCurrent.Y;

                // convert cursor position to % value
                UpdateJogValueFromMouseLocation();

                panelPositionJoystick.Invalidate();
            }
        }

        private void UpdateJogValueFromMouseLocation()
        {
            // convert cursor position to % value
            Double[] dJogValue = new Double[MAX_AXES];

            for (Int32 i = 0; i < MAX_AXES; i++)
            {
                dJogValue[i] = CursorPositionToPercentage(i, m_cursor[i]);

                // Clamps each value to the jog range of ±100 percent.
                if (dJogValue[i] < -100)
                {
                    dJogValue[i] = -100;
                }
                else if (dJogValue[i] > 100)
                {
                    dJogValue[i] = 100;
                }
            }

            // check if 2 axis
            if ((m_bShowAxis[Y]) && (m_bShowAxis[X]))
            {
                // Dead zones: Y becomes zero when its magnitude is under a quarter of X's. X is
                // then tested against the already-adjusted Y, so at most one axis is zeroed.
                // Example: (40, 8) becomes (40, 0), (−5, 30) becomes (0, 30), and (20, 20) is
                // kept.
                if (dJogValue[X] < 0)
                {
                    if ((dJogValue[Y] > (COEF_Av * dJogValue[X])) && (dJogValue[Y] < (-COEF_Av * dJogValue[X])))
                    {
                        dJogValue[Y] = 0;
                    }
                }
                else
                {
                    if ((dJogValue[Y] < (COEF_Av * dJogValue[X])) && (dJogValue[Y] > (-COEF_Av * dJogValue[X])))
                    {
                        dJogValue[Y] = 0;
                    }
                }

                if (dJogValue[Y] > 0)
                {
                    if ((dJogValue[X] > dJogValue[Y] / -COEF_Au) && (dJogValue[X] < dJogValue[Y] / COEF_Au))
                    {
                        dJogValue[X] = 0;
                    }
                }
                else
                {
                    if ((dJogValue[X] < dJogValue[Y] / -COEF_Au) && (dJogValue[X] > dJogValue[Y] / COEF_Au))
                    {
                        dJogValue[X] = 0;
                    }
                }
            }
            else
            {
                // With one axis shown, the hidden axis's value is zeroed; with none, Y is zeroed
                // and the jog thread sends nothing for hidden axes anyway.
                if (!(m_bShowAxis[Y]))
                {
                    dJogValue[Y] = 0;
                }
                else if (!(m_bShowAxis[X]))
                {
                    dJogValue[X] = 0;
                }
            }

            // Values are published only after every adjustment, so the jog thread never reads one
            // that a dead zone is about to zero.
            for (Int32 i = 0; i < MAX_AXES; i++)
            {
                m_currentJogValue[i] = dJogValue[i];
            }
        }

        private void panelPositionJoystick_Resize(object sender, EventArgs e)
        {
            // Rebuilds the geometry for the new size, then repaints everything.
            resizePanelMouseMove();
            panelPositionJoystick.Invalidate();
        }

        /// <summary>
        /// drawRepere, drawJoystickZones, drawJoystick and drawCurrentPosition run in this order,
        /// so the stick is painted over the guides and the stage marker over the stick.
        /// </summary>
        private void panelPositionJoystick_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                drawRepere(e);
                drawJoystickZones(e);
                drawJoystick(e);
                drawCurrentPosition(e);
            }
            catch (NullReferenceException)
            {
                // no axis declared
            }
        }

        private void panelPositionJoystick_MouseEnter(object sender, EventArgs e)
        {
            // Gives the panel the focus as soon as the pointer enters it.
            panelPositionJoystick.Focus();
        }

        private void panelPositionJoystick_MouseMove(object sender, MouseEventArgs e)
        {
            // Mouse moves are ignored outside jog mode.
            if (m_isJoystickPositionMode) JoystickMove(e);
        }

        private void SelectXAxis(object sender, MouseEventArgs e)
        {
            SelectAxis(X);
        }

        private void SelectYAxis(object sender, MouseEventArgs e)
        {
            SelectAxis(Y);
        }

        private void IncreaseSensibility(object sender, MouseEventArgs e)
        {
            // Zooms in one step: the window fraction halves, from 1 to 0.5, and the bar shows 50.
            ModifyMoveLimits(1);
        }

        private void DecreaseSensibility(object sender, MouseEventArgs e)
        {
            // Zooms out one step, doubling the window fraction up to the whole stage.
            ModifyMoveLimits(-1);
        }

        private void OnMemorizeCurrentPosition(object sender, MouseEventArgs e)
        {
            // Raised only when someone has subscribed; otherwise nothing happens.
            if (MemorizeCurrentPosition != null) MemorizeCurrentPosition();
        }

        private void JoystickControl_Load(object sender, EventArgs e)
        {
            // The first RefreshPanel happens here. The flag is set afterwards, so only later
            // initializeInterface calls refresh by themselves.
            RefreshPanel();

            m_alreadyLoaded = true;
        }

        /// <summary>
        /// A jog still running is stopped, and its thread ended, before the handle it posts to
        /// goes.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            if (m_isJoystickPositionMode)
            {
                // Clearing the flag lets the thread leave its loop, and Join waits for it, about
                // one m_joystickTempo at most. Only then does StopJoystickMode stop the axes.
                m_isJoystickPositionMode = false;
                m_threadJoystickPosition.Join();
                StopJoystickMode();
            }
            base.OnHandleDestroyed(e);
        }

        #endregion methods

        public void SetParameters(Boolean isNegativeDirectionX, Boolean isNegativeDirectionY)
        {
            // Changes only the sign of jog commands, not the drawing of the marker, starting with
            // the next mouse move.
            m_negativeAxis[X] = isNegativeDirectionX;
            m_negativeAxis[Y] = isNegativeDirectionY;
        }
    }
}
