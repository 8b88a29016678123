/*
 * Renders a frame string for display: if isPrintable accepts it, it is returned unchanged;
 * otherwise each char becomes one byte shown as hex, with a wider gap after every four bytes and a
 * newline after every sixteen.
 */
using System;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;


namespace Weldeto
{
    public static class Binary
    {
        public static string toGroupedHex(String s)
        {
            if (isPrintable(s))
            {
                return s;
            }
            else
            {
                // Each char is one byte of the frame.
                byte[] bytearray = s.Select(c => (byte)c).ToArray();
                string result = BitConverter.ToString(bytearray).Replace('-', ' ');
                // A space follows each run of four pairs, so 01 02 03 04 05 becomes 01 02 03 04
                // 05.
                result = Regex.Replace(result, @"[^A-Fa-f0-9]*[A-Fa-f0-9]{2}[^A-Fa-f0-9]*[A-Fa-f0-9]{2}[^A-Fa-f0-9]*[A-Fa-f0-9]{2}[^A-Fa-f0-9]*[A-Fa-f0-9]{2}", "$0 ");
                // A newline follows every sixteen pairs and their trailing spaces.
                result = Regex.Replace(result, @"[A-Fa-f0-9]{2}[^A-Fa-f0-9]*[A-Fa-f0-9]{2}[^A-Fa-f0-9]*[A-Fa-f0-9]{2}[^A-Fa-f0-9]*[A-Fa-f0-9]{2}[^A-Fa-f0-9]*[A-Fa-f0-9]{2}[^A-Fa-f0-9]*[A-Fa-f0-9]{2}[^A-Fa-f0-9]*[A-Fa-f0-9]{2}[^A-Fa-f0-9]*[A-Fa-f0-9]{2}[^A-Fa-f0-9]*[A-Fa-f0-9]{2}[^A-Fa-f0-9]*[A-Fa-f0-9]{2}[^A-Fa-f0-9]*[A-Fa-f0-9]{2}[^A-Fa-f0-9]*[A-Fa-f0-9]{2}[^A-Fa-f0-9]*[A-Fa-f0-9]{2}[^A-Fa-f0-9]*[A-Fa-f0-9]{2}[^A-Fa-f0-9]*[A-Fa-f0-9]{2}[^A-Fa-f0-9]*[A-Fa-f0-9]{2}[^A-Fa-f0-9]*", "$0\n");
                result += "\n";
                return result;
            }
        }

        public static bool isPrintable(string s)
        {
            if (s.Length == 0)
                return true;
            char[] charArray = s.ToCharArray();
            foreach (char c in charArray)
            {
                // Fails on 0x00–0x08, 0x0E–0x1F and 0x7F; tab through carriage return pass.
                if ((c > 0x00 && c < 0x09) || (c > 0x0D && c < 0x20) || c == 0x00 || c == 0x7F)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
