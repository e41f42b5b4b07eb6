// The platform's part, up to the licence check: it creates QuameVan and moves it to State.SetDefaults. As the
// platform does with a script that is not licensed, it stops there, prints the refusal and ends the script.
using System;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.Indicators.OBVIVAN;

namespace Example
{
	public static class Program
	{
		public static int Main()
		{
			QuameVan indicator = new QuameVan();
			indicator.SetState(State.SetDefaults);
			Console.WriteLine("Not started: " + indicator.LicenseError);
			indicator.SetState(State.Terminated);
			return 1;
		}
	}
}
