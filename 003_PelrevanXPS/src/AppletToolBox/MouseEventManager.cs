/*
 * Routes a control's mouse events to handlers set per button and per event kind, held in a table
 * with an entry for every named MouseButtons value and every MouseParametersMouseEvent value. The
 * constructor builds the table with null entries and subscribes to the control's click,
 * double-click, wheel, down and up events. Callers then fill entries through MouseEvents, and
 * ClearMouseEvents resets them. Single and double clicks share the isDoubleClick flag: the click
 * handler waits out the system double-click time while pumping messages, so a double-click can
 * cancel the pending single-click action.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;

namespace Pelrevan.XPS.AppletToolBox
{
    /// <summary>
    /// This class provides a management of all mouse events on a specific control
    /// </summary>
    public class MouseEventManager
    {
        /// <summary>
        /// The outer key is the button reported in MouseEventArgs.Button and the inner key is the
        /// event kind; a null value means nothing is bound.
        /// </summary>
        private Dictionary<MouseButtons, Dictionary<MouseParametersMouseEvent, MouseEventHandler>> mouseEvents;
        /// <summary>
        /// Mouse events
        /// </summary>
        public Dictionary<MouseButtons, Dictionary<MouseParametersMouseEvent, MouseEventHandler>> MouseEvents
        {
            get
            {
                return mouseEvents;
            }
            // The handlers index this table directly, so a replacement must contain every button
            // and event key they look up, or they throw KeyNotFoundException.
            set
            {
                mouseEvents = value;
            }

        }
        /// <summary>
        /// Set by control_MouseDoubleClick, then cleared and polled by control_MouseClick; it is
        /// the only link between the two handlers.
        /// </summary>
        bool isDoubleClick = false;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="control"></param>
        public MouseEventManager(Control control)
        {
            InitMouseEvents(control);
        }

        private void InitMouseEvents(Control control)
        {
            mouseEvents = new Dictionary<MouseButtons, Dictionary<MouseParametersMouseEvent, MouseEventHandler>>();
            // Initialize Dictionary structure
            foreach(MouseButtons button in Enum.GetValues(typeof(MouseButtons)))
            {
                Dictionary<MouseParametersMouseEvent, MouseEventHandler> mouseEvent = new Dictionary<MouseParametersMouseEvent, MouseEventHandler>();
                foreach (MouseParametersMouseEvent evt in Enum.GetValues(typeof(MouseParametersMouseEvent)))
                {
                    // Every pair starts unbound, so later lookups by known keys never miss.
                    mouseEvent.Add(evt, null);
                }
                mouseEvents.Add(button, mouseEvent);
            }
            
            control.MouseClick += new MouseEventHandler(control_MouseClick);
            control.MouseDoubleClick += new MouseEventHandler(control_MouseDoubleClick);
            control.MouseWheel += new MouseEventHandler(control_MouseWheel);
            control.MouseDown += new MouseEventHandler(control_MouseDown);
            control.MouseUp +=new MouseEventHandler(control_MouseUp);
        }

        /// <summary>
        /// Method called when it is necessary to clear all mouse events
        /// </summary>
        public void ClearMouseEvents()
        {
            foreach (MouseButtons button in Enum.GetValues(typeof(MouseButtons)))
            {
                foreach (MouseParametersMouseEvent evt in Enum.GetValues(typeof(MouseParametersMouseEvent)))
                {
                    // Entries are set to null rather than removed, which keeps every key present
                    // for the event handlers.
                    mouseEvents[button][evt] = null;
                }
            }            
        }

        /// <summary>
        /// Convert MouseParametersMouseButton into MouseButtons
        /// </summary>
        /// <param name="button"></param>
        /// <returns></returns>
        public static MouseButtons ConvertToMouseButtons(MouseParametersMouseButton button)
        {
            // MouseParametersMouseButton.None and any unmatched value fall through to
            // MouseButtons.None.
            MouseButtons returnedButton = MouseButtons.None;
            switch (button)
            {
                case MouseParametersMouseButton.XButton1:
                    returnedButton = MouseButtons.XButton1;
                    break;
                case MouseParametersMouseButton.XButton2:
                    returnedButton = MouseButtons.XButton2;
                    break;
                case MouseParametersMouseButton.Left:
                    returnedButton = MouseButtons.Left;
                    break;
                case MouseParametersMouseButton.Middle:
                    returnedButton = MouseButtons.Middle;
                    break;
                case MouseParametersMouseButton.Right:
                    returnedButton = MouseButtons.Right;
                    break;
            }
            return returnedButton;
        }
        void control_MouseWheel(object sender, MouseEventArgs e)
        {
            // Tries the reported button's Wheelup or Wheeldown entry first and falls back to the
            // Middle button's entry. For example, Delta 120 with nothing bound under e.Button but
            // a Wheelup handler under Middle runs that Middle handler, and Delta 0 runs nothing.
            if ((e.Delta > 0) && (mouseEvents[e.Button][MouseParametersMouseEvent.Wheelup] != null))
                mouseEvents[e.Button][MouseParametersMouseEvent.Wheelup](sender, e);
            else
                if ((e.Delta < 0) && (mouseEvents[e.Button][MouseParametersMouseEvent.Wheeldown] != null))
                    mouseEvents[e.Button][MouseParametersMouseEvent.Wheeldown](sender, e);
                else// if is the middle button of the mouse
                    if ((e.Delta > 0) && (mouseEvents[MouseButtons.Middle][MouseParametersMouseEvent.Wheelup] != null))
                        mouseEvents[MouseButtons.Middle][MouseParametersMouseEvent.Wheelup](sender, e);
                    else
                        if ((e.Delta < 0) && (mouseEvents[MouseButtons.Middle][MouseParametersMouseEvent.Wheeldown] != null))
                            mouseEvents[MouseButtons.Middle][MouseParametersMouseEvent.Wheeldown](sender, e);
        }

        void control_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Set before the handler runs, so a click handler still waiting in its loop sees it
            // and skips the single-click action.
            isDoubleClick = true;
            // Execute double click action
            if (mouseEvents[e.Button][MouseParametersMouseEvent.DoubleClick] != null)
                mouseEvents[e.Button][MouseParametersMouseEvent.DoubleClick](sender, e);
        }

        void control_MouseClick(object sender, MouseEventArgs e)
        {
            isDoubleClick = false;
            // The wait happens only when a double-click action is bound for this button; otherwise
            // the click action runs at once.
            if (mouseEvents[e.Button][MouseParametersMouseEvent.DoubleClick] != null)
            {
                // Check if the second click appended
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();
                // Application.DoEvents lets a pending double-click message be processed during the
                // wait. With a DoubleClickTime of 500 ms, a lone click runs its Click handler
                // about 500 ms late.
                while ((stopWatch.ElapsedMilliseconds < SystemInformation.DoubleClickTime) && (!isDoubleClick))
                {
                    Thread.Sleep(1);
                    Application.DoEvents();
                }
            }
            if (!isDoubleClick)
            {
                // Execute single click action
                if (mouseEvents[e.Button][MouseParametersMouseEvent.Click] != null)
                    mouseEvents[e.Button][MouseParametersMouseEvent.Click](sender, e);
            }
        }

        void control_MouseDown(object sender, MouseEventArgs e)
        {
            if (mouseEvents[e.Button][MouseParametersMouseEvent.Down] != null)
                mouseEvents[e.Button][MouseParametersMouseEvent.Down](sender, e);
        }

        void control_MouseUp(object sender, MouseEventArgs e)
        {
            if (mouseEvents[e.Button][MouseParametersMouseEvent.Up] != null)
                mouseEvents[e.Button][MouseParametersMouseEvent.Up](sender, e);
        }
    }
}
