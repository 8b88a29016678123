/*
 * Turns one request/response frame pair into an update of a register node. parse picks a header
 * offset from the connection type, reads the register address from the request, subtracts the
 * caller's offset and looks the node up. Then, by the request's function byte, it stores the
 * decoded read value or an error text with a timestamp, or clears the timestamp after a write.
 */
using System;
using System.Linq;
using ObsaTia.Communication;
using System.Text.RegularExpressions;

namespace Weldeto
{
    public static class Packet
    {
        public static char[] request { set; private get; }
        public static char[] response { set; private get; }

        static private int convertValueToInt(byte[] value, int length)
        {
            // Shorter data yields 0; lengths other than 2 and 4 use only the first two bytes.
            if (length < 2) return 0;

            byte[] tempValue = new byte[4];
            tempValue[0] = value[1];
            tempValue[1] = value[0];
            // Each 16-bit word is big-endian and the first word is the low half: 12 34 56 78
            // becomes 0x56781234, and 01 02 becomes 258.
            if (length == 4)
            {
                tempValue[3] = value[2];
                tempValue[2] = value[3];
                return BitConverter.ToInt32(tempValue, 0);
            }
            return BitConverter.ToUInt16(tempValue, 0);
        }

        static public RegisterNode parse(byte[] request, byte[] response, Type connectionType, MotorType motorType, UInt16 offset)
        {
            // Stays -1, so parse returns null, for a serial frame failing the CRC check or any
            // other connection type.
            int offsetType = -1;

            if (connectionType == typeof(ComPortConnection))
            {
                if (CRC.checkCRC(response, response.Length))
                    offsetType = 0;
            }
            else if (connectionType == typeof(IPConnection))
            {
                offsetType = 6;
            }

            if (offsetType >= 0)
            {
                // The address is the two bytes after the function byte, high byte first, hence the
                // reverse before BitConverter.
                byte[] registerArray = request.Skip(2 + offsetType).Take(2).ToArray();
                Array.Reverse(registerArray);
                UInt16 registerAddress = BitConverter.ToUInt16(registerArray, 0);
                
                registerAddress -= offset;

                RegisterNode regTemp = RegistersList.dataCenter.getRegisterNode(registerAddress, motorType);
                if (regTemp != null)
                {
                    switch ((PacketState)request[1 + offsetType])
                    {
                        case PacketState.ReadMotor: // Read registers
                            if ((PacketState)response[1 + offsetType] != PacketState.MotorError)
                            {
                                int length = response[2 + offsetType];
                                byte[] value = response.Skip(3 + offsetType).Take(length).ToArray<byte>();
                                regTemp.value = convertValueToInt(value, value.Length);
                            }
                            else
                            {
                                // CM1 matches K0 to K19 except K14, and CM2 matches K0 to K19, K21
                                // and K22; other read errors get Read Error.
                                if ((motorType == MotorType.CM1 && Regex.Matches(regTemp.Description, @"K(\d|1[\d-[4]])\b").Count > 0) || (motorType == MotorType.CM2 && Regex.Matches(regTemp.Description, @"K(\d|1\d|2[12])\b").Count > 0))
                                {
                                    regTemp.value = "Reserved";
                                }
                                else
                                {
                                    regTemp.value = "Read Error";
                                }
                            }
                            regTemp.updated = DateTime.Now;
                            break;
                        case PacketState.WriteMotor: // Write registers
                            regTemp.updated = DateTime.MinValue;
                            break;
                        default:
                            break;
                    }
                }

                return regTemp;
            }
            return null;
        }
    }
}
