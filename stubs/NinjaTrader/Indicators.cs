// A plain stand-in of the NinjaTrader 8 platform (not the platform itself): the indicator base, with its plots
// and chart, and the MAX, MIN, EMA, RSI and VOL indicators, computed from the bars.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;

namespace NinjaTrader.NinjaScript.Indicators
{
	/// <summary>
	/// The base of an indicator: its plots and their values, and the chart it is drawn on, which the platform
	/// hands in. RenderTarget and OnRender belong to the platform's Direct2D renderer, which is not rebuilt.
	/// </summary>
	public class Indicator : NinjaScriptBase
	{
		private readonly Dictionary<Tuple<object, string>, object> indicators = new Dictionary<Tuple<object, string>, object>();
		private SharpDX.Direct2D1.RenderTarget renderTarget;

		public Indicator()
		{
			Plots		= new List<Plot>();
			Values		= new List<Series<double>>();
			PlotBrushes	= new List<Series<Brush>>();
		}

		public bool IsOverlay
		{ get; set; }

		public bool DisplayInDataBox
		{ get; set; }

		public bool DrawOnPricePanel
		{ get; set; }

		public bool DrawHorizontalGridLines
		{ get; set; }

		public bool DrawVerticalGridLines
		{ get; set; }

		public bool PaintPriceMarkers
		{ get; set; }

		public ScaleJustification ScaleJustification
		{ get; set; }

		public bool ArePlotsConfigurable
		{ get; set; }

		public bool IsAutoScale
		{ get; set; }

		public List<Plot> Plots
		{ get; private set; }

		public List<Series<double>> Values
		{ get; private set; }

		/// <summary>
		/// A brush per plot and bar, in place of the plot's own brush.
		/// </summary>
		public List<Series<Brush>> PlotBrushes
		{ get; private set; }

		/// <summary>
		/// The background of the chart behind the indicator.
		/// </summary>
		public Brush BackBrush
		{ get; set; }

		public ChartControl ChartControl
		{ get; set; }

		public ChartBars ChartBars
		{ get; set; }

		public ChartPanel ChartPanel
		{ get; set; }

		/// <summary>
		/// The renderer's target. Each new one is handed on to OnRenderTargetChanged.
		/// </summary>
		public SharpDX.Direct2D1.RenderTarget RenderTarget
		{
			get { return renderTarget; }
			set
			{
				renderTarget = value;
				OnRenderTargetChanged();
			}
		}

		protected void AddPlot(Stroke stroke, PlotStyle plotStyle, string name)
		{
			Plots.Add(new Plot(stroke, plotStyle, name));
			Values.Add(new Series<double>(this));
			PlotBrushes.Add(new Series<Brush>(this));
		}

		protected void AddPlot(Brush brush, string name)
		{
			AddPlot(new Stroke(brush, 1), PlotStyle.Line, name);
		}

		/// <summary>
		/// Called by the renderer to draw the indicator. The plots themselves are drawn by the renderer.
		/// </summary>
		protected virtual void OnRender(ChartControl chartControl, ChartScale chartScale)
		{
		}

		public virtual void OnRenderTargetChanged()
		{
		}

		public MAX MAX(ISeries<double> input, int period)
		{
			return Cached(input, "MAX" + period, () => new MAX(input, period));
		}

		public MIN MIN(ISeries<double> input, int period)
		{
			return Cached(input, "MIN" + period, () => new MIN(input, period));
		}

		/// <summary>
		/// An EMA of the closes of the series in progress.
		/// </summary>
		public EMA EMA(int period)
		{
			return Cached(Close, "EMA" + period, () => new EMA(Close, period));
		}

		/// <summary>
		/// An RSI of the closes of the series in progress. The smoothing shapes only the platform's average
		/// plot of the RSI, which nothing here reads.
		/// </summary>
		public RSI RSI(int period, int smooth)
		{
			return Cached(Close, "RSI" + period, () => new RSI(Close, period));
		}

		/// <summary>
		/// The volume of the series in progress.
		/// </summary>
		public VOL VOL()
		{
			return Cached(Bars.Volume, "VOL", () => new VOL(Bars.Volume));
		}

		/// <summary>
		/// One indicator per input and parameters, kept as the platform keeps them, so that its values are
		/// computed once.
		/// </summary>
		private T Cached<T>(object input, string key, Func<T> create)
		{
			object indicator;
			Tuple<object, string> tKey = Tuple.Create(input, key);
			if (!indicators.TryGetValue(tKey, out indicator))
				indicators[tKey] = indicator = create();
			return (T)indicator;
		}
	}

	/// <summary>
	/// A value per bar computed from an input series. The values of finished bars are kept; the last bar may
	/// still change with its ticks, so its value is computed each time it is read.
	/// </summary>
	public abstract class CalculatedSeries : ISeries<double>
	{
		private readonly List<double> values = new List<double>();

		protected CalculatedSeries(ISeries<double> input)
		{
			Input = input;
		}

		protected ISeries<double> Input
		{ get; private set; }

		public int Count
		{
			get { return Input.Count; }
		}

		public double this[int barsAgo]
		{
			get { return GetValueAt(Input.Count - 1 - barsAgo); }
		}

		public double GetValueAt(int barIndex)
		{
			while (values.Count < barIndex)
				values.Add(Compute(values.Count));
			return barIndex < values.Count ? values[barIndex] : Compute(barIndex);
		}

		public bool IsValidDataPointAt(int barIndex)
		{
			return Input.IsValidDataPointAt(barIndex);
		}

		/// <summary>
		/// The value at a bar, when the values of all the bars before it can be read.
		/// </summary>
		protected abstract double Compute(int barIndex);

		/// <summary>
		/// The input values of the last period bars up to the bar, fewer at the start of the series.
		/// </summary>
		protected IEnumerable<double> Window(int barIndex, int period)
		{
			int nFirst = Math.Max(0, barIndex - period + 1);
			return Enumerable.Range(nFirst, barIndex - nFirst + 1).Select(i => Input.GetValueAt(i));
		}
	}

	/// <summary>
	/// The highest input value of the last period bars.
	/// </summary>
	public class MAX : CalculatedSeries
	{
		private readonly int nPeriod;

		public MAX(ISeries<double> input, int period) : base(input)
		{
			nPeriod = period;
		}

		protected override double Compute(int barIndex)
		{
			return Window(barIndex, nPeriod).Max();
		}
	}

	/// <summary>
	/// The lowest input value of the last period bars.
	/// </summary>
	public class MIN : CalculatedSeries
	{
		private readonly int nPeriod;

		public MIN(ISeries<double> input, int period) : base(input)
		{
			nPeriod = period;
		}

		protected override double Compute(int barIndex)
		{
			return Window(barIndex, nPeriod).Min();
		}
	}

	/// <summary>
	/// The exponential moving average: each value moves 2 / (period + 1) of the way to the input.
	/// </summary>
	public class EMA : CalculatedSeries
	{
		private readonly double dWeight;

		public EMA(ISeries<double> input, int period) : base(input)
		{
			dWeight = 2.0 / (period + 1);
		}

		protected override double Compute(int barIndex)
		{
			if (barIndex == 0)
				return Input.GetValueAt(0);
			return GetValueAt(barIndex - 1) + dWeight * (Input.GetValueAt(barIndex) - GetValueAt(barIndex - 1));
		}
	}

	/// <summary>
	/// The relative strength index, 0 to 100, from the average rise and fall of the input over the period.
	/// The averages are plain over the first bars and Wilder's smoothing after that.
	/// </summary>
	public class RSI : CalculatedSeries
	{
		private readonly MoveAverage avgUp;
		private readonly MoveAverage avgDown;

		public RSI(ISeries<double> input, int period) : base(input)
		{
			avgUp	= new MoveAverage(input, period, 1);
			avgDown	= new MoveAverage(input, period, -1);
		}

		public ISeries<double> Default
		{
			get { return this; }
		}

		protected override double Compute(int barIndex)
		{
			double dUp		= avgUp.GetValueAt(barIndex);
			double dDown	= avgDown.GetValueAt(barIndex);
			if (dDown == 0)
				return dUp == 0 ? 50 : 100;
			return 100 - 100 / (1 + dUp / dDown);
		}

		/// <summary>
		/// The average move of the input in one direction (1 up, -1 down) over the period.
		/// </summary>
		private class MoveAverage : CalculatedSeries
		{
			private readonly int nPeriod;
			private readonly int nDirection;

			public MoveAverage(ISeries<double> input, int period, int direction) : base(input)
			{
				nPeriod		= period;
				nDirection	= direction;
			}

			protected override double Compute(int barIndex)
			{
				if (barIndex == 0)
					return 0;
				double dMove	= Math.Max(0, nDirection * (Input.GetValueAt(barIndex) - Input.GetValueAt(barIndex - 1)));
				int nCount		= Math.Min(barIndex, nPeriod);
				return (GetValueAt(barIndex - 1) * (nCount - 1) + dMove) / nCount;
			}
		}
	}

	/// <summary>
	/// The volume of each bar.
	/// </summary>
	public class VOL : CalculatedSeries
	{
		public VOL(ISeries<double> volume) : base(volume)
		{
		}

		protected override double Compute(int barIndex)
		{
			return Input.GetValueAt(barIndex);
		}
	}
}
