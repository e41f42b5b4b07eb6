// A plain stand-in of the NinjaTrader 8 platform (not the platform itself): the instrument and log types
// that src/QuameVan.cs calls.
using System;

namespace NinjaTrader.Cbi
{
	/// <summary>
	/// How serious a log entry is.
	/// </summary>
	public enum LogLevel
	{
		Warning,
		Error
	}

	/// <summary>
	/// The instrument a script runs on.
	/// </summary>
	public class Instrument
	{
		public MasterInstrument MasterInstrument
		{ get; set; }
	}

	/// <summary>
	/// What is common to every contract of an instrument: here its tick size.
	/// </summary>
	public class MasterInstrument
	{
		public double TickSize
		{ get; set; }

		/// <summary>
		/// Rounds a price to the nearest whole tick. Example: a tick size of 0.25 turns 104.28 into 104.25.
		/// </summary>
		public double RoundToTickSize(double price)
		{
			return Math.Round(price / TickSize) * TickSize;
		}
	}
}
