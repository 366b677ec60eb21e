using System.Windows.Forms;

namespace Pelrevan.XPS.AppletToolBox
{
    /// <summary>
    /// Shows the position of an axis.
    /// </summary>
    public class PositionTextBox : TextBox
    {
    }
}
