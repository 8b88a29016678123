/*
 * Holds shared helpers: a lazily built table that maps k-37 values to Resolution records, a speed
 * calculation that reads that table, and two byte/string conversions. calculateNecessarySpeed goes
 * through the Resolutions property, and that property builds the table on first read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ObsaTia.Communication;

namespace ObsaTia {
    public class Utility {
        public static EventHandler<MessageEventArgs> logUpdate;
        
        //Create dictionary from k-37 values to resolutions
        private static Dictionary<int,Resolution> _resolutions;
        /// <summary>
        /// Builds the table on first access. Later reads return the same dictionary instance, so
        /// any change a caller makes to it is seen by every later caller.
        /// </summary>
        public static Dictionary<int, Resolution> Resolutions{
            get{
                if (_resolutions == null)
                    populateResolutions();
                return _resolutions;
            }
        }
        
        /// <summary>
        /// Converts rpm to revolutions per second, scales by pulses per revolution, divides by the
        /// pulse rate and truncates toward zero. For k37Val 0 (200, 100) at 600 rpm: 600/60=10,
        /// 10*200=2000, 2000/100=20. A k37Val not in the table throws KeyNotFoundException.
        /// </summary>
        public static int calculateNecessarySpeed(int k37Val, double targetRpm){
            return (int)(targetRpm / 60 * Resolutions[k37Val].pulsesPerRev / Resolutions[k37Val].pulsesPerSec); 
        }
        
        /// <summary>
        /// Writes two lowercase hex digits per byte with a colon between bytes but not after the
        /// last, so {0x0A, 0xFF} gives "0a:ff" and an empty array gives an empty string.
        /// </summary>
        public static string bytesToHex(byte[] byteArray){
            StringBuilder sb = new StringBuilder(byteArray.Length*2);
            for(int i=0;i<byteArray.Length;i++){
                if(i<byteArray.Length-1){
                    sb.AppendFormat("{0:x2}:",byteArray[i]);
                }else{
                    sb.AppendFormat("{0:x2}",byteArray[i]);
                }
            }
            return sb.ToString();
        }
        
        /// <summary>
        /// Copies the raw UTF-16 code units, two bytes per char, in the machine's memory byte order
        /// with no encoding step. On a little-endian machine "A" becomes 0x41, 0x00.
        /// </summary>
        public static byte[] stringToBytes(string str){
            byte[] myByte = new byte[str.Length * sizeof(char)];

            System.Buffer.BlockCopy(str.ToCharArray(), 0, myByte, 0, myByte.Length);

            return myByte;
        }
        
        private static void populateResolutions(){
            // Dictionary.Add throws on a repeated key, so each k-37 value can be listed only once.
            // The keys are not contiguous, and any unlisted key throws when looked up.
            _resolutions = new Dictionary<int,Resolution>();
            _resolutions.Add(0, new Resolution(0,200,100));
            _resolutions.Add(1, new Resolution(1,400,100));
            _resolutions.Add(2, new Resolution(2,500,100));
            _resolutions.Add(3, new Resolution(3,1000,100));
            _resolutions.Add(4, new Resolution(4,2000,100));
            _resolutions.Add(5, new Resolution(5,2500,100));
            _resolutions.Add(6, new Resolution(6,5000,100));
            _resolutions.Add(7, new Resolution(7,10000,100));
            _resolutions.Add(8, new Resolution(8,25000,100));
            _resolutions.Add(10, new Resolution(10,50000,100));

            _resolutions.Add(40, new Resolution(40,300,100));
            _resolutions.Add(42, new Resolution(42,600,100));
            _resolutions.Add(43, new Resolution(43,800,100));
            _resolutions.Add(44, new Resolution(44,1200,100));
            _resolutions.Add(45, new Resolution(45,1500,100));
            _resolutions.Add(46, new Resolution(46,3000,100));
            _resolutions.Add(47, new Resolution(47,4000,100));
            _resolutions.Add(48, new Resolution(48,6000,100));
            _resolutions.Add(49, new Resolution(49,8000,100));
            _resolutions.Add(50, new Resolution(50,12000,100));

            // Uses the same pulses-per-revolution steps as the groups above but a rate of 10
            // instead of 100, so the same rpm gives ten times the speed value.
            _resolutions.Add(20, new Resolution(20,200,10));
            _resolutions.Add(21, new Resolution(21,400,10));
            _resolutions.Add(22, new Resolution(22,500,10));
            _resolutions.Add(23, new Resolution(23,1000,10));
            _resolutions.Add(24, new Resolution(24,2000,10));
            _resolutions.Add(25, new Resolution(25,2500,10));
            _resolutions.Add(26, new Resolution(26,5000,10));
            _resolutions.Add(27, new Resolution(27,10000,10));
            _resolutions.Add(28, new Resolution(28,25000,10));
            _resolutions.Add(30, new Resolution(30,50000,10));
            
            _resolutions.Add(60, new Resolution(60,300,10));
            _resolutions.Add(62, new Resolution(62,600,10));
            _resolutions.Add(63, new Resolution(63,800,10));
            _resolutions.Add(64, new Resolution(64,1200,10));
            _resolutions.Add(65, new Resolution(65,1500,10));
            _resolutions.Add(66, new Resolution(66,3000,10));
            _resolutions.Add(67, new Resolution(67,4000,10));
            _resolutions.Add(68, new Resolution(68,6000,10));
            _resolutions.Add(69, new Resolution(69,8000,10));
            _resolutions.Add(70, new Resolution(70,12000,10));

            _resolutions.Add(100, new Resolution(100,50000,1));
        }
    }
    
    public class Resolution{
        public double pulsesPerRev;
        public double pulsesPerSec;
        public int k37Val;

        public Resolution(){
        }

        public Resolution(int k37,double ppr,double pps){
            this.k37Val = k37;
            this.pulsesPerRev = ppr;
            this.pulsesPerSec = pps;
        }
    }
}
