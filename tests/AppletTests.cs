/*
 * Tests of HXPApplet started the way its host starts it. Start turns "name=value" strings into the
 * two parallel arrays that StartApplet takes and then shows the form. Row reads one line of the
 * About list, and ClosingDialogs counts the modal dialogs that an action opens. The first test
 * opens a StandInController and reads its firmware version through HXP directly, for comparison
 * with what the applet shows; the other tests build their keys from FreePort.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CommandInterfaceHXP;
using Pelrevan.HXP;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The applet as Program.Main joins it: StartApplet with the host's arrays, then the form shown.
    /// </summary>
    public class AppletTests
    {
        /// <summary>
        /// Each argument is cut at '=': "Caption=HXP" gives the name "Caption" and the value "HXP".
        /// A value holding a second '=' keeps only the text up to it, and an argument with no '='
        /// throws before StartApplet runs.
        /// </summary>
        private static HXPApplet Start(params string[] arguments)
        {
            HXPApplet applet = new HXPApplet();
            applet.StartApplet(arguments.Select(a => a.Split('=')[0]).ToArray(), arguments.Select(a => a.Split('=')[1]).ToArray());
            applet.Show();
            return applet;
        }

        /// <summary>
        /// Single throws unless exactly one control named listViewAbout exists anywhere under the
        /// form. The first column must match exactly, so "Controller version " needs its trailing
        /// space. Null means no such row, which the tests use to show that a row is absent.
        /// </summary>
        private static string Row(HXPApplet applet, string property)
        {
            ListView about = (ListView)applet.Controls.Find("listViewAbout", true).Single();
            ListViewItem row = about.Items.Cast<ListViewItem>().FirstOrDefault(i => i.SubItems[0].Text == property);
            return row == null ? null : row.SubItems[1].Text;
        }

        /// <summary>Runs the action while closing each dialog it opens; returns how many were closed.</summary>
        private static int ClosingDialogs(Action action)
        {
            // This is the Windows Forms timer, which ticks only while messages are pumped: while
            // action runs synchronously, that happens only inside a modal dialog's own loop. So an
            // action that opens no dialog returns 0.
            int closed = 0;
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                // ToList copies the modal forms first, because closing one changes
                // Application.OpenForms while it is being enumerated.
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    dialog.Close();
                    closed++;
                }
            };
            timer.Start();
            action();
            timer.Stop();
            return closed;
        }

        [Fact]
        public void StartOnControllerReadsFirmwareAndSetsCaption()
        {
            using (StandInController controller = new StandInController())
            {
                HXP hxp = new HXP();
                string version, error;
                // The firmware version is read straight from the controller first, so the applet's
                // "Controller version " row can be compared with it.
                hxp.OpenInstrument(StandInController.Address, controller.Port, 1000);
                hxp.FirmwareVersionGet(out version, out error);
                hxp.CloseInstrument();

                using (HXPApplet applet = Start("InstrumentKey=TCPIP::127.0.0.1::" + controller.Port + "::HPIB::SN", "Caption=HXP"))
                {
                    Assert.Equal("HXP", applet.Text);
                    Assert.Equal(controller.Port, applet.m_TCPPort);
                    Assert.NotEmpty(version);
                    Assert.Equal(version, Row(applet, "Controller version "));
                }

                // An empty part between two "::" keeps its place and the parse goes on past it.
                HXPApplet spaced = new HXPApplet();
                // StartApplet runs on a background thread with a 10 s Join, so a parse that hangs
                // on the empty part fails the test instead of blocking the run.
                System.Threading.Thread start = new System.Threading.Thread(() => spaced.StartApplet(new[] { "InstrumentKey" }, new[] { "TCPIP::127.0.0.1::" + controller.Port + "::::SN" })) { IsBackground = true };
                start.Start();
                Assert.True(start.Join(10000), "StartApplet did not return");
                Assert.Equal(controller.Port, spaced.m_TCPPort);
                spaced.Dispose();
            }
        }

        [Fact]
        public void InstrumentKeyWithoutPortIsRefused()
        {
            HXPApplet applet = new HXPApplet();
            // A key with no port opens exactly one dialog, and nothing is taken from it: the
            // caption stays "Form1" and the address stays empty.
            Assert.Equal(1, ClosingDialogs(() => applet.StartApplet(new[] { "InstrumentKey" }, new[] { "controller" })));
            Assert.Equal("Form1", applet.Text);
            Assert.Equal(string.Empty, applet.m_TCPAddress);
            applet.Dispose();
        }

        [Fact]
        public void NoControllerAnsweringStillOpensWithoutControllerRow()
        {
            int port = StandInController.FreePort();
            // The "address:port" form of the key, unlike the "TCPIP::" form used elsewhere. The
            // form still opens with a caption of one space and a Port row, but with no version
            // row.
            using (HXPApplet applet = Start("InstrumentKey=127.0.0.1:" + port))
            {
                Assert.Equal(" ", applet.Text);
                Assert.Equal(port.ToString(), Row(applet, "Port"));
                Assert.Null(Row(applet, "Controller version "));
            }
        }

        [Fact]
        public void RefreshButtonAndEnterNavigateToTheStoredAddress()
        {
            using (HXPApplet applet = Start("InstrumentKey=127.0.0.1:" + StandInController.FreePort()))
            {
                // An address that is no URI makes Navigate say so, which shows that it was called.
                applet.m_TCPAddress = "not an address";
                ToolStrip toolStrip = (ToolStrip)applet.Controls.Find("toolStrip", true).Single();
                Assert.Equal(1, ClosingDialogs(() => toolStrip.Items["toolStripButton1"].PerformClick()));

                // OnKeyDown is protected on ToolStripControlHost, so it is called through
                // reflection to act as if a key were pressed in the text box. A opens no dialog,
                // and Return opens the one that Navigate shows.
                MethodInfo onKeyDown = typeof(ToolStripControlHost).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic);
                ToolStripItem textBox = toolStrip.Items["toolStripTextBox1"];
                Assert.Equal(0, ClosingDialogs(() => onKeyDown.Invoke(textBox, new object[] { new KeyEventArgs(Keys.A) })));
                Assert.Equal(1, ClosingDialogs(() => onKeyDown.Invoke(textBox, new object[] { new KeyEventArgs(Keys.Return) })));
            }
        }

        [Fact]
        public void AboutTabListsVersionsAddressAndBinFolderAssemblies()
        {
            // The trailing '/' is trimmed so that GetParent gives the folder above the base
            // directory rather than the base directory itself; Bin is created beside it.
            string bin = Path.Combine(Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/')).FullName, "Bin");
            Directory.CreateDirectory(bin);
            File.Copy(typeof(HXP).Assembly.Location, Path.Combine(bin, "CommandInterfaceHXP.dll"), true);
            // A file with no assembly metadata, whose row the test expects to show an empty
            // version.
            File.WriteAllText(Path.Combine(bin, "Native.dll"), "no assembly metadata");
            try
            {
                int port = StandInController.FreePort();
                using (HXPApplet applet = Start("InstrumentKey=TCPIP::127.0.0.1::" + port, "Caption=About"))
                {
                    Assert.Equal("HXP Applet", Row(applet, "Assembly"));
                    Assert.Equal("1.0.0.0", Row(applet, "Assembly version"));
                    Assert.Equal("1.0.0.0", Row(applet, "File version"));
                    Assert.StartsWith("Copyright", Row(applet, "Copyright"));
                    Assert.Equal("127.0.0.1", Row(applet, "Address"));
                    Assert.Equal(port.ToString(), Row(applet, "Port"));
                    Assert.Equal(typeof(HXP).Assembly.GetName().Version.ToString(), Row(applet, "CommandInterfaceHXP"));
                    Assert.Equal(string.Empty, Row(applet, "Native"));
                }
            }
            finally
            {
                // Deleted recursively in finally, so the copied and written files do not outlive a
                // failed assertion.
                Directory.Delete(bin, true);
            }
        }
    }
}
