/*
 * Shows a two-axis position panel, with one tracking device per axis. It maps the stage positions
 * each device reports onto panel pixels, and maps mouse pixels back onto stage positions. Mouse
 * actions bound through MouseEventManager from a MouseConfiguration toggle a tracking mode. In
 * that mode, mouse moves set a target per axis, and a background thread every 100 ms either sends
 * an absolute move to that target or, while the cursor sits on a panel edge, steps the device
 * relatively and scrolls the view. A zoom level sets how much of the stage range is visible, and
 * UpdatePanelLimits and ControllerPositionToCursorPosition keep that visible window inside the
 * device limits and around the current position. The per-axis arrays are shared by the UI thread,
 * the device event handlers and the tracking thread, while dot rectangles reach the UI through
 * m_nextPositionRect and repaints are posted with BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;

using Pelrevan.XPS.AppletFormInterface;
using Pelrevan.XPS.AppletFormHandler;

namespace Pelrevan.XPS.AppletToolBox
{
	/// <summary>
	/// Summary description for TrackingControl.
	/// </summary>
	public class TrackingControl : System.Windows.Forms.UserControl
	{
		#region Constant
		/// <summary>
		/// Index into every per-axis array below; X is horizontal and Y vertical on the panel.
		/// </summary>
		public const int X = 0;
		public const int Y = 1;
		const int MAX_AXES = 2;

		/// <summary>
		/// Period of the tracking loop in milliseconds; it is also the number of equal steps a
		/// panel side is snapped to when pixels are converted to positions.
		/// </summary>
		const int TEMPO = 100; //en ms

		/// <summary>
		/// Stage range used until a device reports its end-of-run limits.
		/// </summary>
		const double DEFAULT_STAGE_MIN = -1;
		const double DEFAULT_STAGE_MAX = 1;

		const double DEFAULT_POS_HOME = 0;

		/// <summary>
		/// Level 1 shows the whole stage, and each level above it halves the range shown.
		/// </summary>
		const int DEFAULT_ZOOM_POSITION = 1;
		/// <summary>
		/// Default caps on the visible range; a maximum of 0 is replaced by the full device range
		/// in UpdateLimit.
		/// </summary>
		const double DEFAULT_AMPLITUDE_MAX = 20;
		const double DEFAULT_AMPLITUDE_MIN = 0.001;

		/// <summary>
		/// Base size in pixels of the position dot, scaled by m_RATIO when the panel is resized.
		/// </summary>
		const int CURSOR_HEIGHT = 5;
		const int CURSOR_WIDTH = 5;

		const float LINE_WIDTH_REPERE = 2;
		/// <summary>
		/// Half length in pixels of the short ticks drawn when only one axis is shown.
		/// </summary>
		const int SCALE_LENGTH = 5;
		/// <summary>
		/// Number of grid divisions; the visible range divided by it gives the segment that selects
		/// the edge step size.
		/// </summary>
		const int NB_DIV = 10;

		const string STR_FORMAT_DOUBLE = "F6";

		const double STEP_MAX = 1;
		const double STEP_MIN = 0.0001;
		/// <summary>
		/// Bounds on the visible fraction m_precisionPurcent that ModifyMoveLimits checks before
		/// zooming.
		/// </summary>
		const double PRECISION_MIN = 0.000001;
		const int PRECISION_MAX = 1;
		const int ZOOM_STEP	= 2;
		const int ZOOM_LEVEL_MAX = 20;

		const int WHEEL_DELTA = 120;
		#endregion

		#region Attributes
		IAppletBaseForm m_formInterface;

		/// <summary>
		/// One device per axis; a null entry leaves the axis out of the tracking loop and keeps it
		/// hidden.
		/// </summary>
		ITrackingDeviceInterface[] m_Device = new ITrackingDeviceInterface[MAX_AXES];

		/// <summary>
		/// Format received with the latest position event, used to print the target coordinates in
		/// labelMessage.
		/// </summary>
		string m_strPrecisionFormat = STR_FORMAT_DOUBLE;

		/// <summary>
		/// Read by the tracking thread on each cycle; clearing it ends the loop.
		/// </summary>
		bool m_isTrackingPositionMode = false;
		/// <summary>
		/// Set while RefreshPanel or RefreshPanelPositionTracking runs, so a posted refresh does
		/// not swap rectangles during a full refresh.
		/// </summary>
		bool m_isRefreshing = false;
		/// <summary>
		/// Set after the first Load refresh; before that, device and parameter changes skip
		/// RefreshPanel.
		/// </summary>
		bool m_isLoaded = false;
		/// <summary>
		/// Set when a position falls outside the visible window and the window is recentered, so
		/// the next tracking refresh repaints the whole panel.
		/// </summary>
		bool m_refreshCenter = false;

		int trackingTempo = TEMPO;
		/// <summary>
		/// Per-axis limits on the visible range in stage units; the maximum also trims the stage
		/// range in UpdateLimit.
		/// </summary>
		double[] m_maxAmplitude = new double[MAX_AXES];
		double[] m_minAmplitude = new double[MAX_AXES];
		/// <summary>
		/// Upper bound on the relative step used while the cursor sits on a panel edge.
		/// </summary>
		double m_maxIncrementalStep = 0.01;
		bool[] m_bShowAxis = new bool[MAX_AXES];
		/// <summary>
		/// When set, positions are mirrored inside the visible window so the axis runs the other
		/// way on screen.
		/// </summary>
		bool[] m_negativeAxis = new bool[MAX_AXES];

		/// <summary>
		/// Panel extents in pixels (MIN is 0, MAX is the panel width or height), followed by the
		/// pixel length, the dot scaling ratio and the grid spacing.
		/// </summary>
		int[] m_MIN = new int[MAX_AXES];
		int[] m_MAX = new int[MAX_AXES];
		double[] m_LENGTH = new double[MAX_AXES];
		double[] m_RATIO = new double[MAX_AXES];
		double[] m_GRID_STEP = new double[MAX_AXES];

		/// <summary>
		/// Fraction of the stage range shown, 1 for all of it; the Min entry is m_minAmplitude over
		/// the stage range, so zooming never shows less than the minimum amplitude.
		/// </summary>
		double[] m_precisionPurcent = new double[MAX_AXES];
		double[] m_precisionPurcentMin = new double[MAX_AXES];

		/// <summary>
		/// Pixel values: m_cursor is the last mouse pixel tested for edge stepping,
		/// m_cursorTargetPosition is the pixel mouse deltas are added to, and
		/// m_cursorCurrentPosition is the pixel of the last reported position.
		/// </summary>
		double[] m_cursor = new double[MAX_AXES];
		double[] m_cursorTargetPosition = new double[MAX_AXES];
		double[] m_cursorCurrentPosition = new double[MAX_AXES];

		/// <summary>
		/// Edge-stepping direction per axis (-1, 0 or 1) and the step size in stage units.
		/// </summary>
		int[] m_IncrementDirection = new int[MAX_AXES];
		double[] m_IncrementValue = new double[MAX_AXES];

		/// <summary>
		/// Target for the device, the last target actually sent with MoveAbsolute, and the position
		/// last reported by the device.
		/// </summary>
		double[] m_currentTargetPosition = new double[MAX_AXES];
		double[] m_previousTargetPosition = new double[MAX_AXES];
		double[] m_currentPosition = new double[MAX_AXES];

		/// <summary>
		/// Visible window in stage units; the scale is the amplitude over NB_DIV.
		/// </summary>
		double[] m_currentMinPosition = new double[MAX_AXES];
		double[] m_currentMaxPosition = new double[MAX_AXES];
		double[] m_currentCenterPosition = new double[MAX_AXES];
		double[] m_currentAmplitude = new double[MAX_AXES];
		double[] m_currentScale =new double[MAX_AXES];

		/// <summary>
		/// The Device entries hold the raw end-of-run limits; the others hold those limits trimmed
		/// to m_maxAmplitude around their middle.
		/// </summary>
		double[] m_stageMinPosition = new double[MAX_AXES];
		double[] m_stageMaxPosition = new double[MAX_AXES];
		double[] m_stageMinPositionDevice = new double[MAX_AXES];
		double[] m_stageMaxPositionDevice = new double[MAX_AXES];
		double[] m_stageCenterPosition = new double[MAX_AXES];
		double[] m_stageAmplitude = new double[MAX_AXES];

		Point m_lastPoint;
		Point m_centerPoint;
		Point m_mousePositionStart;
		Point m_mousePositionEnd;
		Point m_mousePositionCurrent;
		Point m_mousePositionPrevious;
		/// <summary>
		/// Written by position events and swapped into m_positionRect by
		/// RefreshPanelPositionTracking on the UI thread; m_positionRectSaved keeps a coordinate
		/// while its axis is hidden.
		/// </summary>
		Rectangle m_nextPositionRect;
		Rectangle m_positionRect;
		Rectangle m_positionRectPrevious;
		Rectangle m_positionRectSaved;

		/// <summary>
		/// Current zoom level, kept between 1 and ZOOM_LEVEL_MAX by the ZoomPosition setter.
		/// </summary>
		int m_zoomPosition;

		MouseConfiguration m_mouseConfiguration;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Panel panelPositionTracking;
		private System.Windows.Forms.Label labelAmplitudeX;
		private System.Windows.Forms.Label labelAmplitudeY;
		private System.Windows.Forms.ProgressBar progressBarSensibility;
		private System.Windows.Forms.Label labelSensibility;
		private System.Windows.Forms.Label labelMessage;
		private System.Windows.Forms.ToolTip toolTipSensibility;
		/// <summary>
		/// Dispatches panel mouse events to handlers keyed by button and event;
		/// LoadMouseConfiguration fills it.
		/// </summary>
		MouseEventManager mouseEventManager;
		#endregion

		#region Trig position memorization

		///<summary>
		/// Event raised when the current position must be memorized
		/// </summary>
		private VoidHandler memorizeCurrentPosition;
		///<summary>
		/// Event raised when the current position must be memorized
		/// </summary>
		public  event VoidHandler MemorizeCurrentPosition
		{
			add
			{
				VoidHandler oldHandler;
				VoidHandler currentHandler = this.memorizeCurrentPosition;

				// modification de la liste en ajout atomique
				do
				{
					oldHandler = currentHandler;
					VoidHandler newHandler = (VoidHandler) Delegate.Combine(oldHandler, value);
					// The swap succeeds only if the field still holds the delegate read before
					// combining; otherwise the loop retries with the newer value, so a concurrent
					// subscription is not lost.
					currentHandler = Interlocked.CompareExchange(ref this.memorizeCurrentPosition, newHandler, oldHandler);
				} while (currentHandler != oldHandler);
			}

			remove
			{
				VoidHandler oldHandler;
				VoidHandler currentHandler = this.memorizeCurrentPosition;

				// modification de la liste en retrait atomique
				do
				{
					oldHandler = currentHandler;
					VoidHandler newHandler = (VoidHandler) Delegate.Remove(oldHandler, value);
					// Same retry as in add, so a concurrent change is not overwritten.
					currentHandler = Interlocked.CompareExchange(ref this.memorizeCurrentPosition, newHandler, oldHandler);
				} while (currentHandler != oldHandler);
			}
		}
		#endregion
		#region public
		public TrackingControl()
		{
			// Must run first, since MouseEventManager and the panel setup need
			// panelPositionTracking.
			InitializeComponent();

			mouseEventManager = new MouseEventManager(panelPositionTracking);

			this.ContextMenuStrip = new ContextMenuStrip();
			initializePanelPositionTracking();
			// Hiding X needs Y shown and hiding Y needs X shown, so one axis always stays visible;
			// here the first call hides X and the second leaves Y shown.
			SelectAxis(0, false);
			SelectAxis(1, false);
		}

		/// <summary>
		/// Used only to log drawing errors in drawRepere and drawCurrentPosition.
		/// </summary>
		public IAppletBaseForm FormInterface
		{
			set{m_formInterface = value;}
		}

		// "ZoomPosition" property
		[System.ComponentModel.DefaultValue(DEFAULT_ZOOM_POSITION)]
		public int ZoomPosition{
			get{return m_zoomPosition;}
			set{
				m_zoomPosition = value;
				// Levels above ZOOM_LEVEL_MAX are clamped to it, and levels below 1 fall back to
				// the default level, since level 0 would show twice the stage.
				if (m_zoomPosition > ZOOM_LEVEL_MAX) m_zoomPosition = ZOOM_LEVEL_MAX;
				if (m_zoomPosition < 1) m_zoomPosition = DEFAULT_ZOOM_POSITION;

				// Level 1 gives 1, level 2 gives 0.5 and level 3 gives 0.25.
				double fZoomFactor = 1 / Math.Pow(2, m_zoomPosition - 1);

				// Each axis's fraction is floored at its minimum fraction, for example 0.001 / 20
				// = 0.00005, so a deep level never shows less than m_minAmplitude.
				if (fZoomFactor < m_precisionPurcentMin[X]) m_precisionPurcent[X] = m_precisionPurcentMin[X]; else m_precisionPurcent[X] = fZoomFactor;
				if (fZoomFactor < m_precisionPurcentMin[Y]) m_precisionPurcent[Y] = m_precisionPurcentMin[Y]; else m_precisionPurcent[Y] = fZoomFactor;

				// The bar shows how much of the stage is hidden: level 1 gives 0, level 2 gives 50
				// and level 3 gives 75.
				double fSensibility = 100 - fZoomFactor * 100;
				progressBarSensibility.Value = (int)fSensibility;

				toolTipSensibility.SetToolTip(progressBarSensibility, fSensibility.ToString("F2") + "%");
			}
		}

		/// <summary>
		/// Detaches handlers from the previous device first so it stops feeding this control. A new
		/// device gets its axis index so its events carry it; its limits are then read and the axis
		/// is shown, while a null device hides the axis. initializeAxis then resets that axis to
		/// position 0 with the whole stage visible.
		/// </summary>
		public void initializeInterface(int axis, ITrackingDeviceInterface dev)
		{
			if (m_Device[axis] != null)
			{
				m_Device[axis].PositionChanged -= new ChangedPositionHandler(Device_PositionChanged);
				m_Device[axis].LimitChanged -= new ChangedLimitHandler(Device_LimitChanged);
				m_Device[axis].ControllerStateChanged -= new ChangedStateHandler(Device_ControllerStateChanged);
			}

			m_Device[axis] = dev;

			if (m_Device[axis] != null)
			{
				m_Device[axis].Axis = axis;
				m_Device[axis].PositionChanged += new ChangedPositionHandler(Device_PositionChanged);
				m_Device[axis].LimitChanged += new ChangedLimitHandler(Device_LimitChanged);
				m_Device[axis].ControllerStateChanged += new ChangedStateHandler(Device_ControllerStateChanged);
			}

			if (m_Device[axis] != null)
			{
				UpdateLimit(axis, m_Device[axis].GetLeftEndOfRun(), m_Device[axis].GetRightEndOfRun());
				SelectAxis(axis, true);
			} else
				SelectAxis(axis, false);

			initializeAxis(axis);
			// Repainting waits until Load has run.
			if (m_isLoaded)
			{
				RefreshPanel();
			}
			
		}

		public void LoadMouseConfiguration(MouseConfiguration mouseConfiguration)
		{
			// All bindings are cleared before rebinding, and each action is bound only when both
			// its button and its event are specified.
			mouseEventManager.ClearMouseEvents();
			m_mouseConfiguration = mouseConfiguration;

			// Enter and exit bindings follow the current tracking state.
			AddRemoveEnterExitPositionTracking(m_mouseConfiguration, m_isTrackingPositionMode);

			if (mouseConfiguration.SelectXaxis.MouseButtonSpecified && mouseConfiguration.SelectXaxis.MouseEventSpecified)
				mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.SelectXaxis.MouseButton)][mouseConfiguration.SelectXaxis.MouseEvent] += new MouseEventHandler(SelectXAxis);
			if (mouseConfiguration.SelectYaxis.MouseButtonSpecified && mouseConfiguration.SelectYaxis.MouseEventSpecified)
				mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.SelectYaxis.MouseButton)][mouseConfiguration.SelectYaxis.MouseEvent] += new MouseEventHandler(SelectYAxis);

			if (mouseConfiguration.IncreaseSensibility.MouseButtonSpecified && mouseConfiguration.IncreaseSensibility.MouseEventSpecified)
				mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.IncreaseSensibility.MouseButton)][mouseConfiguration.IncreaseSensibility.MouseEvent] += new MouseEventHandler(IncreaseSensibility);
			if (mouseConfiguration.DecreaseSensibility.MouseButtonSpecified && mouseConfiguration.DecreaseSensibility.MouseEventSpecified)
				mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.DecreaseSensibility.MouseButton)][mouseConfiguration.DecreaseSensibility.MouseEvent] += new MouseEventHandler(DecreaseSensibility);

			if (mouseConfiguration.MemorizeCurrentPosition.MouseButtonSpecified && mouseConfiguration.MemorizeCurrentPosition.MouseEventSpecified)
				mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.MemorizeCurrentPosition.MouseButton)][mouseConfiguration.MemorizeCurrentPosition.MouseEvent] += new MouseEventHandler(OnMemorizeCurrentPosition);
		}

		public void SetParameters(int startedSensibility,
								  double minimumAmplitudeX, double minimumAmplitudeY,
								  double maximumAmplitudeX, double maximumAmplitudeY,
								  double incrementalStep,
								  bool isNegativeDirectionX, bool isNegativeDirectionY)
		{
			// The zoom level is applied before the new minimum amplitudes are stored, so it is
			// floored with the minimum fractions already computed.
			ZoomPosition = startedSensibility;

			m_negativeAxis[X] = isNegativeDirectionX;
			m_negativeAxis[Y] = isNegativeDirectionY;

			m_minAmplitude[X] = minimumAmplitudeX;
			m_minAmplitude[Y] = minimumAmplitudeY;

			m_maxAmplitude[X] = maximumAmplitudeX;
			m_maxAmplitude[Y] = maximumAmplitudeY;

			m_maxIncrementalStep = incrementalStep;


			// Reapplying the stored raw limits trims the stage range with the new maximum
			// amplitudes.
			UpdateLimit(X, m_stageMinPositionDevice[X], m_stageMaxPositionDevice[X]);
			UpdateLimit(Y, m_stageMinPositionDevice[Y], m_stageMaxPositionDevice[Y]);

			if (m_isLoaded)
				RefreshPanel();
		}

		/// <summary>
		/// Puts each present device in tracking mode, then starts a background thread running
		/// TrackPosition. A later start replaces m_threadTrackingPosition, which also ends the
		/// earlier thread at its next check.
		/// </summary>
		public void StartTrackPosition()
		{
			for (int axis = 0; axis < MAX_AXES; axis++)
				if (m_Device[axis] != null)
					m_Device[axis].ActivateTrackingMode();

			// The flag is raised before the thread starts, so a stop handled before the thread
			// runs still ends it.
			m_isTrackingPositionMode = true;
			m_threadTrackingPosition = new Thread(new ParameterizedThreadStart(TrackPosition));
			m_threadTrackingPosition.IsBackground = true;
			m_threadTrackingPosition.Start();
		}

		public void StopTrackPosition()
		{
			// The thread sees the cleared flag at its next loop check, so it may finish its
			// current cycle after the devices leave tracking mode.
			m_isTrackingPositionMode = false;

			for (int axis = 0; axis < MAX_AXES; axis++)
				if (m_Device[axis] != null)
					m_Device[axis].DesactivateTrackingMode();
		}
		#endregion

		#region private

		private void Device_ControllerStateChanged(int axis, string newError, int newState)
		{
			// Tracking stops when the axis's device reports itself disabled after a state change.
			if (m_isTrackingPositionMode)
				if (m_Device[axis].IsDisabled())
					StopTrackPosition();
		}

		private void Device_LimitChanged(int axis, double newLeftEndOfRun, double newRightEndOfRun)
		{
			UpdateLimit(axis, newLeftEndOfRun, newRightEndOfRun);
			RefreshPanel();
		}

		/// <summary>
		/// Stores the raw limits, then replaces a maximum amplitude of 0 on either axis with that
		/// axis's device range. A range wider than the maximum is trimmed equally on both sides:
		/// limits -50 and 50 with a maximum of 20 give delta 40 and a stage of -10 to 10, centered
		/// on 0.
		/// </summary>
		private void UpdateLimit(int axis, double newLeftEndOfRun, double newRightEndOfRun)
		{
			double delta = 0;
		
			m_stageMinPositionDevice[axis] = newLeftEndOfRun;
			m_stageMaxPositionDevice[axis] = newRightEndOfRun;

			if (m_maxAmplitude[X] == 0)
				m_maxAmplitude[X] = m_stageMaxPositionDevice[X] - m_stageMinPositionDevice[X];
			if (m_maxAmplitude[Y] == 0)
				m_maxAmplitude[Y] = m_stageMaxPositionDevice[Y] - m_stageMinPositionDevice[Y];

			if ((newRightEndOfRun - newLeftEndOfRun) > m_maxAmplitude[axis])
			{
				m_stageAmplitude[axis] = m_maxAmplitude[axis];
				delta = ((newRightEndOfRun - newLeftEndOfRun) - m_maxAmplitude[axis]) / 2;
			}
			else
				m_stageAmplitude[axis] = newRightEndOfRun - newLeftEndOfRun;
		
			m_stageMinPosition[axis] = newLeftEndOfRun + delta;
			m_stageMaxPosition[axis] = newRightEndOfRun - delta;
			m_stageCenterPosition[axis] = m_stageMinPosition[axis]+ m_stageAmplitude[axis] / 2;
		}		

		private void Device_PositionChanged(int axis, double newPosition, string strFormat)
		{
			// Stores the position and the device's format, then places this axis's dot in
			// m_nextPositionRect, using the current dot size.
			m_strPrecisionFormat = strFormat;
			m_currentPosition[axis] = newPosition;

			m_nextPositionRect.Height = m_positionRect.Height;
			m_nextPositionRect.Width = m_positionRect.Width;
			int pos;
		
			if (m_bShowAxis[axis])
			{
				// The first conversion may recenter the visible window on the new position, so it
				// must run before the second, which gives the dot's top-left coordinate in that
				// window.
				m_cursorCurrentPosition[axis] = ControllerPositionToCursorPosition(axis, newPosition, true, false);
				pos = ControllerPositionToCursorPosition(axis, newPosition, false, true);
			}
			else
			{
				// A hidden axis is placed as if at position 0.
				m_cursorCurrentPosition[axis] = ControllerPositionToCursorPosition(axis, 0, true, false);
				pos = ControllerPositionToCursorPosition(axis, 0, false, true);
			}

			switch (axis)
			{
				case X:
					m_nextPositionRect.X = pos;
					break;
				case Y:
					m_nextPositionRect.Y = pos;
					break;
			}

			// Outside tracking mode the dot is shown at once; in tracking mode the thread's posted
			// refresh shows it.
			if (!m_isTrackingPositionMode)
				RefreshPanelPositionTracking();
		}

		/// <summary>
		/// Draws NB_DIV - 1 dotted lines per shown axis at multiples of the grid spacing. When only
		/// one axis is shown, the panel is a narrow strip, so it draws short ticks SCALE_LENGTH
		/// pixels either side of the center line instead of full lines.
		/// </summary>
		private void drawGrid(PaintEventArgs e)
		{
			Pen penGrid = new Pen(Brushes.LightGray);
			penGrid.DashStyle = DashStyle.Dot;

			if (m_bShowAxis[X])
				if (!m_bShowAxis[Y])
				{
					for(int i = 1; i < NB_DIV; i++)
						e.Graphics.DrawLine(penGrid,
							(float)(m_GRID_STEP[X] * i),
							m_centerPoint.Y + SCALE_LENGTH,
							(float)(m_GRID_STEP[X] * i),
							m_centerPoint.Y - SCALE_LENGTH);	
				}
				else
				{
					for(int i = 1; i < NB_DIV; i++)
						e.Graphics.DrawLine(penGrid,
							(float)(m_GRID_STEP[X] * i),
							m_MIN[Y],
							(float)(m_GRID_STEP[X] * i),
							m_MAX[Y]);	
				}

			if (m_bShowAxis[Y])
				if(!m_bShowAxis[X])
				{
					for(int i = 1; i < NB_DIV; i++)
						e.Graphics.DrawLine(penGrid,
							m_centerPoint.X - SCALE_LENGTH,
							(float)(m_GRID_STEP[Y] * i),
							m_centerPoint.X + SCALE_LENGTH,
							(float)(m_GRID_STEP[Y] * i));

				}
				else
				{
					for(int i = 1; i < NB_DIV; i++)
					e.Graphics.DrawLine(penGrid,
						m_MIN[X],
						(float)(m_GRID_STEP[Y] * i),
						m_MAX[X],
						(float)(m_GRID_STEP[Y] * i));
				}

			penGrid.Dispose();
		}

		/// <summary>
		/// Draws the stage-center lines, each only when the stage center lies inside the visible
		/// window. For a hidden axis, it pins the dot and the cursor pixels to the panel center and
		/// draws a short tick. Overflow and null errors are logged through the form interface
		/// instead of reaching Paint.
		/// </summary>
		private void drawRepere(PaintEventArgs e)
		{
			try
			{
				Pen penRepere = new Pen(Brushes.LightGray);
				penRepere.DashStyle = DashStyle.Solid;
				penRepere.Width = LINE_WIDTH_REPERE;

				int posXrepere = ControllerPositionToCursorPosition(X, m_stageCenterPosition[X], false, false);
				int posYrepere = ControllerPositionToCursorPosition(Y, m_stageCenterPosition[Y], false, false);

				if (m_bShowAxis[X])
				{
					if (m_bShowAxis[Y])
					{
						if ((m_stageCenterPosition[Y] >= m_currentMinPosition[Y] ) && (m_stageCenterPosition[Y] <= m_currentMaxPosition[Y] ) )
							e.Graphics.DrawLine(penRepere,	m_MIN[X], posYrepere,	m_MAX[X], posYrepere);
					}
					else
						e.Graphics.DrawLine(penRepere,	m_MIN[X], m_centerPoint.Y,	m_MAX[X], m_centerPoint.Y);
				}
				else
				{
					m_positionRect.X = (int)(m_centerPoint.X - m_positionRect.Width / 2d);

					m_cursorCurrentPosition[X] = m_centerPoint.X;
					m_cursorTargetPosition[X] = m_centerPoint.X;

					if ((m_stageCenterPosition[Y] >= m_currentMinPosition[Y] ) && (m_stageCenterPosition[Y] <= m_currentMaxPosition[Y] ) )
					e.Graphics.DrawLine(penRepere,	m_centerPoint.X - SCALE_LENGTH, m_centerPoint.Y,
												m_centerPoint.X + SCALE_LENGTH, m_centerPoint.Y);
				}

				if (m_bShowAxis[Y])
				{
					if (m_bShowAxis[X])
					{
						if ((m_stageCenterPosition[X] >= m_currentMinPosition[X] ) && (m_stageCenterPosition[X] <= m_currentMaxPosition[X] ) )
							e.Graphics.DrawLine(penRepere, posXrepere,	m_MIN[Y], posXrepere,	m_MAX[Y]);
					}
					else
						e.Graphics.DrawLine(penRepere,	m_centerPoint.X,	m_MIN[Y],	m_centerPoint.X, m_MAX[Y]);
				}
				else
				{
					m_positionRect.Y = (int)(m_centerPoint.Y - m_positionRect.Height / 2d);

					m_cursorCurrentPosition[Y] = m_centerPoint.Y;
					m_cursorTargetPosition[Y] = m_centerPoint.Y;
					if ((m_stageCenterPosition[X] >= m_currentMinPosition[X] ) && (m_stageCenterPosition[X] <= m_currentMaxPosition[X] ) )
					e.Graphics.DrawLine(penRepere,	m_centerPoint.X, m_centerPoint.Y - SCALE_LENGTH,
												m_centerPoint.X, m_centerPoint.Y + SCALE_LENGTH);
				}

				penRepere.Dispose();
			}
			catch (OverflowException)
			{
				m_formInterface.ConexLog.Error(m_formInterface.LogSource, "Over flow exception occured when drawing repere.");				
			}
			catch (NullReferenceException)
			{
				m_formInterface.ConexLog.Error(m_formInterface.LogSource, "Null Reference exception occured when drawing repere.");
			}
		}

		/// <summary>
		/// Fills m_positionRect as a black dot; its coordinates come from the position handlers and
		/// drawRepere.
		/// </summary>
		private void drawCurrentPosition(PaintEventArgs e)
		{
			try
			{
				SolidBrush brush = new SolidBrush(Color.Black);
				e.Graphics.FillEllipse(brush, m_positionRect);
				brush.Dispose();
			}
			catch (OverflowException)
			{
				m_formInterface.ConexLog.Error(m_formInterface.LogSource, "Over flow exception occured when drawing current position.");
			}
		}

		private void panelPositionTracking_Resize(object sender, System.EventArgs e)
		{
			// Recomputes the pixel geometry before the whole panel is repainted.
			resizePanelMouseMove();
			panelPositionTracking.Invalidate();
		}

		/// <summary>
		/// Rebuilds the pixel geometry for the new panel size. The dot ratio scales with the
		/// length: a panel going from 270 to 540 pixels turns a ratio of 1 into 2 and a 5-pixel dot
		/// into 10. The dot goes back to the panel center, and each axis's visible window is reset
		/// to the whole stage, with amplitude, scale and step rederived.
		/// </summary>
		private void resizePanelMouseMove()
		{
			double savedLengthX = m_LENGTH[X];
			double savedLengthY = m_LENGTH[Y];

			double savedratioX = m_RATIO[X];
			double savedratioY = m_RATIO[Y];

			m_MIN[X] = 0;
			m_MIN[Y] = 0;
			m_MAX[X] = panelPositionTracking.Size.Width;
			m_MAX[Y] = panelPositionTracking.Size.Height;

			m_LENGTH[X] = m_MAX[X] - m_MIN[X];
			m_LENGTH[Y] = m_MAX[Y] - m_MIN[Y];

			m_RATIO[X] = savedratioX * m_LENGTH[X] / savedLengthX;
			m_RATIO[Y] = savedratioY * m_LENGTH[Y] / savedLengthY;

			m_GRID_STEP[X] = m_LENGTH[X] / NB_DIV;
			m_GRID_STEP[Y] = m_LENGTH[Y] / NB_DIV;

			m_centerPoint.X = (int)(m_LENGTH[X] / 2);
			m_centerPoint.Y = (int)(m_LENGTH[Y] / 2);

			m_cursorCurrentPosition[X] = m_centerPoint.X;
			m_cursorCurrentPosition[Y] = m_centerPoint.Y;

			m_positionRect.X = (int)(m_cursorCurrentPosition[X] - m_positionRect.Width / 2d);
			m_positionRect.Y = (int)(m_cursorCurrentPosition[Y] - m_positionRect.Height / 2d);

			m_positionRect.Height = (int)(CURSOR_HEIGHT*m_RATIO[Y]);
			m_positionRect.Width = (int)(CURSOR_WIDTH*m_RATIO[X]);

			m_nextPositionRect = m_positionRect;
			for (int axis = 0; axis < MAX_AXES; axis++)
			{
				m_currentMinPosition[axis] = m_stageMinPosition[axis];
				m_currentMaxPosition[axis] = m_stageMaxPosition[axis];

				UpdateAmplitudeAndIncrement(ref m_currentMinPosition[axis],
					ref m_currentMaxPosition[axis],
					ref m_currentCenterPosition[axis],
					ref m_currentAmplitude[axis],
					ref m_currentScale[axis],
					ref m_IncrementValue[axis]);
			}
		}

		/// <summary>
		/// Converts a stage position to a panel pixel, returning 0 for a position outside the raw
		/// device limits. With bCenterPosition set, a position on or beyond the edge of the visible
		/// window recenters the window on it at the same amplitude, then shifts the window back
		/// inside the device limits: window 0 to 2 and position 2.5 give 1.5 to 3.5, while position
		/// 9.5 with a limit of 10 gives 8 to 10.
		/// </summary>
		private int ControllerPositionToCursorPosition(int axis, double ControllerPosition, bool bCenterPosition, bool bRectangleCoord)
		{
			int screenPosition = 0;
					
			if ((ControllerPosition >= m_stageMinPositionDevice[axis]) && (ControllerPosition <= m_stageMaxPositionDevice[axis]))
			{
				if (bCenterPosition && ((ControllerPosition <= m_currentMinPosition[axis]) || (ControllerPosition >= m_currentMaxPosition[axis])))
				{
					double delta = m_currentAmplitude[axis] / 2;

					m_currentMinPosition[axis] = ControllerPosition - delta;
					m_currentMaxPosition[axis] = ControllerPosition + delta;

					if (m_currentMinPosition[axis] < m_stageMinPositionDevice[axis])
					{
						m_currentMaxPosition[axis] += m_stageMinPositionDevice[axis] - m_currentMinPosition[axis];
						m_currentMinPosition[axis] = m_stageMinPositionDevice[axis];
					}
					if (m_currentMaxPosition[axis] > m_stageMaxPositionDevice[axis])
					{
						m_currentMinPosition[axis] -= m_currentMaxPosition[axis] - m_stageMaxPositionDevice[axis];
						m_currentMaxPosition[axis] = m_stageMaxPositionDevice[axis];
					}

					UpdateAmplitudeAndIncrement(ref m_currentMinPosition[axis], ref m_currentMaxPosition[axis], ref m_currentCenterPosition[axis],
											ref m_currentAmplitude[axis], ref m_currentScale[axis], ref m_IncrementValue[axis]);

					m_refreshCenter = true;

				}
				// Mirrors the position inside the window: with window 0 to 2, position 0.5 maps as
				// 1.5.
				if (m_negativeAxis[axis])
					ControllerPosition = m_currentMaxPosition[axis] - ControllerPosition + m_currentMinPosition[axis];

				switch (axis)
				{
					case X:
						// X grows left to right from the window minimum: with window -10 to 10 on
						// 270 pixels, position 0 gives 135, or 133 as a rectangle coordinate for a
						// 5-pixel dot.
						screenPosition = (int)(m_MIN[axis] + Math.Abs(ControllerPosition - m_currentMinPosition[axis]) * (m_MAX[axis] - m_MIN[axis]) / (m_currentMaxPosition[axis] - m_currentMinPosition[axis]));
                        if (bRectangleCoord)
						    screenPosition -= (int)(m_positionRect.Width / 2d);
						break;
					case Y:
						// Y is measured from the window maximum because screen Y grows downward:
						// position 5 in the same window gives (10 - 5) * 270 / 20 = 67.
						screenPosition = (int)(m_MIN[axis] + Math.Abs(m_currentMaxPosition[axis] - ControllerPosition) * (m_MAX[axis] - m_MIN[axis]) / (m_currentMaxPosition[axis] - m_currentMinPosition[axis]));
                        if (bRectangleCoord)
						    screenPosition -= (int)(m_positionRect.Height / 2d);
						break;
				}
			}

			return screenPosition;
		}
		
		private double CursorPositionToControllerPosition(int axis, double CursorPosition)
		{
            double fPos = 0;

			int precision = TEMPO;
            
            // Mirrors the pixel across the panel for a reversed axis before converting.
            if (m_negativeAxis[axis])
				CursorPosition = m_MAX[axis] - CursorPosition + m_MIN[axis];

			switch (axis) 
			{	
				case X:
					// The pixel is snapped up to the next of TEMPO (100) equal steps across the
					// panel, in integer arithmetic: on 270 pixels, pixel 135 gives step 50 and
					// becomes 270 * 51 / 100 = 137. In window -10 to 10 that maps to -10 + 137 *
					// 20 / 270, rounded to 0.148148. Snapped pixels on or past an edge give the
					// window minimum or maximum.
					int iXD = (int)(precision*(CursorPosition - m_MIN[X]) / (m_MAX[X] - m_MIN[X]));
					CursorPosition = (m_MAX[X] - m_MIN[X]) * (iXD + 1) / precision;

					if ((CursorPosition > m_MIN[X]) && (CursorPosition < m_MAX[X]))
					{
						fPos = m_currentMinPosition[X] + (CursorPosition - m_MIN[X]) *
							(m_currentMaxPosition[X] - m_currentMinPosition[X]) / 
								(m_MAX[X] - m_MIN[X]);
					}
					else
						if (CursorPosition <= m_MIN[X])
						fPos = m_currentMinPosition[X];
					else
						fPos = m_currentMaxPosition[X];
					break;

				case Y:
					// Same snapping for Y, but the top of the panel maps to the window maximum and
					// the bottom to the minimum.
					int iYD = (int)(precision*(CursorPosition - m_MIN[Y]) / (m_MAX[Y] - m_MIN[Y]));
					CursorPosition = (m_MAX[Y] - m_MIN[Y]) * (iYD + 1) / precision;
					
					if ((CursorPosition >= m_MIN[Y]) && (CursorPosition <= m_MAX[Y]))
					{
						fPos = m_currentMinPosition[Y] + (m_MAX[Y] - CursorPosition) * 
							(m_currentMaxPosition[Y] - m_currentMinPosition[Y]) / 
								(m_MAX[Y] - m_MIN[Y]);
					}
					else
						if (CursorPosition <= m_MIN[Y])
						fPos = m_currentMaxPosition[Y];
					else
						fPos = m_currentMinPosition[Y];
					break;
			}	

			// PRECISION_MAX + 5 rounds to six decimals.
			fPos = Math.Round(fPos, PRECISION_MAX + 5);

			return fPos;
		}

		/// <summary>
		/// Recomputes each shown axis's visible window from the zoom fraction, centered on the
		/// stage center: stage -10 to 10 with fraction 0.25 gives delta 7.5 and window -2.5 to 2.5.
		/// The window is taken only when it stays inside the stage, which holds for fractions up to
		/// 1. Converting the current position with recentering then moves the window onto it if it
		/// lies outside, and the dot and amplitude labels follow. Hidden axes keep their window.
		/// </summary>
		private void UpdatePanelLimits()
		{
			int[] currentScreenPosition = new int[MAX_AXES];
			currentScreenPosition[X] = m_positionRect.X;
			currentScreenPosition[Y] = m_positionRect.Y;	

			// The dot returns to its base size here; the resize ratio is not applied.
			m_positionRect.Height = CURSOR_HEIGHT;
			m_positionRect.Width = CURSOR_WIDTH;

			for (int axis = 0; axis < MAX_AXES; axis++)
				if (m_bShowAxis[axis])
				{
					double delta = (m_stageAmplitude[axis] - m_stageAmplitude[axis] * m_precisionPurcent[axis]) / 2;
					double newMin = m_stageMinPosition[axis] + delta;
					double newMax = m_stageMaxPosition[axis] - delta;

					if ((newMin >= m_stageMinPosition[axis]) && (newMax <= m_stageMaxPosition[axis]))
					{
						m_currentMinPosition[axis] = newMin;
						m_currentMaxPosition[axis] = newMax;

						UpdateAmplitudeAndIncrement(ref m_currentMinPosition[axis],
							ref m_currentMaxPosition[axis],
							ref m_currentCenterPosition[axis],
							ref m_currentAmplitude[axis],
							ref m_currentScale[axis],
							ref m_IncrementValue[axis]);
				

						m_cursorCurrentPosition[axis] = ControllerPositionToCursorPosition(axis, m_currentPosition[axis], true, false);
						currentScreenPosition[axis] = ControllerPositionToCursorPosition(axis, m_currentPosition[axis], false, true);
					}
				
					switch (axis)
					{
						case X:
							m_positionRect.X = currentScreenPosition[axis];
							labelAmplitudeX.Text = m_currentAmplitude[axis].ToString(STR_FORMAT_DOUBLE);
							
							break;
						case Y:
							m_positionRect.Y = currentScreenPosition[axis];
							labelAmplitudeY.Text = m_currentAmplitude[axis].ToString(STR_FORMAT_DOUBLE);
							
							break;
					}
				}
		}

		/// <summary>
		/// Derives amplitude, center and segment (amplitude over NB_DIV) from the window edges,
		/// then picks the edge step from the segment's decade: 0.1 or more gives 0.1, then 0.01,
		/// 0.001, and 0.0001 down to a segment of 0.00001. A smaller segment keeps
		/// m_maxIncrementalStep. The step never exceeds m_maxIncrementalStep: amplitude 20 gives
		/// segment 2 and step 0.1, capped to 0.01 by the default maximum.
		/// </summary>
		private void UpdateAmplitudeAndIncrement(ref double minPosition, ref double maxPosition, ref double centerPosition,
												ref double distanceTotal, ref double distanceSegment, ref double step)
		{
			double newStep = m_maxIncrementalStep;

			distanceTotal = Math.Abs(maxPosition - minPosition);
			centerPosition = minPosition + distanceTotal / 2;
			distanceSegment = distanceTotal / NB_DIV;

			if (distanceSegment >= 0.1)
				newStep = 0.1;
			else
				if ((distanceSegment >= 0.01) && (distanceSegment < 0.1))
				newStep = 0.01;
			else
				if ((distanceSegment >= 0.001) && (distanceSegment < 0.01))
				newStep = 0.001;
			else
				if ((distanceSegment >= 0.00001) && (distanceSegment < 0.001))
				newStep = STEP_MIN;

			if (newStep > m_maxIncrementalStep)
				newStep = m_maxIncrementalStep;

			step = newStep;
		}

		/// <summary>
		/// Resets one axis to position 0 with the whole stage visible and no edge stepping, and
		/// moves its dot pixel to the panel center. The minimum zoom fractions are recomputed for
		/// both axes, for example 0.001 / 20 = 0.00005.
		/// </summary>
		private void initializeAxis(int axis)
		{
			labelAmplitudeX.Visible = m_bShowAxis[X];
			labelAmplitudeY.Visible = m_bShowAxis[Y];

			m_currentTargetPosition[axis] = 0;
			m_currentPosition[axis] = 0;
			m_previousTargetPosition[axis] = 0;

			m_currentMinPosition[axis] = m_stageMinPosition[axis];
			m_currentMaxPosition[axis] = m_stageMaxPosition[axis];
			m_currentCenterPosition[axis] = m_stageCenterPosition[axis];
			m_currentAmplitude[axis] = m_stageAmplitude[axis];
			m_currentScale[axis] = m_stageAmplitude[axis] / NB_DIV;

			m_precisionPurcentMin[X] = m_minAmplitude[X] / m_stageAmplitude[X];
			m_precisionPurcentMin[Y] = m_minAmplitude[Y] / m_stageAmplitude[Y];

			m_IncrementDirection[axis] = 0;
			m_IncrementValue[axis] = 0;
			m_cursor[axis] = 0;
			m_cursorTargetPosition[axis] = 0;

			if (axis == X)
				m_cursorCurrentPosition[axis] = m_centerPoint.X;
			else m_cursorCurrentPosition[axis] = m_centerPoint.Y;
		}

		/// <summary>
		/// Sets the pixel geometry from the designer size, plus the default stage and amplitude
		/// values used until a device reports limits. It then shows both axes unmirrored and resets
		/// each axis.
		/// </summary>
		private void initializePanelPositionTracking()
		{
			m_MIN[X] = 0;
			m_MIN[Y] = 0;
			m_MAX[X] = panelPositionTracking.Width;
			m_MAX[Y] = panelPositionTracking.Height;

			m_LENGTH[X] = m_MAX[X] - m_MIN[X];
			m_LENGTH[Y] = m_MAX[Y] - m_MIN[Y];

			m_RATIO[X] = 1;
			m_RATIO[Y] = 1;

			m_GRID_STEP[X] = m_LENGTH[X] / NB_DIV;
			m_GRID_STEP[Y] = m_LENGTH[Y] / NB_DIV;

			m_centerPoint.X = (int)(m_LENGTH[X]/2);
			m_centerPoint.Y = (int)(m_LENGTH[Y]/2);
			
			// The minimum fractions are still 0 here, so level 1 sets a fraction of 1 on both
			// axes.
			ZoomPosition = DEFAULT_ZOOM_POSITION;

			labelAmplitudeX.Visible = m_bShowAxis[X];
			labelAmplitudeY.Visible = m_bShowAxis[Y];

			m_stageMinPosition[X] = DEFAULT_STAGE_MIN;
			m_stageMinPosition[Y] = DEFAULT_STAGE_MIN;
			m_stageMaxPosition[X] = DEFAULT_STAGE_MAX;
			m_stageMaxPosition[Y] = DEFAULT_STAGE_MAX;

			m_stageMinPositionDevice[X] = DEFAULT_STAGE_MIN;
			m_stageMinPositionDevice[Y] = DEFAULT_STAGE_MIN;
			m_stageMaxPositionDevice[X] = DEFAULT_STAGE_MAX;
			m_stageMaxPositionDevice[Y] = DEFAULT_STAGE_MAX;

			m_maxAmplitude[X] = DEFAULT_AMPLITUDE_MAX;
			m_maxAmplitude[Y] = DEFAULT_AMPLITUDE_MAX;

			m_minAmplitude[X] = DEFAULT_AMPLITUDE_MIN;
			m_minAmplitude[Y] = DEFAULT_AMPLITUDE_MIN;

			m_stageAmplitude[X] = m_maxAmplitude[X];
			m_stageAmplitude[Y] = m_maxAmplitude[Y];

			m_stageCenterPosition[X] = m_stageMinPosition[X] + m_stageAmplitude[X] / 2;
			m_stageCenterPosition[Y] = m_stageMinPosition[Y] + m_stageAmplitude[Y] / 2;

			m_bShowAxis[X] = true;
			m_bShowAxis[Y] = true;

			m_negativeAxis[X] = false;
			m_negativeAxis[Y] = false;

			for (int axis = 0; axis < MAX_AXES; axis++)
			{
				initializeAxis(axis);
			}
		}

		/// <summary>
		/// Decides edge stepping for one axis from the last mouse pixel. On X, the left edge pixel
		/// steps down and the right edge (MAX - 1 or beyond) steps up. On Y, the top edge steps up
		/// and the bottom edge steps down, matching the inverted Y mapping. A direction is set only
		/// while one more step stays inside the visible window, otherwise it is 0, and the cursor
		/// shape is updated afterwards.
		/// </summary>
		private void CheckIncrementMode(int axis)
		{
			switch (axis)
			{
				case X:
					if (m_bShowAxis[X])
					{
						if (m_cursor[X] == m_MIN[X] && (m_currentPosition[X] - m_IncrementValue[X] > m_currentMinPosition[X]))
							m_IncrementDirection[X] = -1;
						else	
							if ((m_cursor[X] >= m_MAX[X] - 1) && (m_currentPosition[X] + m_IncrementValue[X] < m_currentMaxPosition[X]))
							m_IncrementDirection[X] = 1;
						else
							m_IncrementDirection[X] = 0;
					}
					else
						m_IncrementDirection[X] = 0;
					break;

				case Y:
					if (m_bShowAxis[Y])
					{
						if ((m_cursor[Y] == m_MIN[Y]) && (m_currentPosition[Y] + m_IncrementValue[Y] < m_currentMaxPosition[Y]))
							m_IncrementDirection[Y] = 1;
						else	
							if ((m_cursor[Y] == m_MAX[Y] - 1) && (m_currentPosition[Y] - m_IncrementValue[Y] > m_currentMinPosition[Y]))
							m_IncrementDirection[Y] = -1;
						else
							m_IncrementDirection[Y] = 0;
					}
					else
						m_IncrementDirection[Y] = 0;
					break;
			}

			selectCursor();
		}

		/// <summary>
		/// Shows the hand cursor when there is no stepping, and otherwise a pan cursor pointing in
		/// the stepping direction, where Y = 1 is north.
		/// </summary>
		private void selectCursor()
		{
			if (m_IncrementDirection[X] == 0 && m_IncrementDirection[Y] == 0)
				panelPositionTracking.Cursor = Cursors.Hand;
			else
				if (m_IncrementDirection[X] == -1 && m_IncrementDirection[Y] == -1)
				panelPositionTracking.Cursor = Cursors.PanSW;
			else
				if ((m_IncrementDirection[X] == -1 && m_IncrementDirection[Y] == 1))
				panelPositionTracking.Cursor = Cursors.PanNW;
			else
				if ((m_IncrementDirection[X] == 1 && m_IncrementDirection[Y] == -1))
				panelPositionTracking.Cursor = Cursors.PanSE;
			else
				if (m_IncrementDirection[X] == 1 && m_IncrementDirection[Y] == 1)
				panelPositionTracking.Cursor = Cursors.PanNE;
			else
				if (m_IncrementDirection[X] == 1 && m_IncrementDirection[Y] == 0 )
				panelPositionTracking.Cursor = Cursors.PanEast;
			else
				if (m_IncrementDirection[X] == -1 &&  m_IncrementDirection[Y] == 0)
				panelPositionTracking.Cursor = Cursors.PanWest;
			else
				if (m_IncrementDirection[X] == 0 &&  m_IncrementDirection[Y] == 1)
				panelPositionTracking.Cursor = Cursors.PanNorth;
			else
				if (m_IncrementDirection[X] == 0 && m_IncrementDirection[Y] == -1)
				panelPositionTracking.Cursor = Cursors.PanSouth;
		}

		/// <summary>
		/// A non-negative count zooms in while either fraction is above PRECISION_MIN; the level is
		/// taken back if both axes would then show less than their minimum amplitude. A negative
		/// count zooms out while either fraction is below 1. Each accepted change triggers
		/// RefreshPanel.
		/// </summary>
		private void ModifyMoveLimits(int nb)
		{
			if ((nb >= 0) && ((m_precisionPurcent[X] > PRECISION_MIN) || (m_precisionPurcent[Y] > PRECISION_MIN)))
			{
				ZoomPosition += nb;
				if ((m_stageAmplitude[X] * m_precisionPurcent[X] < m_minAmplitude[X]) &&
					(m_stageAmplitude[Y] * m_precisionPurcent[Y] < m_minAmplitude[Y]))
					ZoomPosition -= nb;
				else			
					RefreshPanel();
			}
			else
				if ((nb <= 0) && ((m_precisionPurcent[X] < PRECISION_MAX) || (m_precisionPurcent[Y] < PRECISION_MAX)))
			{
				ZoomPosition += nb;
				RefreshPanel();
			}
		}

		private void RefreshPanel()
		{
			// While set, a posted RefreshPanelPositionTracking returns without swapping
			// rectangles.
			m_isRefreshing = true;
			
			UpdatePanelLimits();

			// In tracking mode, warps the mouse to the current device position, and
			// RefreshTargetPosition rederives the target from that pixel.
			if (m_isTrackingPositionMode)
				SetMouseCursorToCurrentPosition(m_currentPosition[X], m_currentPosition[Y]);
			RefreshTargetPosition();
			
			panelPositionTracking.Invalidate();
			// Syncing the next rectangle keeps the following tracking refresh from bringing back
			// an older dot.
			m_nextPositionRect = m_positionRect;
			m_isRefreshing = false;
		}

		#endregion
		

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.panelPositionTracking = new System.Windows.Forms.Panel();
			this.labelAmplitudeX = new System.Windows.Forms.Label();
			this.labelAmplitudeY = new System.Windows.Forms.Label();
			this.progressBarSensibility = new System.Windows.Forms.ProgressBar();
			this.labelSensibility = new System.Windows.Forms.Label();
			this.labelMessage = new System.Windows.Forms.Label();
			this.toolTipSensibility = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// panelPositionTracking
			// 
			this.panelPositionTracking.BackColor = System.Drawing.Color.LightSlateGray;
			this.panelPositionTracking.Location = new System.Drawing.Point(73, 18);
			this.panelPositionTracking.MinimumSize = new System.Drawing.Size(1, 1);
			this.panelPositionTracking.Name = "panelPositionTracking";
			this.panelPositionTracking.Size = new System.Drawing.Size(270, 270);
			this.panelPositionTracking.TabIndex = 27;
			this.panelPositionTracking.Paint += new System.Windows.Forms.PaintEventHandler(this.panelPositionTracking_Paint);
			this.panelPositionTracking.MouseEnter += new System.EventHandler(this.panelPositionTracking_MouseEnter);
			this.panelPositionTracking.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelPositionTracking_MouseMove);
			this.panelPositionTracking.Resize += new System.EventHandler(this.panelPositionTracking_Resize);
			// 
			// labelAmplitudeX
			// 
			this.labelAmplitudeX.Location = new System.Drawing.Point(73, 291);
			this.labelAmplitudeX.Name = "labelAmplitudeX";
			this.labelAmplitudeX.Size = new System.Drawing.Size(270, 13);
			this.labelAmplitudeX.TabIndex = 32;
			this.labelAmplitudeX.Text = "Amplitude X";
			this.labelAmplitudeX.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelAmplitudeY
			// 
			this.labelAmplitudeY.Location = new System.Drawing.Point(5, 18);
			this.labelAmplitudeY.Name = "labelAmplitudeY";
			this.labelAmplitudeY.Size = new System.Drawing.Size(63, 270);
			this.labelAmplitudeY.TabIndex = 33;
			this.labelAmplitudeY.Text = "Amplitude Y";
			this.labelAmplitudeY.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// progressBarSensibility
			// 
			this.progressBarSensibility.Location = new System.Drawing.Point(73, 3);
			this.progressBarSensibility.Name = "progressBarSensibility";
			this.progressBarSensibility.Size = new System.Drawing.Size(65, 13);
			this.progressBarSensibility.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.progressBarSensibility.TabIndex = 34;
			// 
			// labelSensibility
			// 
			this.labelSensibility.AutoSize = true;
			this.labelSensibility.Location = new System.Drawing.Point(18, 3);
			this.labelSensibility.Name = "labelSensibility";
			this.labelSensibility.Size = new System.Drawing.Size(53, 13);
			this.labelSensibility.TabIndex = 35;
			this.labelSensibility.Text = "Sensibility";
			// 
			// labelMessage
			// 
			this.labelMessage.AutoSize = true;
			this.labelMessage.Location = new System.Drawing.Point(144, 3);
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Size = new System.Drawing.Size(129, 13);
			this.labelMessage.TabIndex = 36;
			this.labelMessage.Text = "Tracking mode is stopped";
			// 
			// TrackingControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.labelMessage);
			this.Controls.Add(this.labelSensibility);
			this.Controls.Add(this.progressBarSensibility);
			this.Controls.Add(this.labelAmplitudeX);
			this.Controls.Add(this.labelAmplitudeY);
			this.Controls.Add(this.panelPositionTracking);
			this.Name = "TrackingControl";
			this.Size = new System.Drawing.Size(349, 311);
			this.Load += new System.EventHandler(this.TrackingControl_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
    
		#region Mouse & KeyBoard Management

		/// <summary>
		/// Adds the exit binding and removes the enter binding while tracking, and does the reverse
		/// otherwise, so both actions can share the same button and event.
		/// </summary>
		private void AddRemoveEnterExitPositionTracking(MouseConfiguration mouseConfiguration, bool tracking)
		{
			if (mouseConfiguration.EnterPositionTracking.MouseButtonSpecified && mouseConfiguration.EnterPositionTracking.MouseEventSpecified)
				if (tracking)
					mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.EnterPositionTracking.MouseButton)][mouseConfiguration.EnterPositionTracking.MouseEvent] -= new MouseEventHandler(MoveModeStart);
				else
					mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.EnterPositionTracking.MouseButton)][mouseConfiguration.EnterPositionTracking.MouseEvent] += new MouseEventHandler(MoveModeStart);

			if (mouseConfiguration.ExitPositionTracking.MouseButtonSpecified && mouseConfiguration.ExitPositionTracking.MouseEventSpecified)
				if (tracking)
					mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.ExitPositionTracking.MouseButton)][mouseConfiguration.ExitPositionTracking.MouseEvent] += new MouseEventHandler(MoveModeStop);
				else
					mouseEventManager.MouseEvents[MouseEventManager.ConvertToMouseButtons(mouseConfiguration.ExitPositionTracking.MouseButton)][mouseConfiguration.ExitPositionTracking.MouseEvent] -= new MouseEventHandler(MoveModeStop);
		}

		/// <summary>
		/// True when the point lies within the panel extents, edges included.
		/// </summary>
		private bool checkMousePosition(MouseEventArgs e)
		{
			bool bPositionOk = false;

			if (!(e.X < m_MIN[X] || e.X > m_MAX[X] || e.Y < m_MIN[Y] || e.Y > m_MAX[Y]))
				bPositionOk = true;
		
			return bPositionOk;
		}

		/// <summary>
		/// Converts the device positions to pixels, recentering the window if needed, and moves the
		/// system mouse there; hidden axes use the panel center. The pixel becomes
		/// m_mousePositionStart, from which TrackingPosition measures mouse deltas.
		/// </summary>
		private void SetMouseCursorToCurrentPosition(double positionX, double positionY)
		{
			if (m_bShowAxis[X])
				m_mousePositionStart.X = ControllerPositionToCursorPosition(X, positionX, true, false );
			else
				m_mousePositionStart.X = m_centerPoint.X;
			if (m_bShowAxis[Y])
				m_mousePositionStart.Y = ControllerPositionToCursorPosition(Y, positionY, true, false);
			else
				m_mousePositionStart.Y = m_centerPoint.Y;
			
			m_lastPoint = new Point(m_mousePositionStart.X, m_mousePositionStart.Y);
			Cursor.Position = panelPositionTracking.PointToScreen(m_lastPoint);
		}

		/// <summary>
		/// Rederives the target from the start pixel, keeping the old target when the result falls
		/// outside the window. Because of snapping, the new target can differ from the current
		/// position by about one hundredth of the window, as pixel 135 becomes 0.148148 in a -10 to
		/// 10 window. The start pixel then becomes the origin for mouse deltas and the last
		/// edge-test pixel.
		/// </summary>
		private void RefreshTargetPosition()
		{
			if (m_bShowAxis[X])
			{
				double fNewCurrentPosition = CursorPositionToControllerPosition(X, m_mousePositionStart.X);
                if ((fNewCurrentPosition >= m_currentMinPosition[X])
                    && (fNewCurrentPosition <= m_currentMaxPosition[X]))
                {
                    m_currentTargetPosition[X] = fNewCurrentPosition;
                }
			}

			if (m_bShowAxis[Y])
			{
				double fNewCurrentPosition = CursorPositionToControllerPosition(Y, m_mousePositionStart.Y);
                if ((fNewCurrentPosition >= m_currentMinPosition[Y])
                    && (fNewCurrentPosition <= m_currentMaxPosition[Y]))
                {					
				    m_currentTargetPosition[Y] = fNewCurrentPosition;
                }
			}

			m_cursorTargetPosition[X] = m_mousePositionStart.X;
			m_cursorTargetPosition[Y] = m_mousePositionStart.Y;

			m_cursor[X] = m_mousePositionStart.X;
			m_cursor[Y] = m_mousePositionStart.Y;
		}

		/// <summary>
		/// Acts only when the state changes, and hides an axis only while the other is shown.
		/// Hiding shifts the panel by half its length and shrinks it to a fifth; showing multiplies
		/// the current length by 5 (CURSOR_WIDTH or CURSOR_HEIGHT) and shifts back by half of that.
		/// For example, 270 becomes 54, then 54 * 5 = 270, with shifts of 135 each way. Labels move
		/// with the panel, and the dot coordinate is saved and restored.
		/// </summary>
		private void SelectAxis(int axis, bool show)
		{
			if (show != m_bShowAxis[axis])
			{
				switch (axis)
				{
					case X:
						if (!show)
						{
							m_positionRectSaved.X = m_positionRect.X;
							if (m_bShowAxis[Y])
							{
								double fLength = m_LENGTH[X];
								m_bShowAxis[X] = false;
								labelAmplitudeY.Left = labelAmplitudeY.Left + (int)(fLength / 2);
								// Changing the panel's size raises Resize, which recomputes
								// m_LENGTH and the rest of the pixel geometry before RefreshPanel
								// runs.
								panelPositionTracking.Left = panelPositionTracking.Left + (int)(fLength / 2);
								panelPositionTracking.Width = (int)(fLength/5);
							}
						}
						else
						{
							m_positionRect.X = m_positionRectSaved.X;
							double fLength = CURSOR_WIDTH*m_LENGTH[axis];
							m_bShowAxis[X] = true;
							labelAmplitudeY.Left = labelAmplitudeY.Left - (int)(fLength / 2);
							panelPositionTracking.Left = panelPositionTracking.Left - (int)(fLength / 2);
							panelPositionTracking.Width = (int)(fLength);
						}
						labelAmplitudeX.Visible = m_bShowAxis[X];
						break;

					case Y:
						if (!show)
						{
							m_positionRectSaved.Y =  m_positionRect.Y;
							if (m_bShowAxis[X])
							{
								double fLength = m_LENGTH[Y];
								m_bShowAxis[Y] = false;
								labelAmplitudeX.Top = labelAmplitudeX.Top - (int)(fLength/2)+(int)(fLength/5);
								panelPositionTracking.Top = panelPositionTracking.Top + (int)(fLength / 2);
								panelPositionTracking.Height = (int)(fLength / 5);
							}
						}
						else
						{
							m_positionRect.Y =  m_positionRectSaved.Y;
							double fLength = CURSOR_HEIGHT*m_LENGTH[axis];
							m_bShowAxis[Y] = true;
							labelAmplitudeX.Top = labelAmplitudeX.Top + (int)(fLength / 2) - (int)(fLength / 5);
							panelPositionTracking.Top = panelPositionTracking.Top - (int)(fLength/2);
							panelPositionTracking.Height = (int)(fLength);
						}
						labelAmplitudeY.Visible = m_bShowAxis[Y];
						break;
				}
				RefreshPanel();
			}
		}

		#endregion

		#region Threading
		/// <summary>
		/// Current tracking thread; a loop that finds a different thread here ends.
		/// </summary>
		Thread m_threadTrackingPosition;

		/// <summary>
		/// Runs on a background thread until m_isTrackingPositionMode is cleared or a newer tracking
		/// thread has replaced this one. Each cycle either steps or moves absolutely per visible
		/// axis that has a device, then has the UI thread repaint, every TEMPO (100) ms.
		/// </summary>
		private void TrackPosition(object obj)
		{
			
			while (m_isTrackingPositionMode && (m_threadTrackingPosition == Thread.CurrentThread))
			{
				for (int axis = 0; axis < MAX_AXES; axis++)
				if (m_bShowAxis[axis] && (m_Device[axis] != null))
				{
					// Edge stepping takes precedence over an absolute move on that axis.
					if (m_IncrementDirection[axis] != 0)
						ExecuteIncrementDisplacement(axis);
					else
						ExecuteTrackingPositionDisplacement(axis);
				}
				// The cursor rectangles, the refresh flag and the panel belong to the UI thread.
				BeginInvoke(new MethodInvoker(RefreshPanelPositionTracking));
				Thread.Sleep(trackingTempo);
			}
		}

		/// <summary>
		/// Runs on the UI thread and returns at once during another refresh; otherwise it swaps the
		/// next dot in. With no edge stepping and no recentering, only the area covering the old
		/// and new dot is repainted. Otherwise the grid and axes have moved, so the whole panel is
		/// repainted.
		/// </summary>
		private void RefreshPanelPositionTracking()
		{

			if (m_isRefreshing)
				return;

			m_isRefreshing = true;

			m_positionRectPrevious = m_positionRect;

			m_positionRect = m_nextPositionRect;

			if (m_IncrementDirection[X] == 0 && m_IncrementDirection[Y] == 0 && !m_refreshCenter)
				panelPositionTracking.Invalidate(Rectangle.Union(m_positionRectPrevious, m_positionRect));
			else
			{
				panelPositionTracking.Invalidate();
			}
			m_refreshCenter = false;
			m_isRefreshing = false;
		}

		/// <summary>
		/// Sends MoveAbsolute only when the target lies within the device's current end-of-run and
		/// differs from the last target sent, so an unchanged target is not resent every cycle.
		/// </summary>
		private void ExecuteTrackingPositionDisplacement(int axis)
		{
			if (m_bShowAxis[axis])
			{
				double newPosition = m_currentTargetPosition[axis];
				if ((newPosition >= m_Device[axis].LeftEndOfRun ) && ( newPosition <= m_Device[axis].RightEndOfRun ))
				{
					if (m_previousTargetPosition[axis] != newPosition)
					{
						m_Device[axis].MoveAbsolute(newPosition);
						m_previousTargetPosition[axis] = newPosition;
					}
				}
			}
		}

		/// <summary>
		/// Moves the device one step in the edge direction while the result stays within its
		/// end-of-run. Only when the reply to the error query contains "@" are the target and the
		/// visible window shifted by the same amount, so the view scrolls with the stage: a step of
		/// 0.01 downward turns a window of 0 to 2 into -0.01 to 1.99.
		/// </summary>
		private void ExecuteIncrementDisplacement(int axis)
		{
			if (m_bShowAxis[axis])
				if (m_IncrementDirection[axis] != 0)
				{
					double dDisplacement = m_IncrementValue[axis] * m_IncrementDirection[axis];
					double newPosition = m_currentTargetPosition[axis] + dDisplacement;
					if ((newPosition >= m_Device[axis].LeftEndOfRun ) && ( newPosition <= m_Device[axis].RightEndOfRun ))
					{
						m_Device[axis].MoveRelative(dDisplacement);
						string strResult = m_Device[axis].ExecuteGetErrorCommand();

						if (strResult.Contains("@"))
						{
							m_currentTargetPosition[axis] = newPosition;
							m_currentMinPosition[axis] += dDisplacement;
							m_currentMaxPosition[axis] += dDisplacement;
						}
					}
				}
		}

		#endregion Threading

		#region controls_event

		void MoveModeStart(object sender, System.Windows.Forms.MouseEventArgs e) {
			// Setting the flag before RefreshPanel makes that refresh warp the mouse to the
			// current position and rebase the target.
			m_isTrackingPositionMode = true;

			RefreshPanel();

			panelPositionTracking.Focus();
			panelPositionTracking.Cursor = Cursors.Hand;
			// Clipping keeps the mouse in the panel and lets it rest on the edge pixels that
			// trigger stepping.
			Cursor.Clip = panelPositionTracking.RectangleToScreen(panelPositionTracking.ClientRectangle);
			AddRemoveEnterExitPositionTracking(m_mouseConfiguration, m_isTrackingPositionMode);
			StartTrackPosition();

			labelMessage.Text = "Tracking mode is started";
		}

		/// <summary>
		/// Releases the clip, stops tracking and swaps the bindings back using the now cleared
		/// flag; the release pixel is kept as the last cursor pixel.
		/// </summary>
		void MoveModeStop(object sender, System.Windows.Forms.MouseEventArgs e) {
			panelPositionTracking.Cursor = Cursors.Default;
			Cursor.Clip = Rectangle.Empty;
			StopTrackPosition();
			AddRemoveEnterExitPositionTracking(m_mouseConfiguration, m_isTrackingPositionMode);
			
			m_mousePositionEnd.X = e.X;
			m_mousePositionEnd.Y = e.Y;

			m_cursor[X] = m_mousePositionEnd.X;
			m_cursor[Y] = m_mousePositionEnd.Y;

            labelMessage.Text = "Tracking mode is stopped";
		}

		/// <summary>
		/// For each shown axis, adds the mouse movement since the start pixel to the target pixel
		/// and converts the result. A result outside the window leaves the target and stepping
		/// direction unchanged. For example, start 135 and mouse 140 give cursor pixel 140 when the
		/// target pixel equals the start pixel. The direction set here stays in force for the
		/// tracking thread until the next accepted move rechecks it.
		/// </summary>
		private void TrackingPosition(MouseEventArgs e)
		{
		
			m_mousePositionPrevious = m_mousePositionCurrent;
			m_mousePositionCurrent.X = e.X;
			m_mousePositionCurrent.Y = e.Y;

			double[] mouseDelta = { m_mousePositionCurrent.X - m_mousePositionStart.X,
								  m_mousePositionCurrent.Y - m_mousePositionStart.Y };

			for (int axis = 0; axis < MAX_AXES; axis++)
				if (m_bShowAxis[axis])
				{
					m_cursor[axis] = m_cursorTargetPosition[axis] + mouseDelta[axis];
					double fNewCurrentPosition = CursorPositionToControllerPosition(axis, m_cursor[axis]);

					if ((fNewCurrentPosition >= m_currentMinPosition[axis])
						&& (fNewCurrentPosition <= m_currentMaxPosition[axis]))
					{
						m_currentTargetPosition[axis] = fNewCurrentPosition;
						CheckIncrementMode(axis);
					}
				}

			labelMessage.Text = "(" + m_currentTargetPosition[X].ToString(m_strPrecisionFormat) + "," + m_currentTargetPosition[Y].ToString(m_strPrecisionFormat) + ")";
		}

		/// <summary>
		/// Order matters: drawRepere places a hidden axis's dot at the center before
		/// drawCurrentPosition fills it. A null reference during drawing ends the paint without
		/// error.
		/// </summary>
		private void panelPositionTracking_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			try
			{
				drawGrid(e);
				drawRepere(e);
				drawCurrentPosition(e);
			}
			catch (NullReferenceException)
			{
				return;
			}
		}

		private void panelPositionTracking_MouseEnter(object sender, System.EventArgs e)
		{

			panelPositionTracking.Focus();
		}

		private void panelPositionTracking_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (m_isTrackingPositionMode)
				TrackingPosition(e);
		}

		/// <summary>
		/// Toggles X only when an X device is present.
		/// </summary>
		private void SelectXAxis(object sender, System.Windows.Forms.MouseEventArgs e) {
			if (m_Device[X] != null)
				SelectAxis(X, !m_bShowAxis[X]);
		}

		private void SelectYAxis(object sender, System.Windows.Forms.MouseEventArgs e) {
			if (m_Device[Y] != null)
				SelectAxis(Y, !m_bShowAxis[Y]);
		}

		/// <summary>
		/// One zoom level in per event; DecreaseSensibility goes one level out.
		/// </summary>
		private void IncreaseSensibility(object sender, System.Windows.Forms.MouseEventArgs e) 
		{
			ModifyMoveLimits(1);
		}

		private void DecreaseSensibility(object sender, System.Windows.Forms.MouseEventArgs e) 
		{
			ModifyMoveLimits(-1);
		}
		/// <summary>
		/// Raises MemorizeCurrentPosition with no arguments, so subscribers get no position from
		/// it.
		/// </summary>
		private void OnMemorizeCurrentPosition(object sender, System.Windows.Forms.MouseEventArgs e) {
			if (memorizeCurrentPosition != null)
				memorizeCurrentPosition();
		}

		private void TrackingControl_Load(object sender, System.EventArgs e)
		{
			// The first full refresh runs before m_isLoaded is set; after that, device and
			// parameter changes refresh as well.
			RefreshPanel();
			m_isLoaded = true;
		}

		/// <summary>
		/// Tracking still running is stopped, and its thread ended, before the handle it posts to
		/// goes.
		/// </summary>
		protected override void OnHandleDestroyed(EventArgs e)
		{
			if (m_isTrackingPositionMode)
			{
				StopTrackPosition();
				// Waits for the thread's current cycle, including its sleep, to end.
				m_threadTrackingPosition.Join();
			}
			base.OnHandleDestroyed(e);
		}
		#endregion
	}
}
