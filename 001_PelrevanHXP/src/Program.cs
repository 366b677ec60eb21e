using System;
using System.Windows.Forms;

namespace Pelrevan.HXP
{
   /// <summary>
   /// Does the applet host's part: each "name=value" argument becomes one entry of the name and
   /// value arrays handed to StartApplet, for example "InstrumentKey=TCPIP::127.0.0.1::5001".
   /// </summary>
   static class Program
   {
      [STAThread]
      static void Main(string[] args)
      {
         string[] parameterName = new string[args.Length];
         string[] parameterValue = new string[args.Length];
         for (int i = 0; i < args.Length; i++)
         {
            int equal = args[i].IndexOf('=');
            parameterName[i] = (equal < 0) ? args[i] : args[i].Substring(0, equal);
            parameterValue[i] = (equal < 0) ? string.Empty : args[i].Substring(equal + 1);
         }

         Application.EnableVisualStyles();
         HXPApplet applet = new HXPApplet();
         applet.StartApplet(parameterName, parameterValue);
         Application.Run(applet);
      }
   }
}
