/*
 * Wraps the controller's extended-event and data-gathering commands as methods of the partial HXP
 * class. Each method first refuses to run when m_socket is null. Otherwise it builds a text
 * command of the form Name(arguments), sends it with m_socket.DeviceQuery, and decodes the
 * comma-separated reply, whose first field is an error code and whose later fields fill the out
 * parameters. Every method returns SUCCESS exactly when errstring is still empty at the end. The
 * methods share only the instance's socket, logger, log source, resource manager and the
 * command/response prefix strings used in trace lines. Any required order between calls, such as
 * configuring a trigger before starting it, is left to the caller and the controller.
 */
using System;

namespace CommandInterfaceHXP
{
    public partial class HXP
    {
        //************* Extended event handling *************
        public int EventWait(String PositionerName, String EventName, String EventParameter, out String errstring)
        {
            // errstring is the single source of the result: the final return yields SUCCESS only
            // while it stays empty, so each error branch below must put non-empty text into it.
            errstring = String.Empty;
            // Port closed ?
            if (m_socket == null)
            {
                // With no connection the "Error_001" resource text is returned at once, and no
                // command is built or sent.
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            String sTemp = "EventWait";
            // Each argument is trimmed and joined with commas, so Trim needs all three strings to
            // be non-null. For example " A ", "B", " C" gives "EventWait(A,B,C)".
            String sTemp2 = PositionerName.Trim() + "," + EventName.Trim() + "," + EventParameter.Trim();
            String sCmd = sTemp + "(" + sTemp2;
            sCmd += ")";
            String sRead = String.Empty;
            // DeviceQuery sends the command and returns the reply text in sRead. Its return code
            // selects between the reply-decoding branch and the failure branch below.
            int iRc = m_socket.DeviceQuery(sCmd, out sRead);
            if (iRc == SUCCESS)
            {
                // An empty reply counts as a protocol error. LogResponseError assigns errstring
                // through its out parameter with the "Error_005" text, so the call returns
                // FAILURE.
                if (sRead.Length > 0)
                {
                    // The reply is trimmed before it is logged and split, so surrounding
                    // whitespace, such as a line ending, does not stay in the last field.
                    sRead = sRead.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + sCmd + "\n" + m_getResourceResponseStr + sRead);
                    int iErrorCode = 0;
                    char[] delimiters = new char[] { ',' };
                    // The reply is split on every comma. A reply of "0," still yields two fields,
                    // "0" and "", and is treated as success.
                    String[] strArray = sRead.Split(delimiters);
                    // A reply with only one field, for example "-3", is copied whole into
                    // errstring, and the call fails with that text.
                    if (strArray.Length >= 2)
                    {
                        // TryParse leaves iErrorCode at 0 when the first field is not an integer,
                        // so only a parsed non-zero code becomes the error. For example, "-4,x"
                        // gives errstring "-4".
                        Int32.TryParse(strArray[0], out iErrorCode);
                        if (iErrorCode != 0)
                            errstring = iErrorCode.ToString();
                    }
                    else
                        errstring = sRead;
                }
                else
                    LogResponseError("Error_005", out errstring, sCmd, sRead);
            }
            else if (iRc == FAILURE)
            {
                // In the failure branch any reply text is logged as an error and returned as
                // errstring. With no text, the "Error_007" resource string is used instead.
                if (sRead.Length > 0)
                {
                    m_logData.Error(m_logSource, sRead);
                    errstring = sRead;
                }
                else
                    errstring = m_resManager.GetString("Error_007");
            }
           
            // Because only errstring is tested here, a zero error code with any number of further
            // fields returns SUCCESS.
            return (String.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
        }
        /// <summary>
        /// The five arrays are parallel: entry i of each one describes one trigger item.
        /// ExtendedEventName sets the count, so each parameter array needs at least that many
        /// non-null entries, or indexing or Trim throws before anything is sent.
        /// </summary>
        public int EventExtendedConfigurationTriggerSet(String[] ExtendedEventName, String[] EventParameter1, String[] EventParameter2, String[] EventParameter3, String[] EventParameter4, out String errstring)
        {
            errstring = String.Empty;
            // The count is read before the socket check, so a null ExtendedEventName throws even
            // when no connection is open.
            int i_ExtendedEventName = ExtendedEventName.Length;
            // Port closed ?
            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            String sTemp = "EventExtendedConfigurationTriggerSet";
            String sTemp2 = String.Empty;
            // sCmd is left open after the parenthesis, so the loop can append items before the
            // closing parenthesis is added.
            String sCmd = sTemp + "(" + sTemp2;
            String sItem = String.Empty;
            
            for (int i = 0; i < i_ExtendedEventName; i++)
            {
                // One item is five trimmed fields joined by commas: the event name followed by its
                // four parameters.
                sItem = ExtendedEventName[i].Trim() + "," + EventParameter1[i].Trim() + "," + EventParameter2[i].Trim() + "," + EventParameter3[i].Trim() + "," + EventParameter4[i].Trim();
                // sTemp2 is always empty here, so this test only suppresses the comma before the
                // first item. Two items n1/a/b/c/d and n2/e/f/g/h produce
                // "EventExtendedConfigurationTriggerSet(n1,a,b,c,d,n2,e,f,g,h)".
                if (!(i == 0 && String.IsNullOrEmpty(sTemp2)))
                    sCmd += ",";
                sCmd += sItem;
            }
            // With an empty ExtendedEventName the loop adds nothing, and the command sent is
            // "EventExtendedConfigurationTriggerSet()".
            sCmd += ")";
          
            String sRead = String.Empty;
            int iRc = m_socket.DeviceQuery(sCmd, out sRead);
            if (iRc == SUCCESS)
            {
                if (sRead.Length > 0)
                {
                    sRead = sRead.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + sCmd + "\n" + m_getResourceResponseStr + sRead);
                    int iErrorCode = 0;
                    char[] delimiters = new char[] { ',' };
                    String[] strArray = sRead.Split(delimiters);
                    if (strArray.Length >= 2)
                    {
                        // For this setter any fields after the error code are ignored; only the
                        // code decides the result.
                        Int32.TryParse(strArray[0], out iErrorCode);
                        if (iErrorCode != 0)
                            errstring = iErrorCode.ToString();
                    }
                    else
                        errstring = sRead;
                }
                else
                    LogResponseError("Error_005", out errstring, sCmd, sRead);
            }
            else if (iRc == FAILURE)
            {
                if (sRead.Length > 0)
                {
                    m_logData.Error(m_logSource, sRead);
                    errstring = sRead;
                }
                else
                    errstring = m_resManager.GetString("Error_007");
            }
           
            return (String.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
        }
        public int EventExtendedConfigurationTriggerGet(out String EventTriggerConfiguration, out String errstring)
        {
            errstring = String.Empty;
            // The output starts empty, and it stays empty on every failure path, so callers should
            // test the return value before using it.
            EventTriggerConfiguration = String.Empty;
            // Port closed ?
            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            String sTemp = "EventExtendedConfigurationTriggerGet";
            // The "char*" marker fills the output-argument slot of the command, giving
            // "EventExtendedConfigurationTriggerGet(char*)". The value comes back as the field
            // after the error code.
            String sTemp2 = "char*";
            String sCmd = sTemp + "(" + sTemp2;
            sCmd += ")";
            String sRead = String.Empty;
            int iRc = m_socket.DeviceQuery(sCmd, out sRead);
            if (iRc == SUCCESS)
            {
                if (sRead.Length > 0)
                {
                    sRead = sRead.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + sCmd + "\n" + m_getResourceResponseStr + sRead);
                    int iErrorCode = 0;
                    char[] delimiters = new char[] { ',' };
                    String[] strArray = sRead.Split(delimiters);
                    if (strArray.Length >= 2)
                    {
                        Int32.TryParse(strArray[0], out iErrorCode);
                        if (iErrorCode != 0)
                            errstring = iErrorCode.ToString();
                        else
                        {
                            // Only the second field of the reply is kept, trimmed, and only when
                            // the error code parsed as zero.
                            EventTriggerConfiguration = strArray[1].Trim();
                        }
                    }
                    else
                        errstring = sRead;
                }
                else
                    LogResponseError("Error_005", out errstring, sCmd, sRead);
            }
            else if (iRc == FAILURE)
            {
                if (sRead.Length > 0)
                {
                    m_logData.Error(m_logSource, sRead);
                    errstring = sRead;
                }
                else
                    errstring = m_resManager.GetString("Error_007");
            }
           
            return (String.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
        }
        /// <summary>
        /// The command is built the same way as in EventExtendedConfigurationTriggerSet, with
        /// ExtendedActionName setting the item count. Each ActionParameter array must be at least
        /// that long, with non-null entries.
        /// </summary>
        public int EventExtendedConfigurationActionSet(String[] ExtendedActionName, String[] ActionParameter1, String[] ActionParameter2, String[] ActionParameter3, String[] ActionParameter4, out String errstring)
        {
            errstring = String.Empty;
            int i_ExtendedActionName = ExtendedActionName.Length;
            // Port closed ?
            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            String sTemp = "EventExtendedConfigurationActionSet";
            String sTemp2 = String.Empty;
            String sCmd = sTemp + "(" + sTemp2;
            String sItem = String.Empty;
            
            for (int i = 0; i < i_ExtendedActionName; i++)
            {
                // One item is the action name and its four trimmed parameters, comma-joined. Items
                // are separated by a further comma, so the controller receives one flat
                // comma-separated list.
                sItem = ExtendedActionName[i].Trim() + "," + ActionParameter1[i].Trim() + "," + ActionParameter2[i].Trim() + "," + ActionParameter3[i].Trim() + "," + ActionParameter4[i].Trim();
                if (!(i == 0 && String.IsNullOrEmpty(sTemp2)))
                    sCmd += ",";
                sCmd += sItem;
            }
            sCmd += ")";
          
            String sRead = String.Empty;
            int iRc = m_socket.DeviceQuery(sCmd, out sRead);
            if (iRc == SUCCESS)
            {
                if (sRead.Length > 0)
                {
                    sRead = sRead.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + sCmd + "\n" + m_getResourceResponseStr + sRead);
                    int iErrorCode = 0;
                    char[] delimiters = new char[] { ',' };
                    String[] strArray = sRead.Split(delimiters);
                    if (strArray.Length >= 2)
                    {
                        // As with the trigger setter, a zero code with any trailing fields is
                        // success.
                        Int32.TryParse(strArray[0], out iErrorCode);
                        if (iErrorCode != 0)
                            errstring = iErrorCode.ToString();
                    }
                    else
                        errstring = sRead;
                }
                else
                    LogResponseError("Error_005", out errstring, sCmd, sRead);
            }
            else if (iRc == FAILURE)
            {
                if (sRead.Length > 0)
                {
                    m_logData.Error(m_logSource, sRead);
                    errstring = sRead;
                }
                else
                    errstring = m_resManager.GetString("Error_007");
            }
           
            return (String.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
        }
        public int EventExtendedConfigurationActionGet(out String ActionConfiguration, out String errstring)
        {
            errstring = String.Empty;
            // ActionConfiguration stays empty unless a reply with a zero error code and a second
            // field arrives.
            ActionConfiguration = String.Empty;
            // Port closed ?
            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            String sTemp = "EventExtendedConfigurationActionGet";
            // The "char*" marker requests the action configuration text:
            // "EventExtendedConfigurationActionGet(char*)".
            String sTemp2 = "char*";
            String sCmd = sTemp + "(" + sTemp2;
            sCmd += ")";
            String sRead = String.Empty;
            int iRc = m_socket.DeviceQuery(sCmd, out sRead);
            if (iRc == SUCCESS)
            {
                if (sRead.Length > 0)
                {
                    sRead = sRead.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + sCmd + "\n" + m_getResourceResponseStr + sRead);
                    int iErrorCode = 0;
                    char[] delimiters = new char[] { ',' };
                    String[] strArray = sRead.Split(delimiters);
                    if (strArray.Length >= 2)
                    {
                        Int32.TryParse(strArray[0], out iErrorCode);
                        if (iErrorCode != 0)
                            errstring = iErrorCode.ToString();
                        else
                        {
                            // The trimmed second reply field becomes the action configuration.
                            ActionConfiguration = strArray[1].Trim();
                        }
                    }
                    else
                        errstring = sRead;
                }
                else
                    LogResponseError("Error_005", out errstring, sCmd, sRead);
            }
            else if (iRc == FAILURE)
            {
                if (sRead.Length > 0)
                {
                    m_logData.Error(m_logSource, sRead);
                    errstring = sRead;
                }
                else
                    errstring = m_resManager.GetString("Error_007");
            }
           
            return (String.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
        }
        public int EventExtendedStart(out int ID, out String errstring)
        {
            errstring = String.Empty;
            // ID starts at Int32.MinValue, so a failed call leaves that value in place of a real
            // identifier.
            ID = Int32.MinValue;
            // Port closed ?
            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            String sTemp = "EventExtendedStart";
            // The "int*" marker occupies the slot of the integer output, giving
            // "EventExtendedStart(int*)".
            String sTemp2 = "int*";
            String sCmd = sTemp + "(" + sTemp2;
            sCmd += ")";
            String sRead = String.Empty;
            int iRc = m_socket.DeviceQuery(sCmd, out sRead);
            if (iRc == SUCCESS)
            {
                if (sRead.Length > 0)
                {
                    sRead = sRead.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + sCmd + "\n" + m_getResourceResponseStr + sRead);
                    int iErrorCode = 0;
                    char[] delimiters = new char[] { ',' };
                    String[] strArray = sRead.Split(delimiters);
                    if (strArray.Length >= 2)
                    {
                        Int32.TryParse(strArray[0], out iErrorCode);
                        if (iErrorCode != 0)
                            errstring = iErrorCode.ToString();
                        else
                        {
                            // Int32.Parse with NumberStyles.Any and the invariant number format
                            // turns the second field into the ID; a reply of "0,12" yields ID 12.
                            // A second field that cannot be parsed throws a FormatException out of
                            // the method instead of returning FAILURE.
                            ID = Int32.Parse(strArray[1].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                        }
                    }
                    else
                        errstring = sRead;
                }
                else
                    LogResponseError("Error_005", out errstring, sCmd, sRead);
            }
            else if (iRc == FAILURE)
            {
                if (sRead.Length > 0)
                {
                    m_logData.Error(m_logSource, sRead);
                    errstring = sRead;
                }
                else
                    errstring = m_resManager.GetString("Error_007");
            }
           
            return (String.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
        }
        public int EventExtendedAllGet(out String EventActionConfigurations, out String errstring)
        {
            errstring = String.Empty;
            // The combined configuration text starts empty and is filled only on a zero error
            // code.
            EventActionConfigurations = String.Empty;
            // Port closed ?
            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            String sTemp = "EventExtendedAllGet";
            // "EventExtendedAllGet(char*)" asks for all configured event/action entries in one
            // text output.
            String sTemp2 = "char*";
            String sCmd = sTemp + "(" + sTemp2;
            sCmd += ")";
            String sRead = String.Empty;
            int iRc = m_socket.DeviceQuery(sCmd, out sRead);
            if (iRc == SUCCESS)
            {
                if (sRead.Length > 0)
                {
                    sRead = sRead.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + sCmd + "\n" + m_getResourceResponseStr + sRead);
                    int iErrorCode = 0;
                    char[] delimiters = new char[] { ',' };
                    String[] strArray = sRead.Split(delimiters);
                    if (strArray.Length >= 2)
                    {
                        Int32.TryParse(strArray[0], out iErrorCode);
                        if (iErrorCode != 0)
                            errstring = iErrorCode.ToString();
                        else
                        {
                            // The trimmed second field is stored as the whole result.
                            EventActionConfigurations = strArray[1].Trim();
                        }
                    }
                    else
                        errstring = sRead;
                }
                else
                    LogResponseError("Error_005", out errstring, sCmd, sRead);
            }
            else if (iRc == FAILURE)
            {
                if (sRead.Length > 0)
                {
                    m_logData.Error(m_logSource, sRead);
                    errstring = sRead;
                }
                else
                    errstring = m_resManager.GetString("Error_007");
            }
           
            return (String.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
        }
        public int EventExtendedGet(Int32 ID, out String EventTriggerConfiguration, out String ActionConfiguration, out String errstring)
        {
            errstring = String.Empty;
            EventTriggerConfiguration = String.Empty;
            // Both outputs start empty, and both are set together or not at all.
            ActionConfiguration = String.Empty;
            // Port closed ?
            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            String sTemp = "EventExtendedGet";
            // The ID is written with the invariant culture's number format, followed by two "char*"
            // markers that ask for the trigger and action texts.
            String sTemp2 = ID.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat) + ",char*,char*";
            String sCmd = sTemp + "(" + sTemp2;
            sCmd += ")";
            String sRead = String.Empty;
            int iRc = m_socket.DeviceQuery(sCmd, out sRead);
            if (iRc == SUCCESS)
            {
                if (sRead.Length > 0)
                {
                    sRead = sRead.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + sCmd + "\n" + m_getResourceResponseStr + sRead);
                    int iErrorCode = 0;
                    char[] delimiters = new char[] { ',' };
                    String[] strArray = sRead.Split(delimiters);
                    // This reply must carry three fields: the code, the trigger text and the
                    // action text. A reply of "0,T,A" sets EventTriggerConfiguration to "T" and
                    // ActionConfiguration to "A", while a two-field reply is copied whole into
                    // errstring.
                    if (strArray.Length >= 3)
                    {
                        Int32.TryParse(strArray[0], out iErrorCode);
                        if (iErrorCode != 0)
                            errstring = iErrorCode.ToString();
                        else
                        {
                            EventTriggerConfiguration = strArray[1].Trim();
                            ActionConfiguration = strArray[2].Trim();
                        }
                    }
                    else
                        errstring = sRead;
                }
                else
                    LogResponseError("Error_005", out errstring, sCmd, sRead);
            }
            else if (iRc == FAILURE)
            {
                if (sRead.Length > 0)
                {
                    m_logData.Error(m_logSource, sRead);
                    errstring = sRead;
                }
                else
                    errstring = m_resManager.GetString("Error_007");
            }
           
            return (String.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
        }
        public int EventExtendedRemove(Int32 ID, out String errstring)
        {
            errstring = String.Empty;
            // Port closed ?
            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            String sTemp = "EventExtendedRemove";
            // The ID is formatted with the invariant culture, so ID 7 always becomes
            // "EventExtendedRemove(7)", whatever the current culture.
            String sTemp2 = ID.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
            String sCmd = sTemp + "(" + sTemp2;
            sCmd += ")";
            String sRead = String.Empty;
            int iRc = m_socket.DeviceQuery(sCmd, out sRead);
            if (iRc == SUCCESS)
            {
                if (sRead.Length > 0)
                {
                    sRead = sRead.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + sCmd + "\n" + m_getResourceResponseStr + sRead);
                    int iErrorCode = 0;
                    char[] delimiters = new char[] { ',' };
                    String[] strArray = sRead.Split(delimiters);
                    // A zero code means success; nothing else in the reply is read.
                    if (strArray.Length >= 2)
                    {
                        Int32.TryParse(strArray[0], out iErrorCode);
                        if (iErrorCode != 0)
                            errstring = iErrorCode.ToString();
                    }
                    else
                        errstring = sRead;
                }
                else
                    LogResponseError("Error_005", out errstring, sCmd, sRead);
            }
            else if (iRc == FAILURE)
            {
                if (sRead.Length > 0)
                {
                    m_logData.Error(m_logSource, sRead);
                    errstring = sRead;
                }
                else
                    errstring = m_resManager.GetString("Error_007");
            }
           
            return (String.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
        }
        public int EventExtendedWait(out String errstring)
        {
            errstring = String.Empty;
            // Port closed ?
            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            String sTemp = "EventExtendedWait";
            // The command takes no arguments, so it is sent as "EventExtendedWait()".
            String sTemp2 = String.Empty;
            String sCmd = sTemp + "(" + sTemp2;
            sCmd += ")";
            String sRead = String.Empty;
            int iRc = m_socket.DeviceQuery(sCmd, out sRead);
            if (iRc == SUCCESS)
            {
                if (sRead.Length > 0)
                {
                    sRead = sRead.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + sCmd + "\n" + m_getResourceResponseStr + sRead);
                    int iErrorCode = 0;
                    char[] delimiters = new char[] { ',' };
                    String[] strArray = sRead.Split(delimiters);
                    if (strArray.Length >= 2)
                    {
                        // The wait's outcome is judged only by the error code in the reply, in the
                        // same way as the other commands here.
                        Int32.TryParse(strArray[0], out iErrorCode);
                        if (iErrorCode != 0)
                            errstring = iErrorCode.ToString();
                    }
                    else
                        errstring = sRead;
                }
                else
                    LogResponseError("Error_005", out errstring, sCmd, sRead);
            }
            else if (iRc == FAILURE)
            {
                if (sRead.Length > 0)
                {
                    m_logData.Error(m_logSource, sRead);
                    errstring = sRead;
                }
                else
                    errstring = m_resManager.GetString("Error_007");
            }
           
            return (String.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
        }

        //************* Gathering *************
        public int GatheringConfigurationGet(out String Type, out String errstring)
        {
            errstring = String.Empty;
            // Type starts empty and receives the trimmed second reply field on success.
            Type = String.Empty;
            // Port closed ?
            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            String sTemp = "GatheringConfigurationGet";
            // The "char*" marker requests the current gathering configuration:
            // "GatheringConfigurationGet(char*)".
            String sTemp2 = "char*";
            String sCmd = sTemp + "(" + sTemp2;
            sCmd += ")";
            String sRead = String.Empty;
            int iRc = m_socket.DeviceQuery(sCmd, out sRead);
            if (iRc == SUCCESS)
            {
                if (sRead.Length > 0)
                {
                    sRead = sRead.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + sCmd + "\n" + m_getResourceResponseStr + sRead);
                    int iErrorCode = 0;
                    char[] delimiters = new char[] { ',' };
                    String[] strArray = sRead.Split(delimiters);
                    if (strArray.Length >= 2)
                    {
                        Int32.TryParse(strArray[0], out iErrorCode);
                        if (iErrorCode != 0)
                            errstring = iErrorCode.ToString();
                        else
                        {
                            // Only the text up to the next comma in the reply lands in Type,
                            // because the reply was split on every comma.
                            Type = strArray[1].Trim();
                        }
                    }
                    else
                        errstring = sRead;
                }
                else
                    LogResponseError("Error_005", out errstring, sCmd, sRead);
            }
            else if (iRc == FAILURE)
            {
                if (sRead.Length > 0)
                {
                    m_logData.Error(m_logSource, sRead);
                    errstring = sRead;
                }
                else
                    errstring = m_resManager.GetString("Error_007");
            }
           
            return (String.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
        }
        public int GatheringConfigurationSet(String[] Type, out String errstring)
        {
            errstring = String.Empty;
            // The array length is read before the socket check, so a null Type array throws even
            // without a connection.
            int i_Type = Type.Length;
            // Port closed ?
            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            String sTemp = "GatheringConfigurationSet";
            String sTemp2 = String.Empty;
            String sCmd = sTemp + "(" + sTemp2;
            String sItem = String.Empty;
            
            for (int i = 0; i < i_Type; i++)
            {
                // Each entry is trimmed and added as its own comma-separated argument, so ["X", "
                // Y "] yields "GatheringConfigurationSet(X,Y)". A null entry makes Trim throw.
                sItem = Type[i].Trim();
                if (!(i == 0 && String.IsNullOrEmpty(sTemp2)))
                    sCmd += ",";
                sCmd += sItem;
            }
            // An empty Type array sends "GatheringConfigurationSet()".
            sCmd += ")";
          
            String sRead = String.Empty;
            int iRc = m_socket.DeviceQuery(sCmd, out sRead);
            if (iRc == SUCCESS)
            {
                if (sRead.Length > 0)
                {
                    sRead = sRead.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + sCmd + "\n" + m_getResourceResponseStr + sRead);
                    int iErrorCode = 0;
                    char[] delimiters = new char[] { ',' };
                    String[] strArray = sRead.Split(delimiters);
                    if (strArray.Length >= 2)
                    {
                        Int32.TryParse(strArray[0], out iErrorCode);
                        if (iErrorCode != 0)
                            errstring = iErrorCode.ToString();
                    }
                    else
                        errstring = sRead;
                }
                else
                    LogResponseError("Error_005", out errstring, sCmd, sRead);
            }
            else if (iRc == FAILURE)
            {
                if (sRead.Length > 0)
                {
                    m_logData.Error(m_logSource, sRead);
                    errstring = sRead;
                }
                else
                    errstring = m_resManager.GetString("Error_007");
            }
           
            return (String.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
        }
        public int GatheringCurrentNumberGet(out Int32 CurrentNumber, out Int32 MaximumSamplesNumber, out String errstring)
        {
            errstring = String.Empty;
            // Both counters start at Int32.MinValue, so a failed call is visible in the outputs as
            // well as in the return code.
            CurrentNumber = Int32.MinValue;
            MaximumSamplesNumber = Int32.MinValue;
            // Port closed ?
            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            String sTemp = "GatheringCurrentNumberGet";
            // Two "int*" markers occupy the two integer output slots, giving
            // "GatheringCurrentNumberGet(int*,int*)".
            String sTemp2 = "int*,int*";
            String sCmd = sTemp + "(" + sTemp2;
            sCmd += ")";
            String sRead = String.Empty;
            int iRc = m_socket.DeviceQuery(sCmd, out sRead);
            if (iRc == SUCCESS)
            {
                if (sRead.Length > 0)
                {
                    sRead = sRead.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + sCmd + "\n" + m_getResourceResponseStr + sRead);
                    int iErrorCode = 0;
                    char[] delimiters = new char[] { ',' };
                    String[] strArray = sRead.Split(delimiters);
                    // Three fields are required. For example, "0,150,1000" sets CurrentNumber to
                    // 150 and MaximumSamplesNumber to 1000.
                    if (strArray.Length >= 3)
                    {
                        Int32.TryParse(strArray[0], out iErrorCode);
                        if (iErrorCode != 0)
                            errstring = iErrorCode.ToString();
                        else
                        {
                            // The parse uses the invariant number format. A non-numeric field
                            // throws here, and if that happens MaximumSamplesNumber keeps
                            // Int32.MinValue.
                            CurrentNumber = Int32.Parse(strArray[1].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);

                            // The third field holds the maximum sample count and is parsed the
                            // same way.
                            MaximumSamplesNumber = Int32.Parse(strArray[2].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                        }
                    }
                    else
                        errstring = sRead;
                }
                else
                    LogResponseError("Error_005", out errstring, sCmd, sRead);
            }
            else if (iRc == FAILURE)
            {
                if (sRead.Length > 0)
                {
                    m_logData.Error(m_logSource, sRead);
                    errstring = sRead;
                }
                else
                    errstring = m_resManager.GetString("Error_007");
            }
           
            return (String.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
        }
        public int GatheringStopAndSave(out String errstring)
        {
            errstring = String.Empty;
            // Port closed ?
            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            // No arguments are sent: "GatheringStopAndSave()".
            String sTemp = "GatheringStopAndSave";
            String sTemp2 = String.Empty;
            String sCmd = sTemp + "(" + sTemp2;
            sCmd += ")";
            String sRead = String.Empty;
            int iRc = m_socket.DeviceQuery(sCmd, out sRead);
            if (iRc == SUCCESS)
            {
                if (sRead.Length > 0)
                {
                    sRead = sRead.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + sCmd + "\n" + m_getResourceResponseStr + sRead);
                    int iErrorCode = 0;
                    char[] delimiters = new char[] { ',' };
                    String[] strArray = sRead.Split(delimiters);
                    if (strArray.Length >= 2)
                    {
                        // A zero code means the command succeeded; the rest of the reply is not
                        // read.
                        Int32.TryParse(strArray[0], out iErrorCode);
                        if (iErrorCode != 0)
                            errstring = iErrorCode.ToString();
                    }
                    else
                        errstring = sRead;
                }
                else
                    LogResponseError("Error_005", out errstring, sCmd, sRead);
            }
            else if (iRc == FAILURE)
            {
                if (sRead.Length > 0)
                {
                    m_logData.Error(m_logSource, sRead);
                    errstring = sRead;
                }
                else
                    errstring = m_resManager.GetString("Error_007");
            }
           
            return (String.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
        }
        public int GatheringDataAcquire(out String errstring)
        {
            errstring = String.Empty;
            // Port closed ?
            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            // No arguments are sent: "GatheringDataAcquire()".
            String sTemp = "GatheringDataAcquire";
            String sTemp2 = String.Empty;
            String sCmd = sTemp + "(" + sTemp2;
            sCmd += ")";
            String sRead = String.Empty;
            int iRc = m_socket.DeviceQuery(sCmd, out sRead);
            if (iRc == SUCCESS)
            {
                if (sRead.Length > 0)
                {
                    sRead = sRead.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + sCmd + "\n" + m_getResourceResponseStr + sRead);
                    int iErrorCode = 0;
                    char[] delimiters = new char[] { ',' };
                    String[] strArray = sRead.Split(delimiters);
                    if (strArray.Length >= 2)
                    {
                        // The same code check as the other commands decides success.
                        Int32.TryParse(strArray[0], out iErrorCode);
                        if (iErrorCode != 0)
                            errstring = iErrorCode.ToString();
                    }
                    else
                        errstring = sRead;
                }
                else
                    LogResponseError("Error_005", out errstring, sCmd, sRead);
            }
            else if (iRc == FAILURE)
            {
                if (sRead.Length > 0)
                {
                    m_logData.Error(m_logSource, sRead);
                    errstring = sRead;
                }
                else
                    errstring = m_resManager.GetString("Error_007");
            }
           
            return (String.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
        }
        /// <summary>
        /// IndexPoint is sent as written in the invariant culture's number format, followed by a
        /// "char*" marker asking for one buffer line.
        /// </summary>
        public int GatheringDataGet(int IndexPoint, out String DataBufferLine, out String errstring)
        {
            errstring = String.Empty;
            // DataBufferLine stays empty unless the reply's error code is zero and a second field
            // exists.
            DataBufferLine = String.Empty;
            // Port closed ?
            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            String sTemp = "GatheringDataGet";
            // For IndexPoint 5 the command is "GatheringDataGet(5,char*)". The invariant format
            // keeps the index free of culture-specific group separators.
            String sTemp2 = IndexPoint.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat) + ",char*";
            String sCmd = sTemp + "(" + sTemp2;
            sCmd += ")";
            String sRead = String.Empty;
            int iRc = m_socket.DeviceQuery(sCmd, out sRead);
            if (iRc == SUCCESS)
            {
                if (sRead.Length > 0)
                {
                    sRead = sRead.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + sCmd + "\n" + m_getResourceResponseStr + sRead);
                    int iErrorCode = 0;
                    char[] delimiters = new char[] { ',' };
                    String[] strArray = sRead.Split(delimiters);
                    if (strArray.Length >= 2)
                    {
                        // A non-zero code such as "-8,..." becomes errstring "-8", and the buffer
                        // line stays empty.
                        Int32.TryParse(strArray[0], out iErrorCode);
                        if (iErrorCode != 0)
                            errstring = iErrorCode.ToString();
                        else
                        {
                            // Only the second field is returned, so a buffer line that itself
                            // contains commas arrives cut at its first comma.
                            DataBufferLine = strArray[1].Trim();
                        }
                    }
                    else
                        errstring = sRead;
                }
                else
                    LogResponseError("Error_005", out errstring, sCmd, sRead);
            }
            else if (iRc == FAILURE)
            {
                if (sRead.Length > 0)
                {
                    m_logData.Error(m_logSource, sRead);
                    errstring = sRead;
                }
                else
                    errstring = m_resManager.GetString("Error_007");
            }
           
            // The result again depends only on whether errstring was filled along the way.
            return (String.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
        }
    }
}
