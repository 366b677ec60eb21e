using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

using Pelrevan.XPS.AppletToolBox;

namespace ToolboxExample
{
    static class Program
    {
        /// <summary>
        /// Reads the mouse bindings from MouseConfiguration.xml beside the program, then runs the
        /// example applet.
        /// </summary>
        [STAThread]
        static void Main()
        {
            MouseConfiguration mouseConfiguration;
            using (StreamReader reader = new StreamReader(Path.Combine(Application.StartupPath, "MouseConfiguration.xml")))
                mouseConfiguration = (MouseConfiguration)new XmlSerializer(typeof(MouseConfiguration)).Deserialize(reader);

            Application.EnableVisualStyles();
            Application.Run(new ExampleForm(mouseConfiguration));
        }
    }
}
