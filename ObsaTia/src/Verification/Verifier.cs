using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ObsaTia.Communication;

namespace ObsaTia.Verification
{
	/// <summary>
	/// Sends one query per parameter or routine found in the uploaded code and compares each reply
	/// with what was sent, to build a pass/fail result.
	/// </summary>
	public class Verifier
	{
		public event EventHandler<VerificationUpdateEventArgs> VerificationUpdate;
		
		public Verifier ()
		{
		}
		
		/// <summary>
		/// Filled by verifyReceived on the connection's data event and reset before every query, so
		/// each reply is compared only with its own query.
		/// </summary>
		private volatile string _receivedCode;
		private readonly object _receivedLock = new object();
		
		//send a query for each line of the source code
		public VerificationResult verify(string code, ConnectionObject connectionObject)
		{
			// The handler is detached on both exits: after six timeouts in a row and after the
			// loop. Any other exception from this method leaves it attached.
			connectionObject.dataReady += verifyReceived;
			
			//we save what we sent in a new variable for comparing it with what we receive later
			Dictionary<string, string> sentCode = generateMappingsSent(code);
			
			//store the results so we can compare what we sent versus what we received and compute the percentages
			List<VerifiedParameter> results = new List<VerifiedParameter>();
			
			// Counts only back-to-back timeouts. Any answered query sets it back to zero, so
			// scattered timeouts never abort a run.
			int consecutiveTimeouts = 0;
			//go through every single line and send queries, 
			foreach(string key in sentCode.Keys)
			{
				if(Utility.logUpdate != null)
					Utility.logUpdate(this, new MessageEventArgs("Verifying: " + key));
				
				if(VerificationUpdate != null)
					VerificationUpdate(this, new VerificationUpdateEventArgs(key));
			
				//always do a clean buffer before sending the next query
				lock(_receivedLock)
					_receivedCode = string.Empty;
				
				try{
					// A routine key such as B3.1 is queried as ?3.1. A section key such as L7.1 is
					// queried as ?L7.1. Parameter keys are sent unchanged.
					if(Regex.IsMatch(key, @"b[0-9]+\.[0-9]+", RegexOptions.IgnoreCase))
						connectionObject.sendWithTimeout(Regex.Replace(key, "b", "?", RegexOptions.IgnoreCase), 1000);
					else if(Regex.IsMatch(key, @"l[0-9]+\.[0-9]+", RegexOptions.IgnoreCase))
						connectionObject.sendWithTimeout(Regex.Replace(key, "l", "?l", RegexOptions.IgnoreCase), 1000);
					else
						connectionObject.sendWithTimeout(key, 1000);
					
					// Reached only when the send did not throw. A query that times out adds no
					// result at all, so it counts as neither passed nor failed.
					consecutiveTimeouts = 0;//reset the consecutive timeout counter to 0
					
					//compute the results for each parameter
					VerifiedParameter result = new VerifiedParameter(key, sentCode[key], _receivedCode);
					// The reply must be normalized the same way the sent code was, or values that
					// match would still differ as strings.
					cleanReceived(result);

					results.Add(result);
				}
				catch{
					//error, the query timed out
					consecutiveTimeouts++;
					// The sixth timeout in a row aborts the whole verification with an exception
					// that carries no message.
					if(consecutiveTimeouts > 5)
					{
						connectionObject.dataReady -= verifyReceived;
						throw new Exception();
					}
				}
			}
			connectionObject.dataReady -= verifyReceived;
			
			// Comparison happens only after every key has been queried.
			return compareVerifiedParameters(results);
		}
		
		//in k12, ?3 b1:b5-b6, may have(subsquent command l7-l9, if l8 has errors, it will not jump to 7 and then 9, but instead go to the end)
		//but we do not have to cover that scenario for now, maybe when we add it to the semantic checker
		private Dictionary<string, string> generateMappingsSent(string code)
		{
			// Keys are stored upper case and values are normalized, so both sides compare as plain
			// strings. A later duplicate key overwrites the earlier one.
			Dictionary<string, string> routines = new Dictionary<string, string>();
			
			//parameter mappings
			foreach(Match match in Regex.Matches(code, @"[khmrnpstav][0-9]{0,3}(\.[0-9]{1,2})?=((-?[0-9]+)|(""[a-z]{2,4}""))", RegexOptions.IgnoreCase))
			{
				//we remove all the white spaces, for example: k34.1 =  3-> k34.1=3
				string key = match.ToString().Split('=')[0];
				// Splits on '='. Quoted values are two to four letters, so they hold no '=' of
				// their own.
				string value = match.ToString().Split('=')[1];
				key = Regex.Replace(key, @"\s", "");
				value = Regex.Replace(value, @"\s", "");
				
				
				// A key with no index gets .1, so K5 and K5.1 end up as the same key.
				if(!Regex.IsMatch(key, @"\.[0-9]{1,2}"))//append .1 to the source code for the parameter key, for example, k5 -> k5.1
					key += ".1";
				
				//add a zero to the parameters ex k20.1 -> k020.1
				key = Regex.Replace(key, @"[khmrnpstav]\D", new MatchEvaluator(zeroAppendEvaluator), RegexOptions.IgnoreCase);
				
				//remove the leading zeroes from the value if the number is an integer
				if(Regex.IsMatch(value, @"^0\d+$"))
				{
					// Leading zeros are dropped so that 007 and 7 compare equal. The pattern
					// allows only digits, but a value too large for Int32 would throw here.
					value = Int32.Parse(value).ToString();
				}
					
				// The dictionary itself is unordered, so queries are not guaranteed to go out in
				// source order.
				routines[key.ToUpper()] = value;//O(log n)? It replaces the value if the key exists and adds the k,v pair if it doesn't exist
			}
						
			
			
			//all other individual queries
			foreach(Match match in Regex.Matches(code, @"(?s)[bl][0-9]{1,2}((\.[0-9]{1,2})|\D).*?((?=end)|(?=(?<![jc])[bl][0-9]{1,2}))", RegexOptions.IgnoreCase))
			{
				//get the the int.int sequence in the query so we have it in a query map 
				string key = Regex.Match(match.ToString(), @"[bl][0-9]{1,2}(\.[0-9]{1,2})?", RegexOptions.IgnoreCase).ToString();
				//put the rest of the query (values and commands) in a value string
				string value = match.ToString().Substring(key.Length, match.ToString().Length - key.Length);
				
				if(!Regex.IsMatch(key, @"\.[0-9]{1,2}"))//append .1 to the source code for the parameter key, for example, b5 -> b5.1
					key += ".1";
				
				//remove the final end command since it is not important for the comparison (b1 1 end ; END(2.3)2-> b1 1 ; END(2.3)2)
				value = Regex.Replace(value, @"end(\.[0-9]{1,2})?", "", RegexOptions.IgnoreCase);
				
				//replace x followed by a space by 0(x 1 -> x0 1)
				value = Regex.Replace(value, @"x\s", new MatchEvaluator(zeroAppendEvaluator), RegexOptions.IgnoreCase);
				
				//append .1 to implied parameter/routine/constant ids(anything outside the set ?wzX[|]xqfockhmrnpstav that's followed by a number without a dot) 
				//for example, b20.1 ?a 2 m0 m2 m230 where id 2 and 230 do not have .1 will have it appended: b20.1 ?a2.1 m0 m2.1 m230.1
				//but not in the case b230 1, since the id already has a dot: b230.1 1
				value = Regex.Replace(value, @"[\?wzxiqfockhmrnpstav\[\]\|]\d+[^\d\.]", new MatchEvaluator(idAppendEvaluator), RegexOptions.IgnoreCase);
				// Covers x followed by a minus sign. idAppendEvaluator puts the .1 before the last
				// two characters in that case.
				value = Regex.Replace(value, @"x\d*-[^\.]", new MatchEvaluator(idAppendEvaluator), RegexOptions.IgnoreCase);
				// A bracket or bar with no number after it still gets .1 inserted.
				value = Regex.Replace(value, @"[\[\]\|][^\d\.]", new MatchEvaluator(idAppendEvaluator), RegexOptions.IgnoreCase);
				
				// also cover jl7 or cl8
				value = Regex.Replace(value, @"[jc]l\d+[^\d\.]", new MatchEvaluator(idAppendEvaluator), RegexOptions.IgnoreCase);
				
				//append an extra zero to the implied parameter/routine/constant ids 
				//for example, b20.1 ?a 2 m0 m230 inspected value becomes: b20.1 ?a 0002 m00 m0230
				//this was not done in the above regex separated since it made it harder to read and this helps simplyfing it
				value = Regex.Replace(value, @"[wziqfokhmrnpstav]\D", new MatchEvaluator(zeroAppendEvaluator), RegexOptions.IgnoreCase);
				
				//remove the returns
				value = Regex.Replace(value, @"\r", "");
				// All whitespace and commas are removed, so layout differences never cause a
				// mismatch.
				value = Regex.Replace(value, @"\n", "");
				value = Regex.Replace(value, @"\s", "");
				value = Regex.Replace(value, ",", "");
				
				//compile the dictionary
				routines[key.ToUpper()] = value.ToUpper();//O(log n)? It replaces the value if the key exists and adds the k,v pair if it doesn't exist
			}
			
			// Keys are B/L routine ids or parameter ids such as K020.1.
			return routines;
		}
		
		
		/// <summary>
		/// Brings the reply into the same form that generateMappingsSent gives the sent code.
		/// </summary>
		private void cleanReceived(VerifiedParameter parameter)
		{
			//remove white spaces
			parameter.parameter = Regex.Replace(parameter.parameter, @"\s", "");
			// Only whitespace is removed here. A routine reply is upper-cased below, as the sent
			// routine bodies were.
			parameter.receivedValue = Regex.Replace(parameter.receivedValue, @"\s", "");
			//clean the received values
			if(Regex.IsMatch(parameter.parameter, @"[khmrnpstav][0-9]{0,3}(\.[0-9]{1,2})?", RegexOptions.IgnoreCase))
			{
				//leave just the right side of the k reading
				parameter.receivedValue = Regex.Match(parameter.receivedValue, @"(?<=[khmrnpstav][0-9]{0,3}(\.[0-9]{1,2})?=)(-?\d+|"".*"")", RegexOptions.IgnoreCase).ToString();
				//add a zero to the parameters ex k20.1 -> k020.1
				parameter.parameter = Regex.Replace(parameter.parameter, @"[khmrnpstav]\D", new MatchEvaluator(zeroAppendEvaluator), RegexOptions.IgnoreCase);
				
				//remove the leading zeroes from the value if the number is an integer
				if(Regex.IsMatch(parameter.receivedValue, @"^0\d+$"))
					parameter.receivedValue = Int32.Parse(parameter.receivedValue).ToString();
			}
			else
			{
				//remove any false return query from p command ?X tag
				//(?s) sets s to true so [.] will match all characters even new line characters
				//look for ?b or b followed by 1 to 2 numbers, which may be followed by a decimal point and 1 to 2 numbers, followed by a non-digit character or the end of the string, and remove it
				foreach(Match returnQuery in Regex.Matches(parameter.receivedValue, 
				                                        @"(?s)(\?|b)[0-9]{1,2}(\.[0-9]{1,2})?(?=\D|$)",
				                                        RegexOptions.IgnoreCase))
				{
					// An empty match would make Replace throw, so empty matches are skipped.
					if(returnQuery.ToString() != "")
						parameter.receivedValue = parameter.receivedValue.Replace(returnQuery.ToString(), "");
				}

				//remove any false return query from section (including returned value) and subsequent
				//(?s) sets s to true so [.] will match all characters even new line characters
				foreach(Match subRoutine in Regex.Matches(parameter.receivedValue, 
				                                        @"(?s)\?l[0-9]{1,2}(\.[0-9]{1,2})?(?=\D|$)",
				                                        RegexOptions.IgnoreCase))
				{
					// Same empty-match guard as above, for echoed ?L section ids.
					if(subRoutine.ToString() != "")
						parameter.receivedValue = parameter.receivedValue.Replace(subRoutine.ToString(), "");
				}

				
				//remove end commands
				parameter.receivedValue = Regex.Replace(parameter.receivedValue, @"end(\.[0-9]{1,2})?", "", RegexOptions.IgnoreCase);
				
				//add a zero to the parameters ex x ij === x0 ij and k20.1 -> k020.1
				parameter.receivedValue = Regex.Replace(parameter.receivedValue, @"[khmrnpstav]\D", new MatchEvaluator(zeroAppendEvaluator), RegexOptions.IgnoreCase);
				
				//remove the returns
				parameter.receivedValue = Regex.Replace(parameter.receivedValue, @"\r", "");
				parameter.receivedValue = Regex.Replace(parameter.receivedValue, @"\n", "");
				// Upper-cased like the sent side, so a reply listed in lower or mixed case matches.
				parameter.receivedValue = Regex.Replace(parameter.receivedValue, @",", "").ToUpper();
			}
		}
		
		/// <summary>
		/// Compares with exact, case-sensitive string equality.
		/// </summary>
		private VerificationResult compareVerifiedParameters(List<VerifiedParameter> parameterList)
		{
			List<VerifiedParameter> failedParameters = new List<VerifiedParameter>();
			List<VerifiedParameter> passedParameters = new List<VerifiedParameter>();
			
			foreach(VerifiedParameter p in parameterList)
			{
				// If a reply never matched the parameter pattern, receivedValue is an empty
				// string, so that parameter fails.
				if(!p.sentValue.Equals(p.receivedValue))
					failedParameters.Add(p);
				else
					passedParameters.Add(p);
			}
		
			return new VerificationResult(passedParameters, failedParameters);
		}
		
		/// <summary>
		/// Puts a 0 before the last matched character. For example, "k2" becomes "k02" and "x "
		/// becomes "x0 ".
		/// </summary>
		private string zeroAppendEvaluator(Match m)
		{
			string value = m.ToString();
			return value.Insert(value.Length-1, "0");
		}
		
		/// <summary>
		/// Puts .1 before the final character, or before the last two for an x- match. For example,
		/// "m2 " becomes "m2.1 ".
		/// </summary>
		private string idAppendEvaluator(Match m)
		{
			string value = m.ToString();
			if(Regex.IsMatch(value, @"x-[^\.]", RegexOptions.IgnoreCase))
				value = value.Insert(value.Length - 2, ".1");
			else
				value = value.Insert(value.Length - 1, ".1");
			return value;
		}

		
		//EVENT HANDLERS
		private void verifyReceived(object sender, MessageEventArgs e)
		{
			// Runs on the connection's event thread. The lock keeps the += and the reset before each
			// query from interleaving.
			lock(_receivedLock)
				_receivedCode += e.Message;
		}
	}
}
