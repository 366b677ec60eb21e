/*
 * Hosts a form whose main tab shows a web browser pointed at a controller and whose About tab
 * lists version data. StartApplet takes paired name and value arrays, pulls a host and port out of
 * the first InstrumentKey value, asks DeviceInterface to read the controller firmware version,
 * sets the caption and loads the host in the browser. The shared m_TCPAddress field starts as the
 * parsed host and is replaced by the full URL after each navigation; the Refresh button and the
 * Return key reload that URL. On load, FillAboutDataGrid builds the About list from assembly
 * attributes, the address and port, the controller version and the DLLs found in a Bin folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Linq;

namespace Pelrevan.HXP
{
   public partial class HXPApplet : System.Windows.Forms.Form 
   {
      private const string TCPIP_ADDRESS_DEFAULT = "192.168.254.254";
      private const string TCPIP_PORT_DEFAULT = "5001";

      /// <summary>
      /// Port parsed from the instrument key; stays 0 when the key has none or its port text is not
      /// a number.
      /// </summary>
      public int m_TCPPort;

      DeviceInterface m_HXP = new DeviceInterface("");
      /// <summary>
      /// Holds the bare host from the key until the browser navigates, then the full URL the
      /// browser reports.
      /// </summary>
      public string m_TCPAddress = string.Empty;
      const int MAX_NB_ASSEMBLIES = 20;
      /// <summary>
      /// The name and version arrays are sized to MAX_NB_ASSEMBLIES, but this counts every DLL
      /// found and can be larger, so loops over the arrays check both bounds.
      /// </summary>
      int m_nbAssemblies = 0;
      string[] m_strAssName;
      string[] m_strAssVers;

      public HXPApplet()
      {
         InitializeComponent();
         m_strAssName = new string[MAX_NB_ASSEMBLIES];
         m_strAssVers = new string[MAX_NB_ASSEMBLIES];
      }

      // Called when the form loads.
      private void HXPApplet_Load(object sender, EventArgs e)
      {
         FillAboutDataGrid();
      }

      /// <summary>
      /// Names and values are matched by index, so parameterValue must be at least as long as
      /// parameterName; a shorter one throws, and the catch below shows the message.
      /// </summary>
      public void StartApplet(string[] parameterName, string[] parameterValue)
      {
         try
         {
            bool validParameter = true;
            string strCaption = string.Empty;
            string deviceKey = string.Empty;
            string connectionErrorMsg=string.Empty;
            string[] res = new string[5];    //max 5 parts to {TCPIP::Address::$Port::HPIB::SerialNumber}

            List<string> parameterLst = parameterName.ToList();
            List<string> valueLst = parameterValue.ToList();


            List<string> instrumentKeys = new List<string>();
            for (int i = 0; i < parameterLst.Count; i++)
            {
               // Substring match: any parameter whose name contains InstrumentKey counts, and only
               // the first such value is used.
               if (parameterLst[i].Contains("InstrumentKey"))
               {
                  instrumentKeys.Add(valueLst[i]);
               }
            }

            if (instrumentKeys.Count > 0)
            {
               deviceKey = instrumentKeys[0];
               //if we have the correct format
               if (deviceKey.Contains("TCPIP::"))
               {
                  int count = 0;
                  int p1 = 0;
                  int p2 = 0;
                  int len = 0;
                  // This splits the key on "::" into at most 5 parts. For example,
                  // "TCPIP::host::5001::HPIB::SN" gives "TCPIP", "host", "5001", "HPIB", "SN". An
                  // empty part between two "::" is stored empty and keeps its place; the last part
                  // is stored only when it is not empty.
                  do
                  {
                     p2 = deviceKey.IndexOf("::", p1);

                     //Return the last part of the string
                     if (p2 == -1)
                     {
                        len = deviceKey.Length - p1;
                        if (len > 0)
                           res[count] = deviceKey.Substring(p1, len);
                     }
                     else
                     {
                        len = p2 - p1;
                        res[count] = deviceKey.Substring(p1, len);
                        //This is to pass the "::"
                        p1 = p2 + 2;
                        count++;
                     }
                  } while ((p2 != -1) && (count < 5));
                  if (res.Length >= 3)
                  {
                     // The second part is the host and the third the port, so the example above
                     // gives "host" and "5001".
                     m_TCPAddress = res[1];
                     int.TryParse(res[2], out m_TCPPort);
                  }
                  else
                  {
                     MessageBox.Show("InstrumentKey " + deviceKey + " is not valid");
                     validParameter = false;
                  }
               }
               else
               {
                  // The plain form "host:5001" splits into "host" and "5001"; a key with no colon
                  // gives one part and is rejected.
                  res = deviceKey.Split(':');
                  if (res.Length >= 2)
                  {
                     m_TCPAddress = res[0];
                     int.TryParse(res[1], out m_TCPPort);
                  }
                  else
                  {
                     MessageBox.Show("InstrumentKey " + deviceKey + " is not valid");
                     validParameter = false;
                  }
               }
            }
            // With no InstrumentKey at all this still runs with an empty address, and Navigate
            // then returns without loading anything.
            if (validParameter == true)
            {
               // Caption and navigation below go ahead whatever this returns; the firmware version
               // it stores is what the About tab reads.
               m_HXP.InitializeApplet(m_TCPAddress, m_TCPPort, out connectionErrorMsg);

               // Unlike InstrumentKey, Caption must match a name exactly; without it the title
               // becomes a single space.
               if (parameterLst.Contains("Caption"))
                  strCaption = valueLst[parameterLst.IndexOf("Caption")];
               else
                  strCaption = " ";

               this.Text = strCaption;
               Navigate(m_TCPAddress);
            }
         }
         catch (Exception ex)
         {
            MessageBox.Show(ex.Message);
         }
      }

      //Private member functions
      private void Navigate(string address)
      {
         if (String.IsNullOrEmpty(address))
            return;
         if (address.Equals("about:blank"))
            return;
         if (!address.StartsWith("http://") &&
             !address.StartsWith("https://"))
         {
            address = "http://" + address;
         }
         try
         {
            //Update the web html to desired URL
            webBrowserHXP.Navigate(new Uri(address));
         }
         catch (UriFormatException)
         {
            MessageBox.Show("Navigate " + address + " failed");
         }
      }

      private void webBrowserHXP_Navigated(object sender, WebBrowserNavigatedEventArgs e)
      {
         // Storing the browser's URL makes Refresh reload the page currently shown, including
         // pages reached by following links.
         m_TCPAddress = webBrowserHXP.Url.ToString();
      }

      private void toolStripButton1_Click(object sender, EventArgs e)
      {
         Navigate(m_TCPAddress);
      }

      private void toolStripTextBox1_KeyDown(object sender, KeyEventArgs e)
      {
         if (e.KeyCode == Keys.Return)
         {
            // Return reloads the stored address, the same as the Refresh button.
            Navigate(m_TCPAddress);
         }
      }

      #region About

      private void FillAboutDataGrid()
      {
         try
         {
            listViewAbout.Items.Clear();
            Assembly assembly = this.GetType().Assembly;

            string version = assembly.GetName().Version.ToString();
            // Each [0] index expects the attribute to be declared on this assembly.
            string assemblyCopyright = ((AssemblyCopyrightAttribute)(assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false)[0])).Copyright;
            string assemblyTitle = ((AssemblyTitleAttribute)(assembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false)[0])).Title;
            string assemblyFileVersion = ((AssemblyFileVersionAttribute)(assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false)[0])).Version;

            // Must run before the rows below, which read the name and version arrays it fills.
            GetAssembliesFromBinFolder();

            listViewAbout.View = View.Details;
            listViewAbout.GridLines = true;

            DataTable dtAbout = new DataTable();
            dtAbout.Columns.Add("Property");
            dtAbout.Columns.Add("Value");

            dtAbout.Rows.Add(Properties.Resources.Assembly, assemblyTitle);
            dtAbout.Rows.Add(Properties.Resources.AssemblyVersion, version);
            dtAbout.Rows.Add(Properties.Resources.FileVersion, assemblyFileVersion);
            dtAbout.Rows.Add(Properties.Resources.Copyright, assemblyCopyright);
            dtAbout.Rows.Add("", "");
            // Address and port show whatever the fields hold at that moment, since the list is
            // built once when the form loads.
            dtAbout.Rows.Add(Properties.Resources.Address, m_TCPAddress);
            dtAbout.Rows.Add(Properties.Resources.Port, m_TCPPort.ToString());

            // The controller row appears only after InitializeApplet has stored a firmware
            // version.
            if ((null != m_HXP) && (string.Empty != m_HXP.ControllerVersion))
            {
               dtAbout.Rows.Add(string.Format("{0} {1}", Properties.Resources.Controller_Version, m_HXP.ShortName), m_HXP.ControllerVersion.Trim());
            }

            if (m_nbAssemblies > 0)
            {
                dtAbout.Rows.Add("", "");

                // Both bounds are needed: with 25 DLLs m_nbAssemblies is 25, but only the first 20
                // entries were stored.
                for ( int index = 0; (index < m_nbAssemblies )&&(index < MAX_NB_ASSEMBLIES ); index++)
                    dtAbout.Rows.Add(m_strAssName[index], m_strAssVers[index]);
            }

            
            foreach (DataRow dr in dtAbout.Rows)
            {
               // Each row becomes a string array of property then value, which ListViewItem shows
               // as the first column and one subitem.
               string[] strArray = Array.ConvertAll<object, string>(dr.ItemArray, delegate(object p) { return p.ToString(); });
               listViewAbout.Items.Add(new ListViewItem(strArray));
            }
         }
         catch (ArgumentNullException ex)
         {
            MessageBox.Show("FillAboutDataGrid : " + ex.Message);
         }
      }

      private void GetAssembliesFromBinFolder()
      {
         FileSystemInfo[] fileInfo;
         m_nbAssemblies = 0;

         Assembly assy;
         AssemblyName assyName;
         Version assyVersion;
         // Looks one level above the directory that holds this assembly, so an assembly in
         // Root\Lib leads to Root\Bin.
         string parentPath = Directory.GetParent(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)).FullName;

         DirectoryInfo directorySelected = new DirectoryInfo(parentPath + "\\Bin");

         if (directorySelected.Exists)
         {
            fileInfo = directorySelected.GetFiles("*.dll", SearchOption.TopDirectoryOnly);
            // Counts every DLL in the folder's top level, though the loop reads at most
            // MAX_NB_ASSEMBLIES of them.
            m_nbAssemblies = fileInfo.Length;
            if (m_nbAssemblies > 0)
            {
               for (int index = 0; (index < m_nbAssemblies) && (index < MAX_NB_ASSEMBLIES); index++)
               {
                  try
                  {
                     // ReflectionOnlyLoadFrom reads the metadata without running the assembly's
                     // code.
                     assy = Assembly.ReflectionOnlyLoadFrom(parentPath + "\\Bin\\" + fileInfo[index].Name);
                  }
                  catch (BadImageFormatException)
                  {
                     // A native DLL has no assembly metadata: it is listed by its file name alone.
                     m_strAssName[index] = Path.GetFileNameWithoutExtension(fileInfo[index].Name);
                     m_strAssVers[index] = string.Empty;
                     continue;
                  }

                  assyName = assy.GetName();
                  assyVersion = assyName.Version;

                  m_strAssName[index] = assyName.Name;
                  m_strAssVers[index] = assyVersion.ToString();
               }
            }
         }
      }
      #endregion About

      /// <summary>
      /// Virtual with an empty body, so a derived form can supply tab switching.
      /// </summary>
      public virtual void SetAppletActiveTab(string appletTab)
      {
      }

      /// <summary>
      /// Return current tab of the applet
      /// </summary>
      /// <returns></returns>
      public string AppletActiveTab()
      {
         // No active tab is tracked, so the result is always empty.
         return string.Empty;
      }

      /// <summary>
      /// Dummy function - not used
      /// </summary>
      /// <param name="stateStatusBar"></param>
      public void SetStatusBoxStatus(bool stateStatusBar)
      {
      }

      /// <summary>
      ///  Dummy function - not used
      /// </summary>
      /// <param name="stateStatusBar"></param>
      public void SetStatusBarStatus(bool stateStatusBar)
      {
      }
      /// <summary>
      /// Dummy function - alwais return visible
      /// </summary>
      /// <returns></returns>
      public bool StatusBarStatus()
      {
         return true;
      }
      /// <summary>
      /// Dummy function - alwais return visible
      /// </summary>
      /// <returns></returns>
      public bool StatusBoxStatus()
      {
         return true;
      }
   }
}
