/*
 * Describes single device registers for display and editing. Each RegisterNode has identity data
 * fixed in the constructor: a description, a read-only flag, Modbus and PLC addresses and a motor
 * type. It also has changing state: the last value read, the time it was read and a value to
 * write. Category and description attributes group the properties for a property grid. Assigning
 * value also recomputes WriteValue, so a write value set directly is overwritten on the next
 * assignment to value.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;


namespace Weldeto
{
    /// <summary>
    /// A MotorType field that is never assigned holds CM1, because CM1 is the member with value
    /// zero.
    /// </summary>
    public enum MotorType
    {
        CM1,
        CM2,
        Both
    }

    /// <summary>
    /// The members carry explicit numbers instead of 0, 1 and 2, so casts between int and
    /// PacketState depend on these exact values.
    /// </summary>
    public enum PacketState
    {
        ReadMotor = 3,
        MotorError = 131,
        WriteMotor = 16
    }

    public class RegisterNode
    {
        MotorType _type;
        /// <summary>
        /// Keeps DateTime.MinValue until a caller assigns updated.
        /// </summary>
        DateTime _updated = DateTime.MinValue;
        string _description = "";
        /// <summary>
        /// Starts as the string "--", so value holds a string until it is first assigned, and
        /// callers cannot assume a numeric type.
        /// </summary>
        object _value = "--";
        bool _readOnly;
        int _modbusAddress = 0, _plcAddress = 0, _writeValue = 0;


        #region Constructors
        /// <summary>
        /// Leaves _type at CM1, the zero member, and value at its initial string.
        /// </summary>
        public RegisterNode()
        {
            _description = "";
            _modbusAddress = 0;
            _readOnly = false;
            _plcAddress = 0;
        }

        public RegisterNode( string description, bool readOnly, int modbusAddress, int plcAddress, MotorType type)
        {
            _description = description;
            _modbusAddress = modbusAddress;
            _readOnly = readOnly;
            _plcAddress = plcAddress;
            _type = type;
        }
        #endregion

        public MotorType Type
        {
            get { return _type; }
            
        }
        /// <summary>
        /// Returns the same field as Type.
        /// </summary>
        public MotorType getMotorType()
        {
            return _type;
        }

        /// <summary>
        /// The CML attribute this register refers to.
        /// </summary>
        [CategoryAttribute("CML Information"), DescriptionAttribute("The CML attribute this register refers to.")]
        public string Description
        {
            get
            {
                return _description;
            }
        }
        /// <summary>
        /// Determines whether register is read-only.
        /// </summary>
        [CategoryAttribute("CML Information"), DescriptionAttribute("Determines whether register is read-only.")]
        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
        }

        /// <summary>
        /// The address used in the modbus protocol.
        /// </summary>
        [CategoryAttribute("Modbus Settings"), DescriptionAttribute("The address used in the modbus protocol.")]
        public int ModbusAddress
        {
            get
            {
                return _modbusAddress;
            }
        }

        /// <summary>
        /// The address used in the PLC.
        /// </summary>
        [CategoryAttribute("Modbus Settings"), DescriptionAttribute("The address used in the PLC.")]
        public int PlcAddress
        {
            get
            {
                return _plcAddress;
            }
        }

        /// <summary>
        /// The time got the value from the device.
        /// </summary>
        [CategoryAttribute("Modbus Settings"), DescriptionAttribute("The time got the value from the device."), ReadOnly(true)]
        public DateTime updated
        {
            get { return _updated; }
            set { _updated = value; }
        }
        
        /// <summary>
        /// The value currently stored in the device.
        /// </summary>
        [CategoryAttribute("Modbus Settings"), DescriptionAttribute("The value currently stored in the device.")]
        public object value
        {
            get { return _value; }
            set { _value = value;
                // Only a boxed int passes this exact type test; a long 5, a short 5 or the string
                // "5" all leave WriteValue at 0.
                if (value.GetType() == typeof(int))
                {
                    Int32 i = 0;
                    // Converts the int to text and parses it back, so 42 becomes "42" and then 42
                    // again.
                    Int32.TryParse(value.ToString(), out i);
                    WriteValue = i;
                }
                else
                    WriteValue = 0;
            }
           
        }

        /// <summary>
        /// The value to be set in the device.
        /// </summary>
        [CategoryAttribute("Modbus Settings"), DescriptionAttribute("The value to be set in the device.")]
        public Int32 WriteValue
        {
            // Can be set directly, but the value setter replaces it on every assignment.
            get { return _writeValue; }
            set { _writeValue = value; }
        }
        
    }

}
