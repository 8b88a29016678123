/*
 * Writes two runs to the log database through Log.appendLog. The first has a passing motor S1, the
 * second has S2 failing K9 and P3. The test reads them back with one MySQL query joining the
 * motor, verification data and run rows, then checks each motor's batch, status and parameter
 * lists and the run's model number.
 */
using System;
using System.Collections.Generic;
using MySql.Data.MySqlClient;
using ObsaTia.Logging;
using ObsaTia.Verification;
using Xunit;

namespace ControlRoom.Tests
{
    /// <summary>
    /// Needs the log database on this machine, loaded fresh from ObsaTia/sql/log.sql (tests/run.sh does it).
    /// </summary>
    public class LogTests
    {
        /// <summary>
        /// Points at the same server and database that both appendLog calls are given, so the query
        /// sees their rows.
        /// </summary>
        const string Connection = "Server=127.0.0.1;Database=production_log;Uid=log;Pwd=YOUR_PASSWORD;";

        static MotorLog motor(string serial, params string[] failed)
        {
            List<VerifiedParameter> passed = new List<VerifiedParameter> { new VerifiedParameter("K1", "5", "5"), new VerifiedParameter("K2", "6", "6") };
            List<VerifiedParameter> failures = new List<VerifiedParameter>();
            foreach (string f in failed)
                failures.Add(new VerifiedParameter(f, "1", "2"));
            return new MotorLog(serial, true, 0, true, 0, new VerificationResult(passed, failures), "sent; received 'ok'");
        }

        static LogInfo run(params MotorLog[] motors)
        {
            // Each run is stamped DateTime.Now, so both runs share a date unless the test spans
            // midnight; the query joins run to motor on batch and date.
            return new LogInfo("23S", "p.cml", "f.hex", "PO1", "CM1", "Customer", DateTime.Now, TimeSpan.FromMinutes(2), new List<MotorLog>(motors), "a, b; c", "0", "1", FlashingSystem.ResetSoftware);
        }

        [Fact]
        public void RunsOfOneDayGetNextBatchAndFailedMotorsKeepTheirParameters()
        {
            new Log().appendLog("127.0.0.1", "production_log", run(motor("S1")));
            // On a freshly loaded database these are the first two runs, so S1 is expected in
            // batch 1 and S2 in batch 2.
            new Log().appendLog("127.0.0.1", "production_log", run(motor("S2", "K9", "P3")));

            using (MySqlConnection c = new MySqlConnection(Connection))
            {
                c.Open();
                MySqlCommand cmd = new MySqlCommand("select m.serial, m.batch, m.status, v.verified_parameters, v.failed_parameters, r.model_number from motor m join verification_data v on v.uid = m.uid join run r on r.batch = m.batch and r.date = m.date order by m.uid", c);
                List<string> rows = new List<string>();
                using (MySqlDataReader r = cmd.ExecuteReader())
                    while (r.Read())
                        rows.Add(string.Join("|", r.GetString(0), r.GetInt32(1), r.GetString(2), r.GetString(3), r.GetString(4), r.GetString(5)));
                // Rows come ordered by motor uid, so S1 is first. S2 still lists K1 and K2 as
                // verified beside its failed K9 and P3. The model number contains the CM1 and 23S
                // given to LogInfo.
                Assert.Equal(new[] {
                    "S1|1|Passed|K1, K2||CM1-C-23S30",
                    "S2|2|Failed|K1, K2|K9, P3|CM1-C-23S30" }, rows);
            }
        }
    }
}
