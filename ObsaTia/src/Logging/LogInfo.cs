/*
 * Gathers everything Log.appendLog writes for one run: the model code, file names, order and
 * customer details, timing, the flashing system and the list of motors. The constructor only
 * copies its arguments into public fields.
 */
using System;
using System.Collections.Generic;

using ObsaTia.Identification;

using MySql.Data.MySqlClient;

namespace ObsaTia.Logging
{
	public class LogInfo
	{
		/// <summary>
		/// appendLog turns modelNumber from a short code into a full model name and strips commas
		/// and semicolons from comments in place.
		/// </summary>
		public string modelNumber, parametersFile, firmwareFile, poNumber, type, customerName, comments, flashOnly, programOnly;
		public FlashingSystem flashingSystem;
		public TimeSpan elapsedTime;
		public DateTime startTime;
		/// <summary>
		/// Each entry becomes one motor row and one verification_data row.
		/// </summary>
		public List<MotorLog> motors;
		
		public LogInfo (string modelNumber, string parametersFile, string firmwareFile, string poNumber, string type, string customerName, DateTime startTime, TimeSpan elapsedTime, List<MotorLog> motors, string comments, string flashOnly, string programOnly, FlashingSystem flashingSystem)
		{
			this.modelNumber = modelNumber;
			this.parametersFile = parametersFile;
			this.firmwareFile = firmwareFile;
			this.poNumber = poNumber;
			this.type = type;
			this.customerName = customerName;
			this.startTime = startTime;
			this.elapsedTime = elapsedTime;
			this.motors = motors;
			this.comments = comments;
			this.flashOnly = flashOnly;
			this.programOnly = programOnly;
			this.flashingSystem = flashingSystem;
		}
	}
}
