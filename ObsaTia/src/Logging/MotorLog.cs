/*
 * Records one motor's result in a run: its serial number, flash and program outcomes, verification
 * result and communication log, which Log.appendLog stores.
 */
using ObsaTia.Verification;

namespace ObsaTia.Logging
{
    public class MotorLog
    {
        public string serialNumber;
        public bool flashed, programmed;
        /// <summary>
        /// A count equal to 3 in either field marks the motor Failed when it is logged.
        /// </summary>
        public int flashFailures, programFailures;
        public VerificationResult verificationResult;
        /// <summary>
        /// appendLog removes semicolons and single quotes from this field in place.
        /// </summary>
        public string communicationLog;

        public MotorLog()
        {
        }

        public MotorLog(string serialNumber, bool flashed, int flashFailures, bool programmed, int programFailures, VerificationResult result, string log)
        {
            this.serialNumber = serialNumber;
            this.flashed = flashed;
            this.programmed = programmed;
            this.programFailures = programFailures;
            this.flashFailures = flashFailures;
            this.verificationResult = result;
            this.communicationLog = log;
        }
    }
}
