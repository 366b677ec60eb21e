using Diagnostics.Logging.Applet;
using Pelrevan.Communication.TCPIP;
using System;
using System.Globalization;
using System.Resources;

namespace CommandInterfaceHXP
{
	/// <summary>
	/// Hexapod Controller driver
	/// </summary>
	public partial class HXP
	{
		/// <summary>
		/// Hexapod Controller driver
		/// </summary>
		public int PositionerHardInterpolatorFactorSet(String PositionerName, int InterpolationFactor, out string errstring)
		{
			//Init
			errstring = String.Empty;


			//Check Param
			if( m_socket == null  )
			{
				// Without an open socket nothing is sent, and the method fails at once with the
				// resource message.
				errstring = m_resManager.GetString("Error_001");
				return FAILURE;
			}
		
			//Write command : function name
			string funcName = "PositionerHardInterpolatorFactorSet";
			//Write command : parameters
			string param = PositionerName.Trim() + ","
			+ InterpolationFactor.ToString (CultureInfo.InvariantCulture.NumberFormat);

			//Write function with parameters
			string cmdStr = funcName + "(" + param;
			//Write end function
			cmdStr += ")";


			//Send and receive command
			String response = String.Empty;
			// A zero code means a reply was received. A code of -1 means the exchange itself
			// failed, and the reply text, if there is any, carries the reason.
			int errCode = m_socket.DeviceQuery (cmdStr, out response);
			if (errCode == SUCCESS) {
				/// The socket sent the message and received the response
				if (response.Length > 0) {
					// Trimming happens only after the empty check, so a reply made only of
					// whitespace passes that check and is then split as an empty string.
					response = response.Trim ();

					//Trace
					m_logData.Trace (m_logSource, m_getResourceCmdStr + cmdStr + "\n" + m_getResourceResponseStr + response);

					// Stays zero if the first field cannot be read as an integer.
					int errFromController = 0;

					//Process response
					String[] strArray = response.Split (',');
					// A reply with one field is never a success: at least the status code plus one
					// more item is required, so a lone token is passed back unchanged as the error
					// text.
					if (strArray.Length >= 2) {
						// The response contains several items
						int.TryParse (strArray [0], out errFromController);
						// Any non-zero status from the controller becomes the error text as its
						// plain number, and no value fields are read.
						if (errFromController != 0) {
							errstring = errFromController.ToString ();
						} else {
						}
					} else {
						//There is an error
						errstring = response;
					} 
				} else {
					//Response is not good
					LogResponseError ("Error_005", out errstring, cmdStr, response);
				}
			} else if (errCode == FAILURE) {
				/// Error: Message structure error / connection lost / ...
				if (response.Length <= 0) {
					// Used when the exchange failed and no reason text came back.
					errstring = m_resManager.GetString ("Error_007");
				} else {
					//Trace
					m_logData.Error (m_logSource, response);
					// The reason text is logged as an error and also returned to the caller.
					errstring = response;
				}
			}

			////Send and receive command
			// Output : errstring
			// Success is decided only by whether any path set the error text, so every failure
			// branch above must set it to something non-empty.
			return string.IsNullOrEmpty (errstring) ? SUCCESS : FAILURE;
		}
		/// <summary>
		/// Hexapod Controller driver
		/// </summary>
		public int PositionerMaximumVelocityAndAccelerationGet(String PositionerName, out double MaximumVelocity, out double MaximumAcceleration, out string errstring)
		{
			//Init
			errstring = String.Empty;
			// Each output starts at double.MinValue, so a caller can tell a value the controller
			// never returned from a real reading. It stays at that value on any error path.
			MaximumVelocity = double.MinValue;
			MaximumAcceleration = double.MinValue;


			//Check Param
			if( m_socket == null  )
			{
				// Without an open socket the outputs keep their sentinel values and the method
				// fails at once.
				errstring = m_resManager.GetString("Error_001");
				return FAILURE;
			}
		
			//Write command : function name
			string funcName = "PositionerMaximumVelocityAndAccelerationGet";
			//Write command : parameters
			string param = PositionerName.Trim() + ","
			+ "double*" + ","
			+ "double*" ;

			//Write function with parameters
			string cmdStr = funcName + "(" + param;
			//Write end function
			cmdStr += ")";


			//Send and receive command
			String response = String.Empty;
			int errCode = m_socket.DeviceQuery (cmdStr, out response);
			if (errCode == SUCCESS) {
				/// The socket sent the message and received the response
				if (response.Length > 0) {
					response = response.Trim ();

					//Trace
					m_logData.Trace (m_logSource, m_getResourceCmdStr + cmdStr + "\n" + m_getResourceResponseStr + response);

					int errFromController = 0;

					//Process response
					String[] strArray = response.Split (',');
					// The reply must hold the status code followed by two values, so at least
					// three comma-separated fields; with fewer, the whole reply is returned as the
					// error text.
					if (strArray.Length >= 3) {
						// The response contains several items
						int.TryParse (strArray [0], out errFromController);
						if (errFromController != 0) {
							errstring = errFromController.ToString ();
						} else {
							// Return items into Output Parameters
							MaximumVelocity = double.Parse (strArray [1].Trim (), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
							MaximumAcceleration = double.Parse (strArray [2].Trim (), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
						}
					} else {
						//There is an error
						errstring = response;
					} 
				} else {
					//Response is not good
					LogResponseError ("Error_005", out errstring, cmdStr, response);
				}
			} else if (errCode == FAILURE) {
				/// Error: Message structure error / connection lost / ...
				if (response.Length <= 0) {
					errstring = m_resManager.GetString ("Error_007");
				} else {
					//Trace
					m_logData.Error (m_logSource, response);
					errstring = response;
				}
			}

			////Send and receive command
			// Output : errstring
			// Returns 0 only when the error text stayed empty. The outputs are meaningful only in
			// that case.
			return string.IsNullOrEmpty (errstring) ? SUCCESS : FAILURE;
		}
		/// <summary>
		/// Hexapod Controller driver
		/// </summary>
		public int PositionerMotionDoneGet(String PositionerName, out double PositionWindow, out double VelocityWindow, out double CheckingTime, out double MeanPeriod, out double TimeOut, out string errstring)
		{
			//Init
			errstring = String.Empty;
			// These outputs keep double.MinValue unless the reply has a zero status and all five
			// values, so every early return leaves them at this sentinel.
			PositionWindow = double.MinValue;
			VelocityWindow = double.MinValue;
			CheckingTime = double.MinValue;
			MeanPeriod = double.MinValue;
			TimeOut = double.MinValue;


			//Check Param
			if( m_socket == null  )
			{
				errstring = m_resManager.GetString("Error_001");
				return FAILURE;
			}
		
			//Write command : function name
			string funcName = "PositionerMotionDoneGet";
			//Write command : parameters
			string param = PositionerName.Trim() + ","
			+ "double*" + ","
			+ "double*" + ","
			+ "double*" + ","
			+ "double*" + ","
			+ "double*" ;

			//Write function with parameters
			string cmdStr = funcName + "(" + param;
			//Write end function
			cmdStr += ")";


			//Send and receive command
			String response = String.Empty;
			int errCode = m_socket.DeviceQuery (cmdStr, out response);
			if (errCode == SUCCESS) {
				/// The socket sent the message and received the response
				if (response.Length > 0) {
					response = response.Trim ();

					//Trace
					m_logData.Trace (m_logSource, m_getResourceCmdStr + cmdStr + "\n" + m_getResourceResponseStr + response);

					int errFromController = 0;

					//Process response
					String[] strArray = response.Split (',');
					// Six fields are needed: the status code followed by the five values asked for
					// by the five placeholders, in the same order.
					if (strArray.Length >= 6) {
						// The response contains several items
						int.TryParse (strArray [0], out errFromController);
						if (errFromController != 0) {
							errstring = errFromController.ToString ();
						} else {
							// Return items into Output Parameters
							PositionWindow = double.Parse (strArray [1].Trim (), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
							VelocityWindow = double.Parse (strArray [2].Trim (), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
							CheckingTime = double.Parse (strArray [3].Trim (), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
							MeanPeriod = double.Parse (strArray [4].Trim (), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
							TimeOut = double.Parse (strArray [5].Trim (), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
						}
					} else {
						//There is an error
						errstring = response;
					} 
				} else {
					//Response is not good
					LogResponseError ("Error_005", out errstring, cmdStr, response);
				}
			} else if (errCode == FAILURE) {
				/// Error: Message structure error / connection lost / ...
				if (response.Length <= 0) {
					errstring = m_resManager.GetString ("Error_007");
				} else {
					//Trace
					m_logData.Error (m_logSource, response);
					errstring = response;
				}
			}

			////Send and receive command
			// Output : errstring
			// Returns 0 only when the error text stayed empty. The five outputs are meaningful
			// only in that case.
			return string.IsNullOrEmpty (errstring) ? SUCCESS : FAILURE;
		}
		/// <summary>
		/// Hexapod Controller driver
		/// </summary>
		public int PositionerMotionDoneSet(String PositionerName, double PositionWindow, double VelocityWindow, double CheckingTime, double MeanPeriod, double TimeOut, out string errstring)
		{
			//Init
			errstring = String.Empty;


			//Check Param
			if( m_socket == null  )
			{
				errstring = m_resManager.GetString("Error_001");
				return FAILURE;
			}
		
			//Write command : function name
			string funcName = "PositionerMotionDoneSet";
			//Write command : parameters
			string param = PositionerName.Trim() + ","
			+ PositionWindow.ToString (m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
			+ VelocityWindow.ToString (m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
			+ CheckingTime.ToString (m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
			+ MeanPeriod.ToString (m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
			+ TimeOut.ToString (m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) ;

			//Write function with parameters
			string cmdStr = funcName + "(" + param;
			//Write end function
			cmdStr += ")";


			//Send and receive command
			String response = String.Empty;
			int errCode = m_socket.DeviceQuery (cmdStr, out response);
			if (errCode == SUCCESS) {
				/// The socket sent the message and received the response
				if (response.Length > 0) {
					response = response.Trim ();

					//Trace
					m_logData.Trace (m_logSource, m_getResourceCmdStr + cmdStr + "\n" + m_getResourceResponseStr + response);

					int errFromController = 0;

					//Process response
					String[] strArray = response.Split (',');
					// A set command still needs at least two fields back; the second field is not
					// read.
					if (strArray.Length >= 2) {
						// The response contains several items
						int.TryParse (strArray [0], out errFromController);
						if (errFromController != 0) {
							errstring = errFromController.ToString ();
						} else {
						}
					} else {
						//There is an error
						errstring = response;
					} 
				} else {
					//Response is not good
					LogResponseError ("Error_005", out errstring, cmdStr, response);
				}
			} else if (errCode == FAILURE) {
				/// Error: Message structure error / connection lost / ...
				if (response.Length <= 0) {
					errstring = m_resManager.GetString ("Error_007");
				} else {
					//Trace
					m_logData.Error (m_logSource, response);
					errstring = response;
				}
			}

			////Send and receive command
			// Output : errstring
			return string.IsNullOrEmpty (errstring) ? SUCCESS : FAILURE;
		}
		/// <summary>
		/// Hexapod Controller driver
		/// </summary>
		public int PositionerSGammaExactVelocityAjustedDisplacementGet(String PositionerName, double DesiredDisplacement, out double AdjustedDisplacement, out string errstring)
		{
			//Init
			errstring = String.Empty;
			// Keeps double.MinValue unless a zero-status reply with a value arrives.
			AdjustedDisplacement = double.MinValue;


			//Check Param
			if( m_socket == null  )
			{
				errstring = m_resManager.GetString("Error_001");
				return FAILURE;
			}
		
			//Write command : function name
			string funcName = "PositionerSGammaExactVelocityAjustedDisplacementGet";
			//Write command : parameters
			string param = PositionerName.Trim() + ","
			+ DesiredDisplacement.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
			+ "double*" ;

			//Write function with parameters
			string cmdStr = funcName + "(" + param;
			//Write end function
			cmdStr += ")";


			//Send and receive command
			String response = String.Empty;
			int errCode = m_socket.DeviceQuery (cmdStr, out response);
			if (errCode == SUCCESS) {
				/// The socket sent the message and received the response
				if (response.Length > 0) {
					response = response.Trim ();

					//Trace
					m_logData.Trace (m_logSource, m_getResourceCmdStr + cmdStr + "\n" + m_getResourceResponseStr + response);

					int errFromController = 0;

					//Process response
					String[] strArray = response.Split (',');
					// Two fields are needed: the status code followed by the adjusted
					// displacement.
					if (strArray.Length >= 2) {
						// The response contains several items
						int.TryParse (strArray [0], out errFromController);
						if (errFromController != 0) {
							errstring = errFromController.ToString ();
						} else {
							// Return items into Output Parameters
							AdjustedDisplacement = double.Parse (strArray [1].Trim (), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
						}
					} else {
						//There is an error
						errstring = response;
					} 
				} else {
					//Response is not good
					LogResponseError ("Error_005", out errstring, cmdStr, response);
				}
			} else if (errCode == FAILURE) {
				/// Error: Message structure error / connection lost / ...
				if (response.Length <= 0) {
					errstring = m_resManager.GetString ("Error_007");
				} else {
					//Trace
					m_logData.Error (m_logSource, response);
					errstring = response;
				}
			}

			////Send and receive command
			// Output : errstring
			return string.IsNullOrEmpty (errstring) ? SUCCESS : FAILURE;
		}
		/// <summary>
		/// Hexapod Controller driver
		/// </summary>
		public int PositionerSGammaParametersGet(String PositionerName, out double Velocity, out double Acceleration, out double MinimumTjerkTime, out double MaximumTjerkTime, out string errstring)
		{
			//Init
			errstring = String.Empty;
			// All four outputs stay at double.MinValue on every error path, including a missing
			// connection.
			Velocity = double.MinValue;
			Acceleration = double.MinValue;
			MinimumTjerkTime = double.MinValue;
			MaximumTjerkTime = double.MinValue;


			//Check Param
			if( m_socket == null  )
			{
				errstring = m_resManager.GetString("Error_001");
				return FAILURE;
			}
		
			//Write command : function name
			string funcName = "PositionerSGammaParametersGet";
			//Write command : parameters
			string param = PositionerName.Trim() + ","
			+ "double*" + ","
			+ "double*" + ","
			+ "double*" + ","
			+ "double*" ;

			//Write function with parameters
			string cmdStr = funcName + "(" + param;
			//Write end function
			cmdStr += ")";


			//Send and receive command
			String response = String.Empty;
			int errCode = m_socket.DeviceQuery (cmdStr, out response);
			if (errCode == SUCCESS) {
				/// The socket sent the message and received the response
				if (response.Length > 0) {
					response = response.Trim ();

					//Trace
					m_logData.Trace (m_logSource, m_getResourceCmdStr + cmdStr + "\n" + m_getResourceResponseStr + response);

					int errFromController = 0;

					//Process response
					String[] strArray = response.Split (',');
					// Five fields are needed: the status code followed by velocity, acceleration
					// and the two jerk times, in the order the placeholders were sent.
					if (strArray.Length >= 5) {
						// The response contains several items
						int.TryParse (strArray [0], out errFromController);
						if (errFromController != 0) {
							errstring = errFromController.ToString ();
						} else {
							// Return items into Output Parameters
							Velocity = double.Parse (strArray [1].Trim (), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
							Acceleration = double.Parse (strArray [2].Trim (), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
							MinimumTjerkTime = double.Parse (strArray [3].Trim (), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
							MaximumTjerkTime = double.Parse (strArray [4].Trim (), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
						}
					} else {
						//There is an error
						errstring = response;
					} 
				} else {
					//Response is not good
					LogResponseError ("Error_005", out errstring, cmdStr, response);
				}
			} else if (errCode == FAILURE) {
				/// Error: Message structure error / connection lost / ...
				if (response.Length <= 0) {
					errstring = m_resManager.GetString ("Error_007");
				} else {
					//Trace
					m_logData.Error (m_logSource, response);
					errstring = response;
				}
			}

			////Send and receive command
			// Output : errstring
			return string.IsNullOrEmpty (errstring) ? SUCCESS : FAILURE;
		}
		/// <summary>
		/// Hexapod Controller driver
		/// </summary>
		public int PositionerSGammaParametersSet(String PositionerName, double Velocity, double Acceleration, double MinimumTjerkTime, double MaximumTjerkTime, out string errstring)
		{
			//Init
			errstring = String.Empty;


			//Check Param
			if( m_socket == null  )
			{
				errstring = m_resManager.GetString("Error_001");
				return FAILURE;
			}
		
			//Write command : function name
			string funcName = "PositionerSGammaParametersSet";
			//Write command : parameters
			string param = PositionerName.Trim() + ","
			+ Velocity.ToString (m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
			+ Acceleration.ToString (m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
			+ MinimumTjerkTime.ToString (m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
			+ MaximumTjerkTime.ToString (m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) ;

			//Write function with parameters
			string cmdStr = funcName + "(" + param;
			//Write end function
			cmdStr += ")";


			//Send and receive command
			String response = String.Empty;
			int errCode = m_socket.DeviceQuery (cmdStr, out response);
			if (errCode == SUCCESS) {
				/// The socket sent the message and received the response
				if (response.Length > 0) {
					response = response.Trim ();

					//Trace
					m_logData.Trace (m_logSource, m_getResourceCmdStr + cmdStr + "\n" + m_getResourceResponseStr + response);

					int errFromController = 0;

					//Process response
					String[] strArray = response.Split (',');
					// A set command still needs at least two fields back; only the status code is
					// examined.
					if (strArray.Length >= 2) {
						// The response contains several items
						int.TryParse (strArray [0], out errFromController);
						if (errFromController != 0) {
							errstring = errFromController.ToString ();
						} else {
						}
					} else {
						//There is an error
						errstring = response;
					} 
				} else {
					//Response is not good
					LogResponseError ("Error_005", out errstring, cmdStr, response);
				}
			} else if (errCode == FAILURE) {
				/// Error: Message structure error / connection lost / ...
				if (response.Length <= 0) {
					errstring = m_resManager.GetString ("Error_007");
				} else {
					//Trace
					m_logData.Error (m_logSource, response);
					errstring = response;
				}
			}

			////Send and receive command
			// Output : errstring
			return string.IsNullOrEmpty (errstring) ? SUCCESS : FAILURE;
		}
		/// <summary>
		/// Hexapod Controller driver
		/// </summary>
		public int PositionerSGammaPreviousMotionTimesGet(String PositionerName, out double SettingTime, out double SettlingTime, out string errstring)
		{
			//Init
			errstring = String.Empty;
			// Both times stay at double.MinValue unless a zero-status reply with both values
			// arrives.
			SettingTime = double.MinValue;
			SettlingTime = double.MinValue;


			//Check Param
			if( m_socket == null  )
			{
				errstring = m_resManager.GetString("Error_001");
				return FAILURE;
			}
		
			//Write command : function name
			string funcName = "PositionerSGammaPreviousMotionTimesGet";
			//Write command : parameters
			string param = PositionerName.Trim() + ","
			+ "double*" + ","
			+ "double*" ;

			//Write function with parameters
			string cmdStr = funcName + "(" + param;
			//Write end function
			cmdStr += ")";


			//Send and receive command
			String response = String.Empty;
			int errCode = m_socket.DeviceQuery (cmdStr, out response);
			if (errCode == SUCCESS) {
				/// The socket sent the message and received the response
				if (response.Length > 0) {
					response = response.Trim ();

					//Trace
					m_logData.Trace (m_logSource, m_getResourceCmdStr + cmdStr + "\n" + m_getResourceResponseStr + response);

					int errFromController = 0;

					//Process response
					String[] strArray = response.Split (',');
					// Three fields are needed: the status code followed by the two times, in the
					// order the placeholders were sent.
					if (strArray.Length >= 3) {
						// The response contains several items
						int.TryParse (strArray [0], out errFromController);
						if (errFromController != 0) {
							errstring = errFromController.ToString ();
						} else {
							// Return items into Output Parameters
							SettingTime = double.Parse (strArray [1].Trim (), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
							SettlingTime = double.Parse (strArray [2].Trim (), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
						}
					} else {
						//There is an error
						errstring = response;
					} 
				} else {
					//Response is not good
					LogResponseError ("Error_005", out errstring, cmdStr, response);
				}
			} else if (errCode == FAILURE) {
				/// Error: Message structure error / connection lost / ...
				if (response.Length <= 0) {
					errstring = m_resManager.GetString ("Error_007");
				} else {
					//Trace
					m_logData.Error (m_logSource, response);
					errstring = response;
				}
			}

			////Send and receive command
			// Output : errstring
			return string.IsNullOrEmpty (errstring) ? SUCCESS : FAILURE;
		}
		/// <summary>
		/// Hexapod Controller driver
		/// </summary>
		public int PositionerStageParameterGet(String PositionerName, String ParameterName, out string ParameterValue, out string errstring)
		{
			//Init
			errstring = String.Empty;
			// Starts empty rather than null, so callers can read it even when the call fails.
			ParameterValue = string.Empty;


			//Check Param
			if( m_socket == null  )
			{
				errstring = m_resManager.GetString("Error_001");
				return FAILURE;
			}
		
			//Write command : function name
			string funcName = "PositionerStageParameterGet";
			//Write command : parameters
			string param = PositionerName.Trim() + ","
			+ ParameterName.Trim() + ","
			+ "char*" ;

			//Write function with parameters
			string cmdStr = funcName + "(" + param;
			//Write end function
			cmdStr += ")";


			//Send and receive command
			String response = String.Empty;
			int errCode = m_socket.DeviceQuery (cmdStr, out response);
			if (errCode == SUCCESS) {
				/// The socket sent the message and received the response
				if (response.Length > 0) {
					response = response.Trim ();

					//Trace
					m_logData.Trace (m_logSource, m_getResourceCmdStr + cmdStr + "\n" + m_getResourceResponseStr + response);

					int errFromController = 0;

					//Process response
					String[] strArray = response.Split (',');
					// Two fields are needed: the status code followed by the parameter value that
					// fills the text placeholder.
					if (strArray.Length >= 2) {
						// The response contains several items
						int.TryParse (strArray [0], out errFromController);
						if (errFromController != 0) {
							errstring = errFromController.ToString ();
						} else {
							// Return items into Output Parameters
							ParameterValue = strArray [1].Trim ();
						}
					} else {
						//There is an error
						errstring = response;
					} 
				} else {
					//Response is not good
					LogResponseError ("Error_005", out errstring, cmdStr, response);
				}
			} else if (errCode == FAILURE) {
				/// Error: Message structure error / connection lost / ...
				if (response.Length <= 0) {
					errstring = m_resManager.GetString ("Error_007");
				} else {
					//Trace
					m_logData.Error (m_logSource, response);
					errstring = response;
				}
			}

			////Send and receive command
			// Output : errstring
			return string.IsNullOrEmpty (errstring) ? SUCCESS : FAILURE;
		}
		/// <summary>
		/// Hexapod Controller driver
		/// </summary>
		public int PositionerStageParameterSet(String PositionerName, String ParameterName, String ParameterValue, out string errstring)
		{
			//Init
			errstring = String.Empty;


			//Check Param
			if( m_socket == null  )
			{
				errstring = m_resManager.GetString("Error_001");
				return FAILURE;
			}
		
			//Write command : function name
			string funcName = "PositionerStageParameterSet";
			//Write command : parameters
			string param = PositionerName.Trim() + ","
			+ ParameterName.Trim() + ","
			+ ParameterValue.Trim() ;

			//Write function with parameters
			string cmdStr = funcName + "(" + param;
			//Write end function
			cmdStr += ")";


			//Send and receive command
			String response = String.Empty;
			int errCode = m_socket.DeviceQuery (cmdStr, out response);
			if (errCode == SUCCESS) {
				/// The socket sent the message and received the response
				if (response.Length > 0) {
					response = response.Trim ();

					//Trace
					m_logData.Trace (m_logSource, m_getResourceCmdStr + cmdStr + "\n" + m_getResourceResponseStr + response);

					int errFromController = 0;

					//Process response
					String[] strArray = response.Split (',');
					// A set command still needs at least two fields back; only the status code is
					// examined.
					if (strArray.Length >= 2) {
						// The response contains several items
						int.TryParse (strArray [0], out errFromController);
						if (errFromController != 0) {
							errstring = errFromController.ToString ();
						} else {
						}
					} else {
						//There is an error
						errstring = response;
					} 
				} else {
					//Response is not good
					LogResponseError ("Error_005", out errstring, cmdStr, response);
				}
			} else if (errCode == FAILURE) {
				/// Error: Message structure error / connection lost / ...
				if (response.Length <= 0) {
					errstring = m_resManager.GetString ("Error_007");
				} else {
					//Trace
					m_logData.Error (m_logSource, response);
					errstring = response;
				}
			}

			////Send and receive command
			// Output : errstring
			return string.IsNullOrEmpty (errstring) ? SUCCESS : FAILURE;
		}
		/// <summary>
		/// Hexapod Controller driver
		/// </summary>
		public int PositionerUserTravelLimitsGet(String PositionerName, out double UserMinimumTarget, out double UserMaximumTarget, out string errstring)
		{
			//Init
			errstring = String.Empty;
			// Both limits stay at double.MinValue on every error path, so compare the return code
			// before using them.
			UserMinimumTarget = double.MinValue;
			UserMaximumTarget = double.MinValue;


			//Check Param
			if( m_socket == null  )
			{
				errstring = m_resManager.GetString("Error_001");
				return FAILURE;
			}
		
			//Write command : function name
			string funcName = "PositionerUserTravelLimitsGet";
			//Write command : parameters
			string param = PositionerName.Trim() + ","
			+ "double*" + ","
			+ "double*" ;

			//Write function with parameters
			string cmdStr = funcName + "(" + param;
			//Write end function
			cmdStr += ")";


			//Send and receive command
			String response = String.Empty;
			int errCode = m_socket.DeviceQuery (cmdStr, out response);
			if (errCode == SUCCESS) {
				/// The socket sent the message and received the response
				if (response.Length > 0) {
					response = response.Trim ();

					//Trace
					m_logData.Trace (m_logSource, m_getResourceCmdStr + cmdStr + "\n" + m_getResourceResponseStr + response);

					int errFromController = 0;

					//Process response
					String[] strArray = response.Split (',');
					// Three fields are needed: the status code followed by the minimum and then
					// the maximum target.
					if (strArray.Length >= 3) {
						// The response contains several items
						int.TryParse (strArray [0], out errFromController);
						if (errFromController != 0) {
							errstring = errFromController.ToString ();
						} else {
							// Return items into Output Parameters
							UserMinimumTarget = double.Parse (strArray [1].Trim (), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
							UserMaximumTarget = double.Parse (strArray [2].Trim (), NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
						}
					} else {
						//There is an error
						errstring = response;
					} 
				} else {
					//Response is not good
					LogResponseError ("Error_005", out errstring, cmdStr, response);
				}
			} else if (errCode == FAILURE) {
				/// Error: Message structure error / connection lost / ...
				if (response.Length <= 0) {
					errstring = m_resManager.GetString ("Error_007");
				} else {
					//Trace
					m_logData.Error (m_logSource, response);
					errstring = response;
				}
			}

			////Send and receive command
			// Output : errstring
			return string.IsNullOrEmpty (errstring) ? SUCCESS : FAILURE;
		}
		/// <summary>
		/// Hexapod Controller driver
		/// </summary>
		public int PositionerUserTravelLimitsSet(String PositionerName, double UserMinimumTarget, double UserMaximumTarget, out string errstring)
		{
			//Init
			errstring = String.Empty;


			//Check Param
			if( m_socket == null  )
			{
				errstring = m_resManager.GetString("Error_001");
				return FAILURE;
			}
		
			//Write command : function name
			string funcName = "PositionerUserTravelLimitsSet";
			//Write command : parameters
			string param = PositionerName.Trim() + ","
			+ UserMinimumTarget.ToString (m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
			+ UserMaximumTarget.ToString (m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) ;

			//Write function with parameters
			string cmdStr = funcName + "(" + param;
			//Write end function
			cmdStr += ")";


			//Send and receive command
			String response = String.Empty;
			int errCode = m_socket.DeviceQuery (cmdStr, out response);
			if (errCode == SUCCESS) {
				/// The socket sent the message and received the response
				if (response.Length > 0) {
					response = response.Trim ();

					//Trace
					m_logData.Trace (m_logSource, m_getResourceCmdStr + cmdStr + "\n" + m_getResourceResponseStr + response);

					int errFromController = 0;

					//Process response
					String[] strArray = response.Split (',');
					// A set command still needs at least two fields back; only the status code is
					// examined.
					if (strArray.Length >= 2) {
						// The response contains several items
						int.TryParse (strArray [0], out errFromController);
						if (errFromController != 0) {
							errstring = errFromController.ToString ();
						} else {
						}
					} else {
						//There is an error
						errstring = response;
					} 
				} else {
					//Response is not good
					LogResponseError ("Error_005", out errstring, cmdStr, response);
				}
			} else if (errCode == FAILURE) {
				/// Error: Message structure error / connection lost / ...
				if (response.Length <= 0) {
					errstring = m_resManager.GetString ("Error_007");
				} else {
					//Trace
					m_logData.Error (m_logSource, response);
					errstring = response;
				}
			}

			////Send and receive command
			// Output : errstring
			return string.IsNullOrEmpty (errstring) ? SUCCESS : FAILURE;
		}
		/// <summary>
		/// Move a set of motors to an absolute position.
		/// </summary>
		public int HexapodMoveAbsolute(String GroupName, String CoordinateSystem, double X, double Y, double Z, double U, double V, double W, out string errstring)
		{
			//Init
			errstring = String.Empty;


			//Check Param
			if( m_socket == null  )
			{
				// No move is sent when the socket is missing.
				errstring = m_resManager.GetString("Error_001");
				return FAILURE;
			}
		
			//Write command : function name
			string funcName = "HexapodMoveAbsolute";
			//Write command : parameters
			string param = GroupName.Trim() + ","
			+ CoordinateSystem.Trim() + ","
			+ X.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
			+ Y.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
			+ Z.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
			+ U.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
			+ V.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) + ","
			+ W.ToString(m_strPrecision, CultureInfo.InvariantCulture.NumberFormat) ;

			//Write function with parameters
			string cmdStr = funcName + "(" + param;
			//Write end function
			cmdStr += ")";


			//Send and receive command
			String response = String.Empty;
			// The call returns only after the controller has answered the move command.
			int errCode = m_socket.DeviceQuery (cmdStr, out response);
			if (errCode == SUCCESS) {
				/// The socket sent the message and received the response
				if (response.Length > 0) {
					response = response.Trim ();

					//Trace
					m_logData.Trace (m_logSource, m_getResourceCmdStr + cmdStr + "\n" + m_getResourceResponseStr + response);

					int errFromController = 0;

					//Process response
					String[] strArray = response.Split (',');
					// A move reply still needs at least two fields back; only the status code is
					// examined.
					if (strArray.Length >= 2) {
						// The response contains several items
						int.TryParse (strArray [0], out errFromController);
						if (errFromController != 0) {
							errstring = errFromController.ToString ();
						} else {
						}
					} else {
						//There is an error
						errstring = response;
					} 
				} else {
					//Response is not good
					LogResponseError ("Error_005", out errstring, cmdStr, response);
				}
			} else if (errCode == FAILURE) {
				/// Error: Message structure error / connection lost / ...
				if (response.Length <= 0) {
					errstring = m_resManager.GetString ("Error_007");
				} else {
					//Trace
					m_logData.Error (m_logSource, response);
					errstring = response;
				}
			}

			////Send and receive command
			// Output : errstring
			return string.IsNullOrEmpty (errstring) ? SUCCESS : FAILURE;
		}
	}
}
