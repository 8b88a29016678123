using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using ObsaTia.Communication;

namespace ObsaTia.Verification {
    /*
     * This class takes input code and parses it to return a VerifiedObject storing two dictionaries:
     * sentParameters, returnedParameters, and a set difference.
     * 
     * @param code is the case insensitive user input to be sent to the PrireRel
     * @return A VerifiedObject storing the requested two dictionaries and set difference
     */

    public class Verifier_old {
        /// <summary>
        /// Raised once per key just before it is queried, with the key as the message.
        /// </summary>
        public event EventHandler<VerificationUpdateEventArgs> VerificationUpdate;

        //The data read by the event handler
        private string _receivedCode;

        #region Constructor
        public Verifier_old() { }
        #endregion

        #region Main
        public VerifiedObject verify(string code, ConnectionObject connectionObject) {
            // Subscribed before any query so no reply is missed. It is removed at the end, or before
            // the throw after six failed keys, by an equal delegate, which detaches this handler.
            connectionObject.dataReady += new EventHandler<MessageEventArgs>(verifyReceived);
            Dictionary<string,string> sentMappings = generateMappingsSent(code);
            
            _receivedCode = string.Empty;
            int attempts = 0;
            
            foreach (string key in sentMappings.Keys) {
                if (VerificationUpdate != null) {
                    VerificationUpdate(this, new VerificationUpdateEventArgs(key));
                }
                // attempts counts consecutive failed keys and resets on success. The sixth failure
                // in a row throws. A failed key is not resent.
                try {
                    // Bank keys become queries: "B3.1" is sent as "?3.1" and "L3.1" as "?l3.1".
                    // Other keys are sent as they are.
                    if (Regex.IsMatch(key, @"b[0-9]+\.[0-9]+", RegexOptions.IgnoreCase)) {
                        connectionObject.sendWithTimeout(Regex.Replace(key, "b", "?", RegexOptions.IgnoreCase), 1000);
                    } else if (Regex.IsMatch(key, @"l[0-9]+\.[0-9]+", RegexOptions.IgnoreCase)) {
                        connectionObject.sendWithTimeout(Regex.Replace(key, "l", "?l", RegexOptions.IgnoreCase), 1000);
                    } else {
                        connectionObject.sendWithTimeout(key, 1000);
                    }

                    attempts = 0;
                } catch {
                    attempts++;
                    if (attempts > 5) {
                        connectionObject.dataReady -= new EventHandler<MessageEventArgs>(verifyReceived);
                        throw new Exception();
                    }
                }
            }
            // Replies are parsed only after every key has been sent, from all the text gathered so
            // far.
            Dictionary<string, string> receivedMappings = generateMappingReceived(_receivedCode);
            connectionObject.dataReady -= new EventHandler<MessageEventArgs>(verifyReceived);
            return new VerifiedObject(sentMappings, receivedMappings, compareDictionaries(sentMappings,receivedMappings));
        }
        #endregion

        #region Generation Functions
        /// <summary>
        /// Keys are normalised to the form generateMappingReceived produces, so the two
        /// dictionaries can be compared: uppercase, a lone letter gets 0 and a missing index gets
        /// ".1".
        /// </summary>
        private Dictionary<string,string> generateMappingsSent(string code){
	        Dictionary<string,string> sentData = new Dictionary<string,string>();
            //Step 1, get all param's
            foreach(Match m in Regex.Matches(code,@"[khmrnpstav][0-9]{0,3}(\.[0-9]{1,2})?=((-?[0-9]+)|(""[a-z]{2,4}""))",RegexOptions.IgnoreCase))
            {
	            string key = m.ToString().Split('=')[0];
	            string value = m.ToString().Split('=')[1];
	            key = Regex.Replace(key,@"\s","");
	            value = Regex.Replace(value,@"\s","");
	            // ".1" must come first so that a bare letter key is followed by a character: "K"
	            // becomes "K.1", then "K0.1".
	            if(!Regex.IsMatch(key,@"\.[0-9]{1,2}"))
                    key = key + ".1";
                key = Regex.Replace(key,@"[khmrnpstav]\D",new MatchEvaluator(zeroAppendEvaluator),RegexOptions.IgnoreCase);
 	            // Strips leading zeros so "007" matches a reply of "7". A padded value beyond
 	            // Int32 range throws OverflowException.
 	            if(Regex.IsMatch(value,@"^0\d+$")){
	                  value = Int32.Parse(value).ToString();
                }
 	            // A later assignment of the same key overwrites the earlier one.
 	            sentData[key.ToUpper()] = value;
            }
            //reduce code to just banks for iteration otherwise matches older args.
            foreach (Match m in Regex.Matches(code, @"(?s)[bl][0-9]{1,2}((\.[0-9]{1,2})|\D).*?((?=end)|(?=(?<![jc])[bl][0-9]{1,2}))", RegexOptions.IgnoreCase)) {
                string key =  Regex.Match(m.ToString(), @"[bl][0-9]{1,2}(\.[0-9]{1,2})?", RegexOptions.IgnoreCase).ToString();
                string value = m.ToString().Substring(key.Length, m.ToString().Length - key.Length);
                if (!Regex.IsMatch(key, @"\.[0-9]{1,2}")) {
                    key = key + ".1";
                }
                value = Regex.Replace(value,@"end(\.[0-9]{1,2})?","",RegexOptions.IgnoreCase);
                value = Regex.Replace(value, @"x\s", new MatchEvaluator(zeroAppendEvaluator), RegexOptions.IgnoreCase);
                value = Regex.Replace(value,@"[\?wzxiqfockhmrnpstav\[\]\|]\d+[^\d\.]", new MatchEvaluator(idAppendEvaluator),RegexOptions.IgnoreCase);
                value = Regex.Replace(value, @"x\d*-[^\.]", new MatchEvaluator(idAppendEvaluator), RegexOptions.IgnoreCase);
                value = Regex.Replace(value, @"[\[\]\|][^\d\.]", new MatchEvaluator(idAppendEvaluator), RegexOptions.IgnoreCase);
                value = Regex.Replace(value, @"[jc]l\d+[^\d\.]", new MatchEvaluator(idAppendEvaluator), RegexOptions.IgnoreCase);
                value = Regex.Replace(value,@"[wziqfokhmrnpstav]\D",new MatchEvaluator(zeroAppendEvaluator),RegexOptions.IgnoreCase);
                value = Regex.Replace(value, @"\r", "");
                value = Regex.Replace(value, @"\n", "");
                value = Regex.Replace(value, @"\s", "");
                value = Regex.Replace(value, @",", "");
 	            sentData[key.ToUpper()] = value.ToUpper();
            }

            return sentData;
        }

        /// <summary>
        /// Unlike the sent side, parameter keys get no ".1" here, so a reply key must carry its
        /// index to match.
        /// </summary>
        private Dictionary<string,string> generateMappingReceived(string code){
            Dictionary<string, string> receivedData = new Dictionary<string, string>();

	        //Step 1, get all parameters
            foreach (Match m in Regex.Matches(code, @"[khmrnpstav][0-9]{0,3}(\.[0-9]{1,2})?=((-?[0-9]+)|(""[a-z]{2,4}""))", RegexOptions.IgnoreCase)) {
                string key = m.ToString().Split('=')[0];
                string value = m.ToString().Split('=')[1];
                key = Regex.Replace(key, @"\s", "");
                value = Regex.Replace(value, @"\s", "");

                key = Regex.Replace(key, @"[khmrnpstav]\D", new MatchEvaluator(zeroAppendEvaluator), RegexOptions.IgnoreCase);

                if (Regex.IsMatch(value, @"^0\d+$")) {
                    value = Int32.Parse(value).ToString();
                }
 	            receivedData[key.ToUpper()] = value;
            }
	        //Step 2 get the Banks
            foreach (Match m in Regex.Matches(code, @"(?s)((\?l?)|([bl]))([0-9]|[1-5][0-9])(\.[0-9]{1,2})?\D.*?(?=(\?l?([0-9]|[1-5][0-9]))|($))", RegexOptions.IgnoreCase)) {
                string key = string.Empty;
                string value = string.Empty;
                // Button banks: a reply starting "?3.1" becomes key "B3.1" and echoes of the key are
                // removed from the body. Limit banks drop the "?" and remove echoes of the key except
                // after C, so CL references remain.
                if (Regex.IsMatch(m.ToString(), @"(?s)^(\?|b)[0-9]{1,2}(\.[0-9]{1,2})?(?=\D)", RegexOptions.IgnoreCase)) {
                    key = Regex.Match(m.ToString(), @"(?s)\?[0-9]{1,2}(\.[0-9]{1,2})?(?=\D)", RegexOptions.IgnoreCase).ToString();
                    value = m.ToString().Replace(key, "");
                    key = key.Replace("?", "B");
                    value = Regex.Replace(value, key, "",RegexOptions.IgnoreCase);
                } else {
                    key = Regex.Match(m.ToString(), @"(?s)\?l[0-9]{1,2}(\.[0-9]{1,2})?(?=\D)", RegexOptions.IgnoreCase).ToString();
                    value = m.ToString().Replace(key, "");
                    key = key.Replace("?","");
                    value = Regex.Replace(value, @"(?<!c)"+key, "",RegexOptions.IgnoreCase);
                }
                value = Regex.Replace(value,@"end(\.[0-9]{1,2})?","",RegexOptions.IgnoreCase);
                value = Regex.Replace(value, @"[khmrnpstav]\D", new MatchEvaluator(zeroAppendEvaluator), RegexOptions.IgnoreCase);
 	            if(!Regex.IsMatch(key,@"\.[0-9]{1,2}"))
                    key = key + ".1";
                value = Regex.Replace(value, @"\r","");
                value = Regex.Replace(value, @"\n","");
                value = Regex.Replace(value, @"\s", "");
                value = Regex.Replace(value, @",", "");
 	            receivedData[key.ToUpper()] = value.ToUpper();
            }
            
            return receivedData;
        }
        #endregion

        #region Comparison Function
        /// <summary>
        /// Except compares whole key/value pairs. The result holds sent entries whose key the motor
        /// did not return or whose value differs, with the sent value. Keys that appear only in the
        /// reply are ignored.
        /// </summary>
        private Dictionary<string,string> compareDictionaries(Dictionary<string,string> sentData, Dictionary<string,string> receivedData){
            Dictionary<string, string> set = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> pair in sentData.Except<KeyValuePair<string, string>>(receivedData))
                set.Add(pair.Key, pair.Value);
	        return set;
        }

        #endregion

        #region Helper Events and Functions
        private string zeroAppendEvaluator(Match m) {
            string result = m.ToString();
            return result.Insert(result.Length - 1, "0");
        }

        private string idAppendEvaluator(Match m) {
            string result = m.ToString();
            if (Regex.IsMatch(result, @"x-[^\.]", RegexOptions.IgnoreCase)) {
                result = result.Insert(result.Length - 2, ".1");
            } else {
                result = result.Insert(result.Length - 1, ".1");
            }
            return result;
        }

        //Function which is called when the ConnectionObject receives data, stores to _receivedCode
        private void verifyReceived(object sender, MessageEventArgs e) {
            // Chunks are joined with no separator, so parsing relies on the reply text alone.
            _receivedCode += e.Message;
        }
        #endregion
    }//End of class

    #region Verified Parameter
    //Class stores a verified parameter, including which attribute was in question (ex. H2), 
    //the value sent to the PrireRel, and the value the PrireRel returned.
    public class VerifiedParameter {
        public string parameter;
        public string sentValue;
        public string receivedValue;

        public VerifiedParameter(string parameter, string sentValue, string receivedValue) {
            this.parameter = parameter;
            this.sentValue = sentValue;
            this.receivedValue = receivedValue;
        }
    }
    #endregion

    #region Verification Result
    //Class stores a verification result, where a result is a series of parameters and whether they passed or failed verification
    public class VerificationResult {
        public List<VerifiedParameter> passedParameters;
        public List<VerifiedParameter> failedParameters;

        public VerificationResult() { }

        public VerificationResult(List<VerifiedParameter> passed, List<VerifiedParameter> failed) {
            failedParameters = failed;
            passedParameters = passed;
        }
    }
    #endregion
}
