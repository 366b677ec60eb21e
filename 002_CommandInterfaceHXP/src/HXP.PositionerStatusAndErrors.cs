/*
 * Sends positioner queries and one filter setting to a controller as text commands over m_socket,
 * then turns the comma-separated replies into typed outputs. Each method follows the same path. It
 * presets its outputs to sentinel values and returns at once if there is no socket. It then builds
 * a "Name(args)" command in which tokens such as double* or char* reserve one returned value each,
 * and sends it with DeviceQuery. Field 0 of the reply is read as the controller's error code, and
 * the later fields fill the outputs in order. errstring carries the outcome: a method returns
 * SUCCESS when it ends with errstring empty. The methods share m_socket, m_resManager, m_logData,
 * m_logSource, the two label strings used in trace lines and, for the setter, m_strPrecision.
 */
using System;
using System.Globalization;
using System.Resources;
using Pelrevan.Communication.TCPIP;
using Diagnostics.Logging.Applet;

namespace CommandInterfaceHXP
{
    public partial class HXP
    {
        /// <summary>
        /// Reads a positioner's PI corrector settings in one query. The reply must carry the error
        /// code and then four fields in this order: closed-loop flag, KP, KI and integration time.
        /// </summary>
        public int PositionerCorrectorPIPositionGet (string PositionerName, out bool ClosedLoopStatus, out double KP, out double KI, out double IntegrationTime, out string errstring)
        {
            // errstring starts empty because the final return tests only errstring, so a path that
            // never sets it reports SUCCESS.
            errstring = string.Empty;

	        // The outputs are preset to sentinels (false and double.MinValue). A caller sees these
	        // values whenever the call stops before parsing or the controller answers with a
	        // nonzero code.
	        ClosedLoopStatus = false;
	        KP = double.MinValue;
	        KI = double.MinValue;
	        IntegrationTime = double.MinValue;

	        // Without a socket no command can be sent, so the method returns the Error_001
	        // resource text at once and the outputs keep their sentinels.
	        if (m_socket == null)
	        {
		        errstring = m_resManager.GetString("Error_001");
		        return FAILURE;
	        }

            string sAPI = "PositionerCorrectorPIPositionGet";
            // Each bool* or double* token stands for one value the controller returns. For a
            // positioner named P1 the command becomes
            // PositionerCorrectorPIPositionGet(P1,bool*,double*,double*,double*). PositionerName
            // must not be null, because Trim is called on it.
            string sPara = PositionerName.Trim() + ",bool*,double*,double*,double*";
            string sCmd = sAPI + "(" + sPara;
            sCmd += ")";
	        string sResponse = string.Empty;

            // DeviceQuery sends the command and returns the reply text through sResponse. Its
            // return code selects one of the SUCCESS or FAILURE branches below.
            int iRet = m_socket.DeviceQuery(sCmd, out sResponse);
	        if (iRet == SUCCESS)
	        {
		        if (sResponse.Length > 0)
		        {
			        // The reply is trimmed before splitting so that a trailing line ending does
			        // not stay attached to the last field.
			        sResponse = sResponse.Trim();
			        // A trace line pairing the command and the reply is written only for a
			        // non-empty reply to a successful query.
			        m_logData.Trace(m_logSource, m_getResourceCmdStr + sCmd + "\n" + m_getResourceResponseStr + sResponse);
			        int errorCode = 0;
                    // Split cuts at every comma, so the reply is purely positional. Index 0 is the
                    // controller code and indexes 1 to 4 map onto the four outputs.
                    string[] words = sResponse.Split(',');
			        // With fewer than five fields the outputs cannot all be filled, so the whole
			        // reply becomes errstring. For example, the reply "-3" splits into one field
			        // and is returned as the error text.
			        if (words.Length >= 5)
			        {
                        // If the first field is not an integer, TryParse leaves errorCode at 0 and the
                        // reply is parsed as a success.
                        int.TryParse(words[0], out errorCode);
                        // A nonzero code sets errstring to that number and leaves every output at
                        // its sentinel. For example, the reply "-17,0,0,0,0" gives errstring
                        // "-17".
                        if (errorCode != 0)
                            errstring = errorCode.ToString();
                        else
                        {
                            // Boolean.Parse accepts only "true" or "false", in any letter case.
                            // Other text such as "1" throws a FormatException, which this method
                            // does not catch.
                            ClosedLoopStatus = Boolean.Parse(words[1].Trim());
                            // NumberStyles.Any with the invariant format reads a period as the
                            // decimal point whatever the machine's culture, so "0.25" gives 0.25.
                            // Text that is not a number throws a FormatException.
                            KP = Double.Parse(words[2].Trim(), NumberStyles.Any, NumberFormatInfo.InvariantInfo);
                            KI = Double.Parse(words[3].Trim(), NumberStyles.Any, NumberFormatInfo.InvariantInfo);
                            IntegrationTime = Double.Parse(words[4].Trim(), NumberStyles.Any, NumberFormatInfo.InvariantInfo);
                        }
			        }
			        else
				        errstring = sResponse;
		        }
		        else
		        {
			        // This branch handles a successful query that returned an empty reply.
			        // LogResponseError receives the Error_005 key and, as an out argument, must
			        // assign errstring.
			        LogResponseError("Error_005", out errstring, sCmd, sResponse);
		        }
	        }
	        else if (iRet == FAILURE)
	        {
		        // On FAILURE, an empty reply gets the Error_007 resource text. A non-empty reply
		        // is logged as an error and passed on unchanged as errstring.
		        if (sResponse.Length <= 0)
		        {
			        errstring = m_resManager.GetString("Error_007");
		        }
		        else
		        {
			        m_logData.Error(m_logSource, sResponse);
			        errstring = sResponse;
		        }
	        }

	        // The result depends on errstring alone, so each error branch above has to leave it
	        // non-empty for the caller to get FAILURE.
	        return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }

        /// <summary>
        /// Reads the name of the corrector type configured on a positioner. The reply needs the
        /// error code and one text field.
        /// </summary>
        public int PositionerCorrectorTypeGet (string PositionerName, out string CorrectorType, out string errstring)
        {
            errstring = string.Empty;

	        // CorrectorType starts empty, and a caller also sees it empty after any failed call.
	        CorrectorType = string.Empty;

	        if (m_socket == null)
	        {
		        errstring = m_resManager.GetString("Error_001");
		        return FAILURE;
	        }

            string sAPI = "PositionerCorrectorTypeGet";
            // The single char* token reserves one text value in the reply.
            string sPara = PositionerName.Trim() + ",char*";
            string sCmd = sAPI + "(" + sPara;
            sCmd += ")";
	        string sResponse = string.Empty;

            int iRet = m_socket.DeviceQuery(sCmd, out sResponse);
	        if (iRet == SUCCESS)
	        {
		        if (sResponse.Length > 0)
		        {
			        sResponse = sResponse.Trim();
			        m_logData.Trace(m_logSource, m_getResourceCmdStr + sCmd + "\n" + m_getResourceResponseStr + sResponse);
			        int errorCode = 0;
                    string[] words = sResponse.Split(',');
			        // Two fields are enough here: the code and the type name. For example, the
			        // reply "0, X " gives CorrectorType "X" after Trim, while "0," gives two
			        // fields with an empty second one, so CorrectorType stays empty and the call
			        // still succeeds.
			        if (words.Length >= 2)
			        {
                        int.TryParse(words[0], out errorCode);
                        if (errorCode != 0)
                            errstring = errorCode.ToString();
                        else
                            CorrectorType = words[1].Trim();
			        }
			        else
				        errstring = sResponse;
		        }
		        else
		        {
			        // As in the other queries, an empty reply to a successful query is reported
			        // through LogResponseError with the Error_005 key.
			        LogResponseError("Error_005", out errstring, sCmd, sResponse);
		        }
	        }
	        else if (iRet == FAILURE)
	        {
		        if (sResponse.Length <= 0)
		        {
			        errstring = m_resManager.GetString("Error_007");
		        }
		        else
		        {
			        m_logData.Error(m_logSource, sResponse);
			        errstring = sResponse;
		        }
	        }

	        return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }

        /// <summary>
        /// Sends two cut-off frequencies to a positioner. Nothing comes back except the
        /// controller's error code in field 0.
        /// </summary>
        public int PositionerCurrentVelocityAccelerationFiltersSet (string PositionerName, double CurrentVelocityCutOffFrequency, double CurrentAccelerationCutOffFrequency, out string errstring)
        {
            errstring = string.Empty;

	        // The null-socket check runs before any formatting, so nothing is sent and errstring
	        // holds the Error_001 text.
	        if (m_socket == null)
	        {
		        errstring = m_resManager.GetString("Error_001");
		        return FAILURE;
	        }

            string sAPI = "PositionerCurrentVelocityAccelerationFiltersSet";
            // The values are written with m_strPrecision and the invariant culture's number format,
            // so the decimal separator is always a period and never adds fields to the
            // comma-separated argument list.
            string sPara = PositionerName.Trim() + "," + CurrentVelocityCutOffFrequency.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + "," + CurrentAccelerationCutOffFrequency.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat);
            // The command holds the name and the two formatted values, with no placeholder tokens,
            // because no output values are expected.
            string sCmd = sAPI + "(" + sPara;
            sCmd += ")";
	        string sResponse = string.Empty;

            int iRet = m_socket.DeviceQuery(sCmd, out sResponse);
            if (iRet == SUCCESS)
            {
                if (sResponse.Length > 0)
                {
                    sResponse = sResponse.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + sCmd + "\n" + m_getResourceResponseStr + sResponse);
                    int errorCode = 0;
                    string[] words = sResponse.Split(',');
                    // Only field 0 is used, but the check still asks for at least two fields. A
                    // one-field reply, even "0", is copied into errstring and the call reports
                    // FAILURE.
                    if (words.Length >= 2)
                    {
                        int.TryParse(words[0], out errorCode);
                        // A nonzero code becomes the error text. For example, a reply beginning
                        // "-8," yields errstring "-8"; a zero code leaves errstring empty and the
                        // call returns SUCCESS.
                        if (errorCode != 0)
                            errstring = errorCode.ToString();
                    }
                    else
                        errstring = sResponse;
                }
                else
                {
                    LogResponseError("Error_005", out errstring, sCmd, sResponse);
                }
            }
            else if (iRet == FAILURE)
            {
                if (sResponse.Length <= 0)
                {
                    errstring = m_resManager.GetString("Error_007");
                }
                else
                {
                    m_logData.Error(m_logSource, sResponse);
                    errstring = sResponse;
                }
            }

	        return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }

        /// <summary>
        /// Reads back the two cut-off frequencies. The reply order, velocity then acceleration,
        /// matches the argument order of the setter above.
        /// </summary>
        public int PositionerCurrentVelocityAccelerationFiltersGet (string PositionerName, out double CurrentVelocityCutOffFrequency, out double CurrentAccelerationCutOffFrequency, out string errstring)
        {
            errstring = string.Empty;

	        // double.MinValue marks each frequency as not read until field parsing succeeds.
	        CurrentVelocityCutOffFrequency = double.MinValue;
	        CurrentAccelerationCutOffFrequency = double.MinValue;

	        if (m_socket == null)
	        {
		        errstring = m_resManager.GetString("Error_001");
		        return FAILURE;
	        }

            string sAPI = "PositionerCurrentVelocityAccelerationFiltersGet";
            // The two double* tokens ask for the two frequencies in the reply.
            string sPara = PositionerName.Trim() + ",double*,double*";
            string sCmd = sAPI + "(" + sPara;
            sCmd += ")";
	        string sResponse = string.Empty;

            int iRet = m_socket.DeviceQuery(sCmd, out sResponse);
	        if (iRet == SUCCESS)
	        {
		        if (sResponse.Length > 0)
		        {
			        sResponse = sResponse.Trim();
			        m_logData.Trace(m_logSource, m_getResourceCmdStr + sCmd + "\n" + m_getResourceResponseStr + sResponse);
			        int errorCode = 0;
                    string[] words = sResponse.Split(',');
			        // Three fields are needed: the code, the velocity cut-off and the acceleration
			        // cut-off. For example, the reply "0,100,50" sets the outputs to 100 and 50.
			        if (words.Length >= 3)
			        {
                        int.TryParse(words[0], out errorCode);
                        if (errorCode != 0)
                            errstring = errorCode.ToString();
                        else
                        {
                            CurrentVelocityCutOffFrequency = Double.Parse(words[1].Trim(), NumberStyles.Any, NumberFormatInfo.InvariantInfo);
                            CurrentAccelerationCutOffFrequency = Double.Parse(words[2].Trim(), NumberStyles.Any, NumberFormatInfo.InvariantInfo);
                        }
			        }
			        else
				        errstring = sResponse;
		        }
		        else
		        {
			        LogResponseError("Error_005", out errstring, sCmd, sResponse);
		        }
	        }
	        else if (iRet == FAILURE)
	        {
		        if (sResponse.Length <= 0)
		        {
			        errstring = m_resManager.GetString("Error_007");
		        }
		        else
		        {
			        m_logData.Error(m_logSource, sResponse);
			        errstring = sResponse;
		        }
	        }

	        return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }

        /// <summary>
        /// Reads a positioner's driver status as one integer. PositionerDriverStatusStringGet can
        /// turn that integer into text.
        /// </summary>
        public int PositionerDriverStatusGet (string PositionerName, out int DriverStatus, out string errstring)
        {
            errstring = string.Empty;

	        // int.MinValue marks the status as not read, the same way double.MinValue does for the
	        // floating-point outputs.
	        DriverStatus = int.MinValue;

	        if (m_socket == null)
	        {
		        errstring = m_resManager.GetString("Error_001");
		        return FAILURE;
	        }

            string sAPI = "PositionerDriverStatusGet";
            string sPara = PositionerName.Trim() + ",int*";
            string sCmd = sAPI + "(" + sPara;
            sCmd += ")";
	        string sResponse = string.Empty;

            int iRet = m_socket.DeviceQuery(sCmd, out sResponse);
	        if (iRet == SUCCESS)
	        {
		        if (sResponse.Length > 0)
		        {
			        sResponse = sResponse.Trim();
			        m_logData.Trace(m_logSource, m_getResourceCmdStr + sCmd + "\n" + m_getResourceResponseStr + sResponse);
			        int errorCode = 0;
                    string[] words = sResponse.Split(',');
			        // Field 1 is parsed only after field 0 has been read as a zero code.
			        if (words.Length >= 2)
			        {
                        int.TryParse(words[0], out errorCode);
                        if (errorCode != 0)
                            errstring = errorCode.ToString();
                        else
                        {
                            // Int32.Parse with NumberStyles.Any also accepts a sign, surrounding
                            // whitespace and invariant thousands separators. A value with a
                            // nonzero fractional part throws an OverflowException instead of being
                            // rounded.
                            DriverStatus = Int32.Parse(words[1].Trim(), NumberStyles.Any, NumberFormatInfo.InvariantInfo);
                        }
			        }
			        else
				        errstring = sResponse;
		        }
		        else
		        {
			        LogResponseError("Error_005", out errstring, sCmd, sResponse);
		        }
	        }
	        else if (iRet == FAILURE)
	        {
		        if (sResponse.Length <= 0)
		        {
			        errstring = m_resManager.GetString("Error_007");
		        }
		        else
		        {
			        m_logData.Error(m_logSource, sResponse);
			        errstring = sResponse;
		        }
	        }

	        return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }

        /// <summary>
        /// Asks the controller to turn a numeric driver status into text. The argument is the
        /// status number, not a positioner name, so there is no name to trim.
        /// </summary>
        public int PositionerDriverStatusStringGet (int PositionerDriverStatus, out string PositionerDriverStatusString, out string errstring)
        {
            errstring = string.Empty;

	        PositionerDriverStatusString = string.Empty;

	        if (m_socket == null)
	        {
		        errstring = m_resManager.GetString("Error_001");
		        return FAILURE;
	        }

            string sAPI = "PositionerDriverStatusStringGet";
            // The integer is formatted with the invariant culture. For plain integers this gives
            // digits with an optional sign.
            string sPara = PositionerDriverStatus.ToString(CultureInfo.InvariantCulture.NumberFormat) + ",char*";
            string sCmd = sAPI + "(" + sPara;
            sCmd += ")";
	        string sResponse = string.Empty;

            int iRet = m_socket.DeviceQuery(sCmd, out sResponse);
	        if (iRet == SUCCESS)
	        {
		        if (sResponse.Length > 0)
		        {
			        sResponse = sResponse.Trim();
			        m_logData.Trace(m_logSource, m_getResourceCmdStr + sCmd + "\n" + m_getResourceResponseStr + sResponse);
			        int errorCode = 0;
                    string[] words = sResponse.Split(',');
			        // The status text is read from field 1 after trimming. Text after a further
			        // comma falls into later fields and is not included.
			        if (words.Length >= 2)
			        {
                        int.TryParse(words[0], out errorCode);
                        if (errorCode != 0)
                            errstring = errorCode.ToString();
                        else
                            PositionerDriverStatusString = words[1].Trim();
			        }
			        else
				        errstring = sResponse;
		        }
		        else
		        {
			        LogResponseError("Error_005", out errstring, sCmd, sResponse);
		        }
	        }
	        else if (iRet == FAILURE)
	        {
		        if (sResponse.Length <= 0)
		        {
			        errstring = m_resManager.GetString("Error_007");
		        }
		        else
		        {
			        m_logData.Error(m_logSource, sResponse);
			        errstring = sResponse;
		        }
	        }

	        return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }

        /// <summary>
        /// Reads four encoder amplitudes. The reply alternates calibration and current values:
        /// calibration sine, current sine, calibration cosine, then current cosine.
        /// </summary>
        public int PositionerEncoderAmplitudeValuesGet (string PositionerName, out double CalibrationSinusAmplitude, out double CurrentSinusAmplitude, out double CalibrationCosinusAmplitude, out double CurrentCosinusAmplitude, out string errstring)
        {
            errstring = string.Empty;

	        CalibrationSinusAmplitude = double.MinValue;
	        CurrentSinusAmplitude = double.MinValue;
	        CalibrationCosinusAmplitude = double.MinValue;
	        CurrentCosinusAmplitude = double.MinValue;

	        if (m_socket == null)
	        {
		        errstring = m_resManager.GetString("Error_001");
		        return FAILURE;
	        }

            string sAPI = "PositionerEncoderAmplitudeValuesGet";
            string sPara = PositionerName.Trim() + ",double*,double*,double*,double*";
            string sCmd = sAPI + "(" + sPara;
            sCmd += ")";
	        string sResponse = string.Empty;

            int iRet = m_socket.DeviceQuery(sCmd, out sResponse);
	        if (iRet == SUCCESS)
	        {
		        if (sResponse.Length > 0)
		        {
			        sResponse = sResponse.Trim();
			        m_logData.Trace(m_logSource, m_getResourceCmdStr + sCmd + "\n" + m_getResourceResponseStr + sResponse);
			        int errorCode = 0;
                    string[] words = sResponse.Split(',');
			        // All five fields must be present. A shorter reply is returned whole as
			        // errstring, and the four amplitudes stay at double.MinValue.
			        if (words.Length >= 5)
			        {
                        int.TryParse(words[0], out errorCode);
                        if (errorCode != 0)
                            errstring = errorCode.ToString();
                        else
                        {
                            // Fields are assigned one by one, so if a later field fails to parse,
                            // the exception leaves the earlier outputs already filled.
                            CalibrationSinusAmplitude = Double.Parse(words[1].Trim(), NumberStyles.Any, NumberFormatInfo.InvariantInfo);
                            CurrentSinusAmplitude = Double.Parse(words[2].Trim(), NumberStyles.Any, NumberFormatInfo.InvariantInfo);
                            CalibrationCosinusAmplitude = Double.Parse(words[3].Trim(), NumberStyles.Any, NumberFormatInfo.InvariantInfo);
                            CurrentCosinusAmplitude = Double.Parse(words[4].Trim(), NumberStyles.Any, NumberFormatInfo.InvariantInfo);
                        }
			        }
			        else
				        errstring = sResponse;
		        }
		        else
		        {
			        LogResponseError("Error_005", out errstring, sCmd, sResponse);
		        }
	        }
	        else if (iRet == FAILURE)
	        {
		        if (sResponse.Length <= 0)
		        {
			        errstring = m_resManager.GetString("Error_007");
		        }
		        else
		        {
			        m_logData.Error(m_logSource, sResponse);
			        errstring = sResponse;
		        }
	        }

	        return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }

        /// <summary>
        /// Reads four encoder calibration parameters, which come back in this order: sine offset,
        /// cosine offset, differential gain and phase compensation.
        /// </summary>
        public int PositionerEncoderCalibrationParametersGet (string PositionerName, out double SinusOffset, out double CosinusOffset, out double DifferentialGain, out double PhaseCompensation, out string errstring)
        {
            errstring = string.Empty;

	        SinusOffset = double.MinValue;
	        CosinusOffset = double.MinValue;
	        DifferentialGain = double.MinValue;
	        PhaseCompensation = double.MinValue;

	        if (m_socket == null)
	        {
		        errstring = m_resManager.GetString("Error_001");
		        return FAILURE;
	        }

            string sAPI = "PositionerEncoderCalibrationParametersGet";
            string sPara = PositionerName.Trim() + ",double*,double*,double*,double*";
            string sCmd = sAPI + "(" + sPara;
            sCmd += ")";
	        string sResponse = string.Empty;

            int iRet = m_socket.DeviceQuery(sCmd, out sResponse);
	        if (iRet == SUCCESS)
	        {
		        if (sResponse.Length > 0)
		        {
			        sResponse = sResponse.Trim();
			        m_logData.Trace(m_logSource, m_getResourceCmdStr + sCmd + "\n" + m_getResourceResponseStr + sResponse);
			        int errorCode = 0;
                    string[] words = sResponse.Split(',');
			        // As with the amplitude query, five fields are required: the code plus the
			        // four parameters.
			        if (words.Length >= 5)
			        {
                        int.TryParse(words[0], out errorCode);
                        if (errorCode != 0)
                            errstring = errorCode.ToString();
                        else
                        {
                            SinusOffset = Double.Parse(words[1].Trim(), NumberStyles.Any, NumberFormatInfo.InvariantInfo);
                            CosinusOffset = Double.Parse(words[2].Trim(), NumberStyles.Any, NumberFormatInfo.InvariantInfo);
                            DifferentialGain = Double.Parse(words[3].Trim(), NumberStyles.Any, NumberFormatInfo.InvariantInfo);
                            PhaseCompensation = Double.Parse(words[4].Trim(), NumberStyles.Any, NumberFormatInfo.InvariantInfo);
                        }
			        }
			        else
				        errstring = sResponse;
		        }
		        else
		        {
			        LogResponseError("Error_005", out errstring, sCmd, sResponse);
		        }
	        }
	        else if (iRet == FAILURE)
	        {
		        if (sResponse.Length <= 0)
		        {
			        errstring = m_resManager.GetString("Error_007");
		        }
		        else
		        {
			        m_logData.Error(m_logSource, sResponse);
			        errstring = sResponse;
		        }
	        }

	        return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }

        /// <summary>
        /// Queries a positioner's error code with the PositionerErrorGet command. Parsing is the
        /// same as in PositionerErrorRead; only the command name differs.
        /// </summary>
        public int PositionerErrorGet (string PositionerName, out int ErrorCode, out string errstring)
        {
            errstring = string.Empty;

	        ErrorCode = int.MinValue;

	        if (m_socket == null)
	        {
		        errstring = m_resManager.GetString("Error_001");
		        return FAILURE;
	        }

            string sAPI = "PositionerErrorGet";
            string sPara = PositionerName.Trim() + ",int*";
            string sCmd = sAPI + "(" + sPara;
            sCmd += ")";
	        string sResponse = string.Empty;

            int iRet = m_socket.DeviceQuery(sCmd, out sResponse);
	        if (iRet == SUCCESS)
	        {
		        if (sResponse.Length > 0)
		        {
			        sResponse = sResponse.Trim();
			        m_logData.Trace(m_logSource, m_getResourceCmdStr + sCmd + "\n" + m_getResourceResponseStr + sResponse);
			        int errorCode = 0;
                    string[] words = sResponse.Split(',');
			        if (words.Length >= 2)
			        {
                        int.TryParse(words[0], out errorCode);
                        // Two error codes meet here. Field 0 is the controller's reply code and
                        // decides success, while field 1 is the positioner's code returned in
                        // ErrorCode. For example, the reply "0,-25" succeeds with ErrorCode -25.
                        if (errorCode != 0)
                            errstring = errorCode.ToString();
                        else
                        {
                            ErrorCode = Int32.Parse(words[1].Trim(), NumberStyles.Any, NumberFormatInfo.InvariantInfo);
                        }
			        }
			        else
				        errstring = sResponse;
		        }
		        else
		        {
			        LogResponseError("Error_005", out errstring, sCmd, sResponse);
		        }
	        }
	        else if (iRet == FAILURE)
	        {
		        if (sResponse.Length <= 0)
		        {
			        errstring = m_resManager.GetString("Error_007");
		        }
		        else
		        {
			        m_logData.Error(m_logSource, sResponse);
			        errstring = sResponse;
		        }
	        }

	        return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }

        /// <summary>
        /// Same request and reply handling as PositionerErrorGet, but this method sends the
        /// PositionerErrorRead command.
        /// </summary>
        public int PositionerErrorRead (string PositionerName, out int ErrorCode, out string errstring)
        {
            errstring = string.Empty;

	        ErrorCode = int.MinValue;

	        if (m_socket == null)
	        {
		        errstring = m_resManager.GetString("Error_001");
		        return FAILURE;
	        }

            string sAPI = "PositionerErrorRead";
            string sPara = PositionerName.Trim() + ",int*";
            string sCmd = sAPI + "(" + sPara;
            sCmd += ")";
	        string sResponse = string.Empty;

            int iRet = m_socket.DeviceQuery(sCmd, out sResponse);
	        if (iRet == SUCCESS)
	        {
		        if (sResponse.Length > 0)
		        {
			        sResponse = sResponse.Trim();
			        m_logData.Trace(m_logSource, m_getResourceCmdStr + sCmd + "\n" + m_getResourceResponseStr + sResponse);
			        int errorCode = 0;
                    string[] words = sResponse.Split(',');
			        if (words.Length >= 2)
			        {
                        int.TryParse(words[0], out errorCode);
                        if (errorCode != 0)
                            errstring = errorCode.ToString();
                        else
                        {
                            // A reply such as "0,0" succeeds with ErrorCode 0. ErrorCode stays
                            // int.MinValue only when the call fails before this point.
                            ErrorCode = Int32.Parse(words[1].Trim(), NumberStyles.Any, NumberFormatInfo.InvariantInfo);
                        }
			        }
			        else
				        errstring = sResponse;
		        }
		        else
		        {
			        LogResponseError("Error_005", out errstring, sCmd, sResponse);
		        }
	        }
	        else if (iRet == FAILURE)
	        {
		        if (sResponse.Length <= 0)
		        {
			        errstring = m_resManager.GetString("Error_007");
		        }
		        else
		        {
			        m_logData.Error(m_logSource, sResponse);
			        errstring = sResponse;
		        }
	        }

	        return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }

        /// <summary>
        /// Converts a positioner error code, such as the ErrorCode returned by the two queries
        /// above, into its text on the controller.
        /// </summary>
        public int PositionerErrorStringGet (int PositionerErrorCode, out string PositionerErrorString, out string errstring)
        {
            errstring = string.Empty;

	        PositionerErrorString = string.Empty;

	        if (m_socket == null)
	        {
		        errstring = m_resManager.GetString("Error_001");
		        return FAILURE;
	        }

            string sAPI = "PositionerErrorStringGet";
            // Invariant formatting gives a negative code such as -25 a plain hyphen, whatever the
            // current culture's sign symbol.
            string sPara = PositionerErrorCode.ToString(CultureInfo.InvariantCulture.NumberFormat) + ",char*";
            string sCmd = sAPI + "(" + sPara;
            sCmd += ")";
	        string sResponse = string.Empty;

            int iRet = m_socket.DeviceQuery(sCmd, out sResponse);
	        if (iRet == SUCCESS)
	        {
		        if (sResponse.Length > 0)
		        {
			        sResponse = sResponse.Trim();
			        m_logData.Trace(m_logSource, m_getResourceCmdStr + sCmd + "\n" + m_getResourceResponseStr + sResponse);
			        int errorCode = 0;
                    string[] words = sResponse.Split(',');
			        if (words.Length >= 2)
			        {
                        int.TryParse(words[0], out errorCode);
                        // A nonzero reply code sets errstring and leaves PositionerErrorString
                        // empty, so only field 1 of a zero-code reply supplies the description.
                        if (errorCode != 0)
                            errstring = errorCode.ToString();
                        else
                            PositionerErrorString = words[1].Trim();
			        }
			        else
				        errstring = sResponse;
		        }
		        else
		        {
			        LogResponseError("Error_005", out errstring, sCmd, sResponse);
		        }
	        }
	        else if (iRet == FAILURE)
	        {
		        if (sResponse.Length <= 0)
		        {
			        errstring = m_resManager.GetString("Error_007");
		        }
		        else
		        {
			        m_logData.Error(m_logSource, sResponse);
			        errstring = sResponse;
		        }
	        }

	        return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }

        /// <summary>
        /// Reads a positioner's hardware status as one integer. PositionerHardwareStatusStringGet
        /// can turn that integer into text.
        /// </summary>
        public int PositionerHardwareStatusGet (string PositionerName, out int HardwareStatus, out string errstring)
        {
            errstring = string.Empty;

	        HardwareStatus = int.MinValue;

	        if (m_socket == null)
	        {
		        errstring = m_resManager.GetString("Error_001");
		        return FAILURE;
	        }

            string sAPI = "PositionerHardwareStatusGet";
            string sPara = PositionerName.Trim() + ",int*";
            string sCmd = sAPI + "(" + sPara;
            sCmd += ")";
	        string sResponse = string.Empty;

            int iRet = m_socket.DeviceQuery(sCmd, out sResponse);
	        if (iRet == SUCCESS)
	        {
		        if (sResponse.Length > 0)
		        {
			        sResponse = sResponse.Trim();
			        m_logData.Trace(m_logSource, m_getResourceCmdStr + sCmd + "\n" + m_getResourceResponseStr + sResponse);
			        int errorCode = 0;
                    string[] words = sResponse.Split(',');
			        if (words.Length >= 2)
			        {
                        int.TryParse(words[0], out errorCode);
                        if (errorCode != 0)
                            errstring = errorCode.ToString();
                        else
                        {
                            // The status is parsed only when the reply code in field 0 is zero.
                            // Otherwise HardwareStatus keeps int.MinValue.
                            HardwareStatus = Int32.Parse(words[1].Trim(), NumberStyles.Any, NumberFormatInfo.InvariantInfo);
                        }
			        }
			        else
				        errstring = sResponse;
		        }
		        else
		        {
			        LogResponseError("Error_005", out errstring, sCmd, sResponse);
		        }
	        }
	        else if (iRet == FAILURE)
	        {
		        if (sResponse.Length <= 0)
		        {
			        errstring = m_resManager.GetString("Error_007");
		        }
		        else
		        {
			        m_logData.Error(m_logSource, sResponse);
			        errstring = sResponse;
		        }
	        }

	        return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }

        /// <summary>
        /// Converts a hardware status integer into text on the controller. The argument is the
        /// number, not a positioner name.
        /// </summary>
        public int PositionerHardwareStatusStringGet (int PositionerHardwareStatus, out string PositionerHardwareStatusString, out string errstring)
        {
            errstring = string.Empty;

	        PositionerHardwareStatusString = string.Empty;

	        if (m_socket == null)
	        {
		        errstring = m_resManager.GetString("Error_001");
		        return FAILURE;
	        }

            string sAPI = "PositionerHardwareStatusStringGet";
            // The status integer is formatted with the invariant culture, as in the driver-status
            // and error-string requests.
            string sPara = PositionerHardwareStatus.ToString(CultureInfo.InvariantCulture.NumberFormat) + ",char*";
            string sCmd = sAPI + "(" + sPara;
            sCmd += ")";
	        string sResponse = string.Empty;

            int iRet = m_socket.DeviceQuery(sCmd, out sResponse);
	        if (iRet == SUCCESS)
	        {
		        if (sResponse.Length > 0)
		        {
			        sResponse = sResponse.Trim();
			        m_logData.Trace(m_logSource, m_getResourceCmdStr + sCmd + "\n" + m_getResourceResponseStr + sResponse);
			        int errorCode = 0;
                    string[] words = sResponse.Split(',');
			        if (words.Length >= 2)
			        {
                        int.TryParse(words[0], out errorCode);
                        if (errorCode != 0)
                            errstring = errorCode.ToString();
                        else
                            PositionerHardwareStatusString = words[1].Trim();
			        }
			        else
				        errstring = sResponse;
		        }
		        else
		        {
			        LogResponseError("Error_005", out errstring, sCmd, sResponse);
		        }
	        }
	        else if (iRet == FAILURE)
	        {
		        if (sResponse.Length <= 0)
		        {
			        errstring = m_resManager.GetString("Error_007");
		        }
		        else
		        {
			        m_logData.Error(m_logSource, sResponse);
			        errstring = sResponse;
		        }
	        }

	        return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }

        /// <summary>
        /// Reads the hardware interpolation factor of a positioner as one integer.
        /// </summary>
        public int PositionerHardInterpolatorFactorGet (string PositionerName, out int InterpolationFactor, out string errstring)
        {
            errstring = string.Empty;

	        InterpolationFactor = int.MinValue;

	        if (m_socket == null)
	        {
		        errstring = m_resManager.GetString("Error_001");
		        return FAILURE;
	        }

            string sAPI = "PositionerHardInterpolatorFactorGet";
            string sPara = PositionerName.Trim() + ",int*";
            string sCmd = sAPI + "(" + sPara;
            sCmd += ")";

	        string sResponse = string.Empty;

            int iRet = m_socket.DeviceQuery(sCmd, out sResponse);
	        if (iRet == SUCCESS)
	        {
		        if (sResponse.Length > 0)
		        {
			        sResponse = sResponse.Trim();
			        m_logData.Trace(m_logSource, m_getResourceCmdStr + sCmd + "\n" + m_getResourceResponseStr + sResponse);
			        int errorCode = 0;
                    string[] words = sResponse.Split(',');
			        if (words.Length >= 2)
			        {
				        // As in the other integer queries, field 0 decides success, and field 1 is
				        // parsed into InterpolationFactor only when that code is zero.
				        int.TryParse(words[0], out errorCode);
				        if (errorCode != 0)
					        errstring = errorCode.ToString();
				        else
					        InterpolationFactor = Int32.Parse(words[1].Trim(), NumberStyles.Any, NumberFormatInfo.InvariantInfo);
			        }
			        else
				        errstring = sResponse;
		        }
		        else
		        {
			        LogResponseError("Error_005", out errstring, sCmd, sResponse);
		        }
	        }
	        else if (iRet == FAILURE)
	        {
		        if (sResponse.Length <= 0)
		        {
			        errstring = m_resManager.GetString("Error_007");
		        }
		        else
		        {
			        m_logData.Error(m_logSource, sResponse);
			        errstring = sResponse;
		        }
	        }

	        // A call reaching this line with an empty errstring has parsed the factor or received
	        // a zero code, and reports SUCCESS.
	        return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
        }
    }
}
