using System;
using Diagnostics.Logging.Applet;
using System.Globalization;
using System.Resources;
using Pelrevan.Communication.TCPIP;

namespace CommandInterfaceHXP
{
    public partial class HXP
    {
        #region public API methods
        /// <summary>
        /// Get the value of the supply voltages of the CPU core and the power PCB.
        /// </summary>
        /// <param name="VoltageCPUCore">[OUT] CPU core supply voltage (V)</param>
        /// <param name="SupplyVoltage1P5V">[OUT] CPU PCB 1.5V supply voltage (V)</param>
        /// <param name="SupplyVoltage3P3V">[OUT] CPU PCB 3.3V supply voltage (V)</param>
        /// <param name="SupplyVoltage5V">[OUT] CPU PCB 5V supply voltage (V)</param>
        /// <param name="SupplyVoltage12V">[OUT] CPU PCB 12V supply voltage (V)</param>
        /// <param name="SupplyVoltageM12V">[OUT] CPU PCB -12V supply voltage (V)</param>
        /// <param name="SupplyVoltageM5V">[OUT] CPU PCB -5V supply voltage (V)</param>
        /// <param name="SupplyVoltage5VSB">[OUT] CPU PCB 5VSB supply voltage (V)</param>
        /// <param name="errstring">[OUT] Error message (empty on success)</param>
        /// <returns>0 on success</returns>
        public int CPUCoreAndBoardSupplyVoltagesGet(out double VoltageCPUCore, out double SupplyVoltage1P5V, out double SupplyVoltage3P3V, out double SupplyVoltage5V, out double SupplyVoltage12V, out double SupplyVoltageM12V, out double SupplyVoltageM5V, out double SupplyVoltage5VSB, out string errstring)
        {
            // Every out value is set before the first return so the early exit compiles, and so a
            // caller always gets a defined value on failure.
            errstring = string.Empty;
            // Double.MinValue marks a reading that was never filled. It stays in place on every
            // failure path, so callers should check the return code before using any voltage.
            VoltageCPUCore = Double.MinValue;
            SupplyVoltage1P5V = Double.MinValue;
            SupplyVoltage3P3V = Double.MinValue;
            SupplyVoltage5V = Double.MinValue;
            SupplyVoltage12V = Double.MinValue;
            SupplyVoltageM12V = Double.MinValue;
            SupplyVoltageM5V = Double.MinValue;
            SupplyVoltage5VSB = Double.MinValue;

            // Without a socket nothing is sent. The method fails at once with the resource text
            // for Error_001.
            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }

            // The command text must match the server's function name exactly, because the name and
            // the pointer-typed placeholders make up the whole request.
            string cmd = "CPUCoreAndBoardSupplyVoltagesGet";
            //generate the response parameter string corresponding to the command signature i.e. "(int, char*)"
            string paramsStr = "double*,double*,double*,double*,double*,double*,double*,double*";
            //generate the command string corresponding to the command signature
            string cmdString = cmd + "(" + paramsStr;
            // The full request reads
            // "CPUCoreAndBoardSupplyVoltagesGet(double*,double*,double*,double*,double*,double*,double*,double*)":
            // one placeholder for each value the server sends back.
            cmdString += ")";

            // send the command
            //
            string response = string.Empty;
            // DeviceQuery blocks until a reply arrives. The reply text comes back in response, and
            // the status code tells transport success from a server-side error.
            int socketStatus = m_socket.DeviceQuery(cmdString, out response);

            if (socketStatus == SUCCESS)
            {   // status==0: OK
                if (response.Length > 0)
                {
                    // The reply is trimmed before it is logged and split, so trailing line ends or
                    // spaces do not end up in the last field.
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdString + "\n" + m_getResourceResponseStr + response);
                    int errcode = 0;
                    // NOTE: expects "int,double,double,double,double,double,double,double,double" format.
                    // Must be changed if another response format is expected.
                    string[] tokens = response.Split(',');
                    // Nine fields are needed: the error code plus eight voltages. A shorter reply
                    // is handed back whole as the error text, so whatever the server said stays
                    // visible.
                    if (tokens.Length >= 9)
                    {
                        // The first field is the server's error code. A reply such as
                        // "0,1.2,1.5,3.3,5.0,12.0,-12.0,-5.0,5.0" gives errcode 0 and fills all
                        // eight outputs.
                        int.TryParse(tokens[0], out errcode);
                        // A non-zero code becomes the error text as its digits, for example "-17",
                        // and the outputs keep their MinValue marks.
                        if (errcode != 0)
                            errstring = errcode.ToString();
                        else
                        {
                            // Parsing uses the invariant culture so that "3.3" reads the same
                            // whatever the client's regional settings. Each field is trimmed first
                            // in case the server puts a space after a comma.
                            VoltageCPUCore = Double.Parse(tokens[1].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
                            SupplyVoltage1P5V = Double.Parse(tokens[2].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
                            SupplyVoltage3P3V = Double.Parse(tokens[3].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
                            SupplyVoltage5V = Double.Parse(tokens[4].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
                            SupplyVoltage12V = Double.Parse(tokens[5].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
                            SupplyVoltageM12V = Double.Parse(tokens[6].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
                            SupplyVoltageM5V = Double.Parse(tokens[7].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
                            SupplyVoltage5VSB = Double.Parse(tokens[8].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
                        }
                    }
                    else
                        errstring = response;
                }
                else
                {
                    // A status-0 reply with no text is still treated as a failure.
                    // LogResponseError sets errstring from the Error_005 resource.
                    LogResponseError("Error_005", out errstring, cmdString, response);
                }
            }
            else if (socketStatus == FAILURE)
            {   // status==-1: error from server
                // On a server-side error, any text the server sent is logged and passed on as it
                // stands. A generic resource message is used only when there was no text.
                if (response.Length > 0)
                {
                    m_logData.Error(m_logSource, response);
                    errstring = response;
                }
                else
                {
                    errstring = m_resManager.GetString("Error_007");
                }
            }
            // The return value comes only from whether errstring is empty. Every failure branch
            // above must therefore leave errstring non-empty.
            if (string.IsNullOrEmpty(errstring))
                return SUCCESS;
            else
                return FAILURE;
        }

        /// <summary>
        /// Get the CPU temperature and the fan speed.
        /// </summary>
        /// <param name="CPUTemperature">[OUT] CPU temperature (degrees C)</param>
        /// <param name="CPUFanSpeed">[OUT] CPU fan speed (RPM)</param>
        /// <param name="errstring">[OUT] Error message (empty on success)</param>
        /// <returns>0 on success</returns>
        public int CPUTemperatureAndFanSpeedGet(out double CPUTemperature, out double CPUFanSpeed, out string errstring)
        {
            // Both outputs start at Double.MinValue and keep it on every failure path.
            errstring = string.Empty;
            CPUTemperature = Double.MinValue;
            CPUFanSpeed = Double.MinValue;

            // Without a socket nothing is sent, and Error_001 is returned.
            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }

            string cmd = "CPUTemperatureAndFanSpeedGet";
            //generate the response parameter string corresponding to the command signature i.e. "(int, char*)"
            string paramsStr = "double*,double*";
            //generate the command string corresponding to the command signature
            string cmdString = cmd + "(" + paramsStr;
            // The full request reads "CPUTemperatureAndFanSpeedGet(double*,double*)".
            cmdString += ")";

            // send the command
            //
            string response = string.Empty;
            int socketStatus = m_socket.DeviceQuery(cmdString, out response);

            if (socketStatus == SUCCESS)
            {   // status==0: OK
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdString + "\n" + m_getResourceResponseStr + response);
                    int errcode = 0;
                    // NOTE: expects "int,double,double" format.
                    // Must be changed if another response format is expected.
                    string[] tokens = response.Split(',');
                    // Three fields are needed: the error code, the temperature and the fan speed.
                    // A shorter reply becomes the error text as it stands.
                    if (tokens.Length >= 3)
                    {
                        // A reply such as "0,45.5,3200" gives 45.5 degrees C and 3200 RPM.
                        int.TryParse(tokens[0], out errcode);
                        if (errcode != 0)
                            errstring = errcode.ToString();
                        else
                        {
                            // Invariant-culture parsing keeps "45.5" from being read according to
                            // the client's regional settings.
                            CPUTemperature = Double.Parse(tokens[1].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
                            CPUFanSpeed = Double.Parse(tokens[2].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
                        }
                    }
                    else
                        errstring = response;
                }
                else
                {
                    LogResponseError("Error_005", out errstring, cmdString, response);
                }
            }
            else if (socketStatus == FAILURE)
            {   // status==-1: error from server
                if (response.Length > 0)
                {
                    m_logData.Error(m_logSource, response);
                    errstring = response;
                }
                else
                {
                    errstring = m_resManager.GetString("Error_007");
                }
            }
            // Success means only that no branch set errstring.
            if (string.IsNullOrEmpty(errstring))
                return SUCCESS;
            else
                return FAILURE;
        }

        /// <summary>
        /// Returns the list of actions created in the HXP
        /// </summary>
        /// <param name="ActionList">[OUT] List of action names separated by semi-colon</param>
        /// <param name="errstring">[OUT] Error message (empty on success)</param>
        /// <returns>0 on success</returns>
        public int ActionListGet(out string ActionList, out string errstring)
        {
            errstring = string.Empty;
            // Empty string is also what a caller sees on every failure path, so the return code
            // must decide success.
            ActionList = string.Empty;

            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }

            string cmd = "ActionListGet";
            //generate the response parameter string corresponding to the command signature i.e. "(int, char*)"
            string paramsStr = "char*";
            //generate the command string corresponding to the command signature
            string cmdString = cmd + "(" + paramsStr;
            // The request reads "ActionListGet(char*)". A single char* asks the server for one
            // string result.
            cmdString += ")";

            // send the command
            //
            string response = string.Empty;
            int socketStatus = m_socket.DeviceQuery(cmdString, out response);

            if (socketStatus == SUCCESS)
            {   // status==0: OK
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdString + "\n" + m_getResourceResponseStr + response);
                    int errcode = 0;
                    // NOTE: expects "int,char*" format.
                    // Must be changed if another response format is expected.
                    string[] tokens = response.Split(',');
                    // Two fields are needed: the error code and the list. Only the second field is
                    // kept, so any text after a further comma is not part of ActionList.
                    if (tokens.Length >= 2)
                    {
                        int.TryParse(tokens[0], out errcode);
                        // A non-zero server code is returned as its digits, and ActionList stays
                        // empty.
                        if (errcode != 0)
                            errstring = errcode.ToString();
                        else
                        {
                            // The list is kept as one semicolon-separated string. Splitting it
                            // into names is left to the caller.
                            ActionList = tokens[1].Trim();
                        }
                    }
                    else
                        errstring = response;
                }
                else
                {
                    LogResponseError("Error_005", out errstring, cmdString, response);
                }
            }
            else if (socketStatus == FAILURE)
            {   // status==-1: error from server
                if (response.Length > 0)
                {
                    m_logData.Error(m_logSource, response);
                    errstring = response;
                }
                else
                {
                    errstring = m_resManager.GetString("Error_007");
                }
            }
            // Success means only that no branch set errstring.
            if (string.IsNullOrEmpty(errstring))
                return SUCCESS;
            else
                return FAILURE;
        }

        /// <summary>
        /// Returns the list of actions created in the HXP
        /// </summary>
        /// <param name="ActionList">[OUT] List of action names separated by semi-colon</param>
        /// <param name="errstring">[OUT] Error message (empty on success)</param>
        /// <returns>0 on success</returns>
        public int ActionExtendedListGet(out string ActionList, out string errstring)
        {
            errstring = string.Empty;
            ActionList = string.Empty;

            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }

            string cmd = "ActionExtendedListGet";
            //generate the response parameter string corresponding to the command signature i.e. "(int, char*)"
            string paramsStr = "char*";
            //generate the command string corresponding to the command signature
            string cmdString = cmd + "(" + paramsStr;
            // The request reads "ActionExtendedListGet(char*)". The reply is handled exactly as
            // for ActionListGet.
            cmdString += ")";

            // send the command
            //
            string response = string.Empty;
            int socketStatus = m_socket.DeviceQuery(cmdString, out response);

            if (socketStatus == SUCCESS)
            {   // status==0: OK
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdString + "\n" + m_getResourceResponseStr + response);
                    int errcode = 0;
                    // NOTE: expects "int,char*" format.
                    // Must be changed if another response format is expected.
                    string[] tokens = response.Split(',');
                    // Only the field after the error code is kept. Text past a further comma is
                    // not part of the result.
                    if (tokens.Length >= 2)
                    {
                        int.TryParse(tokens[0], out errcode);
                        if (errcode != 0)
                            errstring = errcode.ToString();
                        else
                        {
                            ActionList = tokens[1].Trim();
                        }
                    }
                    else
                        errstring = response;
                }
                else
                {
                    LogResponseError("Error_005", out errstring, cmdString, response);
                }
            }
            else if (socketStatus == FAILURE)
            {   // status==-1: error from server
                if (response.Length > 0)
                {
                    m_logData.Error(m_logSource, response);
                    errstring = response;
                }
                else
                {
                    errstring = m_resManager.GetString("Error_007");
                }
            }
            // Success means only that no branch set errstring.
            if (string.IsNullOrEmpty(errstring))
                return SUCCESS;
            else
                return FAILURE;
        }

        /// <summary>
        /// Returns the APIs available on the connected HXP. 
        /// The returned APIs do not include any subsystems installed and that could include other API
        /// </summary>
        /// <param name="Method">[OUT] method of communication such as TCPIP</param>
        /// <param name="errstring">[OUT] Error message (empty on success)</param>
        /// <returns>0 on success</returns>
        public int APIExtendedListGet(out string Method, out string errstring)
        {
            errstring = string.Empty;
            Method = string.Empty;

            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }

            string cmd = "APIExtendedListGet";
            //generate the response parameter string corresponding to the command signature i.e. "(int, char*)"
            string paramsStr = "char*";
            //generate the command string corresponding to the command signature
            string cmdString = cmd + "(" + paramsStr;
            // The request reads "APIExtendedListGet(char*)".
            cmdString += ")";

            // send the command
            //
            string response = string.Empty;
            int socketStatus = m_socket.DeviceQuery(cmdString, out response);

            if (socketStatus == SUCCESS)
            {   // status==0: OK
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdString + "\n" + m_getResourceResponseStr + response);
                    int errcode = 0;
                    // NOTE: expects "int,char*" format.
                    // Must be changed if another response format is expected.
                    string[] tokens = response.Split(',');
                    // Only the field after the error code becomes Method. Text past a further
                    // comma is not part of it.
                    if (tokens.Length >= 2)
                    {
                        int.TryParse(tokens[0], out errcode);
                        if (errcode != 0)
                            errstring = errcode.ToString();
                        else
                        {
                            Method = tokens[1].Trim();
                        }
                    }
                    else
                        errstring = response;
                }
                else
                {
                    LogResponseError("Error_005", out errstring, cmdString, response);
                }
            }
            else if (socketStatus == FAILURE)
            {   // status==-1: error from server
                if (response.Length > 0)
                {
                    m_logData.Error(m_logSource, response);
                    errstring = response;
                }
                else
                {
                    errstring = m_resManager.GetString("Error_007");
                }
            }
            // Success means only that no branch set errstring.
            if (string.IsNullOrEmpty(errstring))
                return SUCCESS;
            else
                return FAILURE;
        }

        /// <summary>
        /// Returns the APIs available on the connected HXP.  
        /// The returned APIs include the subsystems installed and that could provide other API based on their own method of communication
        /// </summary>
        /// <param name="Method">[OUT] method of communication such as TCPIP</param>
        /// <param name="errstring">[OUT] Error message (empty on success)</param>
        /// <returns>0 on success</returns>
        public int APIListGet(out string Method, out string errstring)
        {
            errstring = string.Empty;
            Method = string.Empty;

            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }

            string cmd = "APIListGet";
            //generate the response parameter string corresponding to the command signature i.e. "(int, char*)"
            string paramsStr = "char*";
            //generate the command string corresponding to the command signature
            string cmdString = cmd + "(" + paramsStr;
            // The request reads "APIListGet(char*)".
            cmdString += ")";

            // send the command
            //
            string response = string.Empty;
            int socketStatus = m_socket.DeviceQuery(cmdString, out response);

            if (socketStatus == SUCCESS)
            {   // status==0: OK
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdString + "\n" + m_getResourceResponseStr + response);
                    int errcode = 0;
                    // NOTE: expects "int,char*" format.
                    // Must be changed if another response format is expected.
                    string[] tokens = response.Split(',');
                    // Only the field after the error code becomes Method. Text past a further
                    // comma is not part of it.
                    if (tokens.Length >= 2)
                    {
                        int.TryParse(tokens[0], out errcode);
                        if (errcode != 0)
                            errstring = errcode.ToString();
                        else
                        {
                            Method = tokens[1].Trim();
                        }
                    }
                    else
                        errstring = response;
                }
                else
                {
                    LogResponseError("Error_005", out errstring, cmdString, response);
                }
            }
            else if (socketStatus == FAILURE)
            {   // status==-1: error from server
                if (response.Length > 0)
                {
                    m_logData.Error(m_logSource, response);
                    errstring = response;
                }
                else
                {
                    errstring = m_resManager.GetString("Error_007");
                }
            }
            // Success means only that no branch set errstring.
            if (string.IsNullOrEmpty(errstring))
                return SUCCESS;
            else
                return FAILURE;
        }

        /// <summary>
        /// Returns the list of HXP Errors
        /// </summary>
        /// <param name="ErrorsList">[OUT] List of error names separated by semi-colon</param>
        /// <param name="errstring">[OUT] Error message (empty on success)</param>
        /// <returns>0 on success</returns>
        public int ErrorListGet(out string ErrorsList, out string errstring)
        {
            errstring = string.Empty;
            ErrorsList = string.Empty;

            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }

            string cmd = "ErrorListGet";
            //generate the response parameter string corresponding to the command signature i.e. "(int, char*)"
            string paramsStr = "char*";
            //generate the command string corresponding to the command signature
            string cmdString = cmd + "(" + paramsStr;
            // The request reads "ErrorListGet(char*)".
            cmdString += ")";

            // send the command
            //
            string response = string.Empty;
            int socketStatus = m_socket.DeviceQuery(cmdString, out response);

            if (socketStatus == SUCCESS)
            {   // status==0: OK
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdString + "\n" + m_getResourceResponseStr + response);
                    int errcode = 0;
                    // NOTE: expects "int,char*" format.
                    // Must be changed if another response format is expected.
                    string[] tokens = response.Split(',');
                    // Only the field after the error code becomes ErrorsList. Text past a further
                    // comma is not part of it.
                    if (tokens.Length >= 2)
                    {
                        int.TryParse(tokens[0], out errcode);
                        if (errcode != 0)
                            errstring = errcode.ToString();
                        else
                        {
                            ErrorsList = tokens[1].Trim();
                        }
                    }
                    else
                        errstring = response;
                }
                else
                {
                    LogResponseError("Error_005", out errstring, cmdString, response);
                }
            }
            else if (socketStatus == FAILURE)
            {   // status==-1: error from server
                if (response.Length > 0)
                {
                    m_logData.Error(m_logSource, response);
                    errstring = response;
                }
                else
                {
                    errstring = m_resManager.GetString("Error_007");
                }
            }
            // Success means only that no branch set errstring.
            if (string.IsNullOrEmpty(errstring))
                return SUCCESS;
            else
                return FAILURE;
        }

        /// <summary>
        /// Returns the list of events created in the HXP
        /// </summary>
        /// <param name="EventList">[OUT] List of event names separated by semi-colon</param>
        /// <param name="errstring">[OUT] Error message (empty on success)</param>
        /// <returns>0 on success</returns>
        public int EventListGet(out string EventList, out string errstring)
        {
            errstring = string.Empty;
            EventList = string.Empty;

            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }

            string cmd = "EventListGet";
            //generate the response parameter string corresponding to the command signature i.e. "(int, char*)"
            string paramsStr = "char*";
            //generate the command string corresponding to the command signature
            string cmdString = cmd + "(" + paramsStr;
            // The request reads "EventListGet(char*)".
            cmdString += ")";

            // send the command
            //
            string response = string.Empty;
            int socketStatus = m_socket.DeviceQuery(cmdString, out response);

            if (socketStatus == SUCCESS)
            {   // status==0: OK
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdString + "\n" + m_getResourceResponseStr + response);
                    int errcode = 0;
                    // NOTE: expects "int,char*" format.
                    // Must be changed if another response format is expected.
                    string[] tokens = response.Split(',');
                    // Only the field after the error code becomes EventList. Text past a further
                    // comma is not part of it.
                    if (tokens.Length >= 2)
                    {
                        int.TryParse(tokens[0], out errcode);
                        if (errcode != 0)
                            errstring = errcode.ToString();
                        else
                        {
                            EventList = tokens[1].Trim();
                        }
                    }
                    else
                        errstring = response;
                }
                else
                {
                    LogResponseError("Error_005", out errstring, cmdString, response);
                }
            }
            else if (socketStatus == FAILURE)
            {   // status==-1: error from server
                if (response.Length > 0)
                {
                    m_logData.Error(m_logSource, response);
                    errstring = response;
                }
                else
                {
                    errstring = m_resManager.GetString("Error_007");
                }
            }
            // Success means only that no branch set errstring.
            if (string.IsNullOrEmpty(errstring))
                return SUCCESS;
            else
                return FAILURE;
        }

        /// <summary>
        /// Lists internal gathering In all groups (configurations only, data are NOT included.
        /// </summary>
        /// <param name="list">[OUT] list</param>
        /// <param name="errstring">[OUT] Error message (empty on success)</param>
        /// <returns>0 on success</returns>
        public int GatheringListGet(out string list, out string errstring)
        {
            errstring = string.Empty;
            list = string.Empty;

            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }

            string cmd = "GatheringListGet";
            //generate the response parameter string corresponding to the command signature i.e. "(int, char*)"
            string paramsStr = "char*";
            //generate the command string corresponding to the command signature
            string cmdString = cmd + "(" + paramsStr;
            // The request reads "GatheringListGet(char*)".
            cmdString += ")";

            // send the command
            //
            string response = string.Empty;
            int socketStatus = m_socket.DeviceQuery(cmdString, out response);

            if (socketStatus == SUCCESS)
            {   // status==0: OK
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdString + "\n" + m_getResourceResponseStr + response);
                    int errcode = 0;
                    // NOTE: expects "int,char*" format.
                    // Must be changed if another response format is expected.
                    string[] tokens = response.Split(',');
                    // Only the field after the error code becomes list. Text past a further comma
                    // is not part of it.
                    if (tokens.Length >= 2)
                    {
                        int.TryParse(tokens[0], out errcode);
                        if (errcode != 0)
                            errstring = errcode.ToString();
                        else
                        {
                            list = tokens[1].Trim();
                        }
                    }
                    else
                        errstring = response;
                }
                else
                {
                    LogResponseError("Error_005", out errstring, cmdString, response);
                }
            }
            else if (socketStatus == FAILURE)
            {   // status==-1: error from server
                if (response.Length > 0)
                {
                    m_logData.Error(m_logSource, response);
                    errstring = response;
                }
                else
                {
                    errstring = m_resManager.GetString("Error_007");
                }
            }
            // Success means only that no branch set errstring.
            if (string.IsNullOrEmpty(errstring))
                return SUCCESS;
            else
                return FAILURE;
        }

        /// <summary>
        /// Lists internal gathering of all groups (configurations only, data are included)
        /// </summary>
        /// <param name="list">[OUT] list</param>
        /// <param name="errstring">[OUT] Error message (empty on success)</param>
        /// <returns>0 on success</returns>
        public int GatheringExtendedListGet(out string list, out string errstring)
        {
            errstring = string.Empty;
            list = string.Empty;

            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }

            string cmd = "GatheringExtendedListGet";
            //generate the response parameter string corresponding to the command signature i.e. "(int, char*)"
            string paramsStr = "char*";
            //generate the command string corresponding to the command signature
            string cmdString = cmd + "(" + paramsStr;
            // The request reads "GatheringExtendedListGet(char*)".
            cmdString += ")";

            // send the command
            //
            string response = string.Empty;
            int socketStatus = m_socket.DeviceQuery(cmdString, out response);

            if (socketStatus == SUCCESS)
            {   // status==0: OK
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdString + "\n" + m_getResourceResponseStr + response);
                    int errcode = 0;
                    // NOTE: expects "int,char*" format.
                    // Must be changed if another response format is expected.
                    string[] tokens = response.Split(',');
                    // Only the field after the error code becomes list. Text past a further comma
                    // is not part of it.
                    if (tokens.Length >= 2)
                    {
                        int.TryParse(tokens[0], out errcode);
                        if (errcode != 0)
                            errstring = errcode.ToString();
                        else
                        {
                            list = tokens[1].Trim();
                        }
                    }
                    else
                        errstring = response;
                }
                else
                {
                    LogResponseError("Error_005", out errstring, cmdString, response);
                }
            }
            else if (socketStatus == FAILURE)
            {   // status==-1: error from server
                if (response.Length > 0)
                {
                    m_logData.Error(m_logSource, response);
                    errstring = response;
                }
                else
                {
                    errstring = m_resManager.GetString("Error_007");
                }
            }
            // Success means only that no branch set errstring.
            if (string.IsNullOrEmpty(errstring))
                return SUCCESS;
            else
                return FAILURE;
        }

        /// <summary>
        /// Lists external gathering of all Groups (configurations only, data are included)
        /// </summary>
        /// <param name="list">[OUT] list</param>
        /// <param name="errstring">[OUT] Error message (empty on success)</param>
        /// <returns>0 on success</returns>
        public int GatheringExternalListGet(out string list, out string errstring)
        {
            errstring = string.Empty;
            list = string.Empty;

            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }

            string cmd = "GatheringExternalListGet";
            //generate the response parameter string corresponding to the command signature i.e. "(int, char*)"
            string paramsStr = "char*";
            //generate the command string corresponding to the command signature
            string cmdString = cmd + "(" + paramsStr;
            // The request reads "GatheringExternalListGet(char*)".
            cmdString += ")";

            // send the command
            //
            string response = string.Empty;
            int socketStatus = m_socket.DeviceQuery(cmdString, out response);

            if (socketStatus == SUCCESS)
            {   // status==0: OK
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdString + "\n" + m_getResourceResponseStr + response);
                    int errcode = 0;
                    // NOTE: expects "int,char*" format.
                    // Must be changed if another response format is expected.
                    string[] tokens = response.Split(',');
                    // Only the field after the error code becomes list. Text past a further comma
                    // is not part of it.
                    if (tokens.Length >= 2)
                    {
                        int.TryParse(tokens[0], out errcode);
                        if (errcode != 0)
                            errstring = errcode.ToString();
                        else
                        {
                            list = tokens[1].Trim();
                        }
                    }
                    else
                        errstring = response;
                }
                else
                {
                    LogResponseError("Error_005", out errstring, cmdString, response);
                }
            }
            else if (socketStatus == FAILURE)
            {   // status==-1: error from server
                if (response.Length > 0)
                {
                    m_logData.Error(m_logSource, response);
                    errstring = response;
                }
                else
                {
                    errstring = m_resManager.GetString("Error_007");
                }
            }
            // Success means only that no branch set errstring.
            if (string.IsNullOrEmpty(errstring))
                return SUCCESS;
            else
                return FAILURE;
        }

        /// <summary>
        /// Lists group status of an axis
        /// </summary>
        /// <param name="GroupStatusList">[OUT] List of group status names separated by semi-colon</param>
        /// <param name="errstring">[OUT] Error message (empty on success)</param>
        /// <returns>0 on success</returns>
        public int GroupStatusListGet(out string GroupStatusList, out string errstring)
        {
            errstring = string.Empty;
            GroupStatusList = string.Empty;

            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }

            string cmd = "GroupStatusListGet";
            //generate the response parameter string corresponding to the command signature i.e. "(int, char*)"
            string paramsStr = "char*";
            //generate the command string corresponding to the command signature
            string cmdString = cmd + "(" + paramsStr;
            // The request reads "GroupStatusListGet(char*)".
            cmdString += ")";

            // send the command
            //
            string response = string.Empty;
            int socketStatus = m_socket.DeviceQuery(cmdString, out response);

            if (socketStatus == SUCCESS)
            {   // status==0: OK
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdString + "\n" + m_getResourceResponseStr + response);
                    int errcode = 0;
                    // NOTE: expects "int,char*" format.
                    // Must be changed if another response format is expected.
                    string[] tokens = response.Split(',');
                    // Only the field after the error code becomes GroupStatusList. Text past a
                    // further comma is not part of it.
                    if (tokens.Length >= 2)
                    {
                        int.TryParse(tokens[0], out errcode);
                        if (errcode != 0)
                            errstring = errcode.ToString();
                        else
                        {
                            GroupStatusList = tokens[1].Trim();
                        }
                    }
                    else
                        errstring = response;
                }
                else
                {
                    LogResponseError("Error_005", out errstring, cmdString, response);
                }
            }
            else if (socketStatus == FAILURE)
            {   // status==-1: error from server
                if (response.Length > 0)
                {
                    m_logData.Error(m_logSource, response);
                    errstring = response;
                }
                else
                {
                    errstring = m_resManager.GetString("Error_007");
                }
            }
            // Success means only that no branch set errstring.
            if (string.IsNullOrEmpty(errstring))
                return SUCCESS;
            else
                return FAILURE;
        }

        //**********************************************************************//
        /// <summary>
        /// Lists internal HXP hardware
        /// </summary>
        /// <param name="InternalHardwareList">[OUT] list</param>
        /// <param name="errstring">[OUT] Error message (empty on success)</param>
        /// <returns>0 on success</returns>
        public int HardwareInternalListGet(out string InternalHardwareList, out string errstring)
        {
            errstring = string.Empty;
            InternalHardwareList = string.Empty;

            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }

            string cmd = "HardwareInternalListGet";
            //generate the response parameter string corresponding to the command signature i.e. "(int, char*)"
            string paramsStr = "char*";
            //generate the command string corresponding to the command signature
            string cmdString = cmd + "(" + paramsStr;
            // The request reads "HardwareInternalListGet(char*)".
            cmdString += ")";

            // send the command
            //
            string response = string.Empty;
            int socketStatus = m_socket.DeviceQuery(cmdString, out response);

            if (socketStatus == SUCCESS)
            {   // status==0: OK
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdString + "\n" + m_getResourceResponseStr + response);
                    int errcode = 0;
                    // NOTE: expects "int,char*" format.
                    // Must be changed if another response format is expected.
                    string[] tokens = response.Split(',');
                    // Only the field after the error code becomes InternalHardwareList. Text past
                    // a further comma is not part of it.
                    if (tokens.Length >= 2)
                    {
                        int.TryParse(tokens[0], out errcode);
                        if (errcode != 0)
                            errstring = errcode.ToString();
                        else
                        {
                            InternalHardwareList = tokens[1].Trim();
                        }
                    }
                    else
                        errstring = response;
                }
                else
                {
                    LogResponseError("Error_005", out errstring, cmdString, response);
                }
            }
            else if (socketStatus == FAILURE)
            {   // status==-1: error from server
                if (response.Length > 0)
                {
                    m_logData.Error(m_logSource, response);
                    errstring = response;
                }
                else
                {
                    errstring = m_resManager.GetString("Error_007");
                }
            }
            // Success means only that no branch set errstring.
            if (string.IsNullOrEmpty(errstring))
                return SUCCESS;
            else
                return FAILURE;
        }

        /// <summary>
        /// Get hardware driver and stage
        /// </summary>
        /// <param name="PlugNumber">HXP Drive number</param>
        /// <param name="DriverName">[OUT] Driver name</param>
        /// <param name="StageName">[OUT] Stage name</param>
        /// <param name="errstring">[OUT] Error message (empty on success)</param>
        /// <returns>0 on success</returns>
        public int HardwareDriverAndStageGet(int PlugNumber, out string DriverName, out string StageName, out string errstring)
        {
            // Both names stay empty on every failure path.
            errstring = string.Empty;
            DriverName = string.Empty;
            StageName = string.Empty;

            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }

            // This is the only command here that carries an input value. The plug number is
            // written into the request ahead of the two output placeholders.
            string cmd = "HardwareDriverAndStageGet";
            //generate the response parameter string corresponding to the command signature i.e. "(int, char*)"
            string paramsStr = PlugNumber.ToString(CultureInfo.InvariantCulture.NumberFormat) + ",char*,char*";
            //generate the command string corresponding to the command signature
            string cmdString = cmd + "(" + paramsStr;
            // With PlugNumber 2 the request reads "HardwareDriverAndStageGet(2,char*,char*)".
            cmdString += ")";

            // send the command
            //
            string response = string.Empty;
            int socketStatus = m_socket.DeviceQuery(cmdString, out response);

            if (socketStatus == SUCCESS)
            {   // status==0: OK
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdString + "\n" + m_getResourceResponseStr + response);
                    int errcode = 0;
                    // NOTE: expects "int,char*,char*" format.
                    // Must be changed if another response format is expected.
                    string[] tokens = response.Split(',');
                    // Three fields are needed: the error code, the driver name and the stage name.
                    // A shorter reply becomes the error text as it stands.
                    if (tokens.Length >= 3)
                    {
                        int.TryParse(tokens[0], out errcode);
                        if (errcode != 0)
                            errstring = errcode.ToString();
                        else
                        {
                            // The fields are taken by position, driver first and then stage. A
                            // reply such as "0,DRV01,STAGE_A" gives DriverName "DRV01" and
                            // StageName "STAGE_A".
                            DriverName = tokens[1].Trim();
                            StageName = tokens[2].Trim();
                        }
                    }
                    else
                        errstring = response;
                }
                else
                {
                    LogResponseError("Error_005", out errstring, cmdString, response);
                }
            }
            else if (socketStatus == FAILURE)
            {   // status==-1: error from server
                if (response.Length > 0)
                {
                    m_logData.Error(m_logSource, response);
                    errstring = response;
                }
                else
                {
                    errstring = m_resManager.GetString("Error_007");
                }
            }
            // Success means only that no branch set errstring.
            if (string.IsNullOrEmpty(errstring))
                return SUCCESS;
            else
                return FAILURE;
        }
        //**********************************************************************//

        /// <summary>
        /// Returns the list of objects
        /// </summary>
        /// <param name="ObjectsList">[OUT] List of object names separated by semi-colon</param>
        /// <param name="errstring">[OUT] Error message (empty on success)</param>
        /// <returns>0 on success</returns>
        public int ObjectsListGet(out string ObjectsList, out string errstring)
        {
            errstring = string.Empty;
            ObjectsList = string.Empty;

            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }

            string cmd = "ObjectsListGet";
            //generate the response parameter string corresponding to the command signature i.e. "(int, char*)"
            string paramsStr = "char*";
            //generate the command string corresponding to the command signature
            string cmdString = cmd + "(" + paramsStr;
            // The request reads "ObjectsListGet(char*)".
            cmdString += ")";

            // send the command
            //
            string response = string.Empty;
            int socketStatus = m_socket.DeviceQuery(cmdString, out response);

            if (socketStatus == SUCCESS)
            {   // status==0: OK
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdString + "\n" + m_getResourceResponseStr + response);
                    int errcode = 0;
                    // NOTE: expects "int,char*" format.
                    // Must be changed if another response format is expected.
                    string[] tokens = response.Split(',');
                    // Only the field after the error code becomes ObjectsList. Text past a further
                    // comma is not part of it.
                    if (tokens.Length >= 2)
                    {
                        int.TryParse(tokens[0], out errcode);
                        if (errcode != 0)
                            errstring = errcode.ToString();
                        else
                        {
                            ObjectsList = tokens[1].Trim();
                        }
                    }
                    else
                        errstring = response;
                }
                else
                {
                    LogResponseError("Error_005", out errstring, cmdString, response);
                }
            }
            else if (socketStatus == FAILURE)
            {   // status==-1: error from server
                if (response.Length > 0)
                {
                    m_logData.Error(m_logSource, response);
                    errstring = response;
                }
                else
                {
                    errstring = m_resManager.GetString("Error_007");
                }
            }
            // Success means only that no branch set errstring.
            if (string.IsNullOrEmpty(errstring))
                return SUCCESS;
            else
                return FAILURE;
        }

        /// <summary>
        /// Returns the list of positioner errors
        /// </summary>
        /// <param name="PositionerErrorList">[OUT] List of error names separated by semi-colon</param>
        /// <param name="errstring">[OUT] Error message (empty on success)</param>
        /// <returns>0 on success</returns>
        public int PositionerErrorListGet(out string PositionerErrorList, out string errstring)
        {
            errstring = string.Empty;
            PositionerErrorList = string.Empty;

            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }

            string cmd = "PositionerErrorListGet";
            //generate the response parameter string corresponding to the command signature i.e. "(int, char*)"
            string paramsStr = "char*";
            //generate the command string corresponding to the command signature
            string cmdString = cmd + "(" + paramsStr;
            // The request reads "PositionerErrorListGet(char*)".
            cmdString += ")";

            // send the command
            //
            string response = string.Empty;
            int socketStatus = m_socket.DeviceQuery(cmdString, out response);

            if (socketStatus == SUCCESS)
            {   // status==0: OK
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdString + "\n" + m_getResourceResponseStr + response);
                    int errcode = 0;
                    // NOTE: expects "int,char*" format.
                    // Must be changed if another response format is expected.
                    string[] tokens = response.Split(',');
                    // Only the field after the error code becomes PositionerErrorList. Text past a
                    // further comma is not part of it.
                    if (tokens.Length >= 2)
                    {
                        int.TryParse(tokens[0], out errcode);
                        if (errcode != 0)
                            errstring = errcode.ToString();
                        else
                        {
                            PositionerErrorList = tokens[1].Trim();
                        }
                    }
                    else
                        errstring = response;
                }
                else
                {
                    LogResponseError("Error_005", out errstring, cmdString, response);
                }
            }
            else if (socketStatus == FAILURE)
            {   // status==-1: error from server
                if (response.Length > 0)
                {
                    m_logData.Error(m_logSource, response);
                    errstring = response;
                }
                else
                {
                    errstring = m_resManager.GetString("Error_007");
                }
            }
            // Success means only that no branch set errstring.
            if (string.IsNullOrEmpty(errstring))
                return SUCCESS;
            else
                return FAILURE;
        }
        #endregion public API methods
    }
}
