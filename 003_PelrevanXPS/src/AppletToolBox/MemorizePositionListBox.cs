using System.Windows.Forms;

namespace Pelrevan.XPS.AppletToolBox
{
    /// <summary>
    /// Lists the memorized positions.
    /// </summary>
    public class MemorizePositionListBox : ListBox
    {
    }
}
