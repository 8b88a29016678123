/*
 * Writes one flashing run to a MySQL database. It first reads the newest motor row to work out
 * today's batch number, then inserts a run row and, for each motor, a motor row plus a
 * verification_data row tied to that motor. The connection is opened and closed within a single
 * appendLog call.
 */
using System;
using System.Globalization;
using MySql.Data.MySqlClient;
using ObsaTia.Verification;

namespace ObsaTia.Logging
{
	public class Log
	{
		/// <summary>
		/// Held in a field only for the span of one call; it is reset to null at the start so the
		/// finally block closes only a connection opened by this call.
		/// </summary>
		private MySqlConnection _connection;
		
		public Log()
		{
		}
		
		public void appendLog(string ipAddress, string databaseName, LogInfo logInfo)
		{
			int batch = 0;
			// Splitting this default gives three empty strings, so when the motor table has no
			// rows no date part matches and the batch starts at 1.
			string lastDate = "//";
			DateTime currentDate = DateTime.Now;
			string connectionString = "Server=" + ipAddress + ";Database=" + databaseName + ";Uid=log;Pwd=YOUR_PASSWORD;";
			
			_connection = null;
			
			try
			{
				_connection = new MySqlConnection(connectionString);
				_connection.Open();
				
				Console.WriteLine("MySQL version : {0}", _connection.ServerVersion);
				
                // Reads the date and batch of the motor row with the highest uid, which is the
                // last one logged.
                MySqlCommand cmd = new MySqlCommand("select a.date, a.batch from (select * from motor order by uid desc limit 1) as a", _connection);
				MySqlDataReader r = cmd.ExecuteReader();
				
				if(r.Read())
				{
					// The invariant dd/MM/yyyy form makes the split below yield day, month and
					// year at indexes 0, 1 and 2.
					lastDate = r.GetDateTime(0).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
					batch = r.GetInt32(1);
				}
				
				r.Close();
				
				// Continues the batch only when the newest row has today's day, month and year: a
				// stored batch of 4 becomes 5, while any other date restarts at 1.
				if(currentDate.ToString("dd").Equals(lastDate.Split(new char[]{'/', '-'})[0]) && currentDate.ToString("MM").Equals(lastDate.Split(new char[]{'/', '-'})[1]) && currentDate.ToString("yyyy").Equals(lastDate.Split(new char[]{'/', '-'})[2]))
					batch++;
				else
					batch = 1;
				
				//get the right model number	
				string modelNumber = "";
				// Maps the short size code to a full model name; any code not listed here is
				// logged as an empty string.
				switch(logInfo.modelNumber)
				{
					case "11S":
						modelNumber = "CM1-C-11S30";
						break;
					case "11L":
						modelNumber = "CM1-C-11L30";
						break;
					case "17L":
						modelNumber = "CM1-C-17L30";
						break;
					case "17S":
						modelNumber = "CM1-C-17S30";
						break;
					case "23L":
						modelNumber = "CM1-C-23L20";
						break;
					case "23S":
						modelNumber = "CM1-C-23S30";
						break;
				}
					
				// Strips commas and semicolons from the caller's LogInfo object itself, not from a
				// copy.
				logInfo.comments = logInfo.comments.Replace(",", "");
				logInfo.comments = logInfo.comments.Replace(";", "");
				
				// The insert has no column list, so these values must stay in the run table's
				// column order.
				MySqlCommand log = new MySqlCommand("insert into run values (@date, @batch, @customerName, @poNumber, @flashOnly, @programOnly, @elapsedTime, @flashingSystem, @startTime, @modelNumber, @type, @firmwareFile, @parametersFile, @comments)", _connection);
				log.Parameters.AddWithValue("@date", currentDate.ToString("yyyy-MM-dd"));
				log.Parameters.AddWithValue("@batch", batch.ToString());
				log.Parameters.AddWithValue("@customerName", logInfo.customerName);
				log.Parameters.AddWithValue("@poNumber", logInfo.poNumber);
				log.Parameters.AddWithValue("@flashOnly", logInfo.flashOnly);
				log.Parameters.AddWithValue("@programOnly", logInfo.programOnly);
				log.Parameters.AddWithValue("@elapsedTime", logInfo.elapsedTime.ToString());
				log.Parameters.AddWithValue("@flashingSystem", (logInfo.flashingSystem == FlashingSystem.FlashingStation? "Flashing Station": "Reset Software"));
				log.Parameters.AddWithValue("@startTime", logInfo.startTime.ToString("yyy-MM-dd HH:mm:ss"));
				log.Parameters.AddWithValue("@modelNumber", modelNumber);
				log.Parameters.AddWithValue("@type", logInfo.type);
				log.Parameters.AddWithValue("@firmwareFile", logInfo.firmwareFile);
				log.Parameters.AddWithValue("@parametersFile", logInfo.parametersFile);
				log.Parameters.AddWithValue("@comments", logInfo.comments);
				log.ExecuteNonQuery();
				
				
				// Each motor adds two rows, and the second of them depends on the first.
				foreach(MotorLog m in logInfo.motors)
				{
					MySqlCommand motorLog = new MySqlCommand("insert into motor (date, batch, serial, status) values (@date, @batch, @serial, @status)", _connection);
					motorLog.Parameters.AddWithValue("@date", currentDate.ToString("yyyy-MM-dd"));
					motorLog.Parameters.AddWithValue("@batch", batch.ToString());
					motorLog.Parameters.AddWithValue("@serial", m.serialNumber);
					// A motor is Failed when either failure count equals 3 or at least one
					// parameter failed verification; otherwise it is Passed.
					motorLog.Parameters.AddWithValue("@status", (m.flashFailures == 3 || m.programFailures == 3 || m.verificationResult.failedParameters.Count > 0? "Failed": "Passed"));
					motorLog.ExecuteNonQuery();
					
					string passedParameters = "";
					string failedParameters = "";
					
					// Joins the parameter names with ", " between them and nothing after the last;
					// an empty list gives an empty string.
					foreach(VerifiedParameter p in m.verificationResult.passedParameters)
					{
						passedParameters += p.parameter;
						if(m.verificationResult.passedParameters.IndexOf(p) != (m.verificationResult.passedParameters.Count -1))
							passedParameters += ", ";						
					}
					
					foreach(VerifiedParameter p in m.verificationResult.failedParameters)
					{
						failedParameters += p.parameter;
						if(m.verificationResult.failedParameters.IndexOf(p) != (m.verificationResult.failedParameters.Count -1))
							failedParameters += ", ";						
					}
					
					// Strips semicolons and single quotes from the MotorLog's own communication
					// log.
					m.communicationLog = m.communicationLog.Replace(";", "");
					m.communicationLog = m.communicationLog.Replace("'", "");
						
					// Takes the uid of the motor row with the highest uid, which is the one
					// inserted just above on this connection, so this insert must follow it.
					MySqlCommand verificationData = new MySqlCommand("insert into verification_data (uid, communication_log, verified_parameters, failed_parameters) select uid, @communicationLog, @passedParameters, @failedParameters from motor order by uid desc limit 1", _connection);
					verificationData.Parameters.AddWithValue("@communicationLog", m.communicationLog);
					verificationData.Parameters.AddWithValue("@passedParameters", passedParameters);
					verificationData.Parameters.AddWithValue("@failedParameters", failedParameters);
					verificationData.ExecuteNonQuery();
				}
				
				// The finally block calls Close again on every path, including exceptions other
				// than MySqlException, which are not caught here.
				_connection.Close();
			}
			catch(MySqlException e)
			{
				Console.WriteLine("Error: {0}",  e.ToString());
				// Only MySqlException is caught and rethrown. The finally below closes the
				// connection on every error path.
				throw e;//inform the instantiator of the exception
			}
			finally
			{
				if(_connection != null)
					_connection.Close();
			}
		}
	}
}
