/*
 * Turns user program text into two upload formats through chains of regex replacements.
 * generateParametersFile keeps the assignments outside banks and normalizes their ids.
 * generateBanksFile keeps only the button (B) and limit (L) bank blocks. Both use the two
 * evaluators, which insert text just before a match's last character, so each pattern includes one
 * trailing character to mark that point. The order of replacements matters, because later patterns
 * rely on text shaped by earlier ones.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ObsaTia.Verification {
    public class Tester {
        #region Constructor
        public Tester() { }
        #endregion

        #region RegEx Evaluator Functions
        private string zeroAppendEvaluator(Match m) {
            string result = m.ToString();
            return result.Insert(result.Length - 1, "0");
        }

        /// <summary>
        /// Inserts ".1" before the trailing character, so "H2=" becomes "H2.1=". When the match
        /// holds X, a dash and a non-dot, the suffix goes before the last two characters instead,
        /// so "X-5" becomes "X.1-5".
        /// </summary>
        private string idAppendEvaluator(Match m) {
            string result = m.ToString();
            if (Regex.IsMatch(result, @"x-[^\.]", RegexOptions.IgnoreCase)) {
                result = result.Insert(result.Length - 2, ".1");
            } else {
                result = result.Insert(result.Length - 1, ".1");
            }
            return result;
        }
        #endregion

        #region Generate Parameter and Bank files
        public string generateParametersFile(string code) {
            string parametersCode = string.Copy(code).ToUpper();
            // Removes each bank from its B or L header up to, but not including, END or the next
            // header not preceded by J or C. The END markers left behind are removed by the next
            // step.
            parametersCode = Regex.Replace(parametersCode, @"(?s)[bl][0-9]{1,2}((\.[0-9]{1,2})|\D).*?((?=end)|(?=(?<![jc])[bl][0-9]{1,2}))", "", RegexOptions.IgnoreCase);
            parametersCode = Regex.Replace(parametersCode, @"end(\.\d+)?", "", RegexOptions.IgnoreCase);
            parametersCode = Regex.Replace(parametersCode, @"w=\d+,?", "", RegexOptions.IgnoreCase);
            parametersCode = Regex.Replace(parametersCode, "[ \t]", "");
            parametersCode = Regex.Replace(parametersCode, @",(?=\r)", "");
            // Must run before the id step below. Here "H=5" becomes "H0=5", and the id step then
            // makes it "H0.1=5". Ids that already carry a dot suffix are skipped by the id step.
            parametersCode = Regex.Replace(parametersCode, @"[khmrnpstav]\D", new MatchEvaluator(zeroAppendEvaluator), RegexOptions.IgnoreCase);
            parametersCode = Regex.Replace(parametersCode, @"[\?wziqfockhmrnpstav\[\]\|]\d+[^\d\.]", new MatchEvaluator(idAppendEvaluator), RegexOptions.IgnoreCase);
            parametersCode = Regex.Replace(parametersCode, @"\$(\.\d+)?", "", RegexOptions.IgnoreCase);
            Dictionary<string, string> overwriteWatcher = new Dictionary<string, string>();
            // When an id is set again with a different integer value, the earlier assignments of
            // that value are removed, so the last one wins: "H2.1=5,H2.1=7" keeps only "H2.1=7",
            // and "H2.1=1,H2.1=10,H2.1=1" keeps the last "H2.1=1". A token with nothing after it
            // is not matched.
            foreach (Match m in Regex.Matches(parametersCode, @"\w\d{1,}\.1=-?\d{1,}(?=[ ,\r\n])",RegexOptions.IgnoreCase)) {
                if (overwriteWatcher.ContainsKey(m.ToString().Split('=')[0]) && overwriteWatcher[m.ToString().Split('=')[0]] != m.ToString().Split('=')[1])
                    parametersCode = Regex.Replace(parametersCode, @"(?<!\w)" + Regex.Escape(m.ToString().Split('=')[0] + "=" + overwriteWatcher[m.ToString().Split('=')[0]]) + @"(?!\d),?(?=.*" + Regex.Escape(m.ToString().Split('=')[0]) + "=)", "", RegexOptions.Singleline);
                overwriteWatcher[m.ToString().Split('=')[0]] = m.ToString().Split('=')[1];
            }
            // Removes line feeds not preceded by a carriage return. The next two steps then remove
            // runs of bare carriage returns and collapse repeated CRLF pairs, which clears the
            // blank lines left by removed banks.
            parametersCode = Regex.Replace(parametersCode, @"(?<!\r)\n", "");
            parametersCode = Regex.Replace(parametersCode, @"\r{2,}", "");
            parametersCode = Regex.Replace(parametersCode, @"(\r\n){2,}", "\r\n");
            return parametersCode;
        }

        public string generateBanksFile(string code) {
            string banksCode = "";
            
            // A bank runs to its END or up to, but not including, the next bank header. JB, CB, JL
            // and CL references are neither a header nor an end.
            MatchCollection buttonBanks = Regex.Matches(code, @"(?s)(?<![jc])b[0-9]{1,2}((\.[0-9]{1,2})|\D).*?(end(\.\d+)?|(?=(?<![jc])[bl][0-9]{1,2}))", RegexOptions.IgnoreCase);
            foreach (Match m in buttonBanks) {
                banksCode += m.ToString().ToUpper() + "\r\n";
            }
            // With no button banks, an empty B1.1 bank is emitted; the limit branch below does the
            // same with L1.1. All button banks are written before all limit banks, whatever their
            // order in the source.
            if (buttonBanks.Count == 0) {
                banksCode += "B1.1\r\nEND.1\r\n";
            }

            MatchCollection limitBanks = Regex.Matches(code, @"(?s)(?<![jc])l[0-9]{1,2}((\.[0-9]{1,2})|\D).*?(end(\.\d+)?|(?=(?<![jc])[bl][0-9]{1,2}))", RegexOptions.IgnoreCase);
            foreach (Match m in limitBanks) {
                banksCode += m.ToString().ToUpper() + "\r\n";
            }
            if (limitBanks.Count == 0) {
                banksCode += "L1.1\r\nEND.1\r\n";
            }

            banksCode = Regex.Replace(banksCode, @"(\r\n){2,}", "\r\n");
            banksCode = Regex.Replace(banksCode, @"x\s", new MatchEvaluator(zeroAppendEvaluator), RegexOptions.IgnoreCase);
            banksCode = Regex.Replace(banksCode, @"end(?!\.\d+)", "END.1", RegexOptions.IgnoreCase);
            // Unlike the parameters step, this pattern includes B, so a header such as "B3\r"
            // becomes "B3.1\r".
            banksCode = Regex.Replace(banksCode, @"[\?bwzxiqfockhmrnpstav\[\]\|]\d+[^\d\.]", new MatchEvaluator(idAppendEvaluator), RegexOptions.IgnoreCase);
            banksCode = Regex.Replace(banksCode, @"x\d*-[^\.]", new MatchEvaluator(idAppendEvaluator), RegexOptions.IgnoreCase);
            banksCode = Regex.Replace(banksCode, @"[\[\]\|][^\d\.]", new MatchEvaluator(idAppendEvaluator), RegexOptions.IgnoreCase);
            // JL and CL references need this separate step because L is not in the earlier id
            // pattern.
            banksCode = Regex.Replace(banksCode, @"[jc]l\d+[^\d\.]", new MatchEvaluator(idAppendEvaluator), RegexOptions.IgnoreCase);
            banksCode = banksCode.Replace(" ", "");
            banksCode += "$.1\r";
            return banksCode;
        }
        #endregion
    }//End of Class

    #region Verification Update Event Args
    //Event Argument object for advancement between verification iterations.
    public class VerificationUpdateEventArgs:EventArgs{
        private string _message;
        public string Message {
            get { return _message; }
            set { _message = value; }
        }
        public VerificationUpdateEventArgs(string message) {
            _message = message;
        }
    }
    #endregion
}//End of Namespace
