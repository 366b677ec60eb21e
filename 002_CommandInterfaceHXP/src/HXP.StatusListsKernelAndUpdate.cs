using System;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Security.Cryptography;
using System.Text;
using Pelrevan.Communication.TCPIP;

namespace CommandInterfaceHXP
{
    public partial class HXP
    {
        #region PositionerHardwareStatusListGet
        /// <summary>
        /// Returns positioner hardware status list
        /// </summary>
        /// <param name="PositionerHardwareStatusList">Positioner hardware status list</param>
        /// <param name="errstring">Error string or empty string on success</param>
        /// <returns>Returns 0 on success, -1 on failure</returns>
		public int PositionerHardwareStatusListGet(out string PositionerHardwareStatusList, out string errstring)
		{
			// Outputs start empty so that callers see a defined value on every failure path.
			errstring = string.Empty; PositionerHardwareStatusList = string.Empty; 			

			string cmd,input,response = string.Empty;

			int ret;
			string[] SplitResponse;	

			do
			{
				// The early return skips logging; the do/while(false) exists so that break can
				// jump to the common return below.
				if (m_socket == null ) 
				{ 
					errstring = m_resManager.GetString( "Error_001"); 
					return FAILURE; 
				}				
				// Build command
				cmd= "PositionerHardwareStatusListGet" ;
				// Build input string
				input = "char*" ;			
				// Add parameters between brackets
				cmd += "(" + input;
				cmd += ")";
				// Cleared before every query so that the length checks below never see text from
				// an earlier call.
				response = string.Empty;						
				
				
				// Send command to server
				ret = m_socket.DeviceQuery(cmd, out response);

				// Process command returned status
				if (ret == SUCCESS)
				{
					//Check returned string
					if (response.Length > 0)
					{
						// Remove end line
						response = response.Trim();
						
						// Log query								
						m_logData.Trace(m_logSource, m_getResourceCmdStr+ cmd+"\n"+m_getResourceResponseStr + response);

						// Check if an error occured
						// Set default value
						ret = 0;						
						// The list is taken from field 1 only. If the list itself contains commas,
						// everything after the first comma is dropped.
						SplitResponse = response.Split(',');
						// A reply with no comma (a bare status or a server message) fails this
						// test, and the whole trimmed reply becomes the error text.
						if (SplitResponse.Length >= 2)
						{				
							// Get error number
							int.TryParse(SplitResponse[0] , out ret);
							// A non-numeric status field makes TryParse give 0, so such a reply is
							// read as success. On a real error code the output is left empty and
							// errstring holds only the number, not a text.
							if (ret != 0)
							{
								errstring = ret.ToString();
								break;
							}

							// Fill output parameters
							PositionerHardwareStatusList = SplitResponse[1].Trim();					
						}
						else
							errstring = response ;		
					}
					else
						LogResponseError( "Error_005", out errstring, cmd, response) ;
				}
				else
				{
					// Only -1 is mapped to an error. Other nonzero statuses from DeviceQuery fall
					// through with errstring empty.
					if (ret == FAILURE)
					{
						// An empty reply with status -1 gets the resource text Error_007.
						// Otherwise the server's own text is logged and returned.
						if (response.Length == 0)
							errstring = m_resManager.GetString("Error_007");
						else
						{
							m_logData.Error(m_logSource, response);
							errstring = response;
						}
					}
				}
			
				
			} while (false);
			
			// Success is decided only by errstring being empty, not by ret. A DeviceQuery status
			// other than 0 or -1 leaves errstring empty, so it is reported as success with the
			// output still at its default.
			return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
		}
		#endregion
		#region PositionerDriverStatusListGet
		/// <summary>
        /// Returns positioner driver status list
        /// </summary>
        /// <param name="PositionerDriverStatusList">Positioner drivers statuses list</param>
        /// <param name="errstring">Error string or empty string on success</param>
        /// <returns>Returns 0 on success, -1 on failure</returns>
		public int PositionerDriverStatusListGet(out string PositionerDriverStatusList, out string errstring)
		{
			errstring = string.Empty; PositionerDriverStatusList = string.Empty; 			

			string cmd,input,response = string.Empty;

			int ret;
			string[] SplitResponse;	

			do
			{
				if (m_socket == null ) 
				{ 
					errstring = m_resManager.GetString( "Error_001"); 
					return FAILURE; 
				}				
				// Build command
				cmd= "PositionerDriverStatusListGet" ;
				// Build input string
				input = "char*" ;			
				// Add parameters between brackets
				cmd += "(" + input;
				cmd += ")";
				response = string.Empty;						
				
				
				// Send command to server
				ret = m_socket.DeviceQuery(cmd, out response);

				// Process command returned status
				if (ret == SUCCESS)
				{
					//Check returned string
					if (response.Length > 0)
					{
						// Remove end line
						response = response.Trim();
						
						// Log query								
						m_logData.Trace(m_logSource, m_getResourceCmdStr+ cmd+"\n"+m_getResourceResponseStr + response);

						// Check if an error occured
						// Set default value
						ret = 0;						
						// Same reply layout as the hardware list: the status in field 0 and the
						// list in field 1, with later fields ignored.
						SplitResponse = response.Split(',');
						if (SplitResponse.Length >= 2)
						{				
							// Get error number
							int.TryParse(SplitResponse[0] , out ret);
							if (ret != 0)
							{
								// A nonzero status leaves PositionerDriverStatusList empty and
								// returns the bare code as the error text.
								errstring = ret.ToString();
								break;
							}

							// Fill output parameters
							PositionerDriverStatusList = SplitResponse[1].Trim();					
						}
						else
							errstring = response ;		
					}
					else
						LogResponseError( "Error_005", out errstring, cmd, response) ;
				}
				else
				{
					if (ret == FAILURE)
					{
						if (response.Length == 0)
							errstring = m_resManager.GetString("Error_007");
						else
						{
							m_logData.Error(m_logSource, response);
							errstring = response;
						}
					}
				}
			
				
			} while (false);
			
			return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
		}
		#endregion
		#region ReferencingActionListGet
		/// <summary>
        /// Returns referencing action list
        /// </summary>
        /// <param name="list">list</param>
        /// <param name="errstring">Error string or empty string on success</param>
        /// <returns>Returns 0 on success, -1 on failure</returns>
		public int ReferencingActionListGet(out string list, out string errstring)
		{
			errstring = string.Empty; list = string.Empty; 			

			string cmd,input,response = string.Empty;

			int ret;
			string[] SplitResponse;	

			do
			{
				if (m_socket == null ) 
				{ 
					errstring = m_resManager.GetString( "Error_001"); 
					return FAILURE; 
				}				
				// Build command
				cmd= "ReferencingActionListGet" ;
				// Build input string
				input = "char*" ;			
				// Add parameters between brackets
				cmd += "(" + input;
				cmd += ")";
				response = string.Empty;						
				
				
				// Send command to server
				ret = m_socket.DeviceQuery(cmd, out response);

				// Process command returned status
				if (ret == SUCCESS)
				{
					//Check returned string
					if (response.Length > 0)
					{
						// Remove end line
						response = response.Trim();
						
						// Log query								
						m_logData.Trace(m_logSource, m_getResourceCmdStr+ cmd+"\n"+m_getResourceResponseStr + response);

						// Check if an error occured
						// Set default value
						ret = 0;						
						// Field 0 is the status and field 1 the action list. Commas inside the
						// list truncate it.
						SplitResponse = response.Split(',');
						if (SplitResponse.Length >= 2)
						{				
							// Get error number
							int.TryParse(SplitResponse[0] , out ret);
							if (ret != 0)
							{
								// A nonzero status leaves list empty and returns the bare code as
								// the error text.
								errstring = ret.ToString();
								break;
							}

							// Fill output parameters
							list = SplitResponse[1].Trim();					
						}
						else
							errstring = response ;		
					}
					else
						LogResponseError( "Error_005", out errstring, cmd, response) ;
				}
				else
				{
					if (ret == FAILURE)
					{
						if (response.Length == 0)
							errstring = m_resManager.GetString("Error_007");
						else
						{
							m_logData.Error(m_logSource, response);
							errstring = response;
						}
					}
				}
			
				
			} while (false);
			
			return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
		}
		#endregion
		#region ReferencingSensorListGet
		/// <summary>
        /// Returns referencing sensor list
        /// </summary>
        /// <param name="list">list</param>
        /// <param name="errstring">Error string or empty string on success</param>
        /// <returns>Returns 0 on success, -1 on failure</returns>
		public int ReferencingSensorListGet(out string list, out string errstring)
		{
			errstring = string.Empty; list = string.Empty; 			

			string cmd,input,response = string.Empty;

			int ret;
			string[] SplitResponse;	

			do
			{
				if (m_socket == null ) 
				{ 
					errstring = m_resManager.GetString( "Error_001"); 
					return FAILURE; 
				}				
				// Build command
				cmd= "ReferencingSensorListGet" ;
				// Build input string
				input = "char*" ;			
				// Add parameters between brackets
				cmd += "(" + input;
				cmd += ")";
				response = string.Empty;						
				
				
				// Send command to server
				ret = m_socket.DeviceQuery(cmd, out response);

				// Process command returned status
				if (ret == SUCCESS)
				{
					//Check returned string
					if (response.Length > 0)
					{
						// Remove end line
						response = response.Trim();
						
						// Log query								
						m_logData.Trace(m_logSource, m_getResourceCmdStr+ cmd+"\n"+m_getResourceResponseStr + response);

						// Check if an error occured
						// Set default value
						ret = 0;						
						// Field 0 is the status and field 1 the sensor list. Commas inside the
						// list truncate it.
						SplitResponse = response.Split(',');
						if (SplitResponse.Length >= 2)
						{				
							// Get error number
							int.TryParse(SplitResponse[0] , out ret);
							if (ret != 0)
							{
								// A nonzero status leaves list empty and returns the bare code as
								// the error text.
								errstring = ret.ToString();
								break;
							}

							// Fill output parameters
							list = SplitResponse[1].Trim();					
						}
						else
							errstring = response ;		
					}
					else
						LogResponseError( "Error_005", out errstring, cmd, response) ;
				}
				else
				{
					if (ret == FAILURE)
					{
						if (response.Length == 0)
							errstring = m_resManager.GetString("Error_007");
						else
						{
							m_logData.Error(m_logSource, response);
							errstring = response;
						}
					}
				}
			
				
			} while (false);
			
			return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
		}
		#endregion
		#region GatheringUserDatasGet
		/// <summary>
        /// Read all user data
        /// </summary>
        /// <param name="UserData1">User data 1</param>
        /// <param name="UserData2">User data 2</param>
        /// <param name="UserData3">User data 3</param>
        /// <param name="UserData4">User data 4</param>
        /// <param name="UserData5">User data 5</param>
        /// <param name="UserData6">User data 6</param>
        /// <param name="UserData7">User data 7</param>
        /// <param name="UserData8">User data 8</param>
        /// <param name="errstring">Error string or empty string on success</param>
        /// <returns>Returns 0 on success, -1 on failure</returns>
		public int GatheringUserDatasGet(out double UserData1, out double UserData2, out double UserData3, out double UserData4, out double UserData5, out double UserData6, out double UserData7, out double UserData8, out string errstring)
		{
			// double.MinValue marks "not read". It stays in every output when the reply carries an
			// error code or too few fields.
			errstring = string.Empty; UserData1 = double.MinValue; UserData2 = double.MinValue; UserData3 = double.MinValue; UserData4 = double.MinValue; UserData5 = double.MinValue; UserData6 = double.MinValue; UserData7 = double.MinValue; UserData8 = double.MinValue; 			

			string cmd,input,response = string.Empty;

			int ret;
			string[] SplitResponse;	

			do
			{
				if (m_socket == null ) 
				{ 
					errstring = m_resManager.GetString( "Error_001"); 
					return FAILURE; 
				}				
				// Build command
				cmd= "GatheringUserDatasGet" ;
				// Build input string
				input = "double*,double*,double*,double*,double*,double*,double*,double*" ;			
				// Add parameters between brackets
				cmd += "(" + input;
				cmd += ")";
				response = string.Empty;						
				
				
				// Send command to server
				ret = m_socket.DeviceQuery(cmd, out response);

				// Process command returned status
				if (ret == SUCCESS)
				{
					//Check returned string
					if (response.Length > 0)
					{
						// Remove end line
						response = response.Trim();
						
						// Log query								
						m_logData.Trace(m_logSource, m_getResourceCmdStr+ cmd+"\n"+m_getResourceResponseStr + response);

						// Check if an error occured
						// Set default value
						ret = 0;						
						SplitResponse = response.Split(',');
						// The reply must hold the status plus eight values, so at least 9 fields.
						// Extra trailing fields are ignored.
						if (SplitResponse.Length >= 9)
						{				
							// Get error number
							int.TryParse(SplitResponse[0] , out ret);
							if (ret != 0)
							{
								// On an error code all eight outputs keep double.MinValue.
								errstring = ret.ToString();
								break;
							}

							// Fill output parameters
							UserData1 = double.Parse(SplitResponse[1].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
							UserData2 = double.Parse(SplitResponse[2].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
							UserData3 = double.Parse(SplitResponse[3].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
							UserData4 = double.Parse(SplitResponse[4].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
							UserData5 = double.Parse(SplitResponse[5].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
							UserData6 = double.Parse(SplitResponse[6].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
							UserData7 = double.Parse(SplitResponse[7].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
							UserData8 = double.Parse(SplitResponse[8].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);					
						}
						else
							errstring = response ;		
					}
					else
						LogResponseError( "Error_005", out errstring, cmd, response) ;
				}
				else
				{
					if (ret == FAILURE)
					{
						if (response.Length == 0)
							errstring = m_resManager.GetString("Error_007");
						else
						{
							m_logData.Error(m_logSource, response);
							errstring = response;
						}
					}
				}
			
				
			} while (false);
			
			return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
		}
		#endregion
		#region ControllerMotionKernelPeriodMinMaxGet
		/// <summary>
        /// Gets maximum and minimum computation times for RT kernel 
        /// </summary>
        /// <param name="MinimumCorrectorPeriod">Minimum corrector calculation time stamp (ms)</param>
        /// <param name="MaximumCorrectorPeriod">Maximum corrector calculation time stamp (ms)</param>
        /// <param name="MinimumProfilerPeriod">Minimum profiler calculation time stamp (ms)</param>
        /// <param name="MaximumProfilerPeriod">Maximum profiler calculation time stamp (ms)</param>
        /// <param name="MinimumServitudesPeriod">Minimum servitudes calculation time stamp (ms)</param>
        /// <param name="MaximumServitudesPeriod">Maximum servitudes calculation time stamp (ms)</param>
        /// <param name="errstring">Error string or empty string on success</param>
        /// <returns>Returns 0 on success, -1 on failure</returns>
		public int ControllerMotionKernelPeriodMinMaxGet(out double MinimumCorrectorPeriod, out double MaximumCorrectorPeriod, out double MinimumProfilerPeriod, out double MaximumProfilerPeriod, out double MinimumServitudesPeriod, out double MaximumServitudesPeriod, out string errstring)
		{
			// All six periods default to double.MinValue until a full reply is parsed.
			errstring = string.Empty; MinimumCorrectorPeriod = double.MinValue; MaximumCorrectorPeriod = double.MinValue; MinimumProfilerPeriod = double.MinValue; MaximumProfilerPeriod = double.MinValue; MinimumServitudesPeriod = double.MinValue; MaximumServitudesPeriod = double.MinValue; 			

			string cmd,input,response = string.Empty;

			int ret;
			string[] SplitResponse;	

			do
			{
				if (m_socket == null ) 
				{ 
					errstring = m_resManager.GetString( "Error_001"); 
					return FAILURE; 
				}				
				// Build command
				cmd= "ControllerMotionKernelPeriodMinMaxGet" ;
				// Build input string
				input = "double*,double*,double*,double*,double*,double*" ;			
				// Add parameters between brackets
				cmd += "(" + input;
				cmd += ")";
				response = string.Empty;						
				
				
				// Send command to server
				ret = m_socket.DeviceQuery(cmd, out response);

				// Process command returned status
				if (ret == SUCCESS)
				{
					//Check returned string
					if (response.Length > 0)
					{
						// Remove end line
						response = response.Trim();
						
						// Log query								
						m_logData.Trace(m_logSource, m_getResourceCmdStr+ cmd+"\n"+m_getResourceResponseStr + response);

						// Check if an error occured
						// Set default value
						ret = 0;						
						SplitResponse = response.Split(',');
						// The reply must hold the status plus six periods, ordered as corrector,
						// profiler and servitudes, each given as a min/max pair.
						if (SplitResponse.Length >= 7)
						{				
							// Get error number
							int.TryParse(SplitResponse[0] , out ret);
							if (ret != 0)
							{
								// On an error code all six periods keep double.MinValue.
								errstring = ret.ToString();
								break;
							}

							// Fill output parameters
							MinimumCorrectorPeriod = double.Parse(SplitResponse[1].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
							MaximumCorrectorPeriod = double.Parse(SplitResponse[2].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
							MinimumProfilerPeriod = double.Parse(SplitResponse[3].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
							MaximumProfilerPeriod = double.Parse(SplitResponse[4].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
							MinimumServitudesPeriod = double.Parse(SplitResponse[5].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
							MaximumServitudesPeriod = double.Parse(SplitResponse[6].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);					
						}
						else
							errstring = response ;		
					}
					else
						LogResponseError( "Error_005", out errstring, cmd, response) ;
				}
				else
				{
					if (ret == FAILURE)
					{
						if (response.Length == 0)
							errstring = m_resManager.GetString("Error_007");
						else
						{
							m_logData.Error(m_logSource, response);
							errstring = response;
						}
					}
				}
			
				
			} while (false);
			
			return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
		}
		#endregion
		#region ControllerMotionKernelPeriodMinMaxReset
		/// <summary>
        /// Resets maximum and minimum computation times for RT kernel 
        /// </summary>
        /// <param name="errstring">Error string or empty string on success</param>
        /// <returns>Returns 0 on success, -1 on failure</returns>
		public int ControllerMotionKernelPeriodMinMaxReset(out string errstring)
		{
			errstring = string.Empty; 			

			string cmd,input,response = string.Empty;

			int ret;
			string[] SplitResponse;	

			do
			{
				if (m_socket == null ) 
				{ 
					errstring = m_resManager.GetString( "Error_001"); 
					return FAILURE; 
				}				
				// Build command
				cmd= "ControllerMotionKernelPeriodMinMaxReset" ;
				// Build input string
				input = string.Empty ;			
				// Add parameters between brackets
				cmd += "(" + input;
				cmd += ")";
				response = string.Empty;						
				
				
				// Send command to server
				ret = m_socket.DeviceQuery(cmd, out response);

				// Process command returned status
				if (ret == SUCCESS)
				{
					//Check returned string
					if (response.Length > 0)
					{
						// Remove end line
						response = response.Trim();
						
						// Log query								
						m_logData.Trace(m_logSource, m_getResourceCmdStr+ cmd+"\n"+m_getResourceResponseStr + response);

						// Check if an error occured
						// Set default value
						ret = 0;						
						SplitResponse = response.Split(',');
						// A reset reply carries only the status, yet at least two fields are still
						// required. A lone "0" with no comma would be treated as an error and
						// returned as the text "0".
						if (SplitResponse.Length >= 2)
						{				
							// Get error number
							int.TryParse(SplitResponse[0] , out ret);
							if (ret != 0)
							{
								errstring = ret.ToString();
								break;
							}
						}
						else
							errstring = response ;		
					}
					else
						LogResponseError( "Error_005", out errstring, cmd, response) ;
				}
				else
				{
					if (ret == FAILURE)
					{
						if (response.Length == 0)
							errstring = m_resManager.GetString("Error_007");
						else
						{
							m_logData.Error(m_logSource, response);
							errstring = response;
						}
					}
				}
			
				
			} while (false);
			
			return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
		}
		#endregion
		#region TestTCP
		/// <summary>
        /// Test TCP/IP connection on controller
        /// </summary>
        /// <param name="InputString">Some characters</param>
        /// <param name="ReturnString">Same text as InputString returned</param>
        /// <param name="errstring">Error string or empty string on success</param>
        /// <returns>Returns 0 on success, -1 on failure</returns>
		public int TestTCP(string InputString, out string ReturnString, out string errstring)
		{
			errstring = string.Empty; ReturnString = string.Empty; 			

			string cmd,input,response = string.Empty;

			int ret;
			string[] SplitResponse;	

			do
			{
				if (m_socket == null ) 
				{ 
					errstring = m_resManager.GetString( "Error_001"); 
					return FAILURE; 
				}				
				// Build command
				cmd= "TestTCP" ;
				// Build input string
				input = InputString.Trim() + "," + "char*" ;			
				// Add parameters between brackets
				cmd += "(" + input;
				cmd += ")";
				response = string.Empty;						
				
				
				// Send command to server
				ret = m_socket.DeviceQuery(cmd, out response);

				// Process command returned status
				if (ret == SUCCESS)
				{
					//Check returned string
					if (response.Length > 0)
					{
						// Remove end line
						response = response.Trim();
						
						// Log query								
						m_logData.Trace(m_logSource, m_getResourceCmdStr+ cmd+"\n"+m_getResourceResponseStr + response);

						// Check if an error occured
						// Set default value
						ret = 0;						
						SplitResponse = response.Split(',');
						if (SplitResponse.Length >= 2)
						{				
							// Get error number
							int.TryParse(SplitResponse[0] , out ret);
							if (ret != 0)
							{
								errstring = ret.ToString();
								break;
							}

							// Fill output parameters
							ReturnString = SplitResponse[1].Trim();					
						}
						else
							errstring = response ;		
					}
					else
						LogResponseError( "Error_005", out errstring, cmd, response) ;
				}
				else
				{
					if (ret == FAILURE)
					{
						if (response.Length == 0)
							errstring = m_resManager.GetString("Error_007");
						else
						{
							m_logData.Error(m_logSource, response);
							errstring = response;
						}
					}
				}
			
				
			} while (false);
			
			return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
		}
		#endregion
		#region PrepareForUpdate
		/// <summary>
        /// Prepare controller for update
        /// </summary>
        /// <param name="errstring">Error string or empty string on success</param>
        /// <returns>Returns 0 on success, -1 on failure</returns>
		public int PrepareForUpdate(out string errstring)
		{
			errstring = string.Empty; 			

			string cmd,input,response = string.Empty;

			int ret;
			string[] SplitResponse;	

			do
			{
				if (m_socket == null ) 
				{ 
					errstring = m_resManager.GetString( "Error_001"); 
					return FAILURE; 
				}				
				// Build command
				cmd= "PrepareForUpdate" ;
				// Build input string
				input = string.Empty ;			
				// Add parameters between brackets
				cmd += "(" + input;
				cmd += ")";
				response = string.Empty;						
				
				
				// Send command to server
				ret = m_socket.DeviceQuery(cmd, out response);

				// Process command returned status
				if (ret == SUCCESS)
				{
					//Check returned string
					if (response.Length > 0)
					{
						// Remove end line
						response = response.Trim();
						
						// Log query								
						m_logData.Trace(m_logSource, m_getResourceCmdStr+ cmd+"\n"+m_getResourceResponseStr + response);

						// Check if an error occured
						// Set default value
						ret = 0;						
						SplitResponse = response.Split(',');
						// As with the reset, a reply holding only a status fails this length check
						// and is reported as an error.
						if (SplitResponse.Length >= 2)
						{				
							// Get error number
							int.TryParse(SplitResponse[0] , out ret);
							if (ret != 0)
							{
								errstring = ret.ToString();
								break;
							}
						}
						else
							errstring = response ;		
					}
					else
						LogResponseError( "Error_005", out errstring, cmd, response) ;
				}
				else
				{
					if (ret == FAILURE)
					{
						if (response.Length == 0)
							errstring = m_resManager.GetString("Error_007");
						else
						{
							m_logData.Error(m_logSource, response);
							errstring = response;
						}
					}
				}
			
				
			} while (false);
			
			return string.IsNullOrEmpty(errstring) ? SUCCESS : FAILURE;
		}
		#endregion
		#region MISCELLANEOUS FUNCTIONS

        /// <summary>
        /// Log error
        /// </summary>
        /// <param name="resourceErrorString">Error string resource</param>
        /// <param name="errorDesc">Output error description</param>
        /// <param name="command">Command sent</param>
        /// <param name="response">Response received</param>
		private void LogResponseError(string resourceErrorString, out string errorDesc, string command, string response) 
        {
            // Get error description
            errorDesc = m_resManager.GetString(resourceErrorString);

            // Log error
            if (resourceErrorString != "Error_002")
                m_logData.Error(m_logSource, errorDesc + "\n" + m_getResourceCmdStr + command + "\n" + m_getResourceResponseStr + response);
        }

        
		#endregion
		#region ConvertString

        /// <summary>
        /// Splits each character into 8 bit values, least significant first. Only the low 8 bits of
        /// each UTF-16 code unit are kept, so characters above 255 lose their high bits.
        /// </summary>
        private int[,] ConvertStringToBitArray(string s)
        {
            // An empty string yields a 0 x 8 array, and the loop body never runs.
            int[,] Bits = new int[s.Length, 8]; // each character has 8 bits
         
            // loop through each character in a string
            for (int i = 0; i < s.Length; i++)
            {
                int x = s[i];
                
                for (int a = 0 ; a <8 ; a ++)
                {
                    // Example: for 'A' (65), row i becomes 1,0,0,0,0,0,1,0, which is bit 0 first
                    // and bit 7 last.
                    Bits[i,a] = x % 2;
                    x = x / 2;
                }
            }
            return Bits;
        }
		#endregion
    }
}
