using System;

namespace ObsaTia.Compilation
{
	//CompileException - The compile exception class, if the a syntax error occurs, it throws a CompileException
	public class CompileException: Exception
	{
		/// <summary>
		/// These public fields shadow nothing. Exception.Message is never set, so it keeps the
		/// default text.
		/// </summary>
		public string message;
		public string heading;
		public int index;
		
		public CompileException ()
		{
		}
		
		public CompileException (string message, string heading, int index)
		{
			this.heading = heading;
			this.message = message;
			this.index = index;
		}
	}
}
