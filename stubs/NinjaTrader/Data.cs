// A plain stand-in of the NinjaTrader 8 platform (not the platform itself): bars as the platform keeps them.
using System;
using System.Collections.Generic;
using NinjaTrader.NinjaScript;

namespace NinjaTrader.Data
{
	/// <summary>
	/// The unit a bar's length is counted in.
	/// </summary>
	public enum BarsPeriodType
	{
		Minute
	}

	/// <summary>
	/// The length of one bar: a unit and a count of it.
	/// </summary>
	public class BarsPeriod
	{
		public BarsPeriodType BarsPeriodType
		{ get; set; }

		public int Value
		{ get; set; }
	}

	/// <summary>
	/// One bar. The last bar of a series may still change while its ticks come in.
	/// </summary>
	public class Bar
	{
		public DateTime Time
		{ get; set; }

		public double Open
		{ get; set; }

		public double High
		{ get; set; }

		public double Low
		{ get; set; }

		public double Close
		{ get; set; }

		public double Volume
		{ get; set; }

		public bool IsFirstBarOfSession
		{ get; set; }
	}

	/// <summary>
	/// A series of bars of one period, oldest first, with its prices as series.
	/// </summary>
	public class Bars
	{
		private readonly List<Bar> bars = new List<Bar>();

		public Bars(BarsPeriod barsPeriod)
		{
			BarsPeriod	= barsPeriod;
			Time		= new BarsSeries<DateTime>(this, bar => bar.Time);
			High		= new BarsSeries<double>(this, bar => bar.High);
			Low			= new BarsSeries<double>(this, bar => bar.Low);
			Close		= new BarsSeries<double>(this, bar => bar.Close);
			Volume		= new BarsSeries<double>(this, bar => bar.Volume);
		}

		public BarsPeriod BarsPeriod
		{ get; private set; }

		public ISeries<DateTime> Time
		{ get; private set; }

		public ISeries<double> High
		{ get; private set; }

		public ISeries<double> Low
		{ get; private set; }

		public ISeries<double> Close
		{ get; private set; }

		public ISeries<double> Volume
		{ get; private set; }

		public int Count
		{
			get { return bars.Count; }
		}

		public Bar this[int barIndex]
		{
			get { return bars[barIndex]; }
		}

		/// <summary>
		/// Whether the bar at the index opens its session.
		/// </summary>
		public bool IsFirstBarOfSessionByIndex(int barIndex)
		{
			return bars[barIndex].IsFirstBarOfSession;
		}

		public void Add(Bar bar)
		{
			bars.Add(bar);
		}
	}

	/// <summary>
	/// One value of every bar, read bars-ago or by absolute index.
	/// </summary>
	public class BarsSeries<T> : ISeries<T>
	{
		private readonly Bars bars;
		private readonly Func<Bar, T> select;

		public BarsSeries(Bars bars, Func<Bar, T> select)
		{
			this.bars	= bars;
			this.select	= select;
		}

		public int Count
		{
			get { return bars.Count; }
		}

		public T this[int barsAgo]
		{
			get { return GetValueAt(bars.Count - 1 - barsAgo); }
		}

		public T GetValueAt(int barIndex)
		{
			return select(bars[barIndex]);
		}

		public bool IsValidDataPointAt(int barIndex)
		{
			return barIndex >= 0 && barIndex < bars.Count;
		}
	}
}
