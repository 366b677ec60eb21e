using System.Windows.Forms;

namespace Pelrevan.XPS.AppletToolBox
{
    /// <summary>
    /// Action button of an axis.
    /// </summary>
    public class StateButton : Button
    {
    }
}
