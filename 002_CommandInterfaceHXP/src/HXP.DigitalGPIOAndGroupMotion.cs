/*
 * Builds text commands of the form Name(arg,...) for a motion controller and sends each one
 * through m_socket.DeviceQuery. It then splits the comma-separated reply into an error string and
 * out values. Every public method runs the same sequence: reset its outputs, stop early when
 * m_socket is null, assemble the query, send it, and interpret the reply. The reply's first field
 * is a status code. A non-zero code is passed back as text in errstring; zero lets the method
 * parse the later fields into its out parameters, whose slots in the query are marked by int* or
 * double* placeholders. The int result is decided only by whether errstring ended up empty, and
 * the methods share m_socket, m_resManager, m_logData and the number format m_strPrecision.
 */
using System;
using System.Text;
using System.Globalization;

using System.Net.Sockets;
using System.Resources;

using Pelrevan.Communication.TCPIP;
using Diagnostics.Logging.Applet;

namespace CommandInterfaceHXP
{
    public partial class HXP
    {
        /// <summary>Read/Write a digital I/O pin</summary>
        /// <param name="GPIOName">GPIOx by default</param>
        /// <param name="DigitalValue">position value</param>
        /// <param name="errstring">error result sring</param>
        /// <return>0 (OK), or -1 (ERROR)</return>
        public int GPIODigitalGet(string GPIOName, out int DigitalValue, out string errstring)
        {
            // The outputs are reset before anything else, so every early return leaves
            // DigitalValue at Int32.MinValue, which marks that no value was read.
            errstring = string.Empty;
            DigitalValue = Int32.MinValue;

            // With no connection object, nothing is sent and errstring takes the Error_001
            // resource text at once.
            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }

            string function = "GPIODigitalGet";
            // Trim runs on the name, so a null GPIOName throws NullReferenceException here. The
            // "int*" slot asks for the pin value in the reply; " GPIO2 " gives the query
            // GPIODigitalGet(GPIO2,int*).
            string param = GPIOName.Trim() + ",int*";
            string query = function + "(" + param;
            query = query + ")";

            string response = string.Empty;
            // DeviceQuery returns the reply text through response, and its return code picks which
            // branch below reads that text. Any return value other than SUCCESS or FAILURE leaves
            // errstring empty, so the method then reports SUCCESS.
            int ret = m_socket.DeviceQuery(query, out response);
            if (ret == SUCCESS)
            {
                // An empty reply is never parsed; LogResponseError, keyed by Error_005, assigns
                // errstring through its out parameter.
                if (response.Length > 0)
                {
                    response = response.Trim();
                    // Only non-empty replies reach the trace, with the command and the trimmed
                    // reply on separate lines.
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + query + "\n" + m_getResourceResponseStr + response);

                    int errorCode = 0;
                    string[] resp = response.Split(',');
                    // A status field and a value field are both required. A reply with no comma,
                    // such as a bare "0", goes to the else branch and is returned whole as
                    // errstring, which makes the call fail.
                    if (resp.Length >= 2)
                    {
                        // The first field is the controller's status code. A field that cannot be
                        // parsed leaves errorCode at 0, so it is treated as success.
                        Int32.TryParse(resp[0], out errorCode);
                        // Worked case: the reply "0,1" gives errorCode 0 and DigitalValue 1. The
                        // reply "-17,0" sets errstring to "-17" and leaves DigitalValue at
                        // Int32.MinValue.
                        if (errorCode != 0)
                        {
                            errstring = errorCode.ToString();        // get error code
                        }
                        else
                        {
                            // Int32.Parse throws FormatException or OverflowException on a value
                            // field that is not an integer in range, and nothing in this method
                            // catches it.
                            DigitalValue = Int32.Parse(resp[1].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
                        }
                    }
                    else
                        errstring = response;
                }
                else
                {
                    LogResponseError("Error_005", out errstring,query, response);
                }
            }
            else if (ret == FAILURE)
            {
                // When the query itself failed, any reply text is logged as an error and passed
                // back unchanged; with no text, the Error_007 resource message is used instead.
                if (response.Length <= 0)
                {
                    errstring = m_resManager.GetString("Error_007");
                }
                else
                {
                    m_logData.Error(m_logSource, response);
                    errstring = response;
                }
            }

            // The result looks only at errstring: any text set above means FAILURE and an empty
            // string means SUCCESS.
            return (string.IsNullOrEmpty(errstring)) ? SUCCESS : FAILURE;
        }

        /// <summary>Set or toggle digital I/O pin</summary>
        /// <param name="GPIOName">GPIOx by default</param>
        /// <param name="Mask">O=Actual bit value not changed, 1=bit not changed</param>
        /// <param name="DigitalOutputValue">new status of GPIO pins</param>
        /// <param name="errstring">error result sring</param>
        /// <return>0 (OK), or -1 (ERROR)</return>
        public int GPIODigitalSet(string GPIOName, int Mask, int DigitalOutputValue, out string errstring)
        {
            // Only errstring is an output here, so there is no sentinel value to clear.
            errstring = string.Empty;

            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }

            string function = "GPIODigitalSet";
            // Mask and value are written as decimal integers in the invariant culture. For
            // example, "GPIO3" with Mask 255 and value 16 gives GPIODigitalSet(GPIO3,255,16), and
            // a negative int keeps its minus sign.
            string param = GPIOName.Trim() + "," + Mask.ToString(CultureInfo.InvariantCulture.NumberFormat) + "," + DigitalOutputValue.ToString(CultureInfo.InvariantCulture.NumberFormat);
            string query = function + "(" + param;
            query = query + ")";

            string response = string.Empty;
            // Same send-and-check path as the read method, but this reply carries no data worth
            // keeping.
            int ret = m_socket.DeviceQuery(query, out response);
            if (ret == SUCCESS)
            {
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + query + "\n" + m_getResourceResponseStr + response);

                    int errorCode = 0;
                    string[] resp = response.Split(',');
                    // A successful set still needs two comma-separated fields. Only the status in
                    // resp[0] is checked and later fields are ignored, which is why the
                    // zero-status branch is empty.
                    if (resp.Length >= 2)
                    {
                        Int32.TryParse(resp[0], out errorCode);
                        if (errorCode != 0)
                        {
                            errstring = errorCode.ToString();        // get error code
                        }
                        else
                        {
                        }
                    }
                    else
                        errstring = response;
                }
                else
                {
                    LogResponseError("Error_005", out errstring,query, response);
                }
            }
            else if (ret == FAILURE)
            {
                // A failed query with no reply text falls back to the Error_007 resource;
                // otherwise the controller's own text becomes the error.
                if (response.Length <= 0)
                {
                    errstring = m_resManager.GetString("Error_007");
                }
                else
                {
                    m_logData.Error(m_logSource, response);
                    errstring = response;
                }
            }

            // A non-empty errstring from any branch above turns into FAILURE.
            return (string.IsNullOrEmpty(errstring)) ? SUCCESS : FAILURE;
        }

        /// <summary>Read the corrector output (position and velocity) of the group</summary>
        /// <param name="GroupName">Name of the group.</param>
        /// <param name="CorrectorOutput">Corrector output (position and velocity)</param>
        /// <param name="nbItems">number of parameter in array</param>
        /// <param name="errstring">error result sring</param>
        /// <return>0 (OK), or -1 (ERROR)</return>
        public int GroupCorrectorOutputGet(string GroupName, out double[] CorrectorOutput, int nbItems, out string errstring)
        {
            errstring = string.Empty;
            // nbItems sizes the output array and should match the number of values the controller
            // returns for this group. A negative count makes this allocation throw
            // OverflowException.
            CorrectorOutput = new double[nbItems];
            // Every slot starts at Double.MinValue and keeps it on any failure path, so callers
            // can tell unread slots apart.
            for (int i = 0; i < nbItems; i++)
                CorrectorOutput[i] = Double.MinValue;

            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }

            string function = "GroupCorrectorOutputGet";
            string param = GroupName.Trim();
            string query = function + "(" + param;
            string subString = string.Empty;    // sub string for each sub item
            // One "double*" placeholder is added per expected item: "G1" with nbItems 2 gives
            // GroupCorrectorOutputGet(G1,double*,double*).
            for (int i = 0; i < nbItems; i++)
            {
                subString = "double*";
                // When the trimmed group name is empty, the first placeholder follows "("
                // directly, so nbItems 2 gives GroupCorrectorOutputGet(double*,double*) with no
                // leading comma.
                if (i == 0 && string.IsNullOrEmpty(param)) // no parameters, none group ...
                    query += subString;
                else
                    query = query + "," + subString;
            }

            query = query + ")";
            string response = string.Empty;
            int ret = m_socket.DeviceQuery(query, out response);
            if (ret == SUCCESS)
            {
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + query + "\n" + m_getResourceResponseStr + response);

                    int errorCode = 0;
                    string[] resp = response.Split(',');
                    // The reply must hold the status plus nbItems values. With nbItems 2,
                    // "0,0.5,-1.25" splits into 3 fields and passes, while "0,0.5" is too short
                    // and is returned whole as errstring.
                    if (resp.Length >= nbItems + 1)
                    {
                        Int32.TryParse(resp[0], out errorCode);
                        if (errorCode != 0)
                        {
                            errstring = errorCode.ToString();        // get error code
                        }
                        else
                        {
                            // Fields map in order: resp[1] goes to CorrectorOutput[0], resp[2] to
                            // CorrectorOutput[1], and extra trailing fields are ignored. A
                            // non-numeric field makes Double.Parse throw out of the method after
                            // earlier slots have already been written.
                            for (int i = 0; i < nbItems; i++)
                                CorrectorOutput[i] = Double.Parse(resp[i + 1].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
                        }
                    }
                    else
                        errstring = response;
                }
                else
                {
                    // An empty reply to a successful query still fails, with errstring assigned by
                    // LogResponseError.
                    LogResponseError("Error_005", out errstring,query, response);
                }
            }
            else if (ret == FAILURE)
            {
                if (response.Length <= 0)
                {
                    errstring = m_resManager.GetString("Error_007");
                }
                else
                {
                    m_logData.Error(m_logSource, response);
                    errstring = response;
                }
            }

            // Partly parsed data is never reported: errstring alone decides the result.
            return (string.IsNullOrEmpty(errstring)) ? SUCCESS : FAILURE;
        }

        /// <summary>Start group home search sequence</summary>
        /// <param name="GroupName">Name of the group.</param>
        /// <param name="errstring">error result sring</param>
        /// <return>0 (OK), or -1 (ERROR)</return>
        public int GroupHomeSearch(string GroupName, out string errstring)
        {
            // Command-only methods like this one reset just errstring, because the reply has no
            // values to return.
            errstring = string.Empty;

            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }

            string function = "GroupHomeSearch";
            // The group name is the only argument: "G1" gives GroupHomeSearch(G1), and an empty or
            // blank name gives GroupHomeSearch().
            string param = GroupName.Trim();
            string query = function + "(" + param;
            query = query + ")";

            string response = string.Empty;
            int ret = m_socket.DeviceQuery(query, out response);
            if (ret == SUCCESS)
            {
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + query + "\n" + m_getResourceResponseStr + response);

                    int errorCode = 0;
                    string[] resp = response.Split(',');
                    // Even with nothing to read, a second field is required. A zero status with
                    // any second field counts as success, whatever that field holds.
                    if (resp.Length >= 2)
                    {
                        Int32.TryParse(resp[0], out errorCode);
                        if (errorCode != 0)
                        {
                            // The numeric code is passed back as decimal text, so callers compare
                            // errstring with code strings rather than resource messages.
                            errstring = errorCode.ToString();        // get error code
                        }
                        else
                        {
                        }
                    }
                    else
                        errstring = response;
                }
                else
                {
                    LogResponseError("Error_005", out errstring,query, response);
                }
            }
            else if (ret == FAILURE)
            {
                // Transport failure with an empty reply is reported through the Error_007 resource
                // text, not through LogResponseError.
                if (response.Length <= 0)
                {
                    errstring = m_resManager.GetString("Error_007");
                }
                else
                {
                    m_logData.Error(m_logSource, response);
                    errstring = response;
                }
            }

            return (string.IsNullOrEmpty(errstring)) ? SUCCESS : FAILURE;
        }

        /// <summary>Start group home search sequence and relative move</summary>
        /// <param name="GroupName">Name of the group.</param>
        /// <param name="TargetDisplacement">Relative position</param>
        /// <param name="nbItems">number of parameter in array</param>
        /// <param name="errstring">error result sring</param>
        /// <return>0 (OK), or -1 (ERROR)</return>
        public int GroupHomeSearchAndRelativeMove(string GroupName, double[] TargetDisplacement, int nbItems, out string errstring)
        {
            // On every early return, errstring holds either nothing or a message, and no
            // displacement is sent.
            errstring = string.Empty;

            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }

            string function = "GroupHomeSearchAndRelativeMove";
            // A null GroupName throws NullReferenceException at Trim before any value is
            // formatted.
            string param = GroupName.Trim();
            string query = function + "(" + param;
            string subString = string.Empty;    // sub string for each sub item
            // The first nbItems entries of TargetDisplacement are sent. The array must hold at
            // least that many or IndexOutOfRangeException is thrown; extra entries are ignored,
            // and nbItems 0 sends only the group name.
            for (int i = 0; i < nbItems; i++)
            {
                // Each value is written with the invariant culture's number format, as the
                // Get methods parse it.
                subString = TargetDisplacement[i].ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat);
                // With an empty group name, the first displacement follows "(" directly; otherwise
                // every value is comma-separated after the name, as in
                // GroupHomeSearchAndRelativeMove(G1,d0,d1).
                if (i == 0 && string.IsNullOrEmpty(param)) // no parameters, none group ...
                    query += subString;
                else
                    query = query + "," + subString;
            }

            query = query + ")";
            string response = string.Empty;
            int ret = m_socket.DeviceQuery(query, out response);
            if (ret == SUCCESS)
            {
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + query + "\n" + m_getResourceResponseStr + response);

                    int errorCode = 0;
                    string[] resp = response.Split(',');
                    // The reply is checked only for a zero status in a two-field reply; no values
                    // come back from this command.
                    if (resp.Length >= 2)
                    {
                        Int32.TryParse(resp[0], out errorCode);
                        if (errorCode != 0)
                        {
                            errstring = errorCode.ToString();        // get error code
                        }
                        else
                        {
                        }
                    }
                    else
                        errstring = response;
                }
                else
                {
                    LogResponseError("Error_005", out errstring,query, response);
                }
            }
            else if (ret == FAILURE)
            {
                // If the send failed but the controller still replied, that text is logged at
                // error level and returned as errstring.
                if (response.Length <= 0)
                {
                    errstring = m_resManager.GetString("Error_007");
                }
                else
                {
                    m_logData.Error(m_logSource, response);
                    errstring = response;
                }
            }

            return (string.IsNullOrEmpty(errstring)) ? SUCCESS : FAILURE;
        }

        /// <summary>Wait and know when the group is ready at the user position</summary>
        /// <param name="GroupName">Name of the group.</param>
        /// <param name="UserPosition1">ready position</param>
        /// <param name="UserPosition2">ready position</param>
        /// <param name="UserPosition3">ready position</param>
        /// <param name="UserPosition4">ready position</param>
        /// <param name="UserPosition5">ready position</param>
        /// <param name="UserPosition6">ready position</param>
        /// <param name="errstring">error result sring</param>
        /// <return>0 (OK), or -1 (ERROR)</return>
        public int GroupReadyAtPosition(string GroupName, double UserPosition1, double UserPosition2, double UserPosition3, double UserPosition4, double UserPosition5, double UserPosition6, out string errstring)
        {
            // Only errstring is reset, because this call returns no values.
            errstring = string.Empty;

            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }

            string function = "GroupReadyAtPosition";
            string param = GroupName.Trim();
            // Unlike the array-based methods, there is no empty-name check here, so an empty group
            // name produces a leading comma: GroupReadyAtPosition(,p1,...).
            string query = function + "(" + param;
            // Each position is formatted with m_strPrecision in the invariant culture; "G1" gives
            // GroupReadyAtPosition(G1,p1,p2,p3,p4,p5,p6) in that order.
            query = query + "," + UserPosition1.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat);
            query = query + "," + UserPosition2.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat);
            query = query + "," + UserPosition3.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat);
            query = query + "," + UserPosition4.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat);
            query = query + "," + UserPosition5.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat);
            query = query + "," + UserPosition6.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat);   // we can't set just 3 values, we have 6 params in function
            query = query + ")";

            string response = string.Empty;
            int ret = m_socket.DeviceQuery(query, out response);
            if (ret == SUCCESS)
            {
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + query + "\n" + m_getResourceResponseStr + response);

                    int errorCode = 0;
                    string[] resp = response.Split(',');
                    // Worked case: a reply of "0,0" yields SUCCESS with errstring empty. A reply
                    // of "-3,0" yields FAILURE with errstring "-3".
                    if (resp.Length >= 2)
                    {
                        Int32.TryParse(resp[0], out errorCode);
                        if (errorCode != 0)
                        {
                            errstring = errorCode.ToString();        // get error code
                        }
                        else
                        {
                        }
                    }
                    else
                        errstring = response;
                }
                else
                {
                    // An empty reply is handed to LogResponseError, whose out parameter becomes
                    // the error text.
                    LogResponseError("Error_005", out errstring,query, response);
                }
            }
            else if (ret == FAILURE)
            {
                if (response.Length <= 0)
                {
                    errstring = m_resManager.GetString("Error_007");
                }
                else
                {
                    m_logData.Error(m_logSource, response);
                    errstring = response;
                }
            }

            return (string.IsNullOrEmpty(errstring)) ? SUCCESS : FAILURE;
        }

        /// <summary>Initialization sequence</summary>
        /// <param name="GroupName">Name of the group.</param>
        /// <param name="errstring">error result sring</param>
        /// <return>0 (OK), or -1 (ERROR)</return>
        public int GroupInitialize(string GroupName, out string errstring)
        {
            // This call sends just the group name and reads back only the status.
            errstring = string.Empty;

            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }

            string function = "GroupInitialize";
            // "G1" gives the query GroupInitialize(G1); whitespace around the name is dropped
            // first.
            string param = GroupName.Trim();
            string query = function + "(" + param;
            query = query + ")";

            string response = string.Empty;
            int ret = m_socket.DeviceQuery(query, out response);
            if (ret == SUCCESS)
            {
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + query + "\n" + m_getResourceResponseStr + response);

                    int errorCode = 0;
                    string[] resp = response.Split(',');
                    // A one-field reply, even "0", is treated as a failure and returned as
                    // errstring.
                    if (resp.Length >= 2)
                    {
                        Int32.TryParse(resp[0], out errorCode);
                        if (errorCode != 0)
                        {
                            errstring = errorCode.ToString();        // get error code
                        }
                        else
                        {
                        }
                    }
                    else
                        errstring = response;
                }
                else
                {
                    LogResponseError("Error_005", out errstring,query, response);
                }
            }
            else if (ret == FAILURE)
            {
                // The fallback message comes from m_resManager, so its text follows the resource
                // set the class loaded.
                if (response.Length <= 0)
                {
                    errstring = m_resManager.GetString("Error_007");
                }
                else
                {
                    m_logData.Error(m_logSource, response);
                    errstring = response;
                }
            }

            return (string.IsNullOrEmpty(errstring)) ? SUCCESS : FAILURE;
        }

        /// <summary>Initialization sequence with encoder calibration</summary>
        /// <param name="GroupName">Name of the group.</param>
        /// <param name="errstring">error result sring</param>
        /// <return>0 (OK), or -1 (ERROR)</return>
        public int GroupInitializeWithEncoderCalibration(string GroupName, out string errstring)
        {
            // Same reply handling as GroupInitialize; only the command name differs.
            errstring = string.Empty;

            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }

            string function = "GroupInitializeWithEncoderCalibration";
            // "G1" gives GroupInitializeWithEncoderCalibration(G1); a null name throws at Trim.
            string param = GroupName.Trim();
            string query = function + "(" + param;
            query = query + ")";

            string response = string.Empty;
            int ret = m_socket.DeviceQuery(query, out response);
            if (ret == SUCCESS)
            {
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + query + "\n" + m_getResourceResponseStr + response);

                    int errorCode = 0;
                    string[] resp = response.Split(',');
                    if (resp.Length >= 2)
                    {
                        // A status field that fails to parse leaves errorCode at 0, and the call
                        // reports success.
                        Int32.TryParse(resp[0], out errorCode);
                        if (errorCode != 0)
                        {
                            errstring = errorCode.ToString();        // get error code
                        }
                        else
                        {
                        }
                    }
                    else
                        errstring = response;
                }
                else
                {
                    // An empty reply to a successful send is routed to LogResponseError, which
                    // assigns errstring.
                    LogResponseError("Error_005", out errstring,query, response);
                }
            }
            else if (ret == FAILURE)
            {
                if (response.Length <= 0)
                {
                    errstring = m_resManager.GetString("Error_007");
                }
                else
                {
                    m_logData.Error(m_logSource, response);
                    errstring = response;
                }
            }

            return (string.IsNullOrEmpty(errstring)) ? SUCCESS : FAILURE;
        }

        /// <summary>Kill the group</summary>
        /// <param name="GroupName">Name of the group.</param>
        /// <param name="errstring">error result sring</param>
        /// <return>0 (OK), or -1 (ERROR)</return>
        public int GroupKill(string GroupName, out string errstring)
        {
            // Output reset comes first, so even the null-socket path returns a defined errstring.
            errstring = string.Empty;

            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }

            string function = "GroupKill";
            // "G1" gives GroupKill(G1).
            string param = GroupName.Trim();
            string query = function + "(" + param;
            query = query + ")";

            string response = string.Empty;
            int ret = m_socket.DeviceQuery(query, out response);
            if (ret == SUCCESS)
            {
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + query + "\n" + m_getResourceResponseStr + response);

                    int errorCode = 0;
                    string[] resp = response.Split(',');
                    // Two fields are needed; a zero status then means the command was accepted,
                    // and later fields are not read.
                    if (resp.Length >= 2)
                    {
                        Int32.TryParse(resp[0], out errorCode);
                        if (errorCode != 0)
                        {
                            // The error code text replaces nothing else: errstring was empty until
                            // here, so it holds only the code.
                            errstring = errorCode.ToString();        // get error code
                        }
                        else
                        {
                        }
                    }
                    else
                        errstring = response;
                }
                else
                {
                    LogResponseError("Error_005", out errstring,query, response);
                }
            }
            else if (ret == FAILURE)
            {
                if (response.Length <= 0)
                {
                    errstring = m_resManager.GetString("Error_007");
                }
                else
                {
                    // The raw reply is logged as an error before it becomes errstring.
                    m_logData.Error(m_logSource, response);
                    errstring = response;
                }
            }

            return (string.IsNullOrEmpty(errstring)) ? SUCCESS : FAILURE;
        }

        /// <summary>Abort a move and come back to the former position</summary>
        /// <param name="GroupName">Name of the group.</param>
        /// <param name="errstring">error result sring</param>
        /// <return>0 (OK), or -1 (ERROR)</return>
        public int GroupMoveAbort(string GroupName, out string errstring)
        {
            // Reset of errstring lets the final check tell success from any message set later.
            errstring = string.Empty;

            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }

            string function = "GroupMoveAbort";
            // "G1" gives GroupMoveAbort(G1); the method sends no position data.
            string param = GroupName.Trim();
            string query = function + "(" + param;
            query = query + ")";

            string response = string.Empty;
            int ret = m_socket.DeviceQuery(query, out response);
            if (ret == SUCCESS)
            {
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + query + "\n" + m_getResourceResponseStr + response);

                    int errorCode = 0;
                    string[] resp = response.Split(',');
                    // The reply must split into at least two fields for the status to be checked
                    // at all.
                    if (resp.Length >= 2)
                    {
                        Int32.TryParse(resp[0], out errorCode);
                        if (errorCode != 0)
                        {
                            errstring = errorCode.ToString();        // get error code
                        }
                        else
                        {
                        }
                    }
                    else
                        errstring = response;
                }
                else
                {
                    LogResponseError("Error_005", out errstring,query, response);
                }
            }
            else if (ret == FAILURE)
            {
                if (response.Length <= 0)
                {
                    errstring = m_resManager.GetString("Error_007");
                }
                else
                {
                    // The failed-query text is passed to the caller unchanged, so it may be a
                    // controller message rather than a numeric code.
                    m_logData.Error(m_logSource, response);
                    errstring = response;
                }
            }

            return (string.IsNullOrEmpty(errstring)) ? SUCCESS : FAILURE;
        }

        /// <summary>Absolute move</summary>
        /// <param name="GroupName">Name of the group.</param>
        /// <param name="TargetPosition">Target position</param>
        /// <param name="nbItems">number of parameter in array</param>
        /// <param name="errstring">error result sring</param>
        /// <return>0 (OK), or -1 (ERROR)</return>
        public int GroupMoveAbsolute(string GroupName, double[] TargetPosition, int nbItems, out string errstring)
        {
            // Only errstring is an output; the target positions are read, not written.
            errstring = string.Empty;

            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }

            string function = "GroupMoveAbsolute";
            string param = GroupName.Trim();
            string query = function + "(" + param;
            string subString = string.Empty;    // sub string for each sub item
            // The first nbItems entries of TargetPosition are formatted with m_strPrecision. A
            // shorter array throws IndexOutOfRangeException, and nbItems 0 sends
            // GroupMoveAbsolute(G1).
            for (int i = 0; i < nbItems; i++)
            {
                subString = TargetPosition[i].ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat);
                // "G1" with two targets gives GroupMoveAbsolute(G1,t0,t1); an empty name drops the
                // comma before t0.
                if (i == 0 && string.IsNullOrEmpty(param)) // no parameters, none group ...
                    query += subString;
                else
                    query = query + "," + subString;
            }

            query = query + ")";
            string response = string.Empty;
            int ret = m_socket.DeviceQuery(query, out response);
            if (ret == SUCCESS)
            {
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + query + "\n" + m_getResourceResponseStr + response);

                    int errorCode = 0;
                    string[] resp = response.Split(',');
                    // A zero status with a second field is success; the reply carries no position
                    // back.
                    if (resp.Length >= 2)
                    {
                        Int32.TryParse(resp[0], out errorCode);
                        if (errorCode != 0)
                        {
                            errstring = errorCode.ToString();        // get error code
                        }
                        else
                        {
                        }
                    }
                    else
                        errstring = response;
                }
                else
                {
                    // Empty reply text after a successful send becomes the Error_005 case via
                    // LogResponseError.
                    LogResponseError("Error_005", out errstring,query, response);
                }
            }
            else if (ret == FAILURE)
            {
                if (response.Length <= 0)
                {
                    errstring = m_resManager.GetString("Error_007");
                }
                else
                {
                    m_logData.Error(m_logSource, response);
                    errstring = response;
                }
            }

            return (string.IsNullOrEmpty(errstring)) ? SUCCESS : FAILURE;
        }

        /// <summary>Relative move</summary>
        /// <param name="GroupName">Name of the group.</param>
        /// <param name="TargetDisplacement">Target displacement</param>
        /// <param name="nbItems">number of parameter in array</param>
        /// <param name="errstring">error result sring</param>
        /// <return>0 (OK), or -1 (ERROR)</return>
        public int GroupMoveRelative(string GroupName, double[] TargetDisplacement, int nbItems, out string errstring)
        {
            // Same structure as GroupMoveAbsolute, but the values are displacements sent to
            // GroupMoveRelative.
            errstring = string.Empty;

            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }

            string function = "GroupMoveRelative";
            string param = GroupName.Trim();
            string query = function + "(" + param;
            string subString = string.Empty;    // sub string for each sub item
            // Values come from TargetDisplacement[0..nbItems-1]. For example, "G1" with nbItems 3
            // yields GroupMoveRelative(G1,d0,d1,d2).
            for (int i = 0; i < nbItems; i++)
            {
                subString = TargetDisplacement[i].ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat);
                // An empty trimmed name puts the first value right after "(", giving
                // GroupMoveRelative(d0,...).
                if (i == 0 && string.IsNullOrEmpty(param)) // no parameters, none group ...
                    query += subString;
                else
                    query = query + "," + subString;
            }

            query = query + ")";
            string response = string.Empty;
            int ret = m_socket.DeviceQuery(query, out response);
            if (ret == SUCCESS)
            {
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + query + "\n" + m_getResourceResponseStr + response);

                    int errorCode = 0;
                    string[] resp = response.Split(',');
                    // The controller's status in resp[0] alone decides success when two or more
                    // fields arrive.
                    if (resp.Length >= 2)
                    {
                        Int32.TryParse(resp[0], out errorCode);
                        if (errorCode != 0)
                        {
                            errstring = errorCode.ToString();        // get error code
                        }
                        else
                        {
                        }
                    }
                    else
                        errstring = response;
                }
                else
                {
                    LogResponseError("Error_005", out errstring,query, response);
                }
            }
            else if (ret == FAILURE)
            {
                // Failure with empty reply text gets the Error_007 resource message.
                if (response.Length <= 0)
                {
                    errstring = m_resManager.GetString("Error_007");
                }
                else
                {
                    m_logData.Error(m_logSource, response);
                    errstring = response;
                }
            }

            return (string.IsNullOrEmpty(errstring)) ? SUCCESS : FAILURE;
        }

        /// <summary>Switch OFF motion for servitudes.</summary>
        /// <param name="GroupName">Name of the group.</param>
        /// <param name="errstring">error result sring</param>
        /// <return>0 (OK), or -1 (ERROR)</return>
        public int GroupMotionDisable(string GroupName, out string errstring)
        {
            // This command takes only the group name and returns only a status.
            errstring = string.Empty;

            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }

            string function = "GroupMotionDisable";
            // "G1" gives GroupMotionDisable(G1).
            string param = GroupName.Trim();
            string query = function + "(" + param;
            query = query + ")";

            string response = string.Empty;
            int ret = m_socket.DeviceQuery(query, out response);
            if (ret == SUCCESS)
            {
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + query + "\n" + m_getResourceResponseStr + response);

                    int errorCode = 0;
                    string[] resp = response.Split(',');
                    // A reply like "0,0" passes; a bare "0" has one field and is returned whole as
                    // errstring, making the call fail.
                    if (resp.Length >= 2)
                    {
                        Int32.TryParse(resp[0], out errorCode);
                        if (errorCode != 0)
                        {
                            errstring = errorCode.ToString();        // get error code
                        }
                        else
                        {
                        }
                    }
                    else
                        errstring = response;
                }
                else
                {
                    LogResponseError("Error_005", out errstring,query, response);
                }
            }
            else if (ret == FAILURE)
            {
                // Reply text from a failed send is logged and kept; without it, the resource
                // message is used.
                if (response.Length <= 0)
                {
                    errstring = m_resManager.GetString("Error_007");
                }
                else
                {
                    m_logData.Error(m_logSource, response);
                    errstring = response;
                }
            }

            return (string.IsNullOrEmpty(errstring)) ? SUCCESS : FAILURE;
        }

        /// <summary>Switch ON motion for servitudes.</summary>
        /// <param name="GroupName">Name of the group.</param>
        /// <param name="errstring">error result sring</param>
        /// <return>0 (OK), or -1 (ERROR)</return>
        public int GroupMotionEnable(string GroupName, out string errstring)
        {
            // Pairs with GroupMotionDisable; the query and reply handling are the same, with only
            // the command name changed.
            errstring = string.Empty;

            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }

            string function = "GroupMotionEnable";
            // "G1" gives GroupMotionEnable(G1).
            string param = GroupName.Trim();
            string query = function + "(" + param;
            query = query + ")";

            string response = string.Empty;
            int ret = m_socket.DeviceQuery(query, out response);
            if (ret == SUCCESS)
            {
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + query + "\n" + m_getResourceResponseStr + response);

                    int errorCode = 0;
                    string[] resp = response.Split(',');
                    // Status 0 with a second field means success; a non-zero status becomes its
                    // decimal text in errstring.
                    if (resp.Length >= 2)
                    {
                        Int32.TryParse(resp[0], out errorCode);
                        if (errorCode != 0)
                        {
                            errstring = errorCode.ToString();        // get error code
                        }
                        else
                        {
                        }
                    }
                    else
                        errstring = response;
                }
                else
                {
                    // LogResponseError assigns errstring for an empty reply, so that path ends in
                    // whatever it sets.
                    LogResponseError("Error_005", out errstring,query, response);
                }
            }
            else if (ret == FAILURE)
            {
                if (response.Length <= 0)
                {
                    errstring = m_resManager.GetString("Error_007");
                }
                else
                {
                    m_logData.Error(m_logSource, response);
                    errstring = response;
                }
            }

            return (string.IsNullOrEmpty(errstring)) ? SUCCESS : FAILURE;
        }

        /// <summary>Get the corrected profiler position for given stage position and return the corrected profiler position.</summary>
        /// <param name="GroupName">Name of the group.</param>
        /// <param name="PositionX">X stage position</param>
        /// <param name="PositionY">Y stage position</param>
        /// <param name="CorrectedProfilerPositionX">Corrected profiler position in X</param>
        /// <param name="CorrectedProfilerPositionY">Corrected profiler position in Y</param>
        /// <param name="errstring">error result sring</param>
        /// <return>0 (OK), or -1 (ERROR)</return>
        public int GroupPositionCorrectedProfilerGet(string GroupName, double PositionX, double PositionY, out double CorrectedProfilerPositionX, out double CorrectedProfilerPositionY, out string errstring)
        {
            errstring = string.Empty;
            // Both outputs stay at Double.MinValue unless a zero-status reply with three fields is
            // parsed.
            CorrectedProfilerPositionX = Double.MinValue;
            CorrectedProfilerPositionY = Double.MinValue;

            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }

            string function = "GroupPositionCorrectedProfilerGet";
            // The stage X and Y go before two "double*" placeholders; "G1" gives
            // GroupPositionCorrectedProfilerGet(G1,x,y,double*,double*), with x and y formatted by
            // m_strPrecision.
            string param = GroupName.Trim() + "," + PositionX.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat);
            param += "," + PositionY.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat);
            param += ",double*,double*";
            string query = function + "(" + param;
            query = query + ")";

            string response = string.Empty;
            int ret = m_socket.DeviceQuery(query, out response);
            if (ret == SUCCESS)
            {
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + query + "\n" + m_getResourceResponseStr + response);

                    int errorCode = 0;
                    string[] resp = response.Split(',');
                    // Three fields are needed: status, corrected X and corrected Y. "0,1.5,2.5"
                    // sets X to 1.5 and Y to 2.5, while "0,1.5" is returned whole as errstring.
                    if (resp.Length >= 3)
                    {
                        Int32.TryParse(resp[0], out errorCode);
                        if (errorCode != 0)
                        {
                            errstring = errorCode.ToString();        // get error code
                        }
                        else
                        {
                            CorrectedProfilerPositionX = Double.Parse(resp[1].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
                            // Y is parsed after X, so a non-numeric resp[2] makes Double.Parse
                            // throw after X has already been set.
                            CorrectedProfilerPositionY = Double.Parse(resp[2].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
                        }
                    }
                    else
                        errstring = response;
                }
                else
                {
                    LogResponseError("Error_005", out errstring,query, response);
                }
            }
            else if (ret == FAILURE)
            {
                if (response.Length <= 0)
                {
                    errstring = m_resManager.GetString("Error_007");
                }
                else
                {
                    m_logData.Error(m_logSource, response);
                    errstring = response;
                }
            }

            // Only the presence of text in errstring decides the result; a zero status with parsed
            // values gives SUCCESS.
            return (string.IsNullOrEmpty(errstring)) ? SUCCESS : FAILURE;
        }
    }
}
