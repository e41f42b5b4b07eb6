// A plain stand-in of the NinjaTrader 8 platform (not the platform itself): the base of a script, its states,
// its series, and the platform's part that moves it through its states and hands it bars.
using System;
using System.Collections.Generic;
using System.Linq;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.NinjaScript.DrawingTools;

namespace NinjaTrader.NinjaScript
{
	/// <summary>
	/// The states the platform moves a script through.
	/// </summary>
	public enum State
	{
		SetDefaults,
		Configure,
		DataLoaded,
		Terminated
	}

	/// <summary>
	/// When OnBarUpdate runs: once a bar has closed, or on every tick as well.
	/// </summary>
	public enum Calculate
	{
		OnBarClose,
		OnEachTick
	}

	/// <summary>
	/// How many bars a series keeps.
	/// </summary>
	public enum MaximumBarsLookBack
	{
		Infinite
	}

	/// <summary>
	/// Marks a property as a parameter of the script.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class NinjaScriptPropertyAttribute : Attribute
	{
	}

	/// <summary>
	/// A value per bar, read bars-ago or by absolute bar index.
	/// </summary>
	public interface ISeries<T>
	{
		int Count { get; }

		T this[int barsAgo] { get; }

		T GetValueAt(int barIndex);

		bool IsValidDataPointAt(int barIndex);
	}

	/// <summary>
	/// A value per bar of the chart's series (BarsInProgress 0) that the script writes. A bar it has not
	/// written reads as the default value and is not a valid data point.
	/// </summary>
	public class Series<T> : ISeries<T>
	{
		private readonly NinjaScriptBase owner;
		private readonly List<T> values = new List<T>();
		private readonly List<bool> isSet = new List<bool>();

		public Series(NinjaScriptBase owner)
		{
			this.owner = owner;
		}

		public Series(NinjaScriptBase owner, MaximumBarsLookBack maximumBarsLookBack) : this(owner)
		{
		}

		public int Count
		{
			get { return owner.BarsArray[0].Count; }
		}

		public T this[int barsAgo]
		{
			get { return GetValueAt(Count - 1 - barsAgo); }
			set
			{
				int nIndex = Count - 1 - barsAgo;
				if (nIndex < 0 || nIndex >= Count)
					throw new ArgumentOutOfRangeException("barsAgo");
				while (values.Count <= nIndex)
				{
					values.Add(default(T));
					isSet.Add(false);
				}
				values[nIndex]	= value;
				isSet[nIndex]	= true;
			}
		}

		public T GetValueAt(int barIndex)
		{
			if (barIndex < 0 || barIndex >= Count)
				throw new ArgumentOutOfRangeException("barIndex");
			return barIndex < values.Count ? values[barIndex] : default(T);
		}

		public bool IsValidDataPointAt(int barIndex)
		{
			return barIndex >= 0 && barIndex < isSet.Count && isSet[barIndex];
		}
	}

	/// <summary>
	/// The base of every script: its state, its bars and drawings, and the platform's part that drives it.
	/// </summary>
	public class NinjaScriptBase
	{
		public NinjaScriptBase()
		{
			BarsArray	= new List<Bars>();
			DrawObjects	= new Dictionary<string, DrawingTool>();
		}

		public State State
		{ get; private set; }

		public string Name
		{ get; set; }

		public string Description
		{ get; set; }

		public Calculate Calculate
		{ get; set; }

		public bool IsSuspendedWhileInactive
		{ get; set; }

		/// <summary>
		/// Why the licence check refused the script; null while it has not refused.
		/// </summary>
		public string LicenseError
		{ get; private set; }

		/// <summary>
		/// The script's bar series: the chart's own first, handed in by the platform, then those it adds.
		/// </summary>
		public List<Bars> BarsArray
		{ get; private set; }

		public int BarsInProgress
		{ get; private set; }

		public bool IsFirstTickOfBar
		{ get; private set; }

		public Bars Bars
		{
			get { return BarsArray[BarsInProgress]; }
		}

		public BarsPeriod BarsPeriod
		{
			get { return Bars.BarsPeriod; }
		}

		public int CurrentBar
		{
			get { return Bars.Count - 1; }
		}

		public int[] CurrentBars
		{
			get { return BarsArray.Select(bars => bars.Count - 1).ToArray(); }
		}

		public ISeries<DateTime> Time
		{
			get { return Bars.Time; }
		}

		public ISeries<double> High
		{
			get { return Bars.High; }
		}

		public ISeries<double> Low
		{
			get { return Bars.Low; }
		}

		public ISeries<double> Close
		{
			get { return Bars.Close; }
		}

		public Instrument Instrument
		{ get; set; }

		public double TickSize
		{
			get { return Instrument.MasterInstrument.TickSize; }
		}

		/// <summary>
		/// The drawings of the script, one per tag.
		/// </summary>
		public Dictionary<string, DrawingTool> DrawObjects
		{ get; private set; }

		/// <summary>
		/// Moves the script to a state. A script whose licence was refused goes to no state but Terminated.
		/// </summary>
		public void SetState(State state)
		{
			if (LicenseError != null && state != State.Terminated)
				throw new InvalidOperationException(LicenseError);
			State = state;
			OnStateChange();
		}

		/// <summary>
		/// Adds a bar to a series and runs OnBarUpdate for it as its first tick.
		/// </summary>
		public void AddBar(int barsInProgress, DateTime time, double open, double high, double low, double close, double volume, bool isFirstBarOfSession)
		{
			BarsArray[barsInProgress].Add(new Bar { Time = time, Open = open, High = high, Low = low, Close = close, Volume = volume, IsFirstBarOfSession = isFirstBarOfSession });
			Update(barsInProgress, true);
		}

		/// <summary>
		/// Adds a tick to the last bar of a series. OnBarUpdate runs for it unless the script calculates on bar close.
		/// </summary>
		public void AddTick(int barsInProgress, double price, double volume)
		{
			Bars bars	= BarsArray[barsInProgress];
			Bar bar		= bars[bars.Count - 1];
			bar.High	= Math.Max(bar.High, price);
			bar.Low		= Math.Min(bar.Low, price);
			bar.Close	= price;
			bar.Volume	+= volume;
			if (Calculate != Calculate.OnBarClose)
				Update(barsInProgress, false);
		}

		private void Update(int barsInProgress, bool isFirstTickOfBar)
		{
			BarsInProgress		= barsInProgress;
			IsFirstTickOfBar	= isFirstTickOfBar;
			OnBarUpdate();
		}

		protected virtual void OnStateChange()
		{
		}

		protected virtual void OnBarUpdate()
		{
		}

		protected void AddDataSeries(BarsPeriodType barsPeriodType, int barsPeriodValue)
		{
			BarsArray.Add(new Bars(new BarsPeriod { BarsPeriodType = barsPeriodType, Value = barsPeriodValue }));
		}

		/// <summary>
		/// The platform's licence check. This stand-in has no licence server to ask, so it refuses every product.
		/// </summary>
		protected void VendorLicense(string vendorName, string productName, string url, string email)
		{
			LicenseError = productName + " of " + vendorName + " is not licensed on this machine (" + url + ", " + email + ").";
			Log(LicenseError, LogLevel.Error);
		}

		/// <summary>
		/// Writes the message to the console, which stands for the platform's log.
		/// </summary>
		public void Log(string message, LogLevel logLevel)
		{
			Console.WriteLine(logLevel + ": " + message);
		}

		/// <summary>
		/// There is no sound device: the sound file is written to the console.
		/// </summary>
		public void PlaySound(string fileName)
		{
			Console.WriteLine("PlaySound: " + fileName);
		}
	}
}
