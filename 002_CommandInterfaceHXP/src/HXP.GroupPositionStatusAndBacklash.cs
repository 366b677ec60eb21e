/*
 * Sends text commands to a motion controller and reads back group positions, group status, stop
 * and restart results, and positioner backlash and notch-filter settings. Every public method
 * follows the same path: it sets its outputs to sentinel values, returns FAILURE at once when
 * m_socket is null, builds a command string of the form Name(arguments), sends it with
 * m_socket.DeviceQuery and splits the comma-separated reply. The reply's first field is an error
 * code, and any further fields fill the out parameters in order. All the methods share the fields
 * m_socket, m_resManager, m_logData, m_logSource, the two logging prefixes and m_strPrecision. The
 * int result is worked out from errstring alone: SUCCESS when it is still empty, FAILURE
 * otherwise.
 */
using System;
using System.Globalization;
using System.Text;
using System.Diagnostics;
using Pelrevan.Communication.TCPIP;
using Diagnostics.Logging.Applet;
using System.Resources;

namespace CommandInterfaceHXP
{
    public partial class HXP
    {
        /// <summary>
        /// Get one group position.
        /// </summary>
        /// <param name="GroupName">Group identifier. A group name identifies uniquely an initialized and enabled group.</param>
        /// <param name="CurrentEncoderPosition">Current group positions computed with positioner encoders</param>
        /// <param name="nbItems">nbItems = number of element of tabCurrentEncoderPosition.</param>
        /// <param name="errstring">Error String</param>
        /// <returns>Function result: 0 = successful and ?? = error code</returns>
        public int GroupPositionCurrentGet(string GroupName, out double[] CurrentEncoderPosition, int nbItems, out string errstring)
        {
            // Init string
            errstring = string.Empty;
            // nbItems controls three things together: the size of this array, the number of
            // double* placeholders sent, and the minimum number of reply fields (nbItems + 1). A
            // negative nbItems makes this allocation throw.
            CurrentEncoderPosition = new double[nbItems];

            // Init values
            for (int i = 0; i < nbItems; i++)
            {
                // Each entry starts at double.MinValue and keeps that value unless the reply
                // carries error code 0 and enough fields. So on every error path the caller gets
                // an array of sentinels rather than stale or partial positions.
                CurrentEncoderPosition[i] = double.MinValue;
            }

            // Socket state
            if (m_socket == null)
            {
                // The null check comes before GroupName.Trim and any formatting. Without a socket
                // the method returns the resource text stored under Error_001 and the
                // sentinel-filled array.
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            #region Command formatting
            // The command name is sent exactly as written here, followed by parentheses that hold
            // the group name and one output placeholder per requested position.
            string cmd = "GroupPositionCurrentGet";
            // GroupName is trimmed so that spaces around the name are not sent inside the
            // parentheses. Trim is called directly, so a null GroupName throws
            // NullReferenceException here.
            string prms = GroupName.Trim();

            // Example: group "G1" with nbItems 3 builds
            // "GroupPositionCurrentGet(G1,double*,double*,double*)", and with nbItems 0 it builds
            // "GroupPositionCurrentGet(G1)".
            string str = cmd + "(" + prms;
            string inoutparam = string.Empty;
            for (int i = 0; i < nbItems; i++)
            {
                inoutparam = "double*";
                // When the trimmed name is empty, the first placeholder is added without a leading
                // comma. This gives "(double*,double*)" instead of "(,double*,double*)"; every
                // later placeholder still gets its comma.
                if (i == 0 && string.IsNullOrEmpty(prms)) str += inoutparam;
                else str += "," + inoutparam;
            }
            // The closing parenthesis is added only after the loop, so the placeholder count
            // always matches nbItems.
            str += ")";
            #endregion

            #region Send command, format response and send it back
            string sRet = string.Empty;
            // DeviceQuery returns a status that is compared with SUCCESS and FAILURE, and puts the
            // controller's reply text in sRet. Both branches below read sRet.Length, so they rely
            // on sRet being non-null after the call.
            int iRet = m_socket.DeviceQuery(str, out sRet);
            if (iRet == SUCCESS)
            {
                // A successful query with an empty reply has no error code to parse. It is passed
                // to LogResponseError with key Error_005, which fills errstring.
                if (sRet.Length > 0)
                {
                    // Trimming before splitting removes surrounding whitespace or line endings, so
                    // the last field does not carry them into the number parse.
                    sRet = sRet.Trim();

                    // Log string
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + str + "\n" + m_getResourceResponseStr + sRet);

                    // Response spliting
                    int errorCode = 0;
                    // Example reply for nbItems 3: "0,12.5,-3.0,0.25" splits into four fields.
                    // Field 0 is the error code, and fields 1 to 3 are the positions in the order
                    // the placeholders were sent.
                    string[] sRetTab = sRet.Split(',');
                    // A reply with fewer than nbItems + 1 fields cannot fill the array. The whole
                    // reply text becomes errstring instead. Extra fields beyond nbItems + 1 are
                    // ignored.
                    if (sRetTab.Length >= nbItems + 1)
                    {
                        // The TryParse result is not checked. A first field that is not an integer
                        // leaves errorCode at 0, so the position fields are still parsed.
                        int.TryParse(sRetTab[0], out errorCode);
                        if (errorCode != 0)
                        {
                            // A non-zero controller code is returned as its decimal text in
                            // errstring, which makes the method return FAILURE. The array keeps
                            // its sentinels.
                            errstring = errorCode.ToString();
                        }
                        else
                        {
                            // Parameters value
                            for (int i = 0; i < nbItems; i++)
                            {
                                // Index i + 1 skips the error code. The invariant culture makes
                                // "." the decimal separator whatever the machine's locale. A field
                                // that still fails to parse makes double.Parse throw out of the
                                // method; the fields before it are already stored.
                                CurrentEncoderPosition[i] = double.Parse(sRetTab[i + 1].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
                            }
                        }
                    }
                    else
                    {
                        // Returning the raw reply gives the caller what the controller actually
                        // sent when the field count is too short.
                        errstring = sRet;
                    }
                }
                else
                {
                    // LogResponseError takes the command and the empty reply and sets errstring
                    // through its out parameter, so the final check returns FAILURE.
                    LogResponseError("Error_005", out errstring, str, sRet);
                }
            }
            else if (iRet == FAILURE)
            {
                // A failed query may still carry text from the socket layer. When it does, that
                // text is logged as an error and returned. When there is none, the resource text
                // under Error_007 is used so that errstring is never left empty on this branch.
                if (sRet.Length > 0)
                {
                    // Log string
                    m_logData.Error(m_logSource, sRet);
                    // Error returned
                    errstring = sRet;
                }
                else
                {
                    // Nothing returned
                    errstring = m_resManager.GetString("Error_007");
                }
            }
            #endregion
            // The return value depends only on whether some branch above wrote errstring; iRet is
            // not consulted again at this point.
            return (string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
        }
        /// <summary>
        /// Get one group position decrived by linear and circular axes.
        /// </summary>
        /// <param name="GroupName">Group identifier. A group name identifies uniquely an initialized and enabled group.</param>
        /// <param name="SetPointPosition">Setpoint group positions</param>
        /// <param name="nbItems">nbItems = number of element of tabSetPointPosition.</param>
        /// <param name="errstring">Error String</param>
        /// <returns>Function result: 0 = successful and ?? = error code</returns>
        public int GroupPositionSetpointGet(string GroupName, out double[] SetPointPosition, int nbItems, out string errstring)
        {
            // Init string
            errstring = string.Empty;
            // This follows the same rules as the current-position read: nbItems sets the array
            // length, the number of placeholders and the minimum number of reply fields.
            SetPointPosition = new double[nbItems];

            // Init values
            for (int i = 0; i < nbItems; i++)
            {
                // Setpoints left at double.MinValue show that the reply was not parsed into this
                // entry.
                SetPointPosition[i] = double.MinValue;
            }

            // Socket state
            if (m_socket == null)
            {
                // The socket is checked first, so a null socket returns FAILURE with the untouched
                // sentinel array.
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            #region Command formatting
            // Only the command name differs from the current-position and target-position reads.
            // Building the string and parsing the reply are the same.
            string cmd = "GroupPositionSetpointGet";
            // As in the other reads, a null GroupName throws on Trim.
            string prms = GroupName.Trim();

            // Example: an empty or all-space GroupName with nbItems 2 gives
            // "GroupPositionSetpointGet(double*,double*)", because of the first-placeholder rule
            // below.
            string str = cmd + "(" + prms;
            string inoutparam = string.Empty;
            for (int i = 0; i < nbItems; i++)
            {
                inoutparam = "double*";
                // The leading comma is left off only for the first placeholder, and only when the
                // name is empty after trimming.
                if (i == 0 && string.IsNullOrEmpty(prms)) str += inoutparam;
                else str += "," + inoutparam;
            }
            str += ")";
            #endregion

            #region Send command, format response and send it back
            string sRet = string.Empty;
            // The command is sent once with no retry. Any failure is reported through iRet and
            // sRet.
            int iRet = m_socket.DeviceQuery(str, out sRet);
            if (iRet == SUCCESS)
            {
                if (sRet.Length > 0)
                {
                    // The reply is trimmed before logging, so the trace shows the same text that
                    // is split.
                    sRet = sRet.Trim();

                    // Log string
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + str + "\n" + m_getResourceResponseStr + sRet);

                    // Response spliting
                    int errorCode = 0;
                    // Splitting on commas gives the error code first, then one setpoint per
                    // placeholder.
                    string[] sRetTab = sRet.Split(',');
                    // Example: with nbItems 2, a reply of "0,1.0" has two fields, fewer than
                    // three, so "0,1.0" itself is returned as errstring and the result is FAILURE.
                    if (sRetTab.Length >= nbItems + 1)
                    {
                        // A non-numeric code field counts as 0 here, because the TryParse result
                        // is discarded.
                        int.TryParse(sRetTab[0], out errorCode);
                        if (errorCode != 0)
                        {
                            errstring = errorCode.ToString();
                        }
                        else
                        {
                            // Parameters value
                            for (int i = 0; i < nbItems; i++)
                            {

                                // Setpoint i comes from field i + 1. It is parsed with
                                // NumberStyles.Any in the invariant culture, so a sign, exponent
                                // or surrounding spaces are accepted.
                                SetPointPosition[i] = double.Parse(sRetTab[i + 1].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
                            }
                        }
                    }
                    else
                    {
                        // A short reply is passed back unchanged rather than partly parsed.
                        errstring = sRet;
                    }
                }
                else
                {
                    // An empty reply after a successful query is reported through Error_005.
                    LogResponseError("Error_005", out errstring, str, sRet);
                }
            }
            else if (iRet == FAILURE)
            {
                // On FAILURE the socket's own reply text is preferred over the generic Error_007
                // message.
                if (sRet.Length > 0)
                {
                    // Log string
                    m_logData.Error(m_logSource, sRet);
                    // Error returned
                    errstring = sRet;
                }
                else
                {
                    // Nothing returned
                    errstring = m_resManager.GetString("Error_007");
                }
            }
            #endregion
            // SUCCESS is returned only when errstring stayed empty along the path taken.
            return (string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
        }
        /// <summary>
        /// Get one group target position.
        /// </summary>
        /// <param name="GroupName">Group identifier. A group name identifies uniquely an initialized and enabled group.</param>
        /// <param name="TargetPosition">Target group position</param>
        /// <param name="nbItems">nbItems = number of element of tabTargetPosition.</param>
        /// <param name="errstring">Error String</param>
        /// <returns>Function result: 0 = successful and ?? = error code</returns>
        public int GroupPositionTargetGet(string GroupName, out double[] TargetPosition, int nbItems, out string errstring)
        {
            // Init string
            errstring = string.Empty;
            // The target array is sized from nbItems in the same way as the other two position
            // reads.
            TargetPosition = new double[nbItems];

            // Init values
            for (int i = 0; i < nbItems; i++)
            {
                // The double.MinValue sentinels stay in place whenever the controller's reply is
                // not parsed.
                TargetPosition[i] = double.MinValue;
            }

            // Socket state
            if (m_socket == null)
            {
                // Error_001 is returned before any command text is built.
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            #region Command formatting
            // The command name is the only difference from the other position reads; the argument
            // list is again the group name plus nbItems double* placeholders.
            string cmd = "GroupPositionTargetGet";
            string prms = GroupName.Trim();

            // Example: "XY" with nbItems 2 gives "GroupPositionTargetGet(XY,double*,double*)".
            string str = cmd + "(" + prms;
            string inoutparam = string.Empty;
            for (int i = 0; i < nbItems; i++)
            {
                inoutparam = "double*";
                // An empty trimmed name is the only case in which the first placeholder comes
                // right after the opening parenthesis.
                if (i == 0 && string.IsNullOrEmpty(prms)) str += inoutparam;
                else str += "," + inoutparam;
            }
            str += ")";
            #endregion

            #region Send command, format response and send it back
            string sRet = string.Empty;
            // sRet holds the controller's reply, or the socket's error text when the status is
            // FAILURE.
            int iRet = m_socket.DeviceQuery(str, out sRet);
            if (iRet == SUCCESS)
            {
                if (sRet.Length > 0)
                {
                    // Whitespace is trimmed once here and each field is trimmed again before
                    // parsing.
                    sRet = sRet.Trim();

                    // Log string
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + str + "\n" + m_getResourceResponseStr + sRet);

                    // Response spliting
                    int errorCode = 0;
                    // Field 0 is the status code and fields 1 to nbItems are the target positions.
                    string[] sRetTab = sRet.Split(',');
                    // The same nbItems + 1 minimum applies. With nbItems 0, a one-field reply such
                    // as "0" is enough.
                    if (sRetTab.Length >= nbItems + 1)
                    {
                        int.TryParse(sRetTab[0], out errorCode);
                        // Only the numeric value of field 0 decides between error and success. For
                        // example, "00" parses as 0 and counts as success.
                        if (errorCode != 0)
                        {
                            errstring = errorCode.ToString();
                        }
                        else
                        {
                            // Parameters value
                            for (int i = 0; i < nbItems; i++)
                            {
                                // Target values are written in reply order. If one field fails to
                                // parse, an exception is thrown after the earlier entries have
                                // been overwritten.
                                TargetPosition[i] = double.Parse(sRetTab[i + 1].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
                            }
                        }
                    }
                    else
                    {
                        // The raw reply as errstring tells the caller that fewer values came back
                        // than were asked for.
                        errstring = sRet;
                    }
                }
                else
                {
                    // Error_005 covers the case of a successful query with empty text.
                    LogResponseError("Error_005", out errstring, str, sRet);
                }
            }
            else if (iRet == FAILURE)
            {
                // Socket-level failure text, when present, goes both to the error log and to the
                // caller.
                if (sRet.Length > 0)
                {
                    // Log string
                    m_logData.Error(m_logSource, sRet);
                    // Error returned
                    errstring = sRet;
                }
                else
                {
                    // Nothing returned
                    errstring = m_resManager.GetString("Error_007");
                }
            }
            #endregion
            // The method reports FAILURE exactly when one of the branches wrote errstring.
            return (string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
        }
        /// <summary>
        /// Return the group status.
        /// </summary>
        /// <param name="GroupName">Group identifier. A group name identifies uniquely an initialized and enabled group.</param>
        /// <param name="Status">Group status</param>
        /// <param name="errstring">Error String</param>
        /// <returns>Function result: 0 = successful and ?? = error code</returns>
        public int GroupStatusGet(string GroupName, out int Status, out string errstring)
        {
            // Init string
            errstring = string.Empty;
            // int.MinValue marks a status that was not read. It stays there on every error path.
            Status = int.MinValue;

            // Socket state
            if (m_socket == null)
            {
                // Without a socket, no command is built and the Error_001 text is returned.
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            #region Command formatting
            // GroupStatusGet takes the group name and returns one integer.
            string cmd = "GroupStatusGet";
            // Example: "G1" gives "GroupStatusGet(G1,int*)". The single int* placeholder means the
            // reply must carry one value after the error code.
            string prms = GroupName.Trim() + ",int*";

            // No loop is needed here because the placeholder list is fixed.
            string str = cmd + "(" + prms;
            str += ")";
            #endregion

            #region Send command, format response and send it back
            string sRet = string.Empty;
            // The status code travels back as text in sRet and is parsed further down.
            int iRet = m_socket.DeviceQuery(str, out sRet);
            if (iRet == SUCCESS)
            {
                if (sRet.Length > 0)
                {
                    // Trimming keeps a trailing line ending out of the status field.
                    sRet = sRet.Trim();

                    // Log string
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + str + "\n" + m_getResourceResponseStr + sRet);

                    // Response spliting
                    int errorCode = 0;
                    // Example reply "0,12" splits into code "0" and status "12".
                    string[] sRetTab = sRet.Split(',');
                    // At least two fields are needed: the error code and the status. Anything
                    // shorter is returned as errstring.
                    if (sRetTab.Length >= 2)
                    {
                        // The error code is read leniently; a malformed code field counts as
                        // success.
                        int.TryParse(sRetTab[0], out errorCode);
                        if (errorCode != 0)
                        {
                            // A non-zero code becomes errstring and Status stays int.MinValue.
                            errstring = errorCode.ToString();
                        }
                        else
                        {
                            // Parameters value
                            Status = int.Parse(sRetTab[1].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
                        }
                    }
                    else
                    {
                        // The short reply is returned as-is, which makes the call FAILURE.
                        errstring = sRet;
                    }
                }
                else
                {
                    // An empty successful reply is handed to LogResponseError, which supplies the
                    // Error_005 text.
                    LogResponseError("Error_005", out errstring, str, sRet);
                }
            }
            else if (iRet == FAILURE)
            {
                // When the query fails, socket text is logged and returned; without it, Error_007
                // is used.
                if (sRet.Length > 0)
                {
                    // Log string
                    m_logData.Error(m_logSource, sRet);
                    // Error returned
                    errstring = sRet;
                }
                else
                {
                    // Nothing returned
                    errstring = m_resManager.GetString("Error_007");
                }
            }
            #endregion
            // Callers should check this result before using Status, since Status is int.MinValue
            // on every FAILURE path.
            return (string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
        }
        /// <summary>
        /// Return the group status string corresponding to the group status code.
        /// </summary>
        /// <param name="GroupStatusCode">Group status code</param>
        /// <param name="GroupStatusString">Group status string corresponding to the group status code</param>
        /// <param name="errstring">Error String</param>
        /// <returns>Function result: 0 = successful and ?? = error code</returns>
        public int GroupStatusStringGet(int GroupStatusCode, out string GroupStatusString, out string errstring)
        {
            // Init string
            errstring = string.Empty;
            // An empty string is the "not read" value for the status text.
            GroupStatusString = string.Empty;

            // Socket state
            if (m_socket == null)
            {
                // The socket check comes before formatting, so a null socket never reaches
                // DeviceQuery.
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            #region Command formatting
            string cmd = "GroupStatusStringGet";
            // The code is formatted with the invariant culture, like the doubles elsewhere. For
            // example, 12 gives "GroupStatusStringGet(12,char*)".
            string prms = GroupStatusCode.ToString(CultureInfo.InvariantCulture.NumberFormat) + ",char*";

            // The integer code and a char* placeholder are the only arguments; no group name is
            // sent.
            string str = cmd + "(" + prms;
            // Example: code 12 gives "GroupStatusStringGet(12,char*)".
            str += ")";
            #endregion

            #region Send command, format response and send it back
            string sRet = string.Empty;
            // The reply carries the error code followed by the text for the given status code.
            int iRet = m_socket.DeviceQuery(str, out sRet);
            if (iRet == SUCCESS)
            {
                if (sRet.Length > 0)
                {
                    // The reply is trimmed before it is split and logged.
                    sRet = sRet.Trim();

                    // Log string
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + str + "\n" + m_getResourceResponseStr + sRet);

                    // Response spliting
                    int errorCode = 0;
                    // The reply is split on every comma. A status text that itself contains commas
                    // arrives in several fields, and only the part before its first comma is kept
                    // below.
                    string[] sRetTab = sRet.Split(',');
                    // Two fields are the minimum: the code and at least the start of the status
                    // text.
                    if (sRetTab.Length >= 2)
                    {
                        // As elsewhere, an unparsable code field is treated as 0.
                        int.TryParse(sRetTab[0], out errorCode);
                        if (errorCode != 0)
                        {
                            // On a controller error, GroupStatusString stays empty and the code
                            // text is returned.
                            errstring = errorCode.ToString();
                        }
                        else
                        {
                            // Parameters value
                            GroupStatusString = sRetTab[1].Trim();
                        }
                    }
                    else
                    {
                        // A reply with no comma at all is returned whole as errstring.
                        errstring = sRet;
                    }
                }
                else
                {
                    // An empty reply is reported with the Error_005 resource text.
                    LogResponseError("Error_005", out errstring, str, sRet);
                }
            }
            else if (iRet == FAILURE)
            {
                // Failure text from the socket, if any, takes priority over Error_007.
                if (sRet.Length > 0)
                {
                    // Log string
                    m_logData.Error(m_logSource, sRet);
                    // Error returned
                    errstring = sRet;
                }
                else
                {
                    // Nothing returned
                    errstring = m_resManager.GetString("Error_007");
                }
            }
            #endregion
            // SUCCESS means the second field was stored in GroupStatusString.
            return (string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
        }
        /// <summary>
        /// Emergency brake for the instrument.
        /// </summary>
        /// <param name="errstring">Error String</param>
        /// <returns>Function result: 0 = successful and ?? = error code</returns>
        public int KillAll(out string errstring)
        {
            // Init string
            errstring = string.Empty;

            // Socket state
            if (m_socket == null)
            {
                // KillAll has no outputs to reset, so the only early exit is the socket check.
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            #region Command formatting
            // KillAll takes no arguments, so the command text is "KillAll()".
            string cmd = "KillAll";
            string prms = string.Empty;

            // prms is empty, so the parentheses stay empty.
            string str = cmd + "(" + prms;
            str += ")";
            #endregion

            #region Send command, format response and send it back
            string sRet = string.Empty;
            // The command is sent once; its effect on the controller is not checked beyond the
            // reply code.
            int iRet = m_socket.DeviceQuery(str, out sRet);
            if (iRet == SUCCESS)
            {
                if (sRet.Length > 0)
                {
                    // The reply is trimmed before it is logged and split.
                    sRet = sRet.Trim();

                    // Log string
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + str + "\n" + m_getResourceResponseStr + sRet);

                    // Response spliting
                    int errorCode = 0;
                    // Even with no outputs, the reply is split to read the leading error code.
                    string[] sRetTab = sRet.Split(',');
                    // This branch needs at least two fields even though no value is read. A reply
                    // of only "0" has one field, is returned as errstring, and the method reports
                    // FAILURE.
                    if (sRetTab.Length >= 2)
                    {
                        // Field 0 is the only field inspected; the remaining fields are ignored.
                        int.TryParse(sRetTab[0], out errorCode);
                        if (errorCode != 0)
                        {
                            // A non-zero controller code is returned as text.
                            errstring = errorCode.ToString();
                        }
                        else
                        {
                            // Parameters value
                        }
                    }
                    else
                    {
                        // Short replies are handed back raw.
                        errstring = sRet;
                    }
                }
                else
                {
                    // An empty successful reply is reported through Error_005.
                    LogResponseError("Error_005", out errstring, str, sRet);
                }
            }
            else if (iRet == FAILURE)
            {
                // Socket failure text is logged as an error and returned.
                if (sRet.Length > 0)
                {
                    // Log string
                    m_logData.Error(m_logSource, sRet);
                    // Error returned
                    errstring = sRet;
                }
                else
                {
                    // Nothing returned
                    errstring = m_resManager.GetString("Error_007");
                }
            }
            #endregion
            // The result depends only on whether errstring was set.
            return (string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
        }
        /// <summary>
        /// Restart the application and components.
        /// </summary>
        /// <param name="errstring">Error String</param>
        /// <returns>Function result: 0 = successful and ?? = error code</returns>
        public int RestartApplication(out string errstring)
        {
            // Init string
            errstring = string.Empty;

            // Socket state
            if (m_socket == null)
            {
                // No command is sent when the socket is null.
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            #region Command formatting
            // RestartApplication is sent with no arguments, as "RestartApplication()".
            string cmd = "RestartApplication";
            string prms = string.Empty;

            // With empty prms the command is just the name and "()".
            string str = cmd + "(" + prms;
            str += ")";
            #endregion

            #region Send command, format response and send it back
            string sRet = string.Empty;
            // The reply is read once; the method does not wait beyond what DeviceQuery itself
            // does.
            int iRet = m_socket.DeviceQuery(str, out sRet);
            if (iRet == SUCCESS)
            {
                if (sRet.Length > 0)
                {
                    // The reply is trimmed before the two-field check.
                    sRet = sRet.Trim();

                    // Log string
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + str + "\n" + m_getResourceResponseStr + sRet);

                    // Response spliting
                    int errorCode = 0;
                    // The code is read from the first field.
                    string[] sRetTab = sRet.Split(',');
                    // As with KillAll, a reply must have at least two fields to be accepted, even
                    // though nothing after the code is used.
                    if (sRetTab.Length >= 2)
                    {
                        // A non-numeric code is taken as 0.
                        int.TryParse(sRetTab[0], out errorCode);
                        if (errorCode != 0)
                        {
                            // A non-zero code is returned as its decimal text.
                            errstring = errorCode.ToString();
                        }
                        else
                        {
                            // Parameters value
                        }
                    }
                    else
                    {
                        // A one-field reply becomes errstring.
                        errstring = sRet;
                    }
                }
                else
                {
                    // An empty reply after a successful query gives the Error_005 text.
                    LogResponseError("Error_005", out errstring, str, sRet);
                }
            }
            else if (iRet == FAILURE)
            {
                // On FAILURE, any socket text is preferred over Error_007.
                if (sRet.Length > 0)
                {
                    // Log string
                    m_logData.Error(m_logSource, sRet);
                    // Error returned
                    errstring = sRet;
                }
                else
                {
                    // Nothing returned
                    errstring = m_resManager.GetString("Error_007");
                }
            }
            #endregion
            // SUCCESS is returned when errstring is still empty at the end.
            return (string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
        }
        /// <summary>
        /// Get the backlash value and its status.
        /// </summary>
        /// <param name="PositionerName">Positioner identifier. In the function prototype, PositionerName is always "GroupName.PositionerName"</param>
        /// <param name="BacklashValue">Backlash compensation (user units)</param>
        /// <param name="BacklaskStatus">Disabled or Enabled</param>
        /// <param name="errstring">Error String</param>
        /// <returns>Function result: 0 = successful and ?? = error code</returns>
        public int PositionerBacklashGet(string PositionerName, out double BacklashValue, out string BacklaskStatus, out string errstring)
        {
            // Init string
            errstring = string.Empty;
            // double.MinValue marks a backlash value that was not read.
            BacklashValue = double.MinValue;
            // An empty status string likewise marks that the reply was not parsed.
            BacklaskStatus = string.Empty;

            // Socket state
            if (m_socket == null)
            {
                // Both outputs keep their sentinels when the socket is missing.
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            #region Command formatting
            // PositionerBacklashGet takes the positioner name and returns a number and a text
            // status.
            string cmd = "PositionerBacklashGet";
            // Example: "G1.P1" gives "PositionerBacklashGet(G1.P1,double*,char*)". The order of
            // placeholders sets the order of the reply fields.
            string prms = PositionerName.Trim() + ",double*,char*";

            // Unlike the position reads, the name is always followed by a comma here, even if it
            // trims to empty.
            string str = cmd + "(" + prms;
            str += ")";
            #endregion

            #region Send command, format response and send it back
            string sRet = string.Empty;
            // The reply should carry the code, the value and the status, in that order.
            int iRet = m_socket.DeviceQuery(str, out sRet);
            if (iRet == SUCCESS)
            {
                if (sRet.Length > 0)
                {
                    // The reply is trimmed before being logged and split.
                    sRet = sRet.Trim();

                    // Log string
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + str + "\n" + m_getResourceResponseStr + sRet);

                    // Response spliting
                    int errorCode = 0;
                    // Example reply "0,0.005,Enabled" splits into three fields.
                    string[] sRetTab = sRet.Split(',');
                    // Three fields are required: the code, the backlash value and the status.
                    if (sRetTab.Length >= 3)
                    {
                        // An unparsable code field counts as success.
                        int.TryParse(sRetTab[0], out errorCode);
                        if (errorCode != 0)
                        {
                            // On a controller error both outputs keep their sentinels.
                            errstring = errorCode.ToString();
                        }
                        else
                        {
                            // Parameters value
                            BacklashValue = double.Parse(sRetTab[1].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
                            // The status is the third field, trimmed. It is stored after the value
                            // has parsed, so a bad value field throws before the status is set.
                            BacklaskStatus = sRetTab[2].Trim();
                        }
                    }
                    else
                    {
                        // A reply with fewer than three fields is returned raw.
                        errstring = sRet;
                    }
                }
                else
                {
                    // An empty reply is passed to LogResponseError with Error_005.
                    LogResponseError("Error_005", out errstring, str, sRet);
                }
            }
            else if (iRet == FAILURE)
            {
                // Socket failure text is logged and returned when present.
                if (sRet.Length > 0)
                {
                    // Log string
                    m_logData.Error(m_logSource, sRet);
                    // Error returned
                    errstring = sRet;
                }
                else
                {
                    // Nothing returned
                    errstring = m_resManager.GetString("Error_007");
                }
            }
            #endregion
            // On SUCCESS both BacklashValue and BacklaskStatus hold parsed reply data.
            return (string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
        }
        /// <summary>
        /// Set the backlash value.
        /// </summary>
        /// <param name="PositionerName">Positioner identifier. In the function prototype, PositionerName is always "GroupName.PositionerName"</param>
        /// <param name="BacklashValue">Backlash compensation (user units in float double precision)</param>
        /// <param name="errstring">Error String</param>
        /// <returns>Function result: 0 = successful and ?? = error code</returns>
        public int PositionerBacklashSet(string PositionerName, double BacklashValue, out string errstring)
        {
            // Init string
            errstring = string.Empty;

            // Socket state
            if (m_socket == null)
            {
                // The socket check comes before the value is formatted.
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            #region Command formatting
            // PositionerBacklashSet sends the name and one number, with no output placeholders.
            string cmd = "PositionerBacklashSet";
            // The value is formatted with the m_strPrecision format in the invariant culture. The
            // decimal separator is therefore "." and cannot clash with the comma that separates
            // arguments. The number of digits sent depends on m_strPrecision, so the value may be
            // rounded.
            string prms = PositionerName.Trim() + "," + BacklashValue.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat);

            // The argument list is closed with no placeholders, since nothing is read back.
            string str = cmd + "(" + prms;
            str += ")";
            #endregion

            #region Send command, format response and send it back
            string sRet = string.Empty;
            // The reply is expected to hold only the error code and whatever follows it.
            int iRet = m_socket.DeviceQuery(str, out sRet);
            if (iRet == SUCCESS)
            {
                if (sRet.Length > 0)
                {
                    // The reply is trimmed before checking the field count.
                    sRet = sRet.Trim();

                    // Log string
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + str + "\n" + m_getResourceResponseStr + sRet);

                    // Response spliting
                    int errorCode = 0;
                    // Only the first field is read.
                    string[] sRetTab = sRet.Split(',');
                    // At least two fields are required, so a bare "0" reply is treated as an error
                    // text.
                    if (sRetTab.Length >= 2)
                    {
                        // A malformed code field is read as 0.
                        int.TryParse(sRetTab[0], out errorCode);
                        if (errorCode != 0)
                        {
                            // A non-zero code becomes errstring.
                            errstring = errorCode.ToString();
                        }
                        else
                        {
                            // Parameters value
                        }
                    }
                    else
                    {
                        // A short reply is returned raw.
                        errstring = sRet;
                    }
                }
                else
                {
                    // Error_005 is used for an empty reply.
                    LogResponseError("Error_005", out errstring, str, sRet);
                }
            }
            else if (iRet == FAILURE)
            {
                // The socket's failure text is preferred over Error_007.
                if (sRet.Length > 0)
                {
                    // Log string
                    m_logData.Error(m_logSource, sRet);
                    // Error returned
                    errstring = sRet;
                }
                else
                {
                    // Nothing returned
                    errstring = m_resManager.GetString("Error_007");
                }
            }
            #endregion
            // SUCCESS is returned only when no branch wrote errstring.
            return (string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
        }
        /// <summary>
        /// Enable the backlash compensation.
        /// </summary>
        /// <param name="PositionerName">Positioner identifier. In the function prototype, PositionerName is always "GroupName.PositionerName"</param>
        /// <param name="errstring">Error String</param>
        /// <returns>Function result: 0 = successful and ?? = error code</returns>
        public int PositionerBacklashEnable(string PositionerName, out string errstring)
        {
            // Init string
            errstring = string.Empty;

            // Socket state
            if (m_socket == null)
            {
                // No command is sent when the socket is null.
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            #region Command formatting
            // The enable command takes only the positioner name.
            string cmd = "PositionerBacklashEnable";
            // The trimmed name is the whole argument list; a null name throws on Trim.
            string prms = PositionerName.Trim();

            // Example: "G1.P1" gives "PositionerBacklashEnable(G1.P1)".
            string str = cmd + "(" + prms;
            str += ")";
            #endregion

            #region Send command, format response and send it back
            string sRet = string.Empty;
            // The reply code is the only outcome checked.
            int iRet = m_socket.DeviceQuery(str, out sRet);
            if (iRet == SUCCESS)
            {
                if (sRet.Length > 0)
                {
                    // The reply is trimmed before it is split.
                    sRet = sRet.Trim();

                    // Log string
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + str + "\n" + m_getResourceResponseStr + sRet);

                    // Response spliting
                    int errorCode = 0;
                    // The reply's first field holds the code.
                    string[] sRetTab = sRet.Split(',');
                    // The same two-field minimum as the other commands that return nothing.
                    if (sRetTab.Length >= 2)
                    {
                        // A non-numeric code counts as success.
                        int.TryParse(sRetTab[0], out errorCode);
                        if (errorCode != 0)
                        {
                            // A non-zero code is returned as text.
                            errstring = errorCode.ToString();
                        }
                        else
                        {
                            // Parameters value
                        }
                    }
                    else
                    {
                        // A short reply is returned as errstring.
                        errstring = sRet;
                    }
                }
                else
                {
                    // An empty reply is reported via Error_005.
                    LogResponseError("Error_005", out errstring, str, sRet);
                }
            }
            else if (iRet == FAILURE)
            {
                // Socket failure text, if any, is logged and returned.
                if (sRet.Length > 0)
                {
                    // Log string
                    m_logData.Error(m_logSource, sRet);
                    // Error returned
                    errstring = sRet;
                }
                else
                {
                    // Nothing returned
                    errstring = m_resManager.GetString("Error_007");
                }
            }
            #endregion
            // The result follows from errstring alone.
            return (string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
        }
        /// <summary>
        /// Disable the backlash compensation.
        /// </summary>
        /// <param name="PositionerName">PositionerName identifier. In the function prototype, Positioner Name is always "GroupName.PositionerName".</param>
        /// <param name="errstring">Error String</param>
        /// <returns>Function result: 0 = successful and ?? = error code</returns>
        public int PositionerBacklashDisable(string PositionerName, out string errstring)
        {
            // Init string
            errstring = string.Empty;

            // Socket state
            if (m_socket == null)
            {
                // No command is sent when the socket is null.
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            #region Command formatting
            // The disable command has the same shape as the enable command, with a different name.
            string cmd = "PositionerBacklashDisable";
            // The trimmed name is the only argument; a null name throws here.
            string prms = PositionerName.Trim();

            // Example: "G1.P1" gives "PositionerBacklashDisable(G1.P1)".
            string str = cmd + "(" + prms;
            str += ")";
            #endregion

            #region Send command, format response and send it back
            string sRet = string.Empty;
            // A single query; its status selects the branch below.
            int iRet = m_socket.DeviceQuery(str, out sRet);
            if (iRet == SUCCESS)
            {
                if (sRet.Length > 0)
                {
                    // Trimming comes before logging and splitting.
                    sRet = sRet.Trim();

                    // Log string
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + str + "\n" + m_getResourceResponseStr + sRet);

                    // Response spliting
                    int errorCode = 0;
                    // Only the leading code field is used.
                    string[] sRetTab = sRet.Split(',');
                    // Fewer than two fields count as an error reply.
                    if (sRetTab.Length >= 2)
                    {
                        // An unparsable code is treated as 0.
                        int.TryParse(sRetTab[0], out errorCode);
                        if (errorCode != 0)
                        {
                            // A non-zero code is returned as text.
                            errstring = errorCode.ToString();
                        }
                        else
                        {
                            // Parameters value
                        }
                    }
                    else
                    {
                        // The raw reply becomes errstring.
                        errstring = sRet;
                    }
                }
                else
                {
                    // An empty reply is reported through Error_005.
                    LogResponseError("Error_005", out errstring, str, sRet);
                }
            }
            else if (iRet == FAILURE)
            {
                // Failure text from the socket is returned when present.
                if (sRet.Length > 0)
                {
                    // Log string
                    m_logData.Error(m_logSource, sRet);
                    // Error returned
                    errstring = sRet;
                }
                else
                {
                    // Nothing returned
                    errstring = m_resManager.GetString("Error_007");
                }
            }
            #endregion
            // SUCCESS means the controller answered with code 0 and at least two fields.
            return (string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
        }
        /// <summary>
        /// Set corrector notch filters parameters.
        /// </summary>
        /// <param name="PositionerName">Positioner identifier. In the function prototype, PositionerName is always "GroupName.PositionerName"</param>
        /// <param name="NotchFrequency1">Tuning notch filter 1 frequency</param>
        /// <param name="NotchBandwith1">Tuning notch filter 1 bandwith</param>
        /// <param name="NotchGain1">Tuning notch filter 1 gain</param>
        /// <param name="NotchFrequency2">Tuning notch filter 2 frequency</param>
        /// <param name="NotchBandwith2">Tuning notch filter 2 bandwith</param>
        /// <param name="NotchGain2">Tuning notch filter 2 gain</param>
        /// <param name="errstring">Error String</param>
        /// <returns>Function result: 0 = successful and ?? = error code</returns>
        public int PositionerCorrectorNotchFiltersSet(string PositionerName, double NotchFrequency1, double NotchBandwith1, double NotchGain1, double NotchFrequency2, double NotchBandwith2, double NotchGain2, out string errstring)
        {
            // Init string
            errstring = string.Empty;

            // Socket state
            if (m_socket == null)
            {
                // Nothing is formatted or sent without a socket.
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            #region Command formatting
            // PositionerCorrectorNotchFiltersSet sends the name followed by six numbers.
            string cmd = "PositionerCorrectorNotchFiltersSet";
            // The six values are sent in a fixed order: frequency, bandwidth and gain for filter
            // 1, then the same three for filter 2. Each is formatted with m_strPrecision in the
            // invariant culture, so decimal points never add extra commas to the argument list.
            string prms = PositionerName.Trim() + "," +
                            NotchFrequency1.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + "," +
                            NotchBandwith1.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + "," +
                            NotchGain1.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + "," +
                            NotchFrequency2.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + "," +
                            NotchBandwith2.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + "," +
                            NotchGain2.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat);

            // No output placeholders are added, since the command returns only a code.
            string str = cmd + "(" + prms;
            str += ")";
            #endregion

            #region Send command, format response and send it back
            string sRet = string.Empty;
            // The reply's first field reports whether the controller accepted the values.
            int iRet = m_socket.DeviceQuery(str, out sRet);
            if (iRet == SUCCESS)
            {
                if (sRet.Length > 0)
                {
                    // The reply is trimmed before the field check.
                    sRet = sRet.Trim();

                    // Log string
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + str + "\n" + m_getResourceResponseStr + sRet);

                    // Response spliting
                    int errorCode = 0;
                    // Only field 0 is read.
                    string[] sRetTab = sRet.Split(',');
                    // Two fields are the minimum for an accepted reply.
                    if (sRetTab.Length >= 2)
                    {
                        // A non-numeric code counts as 0.
                        int.TryParse(sRetTab[0], out errorCode);
                        if (errorCode != 0)
                        {
                            // A non-zero code is returned as its text.
                            errstring = errorCode.ToString();
                        }
                        else
                        {
                            // Parameters value
                        }
                    }
                    else
                    {
                        // A reply that is too short is returned raw.
                        errstring = sRet;
                    }
                }
                else
                {
                    // An empty reply is reported via Error_005.
                    LogResponseError("Error_005", out errstring, str, sRet);
                }
            }
            else if (iRet == FAILURE)
            {
                // Socket failure text, if any, is returned instead of Error_007.
                if (sRet.Length > 0)
                {
                    // Log string
                    m_logData.Error(m_logSource, sRet);
                    // Error returned
                    errstring = sRet;
                }
                else
                {
                    // Nothing returned
                    errstring = m_resManager.GetString("Error_007");
                }
            }
            #endregion
            // The result depends only on errstring.
            return (string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
        }
        /// <summary>
        /// Get corrector notch filters parameters.
        /// </summary>
        /// <param name="PositionerName">Positioner identifier. In the function prototype, PositionerName is always "GroupName.PositionerName"</param>
        /// <param name="NotchFrequency1">Frequency of Notch Filter No 1</param>
        /// <param name="NotchBandwith1">Bandwith of Notch Filter No 1</param>
        /// <param name="NotchGain1">Gain of Notch Filter No 1</param>
        /// <param name="NotchFrequency2">Frequency of Notch Filter No 2</param>
        /// <param name="NotchBandwith2">Bandwith of Notch Filter No 2</param>
        /// <param name="NotchGain2">Gain of Notch Filter No 2</param>
        /// <param name="errstring">Error String</param>
        /// <returns>Function result: 0 = successful and ?? = error code</returns>
        public int PositionerCorrectorNotchFiltersGet(string PositionerName, out double NotchFrequency1, out double NotchBandwith1, out double NotchGain1, out double NotchFrequency2, out double NotchBandwith2, out double NotchGain2, out string errstring)
        {
            // Init string
            errstring = string.Empty;
            // All six outputs start at double.MinValue and keep it on every path where the reply
            // is not parsed.
            NotchFrequency1 = double.MinValue;
            NotchBandwith1 = double.MinValue;
            NotchGain1 = double.MinValue;
            NotchFrequency2 = double.MinValue;
            NotchBandwith2 = double.MinValue;
            NotchGain2 = double.MinValue;

            // Socket state
            if (m_socket == null)
            {
                // A null socket returns Error_001 with all six sentinels in place.
                errstring = m_resManager.GetString("Error_001");
                return FAILURE;
            }
            #region Command formatting
            // The Get command mirrors the Set command, but with output placeholders instead of
            // values.
            string cmd = "PositionerCorrectorNotchFiltersGet";
            // Six double* placeholders follow the name, one for each notch value, in the same
            // order the Set command uses.
            string prms = PositionerName.Trim() + ",double*,double*,double*,double*,double*,double*";

            // Example: "G1.P1" gives
            // "PositionerCorrectorNotchFiltersGet(G1.P1,double*,double*,double*,double*,double*,double*)".
            string str = cmd + "(" + prms;
            str += ")";
            #endregion

            #region Send command, format response and send it back
            string sRet = string.Empty;
            // The reply should carry the code followed by the six values.
            int iRet = m_socket.DeviceQuery(str, out sRet);
            if (iRet == SUCCESS)
            {
                if (sRet.Length > 0)
                {
                    // Trimming keeps a line ending out of the last field.
                    sRet = sRet.Trim();

                    // Log string
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + str + "\n" + m_getResourceResponseStr + sRet);

                    // Response spliting
                    int errorCode = 0;
                    // Example: "0,50,5,-10,120,8,-6" splits into seven fields.
                    string[] sRetTab = sRet.Split(',');
                    // Seven fields are required: the code plus six values. A shorter reply is
                    // returned raw.
                    if (sRetTab.Length >= 7)
                    {
                        // A malformed code field counts as success.
                        int.TryParse(sRetTab[0], out errorCode);
                        if (errorCode != 0)
                        {
                            // A non-zero code leaves all six sentinels untouched.
                            errstring = errorCode.ToString();
                        }
                        else
                        {
                            // Parameters value
                            NotchFrequency1 = double.Parse(sRetTab[1].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
                            // Fields 1 to 6 map to the outputs in the order the placeholders were
                            // sent. A parse failure throws after the earlier outputs have been
                            // assigned.
                            NotchBandwith1 = double.Parse(sRetTab[2].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
                            // Field 3 is the gain of filter 1.
                            NotchGain1 = double.Parse(sRetTab[3].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
                            // Field 4 starts the three values for filter 2.
                            NotchFrequency2 = double.Parse(sRetTab[4].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
                            // Field 5 is the bandwidth of filter 2.
                            NotchBandwith2 = double.Parse(sRetTab[5].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
                            // Field 6 is the gain of filter 2, the last value read. Any fields
                            // after it are ignored.
                            NotchGain2 = double.Parse(sRetTab[6].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
                        }
                    }
                    else
                    {
                        // A reply with fewer than seven fields is returned whole.
                        errstring = sRet;
                    }
                }
                else
                {
                    // An empty successful reply is reported through Error_005.
                    LogResponseError("Error_005", out errstring, str, sRet);
                }
            }
            else if (iRet == FAILURE)
            {
                // Socket failure text is logged and returned when present.
                if (sRet.Length > 0)
                {
                    // Log string
                    m_logData.Error(m_logSource, sRet);
                    // Error returned
                    errstring = sRet;
                }
                else
                {
                    // Nothing returned
                    errstring = m_resManager.GetString("Error_007");
                }
            }
            #endregion
            // On SUCCESS all six outputs hold parsed reply values.
            return (string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
        }
    }
}
