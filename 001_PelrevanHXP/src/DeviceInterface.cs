/*
 * Wraps one controller reached through CommandInterfaceHXP.HXP. InitializeApplet opens a
 * connection to a host and port, reads the firmware version into ControllerVersion, and closes the
 * connection again, so later code reads the stored version rather than a live link. StopApplet
 * closes the instrument object once more if one was created. The other properties hold
 * identification and display settings that callers set and read.
 */
using System;

namespace Pelrevan.HXP
{
   public class DeviceInterface
   {
      CommandInterfaceHXP.HXP m_hxpInterface;

      private string m_controllerVersion = string.Empty;
      public string ControllerVersion
      {
         get { return m_controllerVersion; }
         set { m_controllerVersion = value; }
      }

      const int DEFAULT_TIMEOUT = 1000;
      int m_pollingInterval;
      public int PollingInterval
      {
         get { return m_pollingInterval; }
         set { m_pollingInterval = value; }
      }

      int m_nbDigits;
      public int NbDigits
      {
         get { return m_nbDigits; }
         set
         {
            m_nbDigits = value;
            // The format string follows the digit count, so 3 gives "F3" (three decimals); until
            // NbDigits is set it keeps the "F6" default below.
            m_strPrecisionFormat = "F" + value;
         }
      }

      string m_strPrecisionFormat = "F6";

      string m_shortName;
      public string ShortName
      {
         get { return m_shortName; }
         set { m_shortName = value; }
      }

      string m_instrumentKey;
      public string InstrumentKey
      {
         get { return m_instrumentKey; }
         set { m_instrumentKey = value; }
      }

      int m_axis;
      public int Axis
      {
         get { return m_axis; }
         set { m_axis = value; }
      }

      public DeviceInterface(string shortName)
      {
         ShortName = shortName;
      }

      public bool InitializeApplet(string deviceKey, int port, out string error)
      {
         bool connected = false;
         error = string.Empty;
         // Cleared first so a failed attempt leaves no version from an earlier call; HXPApplet
         // shows the controller row only when this is non-empty.
         m_controllerVersion = string.Empty;
         try
         {
            InstrumentKey = deviceKey;
            m_hxpInterface = new CommandInterfaceHXP.HXP();
            if (null != m_hxpInterface)
            {
               // A return of 0 means the open worked; any other value skips the version query,
               // leaving the result false and error empty.
               int ret = m_hxpInterface.OpenInstrument(deviceKey, port, DEFAULT_TIMEOUT);
               if (ret == 0)
               {
                  string buffer = string.Empty;
                  int result = m_hxpInterface.FirmwareVersionGet(out buffer, out error);
                  // Only -1 from the version query counts as failure; any other value is accepted
                  // and the reply is stored trimmed.
                  if (result == -1)
                     connected = false;
                  else
                  {
                     m_controllerVersion = buffer.Trim();
                     connected = true;
                  }
               }
               // Runs after the open attempt whatever it returned, so no connection stays open
               // once this method finishes normally.
               m_hxpInterface.CloseInstrument();
            }

         }
         catch (Exception)
         {
            // Any exception from the open or the version query turns into false; error keeps
            // whatever it held at that point.
            connected = false;
         }
         return connected;
      }

      public void StopApplet()
      {
         try
         {
             if (null != m_hxpInterface)
                 m_hxpInterface.CloseInstrument();
         }
         catch (System.NullReferenceException)
         {
         }
      }

      public enum m_progressCode : int
      {
         queryState = 1,
         queryPosition = 2,
         queryVelocity = 3,
         queryLimit = 4,
      }

      private void ManageResult(int queryResult, string errString, string command, string successMessage, string errorMessage)
      {
         if (false == IsQuerySuccess(queryResult))
         { }
         else
         { }
      }

      private bool IsQuerySuccess(int queryResult)
      {
         // Zero is the only result counted as success.
         return (0 == queryResult);
      }
   }
}
