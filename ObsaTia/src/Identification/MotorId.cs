/*
 * Carries one motor's identification: firmware text, model, type, generation and part number.
 * Identifier.analyseResponse fills an empty instance through the setters, and Identifier.identify
 * uses the four-value constructor for its fallback when a query fails.
 */
using ObsaTia;

namespace ObsaTia.Identification
{
	public class MotorId
	{
		private string _firmware;
		private MotorModel _motorModel;
		private MotorType _motorType;
		private MotorGeneration _motorGeneration;
		private string _partNumber;
		
		/// <summary>
		/// Leaves both strings null and the three enums at their zero value until the setters run.
		/// </summary>
		public MotorId ()
		{
		}
		
		/// <summary>
		/// The part number is not set here and stays null.
		/// </summary>
		public MotorId(string firmware, MotorModel motorModel, MotorType motorType, MotorGeneration motorGeneration)
		{
			_firmware = firmware;
			_motorModel = motorModel;
			_motorType = motorType;
			_motorGeneration = motorGeneration;
		}
		
		public string firmware
		{
			get{ return _firmware; }
			set{ _firmware = value; }
		}
		
		public MotorModel model
		{
			get{ return _motorModel; }
			set{ _motorModel = value; }
		}
		
		public MotorType type
		{
			get{ return _motorType; }
			set{ _motorType = value; }
		}
		
		public MotorGeneration generation
		{
			get{ return _motorGeneration; }
			set{ _motorGeneration = value; }
		}
		
		public string PartNumber
		{
			get{ return _partNumber; }
			set{ _partNumber = value; }
		}
	}
}
