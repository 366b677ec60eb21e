/*
 * Wraps controller commands for data gathering, global array slots and analog GPIO as methods of
 * HXP. Each method formats one text command of the form Name(arg,arg,...), sends it through
 * m_socket.DeviceQuery and decodes the comma-separated reply. The first reply field is read as an
 * error code. In the Get methods, placeholders such as int*, double* or char* request values, and
 * the later reply fields fill the out parameters in that order. Problems come back as text in
 * errstring, and the int result is derived from that text alone: empty means SUCCESS, anything
 * else FAILURE. The methods share the socket, resource manager, logger and m_strPrecision of the
 * class, and none of them writes a field.
 */
using System;
using System.Linq;
using System.Text;
using System.Diagnostics;
using Pelrevan.Communication.TCPIP;
using System.Globalization;

namespace CommandInterfaceHXP
{
    public partial class HXP
    {

        /// <summary>
		/// Stop mapping and clear the mapping setup 
		/// </summary>
		/// <param name="errstring">Error description of underlying socket or returned error string.</param>
		/// <returns>
		/// 0 = Communication established<br>
		/// -1 = Error, check error string
		/// </returns>
        public int GatheringReset(out string errstring)
        {
            // errstring starts empty because the final return tests only this variable. Every
            // branch that detects a problem writes text into it, so an untouched errstring means
            // success.
            errstring = string.Empty;
            // Without a socket nothing is sent, and the method returns FAILURE at once with the
            // Error_001 resource text as errstring.
            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            string ArgsCmd = "GatheringReset";
            string ArgsList = string.Empty;

            // With an empty argument list the command text is just GatheringReset().
            string cmdSend = ArgsCmd + "(" + ArgsList;
            cmdSend += ")";
            string response = string.Empty;

            // DeviceQuery sends the command and fills response, and its result code decides which
            // of the two branches below reads the reply.
            int result = m_socket.DeviceQuery(cmdSend, out response);

            
            if (result == SUCCESS)
            {
                if (response.Length > 0)
                {
                    // The reply is trimmed before it is logged and split, so white space around it
                    // does not end up in the first or last field.
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdSend + "\n" + m_getResourceResponseStr + response);

                    int errorID = 0;
                    // A reply of two or more fields counts as well formed, with field 0 as the
                    // error code. For example, "-3,x" sets errstring to "-3" and the method fails,
                    // while "0,x" leaves errstring empty and it succeeds.
                    string[] responseFields = response.Split(',');
                    if (responseFields.Length >= 2)
                    {
                        // TryParse leaves errorID at 0 when field 0 is not an integer, so a
                        // two-field reply with unreadable text in front is treated as success.
                        int.TryParse(responseFields[0], out errorID);
                        
                        if (errorID != 0)
                            errstring = errorID.ToString();
                    }
                    else
                    {
                        // A single-field reply is copied whole into errstring, so even a bare "0"
                        // makes the method return FAILURE.
                        errstring = response;
                    }

                }
                else
                {
                    // An empty reply with a SUCCESS result goes to LogResponseError under the
                    // Error_005 key, which fills errstring through its out parameter.
                    LogResponseError("Error_005", out errstring, cmdSend, response);
                }
                
            }
            else if (result == FAILURE)
            {
                // On FAILURE, any text the socket returned is written to the error log and becomes
                // errstring. Without text, the Error_007 resource string is used.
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

            // A DeviceQuery result other than SUCCESS or FAILURE skips both branches and leaves
            // errstring empty, so the method reports SUCCESS.
            return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }

        /// <summary>
		/// Execute mapping
		/// </summary>		
		/// <param name="DataNumber">Number of acquired data (Max. 1,000,000)</param>
		/// <param name="Divisor">Number of divisor between sampled points.</param>
		/// <param name="errstring">Error description of underlying socket or returned error string.</param>
		/// <returns>
		/// 0 = Communication established<br>
		/// -1 = Error, check error string
		/// </returns>
		public int GatheringRun(int DataNumber, int Divisor, out string errstring)
        {
            // DataNumber and Divisor are sent exactly as given. This method checks neither value,
            // so any limit on them is not enforced here.
            errstring = string.Empty;
            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            string ArgsCmd = "GatheringRun";
            // The counts are formatted with the invariant culture and joined by a comma. For
            // example, 1000 and 10 give "GatheringRun(1000,10)".
            string ArgsList = DataNumber.ToString(CultureInfo.InvariantCulture.NumberFormat) + "," +
			Divisor.ToString(CultureInfo.InvariantCulture.NumberFormat);

            string cmdSend = ArgsCmd + "(" + ArgsList;
            cmdSend += ")";
            string response = string.Empty;

            // The reply carries no values to read back. Only its error code decides the outcome,
            // and two or more fields with a zero code mean success.
            int result = m_socket.DeviceQuery(cmdSend, out response);

            
            if (result == SUCCESS)
            {
                if (response.Length > 0)
                {
                    response = response.Trim();
                    // Tracing runs only when a non-empty reply arrives on the SUCCESS path, and it
                    // logs the command with the trimmed reply.
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdSend + "\n" + m_getResourceResponseStr + response);

                    int errorID = 0;
                    string[] responseFields = response.Split(',');
                    if (responseFields.Length >= 2)
                    {
                        // A non-zero code reaches the caller only as its digits in errstring. The
                        // rest of the reply shows up only in the trace log written above.
                        int.TryParse(responseFields[0], out errorID);
                        
                        if (errorID != 0)
                            errstring = errorID.ToString();
                    }
                    else
                    {
                        // Fewer than two fields means the reply cannot be read as code plus data,
                        // so the raw text is passed back as the error.
                        errstring = response;
                    }

                }
                else
                {
                    LogResponseError("Error_005", out errstring, cmdSend, response);
                }
                
            }
            else if (result == FAILURE)
            {
                if (response.Length > 0)
                {
                    // The socket's own text is logged at error level before it is handed back, so
                    // the same message appears in both places.
                    m_logData.Error(m_logSource, response);
                    errstring = response;
                }
                else
                {
                    // A failed query that produced no text falls back to the Error_007 resource
                    // string.
                    errstring = m_resManager.GetString("Error_007");
                }
            }

            return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }

        /// <summary>
		/// Stop mapping 
		/// </summary>		
		/// <param name="errstring">Error description of underlying socket or returned error string.</param>
		/// <returns>
		/// 0 = Communication established<br>
		/// -1 = Error, check error string
		/// </returns>
		public int GatheringStop(out string errstring)
        {
            // The request and reply handling match GatheringReset, and the command text here is
            // GatheringStop() with no arguments.
            errstring = string.Empty;
            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            string ArgsCmd = "GatheringStop";
            string ArgsList = string.Empty;

            string cmdSend = ArgsCmd + "(" + ArgsList;
            cmdSend += ")";
            string response = string.Empty;

            // The call is a single round trip that blocks until DeviceQuery returns, whatever
            // reply it brings back.
            int result = m_socket.DeviceQuery(cmdSend, out response);

            
            if (result == SUCCESS)
            {
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdSend + "\n" + m_getResourceResponseStr + response);

                    int errorID = 0;
                    // Fields after the error code are ignored, because this command reads nothing
                    // back into the caller's variables.
                    string[] responseFields = response.Split(',');
                    if (responseFields.Length >= 2)
                    {
                        int.TryParse(responseFields[0], out errorID);
                        
                        if (errorID != 0)
                            errstring = errorID.ToString();
                    }
                    else
                    {
                        errstring = response;
                    }

                }
                else
                {
                    // An empty reply is still an error on the SUCCESS path, because it gives no
                    // error code to test.
                    LogResponseError("Error_005", out errstring, cmdSend, response);
                }
                
            }
            else if (result == FAILURE)
            {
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

            return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }

        /// <summary>
		/// Configure the mapping with XYZ External Hexapod Position trajectory.<br>
		/// 
		/// 		
		/// XY     : 2 axes controler (X, Y)<br>
		/// Y      : 1 axe Controler (Y)<br>
		/// X      : 1 axe Controler (X)<br>
		/// XYZ    : 3 axes controler (X, Y, Z)<br>
		/// XYZF   : 3 axes controler (X, Y, Z) + FSM<br>
		/// XYZUF  : 3 axes controler + UV + FSM<br>		
		/// </summary>		
		/// <param name="Type">String array with all "Data Acquisition" (PCO) type : XY, Y, X, XYZ, XYZF, XYZUF.</param>
		/// <param name="errstring">Error description of underlying socket or returned error string.</param>
		/// <returns>
		/// 0 = Communication established<br>
		/// -1 = Error, check error string
		/// </returns>
		public int GatheringExternalConfigurationSet(string[] Type, out string errstring)
        {
            // Type.Length is read before the socket check, so Type must be non-null even when
            // there is no connection.
            errstring = string.Empty;
            int ArgsCount = Type.Length;
            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            string ArgsCmd = "GatheringExternalConfigurationSet";
            string ArgsList = string.Empty;
            string ArgsTemp = string.Empty;
            // Each entry is trimmed and joined with commas, the first one without a leading comma.
            // The IsNullOrEmpty test is always true at i == 0 because ArgsList starts empty. For
            // example, {"XY", " Z "} gives GatheringExternalConfigurationSet(XY,Z).
            for (int i = 0; i < ArgsCount; ++i)
            {
               // Trim is called on every entry, so the array must not contain null elements.
               ArgsTemp = Type[i].Trim();
               if ((i==0) && (String.IsNullOrEmpty(ArgsList)))
					ArgsList += ArgsTemp;
				else
					ArgsList = ArgsList + "," + ArgsTemp;
            }

            // An empty Type array still sends a command: GatheringExternalConfigurationSet() with
            // no arguments.
            string cmdSend = ArgsCmd + "(" + ArgsList;
            cmdSend += ")";
            string response = string.Empty;

            int result = m_socket.DeviceQuery(cmdSend, out response);

            
            if (result == SUCCESS)
            {
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdSend + "\n" + m_getResourceResponseStr + response);

                    int errorID = 0;
                    string[] responseFields = response.Split(',');
                    // A set command's reply is judged only by its error code, and any extra fields
                    // in it are ignored.
                    if (responseFields.Length >= 2)
                    {
                        int.TryParse(responseFields[0], out errorID);
                        
                        if (errorID != 0)
                            errstring = errorID.ToString();
                    }
                    else
                    {
                        // A one-field reply becomes the error text as it stands, just as in the
                        // other commands.
                        errstring = response;
                    }

                }
                else
                {
                    LogResponseError("Error_005", out errstring, cmdSend, response);
                }
                
            }
            else if (result == FAILURE)
            {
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

            return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }

        /// <summary>
		/// Get a string array XYZ External Hexapod Position trajectory.
		/// </summary>		
		/// <param name="Type">String array with all "Data Acquisition" (PCO) type : XY, Y, X, XYZ, XYZF, XYZUF</param>
		/// <param name="errstring">Error description of underlying socket or returned error string.</param>
		/// <returns>
		/// 0 = Communication established<br>
		/// -1 = Error, check error string
		/// </returns>
		public int GatheringExternalConfigurationGet(out string Type, out string errstring)
        {
            errstring = string.Empty;
            
			// Type stays empty on every failure path, so an empty Type after a FAILURE result
			// carries no information.
			Type = string.Empty;

            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            string ArgsCmd = "GatheringExternalConfigurationGet";
            // char* marks the one string output slot in the request, and the code reads the answer
            // from reply field 1.
            string ArgsList = "char*";

            string cmdSend = ArgsCmd + "(" + ArgsList;
            cmdSend += ")";
            string response = string.Empty;

            // The command text is always GatheringExternalConfigurationGet(char*), since nothing
            // from the caller goes into it.
            int result = m_socket.DeviceQuery(cmdSend, out response);

            
            if (result == SUCCESS)
            {
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdSend + "\n" + m_getResourceResponseStr + response);

                    int errorID = 0;
                    string[] responseFields = response.Split(',');
                    // Only field 1 is kept. The whole reply is split on every comma, so a reply
                    // such as "0,XY,Z" yields just "XY".
                    if (responseFields.Length >= 2)
                    {
                        int.TryParse(responseFields[0], out errorID);
                        
                        if (errorID != 0)
                            errstring = errorID.ToString();
						else
							Type = responseFields[1].Trim();

                    }
                    else
                    {
                        errstring = response;
                    }

                }
                else
                {
                    LogResponseError("Error_005", out errstring, cmdSend, response);
                }
                
            }
            else if (result == FAILURE)
            {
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

            return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }

        /// <summary>
		/// Get the XYZ External Hexapod Position trajectory current number in waiting form.
		/// </summary>		
		/// <param name="CurrentNumber">Total number of PCO in file.</param>
		/// <param name="MaximumSamplesNumber">Maximum number of data numbers.</param>
		/// <param name="errstring">Error description of underlying socket or returned error string.</param>
		/// <returns>
		/// 0 = Communication established<br>
		/// -1 = Error, check error string
		/// </returns>
		public int GatheringExternalCurrentNumberGet(out int CurrentNumber,out int MaximumSamplesNumber, out string errstring)
        {
            errstring = string.Empty;
            // int.MinValue marks both outputs as unread, and they keep it on every path that does
            // not reach the parse below.
            CurrentNumber = int.MinValue;
			MaximumSamplesNumber = int.MinValue;


            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            string ArgsCmd = "GatheringExternalCurrentNumberGet";
            // Two int* placeholders ask for two integers. The reply therefore needs at least three
            // fields: the code, then CurrentNumber, then MaximumSamplesNumber.
            string ArgsList = "int*,int*";

            string cmdSend = ArgsCmd + "(" + ArgsList;
            cmdSend += ")";
            string response = string.Empty;

            int result = m_socket.DeviceQuery(cmdSend, out response);

            
            if (result == SUCCESS)
            {
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdSend + "\n" + m_getResourceResponseStr + response);

                    int errorID = 0;
                    string[] responseFields = response.Split(',');
                    // Three fields are required here rather than two so that indexes 1 and 2
                    // exist. For example, "0, 250 ,1000000" gives CurrentNumber 250 and
                    // MaximumSamplesNumber 1000000.
                    if (responseFields.Length >= 3)
                    {
                        int.TryParse(responseFields[0], out errorID);
                        
                        if (errorID != 0)
                            errstring = errorID.ToString();
						else
						{
							// int.Parse with NumberStyles.Any and the invariant culture accepts
							// surrounding white space and a leading sign. Text it cannot read
							// throws, and this method does not catch the exception, so it reaches
							// the caller.
							CurrentNumber = int.Parse(responseFields[1].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
							MaximumSamplesNumber = int.Parse(responseFields[2].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
						}


                    }
                    else
                    {
                        // With fewer than three fields both counts keep int.MinValue and the raw
                        // reply is returned as the error.
                        errstring = response;
                    }

                }
                else
                {
                    LogResponseError("Error_005", out errstring, cmdSend, response);
                }
                
            }
            else if (result == FAILURE)
            {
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

            return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }

        /// <summary>
		/// Stop mapping and save values
		/// </summary>		
		/// <param name="errstring">Error description of underlying socket or returned error string.</param>
		/// <returns>
		/// 0 = Communication established<br>
		/// -1 = Error, check error string
		/// </returns>
		public int GatheringExternalStopAndSave(out string errstring)
        {
            // The command is GatheringExternalStopAndSave() with no arguments, and only its error
            // code is checked.
            errstring = string.Empty;
            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            string ArgsCmd = "GatheringExternalStopAndSave";
            string ArgsList = string.Empty;

            string cmdSend = ArgsCmd + "(" + ArgsList;
            cmdSend += ")";
            string response = string.Empty;

            // The socket result is checked before the reply text, so an empty reply means
            // something different on each path.
            int result = m_socket.DeviceQuery(cmdSend, out response);

            
            if (result == SUCCESS)
            {
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdSend + "\n" + m_getResourceResponseStr + response);

                    int errorID = 0;
                    string[] responseFields = response.Split(',');
                    // Success needs at least two fields and a zero or unreadable code, as in the
                    // other commands without a return value.
                    if (responseFields.Length >= 2)
                    {
                        int.TryParse(responseFields[0], out errorID);
                        
                        if (errorID != 0)
                            errstring = errorID.ToString();
                    }
                    else
                    {
                        errstring = response;
                    }

                }
                else
                {
                    LogResponseError("Error_005", out errstring, cmdSend, response);
                }
                
            }
            else if (result == FAILURE)
            {
                if (response.Length > 0)
                {
                    m_logData.Error(m_logSource, response);
                    errstring = response;
                }
                else
                {
                    // The fallback text is the same Error_007 resource used by every command in
                    // this class when a failed query returns nothing.
                    errstring = m_resManager.GetString("Error_007");
                }
            }

            return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }

        /// <summary>
		/// Get global array value
		/// </summary>		
		/// <param name="Number">Global array number</param>
		/// <param name="ValueString">Returned global array value (string)</param>
		/// <param name="errstring">Error description of underlying socket or returned error string.</param>
		/// <returns>
		/// 0 = Communication established<br>
		/// -1 = Error, check error string
		/// </returns>
		public int GlobalArrayGet(int Number, out string ValueString, out string errstring)
        {
            errstring = string.Empty;
			// ValueString stays empty unless a zero error code comes back, so check the return
			// value before using it.
			ValueString = string.Empty;

            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            string ArgsCmd = "GlobalArrayGet";
            // Number is formatted with the invariant culture and followed by a char* output slot.
            // For example, Number 3 gives GlobalArrayGet(3,char*).
            string ArgsList = Number.ToString(CultureInfo.InvariantCulture.NumberFormat) + ",char*";

            string cmdSend = ArgsCmd + "(" + ArgsList;
            cmdSend += ")";
            string response = string.Empty;

            int result = m_socket.DeviceQuery(cmdSend, out response);

            
            if (result == SUCCESS)
            {
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdSend + "\n" + m_getResourceResponseStr + response);

                    int errorID = 0;
                    string[] responseFields = response.Split(',');
                    // Field 1 holds the stored text. Because the reply is split on every comma, a
                    // stored value that contains a comma comes back cut at its first comma.
                    if (responseFields.Length >= 2)
                    {
                        int.TryParse(responseFields[0], out errorID);
                        
                        if (errorID != 0)
                            errstring = errorID.ToString();
						else
							ValueString = responseFields[1].Trim();

                    }
                    else
                    {
                        errstring = response;
                    }

                }
                else
                {
                    LogResponseError("Error_005", out errstring, cmdSend, response);
                }
                
            }
            else if (result == FAILURE)
            {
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

            return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }

        /// <summary>
		/// Set global array value
		/// </summary>		
		/// <param name="Number">Global number</param>
		/// <param name="ValueString">Global value</param>
		/// <param name="errstring">Error description of underlying socket or returned error string.</param>
		/// <returns>
		/// 0 = Communication established<br>
		/// -1 = Error, check error string
		/// </returns>
		public int GlobalArraySet(int Number, string ValueString, out string errstring)
        {
            // ValueString goes into the command without trimming or escaping. Any comma or
            // parenthesis in it becomes part of the command text; for example, Number 3 and "abc"
            // give GlobalArraySet(3,abc).
            errstring = string.Empty;

            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            string ArgsCmd = "GlobalArraySet";
            // The argument list is the number, then the value to store, as in DoubleGlobalArraySet.
            string ArgsList = Number.ToString(CultureInfo.InvariantCulture.NumberFormat) + "," + ValueString;

            string cmdSend = ArgsCmd + "(" + ArgsList;
            cmdSend += ")";
            string response = string.Empty;

            int result = m_socket.DeviceQuery(cmdSend, out response);

            
            if (result == SUCCESS)
            {
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdSend + "\n" + m_getResourceResponseStr + response);

                    int errorID = 0;
                    string[] responseFields = response.Split(',');
                    // Only field 0 matters here. A zero code with at least one more field is the
                    // single way to get SUCCESS.
                    if (responseFields.Length >= 2)
                    {
                        int.TryParse(responseFields[0], out errorID);
                        
                        if (errorID != 0)
                            errstring = errorID.ToString();

                    }
                    else
                    {
                        // A reply without a comma, such as a bare code, is returned as error text.
                        errstring = response;
                    }

                }
                else
                {
                    LogResponseError("Error_005", out errstring, cmdSend, response);
                }
                
            }
            else if (result == FAILURE)
            {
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

            return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }

        /// <summary>
		/// Get Double global array value
		/// </summary>		
		/// <param name="Number">Global array number</param>
		/// <param name="DoubleValue">Returned Double global array value</param>
		/// <param name="errstring">Error description of underlying socket or returned error string.</param>
		/// <returns>
		/// 0 = Communication established<br>
		/// -1 = Error, check error string
		/// </returns>
		public int DoubleGlobalArrayGet(int Number, out double DoubleValue, out string errstring)
        {
            errstring = string.Empty;
			// double.MinValue is the unread marker for DoubleValue and survives any path that does
			// not reach the parse.
			DoubleValue = double.MinValue;

            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            string ArgsCmd = "DoubleGlobalArrayGet";
            // The double* slot asks for one number. For example, Number 5 gives
            // DoubleGlobalArrayGet(5,double*).
            string ArgsList = Number.ToString(CultureInfo.InvariantCulture.NumberFormat) + ",double*";

            string cmdSend = ArgsCmd + "(" + ArgsList;
            cmdSend += ")";
            string response = string.Empty;

            int result = m_socket.DeviceQuery(cmdSend, out response);

            
            if (result == SUCCESS)
            {
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdSend + "\n" + m_getResourceResponseStr + response);

                    int errorID = 0;
                    string[] responseFields = response.Split(',');
                    if (responseFields.Length >= 2)
                    {
                        int.TryParse(responseFields[0], out errorID);
                        
                        if (errorID != 0)
                            errstring = errorID.ToString();
						else
						{
							// The invariant culture expects a dot as the decimal separator, so
							// "0,12.5" yields 12.5 whatever the machine's culture. An exponent
							// such as 1.5e-3 is also accepted, and unreadable text throws out of
							// the method.
							DoubleValue = double.Parse(responseFields[1].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);

						}

                    }
                    else
                    {
                        // When the reply is too short, DoubleValue keeps its marker value and the
                        // raw reply becomes errstring.
                        errstring = response;
                    }

                }
                else
                {
                    LogResponseError("Error_005", out errstring, cmdSend, response);
                }
                
            }
            else if (result == FAILURE)
            {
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

            return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }

        /// <summary>
		/// Set Double global array value
		/// </summary>		
		/// <param name="Number">Global number</param>
		/// <param name="DoubleValue">Global Double value</param>
		/// <param name="errstring">Error description of underlying socket or returned error string.</param>
		/// <returns>
		/// 0 = Communication established<br>
		/// -1 = Error, check error string
		/// </returns>
		public int DoubleGlobalArraySet(int Number, double DoubleValue, out string errstring)
        {
            // The socket is checked first, and nothing is formatted when there is no connection.
            errstring = string.Empty;
            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            string ArgsCmd = "DoubleGlobalArraySet";
            // The value is formatted with m_strPrecision and the invariant culture, so the sent text
            // depends on the precision alone.
            string ArgsList = Number.ToString(CultureInfo.InvariantCulture.NumberFormat) + "," +
			DoubleValue.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat);

            // Number comes first and the formatted value second. If m_strPrecision were F3, Number
            // 2 and 1.5 would give DoubleGlobalArraySet(2,1.500).
            string cmdSend = ArgsCmd + "(" + ArgsList;
            cmdSend += ")";
            string response = string.Empty;

            int result = m_socket.DeviceQuery(cmdSend, out response);

            
            if (result == SUCCESS)
            {
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdSend + "\n" + m_getResourceResponseStr + response);

                    int errorID = 0;
                    string[] responseFields = response.Split(',');
                    // The reply is judged only by its error code, and no value is read back to
                    // confirm what was stored.
                    if (responseFields.Length >= 2)
                    {
                        int.TryParse(responseFields[0], out errorID);
                        
                        if (errorID != 0)
                            errstring = errorID.ToString();
                    }
                    else
                    {
                        errstring = response;
                    }

                }
                else
                {
                    LogResponseError("Error_005", out errstring, cmdSend, response);
                }
                
            }
            else if (result == FAILURE)
            {
                if (response.Length > 0)
                {
                    m_logData.Error(m_logSource, response);
                    errstring = response;
                }
                else
                {
                    // Error_007 covers a failed query that returned no text.
                    errstring = m_resManager.GetString("Error_007");
                }
            }

            return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }

        /// <summary>
		/// Get GPIO analog input value
		/// </summary>		
		/// <param name="GPIOName">GPIO name array (1T,2T,3T) </param>
		/// <param name="AnalogValue">GPIO name array (1T,2T,3T) (V or mA)</param>
		/// <param name="errstring">Error description of underlying socket or returned error string.</param>
		/// <returns>
		/// 0 = Communication established<br>
		/// -1 = Error, check error string
		/// </returns>
		public int GPIOAnalogGet(string[] GPIOName, out double[] AnalogValue, out string errstring)
        {
            errstring = string.Empty;
            // GPIOName.Length fixes both the number of arguments and the size of AnalogValue. The
            // array is created and filled with double.MinValue before the socket check, so its
            // length matches the names even when the method returns FAILURE.
            int ArgsCount = GPIOName.Length;
			AnalogValue = new double[ArgsCount];
            for (int i = 0; i < ArgsCount; ++i)
				AnalogValue[i] = double.MinValue;
            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            string ArgsCmd = "GPIOAnalogGet";
            string ArgsList = string.Empty;
            string ArgsTemp = string.Empty;
            // Each name is trimmed and paired with a double* slot, and the pairs are joined by
            // commas. For example, {"1T", "2T"} gives GPIOAnalogGet(1T,double*,2T,double*).
            for (int i = 0; i < ArgsCount; ++i)
            {
               ArgsTemp = GPIOName[i].Trim() + "," + "double*";
               if ((i==0) && (String.IsNullOrEmpty(ArgsList)))
					ArgsList += ArgsTemp;
				else
					ArgsList = ArgsList + "," + ArgsTemp;
            }

            string cmdSend = ArgsCmd + "(" + ArgsList;
            cmdSend += ")";
            string response = string.Empty;

            int result = m_socket.DeviceQuery(cmdSend, out response);

            
            if (result == SUCCESS)
            {
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdSend + "\n" + m_getResourceResponseStr + response);

                    int errorID = 0;
                    string[] responseFields = response.Split(',');
                    // One value per name follows the error code, so at least ArgsCount + 1 fields
                    // are needed. With two names, "0,1.25,-0.5" fills AnalogValue with 1.25 and
                    // -0.5. With an empty name array even the one-field reply "0" passes this
                    // check, and succeeds.
                    if (responseFields.Length >= (ArgsCount+1))
                    {
                        int.TryParse(responseFields[0], out errorID);
                        
                        if (errorID != 0)
                            errstring = errorID.ToString();
						else
						{
							// Values are matched by position, so reply field i + 1 belongs to
							// GPIOName[i]. Any unreadable field throws out of the method.
							for (int i = 0; i < ArgsCount; ++i)
								AnalogValue[i] = double.Parse(responseFields[i + 1].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
						}


                    }
                    else
                    {
                        // Too few fields leave every entry at double.MinValue and return the raw
                        // reply as the error.
                        errstring = response;
                    }

                }
                else
                {
                    LogResponseError("Error_005", out errstring, cmdSend, response);
                }
                
            }
            else if (result == FAILURE)
            {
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

            return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }

        /// <summary>
		/// Set GPIO analog output value
		/// </summary>		
		/// <param name="GPIOName">GPIO name array (1T,2T,3T)</param>
		/// <param name="AnalogOutputValue">GPIO value array (1T,2T,3T) (V or mA)</param>
		/// <param name="errstring">Error description of underlying socket or returned error string.</param>
		/// <returns>
		/// 0 = Communication established<br>
		/// -1 = Error, check error string
		/// </returns>
		public int GPIOAnalogSet(string[] GPIOName, double[] AnalogOutputValue, out string errstring)
        {
            errstring = string.Empty;
            // Only GPIOName sets the count. AnalogOutputValue must hold at least as many entries,
            // and any extra entries are ignored.
            int ArgsCount = GPIOName.Length;
            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            string ArgsCmd = "GPIOAnalogSet";
            string ArgsList = string.Empty;
            string ArgsTemp = string.Empty;
            for (int i = 0; i < ArgsCount; ++i)
            {
               // Each trimmed name is paired with its value, formatted by m_strPrecision in the
               // invariant culture. If that format were F2, {"1T"} and {2.5} would give
               // GPIOAnalogSet(1T,2.50).
               ArgsTemp = GPIOName[i].Trim() + "," + AnalogOutputValue[i].ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat);
               if ((i==0) && (String.IsNullOrEmpty(ArgsList)))
					ArgsList += ArgsTemp;
				else
					ArgsList = ArgsList + "," + ArgsTemp;
            }

            string cmdSend = ArgsCmd + "(" + ArgsList;
            cmdSend += ")";
            string response = string.Empty;

            // All channels go out in one command, so one reply code covers the whole set.
            int result = m_socket.DeviceQuery(cmdSend, out response);

            
            if (result == SUCCESS)
            {
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdSend + "\n" + m_getResourceResponseStr + response);

                    int errorID = 0;
                    string[] responseFields = response.Split(',');
                    // Success needs a zero or unreadable code in field 0 and at least one more
                    // field, whatever the number of names.
                    if (responseFields.Length >= 2)
                    {
                        int.TryParse(responseFields[0], out errorID);
                        
                        if (errorID != 0)
                            errstring = errorID.ToString();
                    }
                    else
                    {
                        // A reply without a comma is returned as error text.
                        errstring = response;
                    }

                }
                else
                {
                    LogResponseError("Error_005", out errstring, cmdSend, response);
                }
                
            }
            else if (result == FAILURE)
            {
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

            return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }

        /// <summary>
		/// Get GPIO analog input gain
		/// </summary>		
		/// <param name="GPIOName">GPIO name array (1T,2T,3T)</param>
		/// <param name="AnalogInputGainValue">GPIO input array (1T,2T,3T)</param>
		/// <param name="errstring">Error description of underlying socket or returned error string.</param>
		/// <returns>
		/// 0 = Communication established<br>
		/// -1 = Error, check error string
		/// </returns>
		public int GPIOAnalogGainGet(string[] GPIOName, out int[] AnalogInputGainValue, out string errstring)
        {
            errstring = string.Empty;
            int ArgsCount = GPIOName.Length;
			// Gains are preset to int.MinValue, and they keep it for every name unless a zero-code
			// reply is parsed.
			AnalogInputGainValue = new int[ArgsCount];
            for (int i = 0; i < ArgsCount; ++i)
				AnalogInputGainValue[i] = int.MinValue;
            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            string ArgsCmd = "GPIOAnalogGainGet";
            string ArgsList = string.Empty;
            string ArgsTemp = string.Empty;
            for (int i = 0; i < ArgsCount; ++i)
            {
               // Each name gets an int* slot, so {"1T", "3T"} produces
               // GPIOAnalogGainGet(1T,int*,3T,int*).
               ArgsTemp = GPIOName[i].Trim() + "," + "int*";
               if ((i==0) && (String.IsNullOrEmpty(ArgsList)))
					ArgsList += ArgsTemp;
				else
					ArgsList = ArgsList + "," + ArgsTemp;
            }

            string cmdSend = ArgsCmd + "(" + ArgsList;
            cmdSend += ")";
            string response = string.Empty;

            int result = m_socket.DeviceQuery(cmdSend, out response);

            
            if (result == SUCCESS)
            {
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdSend + "\n" + m_getResourceResponseStr + response);

                    int errorID = 0;
                    string[] responseFields = response.Split(',');
                    // The code plus one field per name is required. With two names, "0,1,-1"
                    // yields gains 1 and -1.
                    if (responseFields.Length >= (ArgsCount+1))
                    {
                        int.TryParse(responseFields[0], out errorID);
                        
                        if (errorID != 0)
                            errstring = errorID.ToString();
						else
						{
							// Each gain is parsed with the invariant culture, so a field that is
							// not a whole number throws out of the method.
							for (int i = 0; i < ArgsCount; ++i)
								AnalogInputGainValue[i] = int.Parse(responseFields[i + 1].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
						}


                    }
                    else
                    {
                        // Too few fields return the raw reply as error text, and the gains keep
                        // their int.MinValue markers.
                        errstring = response;
                    }

                }
                else
                {
                    LogResponseError("Error_005", out errstring, cmdSend, response);
                }
                
            }
            else if (result == FAILURE)
            {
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

            return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }

        /// <summary>
		/// Set GPIO analog input gain(-1 = Differential or 1, 2, 4 = Single ended)
		/// </summary>		
		/// <param name="GPIOName">GPIO name array (1T,2T,3T)</param>
		/// <param name="AnalogInputGainValue">GPIO input array (1T,2T,3T)</param>
		/// <param name="errstring">Error description of underlying socket or returned error string.</param>
		/// <returns>
		/// 0 = Communication established<br>
		/// -1 = Error, check error string
		/// </returns>
		public int GPIOAnalogGainSet(string[] GPIOName, int[] AnalogInputGainValue, out string errstring)
        {
            errstring = string.Empty;
            // As in GPIOAnalogSet, the name array sets the count, and AnalogInputGainValue must be
            // at least as long.
            int ArgsCount = GPIOName.Length;
            if (m_socket == null)
            {
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            string ArgsCmd = "GPIOAnalogGainSet";
            string ArgsList = string.Empty;
            string ArgsTemp = string.Empty;
            for (int i = 0; i < ArgsCount; ++i)
            {
               // Each gain is formatted with m_strPrecision in the invariant culture, the same
               // format string DoubleGlobalArraySet and GPIOAnalogSet use, and joined to its
               // trimmed name with a comma.
               ArgsTemp = GPIOName[i].Trim() + "," + AnalogInputGainValue[i].ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat);
               if ((i==0) && (String.IsNullOrEmpty(ArgsList)))
					ArgsList += ArgsTemp;
				else
					ArgsList = ArgsList + "," + ArgsTemp;
            }

            string cmdSend = ArgsCmd + "(" + ArgsList;
            cmdSend += ")";
            string response = string.Empty;

            // All gains go out in one command, so a single error code answers for every channel.
            int result = m_socket.DeviceQuery(cmdSend, out response);

            
            if (result == SUCCESS)
            {
                if (response.Length > 0)
                {
                    response = response.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdSend + "\n" + m_getResourceResponseStr + response);

                    int errorID = 0;
                    string[] responseFields = response.Split(',');
                    // The reply is checked only for a zero or unreadable error code and at least
                    // two fields.
                    if (responseFields.Length >= 2)
                    {
                        int.TryParse(responseFields[0], out errorID);
                        
                        if (errorID != 0)
                            errstring = errorID.ToString();
                    }
                    else
                    {
                        errstring = response;
                    }

                }
                else
                {
                    LogResponseError("Error_005", out errstring, cmdSend, response);
                }
                
            }
            else if (result == FAILURE)
            {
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

            // The outcome depends only on whether errstring is still empty after the branches
            // above.
            return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }

    }
}
