/*
 * Sends corrector tuning commands to a positioner controller over the text protocol carried by
 * m_socket, and reads the replies. Each Set method formats its arguments into one call string of
 * the form Name(arg,arg,...). Each Get method sends the positioner name followed by typed
 * placeholders and parses the comma-separated values that come back. All seven methods follow the
 * same path: reset outputs, stop with the Error_001 text if m_socket is null, build the command,
 * call DeviceQuery, then turn the reply into errstring. The connection in m_socket, the messages
 * in m_resManager, the number format in m_strPrecision and the logger fields are shared class
 * state, so m_socket must be set before any of these calls can reach the device.
 */
using System.Runtime.InteropServices;
using System.Resources;
using System;
using System.Globalization;
using Pelrevan.Communication.TCPIP;
using Diagnostics.Logging.Applet;

namespace CommandInterfaceHXP
{

    public partial class HXP
    {

        #region Corrector Interface
        /// <summary>
        /// Writes the PID acceleration feed-forward corrector settings of one positioner: twelve
        /// values follow the name in a single command. On return, errstring is empty on success. It
        /// holds the numeric device code (e.g. "-1") when the reply's first field parses to a
        /// nonzero integer, and a resource message or the raw reply text for transport and format
        /// problems.
        /// </summary>
        public int PositionerCorrectorPIDFFAccelerationSet(
            string PositionerName,
            bool ClosedLoopStatus,
            double KP,
            double KI,
            double KD,
            double KS,
            double IntegrationTime,
            double DerivativeFilterCutOffFrequency,
            double GKP,
            double GKI,
            double GKD,
            double KForm,
            double FeedForwardGainAcceleration,
            out string errstring)
        {
            #region Out string Reset

            // Cleared first so that every return path, including the early null-socket exit,
            // leaves errstring defined; the final SUCCESS/FAILURE decision reads only this value.
            errstring = string.Empty;

            #endregion

            #region Check if socket is opened
            // Checked before PositionerName is touched, so with no socket even a null name yields
            // FAILURE and the Error_001 text instead of an exception; nothing is sent and nothing
            // is logged.
            if (this.m_socket is null)
            {
                errstring = this.m_resManager.GetString("Error_001");
                return FAILURE;
            }
            #endregion

            #region Variables Creation

            // Becomes the text before '(' in strcmdsend, so it must match the command name the
            // device expects.
            string cmdstem = "PositionerCorrectorPIDFFAccelerationSet";

            // The fields are joined with ',' in the order the device expects. ClosedLoopStatus is
            // written as "True" or "False", and each double uses the m_strPrecision format with
            // the invariant culture's number format. PositionerName.Trim() throws
            // NullReferenceException when the name is null, before anything is sent.
            string strParameter = PositionerName.Trim() + ","
            + ClosedLoopStatus.ToString(CultureInfo.InvariantCulture.NumberFormat) + ","
            + KP.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
            + KI.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
            + KD.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
            + KS.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
            + IntegrationTime.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
            + DerivativeFilterCutOffFrequency.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
            + GKP.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
            + GKI.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
            + GKD.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
            + KForm.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
            + FeedForwardGainAcceleration.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat);

            // Wraps the argument list in parentheses; a positioner named G1.P1 gives
            // PositionerCorrectorPIDFFAccelerationSet(G1.P1,True,...), with the eleven formatted
            // doubles after the flag.
            string strcmdsend = cmdstem + "(" + strParameter;
            strcmdsend += ")";

            string strResponse = string.Empty;
            int result;
            #endregion




            #region Call Device Query to send command to socket
            // The command goes out through the shared socket object and the reply text comes back
            // in strResponse; the returned status is compared against SUCCESS and FAILURE below.
            result = m_socket.DeviceQuery(strcmdsend, out strResponse);
            #endregion

            #region Check results from socket
            // Only this branch inspects the content of the reply; the other branch decides which
            // message lands in errstring.
            if (result == SUCCESS)
            {
                // The length test runs before Trim, so it rejects only a reply that is empty as
                // received.
                if (strResponse.Length > 0)
                {
                    //Log the response
                    strResponse = strResponse.Trim();

                    // The trace entry pairs the sent command and the trimmed reply on two lines,
                    // each after its resource-provided label, so the log shows what went out and
                    // what came back.
                    this.m_logData.Trace(this.m_logSource, this.m_getResourceCmdStr + strcmdsend + "\n" + this.m_getResourceResponseStr + strResponse);

                    // TryParse writes 0 into this on failure, so a first field that is not an
                    // integer is treated the same as code 0.
                    int iErrorCode = 0;

                    //The response string from Positioner should like this:   "-1,SD677B error: Value out of limits". 
                    //The first parameter(-1) is the error code, the second message is the description of error code"

                    string[] strValue = strResponse.Split(new[] { ',' });

                    // A Set reply needs only the code and one more field; any extra fields, such
                    // as description text containing commas, are ignored because only strValue[0]
                    // is read.
                    if (strValue.Length >= 2)
                    {
                        // For a reply of "-17,Some text" the split gives two fields, TryParse
                        // yields -17 and errstring becomes "-17"; the description text is not
                        // copied.
                        int.TryParse(strValue[0], out iErrorCode);
                        // Only a nonzero code sets errstring; for "0,..." errstring stays empty
                        // and the method returns SUCCESS.
                        if (iErrorCode != 0)
                            errstring = iErrorCode.ToString();

                    }
                    else
                    {
                        //Else the response string is invalid, likes responsing "errorCode" or resopnse without any characters
                        errstring = strResponse;
                    }
                }
                else
                {
                    //Wrong! Response string is empty. 
                    LogResponseError("Error_005", out errstring, strcmdsend, strResponse);
                }
            }
            else
            {
                // On FAILURE, any reply text from the socket layer is passed to the caller
                // unchanged and logged at error level; only an empty reply gets the generic
                // Error_007 resource message.
                if (result == FAILURE)
                {
                    if (strResponse.Length == 0)
                    {
                        errstring = this.m_resManager.GetString("Error_007");
                    }
                    else
                    {
                        //Log Error :
                        this.m_logData.Error(this.m_logSource, strResponse);

                        // Unlike the success path, this text is not trimmed before it is handed
                        // back.
                        errstring = strResponse;
                    }
                }
            }
            #endregion

            // Any non-empty errstring, whether a device code, raw reply text or resource message,
            // turns into FAILURE here.
            return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }

        /// <summary>
        /// Reads back the same twelve settings that PositionerCorrectorPIDFFAccelerationSet writes,
        /// in the same order, through out parameters. The reply must hold at least 13
        /// comma-separated fields: the error code in field 0, the loop flag in field 1 and the
        /// eleven doubles in fields 2 to 12. Format errors in those fields surface as exceptions
        /// from bool.Parse or double.Parse rather than through errstring, since nothing here
        /// catches them.
        /// </summary>
        public int PositionerCorrectorPIDFFAccelerationGet(
            string PositionerName,
            out bool ClosedLoopStatus,
            out double KP,
            out double KI,
            out double KD,
            out double KS,
            out double IntegrationTime,
            out double DerivativeFilterCutOffFrequency,
            out double GKP,
            out double GKI,
            out double GKD,
            out double KForm,
            out double FeedForwardGainAcceleration,
            out string errstring)
        {
            #region Out string Reset

            errstring = string.Empty;

            // These presets are what the caller reads after every return that does not reach the
            // parse block: null socket, nonzero device code, short reply, empty reply or socket
            // FAILURE.
            ClosedLoopStatus = false;
            KP = Double.MinValue;
            KI = Double.MinValue;
            KD = Double.MinValue;
            KS = Double.MinValue;
            IntegrationTime = Double.MinValue;
            DerivativeFilterCutOffFrequency = Double.MinValue;
            GKP = Double.MinValue;
            GKI = Double.MinValue;
            GKD = Double.MinValue;
            KForm = Double.MinValue;
            FeedForwardGainAcceleration = Double.MinValue;

            #endregion

            #region Check if socket is opened
            // As in the Set methods, the null test comes before PositionerName.Trim(), so a
            // missing socket returns Error_001 with the preset outputs.
            if (this.m_socket is null)
            {
                errstring = this.m_resManager.GetString("Error_001");
                return FAILURE;
            }
            #endregion

            #region Variables Creation

            string cmdstem = "PositionerCorrectorPIDFFAccelerationGet";

            // One bool* and eleven double* placeholders follow the name, one per value expected
            // back; together with the leading error code they make up the 13 fields checked below.
            string strParameter = PositionerName.Trim() + ",bool*,double*,double*,double*,double*,double*,double*,double*,double*,double*,double*,double*";
            string strcmdsend = cmdstem + "(" + strParameter;
            strcmdsend += ")";

            string strResponse = string.Empty;
            int result;
            #endregion

            #region Call Device Query to send command to socket
            // strResponse receives the device text; the status decides which branch interprets it.
            result = m_socket.DeviceQuery(strcmdsend, out strResponse);
            #endregion

            #region Check results from socket
            if (result == SUCCESS)
            {
                if (strResponse.Length > 0)
                {
                    //Log the response
                    strResponse = strResponse.Trim();

                    // Traced before any parsing, so the raw reply is in the log even when a later
                    // Parse call throws.
                    this.m_logData.Trace(this.m_logSource, this.m_getResourceCmdStr + strcmdsend + "\n" + this.m_getResourceResponseStr + strResponse);

                    int iErrorCode = 0;

                    //The response string from Positioner should like this:   "-1,SD677B error: Value out of limits". 
                    //The first parameter(-1) is the error code, the second message is the description of error code"

                    string[] strValue = strResponse.Split(new[] { ',' });

                    // 13 = error code + loop flag + 11 doubles. A shorter reply, even one carrying
                    // a nonzero code such as "-8,message", takes the else branch, and errstring
                    // receives the whole trimmed reply instead of the code alone.
                    if (strValue.Length >= 13)
                    {
                        // A first field that is not an integer leaves iErrorCode at 0, so a long
                        // enough reply still leads into the parse block.
                        int.TryParse(strValue[0], out iErrorCode);
                        if (iErrorCode != 0)
                            errstring = iErrorCode.ToString();
                        else
                        {
                            // bool.Parse accepts only "True" or "False" in any letter case, with
                            // surrounding whitespace allowed; a value such as "1" throws
                            // FormatException, which propagates out of this method.
                            ClosedLoopStatus = bool.Parse(strValue[1].Trim());
                            // NumberStyles.Any with the invariant culture accepts forms such as
                            // "-0.5" or "1e-3"; the comma group separator it also allows cannot
                            // appear, because the reply was already split on commas. Unparseable
                            // text throws FormatException.
                            KP = double.Parse(strValue[2].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            KI = double.Parse(strValue[3].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            KD = double.Parse(strValue[4].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            KS = double.Parse(strValue[5].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            IntegrationTime = double.Parse(strValue[6].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            DerivativeFilterCutOffFrequency = double.Parse(strValue[7].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            GKP = double.Parse(strValue[8].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            GKI = double.Parse(strValue[9].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            GKD = double.Parse(strValue[10].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            KForm = double.Parse(strValue[11].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            // Index 12 is the last field the length check guarantees; any fields
                            // beyond it are never read.
                            FeedForwardGainAcceleration = double.Parse(strValue[12].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                        }
                    }
                    else
                    {
                        //Else the response string is invalid. 
                        errstring = strResponse;
                    }
                }
                else
                {
                    //Wrong! Response string is empty. 
                    LogResponseError("Error_005", out errstring, strcmdsend, strResponse);
                }
            }
            else
            {
                // The socket status is FAILURE here; no field is parsed on this path, so the out
                // values keep their presets.
                if (result == FAILURE)
                {
                    if (strResponse.Length == 0)
                    {
                        errstring = this.m_resManager.GetString("Error_007");
                    }
                    else
                    {
                        //Log Error :
                        this.m_logData.Error(this.m_logSource, strResponse);

                        // The error text is written to the error log but not traced, so failed
                        // exchanges appear only at error level.
                        errstring = strResponse;
                    }
                }
            }
            #endregion

            // On FAILURE no parsing has taken place, so callers should test this result before
            // trusting the out values, which then still hold false and Double.MinValue.
            return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }

        /// <summary>
        /// Same protocol and reply handling as PositionerCorrectorPIDFFAccelerationSet, but the
        /// twelfth value is FeedForwardGainVelocity and the command name differs.
        /// </summary>
        public int PositionerCorrectorPIDFFVelocitySet(
            string PositionerName,
            bool ClosedLoopStatus,
            double KP,
            double KI,
            double KD,
            double KS,
            double IntegrationTime,
            double DerivativeFilterCutOffFrequency,
            double GKP,
            double GKI,
            double GKD,
            double KForm,
            double FeedForwardGainVelocity,
            out string errstring)
        {
            #region Out string Reset

            // Reset before the socket test, so the out argument is assigned on every path, as C#
            // requires for out parameters.
            errstring = string.Empty;

            #endregion

            #region Check if socket is opened
            // With no socket the method stops here; the name is not trimmed and no log entry is
            // made.
            if (this.m_socket is null)
            {
                errstring = this.m_resManager.GetString("Error_001");
                return FAILURE;
            }
            #endregion

            #region Variables Creation

            string cmdstem = "PositionerCorrectorPIDFFVelocitySet";

            // The fields are positional, so their order here must match the device's parameter
            // order for this command; the formatting matches the acceleration Set method.
            string strParameter = PositionerName.Trim() + ","
            + ClosedLoopStatus.ToString(CultureInfo.InvariantCulture.NumberFormat) + ","
            + KP.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
            + KI.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
            + KD.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
            + KS.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
            + IntegrationTime.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
            + DerivativeFilterCutOffFrequency.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
            + GKP.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
            + GKI.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
            + GKD.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
            + KForm.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
            + FeedForwardGainVelocity.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat);

            // Produces, for example, PositionerCorrectorPIDFFVelocitySet(G1.P1,False,...), with
            // the eleven doubles after the flag.
            string strcmdsend = cmdstem + "(" + strParameter;
            strcmdsend += ")";

            string strResponse = string.Empty;
            int result;
            #endregion




            #region Call Device Query to send command to socket
            // The status from DeviceQuery selects between content parsing and transport error
            // handling below.
            result = m_socket.DeviceQuery(strcmdsend, out strResponse);
            #endregion

            #region Check results from socket
            if (result == SUCCESS)
            {
                if (strResponse.Length > 0)
                {
                    //Log the response
                    strResponse = strResponse.Trim();

                    this.m_logData.Trace(this.m_logSource, this.m_getResourceCmdStr + strcmdsend + "\n" + this.m_getResourceResponseStr + strResponse);

                    int iErrorCode = 0;

                    //The response string from Positioner should like this:   "-1,SD677B error: Value out of limits". 
                    //The first parameter(-1) is the error code, the second message is the description of error code"

                    string[] strValue = strResponse.Split(new[] { ',' });

                    // With exactly two fields, e.g. "0,", the split yields "0" and "", the code 0
                    // leaves errstring empty, and the method reports SUCCESS.
                    if (strValue.Length >= 2)
                    {
                        int.TryParse(strValue[0], out iErrorCode);
                        // The string holds only the sign and digits, e.g. "-3", so a caller can
                        // turn it back into the number with int.Parse.
                        if (iErrorCode != 0)
                            errstring = iErrorCode.ToString();

                    }
                    else
                    {
                        //Else the response string is invalid, likes responsing "errorCode" or resopnse without any characters
                        errstring = strResponse;
                    }
                }
                else
                {
                    //Wrong! Response string is empty. 
                    LogResponseError("Error_005", out errstring, strcmdsend, strResponse);
                }
            }
            else
            {
                // Only a FAILURE status reaches the message selection below.
                if (result == FAILURE)
                {
                    if (strResponse.Length == 0)
                    {
                        // Error_007 is used only when the socket reports FAILURE and hands back no
                        // text at all.
                        errstring = this.m_resManager.GetString("Error_007");
                    }
                    else
                    {
                        //Log Error :
                        this.m_logData.Error(this.m_logSource, strResponse);

                        errstring = strResponse;
                    }
                }
            }
            #endregion

            // The result is derived from errstring alone, so any code path that sets errstring
            // must go through one of the branches above.
            return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }

        /// <summary>
        /// Reads back the twelve values of PositionerCorrectorPIDFFVelocitySet from fields 1 to 12
        /// of the reply, with FeedForwardGainVelocity last.
        /// </summary>
        public int PositionerCorrectorPIDFFVelocityGet(
            string PositionerName,
            out bool ClosedLoopStatus,
            out double KP,
            out double KI,
            out double KD,
            out double KS,
            out double IntegrationTime,
            out double DerivativeFilterCutOffFrequency,
            out double GKP,
            out double GKI,
            out double GKD,
            out double KForm,
            out double FeedForwardGainVelocity,
            out string errstring)
        {
            #region Out string Reset

            // Cleared with the other outputs so that an early return still leaves every out
            // parameter assigned.
            errstring = string.Empty;

            // Unless the parse block below completes, callers see false and Double.MinValue here.
            ClosedLoopStatus = false;
            KP = Double.MinValue;
            KI = Double.MinValue;
            KD = Double.MinValue;
            KS = Double.MinValue;
            IntegrationTime = Double.MinValue;
            DerivativeFilterCutOffFrequency = Double.MinValue;
            GKP = Double.MinValue;
            GKI = Double.MinValue;
            GKD = Double.MinValue;
            KForm = Double.MinValue;
            FeedForwardGainVelocity = Double.MinValue;

            #endregion

            #region Check if socket is opened
            if (this.m_socket is null)
            {
                errstring = this.m_resManager.GetString("Error_001");
                return FAILURE;
            }
            #endregion

            #region Variables Creation

            string cmdstem = "PositionerCorrectorPIDFFVelocityGet";

            // Yields, e.g., PositionerCorrectorPIDFFVelocityGet(G1.P1,bool*,double*,...), with
            // eleven double* after the bool*.
            string strParameter = PositionerName.Trim() + ",bool*,double*,double*,double*,double*,double*,double*,double*,double*,double*,double*,double*";
            string strcmdsend = cmdstem + "(" + strParameter;
            strcmdsend += ")";

            string strResponse = string.Empty;
            int result;
            #endregion

            #region Call Device Query to send command to socket
            // The reply text arrives in strResponse; the status is checked below before the text
            // is used.
            result = m_socket.DeviceQuery(strcmdsend, out strResponse);
            #endregion

            #region Check results from socket
            if (result == SUCCESS)
            {
                if (strResponse.Length > 0)
                {
                    //Log the response
                    strResponse = strResponse.Trim();

                    // Logged before the parse calls, which may throw on malformed values.
                    this.m_logData.Trace(this.m_logSource, this.m_getResourceCmdStr + strcmdsend + "\n" + this.m_getResourceResponseStr + strResponse);

                    int iErrorCode = 0;

                    //The response string from Positioner should like this:   "-1,SD677B error: Value out of limits". 
                    //The first parameter(-1) is the error code, the second message is the description of error code"

                    string[] strValue = strResponse.Split(new[] { ',' });

                    // The same 13-field minimum as the acceleration Get: code, flag and eleven
                    // doubles, read from indices 0 to 12.
                    if (strValue.Length >= 13)
                    {
                        // A nonzero code leaves every out value at its preset and puts only the
                        // code into errstring.
                        int.TryParse(strValue[0], out iErrorCode);
                        if (iErrorCode != 0)
                            errstring = iErrorCode.ToString();
                        else
                        {
                            // Fields are trimmed before parsing, so replies with spaces after the
                            // commas, such as "0, True, 1.5", still parse.
                            ClosedLoopStatus = bool.Parse(strValue[1].Trim());
                            KP = double.Parse(strValue[2].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            KI = double.Parse(strValue[3].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            KD = double.Parse(strValue[4].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            KS = double.Parse(strValue[5].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            IntegrationTime = double.Parse(strValue[6].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            DerivativeFilterCutOffFrequency = double.Parse(strValue[7].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            GKP = double.Parse(strValue[8].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            GKI = double.Parse(strValue[9].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            GKD = double.Parse(strValue[10].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            KForm = double.Parse(strValue[11].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            // The last required field; a parse failure on any earlier field throws
                            // before this one is read.
                            FeedForwardGainVelocity = double.Parse(strValue[12].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                        }
                    }
                    else
                    {
                        //Else the response string is invalid. 
                        errstring = strResponse;
                    }
                }
                else
                {
                    //Wrong! Response string is empty. 
                    LogResponseError("Error_005", out errstring, strcmdsend, strResponse);
                }
            }
            else
            {
                // Reached for a non-SUCCESS status; the outputs stay at their presets.
                if (result == FAILURE)
                {
                    if (strResponse.Length == 0)
                    {
                        // The resource text replaces an empty FAILURE reply, so errstring is
                        // non-empty and the method returns FAILURE.
                        errstring = this.m_resManager.GetString("Error_007");
                    }
                    else
                    {
                        //Log Error :
                        this.m_logData.Error(this.m_logSource, strResponse);

                        // The untrimmed socket text is returned as it is.
                        errstring = strResponse;
                    }
                }
            }
            #endregion

            // SUCCESS also requires the device code to have been 0 when a long enough reply
            // arrived.
            return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }

        /// <summary>
        /// Writes the dual feed-forward voltage corrector settings: the loop flag and the ten
        /// doubles shared with the single feed-forward Set methods, then velocity gain,
        /// acceleration gain and Friction, fourteen values after the name in all.
        /// </summary>
        public int PositionerCorrectorPIDDualFFVoltageSet(
            string PositionerName,
            bool ClosedLoopStatus,
            double KP,
            double KI,
            double KD,
            double KS,
            double IntegrationTime,
            double DerivativeFilterCutOffFrequency,
            double GKP,
            double GKI,
            double GKD,
            double KForm,
            double FeedForwardGainVelocity,
            double FeedForwardGainAcceleration,
            double Friction,
            out string errstring)
        {
            #region Out string Reset

            // Reset at the start so the early null-socket return and the final result test both
            // see a defined string.
            errstring = string.Empty;

            #endregion

            #region Check if socket is opened
            // The socket is tested before any argument is formatted.
            if (this.m_socket is null)
            {
                errstring = this.m_resManager.GetString("Error_001");
                return FAILURE;
            }
            #endregion

            #region Variables Creation

            string cmdstem = "PositionerCorrectorPIDDualFFVoltageSet";

            // Friction is the last of the fourteen fields; the reply check below still needs only
            // two fields, because a Set reply carries no values.
            string strParameter = PositionerName.Trim() + ","
            + ClosedLoopStatus.ToString(CultureInfo.InvariantCulture.NumberFormat) + ","
            + KP.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
            + KI.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
            + KD.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
            + KS.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
            + IntegrationTime.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
            + DerivativeFilterCutOffFrequency.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
            + GKP.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
            + GKI.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
            + GKD.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
            + KForm.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
            + FeedForwardGainVelocity.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
            + FeedForwardGainAcceleration.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
            + Friction.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat);

            // Produces, e.g., PositionerCorrectorPIDDualFFVoltageSet(G1.P1,True,...), with
            // thirteen doubles after the flag.
            string strcmdsend = cmdstem + "(" + strParameter;
            strcmdsend += ")";

            string strResponse = string.Empty;
            int result;
            #endregion




            #region Call Device Query to send command to socket
            // The command and reply travel through the same shared socket as the other methods.
            result = m_socket.DeviceQuery(strcmdsend, out strResponse);
            #endregion

            #region Check results from socket
            if (result == SUCCESS)
            {
                if (strResponse.Length > 0)
                {
                    //Log the response
                    strResponse = strResponse.Trim();

                    this.m_logData.Trace(this.m_logSource, this.m_getResourceCmdStr + strcmdsend + "\n" + this.m_getResourceResponseStr + strResponse);

                    int iErrorCode = 0;

                    //The response string from Positioner should like this:   "-1,SD677B error: Value out of limits". 
                    //The first parameter(-1) is the error code, the second message is the description of error code"

                    string[] strValue = strResponse.Split(new[] { ',' });

                    // Only strValue[0] is used; a reply of "0,Some text" leaves errstring empty
                    // and returns SUCCESS.
                    if (strValue.Length >= 2)
                    {
                        int.TryParse(strValue[0], out iErrorCode);
                        // The device's description text is dropped, and only the code reaches the
                        // caller.
                        if (iErrorCode != 0)
                            errstring = iErrorCode.ToString();

                    }
                    else
                    {
                        //Else the response string is invalid, likes responsing "errorCode" or resopnse without any characters
                        errstring = strResponse;
                    }
                }
                else
                {
                    //Wrong! Response string is empty. 
                    LogResponseError("Error_005", out errstring, strcmdsend, strResponse);
                }
            }
            else
            {
                // On FAILURE, errstring gets either the socket's own text or the Error_007
                // message.
                if (result == FAILURE)
                {
                    if (strResponse.Length == 0)
                    {
                        errstring = this.m_resManager.GetString("Error_007");
                    }
                    else
                    {
                        //Log Error :
                        this.m_logData.Error(this.m_logSource, strResponse);

                        errstring = strResponse;
                    }
                }
            }
            #endregion

            // The same rule as in the other methods: an empty errstring means SUCCESS.
            return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }

        /// <summary>
        /// Reads back the fourteen values that PositionerCorrectorPIDDualFFVoltageSet writes. The
        /// reply needs at least 15 fields: the code, the flag and thirteen doubles, with Friction
        /// at index 14.
        /// </summary>
        public int PositionerCorrectorPIDDualFFVoltageGet(
            string PositionerName,
            out bool ClosedLoopStatus,
            out double KP,
            out double KI,
            out double KD,
            out double KS,
            out double IntegrationTime,
            out double DerivativeFilterCutOffFrequency,
            out double GKP,
            out double GKI,
            out double GKD,
            out double KForm,
            out double FeedForwardGainVelocity,
            out double FeedForwardGainAcceleration,
            out double Friction,
            out string errstring)
        {
            #region Out string Reset

            // Cleared first; only a nonzero code, a bad reply or a transport problem fills it.
            errstring = string.Empty;

            // All fourteen outputs are preset, so they have defined values on every non-parsing
            // return.
            ClosedLoopStatus = false;
            KP = Double.MinValue;
            KI = Double.MinValue;
            KD = Double.MinValue;
            KS = Double.MinValue;
            IntegrationTime = Double.MinValue;
            DerivativeFilterCutOffFrequency = Double.MinValue;
            GKP = Double.MinValue;
            GKI = Double.MinValue;
            GKD = Double.MinValue;
            KForm = Double.MinValue;
            FeedForwardGainVelocity = Double.MinValue;
            FeedForwardGainAcceleration = Double.MinValue;
            Friction = Double.MinValue;

            #endregion

            #region Check if socket is opened
            // A null socket returns FAILURE before the name is trimmed.
            if (this.m_socket is null)
            {
                errstring = this.m_resManager.GetString("Error_001");
                return FAILURE;
            }
            #endregion

            #region Variables Creation

            string cmdstem = "PositionerCorrectorPIDDualFFVoltageGet";

            // One bool* and thirteen double* placeholders, which with the error code account for
            // the 15 fields checked below.
            string strParameter = PositionerName.Trim() + ",bool*,double*,double*,double*,double*,double*,double*,double*,double*,double*,double*,double*,double*,double*";
            string strcmdsend = cmdstem + "(" + strParameter;
            strcmdsend += ")";

            string strResponse = string.Empty;
            int result;
            #endregion

            #region Call Device Query to send command to socket
            // The status decides which of the branches below reads strResponse.
            result = m_socket.DeviceQuery(strcmdsend, out strResponse);
            #endregion

            #region Check results from socket
            if (result == SUCCESS)
            {
                if (strResponse.Length > 0)
                {
                    //Log the response
                    strResponse = strResponse.Trim();

                    // The exchange is traced before parsing, so the reply is in the log even if a
                    // Parse call throws.
                    this.m_logData.Trace(this.m_logSource, this.m_getResourceCmdStr + strcmdsend + "\n" + this.m_getResourceResponseStr + strResponse);

                    int iErrorCode = 0;

                    //The response string from Positioner should like this:   "-1,SD677B error: Value out of limits". 
                    //The first parameter(-1) is the error code, the second message is the description of error code"

                    string[] strValue = strResponse.Split(new[] { ',' });

                    // 15 = code + flag + 13 doubles. A 13-field reply, the size the single
                    // feed-forward Get methods expect, fails this test and is returned whole in
                    // errstring.
                    if (strValue.Length >= 15)
                    {
                        // TryParse failure gives 0, so a non-integer first field still leads into
                        // parsing.
                        int.TryParse(strValue[0], out iErrorCode);
                        if (iErrorCode != 0)
                            errstring = iErrorCode.ToString();
                        else
                        {
                            // Throws FormatException on anything other than "True" or "False",
                            // leaving the exception to the caller.
                            ClosedLoopStatus = bool.Parse(strValue[1].Trim());
                            KP = double.Parse(strValue[2].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            KI = double.Parse(strValue[3].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            KD = double.Parse(strValue[4].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            KS = double.Parse(strValue[5].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            IntegrationTime = double.Parse(strValue[6].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            DerivativeFilterCutOffFrequency = double.Parse(strValue[7].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            GKP = double.Parse(strValue[8].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            GKI = double.Parse(strValue[9].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            GKD = double.Parse(strValue[10].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            KForm = double.Parse(strValue[11].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            // Indices 12 to 14 hold velocity gain, acceleration gain and Friction,
                            // in the same order the dual Set method sends them.
                            FeedForwardGainVelocity = double.Parse(strValue[12].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            FeedForwardGainAcceleration = double.Parse(strValue[13].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            // Index 14 is the last field the length check guarantees.
                            Friction = double.Parse(strValue[14].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                        }
                    }
                    else
                    {
                        //Else the response string is invalid. 
                        errstring = strResponse;
                    }
                }
                else
                {
                    //Wrong! Response string is empty. 
                    LogResponseError("Error_005", out errstring, strcmdsend, strResponse);
                }
            }
            else
            {
                // On this path nothing was parsed, so the outputs keep their presets.
                if (result == FAILURE)
                {
                    if (strResponse.Length == 0)
                    {
                        errstring = this.m_resManager.GetString("Error_007");
                    }
                    else
                    {
                        //Log Error :
                        this.m_logData.Error(this.m_logSource, strResponse);

                        // The socket text is logged at error level and passed back unchanged.
                        errstring = strResponse;
                    }
                }
            }
            #endregion

            // On FAILURE the out values are the presets, so callers should check this result
            // first.
            return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }

        /// <summary>
        /// Writes a smaller set for one positioner: the loop flag, KP, KI and IntegrationTime.
        /// Reply handling matches the other Set methods, so errstring and the return value mean the
        /// same things here.
        /// </summary>
        public int PositionerCorrectorPIPositionSet(
            string PositionerName, bool ClosedLoopStatus,
            double KP,
            double KI,
            double IntegrationTime,
            out string errstring)
        {
            #region Out string Reset

            // Assigned before any early return, as the out parameter requires.
            errstring = string.Empty;

            #endregion

            #region Check if socket is opened
            // No command is built or sent without a socket.
            if (this.m_socket is null)
            {
                errstring = this.m_resManager.GetString("Error_001");
                return FAILURE;
            }
            #endregion

            #region Variables Creation

            // Used as the function name in front of the parenthesised argument list.
            string cmdstem = "PositionerCorrectorPIPositionSet";

            // These four fields are formatted the same way as in the other Set methods, with
            // m_strPrecision and the invariant culture.
            string strParameter = PositionerName.Trim() + ","
            + ClosedLoopStatus.ToString(CultureInfo.InvariantCulture.NumberFormat) + ","
            + KP.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
            + KI.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
            + IntegrationTime.ToString(this.m_strPrecision, CultureInfo.InvariantCulture.NumberFormat);

            // Produces, e.g., PositionerCorrectorPIPositionSet(G1.P1,True,kp,ki,t), where the last
            // three are the formatted doubles.
            string strcmdsend = cmdstem + "(" + strParameter;
            strcmdsend += ")";

            string strResponse = string.Empty;
            int result;
            #endregion




            #region Call Device Query to send command to socket
            // The reply arrives in strResponse, and the status is checked against SUCCESS first.
            result = m_socket.DeviceQuery(strcmdsend, out strResponse);
            #endregion

            #region Check results from socket
            if (result == SUCCESS)
            {
                if (strResponse.Length > 0)
                {
                    //Log the response
                    strResponse = strResponse.Trim();

                    this.m_logData.Trace(this.m_logSource, this.m_getResourceCmdStr + strcmdsend + "\n" + this.m_getResourceResponseStr + strResponse);

                    int iErrorCode = 0;

                    //The response string from Positioner should like this:   "-1,SD677B error: Value out of limits". 
                    //The first parameter(-1) is the error code, the second message is the description of error code"

                    string[] strValue = strResponse.Split(new[] { ',' });

                    // Two fields are enough for a Set reply; only the code in field 0 is read.
                    if (strValue.Length >= 2)
                    {
                        // For "-2,text" iErrorCode becomes -2 and errstring becomes "-2"; for
                        // "0,text" errstring stays empty.
                        int.TryParse(strValue[0], out iErrorCode);
                        if (iErrorCode != 0)
                            errstring = iErrorCode.ToString();

                    }
                    else
                    {
                        //Else the response string is invalid, likes responsing "errorCode" or resopnse without any characters
                        errstring = strResponse;
                    }
                }
                else
                {
                    //Wrong! Response string is empty. 
                    LogResponseError("Error_005", out errstring, strcmdsend, strResponse);
                }
            }
            else
            {
                // A FAILURE status with text passes that text to the caller; with no text it gets
                // Error_007.
                if (result == FAILURE)
                {
                    if (strResponse.Length == 0)
                    {
                        errstring = this.m_resManager.GetString("Error_007");
                    }
                    else
                    {
                        //Log Error :
                        this.m_logData.Error(this.m_logSource, strResponse);

                        errstring = strResponse;
                    }
                }
            }
            #endregion

            // SUCCESS only when no branch above has put text into errstring.
            return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }
        #endregion
    }
}
