// A plain stand-in of the NinjaTrader 8 platform (not the platform itself): plots, strokes, fonts, brush
// strings, the pixel and brush conversions, and the attributes its property grid reads.
using System;
using System.Windows;
using System.Windows.Media;
using SharpDX.Mathematics.Interop;

namespace NinjaTrader.Gui
{
	public enum DashStyleHelper
	{
		Solid,
		Dash,
		DashDot,
		Dot
	}

	public enum PlotStyle
	{
		Line,
		Block,
		Cross
	}

	/// <summary>
	/// A brush with a dash style and a width.
	/// </summary>
	public class Stroke
	{
		public Stroke(Brush brush, DashStyleHelper dashStyleHelper, float width)
		{
			Brush			= brush;
			DashStyleHelper	= dashStyleHelper;
			Width			= width;
		}

		public Stroke(Brush brush, float width) : this(brush, DashStyleHelper.Solid, width)
		{
		}

		public Brush Brush
		{ get; set; }

		public DashStyleHelper DashStyleHelper
		{ get; set; }

		public float Width
		{ get; set; }
	}

	/// <summary>
	/// How one plot of an indicator is drawn.
	/// </summary>
	public class Plot : Stroke
	{
		public Plot(Stroke stroke, PlotStyle plotStyle, string name) : base(stroke.Brush, stroke.DashStyleHelper, stroke.Width)
		{
			PlotStyle	= plotStyle;
			Name		= name;
		}

		public PlotStyle PlotStyle
		{ get; set; }

		public string Name
		{ get; set; }
	}

	/// <summary>
	/// Turns brushes into strings to save them with a workspace, and back, through WPF's own BrushConverter.
	/// </summary>
	public static class Serialize
	{
		public static string BrushToString(Brush brush)
		{
			return new BrushConverter().ConvertToInvariantString(brush);
		}

		public static Brush StringToBrush(string value)
		{
			return (Brush)new BrushConverter().ConvertFromInvariantString(value);
		}
	}

	/// <summary>
	/// The place of a property category in the property grid.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class CategoryOrderAttribute : Attribute
	{
		public CategoryOrderAttribute(string category, int order)
		{
			Category	= category;
			Order		= order;
		}

		public string Category
		{ get; private set; }

		public int Order
		{ get; private set; }
	}

	/// <summary>
	/// The editor the property grid uses for a property, named by its type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class PropertyEditorAttribute : Attribute
	{
		public PropertyEditorAttribute(string editorType)
		{
			EditorType = editorType;
		}

		public string EditorType
		{ get; private set; }

		public string Filter
		{ get; set; }
	}
}

namespace NinjaTrader.Gui.Tools
{
	/// <summary>
	/// A font family and size, bold or not.
	/// </summary>
	public class SimpleFont
	{
		public SimpleFont(string family, double size)
		{
			Family	= family;
			Size	= size;
		}

		public string Family
		{ get; set; }

		public double Size
		{ get; set; }

		public bool Bold
		{ get; set; }
	}

	/// <summary>
	/// Conversions between WPF and the Direct2D renderer.
	/// </summary>
	public static class ChartingExtensions
	{
		/// <summary>
		/// Device-independent units to device pixels across, by the scale of the presentation source.
		/// Example: 280 at 150% scaling gives 420. Without a source the scale is 1.
		/// </summary>
		public static int ConvertToHorizontalPixels(this double value, PresentationSource presentationSource)
		{
			return (int)Math.Round(value * (presentationSource == null ? 1 : presentationSource.CompositionTarget.TransformToDevice.M11));
		}

		/// <summary>
		/// Device-independent units to device pixels down, by the scale of the presentation source.
		/// </summary>
		public static int ConvertToVerticalPixels(this double value, PresentationSource presentationSource)
		{
			return (int)Math.Round(value * (presentationSource == null ? 1 : presentationSource.CompositionTarget.TransformToDevice.M22));
		}

		/// <summary>
		/// A Direct2D brush of the render target with the colour and opacity of a WPF solid colour brush.
		/// </summary>
		public static SharpDX.Direct2D1.Brush ToDxBrush(this Brush brush, SharpDX.Direct2D1.RenderTarget renderTarget)
		{
			Color color = ((SolidColorBrush)brush).Color;
			return new SharpDX.Direct2D1.SolidColorBrush(renderTarget, new RawColor4(color.R / 255f, color.G / 255f, color.B / 255f, color.A / 255f * (float)brush.Opacity));
		}
	}
}

namespace NinjaTrader.Gui.Chart
{
	public enum ScaleJustification
	{
		Right
	}

	/// <summary>
	/// Settings of a chart.
	/// </summary>
	public class ChartControlProperties
	{
		/// <summary>
		/// The room right of the last bar, in pixels.
		/// </summary>
		public int BarMarginRight
		{ get; set; }
	}

	/// <summary>
	/// The bars of a series as a chart shows them: the series and the first and last bar on screen.
	/// </summary>
	public class ChartBars
	{
		public Data.Bars Bars
		{ get; set; }

		public int FromIndex
		{ get; set; }

		public int ToIndex
		{ get; set; }
	}

	/// <summary>
	/// The place of a chart panel on the chart, in pixels.
	/// </summary>
	public class ChartPanel
	{
		public int X
		{ get; set; }

		public int Y
		{ get; set; }

		public int W
		{ get; set; }

		public int H
		{ get; set; }
	}

	/// <summary>
	/// The price scale of a panel: the prices at its top and bottom and its height in pixels.
	/// </summary>
	public class ChartScale
	{
		public double MaxValue
		{ get; set; }

		public double MinValue
		{ get; set; }

		public int Height
		{ get; set; }

		/// <summary>
		/// Example: a scale from 100 to 110 over 200 pixels puts 105 at Y 100.
		/// </summary>
		public int GetYByValue(double value)
		{
			return (int)Math.Round((MaxValue - value) / (MaxValue - MinValue) * Height);
		}

		public double GetValueByY(float y)
		{
			return MaxValue - y / Height * (MaxValue - MinValue);
		}
	}

	/// <summary>
	/// The chart, a WPF element. Its slots are the places of bars from the left edge, BarDistance pixels apart;
	/// ChartBars is the chart's own series as it is on screen.
	/// </summary>
	public class ChartControl : FrameworkElement
	{
		public ChartControl()
		{
			Properties = new ChartControlProperties();
		}

		public ChartControlProperties Properties
		{ get; private set; }

		public ChartBars ChartBars
		{ get; set; }

		public double BarWidth
		{ get; set; }

		public float BarDistance
		{ get; set; }

		public PresentationSource PresentationSource
		{
			get { return PresentationSource.FromVisual(this); }
		}

		/// <summary>
		/// The X of a bar index; an index past the last bar lies further right, in the margin.
		/// </summary>
		public int GetXByBarIndex(ChartBars chartBars, int barIndex)
		{
			return (int)Math.Round((barIndex - chartBars.FromIndex) * BarDistance);
		}

		public double GetSlotIndexByX(int x)
		{
			return ChartBars.FromIndex + x / BarDistance;
		}

		/// <summary>
		/// The time of the bar in a slot; a slot past the last bar gives the last bar's time.
		/// </summary>
		public DateTime GetTimeBySlotIndex(int slotIndex)
		{
			Data.Bars bars = ChartBars.Bars;
			return bars.Time.GetValueAt(Math.Min(slotIndex, bars.Count - 1));
		}
	}
}
