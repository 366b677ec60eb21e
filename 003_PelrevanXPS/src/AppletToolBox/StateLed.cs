using System;
using System.Drawing;
using System.Windows.Forms;

namespace Pelrevan.XPS.AppletToolBox
{
    /// <summary>
    /// Status LED of an axis. Its designer sets a transparent background, which a control only
    /// takes once it declares support for it.
    /// </summary>
    public class StateLed : Control
    {
        public StateLed()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        public Color OnColor { get; set; }

        public Color OffColor { get; set; }

        public TimeSpan BlinkInterval { get; set; }
    }
}
