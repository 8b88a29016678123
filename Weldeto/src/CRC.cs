using System;

namespace Weldeto
{
    /// <summary>
    /// Modbus RTU CRC-16 (polynomial 0xA001 reflected, start 0xFFFF), sent low byte first.
    /// </summary>
    public static class CRC
    {
        public static UInt16 computeCRC(byte[] frame, int length)
        {
            UInt16 crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= frame[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    if ((crc & 1) != 0)
                        crc = (UInt16)((crc >> 1) ^ 0xA001);
                    else
                        crc >>= 1;
                }
            }
            return crc;
        }

        /// <summary>
        /// True when the last two of the first length bytes are the CRC of the bytes before them.
        /// Under 4 bytes (address, function and CRC) is no frame.
        /// </summary>
        public static bool checkCRC(byte[] frame, int length)
        {
            if (length < 4)
                return false;
            UInt16 crc = computeCRC(frame, length - 2);
            return frame[length - 2] == (byte)(crc & 0xFF) && frame[length - 1] == (byte)(crc >> 8);
        }
    }
}
