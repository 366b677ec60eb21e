/*
 * Drives a motion controller over TCP by sending text commands of the form Name(arg,arg,...) and
 * reading back comma-separated replies. Each constructor loads the resource strings, picks a log
 * and creates the socket. OpenInstrument then connects that socket, and each command method uses
 * it afterwards. Every command method follows the same path: build the command text, send it with
 * DeviceQuery, log the exchange, read the first reply field as the controller's error code, then
 * copy later fields into out parameters. The int result is derived only from whether errstring
 * ended up empty, so errstring is the real carrier of failure detail.
 */
using System;
using System.Text;
using System.IO;
using System.Globalization;
using System.Threading;
using Pelrevan.Communication.TCPIP;
using Pelrevan.HXP;
using System.Diagnostics;
using System.Reflection;
using System.Resources;
using Diagnostics.Logging.Applet;

namespace CommandInterfaceHXP
{
	/// <summary>
	/// Class HXP
	/// Precision motion controller interface class
	/// </summary>
	public partial class HXP
	{
		#region Private members
		/// <summary>
		/// Looked up by key to get the error texts (Error_001, Error_005, Error_007) and the two
		/// trace prefixes; set in both constructors before anything else uses it.
		/// </summary>
		private ResourceManager m_resManager = null;
		/// <summary>
		/// Receives a Trace entry for each exchange that yields a non-empty reply, and an Error
		/// entry when a failed query returns text; the command methods call it without a null
		/// check.
		/// </summary>
		Log  m_logData = null;
		/// <summary>
		/// Source tag passed with every Trace and Error entry this class writes.
		/// </summary>
		private string m_logSource = "CommandInterface";
		/// <summary>
		/// Prefix put in front of the sent command in each trace entry; the response prefix below
		/// follows it after a newline.
		/// </summary>
		string	m_getResourceCmdStr = string.Empty;
		string	m_getResourceResponseStr = string.Empty;
		#endregion Private members

		#region Const members
		/// <summary>
		/// SUCCESS and FAILURE are both the methods' return values and the values compared against
		/// DeviceQuery results; SUCCESS is also matched against the controller's leading error
		/// code, so a reply starting with 0 counts as success.
		/// </summary>
		public const int	SUCCESS								= 0;
		public const int	FAILURE								= -1;
		public const int	TIMEOUT								= 1000;
		#endregion Const members

		#region Private members    

		/// <summary>
		/// Standard .NET fixed-point format string with six decimals, e.g. 1.5 formats as
		/// "1.500000".
		/// </summary>
		string m_strPrecision = "F6";

		/// <summary>
		/// Created in each constructor; every command method checks it for null and reports
		/// Error_001 instead of sending anything.
		/// </summary>
		TCPIPSocket	m_socket						= null;

		#endregion

		#region Constructor

		/// <summary>
		/// Uses the shared LogManager log named by file, so all instances built this way write to
		/// the same log.
		/// </summary>
		public HXP()
		{
			// Resource base name and the assembly holding ResourceHXP must match, or GetString
			// cannot find the keys read on the next two lines.
			m_resManager		= new ResourceManager("Pelrevan.HXP.ResourceHXP", typeof(ResourceHXP).Assembly);
			m_getResourceCmdStr = m_resManager.GetString("Info_start_CMD");
			m_getResourceResponseStr	= m_resManager.GetString("Info_end_CMD");

			m_logData			= LogManager.Instance.GetLog( "HXPCommandInterface.log");
			m_socket			= new TCPIPSocket();
		}

		/// <summary>
		/// Same setup as the default constructor, but logs to the caller's Log; it must not be null
		/// because command methods trace through it unchecked.
		/// </summary>
		public HXP(Log logData)
		{
			m_resManager		= new ResourceManager("Pelrevan.HXP.ResourceHXP", typeof(ResourceHXP).Assembly);
			m_getResourceCmdStr = m_resManager.GetString("Info_start_CMD");
			m_getResourceResponseStr	= m_resManager.GetString("Info_end_CMD");

			m_logData			= logData;
			m_socket			= new TCPIPSocket();
		}
		#endregion

		#region Public methods

		/// <summary>
		/// TCPIP socket creation
		/// </summary>
		/// <param name="address">IP address</param>
		/// <param name="port">Port number</param>
		/// <param name="timeout">Timeout in ms</param>
		/// <returns>Error code</returns>
		public int		OpenInstrument		(string address, int port,int timeout)
		{
			// DeviceOpen's result is passed back unchanged, so the caller sees the socket layer's
			// own code; FAILURE is produced here only when no socket exists.
			int errCode = SUCCESS;

			if (m_socket != null)
				errCode = m_socket.DeviceOpen(address,port,timeout);
			else
				errCode = FAILURE;

			return errCode;
		}

		/// <summary>
		/// TCPIP socket closure
		/// </summary>
		/// <returns>Error code</returns>
		public int		CloseInstrument		()
		{
			int errCode = SUCCESS;

			// Unlike OpenInstrument, a missing socket yields SUCCESS here, because errCode keeps
			// its initial value.
			if (m_socket != null)
				errCode = m_socket.DeviceClose();

			return errCode;
		}

		/// <summary>
		/// Change socket timeouts
		/// </summary>
		/// <param name="sendingTimeout">Sending Timeout in ms</param>
		/// <param name="readingTimeout">Reading Timeout in ms</param>
		/// <returns>Error code</returns>
		public int		SetTimeout			(int sendingTimeout,int readingTimeout)
		{
			int errCode = SUCCESS;

			// Both values go straight to the socket layer; FAILURE only when no socket exists.
			if (m_socket != null)
				errCode = m_socket.DeviceTimeout(sendingTimeout, readingTimeout);
			else
				errCode = FAILURE;

			return errCode;
		}

		/// <summary>
		/// Get motion kernel task CPU load ratios
		/// </summary>
		/// <param name="CPUTotalLoadRatio">Total CPU load</param>
		/// <param name="CPUCorrectorLoadRatio">Error Correction task CPU load</param>
		/// <param name="CPUProfilerLoadRatio">Profile Generator task CPU load</param>
		/// <param name="CPUServitudesLoadRatio">Servitudes tasks CPU load</param>
		/// <param name="errstring">Error string</param>
		/// <returns>SUCCESS or FAILURE</returns>
		public int ControllerMotionKernelTimeLoadGet 
		(out double CPUTotalLoadRatio 
		,out double CPUCorrectorLoadRatio
		,out double CPUProfilerLoadRatio 
		,out double CPUServitudesLoadRatio 
		,out string errstring)
		{
			errstring = string.Empty;
			// Outputs start at double.MinValue so a caller can tell that no value was read on any
			// failure path.
			CPUTotalLoadRatio			= double.MinValue;
			CPUCorrectorLoadRatio	= double.MinValue;
			CPUProfilerLoadRatio	= double.MinValue;
			CPUServitudesLoadRatio	= double.MinValue;

			if (m_socket == null) 
			{ 
				errstring = m_resManager.GetString("Error_001"); 
				return FAILURE;
			} 
			else 
			{ 
				string commandName			= "ControllerMotionKernelTimeLoadGet";
				string commandParameter = "double*,double*,double*,double*";

				// The double* entries are placeholders the controller fills in; the sent text is
				// ControllerMotionKernelTimeLoadGet(double*,double*,double*,double*).
				string	fullCmd				= commandName + "("+commandParameter;

				fullCmd += ")";

				string	response			= string.Empty;

				// Sends the command and waits for the reply, which comes back through response.
				int errCode					= m_socket.DeviceQuery(fullCmd, out response);

				if (errCode == SUCCESS)
				{
					if (response.Length > 0)
					{
						// Trimmed before logging and splitting so trailing whitespace or line
						// endings do not stick to the last field.
						response				= response.Trim();
						m_logData.Trace(m_logSource, m_getResourceCmdStr + fullCmd + '\n' + m_getResourceResponseStr + response);
						int		errorCode			= SUCCESS;
						// Example reply "0,12.5,3.1,4.0,5.4" splits into five fields: error code 0
						// and then the total, corrector, profiler and servitudes loads in that
						// order.
						string[] stringSep	= response.Split(new char[] {','});

						// A reply with fewer than five fields cannot hold all four values, so the
						// whole reply becomes errstring and the method returns FAILURE.
						if (stringSep.Length >= 5)
						{
							//The first number is always an error code
							int.TryParse(stringSep[0],out errorCode);
							// A non-zero code such as "-17,..." leaves the outputs at MinValue and
							// puts "-17" in errstring; ErrorStringGet can turn that number into
							// text.
							if (errorCode != SUCCESS)
								errstring = errorCode.ToString();
							else
							{
								// Invariant culture makes '.' the decimal separator whatever the
								// machine locale; NumberStyles.Any also accepts signs, exponents
								// and surrounding spaces, and a non-numeric field makes
								// double.Parse throw.
								CPUTotalLoadRatio			= double.Parse(stringSep[1].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
								CPUCorrectorLoadRatio	= double.Parse(stringSep[2].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
								CPUProfilerLoadRatio	= double.Parse(stringSep[3].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
								CPUServitudesLoadRatio	= double.Parse(stringSep[4].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
							}
						}
						else
							// Error
							errstring = response; 

					} 
					else 
					{
						// A successful query with an empty reply is handed to LogResponseError
						// with key Error_005, the command and the reply; it supplies errstring.
						LogResponseError("Error_005",out errstring,fullCmd,response);
					}
				}
				else if (errCode == FAILURE) 
				{
					// On a failed query any reply text is taken as the error message and logged at
					// Error level; with no text, the Error_007 resource is used.
					if (response.Length > 0)
					{
						m_logData.Error(m_logSource,response);
						errstring = response;
					}
					else
						errstring = m_resManager.GetString("Error_007");
				}							
				// Status comes only from errstring, so each failure branch above must leave it
				// non-empty for FAILURE to be returned.
				return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
			} 
		}

		/// <summary>
		/// TCP/IP high resolution counter.
		/// </summary>
		/// <param name="ElapsedTime">Elapsed time in ms</param>
		/// <param name="errstring">Error string</param>
		/// <returns>SUCCESS or FAILURE</returns>
		public int ElapsedTimeGet (out double ElapsedTime, out string errstring)
		{
			errstring = string.Empty;
			// MinValue marks the time as unread on every failure path.
			ElapsedTime			= double.MinValue;

			if (m_socket == null) 
			{ 
				errstring = m_resManager.GetString("Error_001"); 
				return FAILURE;
			} 
			else 
			{ 
				string commandName			= "ElapsedTimeGet";
				// Sent as ElapsedTimeGet(double*); the placeholder is replaced by the value in the
				// reply.
				string commandParameter = "double*";

				string	fullCmd				= commandName + "("+commandParameter;

				fullCmd += ")";

				string	response			= string.Empty;

				int errCode					= m_socket.DeviceQuery(fullCmd, out response);

				if (errCode == SUCCESS)
				{
					if (response.Length > 0)
					{
						response				= response.Trim();
						m_logData.Trace(m_logSource, m_getResourceCmdStr + fullCmd + '\n' + m_getResourceResponseStr + response);
						int		errorCode			= SUCCESS;
						string[] stringSep	= response.Split(new char[] {','});

						// Example reply "0,1234.5" has two fields; ElapsedTime becomes 1234.5.
						if (stringSep.Length >= 2)
						{
							//The first number is always an error code
							int.TryParse(stringSep[0],out errorCode);
							if (errorCode != SUCCESS)
								errstring = errorCode.ToString();
							else
							{
								ElapsedTime		= double.Parse(stringSep[1].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
							}
						}
						else
							// Error
							errstring = response; 

					} 
					else 
					{
						LogResponseError("Error_005",out errstring,fullCmd,response);
					}
				}
				else if (errCode == FAILURE) 
				{
					if (response.Length > 0)
					{
						m_logData.Error(m_logSource,response);
						errstring = response;
					}
					else
						errstring = m_resManager.GetString("Error_007");
				}							
				return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
			} 
		}

		/// <summary>
		/// TCP/IP error string get. 
		/// </summary>
		/// <param name="ErrorCode">Error code</param>
		/// <param name="ErrorString">Error string</param>
		/// <param name="errstring">Error string</param>
		/// <returns>SUCCESS or FAILURE</returns>
		public int		ErrorStringGet		(int ErrorCode, out string ErrorString, out string errstring)
		{
			errstring = string.Empty;
			// Starts empty so a failed call never returns a stale message.
			ErrorString	= string.Empty;

			if (m_socket == null) 
			{ 
				errstring = m_resManager.GetString("Error_001"); 
				return FAILURE;
			} 
			else 
			{ 
				string commandName			= "ErrorStringGet";
				// The code is written with the invariant culture's number format.
				string commandParameter = ErrorCode.ToString(CultureInfo.InvariantCulture.NumberFormat)+",char*";

				string	fullCmd				= commandName + "("+commandParameter;

				fullCmd += ")";

				string	response			= string.Empty;

				// The numeric code goes out inline and char* marks where the controller puts its
				// text, e.g. ErrorStringGet(-17,char*).
				int errCode					= m_socket.DeviceQuery(fullCmd, out response);

				if (errCode == SUCCESS)
				{
					if (response.Length > 0)
					{
						response				= response.Trim();
						m_logData.Trace(m_logSource, m_getResourceCmdStr + fullCmd + '\n' + m_getResourceResponseStr + response);
						int		errorCode			= SUCCESS;
						// Splitting on every comma means ErrorString gets only the second field;
						// for "0,Axis, not ready" it receives "Axis".
						string[] stringSep	= response.Split(new char[] {','});

						if (stringSep.Length >= 2)
						{
							//The first number is always an error code
							int.TryParse(stringSep[0],out errorCode);
							// A non-zero code here means the lookup itself failed, not the code
							// being looked up.
							if (errorCode != SUCCESS)
								errstring = errorCode.ToString();
							else
							{
								ErrorString		= stringSep[1].Trim();
							}
						}
						else
							// Error
							errstring = response; 

					} 
					else 
					{
						LogResponseError("Error_005",out errstring,fullCmd,response);
					}
				}
				else if (errCode == FAILURE) 
				{
					if (response.Length > 0)
					{
						m_logData.Error(m_logSource,response);
						errstring = response;
					}
					else
						errstring = m_resManager.GetString("Error_007");
				}							
				return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
			} 
		}

		/// <summary>
		/// Controller firmware version.
		/// </summary>
		/// <param name="Version">Firmware version</param>
		/// <param name="errstring">Error string</param>
		/// <returns>SUCCESS or FAILURE</returns>
		public int		FirmwareVersionGet	(out string Version, out string errstring)
		{
			errstring = string.Empty;
			Version		= string.Empty;

			if (m_socket == null) 
			{ 
				errstring = m_resManager.GetString("Error_001"); 
				return FAILURE;
			} 
			else 
			{ 
				string commandName			= "FirmwareVersionGet";
				// The controller replaces char* with the version text in its reply.
				string commandParameter = "char*";

				string	fullCmd				= commandName + "("+commandParameter;

				fullCmd += ")";

				string	response			= string.Empty;

				int errCode					= m_socket.DeviceQuery(fullCmd, out response);

				if (errCode == SUCCESS)
				{
					if (response.Length > 0)
					{
						response				= response.Trim();
						m_logData.Trace(m_logSource, m_getResourceCmdStr + fullCmd + '\n' + m_getResourceResponseStr + response);
						int		errorCode			= SUCCESS;
						string[] stringSep	= response.Split(new char[] {','});

						if (stringSep.Length >= 2)
						{
							//The first number is always an error code
							int.TryParse(stringSep[0],out errorCode);
							if (errorCode != SUCCESS)
								errstring = errorCode.ToString();
							else
							{
								// Only the second field is kept, so any part of the version after
								// a further comma is dropped.
								Version				= stringSep[1].Trim();
							}
						}
						else
							// Error
							errstring = response; 

					} 
					else 
					{
						LogResponseError("Error_005",out errstring,fullCmd,response);
					}
				}
				else if (errCode == FAILURE) 
				{
					if (response.Length > 0)
					{
						m_logData.Error(m_logSource,response);
						errstring = response;
					}
					else
						errstring = m_resManager.GetString("Error_007");
				}							
				return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
			} 
		}

		/// <summary>
		/// TCL script execute.
		/// </summary>
		/// <param name="TCLFileName">TCL File name</param>
		/// <param name="TaskName">Task instance name</param>
		/// <param name="ParametersList">Inputs parameter list </param>
		/// <param name="errstring">Error string </param>
		/// <returns>SUCCESS or FAILURE</returns>
		public int		TCLScriptExecute	(string TCLFileName, string TaskName, string ParametersList, out string errstring)
		{
			errstring = string.Empty;

			if (m_socket == null) 
			{ 
				errstring = m_resManager.GetString("Error_001"); 
				return FAILURE;
			} 
			else 
			{ 
				string commandName			= "TCLScriptExecute";
				// Each argument is trimmed and joined with commas; ParametersList is sent as is,
				// so it can carry its own commas. ("run.tcl","T1"," 1,2 ") gives
				// TCLScriptExecute(run.tcl,T1,1,2). Passing null for any argument throws at Trim.
				string commandParameter = TCLFileName.Trim()+ ","+ TaskName.Trim()+ ","+ ParametersList.Trim();

				string	fullCmd				= commandName + "("+commandParameter;

				fullCmd += ")";

				string	response			= string.Empty;

				int errCode					= m_socket.DeviceQuery(fullCmd, out response);

				if (errCode == SUCCESS)
				{
					if (response.Length > 0)
					{
						response				= response.Trim();
						m_logData.Trace(m_logSource, m_getResourceCmdStr + fullCmd + '\n' + m_getResourceResponseStr + response);
						int		errorCode			= SUCCESS;
						string[] stringSep	= response.Split(new char[] {','});

						// The reply must have at least two fields even though nothing after the
						// code is read; a lone "0" is copied into errstring and the call fails.
						if (stringSep.Length >= 2)
						{
							//The first number is always an error code
							int.TryParse(stringSep[0],out errorCode);
							// On success there is nothing to read back, so only a non-zero code
							// matters.
							if (errorCode != SUCCESS)
								errstring = errorCode.ToString();
							else
							{
							}
						}
						else
							// Error
							errstring = response; 

					} 
					else 
					{
						LogResponseError("Error_005",out errstring,fullCmd,response);
					}
				}
				else if (errCode == FAILURE) 
				{
					if (response.Length > 0)
					{
						m_logData.Error(m_logSource,response);
						errstring = response;
					}
					else
						errstring = m_resManager.GetString("Error_007");
				}							
				return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
			} 
		}

		/// <summary>
		/// TCL script execute and wait.
		/// </summary>
		/// <param name="TCLFileName">TCL File name</param>
		/// <param name="TaskName">Task instance name</param>
		/// <param name="InputParametersList">Input Parameters list </param>
		/// <param name="OutputParametersList">Output parameters list</param>
		/// <param name="errstring">Error string</param>
		/// <returns>SUCCESS or FAILURE</returns>
		public int		TCLScriptExecuteAndWait
		(string TCLFileName
		,string TaskName
		,string InputParametersList
		,out string OutputParametersList
		,out string errstring)
		{
			errstring = string.Empty;
			// Preset to empty so failure paths never return stale output.
			OutputParametersList = string.Empty;

			if (m_socket == null) 
			{ 
				errstring = m_resManager.GetString("Error_001"); 
				return FAILURE;
			} 
			else 
			{ 
				string commandName			= "TCLScriptExecuteAndWait";
				// Same layout as TCLScriptExecute with a trailing char* where the script's output
				// list comes back.
				string commandParameter = TCLFileName.Trim()+ ","+ TaskName.Trim()+ ","+ InputParametersList.Trim()+",char*";

				string	fullCmd				= commandName + "("+commandParameter;

				fullCmd += ")";

				string	response			= string.Empty;

				int errCode					= m_socket.DeviceQuery(fullCmd, out response);

				if (errCode == SUCCESS)
				{
					if (response.Length > 0)
					{
						response				= response.Trim();
						m_logData.Trace(m_logSource, m_getResourceCmdStr + fullCmd + '\n' + m_getResourceResponseStr + response);
						int		errorCode			= SUCCESS;
						string[] stringSep	= response.Split(new char[] {','});

						if (stringSep.Length >= 2)
						{
							//The first number is always an error code
							int.TryParse(stringSep[0],out errorCode);
							if (errorCode != SUCCESS)
								errstring = errorCode.ToString();
							else
							{
								// Only the second field is returned; an output list holding commas
								// is cut at the first one.
								OutputParametersList = stringSep[1].Trim();
							}
						}
						else
							// Error
							errstring = response; 

					} 
					else 
					{
						LogResponseError("Error_005",out errstring,fullCmd,response);
					}
				}
				else if (errCode == FAILURE) 
				{
					if (response.Length > 0)
					{
						m_logData.Error(m_logSource,response);
						errstring = response;
					}
					else
						errstring = m_resManager.GetString("Error_007");
				}							
				return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
			} 
		}

		/// <summary>
		/// Kill a currently running TCL script.
		/// </summary>
		/// <param name="TaskName">Task instance name to kill</param>
		/// <param name="errstring">Error string</param>
		/// <returns>SUCCESS or FAILURE</returns>
		public int		TCLScriptKill(string TaskName, out string errstring)
		{
			errstring = string.Empty;

			if (m_socket == null) 
			{ 
				errstring = m_resManager.GetString("Error_001"); 
				return FAILURE;
			} 
			else 
			{ 
				string commandName			= "TCLScriptKill";
				// The task name is the only argument, e.g. TCLScriptKill(T1).
				string commandParameter = TaskName.Trim();

				string	fullCmd				= commandName + "("+commandParameter;

				fullCmd += ")";

				string	response			= string.Empty;

				int errCode					= m_socket.DeviceQuery(fullCmd, out response);

				if (errCode == SUCCESS)
				{
					if (response.Length > 0)
					{
						response				= response.Trim();
						m_logData.Trace(m_logSource, m_getResourceCmdStr + fullCmd + '\n' + m_getResourceResponseStr + response);
						int		errorCode			= SUCCESS;
						string[] stringSep	= response.Split(new char[] {','});

						// As with the other commands that return nothing, a reply of fewer than
						// two fields is treated as an error text.
						if (stringSep.Length >= 2)
						{
							//The first number is always an error code
							int.TryParse(stringSep[0],out errorCode);
							if (errorCode != SUCCESS)
								errstring = errorCode.ToString();
							else
							{
							}
						}
						else
							// Error
							errstring = response; 

					} 
					else 
					{
						LogResponseError("Error_005",out errstring,fullCmd,response);
					}
				}
				else if (errCode == FAILURE) 
				{
					if (response.Length > 0)
					{
						m_logData.Error(m_logSource,response);
						errstring = response;
					}
					else
						errstring = m_resManager.GetString("Error_007");
				}							
				return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
			} 
		}

		/// <summary>
		/// Get controller master timer period.
		/// </summary>
		/// <param name="TimerName">Timer name</param>
		/// <param name="FrequencyTicks">Timer period in clock ticks</param>
		/// <param name="errstring">Error string </param>
		/// <returns>SUCCESS or FAILURE</returns>
		public int		TimerGet(string TimerName, out int FrequencyTicks, out string errstring)
		{
			errstring = string.Empty;
			// int.MinValue marks the tick count as unread on every failure path.
			FrequencyTicks			= int.MinValue;

			if (m_socket == null) 
			{ 
				errstring = m_resManager.GetString("Error_001"); 
				return FAILURE;
			} 
			else 
			{ 
				string commandName			= "TimerGet";
				// Example: TimerGet(Timer1,int*), where int* is replaced by the tick count in the
				// reply.
				string commandParameter = TimerName.Trim()+",int*";

				string	fullCmd				= commandName + "("+commandParameter;

				fullCmd += ")";

				string	response			= string.Empty;

				int errCode					= m_socket.DeviceQuery(fullCmd, out response);

				if (errCode == SUCCESS)
				{
					if (response.Length > 0)
					{
						response				= response.Trim();
						m_logData.Trace(m_logSource, m_getResourceCmdStr + fullCmd + '\n' + m_getResourceResponseStr + response);
						int		errorCode			= SUCCESS;
						string[] stringSep	= response.Split(new char[] {','});

						// Example reply "0,2000" sets FrequencyTicks to 2000.
						if (stringSep.Length >= 2)
						{
							//The first number is always an error code
							int.TryParse(stringSep[0],out errorCode);
							if (errorCode != SUCCESS)
								errstring = errorCode.ToString();
							else
							{
								// NumberStyles.Any includes a decimal point, so "2000.0" parses
								// but a non-zero fraction such as "2000.5" throws an
								// OverflowException, as does any non-numeric field.
								FrequencyTicks		= int.Parse(stringSep[1].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
							}
						}
						else
							// Error
							errstring = response; 

					} 
					else 
					{
						LogResponseError("Error_005",out errstring,fullCmd,response);
					}
				}
				else if (errCode == FAILURE) 
				{
					if (response.Length > 0)
					{
						m_logData.Error(m_logSource,response);
						errstring = response;
					}
					else
						errstring = m_resManager.GetString("Error_007");
				}							
				return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
			} 
		}

		/// <summary>
		/// Set controller master timer period
		/// </summary>
		/// <param name="TimerName">Timer name</param>
		/// <param name="FrequencyTicks">Timer period in clock ticks</param>
		/// <param name="errstring">Error string</param>
		/// <returns>SUCCESS or FAILURE</returns>
		public int		TimerSet(string TimerName, int FrequencyTicks, out string errstring)
		{
			errstring = string.Empty;

			if (m_socket == null) 
			{ 
				errstring = m_resManager.GetString("Error_001"); 
				return FAILURE;
			} 
			else 
			{ 
				string commandName			= "TimerSet";
				// The tick count is written with the invariant culture's number format before it is
				// sent.
				string commandParameter = TimerName.Trim()+","+FrequencyTicks.ToString(CultureInfo.InvariantCulture.NumberFormat);

				string	fullCmd				= commandName + "("+commandParameter;

				fullCmd += ")";

				string	response			= string.Empty;

				// Example: TimerSet("Timer1", 20) sends TimerSet(Timer1,20).
				int errCode					= m_socket.DeviceQuery(fullCmd, out response);

				if (errCode == SUCCESS)
				{
					if (response.Length > 0)
					{
						response				= response.Trim();
						m_logData.Trace(m_logSource, m_getResourceCmdStr + fullCmd + '\n' + m_getResourceResponseStr + response);
						int		errorCode			= SUCCESS;
						string[] stringSep	= response.Split(new char[] {','});

						if (stringSep.Length >= 2)
						{
							//The first number is always an error code
							int.TryParse(stringSep[0],out errorCode);
							if (errorCode != SUCCESS)
								errstring = errorCode.ToString();
							else
							{
							}
						}
						else
							// Error
							errstring = response; 

					} 
					else 
					{
						LogResponseError("Error_005",out errstring,fullCmd,response);
					}
				}
				else if (errCode == FAILURE) 
				{
					if (response.Length > 0)
					{
						m_logData.Error(m_logSource,response);
						errstring = response;
					}
					else
						errstring = m_resManager.GetString("Error_007");
				}							
				return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
			} 
		}

		/// <summary>
		/// Reboot of the controller.
		/// </summary>
		/// <param name="errstring">Error string</param>
		/// <returns>SUCCESS or FAILURE</returns>
		public int		Reboot(out string errstring)
		{
			errstring = string.Empty;

			if (m_socket == null) 
			{ 
				errstring = m_resManager.GetString("Error_001"); 
				return FAILURE;
			} 
			else 
			{ 
				string commandName			= "Reboot";
				// With no parameters the command is sent as Reboot().
				string commandParameter = string.Empty;

				string	fullCmd				= commandName + "("+commandParameter;

				fullCmd += ")";

				string	response			= string.Empty;

				int errCode					= m_socket.DeviceQuery(fullCmd, out response);

				if (errCode == SUCCESS)
				{
					if (response.Length > 0)
					{
						response				= response.Trim();
						m_logData.Trace(m_logSource, m_getResourceCmdStr + fullCmd + '\n' + m_getResourceResponseStr + response);
						int		errorCode			= SUCCESS;
						string[] stringSep	= response.Split(new char[] {','});

						// The reply is checked like any other; whatever the connection does after
						// the reboot is left to the caller.
						if (stringSep.Length >= 2)
						{
							//The first number is always an error code
							int.TryParse(stringSep[0],out errorCode);
							if (errorCode != SUCCESS)
								errstring = errorCode.ToString();
							else
							{
							}
						}
						else
							// Error
							errstring = response; 

					} 
					else 
					{
						LogResponseError("Error_005",out errstring,fullCmd,response);
					}
				}
				else if (errCode == FAILURE) 
				{
					if (response.Length > 0)
					{
						m_logData.Error(m_logSource,response);
						errstring = response;
					}
					else
						errstring = m_resManager.GetString("Error_007");
				}							
				return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
			} 
		}

		/// <summary>
		/// Login with read or write privilege.
		/// </summary>
		/// <param name="Name">User name</param>
		/// <param name="Password">Password</param>
		/// <param name="errstring">Error string</param>
		/// <returns>SUCCESS or FAILURE</returns>
		public int		Login(string Name, string Password, out string errstring)
		{
			errstring = string.Empty;

			if (m_socket == null) 
			{ 
				errstring = m_resManager.GetString("Error_001"); 
				return FAILURE;
			} 
			else 
			{ 
				string commandName			= "Login";
				// The real password goes only into the command sent over the socket.
				string commandParameter = Name.Trim()+","+Password.Trim();

				string	fullCmd				= commandName + "("+commandParameter;

				fullCmd += ")";

				// Copy of the command with the password replaced by ****, used for the trace and
				// for LogResponseError so the password is not written to the log.
				string	logCmd				= commandName + "(" + Name.Trim() + ",****)";

				string	response			= string.Empty;

				int errCode					= m_socket.DeviceQuery(fullCmd, out response);

				if (errCode == SUCCESS)
				{
					if (response.Length > 0)
					{
						response				= response.Trim();
						m_logData.Trace(m_logSource, m_getResourceCmdStr + logCmd + '\n' + m_getResourceResponseStr + response);
						int		errorCode			= SUCCESS;
						string[] stringSep	= response.Split(new char[] {','});

						if (stringSep.Length >= 2)
						{
							//The first number is always an error code
							int.TryParse(stringSep[0],out errorCode);
							if (errorCode != SUCCESS)
								errstring = errorCode.ToString();
							else
							{
							}
						}
						else
							// Error
							errstring = response; 

					} 
					else 
					{
						LogResponseError("Error_005",out errstring,logCmd,response);
					}
				}
				else if (errCode == FAILURE) 
				{
					if (response.Length > 0)
					{
						// On a failed query only the reply text is logged, never the command, so
						// the password stays out of the log here too.
						m_logData.Error(m_logSource,response);
						errstring = response;
					}
					else
						errstring = m_resManager.GetString("Error_007");
				}							
				return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
			} 
		}

		/// <summary>
		/// Close all other TCP socket instances.  Use this command wisely.
		/// </summary>
		/// <param name="errstring">Error string</param>
		/// <returns>SUCCESS or FAILURE</returns>
		public int		CloseAllOtherSockets(out string errstring)
		{
			errstring = string.Empty;

			if (m_socket == null) 
			{ 
				errstring = m_resManager.GetString("Error_001"); 
				return FAILURE;
			} 
			else 
			{ 
				string commandName			= "CloseAllOtherSockets";
				// Sent as CloseAllOtherSockets() with no arguments; the connection used by this
				// instance is the one that remains.
				string commandParameter = string.Empty;

				string	fullCmd				= commandName + "("+commandParameter;

				fullCmd += ")";

				string	response			= string.Empty;

				int errCode					= m_socket.DeviceQuery(fullCmd, out response);

				if (errCode == SUCCESS)
				{
					if (response.Length > 0)
					{
						response				= response.Trim();
						m_logData.Trace(m_logSource, m_getResourceCmdStr + fullCmd + '\n' + m_getResourceResponseStr + response);
						int		errorCode			= SUCCESS;
						string[] stringSep	= response.Split(new char[] {','});

						if (stringSep.Length >= 2)
						{
							//The first number is always an error code
							int.TryParse(stringSep[0],out errorCode);
							if (errorCode != SUCCESS)
								errstring = errorCode.ToString();
							else
							{
							}
						}
						else
							// Error
							errstring = response; 

					} 
					else 
					{
						LogResponseError("Error_005",out errstring,fullCmd,response);
					}
				}
				else if (errCode == FAILURE) 
				{
					if (response.Length > 0)
					{
						m_logData.Error(m_logSource,response);
						errstring = response;
					}
					else
						errstring = m_resManager.GetString("Error_007");
				}							
				return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
			} 
		}

		/// <summary>
		/// Add a single event/action specification to the controller.
		/// </summary>
		/// <param name="PositionerName">Positioner name</param>
		/// <param name="EventName">Event name</param>
		/// <param name="EventParameter">Event parameter</param>
		/// <param name="ActionName">Action name</param>
		/// <param name="ActionParameter1">First action parameter</param>
		/// <param name="ActionParameter2">Second action parameter</param>
		/// <param name="ActionParameter3">Third action parameter</param>
		/// <param name="errstring">Error string</param>
		/// <returns>SUCCESS or FAILURE</returns>
		public int		EventAdd
		(string PositionerName
		,string EventName                   
		,string EventParameter              
		,string ActionName                  
		,string ActionParameter1            
		,string ActionParameter2            
		,string ActionParameter3 
		,out string errstring)
		{
			errstring = string.Empty;

			if (m_socket == null) 
			{ 
				errstring = m_resManager.GetString("Error_001"); 
				return FAILURE;
			} 
			else 
			{ 
				string commandName			= "EventAdd";
				// Seven trimmed arguments in this fixed order: positioner, event, event parameter,
				// action, then three action parameters.
				// ("G1.P1","Immediate","0","DOToggle","GPIO1.DO","4","0","0") gives
				// EventAdd(G1.P1,Immediate,0,DOToggle,GPIO1.DO,4,0,0). Any null argument throws at
				// Trim.
				string commandParameter = PositionerName.Trim()+","+EventName.Trim()+","+EventParameter.Trim()+","+ActionName.Trim()+","+ActionParameter1.Trim()+","+ActionParameter2.Trim()+","+ActionParameter3.Trim();

				string	fullCmd				= commandName + "("+commandParameter;

				fullCmd += ")";

				string	response			= string.Empty;

				int errCode					= m_socket.DeviceQuery(fullCmd, out response);

				if (errCode == SUCCESS)
				{
					if (response.Length > 0)
					{
						response				= response.Trim();
						m_logData.Trace(m_logSource, m_getResourceCmdStr + fullCmd + '\n' + m_getResourceResponseStr + response);
						int		errorCode			= SUCCESS;
						string[] stringSep	= response.Split(new char[] {','});

						if (stringSep.Length >= 2)
						{
							//The first number is always an error code
							int.TryParse(stringSep[0],out errorCode);
							if (errorCode != SUCCESS)
								errstring = errorCode.ToString();
							else
							{
							}
						}
						else
							// Error
							errstring = response; 

					} 
					else 
					{
						LogResponseError("Error_005",out errstring,fullCmd,response);
					}
				}
				else if (errCode == FAILURE) 
				{
					if (response.Length > 0)
					{
						m_logData.Error(m_logSource,response);
						errstring = response;
					}
					else
						errstring = m_resManager.GetString("Error_007");
				}							
				return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
			} 
		}

		/// <summary>
		/// Get the list of event/action specification for one positioner from the controller.
		/// </summary>
		/// <param name="PositionerName">Positioner name</param>
		/// <param name="EventsAndActionsList">Events and actions list</param>
		/// <param name="errstring">Error string</param>
		/// <returns>SUCCESS or FAILURE</returns>
		public int		EventGet
		(string PositionerName
		,out string EventsAndActionsList
		,out string errstring)
		{
			errstring = string.Empty;
			// Preset to empty so a failed call returns no list.
			EventsAndActionsList = string.Empty;			

			if (m_socket == null) 
			{ 
				errstring = m_resManager.GetString("Error_001"); 
				return FAILURE;
			} 
			else 
			{ 
				string commandName			= "EventGet";
				// Example: EventGet(G1.P1,char*), where char* is replaced by the list in the
				// reply.
				string commandParameter = PositionerName.Trim()+",char*";

				string	fullCmd				= commandName + "("+commandParameter;

				fullCmd += ")";

				string	response			= string.Empty;

				int errCode					= m_socket.DeviceQuery(fullCmd, out response);

				if (errCode == SUCCESS)
				{
					if (response.Length > 0)
					{
						response				= response.Trim();
						m_logData.Trace(m_logSource, m_getResourceCmdStr + fullCmd + '\n' + m_getResourceResponseStr + response);
						int		errorCode			= SUCCESS;
						string[] stringSep	= response.Split(new char[] {','});

						if (stringSep.Length >= 2)
						{
							//The first number is always an error code
							int.TryParse(stringSep[0],out errorCode);
							if (errorCode != SUCCESS)
								errstring = errorCode.ToString();
							else
							{
								// Only the second field is kept; a list whose entries are
								// separated by commas is cut at the first one.
								EventsAndActionsList		= stringSep[1].Trim();
							}
						}
						else
							// Error
							errstring = response; 

					} 
					else 
					{
						LogResponseError("Error_005",out errstring,fullCmd,response);
					}
				}
				else if (errCode == FAILURE) 
				{
					if (response.Length > 0)
					{
						m_logData.Error(m_logSource,response);
						errstring = response;
					}
					else
						errstring = m_resManager.GetString("Error_007");
				}
				return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
			} 
		}

		/// <summary>
		/// Delete a single event/action specification in the controller.
		/// </summary>
		/// <param name="EventName">Event name</param>
		/// <param name="PositionerName">Positioner name</param>
		/// <param name="EventParameter">Event parameter</param>
		/// <param name="errstring">Error string</param>
		/// <returns>SUCCESS or FAILURE</returns>
		public int		EventRemove
		(string PositionerName
		,string EventName
		,string EventParameter
		,out string errstring)
		{
			errstring = string.Empty;

			if (m_socket == null) 
			{ 
				errstring = m_resManager.GetString("Error_001"); 
				return FAILURE;
			} 
			else 
			{ 
				string commandName			= "EventRemove";
				// Sent in signature order: positioner first, then event name and event parameter,
				// e.g. EventRemove(G1.P1,Immediate,0).
				string commandParameter = PositionerName.Trim()+","+EventName.Trim()+","+EventParameter.Trim();

				string	fullCmd				= commandName + "("+commandParameter;

				fullCmd += ")";

				string	response			= string.Empty;

				int errCode					= m_socket.DeviceQuery(fullCmd, out response);

				if (errCode == SUCCESS)
				{
					if (response.Length > 0)
					{
						response				= response.Trim();
						m_logData.Trace(m_logSource, m_getResourceCmdStr + fullCmd + '\n' + m_getResourceResponseStr + response);
						int		errorCode			= SUCCESS;
						string[] stringSep	= response.Split(new char[] {','});

						if (stringSep.Length >= 2)
						{
							//The first number is always an error code
							int.TryParse(stringSep[0],out errorCode);
							if (errorCode != SUCCESS)
								errstring = errorCode.ToString();
							else
							{
							}
						}
						else
							// Error
							errstring = response; 

					} 
					else 
					{
						LogResponseError("Error_005",out errstring,fullCmd,response);
					}
				}
				else if (errCode == FAILURE) 
				{
					if (response.Length > 0)
					{
						m_logData.Error(m_logSource,response);
						errstring = response;
					}
					else
						errstring = m_resManager.GetString("Error_007");
				}							
				// As in every command method, an empty errstring is the only path to SUCCESS.
				return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
			} 
		}
		#endregion Public Methods
	}
}
