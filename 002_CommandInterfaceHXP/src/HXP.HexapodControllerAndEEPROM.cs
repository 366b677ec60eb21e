/*
 * Sends text commands to a motion controller over a socket and turns each reply into output
 * values, covering hexapod moves and coordinates, optional module tasks, controller status and
 * EEPROM settings, with one public method per command. Each method builds a command of the form
 * Name(arg,arg,...), where output slots appear as type placeholders such as double*, int* or
 * char*, and passes it to m_socket.DeviceQuery. It then splits the comma-separated reply, whose
 * first field is the controller's error number, and fills the out parameters from the fields that
 * follow. The return value is SUCCESS exactly when errstring ends up empty and FAILURE otherwise,
 * and errstring then holds a resource message, the controller's error number as text, or the raw
 * reply. The methods share m_socket, m_resManager, m_logData, m_logSource and m_strPrecision with
 * the rest of the partial class, and a null m_socket makes every method return FAILURE before
 * anything is sent.
 */
using System;
using System.Text;
using System.Resources;
using System.Globalization;
using Pelrevan.Communication.TCPIP;
using Diagnostics.Logging.Applet;

namespace CommandInterfaceHXP
{
	/// <summary>
	/// The class HXP contains all of the method interfaces that allow direct communication with
	/// With a Pelrevan HXP-300 controller.
	/// It should be noted that each method contains an errstring out parameter.
	///返回值	errstring不为空，则推送该值
	/// </summary>
	public partial class HXP
	{
		#region CI Method Declarations
		/// <summary>
		/// Command HexapodMoveIncremental
		/// </summary>
		/// <param name="GroupName">GroupName 字符串</param>
		/// <param name="CoordinateSystem">CoordinateSystem 字符串</param>
		/// <param name="dX">dX 双浮点型</param>
		/// <param name="dY">dY 双浮点型</param>
		/// <param name="dZ">dZ 双浮点型</param>
		/// <param name="dU">dU 双浮点型</param>
		/// <param name="dV">dV 双浮点型</param>
		/// <param name="dW">dW 双浮点型</param>
		/// <param name="errstring">Parameter_Description errstring 字符串</param>
		/// <returns>0 if function succeeds, error code if an error occurs.</returns>
		public Int32 HexapodMoveIncremental(
			System.String GroupName,
			System.String CoordinateSystem,
			System.Double dX,
			System.Double dY,
			System.Double dZ,
			System.Double dU,
			System.Double dV,
			System.Double dW,
		    out System.String errstring)
		{
			// errstring starts empty because the final return treats an empty errstring as
			// success, so every failure branch below must leave non-empty text in it.
			errstring = "";

			string cmdStr; 
			string cmdName; 
			string cmdParameters;
			string cmdResponse;
			int errCode;

			int ErrNum;
			string[] cmdResponseSplit;

			// Without a socket nothing can be sent, so the localized Error_001 text is returned at
			// once and no command is built or logged.
			if (m_socket == null )  
			{
				errstring = m_resManager.GetString("Error_001");
				return FAILURE;
			}

			cmdName = "HexapodMoveIncremental";
			// Each string argument is trimmed, so a null GroupName or CoordinateSystem throws here
			// rather than returning an error text. Doubles are formatted with m_strPrecision and
			// the invariant culture's number format, and the six values go in X, Y, Z, U, V, W
			// order.
			cmdParameters =  GroupName.Trim () +"," + CoordinateSystem.Trim () +"," + dX.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) +"," + dY.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) +"," + dZ.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) +"," + dU.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) +"," + dV.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) +"," + dW.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) ;
            // With GroupName " G1 " and CoordinateSystem "Work", the command begins
            // "HexapodMoveIncremental(G1,Work," and is followed by the six formatted offsets and a
            // closing parenthesis, with no spaces added between arguments.
            cmdStr = cmdName + "(" + cmdParameters;
            cmdStr += ")";
            cmdResponse = "";
            // DeviceQuery returns a status code that selects the branch below, and it also fills
            // cmdResponse with the reply text that the branches parse, log or pass back.
            errCode = m_socket.DeviceQuery(cmdStr, out cmdResponse);
			// Only the SUCCESS and FAILURE codes are handled; any other status code from
			// DeviceQuery takes neither branch, so errstring stays empty and the method returns
			// SUCCESS.
			if ( errCode == SUCCESS )  
			{
				if (cmdResponse.Length > 0)
				{
					// The reply is trimmed before it is logged and split, so trailing whitespace
					// or a line ending does not end up inside the last field.
					cmdResponse = cmdResponse.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdStr+"\n" + m_getResourceResponseStr + cmdResponse);
					ErrNum = 0;
                    cmdResponseSplit = cmdResponse.Split(',');
					// Reading the reply needs at least two fields, the error number and one more.
					// A reply of "0,x" passes this check and succeeds. A bare "0" gives one field,
					// so the whole reply becomes errstring and the call returns FAILURE.
					if (cmdResponseSplit.Length >= 2)
					{
						// The TryParse result is ignored: if the first field is not an integer,
						// ErrNum is left at 0 and the reply counts as success.
						Int32.TryParse (cmdResponseSplit[0], out ErrNum);
						
						// For a reply such as "-17,x", errstring becomes "-17" and the method
						// returns FAILURE, so callers find the controller's number in errstring,
						// not in the return value.
						if (ErrNum != 0)
							errstring = ErrNum.ToString () ;
					}
					else 
						errstring = cmdResponse;
				}
				else 
				{
					// An empty reply on a successful query is passed to LogResponseError with the
					// Error_005 key, and that call fills errstring through its out parameter so
					// the method returns FAILURE.
					LogResponseError("Error_005", out errstring, cmdStr, cmdResponse);
				}
			}
			else if ( errCode == FAILURE)
			{
				// On a failed query, an empty reply is mapped to the localized Error_007 text. Any
				// other reply is logged as an error and handed back unchanged as errstring.
				if (cmdResponse.Length == 0)
				{
					errstring = m_resManager.GetString ("Error_007");
				}
				else
				{
					m_logData.Error(m_logSource, cmdResponse);
		    		errstring = cmdResponse;
				}
			}	
 
			// The status depends only on errstring, so a branch that records an error but leaves
			// errstring empty would be reported as SUCCESS.
			return (string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
		}
		
		/// <summary>
		/// Command HexapodCoordinatesGet
		/// </summary>
		/// <param name="GroupName">GroupName 字符串</param>
		/// <param name="CoordinateSystemIn">CoordinateSystemIn 字符串</param>
		/// <param name="CoordinateSystemOut">CoordinateSystemOut 字符串</param>
		/// <param name="Xin">Xin 双浮点型</param>
		/// <param name="Yin">Yin 双浮点型</param>
		/// <param name="Zin">Zin 双浮点型</param>
		/// <param name="Uin">Uin 双浮点型</param>
		/// <param name="Vin">Vin 双浮点型</param>
		/// <param name="Win">Win 双浮点型</param>
		/// <param name="Xout">Xout 双浮点型变量地址</param>
		/// <param name="Yout">Yout 双浮点型变量地址</param>
		/// <param name="Zout">Zout 双浮点型变量地址</param>
		/// <param name="Uout">Uout 双浮点型变量地址</param>
		/// <param name="Vout">Vout 双浮点型变量地址</param>
		/// <param name="Wout">Wout 双浮点型变量地址</param>
		/// <param name="errstring">Parameter_Description errstring 字符串</param>
		/// <returns>0 if function succeeds, error code if an error occurs.</returns>
		public Int32 HexapodCoordinatesGet(
			System.String GroupName,
			System.String CoordinateSystemIn,
			System.String CoordinateSystemOut,
			System.Double Xin,
			System.Double Yin,
			System.Double Zin,
			System.Double Uin,
			System.Double Vin,
			System.Double Win,
			out System.Double Xout,
			out System.Double Yout,
			out System.Double Zout,
			out System.Double Uout,
			out System.Double Vout,
			out System.Double Wout,
		    out System.String errstring)
		{
			// Every out parameter must be assigned before any early return, so the error text and
			// the six outputs are set first.
			errstring = "";

			
			// The six outputs are preset to Double.MinValue. They keep that value on every failure
			// path, including a non-zero controller error, so callers can tell that nothing was
			// read.
			Xout = Double.MinValue;

			Yout = Double.MinValue;
			Zout = Double.MinValue;
			Uout = Double.MinValue;
			Vout = Double.MinValue;
			Wout = Double.MinValue;

		 
            string cmdStr; 
			string cmdName; 
			string cmdParameters;
			string cmdResponse;
			int errCode;

			int ErrNum;
			string[] cmdResponseSplit;

			// When the socket is null, the outputs are still Double.MinValue and errstring holds
			// the Error_001 text.
			if (m_socket == null )  
			{
				errstring = m_resManager.GetString("Error_001");
				return FAILURE;
			}

			cmdName = "HexapodCoordinatesGet";
			// The six double* placeholders follow the nine input values, one for each output. The
			// reply returns those values in the same order after the error field.
			cmdParameters =  GroupName.Trim () +"," + CoordinateSystemIn.Trim () +"," + CoordinateSystemOut.Trim () +"," + Xin.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) +"," + Yin.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) +"," + Zin.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) +"," + Uin.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) +"," + Vin.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) +"," + Win.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) +",double*,double*,double*,double*,double*,double*";
            cmdStr = cmdName + "(" + cmdParameters;
            cmdStr += ")";
            cmdResponse = "";
            errCode = m_socket.DeviceQuery(cmdStr, out cmdResponse);
			if ( errCode == SUCCESS )  
			{
				if (cmdResponse.Length > 0)
				{
					cmdResponse = cmdResponse.Trim();
                    // The Trace entry joins the command and the reply on one message, using the
                    // resource prefixes held in m_getResourceCmdStr and m_getResourceResponseStr.
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdStr + "\n" + m_getResourceResponseStr + cmdResponse);
					ErrNum = 0;
                    cmdResponseSplit = cmdResponse.Split(',');
					// Seven fields are required, the error number plus six values. A reply of
					// "0,1,2,3,4,5,6" gives Xout 1 through Wout 6, while a shorter reply becomes
					// errstring and leaves all outputs at Double.MinValue.
					if (cmdResponseSplit.Length >= 7)
					{
						Int32.TryParse (cmdResponseSplit[0], out ErrNum);
						
						if (ErrNum != 0)
							errstring = ErrNum.ToString () ;
						else
						{
							// Each field is parsed with NumberStyles.Any and the invariant
							// culture, so a '.' decimal point is read the same on every machine. A
							// field that is not a number makes Double.Parse throw instead of
							// setting errstring, and the outputs already parsed keep their new
							// values.
							Xout = Double.Parse (cmdResponseSplit[1].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat );
							Yout = Double.Parse (cmdResponseSplit[2].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat );
							Zout = Double.Parse (cmdResponseSplit[3].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat );
							Uout = Double.Parse (cmdResponseSplit[4].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat );
							Vout = Double.Parse (cmdResponseSplit[5].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat );
							Wout = Double.Parse (cmdResponseSplit[6].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat );
						}
					}
					else 
						errstring = cmdResponse;
				}
				else 
				{
					// An empty reply leaves all six outputs at Double.MinValue, and
					// LogResponseError supplies errstring.
					LogResponseError("Error_005", out errstring, cmdStr, cmdResponse);
				}
			}
			else if ( errCode == FAILURE)
			{
				// A failed query never touches the outputs, so they stay at Double.MinValue
				// whether errstring comes from Error_007 or from the reply.
				if (cmdResponse.Length == 0)
				{
					errstring = m_resManager.GetString ("Error_007");
				}
				else
				{
					m_logData.Error(m_logSource, cmdResponse);
		    		errstring = cmdResponse;
				}
			}
   
			// A caller should check the return value before using Xout to Wout, because the
			// Double.MinValue presets are ordinary numbers and are not flagged in any other way.
			return (string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
		}
		
		
		
		/// <summary>
		/// Command HexapodCoordinateSystemSet
		/// </summary>
		/// <param name="GroupName">GroupName 字符串</param>
		/// <param name="CoordinateSystem">CoordinateSystem 字符串</param>
		/// <param name="X">X 双浮点型</param>
		/// <param name="Y">Y 双浮点型</param>
		/// <param name="Z">Z 双浮点型</param>
		/// <param name="U">U 双浮点型</param>
		/// <param name="V">V 双浮点型</param>
		/// <param name="W">W 双浮点型</param>
		/// <param name="errstring">Parameter_Description errstring 字符串</param>
		/// <returns>0 if function succeeds, error code if an error occurs.</returns>
		public Int32 HexapodCoordinateSystemSet( 
			System.String GroupName,
			System.String CoordinateSystem,
			System.Double X,
			System.Double Y,
			System.Double Z,
			System.Double U,
			System.Double V,
			System.Double W,
		    out System.String errstring)
		{
			// This command sends values only and has no output slots, so the reply is checked just
			// for its error number.
			errstring = "";



			string cmdStr; 
			string cmdName; 
			string cmdParameters;
			string cmdResponse;
			int errCode;

			int ErrNum;
			string[] cmdResponseSplit;

			if (m_socket == null )  
			{
				errstring = m_resManager.GetString("Error_001");
				return FAILURE;
			}

			cmdName = "HexapodCoordinateSystemSet";
			// All eight arguments are sent in the given order. The six doubles use m_strPrecision
			// with the invariant number format, so the decimal separator does not depend on the
			// machine's culture.
			cmdParameters =  GroupName.Trim () +"," + CoordinateSystem.Trim () +"," + X.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) +"," + Y.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) +"," + Z.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) +"," + U.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) +"," + V.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) +"," + W.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) ;
            cmdStr = cmdName + "(" + cmdParameters;
            cmdStr += ")";
            cmdResponse = "";
            errCode = m_socket.DeviceQuery(cmdStr, out cmdResponse);
			if ( errCode == SUCCESS )  
			{
				if (cmdResponse.Length > 0)
				{
					cmdResponse = cmdResponse.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdStr + "\n" + m_getResourceResponseStr + cmdResponse);
					ErrNum = 0;
                    cmdResponseSplit = cmdResponse.Split(',');
					// As with every write-only command here, any reply of two or more fields whose
					// first field parses to 0, or does not parse at all, counts as success.
					if (cmdResponseSplit.Length >= 2)
					{
						Int32.TryParse (cmdResponseSplit[0], out ErrNum);
						
						if (ErrNum != 0)
							errstring = ErrNum.ToString () ;
					}
					else 
						errstring = cmdResponse;
				}
				else
				{
					LogResponseError("Error_005", out errstring, cmdStr, cmdResponse);
				}
			}
			else if ( errCode == FAILURE)
			{
				if (cmdResponse.Length == 0)
				{
					errstring = m_resManager.GetString ("Error_007");
				}
				else
				{
					m_logData.Error(m_logSource, cmdResponse);
		    		errstring = cmdResponse;
				}
			}
   
			// The result is SUCCESS only when no branch above wrote to errstring.
			return (string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
		}
		
		/// <summary>
		/// Command HexapodCoordinateSystemGet
		/// </summary>
		/// <param name="GroupName">GroupName 字符串</param>
		/// <param name="CoordinateSystem">CoordinateSystem 字符串</param>
		/// <param name="X">X 双浮点型变量地址</param>
		/// <param name="Y">Y 双浮点型变量地址</param>
		/// <param name="Z">Z 双浮点型变量地址</param>
		/// <param name="U">U 双浮点型变量地址</param>
		/// <param name="V">V 双浮点型变量地址</param>
		/// <param name="W">W 双浮点型变量地址</param>
		/// <param name="errstring">Parameter_Description errstring 字符串</param>
		/// <returns>0 if function succeeds, error code if an error occurs.</returns>
		public Int32 HexapodCoordinateSystemGet(
			System.String GroupName,
			System.String CoordinateSystem,
			out System.Double X,
			out System.Double Y,
			out System.Double Z,
			out System.Double U,
			out System.Double V,
			out System.Double W,
		    out System.String errstring)
		{
			errstring = "";


			// X to W are preset to Double.MinValue, the value a caller sees whenever the reply is
			// not read in full.
			X = Double.MinValue;

			Y = Double.MinValue;
			Z = Double.MinValue;
			U = Double.MinValue;
			V = Double.MinValue;
			W = Double.MinValue;

			 
            string cmdStr; 
			string cmdName; 
			string cmdParameters;
			string cmdResponse;
			int errCode;

			int ErrNum;
			string[] cmdResponseSplit;

			if (m_socket == null )  
			{
				errstring = m_resManager.GetString("Error_001");
				return FAILURE;
			}

			cmdName = "HexapodCoordinateSystemGet";
			// Only the group and coordinate system names are real arguments; the six double*
			// placeholders mark the slots the controller fills in its reply.
			cmdParameters =  GroupName.Trim () +"," + CoordinateSystem.Trim () +",double*,double*,double*,double*,double*,double*";
            cmdStr = cmdName + "(" + cmdParameters;
            cmdStr += ")";
            cmdResponse = "";
            errCode = m_socket.DeviceQuery(cmdStr, out cmdResponse);
			if ( errCode == SUCCESS )  
			{
				if (cmdResponse.Length > 0)
				{
					cmdResponse = cmdResponse.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdStr + "\n" + m_getResourceResponseStr + cmdResponse);
					ErrNum = 0;
                    cmdResponseSplit = cmdResponse.Split(',');
					// The reply must carry the error number and six values, so a reply such as
					// "0,1,2" becomes errstring and every output stays at Double.MinValue.
					if (cmdResponseSplit.Length >= 7)
					{
						Int32.TryParse (cmdResponseSplit[0], out ErrNum);
						
						if (ErrNum != 0)
							errstring = ErrNum.ToString () ;
						else
						{
							// Fields 1 to 6 map to X, Y, Z, U, V and W in that order. A
							// non-numeric field makes Double.Parse throw, and the outputs before
							// it keep their parsed values.
							X = Double.Parse (cmdResponseSplit[1].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat );
							Y = Double.Parse (cmdResponseSplit[2].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat );
							Z = Double.Parse (cmdResponseSplit[3].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat );
							U = Double.Parse (cmdResponseSplit[4].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat );
							V = Double.Parse (cmdResponseSplit[5].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat );
							W = Double.Parse (cmdResponseSplit[6].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat );
						}
					}
					else 
						errstring = cmdResponse;
				}
				else 
				{
					// Missing reply text is reported through LogResponseError, and the outputs
					// keep their Double.MinValue presets.
					LogResponseError("Error_005", out errstring, cmdStr, cmdResponse);
				}
			}
			else if ( errCode == FAILURE)
			{
				if (cmdResponse.Length == 0)
				{
					errstring = m_resManager.GetString ("Error_007");
				}
				else
				{
					m_logData.Error(m_logSource, cmdResponse);
		    		errstring = cmdResponse;
				}
			}	
  
			return (string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
		}
		
		/// <summary>
		/// Command OptionalModuleExecute
		/// </summary>
		/// <param name="ModuleFileName">ModuleFileName 字符串</param>
		/// <param name="TaskName">TaskName 字符串变量地址</param>
		/// <param name="errstring">Parameter_Description errstring 字符串</param>
		/// <returns>0 if function succeeds, error code if an error occurs.</returns>
		public Int32 OptionalModuleExecute(
			System.String ModuleFileName,
			out System.String TaskName,
		    out System.String errstring)
		{
			errstring = "";


			// TaskName starts empty and is only overwritten when the controller reports error 0
			// together with a second field.
			TaskName = "";

			 
            string cmdStr; 
			string cmdName; 
			string cmdParameters;
			string cmdResponse;
			int errCode;

			int ErrNum;
			string[] cmdResponseSplit;

			if (m_socket == null )  
			{
				errstring = m_resManager.GetString("Error_001");
				return FAILURE;
			}

			cmdName = "OptionalModuleExecute";
			// The module file name is trimmed and followed by a char* placeholder, which is the
			// slot for the task name the controller sends back.
			cmdParameters =  ModuleFileName.Trim () +",char*";
            cmdStr = cmdName + "(" + cmdParameters;
            cmdStr += ")";
            cmdResponse = "";
            errCode = m_socket.DeviceQuery(cmdStr, out cmdResponse);
			if ( errCode == SUCCESS )  
			{
				if (cmdResponse.Length > 0)
				{
					cmdResponse = cmdResponse.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdStr + "\n" + m_getResourceResponseStr + cmdResponse);
					ErrNum = 0;
                    cmdResponseSplit = cmdResponse.Split(',');
					// For a reply of "0,Task1", TaskName becomes "Task1". Only field 1 is used, so
					// a returned name that itself contains a comma is cut at that comma.
					if (cmdResponseSplit.Length >= 2)
					{
						Int32.TryParse (cmdResponseSplit[0], out ErrNum);
						
						// A non-zero error number leaves TaskName empty and puts the number, as
						// text, into errstring.
						if (ErrNum != 0)
							errstring = ErrNum.ToString () ;
						else
							TaskName = cmdResponseSplit[1].Trim();
					}
					else 
						errstring = cmdResponse;
				}
				else 
				{
					LogResponseError("Error_005", out errstring, cmdStr, cmdResponse);
				}
			}
			else if ( errCode == FAILURE)
			{
				if (cmdResponse.Length == 0)
				{
					errstring = m_resManager.GetString ("Error_007");
				}
				else
				{
					m_logData.Error(m_logSource, cmdResponse);
		    		errstring = cmdResponse;
				}
			}
 
			// An empty TaskName together with SUCCESS happens only if the second field is blank
			// after trimming.
			return (string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
		}
		
		/// <summary>
		/// Command OptionalModuleKill
		/// </summary>
		/// <param name="TaskName">TaskName 字符串</param>
		/// <param name="errstring">Parameter_Description errstring 字符串</param>
		/// <returns>0 if function succeeds, error code if an error occurs.</returns>
		public Int32 OptionalModuleKill(
			System.String TaskName,
		    out System.String errstring)
		{
			errstring = "";



			string cmdStr; 
			string cmdName; 
			string cmdParameters;
			string cmdResponse;
			int errCode;

			int ErrNum;
			string[] cmdResponseSplit;

			if (m_socket == null )  
			{
				errstring = m_resManager.GetString("Error_001");
				return FAILURE;
			}

			cmdName = "OptionalModuleKill";
			// The task name is the only argument and is sent trimmed, without quotes or escaping,
			// so it must not contain a comma or a parenthesis of its own.
			cmdParameters =  TaskName.Trim () ;
            cmdStr = cmdName + "(" + cmdParameters;
            cmdStr += ")";
            cmdResponse = "";
            errCode = m_socket.DeviceQuery(cmdStr, out cmdResponse);
			if ( errCode == SUCCESS )  
			{
				if (cmdResponse.Length > 0)
				{
					cmdResponse = cmdResponse.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdStr + "\n" + m_getResourceResponseStr + cmdResponse);
					ErrNum = 0;
                    cmdResponseSplit = cmdResponse.Split(',');
					// The kill command returns no values, so a two-field reply is enough and the
					// second field is not examined.
					if (cmdResponseSplit.Length >= 2)
					{
						Int32.TryParse (cmdResponseSplit[0], out ErrNum);
						
						if (ErrNum != 0)
							errstring = ErrNum.ToString () ;
					}
					else 
						errstring = cmdResponse;
				}
				else 
				{
					LogResponseError("Error_005", out errstring, cmdStr, cmdResponse);
				}
			}
			else if ( errCode == FAILURE)
			{
				if (cmdResponse.Length == 0)
				{
					errstring = m_resManager.GetString ("Error_007");
				}
				else
				{
					m_logData.Error(m_logSource, cmdResponse);
		    		errstring = cmdResponse;
				}
			}	
 
			// As in the other methods, a FAILURE result carries its reason in errstring and
			// nowhere else.
			return (string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
		}
		
		/// <summary>
		/// Command ControllerStatusGet
		/// </summary>
		/// <param name="ControllerStatus">ControllerStatus 整型变量地址</param>
		/// <param name="errstring">Parameter_Description errstring 字符串</param>
		/// <returns>0 if function succeeds, error code if an error occurs.</returns>
		public Int32 ControllerStatusGet(
			out System.Int32 ControllerStatus,
		    out System.String errstring)
		{
			errstring = "";

			
			// Int32.MinValue marks ControllerStatus as not read; it stays unchanged on every path
			// except a zero error number with a parseable second field.
			ControllerStatus = Int32.MinValue;

		    
            string cmdStr; 
			string cmdName; 
			string cmdParameters;
			string cmdResponse;
			int errCode;

			int ErrNum;
			string[] cmdResponseSplit;

			if (m_socket == null )  
			{
				errstring = m_resManager.GetString("Error_001");
				return FAILURE;
			}

			cmdName = "ControllerStatusGet";
			// The command has no input arguments, only the int* slot, so the text sent is always
			// "ControllerStatusGet(int*)".
			cmdParameters = "int*" ;
            cmdStr = cmdName + "(" + cmdParameters;
            cmdStr += ")";
            cmdResponse = "";
            errCode = m_socket.DeviceQuery(cmdStr, out cmdResponse);
			if ( errCode == SUCCESS )  
			{
				if (cmdResponse.Length > 0)
				{
					cmdResponse = cmdResponse.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdStr + "\n" + m_getResourceResponseStr + cmdResponse);
					ErrNum = 0;
                    cmdResponseSplit = cmdResponse.Split(',');
					// For a reply of "0,20", ErrNum is 0 and ControllerStatus becomes 20. A reply
					// of just "0" is treated as an error text instead.
					if (cmdResponseSplit.Length >= 2)
					{
						Int32.TryParse (cmdResponseSplit[0], out ErrNum);
						
						if (ErrNum != 0)
							errstring = ErrNum.ToString () ;
						else
						{
							// Int32.Parse with NumberStyles.Any accepts signs and surrounding
							// spaces, but text that is not an integer throws rather than setting
							// errstring.
							ControllerStatus = Int32.Parse (cmdResponseSplit[1].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat );
						}
					}
					else 
						errstring = cmdResponse;
				}
				else 
				{
					LogResponseError("Error_005", out errstring, cmdStr, cmdResponse);
				}
			}
			else if ( errCode == FAILURE)
			{
				if (cmdResponse.Length == 0)
				{
					errstring = m_resManager.GetString ("Error_007");
				}
				else
				{
					m_logData.Error(m_logSource, cmdResponse);
		    		errstring = cmdResponse;
				}
			}
 
			// A status of Int32.MinValue after SUCCESS can only be a genuine controller value,
			// because every failure path returns FAILURE.
			return (string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
		}
		
		/// <summary>
		/// Command ControllerStatusStringGet
		/// </summary>
		/// <param name="ControllerStatusCode">ControllerStatusCode 整型</param>
		/// <param name="ControllerStatusString">ControllerStatusString 字符串变量地址</param>
		/// <param name="errstring">Parameter_Description errstring 字符串</param>
		/// <returns>0 if function succeeds, error code if an error occurs.</returns>
		public Int32 ControllerStatusStringGet(
			System.Int32 ControllerStatusCode,
			out System.String ControllerStatusString,
		    out System.String errstring)
		{
			errstring = "";


			// ControllerStatusString starts empty and stays that way unless the reply's error
			// number is 0.
			ControllerStatusString = "";

	 
            string cmdStr; 
			string cmdName; 
			string cmdParameters;
			string cmdResponse;
			int errCode;

			int ErrNum;
			string[] cmdResponseSplit;

			if (m_socket == null )  
			{
				errstring = m_resManager.GetString("Error_001");
				return FAILURE;
			}

			cmdName = "ControllerStatusStringGet";
			// The code is formatted with the invariant culture's number format before being sent.
			cmdParameters =  ControllerStatusCode.ToString(CultureInfo.InvariantCulture.NumberFormat) +",char*";
            cmdStr = cmdName + "(" + cmdParameters;
            cmdStr += ")";
            cmdResponse = "";
            errCode = m_socket.DeviceQuery(cmdStr, out cmdResponse);
			if ( errCode == SUCCESS )  
			{
				if (cmdResponse.Length > 0)
				{
					cmdResponse = cmdResponse.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdStr + "\n" + m_getResourceResponseStr + cmdResponse);
					ErrNum = 0;
                    cmdResponseSplit = cmdResponse.Split(',');
					// Only field 1 becomes ControllerStatusString, so a description from the
					// controller that contains commas is cut at its first comma.
					if (cmdResponseSplit.Length >= 2)
					{
						Int32.TryParse (cmdResponseSplit[0], out ErrNum);
						
						if (ErrNum != 0)
							errstring = ErrNum.ToString () ;
						else
							ControllerStatusString = cmdResponseSplit[1].Trim();
					}
					else 
						errstring = cmdResponse;
				}
				else 
				{
					LogResponseError("Error_005", out errstring, cmdStr, cmdResponse);
				}
			}
			else if ( errCode == FAILURE)
			{
				if (cmdResponse.Length == 0)
				{
					errstring = m_resManager.GetString ("Error_007");
				}
				else
				{
					m_logData.Error(m_logSource, cmdResponse);
		    		errstring = cmdResponse;
				}
			}	
 
			// The status text is meant to be read only when the method returns SUCCESS.
			return (string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
		}
		
		
		
		/// <summary>
		/// Command EEPROMCIESet
		/// </summary>
		/// <param name="CardNumber">CardNumber 整型</param>
		/// <param name="ReferenceString">ReferenceString 字符串</param>
		/// <param name="errstring">Parameter_Description errstring 字符串</param>
		/// <returns>0 if function succeeds, error code if an error occurs.</returns>
		public Int32 EEPROMCIESet(
			System.Int32 CardNumber,
			System.String ReferenceString,
		    out System.String errstring)
		{
			// The EEPROM write commands below share one shape: numeric and string arguments in, no
			// output slots, and a reply checked only for its error number.
			errstring = "";



			string cmdStr; 
			string cmdName; 
			string cmdParameters;
			string cmdResponse;
			int errCode;

			int ErrNum;
			string[] cmdResponseSplit;

			if (m_socket == null )  
			{
				errstring = m_resManager.GetString("Error_001");
				return FAILURE;
			}

			cmdName = "EEPROMCIESet";
			// CardNumber is written with the invariant number format, and the reference string is
			// trimmed but otherwise sent as given. A null ReferenceString throws here.
			cmdParameters =  CardNumber.ToString(CultureInfo.InvariantCulture.NumberFormat) +"," + ReferenceString.Trim ();
            cmdStr = cmdName + "(" + cmdParameters;
            cmdStr += ")";
            cmdResponse = "";
            errCode = m_socket.DeviceQuery(cmdStr, out cmdResponse);
			if ( errCode == SUCCESS )  
			{
				if (cmdResponse.Length > 0)
				{
					cmdResponse = cmdResponse.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdStr + "\n" + m_getResourceResponseStr + cmdResponse);
					ErrNum = 0;
                    cmdResponseSplit = cmdResponse.Split(',');
					// A reply of "0,x" counts as a successful write; "5,x" sets errstring to "5"
					// and returns FAILURE.
					if (cmdResponseSplit.Length >= 2)
					{
						Int32.TryParse (cmdResponseSplit[0], out ErrNum);
						
						if (ErrNum != 0)
							errstring = ErrNum.ToString () ;
					}
					else 
						errstring = cmdResponse;
				}
				else 
				{
					LogResponseError("Error_005", out errstring, cmdStr, cmdResponse);
				}
			}
			else if ( errCode == FAILURE)
			{
				if (cmdResponse.Length == 0)
				{
					errstring = m_resManager.GetString ("Error_007");
				}
				else
				{
					m_logData.Error(m_logSource, cmdResponse);
		    		errstring = cmdResponse;
				}
			}	
  
			// The EEPROM write is confirmed only by the controller's error field, because nothing
			// in the reply is read back.
			return (string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
		}
		
		
		/// <summary>
		/// Command EEPROMDACOffsetCIESet
		/// </summary>
		/// <param name="PlugNumber">PlugNumber 整型</param>
		/// <param name="DAC1Offset">DAC1Offset 双浮点型</param>
		/// <param name="DAC2Offset">DAC2Offset 双浮点型</param>
		/// <param name="errstring">Parameter_Description errstring 字符串</param>
		/// <returns>0 if function succeeds, error code if an error occurs.</returns>
		public Int32 EEPROMDACOffsetCIESet(
			System.Int32 PlugNumber,
			System.Double DAC1Offset,
			System.Double DAC2Offset,
		    out System.String errstring)
		{
			// No out values besides errstring, so no sentinel presets are needed.
			errstring = "";


			string cmdStr; 
			string cmdName; 
			string cmdParameters;
			string cmdResponse;
			int errCode;

			int ErrNum;
			string[] cmdResponseSplit;

			if (m_socket == null )  
			{
				errstring = m_resManager.GetString("Error_001");
				return FAILURE;
			}

			cmdName = "EEPROMDACOffsetCIESet";
			// The plug number is sent as an integer, and both DAC offsets are formatted with
			// m_strPrecision. The precision of the values sent therefore depends on that shared
			// format string.
			cmdParameters =  PlugNumber.ToString(CultureInfo.InvariantCulture.NumberFormat) +"," + DAC1Offset.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) +"," + DAC2Offset.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) ;
            cmdStr = cmdName + "(" + cmdParameters;
            cmdStr += ")";
            cmdResponse = "";
            errCode = m_socket.DeviceQuery(cmdStr, out cmdResponse);
			if ( errCode == SUCCESS )  
			{
				if (cmdResponse.Length > 0)
				{
					cmdResponse = cmdResponse.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdStr + "\n" + m_getResourceResponseStr + cmdResponse);
					ErrNum = 0;
                    cmdResponseSplit = cmdResponse.Split(',');
					// The offsets are not echoed back or checked; only the error number in field 0
					// decides the result.
					if (cmdResponseSplit.Length >= 2)
					{
						Int32.TryParse (cmdResponseSplit[0], out ErrNum);
						
						if (ErrNum != 0)
							errstring = ErrNum.ToString () ;
					}
					else 
						errstring = cmdResponse;
				}
				else 
				{
					LogResponseError("Error_005", out errstring, cmdStr, cmdResponse);
				}
			}
			else if ( errCode == FAILURE)
			{
				if (cmdResponse.Length == 0)
				{
					errstring = m_resManager.GetString ("Error_007");
				}
				else
				{
					m_logData.Error(m_logSource, cmdResponse);
		    		errstring = cmdResponse;
				}
			}	
 
			// The result is FAILURE whenever errstring was set by any branch above.
			return (string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
		}
		
		
		/// <summary>
		/// Command EEPROMDriverSet
		/// </summary>
		/// <param name="PlugNumber">PlugNumber 整型</param>
		/// <param name="ReferenceString">ReferenceString 字符串</param>
		/// <param name="errstring">Parameter_Description errstring 字符串</param>
		/// <returns>0 if function succeeds, error code if an error occurs.</returns>
		public Int32 EEPROMDriverSet(
			System.Int32 PlugNumber,
			System.String ReferenceString,
		    out System.String errstring)
		{
			errstring = "";



			string cmdStr; 
			string cmdName; 
			string cmdParameters;
			string cmdResponse;
			int errCode;

			int ErrNum;
			string[] cmdResponseSplit;

			if (m_socket == null )  
			{
				errstring = m_resManager.GetString("Error_001");
				return FAILURE;
			}

			cmdName = "EEPROMDriverSet";
			// The argument order is the plug number followed by the trimmed reference string, the
			// same layout that EEPROMCIESet uses with a card number.
			cmdParameters =  PlugNumber.ToString(CultureInfo.InvariantCulture.NumberFormat) +"," + ReferenceString.Trim ();
            cmdStr = cmdName + "(" + cmdParameters;
            cmdStr += ")";
            cmdResponse = "";
            errCode = m_socket.DeviceQuery(cmdStr, out cmdResponse);
			if ( errCode == SUCCESS )  
			{
				if (cmdResponse.Length > 0)
				{
					cmdResponse = cmdResponse.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdStr + "\n" + m_getResourceResponseStr + cmdResponse);
					ErrNum = 0;
                    cmdResponseSplit = cmdResponse.Split(',');
					// A one-field reply is handed back whole as errstring, which turns even a bare
					// "0" into FAILURE.
					if (cmdResponseSplit.Length >= 2)
					{
						Int32.TryParse (cmdResponseSplit[0], out ErrNum);
						
						if (ErrNum != 0)
							errstring = ErrNum.ToString () ;
					}
					else 
						errstring = cmdResponse;
				}
				else 
				{
					LogResponseError("Error_005", out errstring, cmdStr, cmdResponse);
				}
			}
			else if ( errCode == FAILURE)
			{
				if (cmdResponse.Length == 0)
				{
					errstring = m_resManager.GetString ("Error_007");
				}
				else
				{
					m_logData.Error(m_logSource, cmdResponse);
		    		errstring = cmdResponse;
				}
			}
   
			// Callers read errstring for the reason whenever this returns FAILURE.
			return (string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
		}
		
		/// <summary>
		/// Command EEPROMINTSet
		/// </summary>
		/// <param name="CardNumber">CardNumber 整型</param>
		/// <param name="ReferenceString">ReferenceString 字符串</param>
		/// <param name="errstring">Parameter_Description errstring 字符串</param>
		/// <returns>0 if function succeeds, error code if an error occurs.</returns>
		public Int32 EEPROMINTSet(
			System.Int32 CardNumber,
			System.String ReferenceString,
		    out System.String errstring)
		{
            // cmdStr is declared before errstring is assigned here, but the order has no effect,
            // since every out parameter is still set before the first return.
            string cmdStr; 
			errstring = "";


			string cmdName; 
			string cmdParameters;
			string cmdResponse;
			int errCode;

			int ErrNum;
			string[] cmdResponseSplit;
			
			if (m_socket == null )  
			{
				errstring = m_resManager.GetString("Error_001");
				return FAILURE;
			}

			cmdName = "EEPROMINTSet";
			// As in EEPROMCIESet, the card number uses the invariant format and ReferenceString is
			// trimmed, so a null ReferenceString throws before anything is sent.
			cmdParameters =  CardNumber.ToString(CultureInfo.InvariantCulture.NumberFormat) +"," + ReferenceString.Trim ();
            cmdStr = cmdName + "(" + cmdParameters;
            cmdStr += ")";
			cmdResponse = "";
            errCode = m_socket.DeviceQuery(cmdStr, out cmdResponse);
			if ( errCode == SUCCESS )  
			{
				if (cmdResponse.Length > 0)
				{
					cmdResponse = cmdResponse.Trim();
                    m_logData.Trace(m_logSource, m_getResourceCmdStr + cmdStr + "\n" + m_getResourceResponseStr + cmdResponse);
					ErrNum = 0;
                    cmdResponseSplit = cmdResponse.Split(',');
					// Two or more fields with a zero or unparseable first field count as a
					// successful write.
					if (cmdResponseSplit.Length >= 2)
					{
						Int32.TryParse (cmdResponseSplit[0], out ErrNum);
						
						if (ErrNum != 0)
							errstring = ErrNum.ToString () ;
					}
					else 
						errstring = cmdResponse;
				}
				else 
				{
					LogResponseError("Error_005", out errstring, cmdStr, cmdResponse);
				}
			}
			else if ( errCode == FAILURE)
			{
				if (cmdResponse.Length == 0)
				{
					errstring = m_resManager.GetString ("Error_007");
				}
				else
				{
					m_logData.Error(m_logSource, cmdResponse);
		    		errstring = cmdResponse;
				}
			}
   
			// The outcome follows the same rule as every other command here: SUCCESS if errstring
			// is empty, otherwise FAILURE.
			return (string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE);
		}
		#endregion
		
	}
}
