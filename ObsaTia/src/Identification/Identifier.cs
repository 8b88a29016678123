using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

using ObsaTia.Communication;

namespace ObsaTia.Identification
{
	/// <summary>
	/// Collects replies in a shared buffer through dataReceived, so only one of these methods
	/// should run at a time.
	/// </summary>
	public class Identifier
	{
		StringBuilder _buffer = new StringBuilder();
		/// <summary>
		/// The order matters: ?1000 is last, so its reply and comments follow every other response.
		/// </summary>
		string[] _downloadQueries = {"?87","%87","p0","?p","s0","?s","a0","?a","r0","?r","n0","?n","m0","?m","v0","?v","t0","?t", "?1000"};
		
		public Identifier ()
		{
		}

		
		public MotorId identify(int ID, ConnectionObject connectionObject)
		{
			connectionObject.dataReady += dataReceived;
			
			_buffer.Clear();
			
			try{
				// Any failed query returns an N/A id with unknown model, type and generation. The
				// replies already received are thrown away.
				connectionObject.sendWithTimeout("?85." + ID.ToString(), 2500);
				connectionObject.sendWithTimeout("?86." + ID.ToString(), 2500);
				connectionObject.sendWithTimeout("?87." + ID.ToString(), 2500);
			}
			catch{
				connectionObject.dataReady -= dataReceived;
				return new MotorId("N/A", MotorModel.UNKNOWN, MotorType.UNKNOWN, MotorGeneration.UNKNOWN);
			}
			
			// Gives late replies time to arrive before the handler is detached.
			Thread.Sleep(500);
			
			//remove the data received event
			connectionObject.dataReady -= dataReceived;
			
			//the following steps computes and analyses the response the motor has given. The process can be summarised as follows:
			//1) analyseHeader(clean to only get actual responses to our queries)
			//2) Use regular expression matches to find what the response is, to determine
			//	 the generation, type and model of the motor
			
			//remove unnecessary responses and use model and generation
			//define the type variables
			return analyseResponse();
		}
		
		public string getFirmware(int ID, ConnectionObject connectionObject)
		{
			connectionObject.dataReady += dataReceived;
			
			_buffer.Clear();
			
			// A timeout here throws and leaves the handler attached.
			connectionObject.sendWithTimeout("?85." + ID.ToString(), 5000);//we try a high timeout since we expect to get a response anyway and transmisison errors could happen			
			
			connectionObject.dataReady -= dataReceived;
			
			//analyse for the firmware version
			Match m;
			//capture from the : to the # exclusive
			if((m = Regex.Match(_buffer.ToString(), @"(?<=:).*(?=#)", RegexOptions.IgnoreCase)).Success)
				return m.ToString();
			
			// Returns null when the reply has no :...# firmware text.
			return null;
		}
		
		//look for previous queries and use the response if identified
		//default queries profile: id, serial, p, s, a, r, n, m, v, t, 
		public string downloadParameters(int ID, ConnectionObject connectionObject)
		{
			connectionObject.dataReady += dataReceived;
			
			_buffer.Clear();//just in case a call from another view has added something to the buffer
			
			foreach(string query in _downloadQueries)
			{
				//for adding comments right after b100 (since the download query responds right after l100 and the comment is then placed at the end)
				if(Regex.IsMatch(query, @"\?1000"))
					_buffer.Append("\r\nb100\r\nl100\r\n");
				
				//send the queries and read the responses from the buffer
				try{
					// Each query is sent as query.ID, for example ?p.5.
					connectionObject.sendWithTimeout(query + "." + ID.ToString(), 2000); // 2 seconds since we are unsure about d and c
					Thread.Sleep(250); //sleep for a bit so we can wait until a transmission error sends off
				}
				catch(Exception) {}// we ignore fails in the read, since some of the queries may not be available
			}

			//clean the buffer
			string tempBuf = _buffer.ToString();
					
			//get the comments part out of the routine so we can compute and clean the steps later(could have problems with regex anyway!)
			string comment = Regex.Match(tempBuf, @"(?s)(?<=\?1000\.\d{1,2}).*- Total \d+ steps -", RegexOptions.IgnoreCase).ToString();
			// The comment block is taken out before the query echoes are removed, then added back
			// at the end.
			if(comment.Length > 0)
				tempBuf = tempBuf.Replace(comment, "");
			
			//clean the queries leaving just their responses
			//clean all the \r's etc
			foreach(string query in _downloadQueries)
			{
				string c = query + "." + ID.ToString();
				c = Regex.Replace(c, @"\?", @"\?");//replace ? with //?
				c = Regex.Replace(c, @"\.", @"\.");//replace . with //.
				// The lookahead keeps echoes that are followed by '=', so lines that carry values
				// survive.
				c += @"(?!=)";
				//clean the buffer
				tempBuf = Regex.Replace(tempBuf, c, "", RegexOptions.IgnoreCase);
			}

			//clean and fill the comments, this is done after the motor has answered to the download queries so the comments can go at the end, the k response and the last end
			string cleanComment = comment;
			
			//clean routines that do not have an end command
			foreach(Match routine in Regex.Matches(comment, @"(?s)[bl]\d{1,2}(\.\d{1,2})?\D.*?(?=([^cj][bl]\d{1,2})|(- Total \d+ steps -))", RegexOptions.IgnoreCase))
			{
				// A routine with no end gets END.<ID> added, after its trailing newlines are
				// trimmed.
				if(!Regex.IsMatch(routine.ToString(), @"end", RegexOptions.IgnoreCase))
				{
					//this throws out downloads where there is a l99 command with brakes near the the end of the download, it seems to fix the issue
					string temp = Regex.Replace(routine.ToString(), @"(\r\n?)+$", "");
					
					cleanComment = cleanComment.Replace(routine.ToString(), temp + "\r\nEND." + ID.ToString() +"\r\n");
				}
			}
			
			cleanComment = Regex.Replace(cleanComment, @"- Total \d+ steps -", "", RegexOptions.IgnoreCase);
			
			cleanComment += "\r\n$";
			
			//finally remove the event handler for receiving data
			connectionObject.dataReady -= dataReceived;
			
			tempBuf += cleanComment;
			// Three or more CRLFs in a row become a single one.
			tempBuf = Regex.Replace(tempBuf, @"(\r\n){3,}", "\r\n");
			
			return tempBuf;			
		}
						
		//Analyses the given header and returns a MotorID object instance containing the necessary parameters
		private MotorId analyseResponse()
		{//?85.50 :CM2.5.2.1.3#
			// Fields that no reply sets keep their default enum values.
			MotorId motorId = new MotorId ();//interpreted motor id from .60+ buffer
			
			// k3 is read before k2 because model 97 can only be told apart by speed: 3000 or 5000.
			int speed = -1; //variable used to determine the CM-C-23L motors
			//find operative mode from firmware res ponse :CM1.2.2.2.0#
			//a non-null match is a successful match, a null match is an unsuccessful match
			if(Regex.IsMatch(_buffer.ToString(), @"CM1", RegexOptions.IgnoreCase))
				motorId.generation = MotorGeneration.CM1;
			else if(Regex.IsMatch(_buffer.ToString(), @"CM2", RegexOptions.IgnoreCase))
				motorId.generation = MotorGeneration.CM2;
			
			Match match;
			//find speed in k3
			if((match = Regex.Match(_buffer.ToString(), @"k3\.[0-9]+=[0-9]+", RegexOptions.IgnoreCase)).Success)
				speed = Int32.Parse(match.ToString().Split('=')[1]);
			
			//find model
			//search for k2
			if((match = Regex.Match(_buffer.ToString(), @"k2\.[0-9]+=[0-9]+", RegexOptions.IgnoreCase)).Success)
			{
				int k2 = Int32.Parse(match.ToString().Split('=')[1]);
				switch(k2)
				{
					case 83:
						motorId.model = MotorModel.CM2_C_56B20A;
						break;
					case 87:
						motorId.model = MotorModel.CM2_C_60A10A;
						break;
					case 97:
						if(speed == 3000)
							motorId.model = MotorModel.CM2_C_56B10A;
						else if(speed == 5000)
							motorId.model = MotorModel.CM2_C_60A40A;
						break;
					default:
						motorId.model = MotorModel.UNKNOWN;
						break;
				}
			}
			
			// When k4 is present, it overrides any model chosen from k2.
			if((match = Regex.Match(_buffer.ToString(), @"k4\.[0-9]+=[0-9]+", RegexOptions.IgnoreCase)).Success)
			{
				int k4 = Int32.Parse(match.ToString().Split('=')[1]);
				switch (k4)
				{
					case 50:
						motorId.model = MotorModel.CM1_C_11S30;
						break;
					case 65:
						motorId.model = MotorModel.CM1_C_11L30;
						break;
					case 60:
						motorId.model = MotorModel.CM1_C_17S30;
						break;
					case 110:
						motorId.model = MotorModel.CM1_C_17L30;
						break;
					case 120:
						motorId.model = MotorModel.CM1_C_23S30;
						break;
					case 180:
						motorId.model = MotorModel.CM1_C_23L20;
						break;
					default:
						motorId.model = MotorModel.UNKNOWN;
						break;
				}
			}
			
			//CM2
			//search for k16
			if((match = Regex.Match(_buffer.ToString(), @"k16\.[0-9]+=[0-9]+", RegexOptions.IgnoreCase)).Success)
			{
				//get the value of k16
				int k16 = Int32.Parse(match.ToString().Split('=')[1]);
				
				switch (k16)
				{
					case 0:
						motorId.type = MotorType.P_TYPE;
						break;
					case 2:
						motorId.type = MotorType.C_TYPE;
						break;
					case 3:
						motorId.type = MotorType.R_TYPE;
						break;
					default:
						break;
				}
			}
			
			
			//assign the firmware
			//capture from the : to the # exclusive
			if((match = Regex.Match(_buffer.ToString(), @"(?<=:).*(?=#)", RegexOptions.IgnoreCase)).Success)
				motorId.firmware = match.ToString();
			else
				motorId.firmware = "UNKNOWN";
			
			//look for a part number name PN.147456=CM1-C-23S30.7
			if((match = Regex.Match(_buffer.ToString(), @"PN\.[0-9]+=(.+)(?:(?!\r))", RegexOptions.IgnoreCase)).Success)
			{
				string partNumber = match.ToString().Split('=')[1];
				partNumber = partNumber.Replace("\r", "");
				motorId.PartNumber = partNumber;
			}
			else
				motorId.PartNumber = "";
			
			return motorId;
		}
		
		public void dataReceived(object sender, MessageEventArgs e)
		{
			_buffer.Append(e.Message);
		}
	}
}
