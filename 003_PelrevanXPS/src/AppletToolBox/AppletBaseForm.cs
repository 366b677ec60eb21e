using System;
using System.Windows.Forms;

using Diagnostics.Logging.Applet;
using Pelrevan.XPS.AppletFormInterface;
using Pelrevan.HXP.CommonApplet.Properties;

namespace Pelrevan.XPS.AppletToolBox
{
    /// <summary>
    /// Base of the applet forms: a tab control with the Set Up and About pages, the status list
    /// with its clear button, and the status bar. The status members may be called from a worker
    /// thread; they are then handed to the UI thread.
    /// </summary>
    public partial class AppletBaseForm : Form, IAppletBaseForm
    {
        public AppletBaseForm()
        {
            InitializeComponent();
        }

        public Log ConexLog
        {
            get { return LogManager.Instance.GetLog(LogSource + ".log"); }
        }

        public string LogSource
        {
            get { return Name; }
        }

        /// <summary>
        /// Text of a message key, read from the applet resources.
        /// </summary>
        public string GetString(string text)
        {
            return Resources.ResourceManager.GetString(text, Resources.Culture);
        }

        /// <summary>
        /// Adds the status at the end of the list and scrolls to it.
        /// </summary>
        public void UpdateStatusListbox(string status)
        {
            if (InvokeRequired)
                BeginInvoke(new Action<string>(UpdateStatusListbox), status);
            else
            {
                listBoxStatus.Items.Add(status);
                listBoxStatus.TopIndex = listBoxStatus.Items.Count - 1;
            }
        }

        /// <summary>
        /// Inserts the message at the top of the list.
        /// </summary>
        public void InsertTextInStatusListBox(string msgString)
        {
            if (InvokeRequired)
                BeginInvoke(new Action<string>(InsertTextInStatusListBox), msgString);
            else
                listBoxStatus.Items.Insert(0, msgString);
        }

        public string StatusBarText
        {
            set
            {
                if (InvokeRequired)
                    BeginInvoke(new Action<string>(delegate(string text) { StatusBarText = text; }), value);
                else
                    labelStatusBar.Text = value;
            }
        }

        private void buttonClearListBox_Click(object sender, EventArgs e)
        {
            listBoxStatus.Items.Clear();
        }
    }
}
