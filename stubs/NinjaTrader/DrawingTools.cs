// A plain stand-in of the NinjaTrader 8 platform (not the platform itself): drawing objects, kept one per tag on
// the script as a chart keeps them. Drawing them on screen is the renderer's work, which is not rebuilt.
using System;
using System.Windows;
using System.Windows.Media;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Tools;

namespace NinjaTrader.NinjaScript.DrawingTools
{
	/// <summary>
	/// A point of a drawing: a time and a price.
	/// </summary>
	public class ChartAnchor
	{
		public ChartAnchor(DateTime time, double price)
		{
			Time	= time;
			Price	= price;
		}

		public DateTime Time
		{ get; private set; }

		public double Price
		{ get; private set; }
	}

	/// <summary>
	/// A drawing with its tag and its anchors.
	/// </summary>
	public abstract class DrawingTool
	{
		public string Tag
		{ get; set; }

		public bool IsAutoScale
		{ get; set; }

		public ChartAnchor StartAnchor
		{ get; set; }

		public ChartAnchor EndAnchor
		{ get; set; }
	}

	public class Line : DrawingTool
	{
		public Stroke Stroke
		{ get; set; }
	}

	/// <summary>
	/// A line through its two anchors that goes on past the end anchor.
	/// </summary>
	public class Ray : Line
	{
	}

	/// <summary>
	/// A line down the whole panel at the time of its anchor.
	/// </summary>
	public class VerticalLine : Line
	{
	}

	/// <summary>
	/// A box between its two anchors, with an outline and an area at an opacity of 0 to 100.
	/// </summary>
	public class Rectangle : DrawingTool
	{
		public Brush OutlineBrush
		{ get; set; }

		public Brush AreaBrush
		{ get; set; }

		public int AreaOpacity
		{ get; set; }
	}

	/// <summary>
	/// The area between two series from the start time to the end time, shifted by the displacement in bars.
	/// </summary>
	public class Region : Rectangle
	{
		public ISeries<double> Series1
		{ get; set; }

		public ISeries<double> Series2
		{ get; set; }

		public int Displacement
		{ get; set; }
	}

	/// <summary>
	/// Text at its anchor, moved up by the pixel offset, on an area of its own.
	/// </summary>
	public class Text : Rectangle
	{
		public string DisplayText
		{ get; set; }

		public Brush TextBrush
		{ get; set; }

		public SimpleFont Font
		{ get; set; }

		public TextAlignment Alignment
		{ get; set; }

		public int YPixelOffset
		{ get; set; }
	}

	/// <summary>
	/// Draws on the chart of a script. A drawing replaces the one with the same tag. Bars ago count back on
	/// the series in progress.
	/// </summary>
	public static class Draw
	{
		public static Line Line(NinjaScriptBase owner, string tag, bool isAutoScale, DateTime startTime, double startY, DateTime endTime, double endY, Brush brush, DashStyleHelper dashStyle, int width)
		{
			return Add(owner, new Line { Tag = tag, IsAutoScale = isAutoScale, StartAnchor = new ChartAnchor(startTime, startY), EndAnchor = new ChartAnchor(endTime, endY), Stroke = new Stroke(brush, dashStyle, width) });
		}

		public static Line Line(NinjaScriptBase owner, string tag, bool isAutoScale, int startBarsAgo, double startY, int endBarsAgo, double endY, Brush brush, DashStyleHelper dashStyle, int width)
		{
			return Line(owner, tag, isAutoScale, owner.Time[startBarsAgo], startY, owner.Time[endBarsAgo], endY, brush, dashStyle, width);
		}

		public static Ray Ray(NinjaScriptBase owner, string tag, bool isAutoScale, int startBarsAgo, double startY, int endBarsAgo, double endY, Brush brush, DashStyleHelper dashStyle, int width)
		{
			return Add(owner, new Ray { Tag = tag, IsAutoScale = isAutoScale, StartAnchor = new ChartAnchor(owner.Time[startBarsAgo], startY), EndAnchor = new ChartAnchor(owner.Time[endBarsAgo], endY), Stroke = new Stroke(brush, dashStyle, width) });
		}

		public static VerticalLine VerticalLine(NinjaScriptBase owner, string tag, DateTime time, Brush brush)
		{
			ChartAnchor anchor = new ChartAnchor(time, 0);
			return Add(owner, new VerticalLine { Tag = tag, StartAnchor = anchor, EndAnchor = anchor, Stroke = new Stroke(brush, 1) });
		}

		public static Rectangle Rectangle(NinjaScriptBase owner, string tag, bool isAutoScale, DateTime startTime, double startY, DateTime endTime, double endY, Brush brush, Brush areaBrush, int areaOpacity)
		{
			return Add(owner, new Rectangle { Tag = tag, IsAutoScale = isAutoScale, StartAnchor = new ChartAnchor(startTime, startY), EndAnchor = new ChartAnchor(endTime, endY), OutlineBrush = brush, AreaBrush = areaBrush, AreaOpacity = areaOpacity });
		}

		public static Region Region(NinjaScriptBase owner, string tag, DateTime startTime, DateTime endTime, ISeries<double> series1, ISeries<double> series2, Brush outlineBrush, Brush areaBrush, int areaOpacity)
		{
			return Add(owner, new Region { Tag = tag, StartAnchor = new ChartAnchor(startTime, 0), EndAnchor = new ChartAnchor(endTime, 0), Series1 = series1, Series2 = series2, OutlineBrush = outlineBrush, AreaBrush = areaBrush, AreaOpacity = areaOpacity });
		}

		public static Region Region(NinjaScriptBase owner, string tag, int startBarsAgo, int endBarsAgo, ISeries<double> series1, ISeries<double> series2, Brush outlineBrush, Brush areaBrush, int areaOpacity, int displacement)
		{
			Region region		= Region(owner, tag, owner.Time[startBarsAgo], owner.Time[endBarsAgo], series1, series2, outlineBrush, areaBrush, areaOpacity);
			region.Displacement	= displacement;
			return region;
		}

		public static Text Text(NinjaScriptBase owner, string tag, bool isAutoScale, string text, DateTime time, double y, int yPixelOffset, Brush textBrush, SimpleFont font, TextAlignment alignment, Brush outlineBrush, Brush areaBrush, int areaOpacity)
		{
			return Add(owner, new Text { Tag = tag, IsAutoScale = isAutoScale, DisplayText = text, StartAnchor = new ChartAnchor(time, y), YPixelOffset = yPixelOffset, TextBrush = textBrush, Font = font, Alignment = alignment, OutlineBrush = outlineBrush, AreaBrush = areaBrush, AreaOpacity = areaOpacity });
		}

		public static Text Text(NinjaScriptBase owner, string tag, bool isAutoScale, string text, int barsAgo, double y, int yPixelOffset, Brush textBrush, SimpleFont font, TextAlignment alignment, Brush outlineBrush, Brush areaBrush, int areaOpacity)
		{
			return Text(owner, tag, isAutoScale, text, owner.Time[barsAgo], y, yPixelOffset, textBrush, font, alignment, outlineBrush, areaBrush, areaOpacity);
		}

		private static T Add<T>(NinjaScriptBase owner, T drawing) where T : DrawingTool
		{
			owner.DrawObjects[drawing.Tag] = drawing;
			return drawing;
		}
	}
}
