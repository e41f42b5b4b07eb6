/*
 * Computes and draws an Ichimoku overlay together with fractal pivots, a session volume-weighted
 * average plotted as MainLine against a 200-bar EMA plotted as LeapLine, and an RSI-driven trend
 * state with stop lines, retrace lines and retrace boxes. OnBarUpdate handles the chart series: it
 * fills the Ichimoku plots, Williams %R and the TenkanSen/KijunSen crossing flags, then calls
 * isHighPivot, isLowPivot and CallVWAP. Updates of the added 1-minute series go only to
 * CallDayTrend. Bar values are copied into the OnRender fields, and OnRender reads them to paint a
 * row of colored status boxes, then fills the displaced cloud polygon by polygon with Direct2D
 * brushes kept in dxmBrushes. Those Direct2D brushes are rebuilt from their WPF brushes in
 * OnRenderTargetChanged, so the dictionary must exist before any brush property is set. A left
 * click stores a price and a time, and Ctrl+L draws vertical time lines from that time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Media;
using NinjaTrader.Cbi;
using NinjaTrader.Core;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using NinjaTrader.Gui.Tools;
using NinjaTrader.Custom;
using NinjaTrader.Data;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.DrawingTools;
using SharpDX;
using SharpDX.Direct2D1;
using Brush = System.Windows.Media.Brush;
using Point = System.Windows.Point;

namespace NinjaTrader.NinjaScript.Indicators.OBVIVAN
{
	/// <summary>
	/// Orders the listed property groups in the indicator's settings dialog, lowest number first.
	/// </summary>
	[CategoryOrder("Ichimoku", 1)]
	[CategoryOrder("ChikouSpan", 4)]
	[CategoryOrder("Fractals", 6)]
	[CategoryOrder("Fractal Price", 7)]
	[CategoryOrder("KijunSen", 3)]
	[CategoryOrder("Sounds", 9)]
	[CategoryOrder("TKCloud", 5)]
	[CategoryOrder("TenkanSen", 2)]
	[CategoryOrder("Rectangle", 8)]
	public class QuameVan : Indicator
	{
		#region Variables
		/// <summary>
		/// Maps a brush name to a pair of brushes: the WPF brush the properties expose and the
		/// Direct2D brush made from it for drawing. The seven keys are created in SetDefaults, and
		/// the brush properties read and write through these entries, so those properties only work
		/// once the dictionary is filled.
		/// </summary>
		private Dictionary<String , DXMediaMap>		dxmBrushes;
		
			/// <summary>
			/// Width of the fractal rays, which are drawn only when bShowRays is set.
			/// </summary>
			private int			nLineWidth = 1;
			private int			nMarkerSize = 10;
			private int			nOffset = 2;
			/// <summary>
			/// These counters cycle from 1 to nHistory and form the tags of the fractal price
			/// labels and rays. A new label therefore replaces the one drawn nHistory fractals
			/// earlier; with nHistory 3 the tags run High1, High2, High3, High1.
			/// </summary>
			private int			nHighCount = 1;
			private int			nLowCount = 1;
			private int 		nHistory = 3;
			private Brush		pUpIchimokuCloudColor = Brushes.Green;
			private Brush		pDownIchimokuCloudColor = Brushes.Red;
			/// <summary>
			/// Right bar margin saved when data loads and put back on termination; zero counts as
			/// nothing saved.
			/// </summary>
			private int		nTmpMargin;
		
		/// <summary>
		/// Williams %R for each chart bar. It runs from 0, when the close is at the highest high of
		/// Period bars, down to -100, when the close is at the lowest low.
		/// </summary>
		private Series<double>	SWilliamsNumber;
		/// <summary>
		/// Highest high and lowest low over Period bars, the two ends of the Williams %R range.
		/// </summary>
		private MAX 			max;
		private MIN				min;
		
		/// <summary>
		/// Which way TenkanSen last crossed KijunSen. At most one of the pair is true, and each
		/// change clears bRectangleDrawn, so one Fibonacci box can be drawn per crossing.
		/// </summary>
		private bool 			bCrossedUp;
		private bool 			bCrossedDown;
		private int				nBarCounter;
		/// <summary>
		/// Bar numbers of the last low and high fractal, stored as CurrentBar minus the pivot
		/// offset; the next ray starts there.
		/// </summary>
		private int				ndLastLowBar;
		private int				ndLastHighBar;
		/// <summary>
		/// Bar on which a fractal label was last drawn, so each side labels at most once per bar.
		/// </summary>
		private int				nHighDrawBar;
		private int				nLowDrawBar;
		private bool			bShowText;
		private bool			bShowRays;
		/// <summary>
		/// Prices of the previous low and high fractal, used as the start points of the rays.
		/// </summary>
		private double			dLastLow;
		private double			dLastHigh;
		private SimpleFont 		fTextFont;
		/// <summary>
		/// Fractals in a row on one side. Each side resets the other's count, and a sound plays
		/// only while the count is zero, that is on the first fractal after a switch of side.
		/// </summary>
		private int				nFractalUpCount;
		private int				nFractalDownCount;
		/// <summary>
		/// Latest fractal prices, one tick beyond the bar's extreme, and the CurrentBar at which
		/// each was found; the Fibonacci box is measured between the two prices.
		/// </summary>
		private double			dFractalDown;
		private int				nFractalDownCurrentBar;
		private double			dFractalUp;
		private int				nFractalUpCurrentBar;
		/// <summary>
		/// Set when a Fibonacci box is drawn, and cleared at the next TenkanSen/KijunSen crossing.
		/// </summary>
		private bool			bRectangleDrawn;
		/// <summary>
		/// Values copied in OnBarUpdate for OnRender's status boxes; they always hold the last
		/// processed chart bar.
		/// </summary>
		private double			dTenkenSenValueOnRender;
		private double			dKijunSenValueOnRender;
		private double			dChickoSpanValueOnRender;
		private double			dClosePriceValueOnRender;
		private double			dSenkouSpanAValueOnRender;
		private double			dSenkouSpanBValueOnRender;
		private double			dClosePriceOnRender;
		/// <summary>
		/// SenkouSpanA and SenkouSpanB of the current bar without displacement, compared in status
		/// box 4.
		/// </summary>
		private double			dSenkouSpanAZEROValueOnRender;
		private double			dSenkouSpanBZEROValueOnRender;
		/// <summary>
		/// Latest MainLine and LeapLine values, compared with the close in status box L.
		/// </summary>
		private double			dMainLine;
		private double			dLeapLine;
		private SimpleFont 		fDayTrendFont = new SimpleFont("Arial", 10) { Size = 10, Bold = true };
		/// <summary>
		/// Running session totals of volume and of volume times typical price; MainLine is their
		/// ratio.
		/// </summary>
		private double 			iCumVolume;
		private double 			iCumTypicalVolume;
		private DateTime 		tManualMarketOpenTime;
		private DateTime 		tMarketOpenTommorowTime;
		/// <summary>
		/// Suffix of the TransitionCloud region tags. Each increment starts a new region object and
		/// leaves the earlier ones on the chart.
		/// </summary>
		private int				nTrasitionRegionCount;
		/// <summary>
		/// Alert sounds played in a row while the close stays near MainLine; it is reset when the
		/// close moves away.
		/// </summary>
		private int				nRingCount;
		/// <summary>
		/// Time span of the TransitionCloud region currently being drawn.
		/// </summary>
		private DateTime 		tRegionStartTime;
		/// <summary>
		/// Region color last chosen; a bar that touches either line leaves it unchanged.
		/// </summary>
		private Brush 			pRegionColor;
		private bool			bLineCrossed;
		private DateTime 		tRegionEndTime;
		/// <summary>
		/// True while the bars lie wholly between MainLine and LeapLine.
		/// </summary>
		private bool			bCandleInCloud;
		/// <summary>
		/// Trend state set by CallDayTrend. Both flags stay false until the first RSI extreme after
		/// 100 bars of the 1-minute series.
		/// </summary>
		private bool			bUpTrend;
		private bool			bDownTrend;
		private double			dDayTrendLastPrice;
		private double			dLastPrice;
		private bool			bDayTrendUpTrendConfirmed;
		private bool			bDayTrendDownTrendConfirmed;
		private bool			bDayTrendUpTrend;
		private bool			bDayTrendDownTrend;
		/// <summary>
		/// Running low of a downtrend and running high of an uptrend on the 1-minute series. Each
		/// one becomes the stop line of the opposite trend when the trend changes.
		/// </summary>
		private double			dLowPrice;
		private double			dHighPrice;
		/// <summary>
		/// Time of the last trend change; the next stop line starts there.
		/// </summary>
		private DateTime 		tLastTime;
		/// <summary>
		/// Price that, with bAggressive on, flips the trend when the close crosses it. It holds the
		/// low kept before an uptrend began or the high kept before a downtrend began.
		/// </summary>
		private double			dStopLine;
		/// <summary>
		/// Start time of the open retrace box. It starts as the time this object was created, and
		/// every trend change moves it to the change bar.
		/// </summary>
		private DateTime 		tStartTime5061 = DateTime.Now;
		/// <summary>
		/// Retracement ratios: 0.382 and 0.618 size the Fibonacci boxes, 0.5 and 0.618 the retrace
		/// boxes, and 0.786 the deep retrace line.
		/// </summary>
		private double			d382 = 0.382;
		private double			d786 = 0.786;
		private double			d618 = 0.618;
		private double			d50 = 0.5;
		private double			d618Intellisense;
		private double			d786Intellisense;
		private int				nRetraceCount;
		private DateTime 		tStartTime;
		/// <summary>
		/// Start price and time of the open deep retrace line, and the counter used in its tag.
		/// Each trend change ends the open line at the change bar and starts a new numbered one.
		/// </summary>
		private double			dLastPrice77;
		private int				nRetraceCount77;
		private DateTime 		tStartTime77;
		/// <summary>
		/// Price bounds of the open retrace box; they are read at the next trend change, when that
		/// box is redrawn as a closed one.
		/// </summary>
		private double			dLastPrice50;
		private double			dLastPrice618;
		private int				nRetraceCount5061;
		private DateTime 		tStartTime127;
		private double			dLastPrice127;
		private int				nRetraceCount127;
		private DateTime 		tStartTime412;
		private double			dLastPrice1412;
		private int				nRetraceCount1412;
		private DateTime 		tStartTime1618;
		private double			dLastPrice1618;
		private int				nRetraceCount1618;
		private SimpleFont 			myFont = new SimpleFont("Arial", 10) { Size = 10, Bold = true };
		/// <summary>
		/// Scale saved by OnRender for MouseClicked; it stays unset until the chart has rendered
		/// once.
		/// </summary>
		private ChartScale 		chartScale;
		private double 			convertedPrice;
		private DateTime 		convertedTime;
		/// <summary>
		/// Value of the chart's bar period, read in Configure; KeyPressed multiplies it as a number
		/// of minutes.
		/// </summary>
		private int 			nChartTimeFrameInMinutes = 1;
		/// <summary>
		/// Last click position in device pixels.
		/// </summary>
		private Point 			clickPoint = new Point();
		/// <summary>
		/// Zero after a click and one after Ctrl+L has drawn, so the lines are drawn once per
		/// click.
		/// </summary>
		private int				nTimeLineDrawCount;
		
			/// <summary>
			/// Backing fields of the settings properties. Configure copies the display, color,
			/// style and width values onto the plots, and the drawing code reads the rest directly.
			/// </summary>
			private bool		bDisplayTenkanSen = true;
			private Brush 		pTenkanSenLineColor = Brushes.LawnGreen;
			private int 		nTenkanSenLineWidth = 2;
			private DashStyleHelper	eTenkanSenLineStyle;
			private bool		bDisplayKijunSen = true;
			private Brush 		pKijunSenLineColor = Brushes.Magenta;
			private int 		nKijunSenLineWidth = 2;
			private DashStyleHelper	eKijunSenLineStyle;
			private bool		bDisplayChikouSpan = true;
			private Brush 		pChikouSpanLineColor = Brushes.Navy;
			private int 		nChikouSpanLineWidth = 4;
			private DashStyleHelper	eChikouSpanLineStyle;
			private Brush 		pFractalUpColor = Brushes.Green;
			private Brush 		pFractalDownColor = Brushes.Red;
			private int 		nFractalLineWidth = 1;
			private bool		bDisplayFibRectangle = true;
			private Brush 		pFractalFibUpColor = Brushes.Green;
			private Brush 		pFractalFibDownColor = Brushes.Red;
			/// <summary>
			/// Opacity settings are percentages from 0 to 100. The Draw calls receive them as they
			/// are, while the background opacity is divided by 100 before it is used.
			/// </summary>
			private int 		nRectangleOpacity = 50;
			private bool		bDisplayTKCloud = true;
			private Brush 		pTKCloud = Brushes.AliceBlue;
			private int 		nTKCloudOpacity = 30;
			private bool		bDisplayTrendCloud = true;
			private Brush 		pPreviousDayCloseColor = Brushes.DeepPink;
			private Brush 		pVWAPDownTrendColor = Brushes.BlueViolet;
			private int 		nPreviousDayCloseLineWidth = 4;
			private DashStyleHelper	eMainLineLineStyle;
			private PlotStyle 	eMainLinePlotStyle = PlotStyle.Cross;
			private Brush 		pLeapLineUpColor = Brushes.DeepPink;
			private Brush 		pLeapLineDownTrendColor = Brushes.BlueViolet;
			private int 		nLeapLineWidth = 4;
			private DashStyleHelper	eLeapLineLineStyle;
			private PlotStyle 	eLeapLinePlotStyle = PlotStyle.Line;
			private int 		nLeapLineCloudOpacity = 50;
			private bool		bDisplayWariningCandleCloud = true;
			private Brush 		pLeapLineUpTrendCloudWarningColor = Brushes.Green;
			private Brush 		pLeapLineDownTrendCloudWarningColor = Brushes.Red;
			private Brush 		pLeapLineDownCloudWarningColor = Brushes.Yellow;
			private bool		bPlayAlert = false;
			private int 		nNumberOfRings = 5;
			private int 		nTicksAway = 12;
			private bool		bDisplayVWAP = true;
			private bool		bShowTrendBackground = true;
			private bool		bDisplayBaseLineTrendChangeLine = true;
			private Brush 		pUptrendBackgroundColor = Brushes.Green;
			private Brush 		pDowntrendBackgroundColor = Brushes.Red;
			private int 		nBackGroundOpacity = 10;
			/// <summary>
			/// When true, CallDayTrend also flips the trend on a close beyond dStopLine, not only
			/// on an RSI extreme.
			/// </summary>
			private bool		bAggressive = true;
			private bool		bDisplayRangeLine = true;
			private Brush 		eStopLineColor = Brushes.Tomato;
			private Brush 		eEntryLineColor = Brushes.LimeGreen;
			private int 		nRangeLineWidth = 3;
			private bool		bDisplayRetraceBox = true;
			private bool		bDisplayPrices = true;
			private Brush 		eRetraceUpBoxColor = Brushes.LimeGreen;
			private Brush 		eRetraceDownBoxColor = Brushes.Tomato;
			private int 		nRetraceBoxOpacity = 10;
			private bool		bDisplayDeepRetraceLine = true;
			private Brush 		eDeepRetraceLineColor = Brushes.Gold;
			private DashStyleHelper	eDeepRetraceLineStyle = DashStyleHelper.Dot;
			private int 		nDeepRetraceLineWidth = 3;
			private bool		bDisplayVerticalLine = true;
		#endregion

		/// <summary>
		/// Handles the indicator's states in turn. SetDefaults builds the brush map, the defaults
		/// and nine plots; Configure applies the display settings to the plots and adds the
		/// 1-minute series. DataLoaded creates the Williams series and indicators and hooks the
		/// chart's input events, and Terminated unhooks them and restores the margin.
		/// </summary>
		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Description						= @"IchimokuCloud Kinko Hyo - \Equilibrium Chart at a Glance\ - For a FULL description of this indicator and how to use it, please see:  http://www.forexabode.com/technical-analysis/ichimoku-cloud";
				Name							= "QuameVan";
				Calculate						= Calculate.OnBarClose;
				
				IsOverlay						= true;
				DisplayInDataBox				= true;
				DrawOnPricePanel				= true;
				DrawHorizontalGridLines			= true;
				DrawVerticalGridLines			= true;
				PaintPriceMarkers				= true;
				ScaleJustification				= NinjaTrader.Gui.Chart.ScaleJustification.Right;
				//Disable this property if your indicator requires custom values that cumulate with each new market data event. 
				//See Help Guide for additional information.
				IsSuspendedWhileInactive		= false;

				#region DXmedia map
				// Must come before the brush property assignments below, because their setters
				// write into these entries.
				dxmBrushes = new Dictionary<string, DXMediaMap>();
				String[] strBrushes = { 
					"pIchimokuCloudColorUp", "pIchimokuCloudColorDown", "pBullBrush", "pBearBrush",
					"pNeutralBrush", "pFontBrush", "pOutLineBrush"
				};
				foreach (string strBrush in strBrushes)
				{
					dxmBrushes.Add(strBrush, new DXMediaMap());
				}
				#endregion

				bDisplayCloudOnly				= false;
				bAdjustBarMargins				= false;
				// The three Ichimoku lookbacks and the cloud displacement, all in bars.
				nIchimokuFastPeriod				= 9;
				nIchimokuMediumPeriod			= 26;
				nIchimokuSlowPeriod				= 52;
				// A percentage that SetOpacity divides by 100, so 40 gives 0.4. The cloud color
				// setters just below read it, so it is assigned before them.
				pIchimokuCloudColorOpacity		= 40;
				pIchimokuCloudColorUp			= Brushes.Green;
				pIchimokuCloudColorDown			= Brushes.Red;
				nIchimokuCloudDisplacement		= 26;
				
				// Lookback of the Williams %R range.
				Period							= 14;
				pBullBrush						= Brushes.Green;
				pBearBrush						= Brushes.Red;
				pNeutralBrush					= Brushes.Orange;
				pFontBrush						= Brushes.White;
				pOutLineBrush					= Brushes.Orange;

				// The order of these AddPlot calls fixes the Values indices the series properties
				// read: TenkanSen 0, KijunSen 1, ChikouSpan 2, SenkouSpanA 3, SenkouSpanB 4,
				// UpperFractal 5, LowerFractal 6, MainLine 7 and LeapLine 8.
				AddPlot(new Stroke(pTenkanSenLineColor, eTenkanSenLineStyle, nTenkanSenLineWidth), PlotStyle.Line, "TenkanSen");
				AddPlot(new Stroke(pKijunSenLineColor, eKijunSenLineStyle, nKijunSenLineWidth), PlotStyle.Line, "KijunSen");
				AddPlot(new Stroke(pChikouSpanLineColor, eChikouSpanLineStyle, nChikouSpanLineWidth), PlotStyle.Line, "ChikouSpan");
				// The span plots are transparent; OnRender paints the cloud between them itself.
				AddPlot(Brushes.Transparent, "SenkouSpanA");
				AddPlot(Brushes.Transparent, "SenkouSpanB");
				AddPlot(new Stroke(pFractalUpColor, nFractalLineWidth), PlotStyle.Block, "UpperFractal"); 
				AddPlot(new Stroke(pFractalDownColor , nFractalLineWidth), PlotStyle.Block, "LowerFractal");
				fTextFont = new SimpleFont("Arial", 12);
				// Default sound files, built from the platform install folder and played by the
				// fractal checks.
				FractalUpSound					= Globals.InstallDir + @"\sounds\ABC123Tradersounds\Fractal Up.wav";
				FractalDownSound				= Globals.InstallDir + @"\sounds\ABC123Tradersounds\Fractal Down.wav";
				AddPlot(new Stroke(pPreviousDayCloseColor, eMainLineLineStyle, nPreviousDayCloseLineWidth), eMainLinePlotStyle, "MainLine");
				AddPlot(new Stroke(Brushes.Blue, eLeapLineLineStyle, nLeapLineWidth), eLeapLinePlotStyle, "LeapLine");
				string  vendor = "ABC123SingleIndicator";
				string  vendor2 = "ABC123Trader";
				string  vendoremail = "register@vendor.example";
				string  vendorsite = "https://vendor.example";
				VendorLicense(vendor2, vendor, vendorsite, vendoremail);
				// Plots can't be edited in the plot dialog, so their look comes only from the
				// properties that Configure applies.
				ArePlotsConfigurable = false;
				IsAutoScale = false;
			}
			else if (State == State.Configure)
			{
				
				// A hidden line keeps its plot values and is just drawn transparent.
				if (bDisplayTenkanSen)
					Plots[0].Brush		= pTenkanSenLineColor;
				else
					Plots[0].Brush = Brushes.Transparent;
				Plots[0].DashStyleHelper	= eTenkanSenLineStyle;
				Plots[0].Width				= nTenkanSenLineWidth;
				
				if (bDisplayKijunSen)
					Plots[1].Brush		= pKijunSenLineColor;
				else
					Plots[1].Brush = Brushes.Transparent;	
				Plots[1].DashStyleHelper	= eKijunSenLineStyle;
				Plots[1].Width				= nKijunSenLineWidth;
				
				if (bDisplayChikouSpan)
					Plots[2].Brush		= pChikouSpanLineColor;
				else
					Plots[2].Brush = Brushes.Transparent;				
				Plots[2].DashStyleHelper	= eChikouSpanLineStyle;
				Plots[2].Width				= nChikouSpanLineWidth;
				
				// Only the colors of the fractal plots follow the settings; their style and width
				// stay as added.
				Plots[5].Brush				= pFractalUpColor;			

				Plots[6].Brush				= pFractalDownColor;	
				
				Plots[7].Brush			    = pPreviousDayCloseColor;
				Plots[7].DashStyleHelper	= eMainLineLineStyle;
				Plots[7].PlotStyle			= eMainLinePlotStyle;
				Plots[7].Width				= nPreviousDayCloseLineWidth;
				
				Plots[8].Brush			    = pPreviousDayCloseColor;
				Plots[8].DashStyleHelper	= eLeapLineLineStyle;
				Plots[8].PlotStyle			= eLeapLinePlotStyle;
				Plots[8].Width				= nLeapLineWidth;

				// Combines today's local date with the hour and minute of dVWAPMarketOpen, with
				// seconds set to zero.
				tManualMarketOpenTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
				dVWAPMarketOpen.Hour, dVWAPMarketOpen.Minute, 0);
				tMarketOpenTommorowTime = tManualMarketOpenTime;
				// Adds a 1-minute series as BarsInProgress 1. OnBarUpdate sends its updates to
				// CallDayTrend, so the RSI trend runs on 1-minute bars whatever the chart period.
				AddDataSeries( BarsPeriodType.Minute, 1);
				fTextFont = new SimpleFont("Arial", 12);	
				nChartTimeFrameInMinutes = BarsPeriod.Value;
			}
			else if (State == State.DataLoaded)
			{
				// Holds one value per chart bar with no lookback limit.
				SWilliamsNumber = new Series<double>(this,MaximumBarsLookBack.Infinite);
				
				// Indicators over Period bars that give the Williams %R range.
				max = MAX(High, Period);
				min = MIN(Low, Period);
				
				if (ChartControl != null)
				{
					// Saved before any change so that Terminated can put it back.
					nTmpMargin = ChartControl.Properties.BarMarginRight;
					// Widens the right margin so the displaced cloud has room past the last bar.
					// With BarWidth 3 and displacement 26 this is 3 × 28 × 2 = 168 before the
					// pixel conversion.
					if (bAdjustBarMargins)
					ChartControl.Properties.BarMarginRight		= (ChartControl.BarWidth *(nIchimokuCloudDisplacement + 2 )* 2).ConvertToHorizontalPixels(ChartControl.PresentationSource);
					// A left click picks the time for the Ctrl+L time lines, and the key press draws them.
					ChartControl.MouseLeftButtonDown	+= MouseClicked;
					ChartControl.KeyDown				+= KeyPressed;
				}
			}
			else if (State == State.Terminated)
			{
				// Unhooks the same handlers DataLoaded added.
				if (ChartControl != null)
				{
					ChartControl.MouseLeftButtonDown	-= MouseClicked;
					ChartControl.KeyDown				-= KeyPressed;
				}
				// Restores the margin saved in DataLoaded.
				if (ChartControl != null && nTmpMargin != 0)
					ChartControl.Properties.BarMarginRight	= nTmpMargin;
			}
			
		}

		/// <summary>
		/// Chart-series updates compute Williams %R, the Ichimoku plots, the crossing flags and the
		/// fractals, then run CallVWAP; updates of the 1-minute series only run CallDayTrend. Each
		/// early return in the first block leaves OnBarUpdate, so CallVWAP doesn't run on those
		/// bars either.
		/// </summary>
		protected override void OnBarUpdate()
		{
			if (BarsInProgress == 0)
			{
				
				double	highest = max[0];
				double	lowest = min[0];
				// A zero range divides by 1 instead of 0. For example, highest 110, lowest 100 and
				// close 107 give -100 × 3 / 10 = -30.
				SWilliamsNumber[0] =  -100 * (highest - Close[0]) / ((highest - lowest) == 0 ? 1 : highest - lowest );
				
					// Cloud-only mode hides the line plots bar by bar; the cloud itself still
					// comes from OnRender.
					if (bDisplayCloudOnly)
					{
						PlotBrushes[0][0]		= Brushes.Transparent;
						PlotBrushes[1][0]		= Brushes.Transparent;
			   			PlotBrushes[2][0]		= Brushes.Transparent;
						PlotBrushes[3][0]		= Brushes.Transparent;
						PlotBrushes[4][0]		= Brushes.Transparent; 
					}
					// Waits for the longest of the three periods; with 9, 26 and 52 the plots
					// start at bar 52.
					if (CurrentBar < nIchimokuFastPeriod || CurrentBar < nIchimokuMediumPeriod || CurrentBar < nIchimokuSlowPeriod)
						return;
					double	fastPeriodMax 		= MAX(High, nIchimokuFastPeriod)[0];
					double	fastPeriodMin		= MIN(Low, nIchimokuFastPeriod)[0];
					double	mediumPeriodMax		= MAX(High, nIchimokuMediumPeriod)[0];
					double	mediumPeriodMin		= MIN(Low, nIchimokuMediumPeriod)[0];

					TenkanSen[0]				= (fastPeriodMax + fastPeriodMin)/2;
					dTenkenSenValueOnRender 	= TenkanSen[0];
					KijunSen[0]					= (mediumPeriodMax + mediumPeriodMin)/2;
					dKijunSenValueOnRender 		= KijunSen[0];
					// Writes this close nIchimokuMediumPeriod bars back, which shifts the Chikou
					// line to the left; with 26, the close of bar 100 is plotted at bar 74.
					ChikouSpan[nIchimokuMediumPeriod]			= Close[0];
					dChickoSpanValueOnRender 	= Close[0];
					// Equal to the average of TenkanSen and KijunSen; TenkanSen 105 and KijunSen
					// 101 give 103.
					SenkouSpanA[0]				= ((fastPeriodMax + fastPeriodMin)+(mediumPeriodMax + mediumPeriodMin))/4;
					// Midpoint of the highest high and lowest low over the slow period.
					SenkouSpanB[0]				= (MAX(High, nIchimokuSlowPeriod)[0] + MIN(Low, nIchimokuSlowPeriod)[0])/2;
					dClosePriceOnRender			= Close[0];
					
					if (bDisplayTKCloud)
						Draw.Region(this, "CurrentRegion", 0, CurrentBar, TenkanSen, KijunSen, Brushes.Transparent, pTKCloud, nTKCloudOpacity , 0);
				
					// Returns only while both series have fewer than 100 bars; once either reaches
					// 100 the code goes on.
					if (CurrentBars[0] < 100 && CurrentBars[1] < 100) 
					{
							return;
					}
					
					// For the status panel: the cloud values from nIchimokuCloudDisplacement bars back
					// are the cloud drawn at the current bar, and the close from nIchimokuMediumPeriod
					// bars back is the price where the Chikou span is drawn.
					dClosePriceValueOnRender		= Close[nIchimokuMediumPeriod];
					dSenkouSpanAValueOnRender	= SenkouSpanA[nIchimokuCloudDisplacement];
					dSenkouSpanBValueOnRender	= SenkouSpanB[nIchimokuCloudDisplacement];

					// The undisplaced spans of this bar, used by status box 4.
					dSenkouSpanAZEROValueOnRender	= SenkouSpanA[0];
					dSenkouSpanBZEROValueOnRender	= SenkouSpanB[0];				
	
					
					
					
					// Each flag is set only once per crossing, so later bars on the same side
					// don't clear bRectangleDrawn again. Equal lines change nothing.
					if (TenkanSen[0] > KijunSen[0] && !bCrossedUp)
					{
						bCrossedUp = true;
						bCrossedDown = false;
						bRectangleDrawn = false;
					}


					if (TenkanSen[0] < KijunSen[0] && !bCrossedDown)
					{
						bCrossedUp = false;
						bCrossedDown = true;
						bRectangleDrawn = false;
					}
				
					
				// Keeps the fractal checks from reading before the first bar; with period 2 they
				// read back as far as index 7.
				if (CurrentBar < 10 )
					return;
				
				if (IsFirstTickOfBar)
						nBarCounter++;
					// Both checks use 2 bars on each side, so a fractal is found two bars after
					// its own bar; the colors are those of the price labels.
					isHighPivot(2 , pUpIchimokuCloudColor ); 
					isLowPivot(2, pDownIchimokuCloudColor );

			}

			if (BarsInProgress == 0)
			{
				CallVWAP();
			}
			if (BarsInProgress == 1)
			{
				CallDayTrend();			
			}
		}


			
			
			
		#region DAY TREND 
		/// <summary>
		/// Runs on the 1-minute series and keeps a two-state trend. An RSI(14, 3) at or above 70
		/// starts an uptrend, one at or below 30 starts a downtrend, and with bAggressive a close
		/// beyond dStopLine flips the trend. Each change draws entry and stop lines, a deep retrace
		/// line and a retrace box measured from the close to the extreme kept from the ended trend.
		/// After that, the current trend tints the background and extends its running extreme.
		/// </summary>
		public void CallDayTrend()
		{
			// With Calculate.OnBarClose every call is a first tick, so the state machine runs once
			// per 1-minute bar.
			if (IsFirstTickOfBar)
			{				
			
				// CurrentBar here counts bars of the 1-minute series.
				if (CurrentBar < 100)
					return;
				if (RSI(14, 3).Default[0] >= 70 && bUpTrend == false)
				{		
					bUpTrend = true;
					bDownTrend = false;
					// Starts the running high of the new uptrend at this bar.
					dHighPrice = High[0];
					if (bDisplayRangeLine)
					{
						// The TLine and LastLine tags are reused, so only the latest entry and
						// stop lines stay on the chart; both run 12 hours past this bar.
						Draw.Line(this, "TLine", false, Time[0], Close[0], Time[0].AddHours(12), Close[0], eEntryLineColor, DashStyleHelper.Dash, nRangeLineWidth);
						Draw.Line(this, "LastLine", false, tLastTime, dLowPrice, Time[0].AddHours(12), dLowPrice, eStopLineColor, DashStyleHelper.Dash, nRangeLineWidth);		
					}
					if (bDisplayDeepRetraceLine)
					{
						// The deep line sits 78.6% of the way back from the close to dLowPrice.
						// With close 110 and low 100 it is 110 − 7.86 = 102.14, and the label is
						// placed one tick below.
						if (bDisplayPrices)
							Draw.Text(this, "RPrice77", false, Instrument.MasterInstrument.RoundToTickSize(Close[0] - (Close[0] - dLowPrice) * d786).ToString() , Time[0], Instrument.MasterInstrument.RoundToTickSize(Close[0] - (Close[0] - dLowPrice) * d786) - 1 * TickSize, 0, eDeepRetraceLineColor, myFont, TextAlignment.Left, Brushes.Transparent, Brushes.Transparent, 0);
						// Ends the previous deep line at this bar, then starts a new one under the
						// next counter value, so every earlier line stays on the chart.
						Draw.Line(this, "TLine77" + nRetraceCount77.ToString(), false, tStartTime77, dLastPrice77, Time[0], dLastPrice77, eDeepRetraceLineColor, eDeepRetraceLineStyle, nDeepRetraceLineWidth);
						nRetraceCount77++;
						Draw.Line(this, "TLine77" + nRetraceCount77.ToString(), false, Time[0], Close[0] - (Close[0] - dLowPrice) * d786, Time[0].AddHours(12), Close[0] - (Close[0] - dLowPrice) * d786, eDeepRetraceLineColor, eDeepRetraceLineStyle, nDeepRetraceLineWidth);	
						tStartTime77 = Time[0];
						dLastPrice77 = Close[0] - (Close[0] - dLowPrice) * d786;
					}
					if (bDisplayRetraceBox)
					{
						// Closes the previous box at this bar, then opens the next one between
						// 61.8% and 50% of the way back from the close to dLowPrice. Close 110 and
						// low 100 give a box from 103.82 to 105.
						Draw.Rectangle(this, "TRect5061" + nRetraceCount5061.ToString(), false, tStartTime5061, dLastPrice618, Time[0], dLastPrice50, eRetraceDownBoxColor, eRetraceDownBoxColor, nRetraceBoxOpacity);	
						nRetraceCount5061++;
						Draw.Rectangle(this, "TRect5061" + nRetraceCount5061.ToString(), false, Time[0], Close[0] - (Close[0] - dLowPrice) * d618, Time[0].AddHours(12), Close[0] - (Close[0] - dLowPrice) * d50, eRetraceUpBoxColor, eRetraceUpBoxColor, nRetraceBoxOpacity);	
						tStartTime5061 = Time[0];
						dLastPrice50 = Close[0] - (Close[0] - dLowPrice) * d50;
						dLastPrice618 = Close[0] - (Close[0] - dLowPrice) * d618;
						// The RPrice tags are reused, so only the latest price labels stay.
						if (bDisplayPrices)
						{
							Draw.Text(this, "RPrice50", false, Instrument.MasterInstrument.RoundToTickSize(Close[0] - (Close[0] - dLowPrice) * d50).ToString() , Time[0], Instrument.MasterInstrument.RoundToTickSize(Close[0] - (Close[0] - dLowPrice) * d50) - 1 * TickSize, 0, eRetraceUpBoxColor, myFont, TextAlignment.Left, Brushes.Transparent, Brushes.Transparent, 0);
							Draw.Text(this, "RPrice61", false, Instrument.MasterInstrument.RoundToTickSize(Close[0] - (Close[0] - dLowPrice) * d618).ToString() , Time[0], Instrument.MasterInstrument.RoundToTickSize(Close[0] - (Close[0] - dLowPrice) * d618) - 1 * TickSize, 0, eRetraceUpBoxColor, myFont, TextAlignment.Left, Brushes.Transparent, Brushes.Transparent, 0);
						}
					}
					// Start time of the next stop line.
					tLastTime = Time[0];
					dStopLine = dLowPrice;	
					// Tagged by bar number, so each change gets its own vertical line.
					if (bDisplayVerticalLine)
						Draw.VerticalLine(this, "Vert" + CurrentBar.ToString(), Time[0], Brushes.Green);
				}
				else if (RSI(14, 3).Default[0] <= 30 && bDownTrend == false)
				{
					// A downtrend entry mirrors the uptrend but measures up to dHighPrice. With
					// close 100 and high 110, the deep line is at 107.86 and the box runs from 105
					// to 106.18, with the labels one tick above.
					bUpTrend = false;
					bDownTrend = true;	
					if (bDisplayRangeLine)
					{
						Draw.Line(this, "TLine", false, Time[0], Close[0], Time[0].AddHours(12), Close[0], eEntryLineColor, DashStyleHelper.Dash, nRangeLineWidth);
						Draw.Line(this, "LastLine", false, tLastTime, dHighPrice, Time[0].AddHours(12), dHighPrice, eStopLineColor, DashStyleHelper.Dash, nRangeLineWidth);		
					}
					if (bDisplayDeepRetraceLine)
					{
						if (bDisplayPrices)
							Draw.Text(this, "RPrice77", false, Instrument.MasterInstrument.RoundToTickSize(Close[0] + (dHighPrice - Close[0]) * d786).ToString() , Time[0], Instrument.MasterInstrument.RoundToTickSize(Close[0] + (dHighPrice - Close[0]) * d786) + 1 * TickSize, 0, eDeepRetraceLineColor, myFont, TextAlignment.Left, Brushes.Transparent, Brushes.Transparent, 0);
						Draw.Line(this, "TLine77" + nRetraceCount77.ToString(), false, tStartTime77, dLastPrice77, Time[0], dLastPrice77, DeepRetraceLineColor, eDeepRetraceLineStyle, nDeepRetraceLineWidth);
						nRetraceCount77++;
						Draw.Line(this, "TLine77" + nRetraceCount77.ToString(), false, Time[0], Close[0] + (dHighPrice - Close[0]) * d786, Time[0].AddHours(12), Close[0] + (dHighPrice - Close[0]) * d786, eDeepRetraceLineColor, eDeepRetraceLineStyle, nDeepRetraceLineWidth);	
						tStartTime77 = Time[0];
						dLastPrice77 = Close[0] + (dHighPrice - Close[0]) * d786;
					}
					if (bDisplayRetraceBox)
					{
						Draw.Rectangle(this, "TRect5061" + nRetraceCount5061.ToString(), false, tStartTime5061, dLastPrice618, Time[0], dLastPrice50, eRetraceUpBoxColor, eRetraceUpBoxColor, nRetraceBoxOpacity);
						nRetraceCount5061++;
						Draw.Rectangle(this, "TRect5061" + nRetraceCount5061.ToString(), false, Time[0], Close[0] + (dHighPrice - Close[0]) * d618, Time[0].AddHours(12), Close[0] + (dHighPrice - Close[0]) * d50, eRetraceDownBoxColor, eRetraceDownBoxColor, nRetraceBoxOpacity);	
						tStartTime5061 = Time[0];
						dLastPrice50 = Close[0] + (dHighPrice - Close[0]) * d50;
						dLastPrice618 = Close[0] + (dHighPrice - Close[0]) * d618;
						if (bDisplayPrices)
						{
							Draw.Text(this, "RPrice50", false, Instrument.MasterInstrument.RoundToTickSize(Close[0] + (dHighPrice - Close[0]) * d50).ToString() , Time[0], Instrument.MasterInstrument.RoundToTickSize(Close[0] + (dHighPrice - Close[0]) * d50) + 1 * TickSize, 0, eRetraceDownBoxColor, myFont, TextAlignment.Left, Brushes.Transparent, Brushes.Transparent, 0);
							Draw.Text(this, "RPrice61", false, Instrument.MasterInstrument.RoundToTickSize(Close[0] + (dHighPrice - Close[0]) * d618).ToString() , Time[0], Instrument.MasterInstrument.RoundToTickSize(Close[0] + (dHighPrice - Close[0]) * d618) + 1 * TickSize, 0, eRetraceDownBoxColor, myFont, TextAlignment.Left, Brushes.Transparent, Brushes.Transparent, 0);
						}
					}
					tLastTime = Time[0];
					// Starts the running low of the downtrend at this bar. It is set after the
					// drawings above because those use the low of the trend that has ended.
					dLowPrice = Low[0];
					dStopLine = dHighPrice;	
					if (bDisplayVerticalLine)
						Draw.VerticalLine(this, "Vert" + CurrentBar.ToString(), Time[0], Brushes.Green);
				}
				else if (bUpTrend && bAggressive)
				{
					// In aggressive mode an uptrend also ends when the close falls below the low
					// kept when it began; the change is drawn like an RSI downtrend entry.
					if (Close[0] < dStopLine)
					{
						bUpTrend = false;
						bDownTrend = true;
						if (bDisplayRangeLine)
						{
							Draw.Line(this, "TLine", false, Time[0], Close[0], Time[0].AddHours(12), Close[0], eEntryLineColor, DashStyleHelper.Dash, nRangeLineWidth);
							Draw.Line(this, "LastLine", false, tLastTime, dHighPrice, Time[0].AddHours(12), dHighPrice, eStopLineColor, DashStyleHelper.Dash, nRangeLineWidth);		
						}
						tLastTime = Time[0];
						dLowPrice = Low[0];
						dStopLine = dHighPrice;	
						if (bDisplayVerticalLine)
							Draw.VerticalLine(this, "Vert" + CurrentBar.ToString(), Time[0], Brushes.Red);
						if (bDisplayDeepRetraceLine)
						{
							if (bDisplayPrices)
								Draw.Text(this, "RPrice77", false, Instrument.MasterInstrument.RoundToTickSize(Close[0] + (dHighPrice - Close[0]) * d786).ToString() , Time[0], Instrument.MasterInstrument.RoundToTickSize(Close[0] + (dHighPrice - Close[0]) * d786) + 1 * TickSize, 0, eDeepRetraceLineColor, myFont, TextAlignment.Left, Brushes.Transparent, Brushes.Transparent, 0);
							Draw.Line(this, "TLine77" + nRetraceCount77.ToString(), false, tStartTime77, dLastPrice77, Time[0], dLastPrice77, eDeepRetraceLineColor, eDeepRetraceLineStyle, nDeepRetraceLineWidth);
							nRetraceCount77++;
							Draw.Line(this, "TLine77" + nRetraceCount77.ToString(), false, Time[0], Close[0] + (dHighPrice - Close[0]) * d786, Time[0].AddHours(12), Close[0] + (dHighPrice - Close[0]) * d786, eDeepRetraceLineColor, eDeepRetraceLineStyle, nDeepRetraceLineWidth);	
							tStartTime77 = Time[0];
							dLastPrice77 = Close[0] + (dHighPrice - Close[0]) * d786;
						}
						if (bDisplayRetraceBox)
						{
							Draw.Rectangle(this, "TRect5061" + nRetraceCount5061.ToString(), false, tStartTime5061, dLastPrice618, Time[0], dLastPrice50, eRetraceUpBoxColor, eRetraceUpBoxColor, nRetraceBoxOpacity);
							nRetraceCount5061++;
							Draw.Rectangle(this, "TRect5061" + nRetraceCount5061.ToString(), false, Time[0], Close[0] + (dHighPrice - Close[0]) * d618, Time[0].AddHours(12), Close[0] + (dHighPrice - Close[0]) * d50, eRetraceDownBoxColor, eRetraceDownBoxColor, nRetraceBoxOpacity);	
							tStartTime5061 = Time[0];
							dLastPrice50 = Close[0] + (dHighPrice - Close[0]) * d50;
							dLastPrice618 = Close[0] + (dHighPrice - Close[0]) * d618;
							if (bDisplayPrices)
							{
								Draw.Text(this, "RPrice50", false, Instrument.MasterInstrument.RoundToTickSize(Close[0] + (dHighPrice - Close[0]) * d50).ToString() , Time[0], Instrument.MasterInstrument.RoundToTickSize(Close[0] + (dHighPrice - Close[0]) * d50) + 1 * TickSize, 0, eRetraceDownBoxColor, myFont, TextAlignment.Left, Brushes.Transparent, Brushes.Transparent, 0);
								Draw.Text(this, "RPrice61", false, Instrument.MasterInstrument.RoundToTickSize(Close[0] + (dHighPrice - Close[0]) * d618).ToString() , Time[0], Instrument.MasterInstrument.RoundToTickSize(Close[0] + (dHighPrice - Close[0]) * d618) + 1 * TickSize, 0, eRetraceDownBoxColor, myFont, TextAlignment.Left, Brushes.Transparent, Brushes.Transparent, 0);
							}
						}
					}
				}
				else if (bDownTrend && bAggressive)
				{
					// The mirror case: a downtrend ends when the close rises above the high kept
					// when it began, and the change is drawn like an uptrend entry.
					if (Close[0] > dStopLine)
					{
						bUpTrend = true;
						bDownTrend = false;
						if (bDisplayRangeLine)
						{
							Draw.Line(this, "TLine", false, Time[0], Close[0], Time[0].AddHours(12), Close[0], eEntryLineColor, DashStyleHelper.Dash, nRangeLineWidth);
							Draw.Line(this, "LastLine", false, tLastTime, dLowPrice, Time[0].AddHours(12), dLowPrice, eStopLineColor, DashStyleHelper.Dash, nRangeLineWidth);		
						}
						tLastTime = Time[0];
						dHighPrice = High[0];
						dStopLine = dLowPrice;	
						if (bDisplayVerticalLine)
							Draw.VerticalLine(this, "Vert" + CurrentBar.ToString(), Time[0], Brushes.Red);
						if (bDisplayDeepRetraceLine)
						{
							if (bDisplayPrices)
								Draw.Text(this, "RPrice77", false, Instrument.MasterInstrument.RoundToTickSize(Close[0] - (Close[0] - dLowPrice) * d786).ToString() , Time[0], Instrument.MasterInstrument.RoundToTickSize(Close[0] - (Close[0] - dLowPrice) * d786) - 1 * TickSize, 0, eDeepRetraceLineColor, myFont, TextAlignment.Left, Brushes.Transparent, Brushes.Transparent, 0);
							Draw.Line(this, "TLine77" + nRetraceCount77.ToString(), false, tStartTime77, dLastPrice77, Time[0], dLastPrice77, eDeepRetraceLineColor, eDeepRetraceLineStyle, nDeepRetraceLineWidth);
							nRetraceCount77++;
							Draw.Line(this, "TLine77" + nRetraceCount77.ToString(), false, Time[0], Close[0] - (Close[0] - dLowPrice) * d786, Time[0].AddHours(12), Close[0] - (Close[0] - dLowPrice) * d786, eDeepRetraceLineColor, eDeepRetraceLineStyle, nDeepRetraceLineWidth);	
							tStartTime77 = Time[0];
							dLastPrice77 = Close[0] - (Close[0] - dLowPrice) * d786;
						}
						if (bDisplayRetraceBox)
						{
							Draw.Rectangle(this, "TRect5061" + nRetraceCount5061.ToString(), false, tStartTime5061, dLastPrice618, Time[0], dLastPrice50, eRetraceDownBoxColor, eRetraceDownBoxColor, nRetraceBoxOpacity);
							nRetraceCount5061++;
							Draw.Rectangle(this, "TRect5061" + nRetraceCount5061.ToString(), false, Time[0], Close[0] - (Close[0] - dLowPrice) * d618, Time[0].AddHours(12), Close[0] - (Close[0] - dLowPrice) * d50, eRetraceUpBoxColor, eRetraceUpBoxColor, nRetraceBoxOpacity);	
							tStartTime5061 = Time[0];
							dLastPrice50 = Close[0] - (Close[0] - dLowPrice) * d50;
							dLastPrice618 = Close[0] - (Close[0] - dLowPrice) * d618;
							if (bDisplayPrices)
							{
								Draw.Text(this, "RPrice50", false, Instrument.MasterInstrument.RoundToTickSize(Close[0] - (Close[0] - dLowPrice) * d50).ToString() , Time[0], Instrument.MasterInstrument.RoundToTickSize(Close[0] - (Close[0] - dLowPrice) * d50) - 1 * TickSize, 0, eRetraceUpBoxColor, myFont, TextAlignment.Left, Brushes.Transparent, Brushes.Transparent, 0);
								Draw.Text(this, "RPrice61", false, Instrument.MasterInstrument.RoundToTickSize(Close[0] - (Close[0] - dLowPrice) * d618).ToString() , Time[0], Instrument.MasterInstrument.RoundToTickSize(Close[0] - (Close[0] - dLowPrice) * d618) - 1 * TickSize, 0, eRetraceUpBoxColor, myFont, TextAlignment.Left, Brushes.Transparent, Brushes.Transparent, 0);
							}
						}
					}
				}				
				// After any change, the current trend tints the bar background and extends its
				// running extreme.
				if (bUpTrend)
				{
					if (bShowTrendBackground)
					{
						BackBrush = pUptrendBackgroundColor;
					    // The brush is cloned before its opacity is set because the configured
					    // brush may be frozen and can't be changed; freezing the clone lets WPF
					    // share it across threads. An opacity of 10 becomes 0.1.
					    var tmp = BackBrush.Clone();
					    tmp.Opacity = nBackGroundOpacity / 100d;
					    tmp.Freeze();
   			    		BackBrush = tmp;
					}
					// Raises the running high on each higher high.
					if (dHighPrice < High[0])
						dHighPrice = High[0];
				}
				else if (bDownTrend)
				{
					if (bShowTrendBackground)
					{
						BackBrush = pDowntrendBackgroundColor;
					    var tmp = BackBrush.Clone();
					    tmp.Opacity = nBackGroundOpacity / 100d;
					    tmp.Freeze();
   			    		BackBrush = tmp;
					}
					if (dLowPrice > Low[0])
						dLowPrice = Low[0];
				}
			}
		}
		#endregion
		
		#region Custom Event
		/// <summary>
		///  this Indicator identifies fractal tops and bottoms
		/// A fractal top is a candle high that has two smaller (farther away from the actual) preceeding and two smaller following candle highs
		/// A fractal bottom is a candle low that has two greater preceeding and two greater following candle lows
		/// </summary>
		private void isHighPivot(int period,Brush color )
		{
				// Looks for a fractal top at the bar period bars back. nCount counts strict
				// comparisons and needs 2 × period (4 with period 2) to pass. When the high
				// repeats on older bars, the oldest bar of the run is tested against the bars
				// before it, and the pivot bar against the bars after it. Two looser fallbacks
				// come into play only when the first test fails.
				int nBarOffset		= 0;
				int nCount	= 0;
			
		// Runs of equal highs are tested from their oldest bar. For example, with High[2] equal to
		// High[3], the test compares High[3] with High[4] and High[5], and High[2] with High[1]
		// and High[0].
		if (High[period] == High[period+1] && High[period] == High[period+2] && High[period] == High[period+3])
			{
				// Whether or not nBarOffset equals period, both halves of each condition make the
				// same comparison, so each test adds one for one strict comparison.
				for(nBarOffset=1;nBarOffset<=period;nBarOffset++)
				{
					if (((nBarOffset == period) && (High[period+3] > High[period+3 +nBarOffset] ))
						|| ((nBarOffset != period) && (High[period+3] > High[period+3 +nBarOffset] )))
				        nCount++;
					if (((nBarOffset == period) && (High[period] > High[period-nBarOffset] ))
						|| ((nBarOffset != period) && (High[period] > High[period-nBarOffset] )))
						nCount++;
				}				
			}
			else if (High[period] == High[period+1] && High[period] == High[period+2])
			{
				for(nBarOffset=1;nBarOffset<=period;nBarOffset++)
				{
					if (((nBarOffset == period) && (High[period+2] > High[period+2 +nBarOffset] ))
						|| ((nBarOffset != period) && (High[period+2] > High[period+2 +nBarOffset] )))
				        nCount++;
					if (((nBarOffset == period) && (High[period] > High[period-nBarOffset] ))
						|| ((nBarOffset != period) && (High[period] > High[period-nBarOffset] )))
						nCount++;
				}				
			}
			else if (High[period] == High[period+1])
			{
				for(nBarOffset=1;nBarOffset<=period;nBarOffset++)
				{
					if (((nBarOffset == period) && (High[period+1] > High[period+1 +nBarOffset] ))
						|| ((nBarOffset != period) && (High[period+1] > High[period+1 +nBarOffset] )))
				        nCount++;
					if (((nBarOffset == period) && (High[period] > High[period-nBarOffset] ))
						|| ((nBarOffset != period) && (High[period] > High[period-nBarOffset] )))
						nCount++;
				}				
			}
			
			else 
			{
				// No equal neighbor: High[2] must be above High[3], High[4], High[1] and High[0].
				for(nBarOffset=1;nBarOffset<=period;nBarOffset++)
				{
					if (((nBarOffset == period) && (High[period] > High[period+nBarOffset] ))
						|| ((nBarOffset != period) && (High[period] > High[period+nBarOffset] )))
				        nCount++;
					if (((nBarOffset == period) && (High[period] > High[period-nBarOffset] ))
						|| ((nBarOffset != period) && (High[period] > High[period-nBarOffset] )))
						nCount++;
				}				
			}
			
			// First fallback: the pivot high is at least the next two older highs and equal to the
			// third, and that equal bar must top its own two older bars.
			if (nCount < period*2)
			{
				nCount = 0;
			
				if (High[period] >= High[period+1] &&  High[period] >= High[period+2] && High[period] == High[period+3])
				{
					for(nBarOffset=1;nBarOffset<=period;nBarOffset++)
					{
						if (((nBarOffset == period) && (High[period+3] > High[period+3+nBarOffset] ))
							|| ((nBarOffset != period) && (High[period+3] > High[period+3 +nBarOffset])))
					        nCount++;
						if (((nBarOffset == period) && (High[period] > High[period-nBarOffset] ))
							|| ((nBarOffset != period) && (High[period] > High[period-nBarOffset] )))
							nCount++;
					}				
				}
			}
			// Second fallback: the pivot high is at least the next older high and equal to the one
			// after it.
			if (nCount < period*2)
			{
				nCount = 0;
			
				if (High[period] >= High[period+1] &&   High[period] == High[period+2])
				{
					for(nBarOffset=1;nBarOffset<=period;nBarOffset++)
					{
						
						if (((nBarOffset == period) && (High[period+2] > High[period+2 +nBarOffset] ))
							|| ((nBarOffset != period) && (High[period+2] > High[period+2 +nBarOffset] )))
					        nCount++;
						if (((nBarOffset == period) && (High[period] > High[period-nBarOffset] ))
							|| ((nBarOffset != period) && (High[period] > High[period-nBarOffset] )))
							nCount++;
					}				
				}
			}
			// On a pivot, the upper fractal plot is set at the pivot bar one tick above its high,
			// and a dashed line runs from there to the current bar.
			if (nCount >= period*2)
			{
				// high pivot
				UpperFractal[period]	= High[period] + 1 *TickSize;
				// The tag is CurrentBar followed by period, for example 1234 and 2 give 12342, so
				// each pivot bar gets its own line.
				Draw.Line(this, CurrentBar.ToString() + period.ToString(), false, period, High[period] + 1 *TickSize, 0, High[period] + 1 *TickSize, Brushes.White, DashStyleHelper.Dash, nFractalLineWidth); 
				// Plays the sound only on the first upper fractal after a lower one, or on the
				// very first.
				if (nFractalUpCount == 0)
				{
					PlaySound(FractalUpSound);
				}
			 	nFractalUpCount++;
				nFractalDownCount = 0;
				nFractalUpCurrentBar = CurrentBar;
				dFractalUp = High[period] + 1 *TickSize;
			
				// Draws a buy box once per up-crossing, only when Williams %R is above -30 and
				// this upper fractal is more recent than the last lower one.
				if(bCrossedUp && !bRectangleDrawn && SWilliamsNumber[0] > - 30  && nFractalUpCurrentBar > nFractalDownCurrentBar && bDisplayFibRectangle == true)
				{
					// The box runs from 38.2% to 61.8% of the way down from the upper to the lower
					// fractal; with 110 and 100 it spans 106.18 down to 103.82.
					double dTopOfBox = dFractalUp - ((dFractalUp - dFractalDown) * d382);
					double dBottomOfBox = dFractalUp - ((dFractalUp - dFractalDown) * d618);
				
					// Spans from the current bar back to five bars ago.
					Draw.Rectangle(this, "BuyOpportunity" + CurrentBar.ToString(), false, Time[0], dTopOfBox, Time[5], dBottomOfBox, pFractalFibUpColor, pFractalFibUpColor, nRectangleOpacity);
					bRectangleDrawn = true;
				}
				// Labels and rays are drawn at most once per bar.
				if (nHighDrawBar != CurrentBar)
				{
					// The text sits 20 pixels above the pivot high.
					if (bShowText)
							Draw.Text(this, "High" + nHighCount, true, Instrument.MasterInstrument.RoundToTickSize(High[ period]).ToString(), period, High[ period], 20, color, fTextFont, TextAlignment.Center, Brushes.Transparent, Brushes.Transparent, 0);
					// The ray runs from the previous high fractal through this one.
					if (bShowRays)									
						Draw.Ray(this, "Highray" + nHighCount, false, CurrentBar - ndLastHighBar, dLastHigh, period, High[period], color, DashStyleHelper.DashDot, nLineWidth);	
			    	nHighCount++;
					// Wraps the counter back to 1 after nHistory, which reuses the oldest tag.
					if (nHighCount == nHistory + 1)
						nHighCount = 1;
					nHighDrawBar = CurrentBar;
				}					
				// Becomes the start of the next ray.
				dLastHigh = High[period];
				ndLastHighBar = CurrentBar - period;
			}       
		}
		
		/// <summary>
		/// this Indicator identifies fractal tops and bottoms
		/// A fractal top is a candle high that has two smaller (farther away from the actual) preceeding and two smaller following candle highs
		/// A fractal bottom is a candle low that has two greater preceeding and two greater following candle lows
		/// </summary>
		private void isLowPivot(int period,Brush color  )
		{
			// Mirrors isHighPivot for fractal bottoms: each comparison tests that the pivot low,
			// or the oldest of a run of equal lows, is strictly below its neighbor, and 2 × period
			// passing comparisons mark a pivot. With period 2 and no equal neighbor, Low[2] must
			// be below Low[3], Low[4], Low[1] and Low[0].
			int nBarOffset		= 0;
			int nCount	= 0;
			
		// Runs of equal lows are tested from their oldest bar against the older bars, and from the
		// pivot bar against the newer ones.
		if (Low[period] == Low[period+1] && Low[period] == Low[period+2] && Low[period] == Low[period+3])
			{
				for(nBarOffset=1;nBarOffset<=period;nBarOffset++)
				{
					if (((nBarOffset == period) && (Low[period+3] < Low[period+3 +nBarOffset] ))
						|| ((nBarOffset != period) && (Low[period+3] < Low[period+3 +nBarOffset] )))
				        nCount++;
					if (((nBarOffset == period) && (Low[period] < Low[period-nBarOffset] ))
						|| ((nBarOffset != period) && (Low[period] < Low[period-nBarOffset] )))
						nCount++;
				}				
			}
			else if (Low[period] == Low[period+1] && Low[period] == Low[period+2])
			{
				for(nBarOffset=1;nBarOffset<=period;nBarOffset++)
				{
					if (((nBarOffset == period) && (Low[period+2] < Low[period+2 +nBarOffset] ))
						|| ((nBarOffset != period) && (Low[period+2] < Low[period+2 +nBarOffset] )))
				        nCount++;
					if (((nBarOffset == period) && (Low[period] < Low[period-nBarOffset] ))
						|| ((nBarOffset != period) && (Low[period] < Low[period-nBarOffset] )))
						nCount++;
				}				
			}
			else if (Low[period] == Low[period+1])
			{
				for(nBarOffset=1;nBarOffset<=period;nBarOffset++)
				{
					if (((nBarOffset == period) && (Low[period+1] < Low[period+1 +nBarOffset] ))
						|| ((nBarOffset != period) && (Low[period+1] < Low[period+1 +nBarOffset] )))
				        nCount++;
					if (((nBarOffset == period) && (Low[period] < Low[period-nBarOffset] ))
						|| ((nBarOffset != period) && (Low[period] < Low[period-nBarOffset] )))
						nCount++;
				}				
			}
			else 
			{
				for(nBarOffset=1;nBarOffset<=period;nBarOffset++)
				{
					if (((nBarOffset == period) && (Low[period] < Low[period+nBarOffset] ))
						|| ((nBarOffset != period) && (Low[period] < Low[period+nBarOffset] )))
				        nCount++;
					if (((nBarOffset == period) && (Low[period] < Low[period-nBarOffset] ))
						|| ((nBarOffset != period) && (Low[period] < Low[period-nBarOffset] )))
						nCount++;
				}				
			}
			
			// The same two looser fallbacks as for highs, with at most and equal in place of at
			// least and equal.
			if (nCount < period*2)
			{
				nCount = 0;
				if (Low[period] <= Low[period+1] &&  Low[period] <= Low[period+2] && Low[period] == Low[period+3])
				{
					for(nBarOffset=1;nBarOffset<=period;nBarOffset++)
					{
						if (((nBarOffset == period) && (Low[period+3] < Low[period+3 +nBarOffset] ))
							|| ((nBarOffset != period) && (Low[period+3] < Low[period+3 +nBarOffset] )))
					        nCount++;
						if (((nBarOffset == period) && (Low[period] < Low[period-nBarOffset] ))
							|| ((nBarOffset != period) && (Low[period] < Low[period-nBarOffset] )))
							nCount++;
					}				
				}
			}
			if (nCount < period*2)
			{
				nCount = 0;
				if (Low[period] <= Low[period+1] &&  Low[period] == Low[period+2])
				{
					for(nBarOffset=1;nBarOffset<=period;nBarOffset++)
					{
						
						if (((nBarOffset == period) && (Low[period+2] < Low[period+2 +nBarOffset] ))
							|| ((nBarOffset != period) && (Low[period+2] < Low[period+2 +nBarOffset] )))
					        nCount++;
						if (((nBarOffset == period) && (Low[period] < Low[period-nBarOffset] ))
							|| ((nBarOffset != period) && (Low[period] < Low[period-nBarOffset] )))
							nCount++;
					}				
				}
			}
			// On a pivot, the lower fractal plot is set one tick below the pivot low, and a dashed
			// line runs to the current bar.
			if (nCount >= period*2)
			{
				// low pivot
				LowerFractal[period]	= Low[period] - 1 *TickSize;
				// The LowerFractal prefix keeps these tags apart from the high-pivot lines, whose
				// tags are only digits.
				Draw.Line(this, "LowerFractal" + CurrentBar.ToString() + period.ToString(), false, period, Low[period] - 1 *TickSize, 0, Low[period] - 1 *TickSize, Brushes.White, DashStyleHelper.Dash, nFractalLineWidth); 
				// Plays the sound only on the first lower fractal after an upper one.
				if (nFractalDownCount == 0)
				{
					PlaySound(FractalDownSound);
				}			
				// Resets the upper count so that the next upper fractal plays its sound.
				nFractalUpCount = 0;
				nFractalDownCount++;
				nFractalDownCurrentBar = CurrentBar; 
				dFractalDown = Low[period] - 1 *TickSize;
				
				// Draws a sell box once per down-crossing, only when Williams %R is below -70 and
				// this lower fractal is more recent than the last upper one.
				if(bCrossedDown && !bRectangleDrawn && SWilliamsNumber[0] < - 70 && nFractalUpCurrentBar < nFractalDownCurrentBar && bDisplayFibRectangle == true)
				{
					// Uses the same 38.2% to 61.8% band, measured down from the last upper fractal
					// to this lower one.
					double dTopOfBox = dFractalUp - ((dFractalUp - dFractalDown) * d382);
					double dBottomOfBox = dFractalUp - ((dFractalUp - dFractalDown) * d618);
				
					Draw.Rectangle(this, "SellOpportunity" + CurrentBar.ToString(), false, Time[0], dTopOfBox, Time[5], dBottomOfBox, pFractalFibDownColor, pFractalFibDownColor, nRectangleOpacity);
					bRectangleDrawn = true;
				}
				// Labels and rays are drawn at most once per bar; the text sits 20 pixels below
				// the low.
				if (nLowDrawBar != CurrentBar)
				{

					if (bShowText)
							Draw.Text(this, "Low" + nLowCount, true, Instrument.MasterInstrument.RoundToTickSize(Low[ period]).ToString(), period, Low[ period], -20, color, fTextFont, TextAlignment.Center, Brushes.Transparent, Brushes.Transparent, 0);
					if (bShowRays)									
						Draw.Ray(this, "lowray" + nLowCount, false, CurrentBar - ndLastLowBar, dLastLow, period, Low[period], color, DashStyleHelper.DashDot, nLineWidth);	
			    	nLowCount++;
					if (nLowCount == nHistory + 1)
						nLowCount = 1;
					nLowDrawBar = CurrentBar;
				}					
				// Becomes the start of the next low ray.
				dLastLow = Low[period];
				ndLastLowBar = CurrentBar - period;
			}       
		}
		#endregion
		
		#region RENDER
		#region dxmMediaMap
		/// <summary>
		/// Pairs a WPF brush, set through the properties, with the Direct2D brush made from it for
		/// the current render target.
		/// </summary>
		private class DXMediaMap
		{
			public SharpDX.Direct2D1.Brush DxBrush;
			public System.Windows.Media.Brush MediaBrush;
		}
		/// <summary>
		/// One closed polygon in pixel coordinates, plus the dxmBrushes key of its fill.
		/// </summary>
		private class SharpDXFigure
		{
	        public Vector2[] Points; 
	        public string Color;

	        public SharpDXFigure(Vector2[] points, string color) 
	        {
	            Points = points;
	            Color = color;
	        }
		}
		
		/// <summary>
		/// Direct2D brushes belong to one render target, so every entry is disposed and rebuilt
		/// whenever the target changes. Any exception is logged as a warning instead of stopping
		/// rendering.
		/// </summary>
		public override void OnRenderTargetChanged()
		{
		try
		{
			foreach (var entry in dxmBrushes)
			{
				if (entry.Value.DxBrush != null)
	            	entry.Value.DxBrush.Dispose();
				// With no target, the disposed brush is kept only until the next change.
				if (RenderTarget != null)
				entry.Value.DxBrush = entry.Value.MediaBrush.ToDxBrush(RenderTarget);
			}
		}
		catch (Exception ex)
		{
			Log(ex.ToString(), LogLevel.Warning);
		}								
		}
		#endregion
		#region vWAP
		/// <summary>
		/// Builds MainLine as a session VWAP and LeapLine as EMA(200) on each new chart bar. It
		/// draws the TransitionCloud regions between the two lines and colors each line by its
		/// slope. On every call it also checks the near-MainLine alert.
		/// </summary>
		public void CallVWAP()
		{
			if (IsFirstTickOfBar && BarsInProgress == 0)
			{
				// The totals restart with the finished bar that opened the session, so the average
				// covers the current session only.
				if (Bars.IsFirstBarOfSessionByIndex(CurrentBar - 1))
    			{
      				// The totals use the previous bar, [1]. On the first bar of a session they
      				// restart from that bar alone.
      				iCumVolume = VOL()[1];
     	 			iCumTypicalVolume = VOL()[1] * ((High[1] + Low[1] + Close[1]) / 3);
    			}
      			else
			    {
      				iCumVolume += VOL()[1];
      				iCumTypicalVolume += VOL()[1] * ((High[1] + Low[1] + Close[1]) / 3);
    			}
    			// Volume 100 at typical price 10, then 200 at 13, give (1000 + 2600) / 300 = 12.
    			MainLine[0] = (iCumTypicalVolume / iCumVolume);
				// LeapLine is the 200-bar EMA of the chart series.
				LeapLine[0] = EMA(200)[0]; 
				dMainLine = MainLine[0];
				dLeapLine = LeapLine[0];
				// Needs one earlier bar for the crossing and slope tests.
				if (CurrentBar > 1)
				{
					// A crossing of LeapLine and MainLine in either direction starts a new region
					// at this bar; otherwise the open region is extended to this bar.
					if (LeapLine[1] < MainLine[1] && LeapLine[0] > MainLine[0])
					{
						tRegionStartTime = Time[0];
						nTrasitionRegionCount++;
					}
					else if (LeapLine[1] > MainLine[1] && LeapLine[0] < MainLine[0])
					{
						tRegionStartTime = Time[0];
						nTrasitionRegionCount++;
					}
					else
					{
						tRegionEndTime = Time[0];
					}
					// A bar whose whole range lies between the two lines, whichever line is on
					// top.
					if ((High[0] < LeapLine[0] && Low[0] > MainLine[0]) 
					|| (Low[0] > LeapLine[0] && High[0] < MainLine[0]))
					{
						// The first such bar opens a new region from the previous bar.
						if (bCandleInCloud == false)
						{
							bCandleInCloud = true;
							tRegionStartTime = Time[1];
							nTrasitionRegionCount++;
						}
						tRegionEndTime = Time[0];
					}
					else if (bCandleInCloud)
					{
						// The first bar outside the lines opens another new region from the
						// previous bar.
						bCandleInCloud = false;
						tRegionStartTime = Time[1];
						nTrasitionRegionCount++;
						tRegionEndTime = Time[0];
					}
					// Chooses the color from a bar lying wholly below or wholly above both lines;
					// a bar that touches either line keeps the previous color.
					if (High[0] < MainLine[0] && High[0] < LeapLine[0])
					{
						pRegionColor = pLeapLineDownTrendCloudWarningColor;
					}
					else if (Low[0] > MainLine[0] && Low[0] > LeapLine[0])
					{
						pRegionColor = pLeapLineUpTrendCloudWarningColor;
					}
					// While bars sit between the lines, the warning color replaces the trend color
					// if that option is on.
					if (bCandleInCloud && bDisplayWariningCandleCloud)
					{
						// The tag uses the region count, so redrawing under the same count only
						// stretches the open region to tRegionEndTime.
						Draw.Region(this, "TransitionCloud" + nTrasitionRegionCount.ToString(), tRegionStartTime, tRegionEndTime, MainLine, LeapLine, pLeapLineDownCloudWarningColor, pLeapLineDownCloudWarningColor, nLeapLineCloudOpacity);
					}
					else
					{
						Draw.Region(this, "TransitionCloud" + nTrasitionRegionCount.ToString(), tRegionStartTime, tRegionEndTime, MainLine, LeapLine, pRegionColor, pRegionColor, nLeapLineCloudOpacity);
					}
					
				}
				if (CurrentBar > 1)
				{
					// Each line gets the up color when it rose from the previous bar and the down
					// color otherwise, flat included.
					if (MainLine[0] > MainLine[1])
					{
						PlotBrushes[7][0] = pPreviousDayCloseColor;
					}
					else
						PlotBrushes[7][0] = pVWAPDownTrendColor;
					if (LeapLine[0] > LeapLine[1])
					{
						PlotBrushes[8][0] = pLeapLineUpColor;
					}
					else
						PlotBrushes[8][0] = pLeapLineDownTrendColor;
				}
			}
			// Every update checks the alert, the first tick of a bar too, so it also plays with
			// Calculate.OnBarClose.
			{
				// Compares the distance in ticks with nTicksAway. With a TickSize of 0.25, a close
				// at 4001.00 and MainLine at 4000.00 are 4 ticks apart, which is under 12, so the
				// alert plays up to nNumberOfRings times in a row.
				if (Math.Abs(Close[0] - MainLine[0])/TickSize < nTicksAway && bPlayAlert)
				{
					if (nRingCount < nNumberOfRings)
					{
						PlaySound(sBuyReEntrySoundFile);
						nRingCount++;
					}
				}
				else
					nRingCount = 0;
			}	
		}
		
		/// <summary>
		/// Stores the price and time under the last left click. The click is converted to device
		/// pixels because the chart scale and slot lookups work in pixels. nTimeLineDrawCount is
		/// reset so that the next Ctrl+L draws the time lines once.
		/// </summary>
		protected void MouseClicked(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// The slot and scale lookups below work in device pixels, so the WPF position is
			// converted first.
			clickPoint.X = e.GetPosition(ChartControl).X.ConvertToHorizontalPixels(ChartControl.PresentationSource);
			clickPoint.Y = e.GetPosition(ChartControl).Y.ConvertToVerticalPixels(ChartControl.PresentationSource);
			// Uses the scale saved by the last OnRender and rounds the price to the tick size.
			convertedPrice = Instrument.MasterInstrument.RoundToTickSize(chartScale.GetValueByY((float)clickPoint.Y));
			// Time of the bar slot under the click.
			convertedTime = ChartControl.GetTimeBySlotIndex((int)ChartControl.GetSlotIndexByX((int)clickPoint.X));
			nTimeLineDrawCount = 0;
		}
		
		/// <summary>
		/// When Ctrl+L is pressed, draws a fixed set of vertical lines at multiples of the chart
		/// bar length after the clicked time. nTimeLineDrawCount stops repeated key events from
		/// drawing them again until the next click.
		/// </summary>
		private void KeyPressed(object sender, System.Windows.Input.KeyEventArgs e)
		{
			// Either Ctrl key counts, and it must be held together with L.
			if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl) || System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.RightCtrl))
			{
				if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.L) && nTimeLineDrawCount == 0)
				{
					nTimeLineDrawCount++;
					Draw.VerticalLine(this, "Vert", convertedTime, Brushes.Orange);
					// With a 5-minute chart, the lines fall 5, 45, 65, 85, 130, 165, 210, 255,
					// 380, 645 and 860 minutes after the clicked time. The tags are fixed, so the
					// next Ctrl+L moves these same lines.
					Draw.VerticalLine(this, "Vert1", convertedTime.AddMinutes(1 * nChartTimeFrameInMinutes), Brushes.Honeydew);
					Draw.VerticalLine(this, "Vert2", convertedTime.AddMinutes(9 * nChartTimeFrameInMinutes), Brushes.Honeydew);
					Draw.VerticalLine(this, "Vert3", convertedTime.AddMinutes(13 * nChartTimeFrameInMinutes), Brushes.Honeydew);
					Draw.VerticalLine(this, "Vert4", convertedTime.AddMinutes(17 * nChartTimeFrameInMinutes), Brushes.Honeydew);
					Draw.VerticalLine(this, "Vert5", convertedTime.AddMinutes(26 * nChartTimeFrameInMinutes), Brushes.Honeydew);
					Draw.VerticalLine(this, "Vert6", convertedTime.AddMinutes(33 * nChartTimeFrameInMinutes), Brushes.Green);
					Draw.VerticalLine(this, "Vert7", convertedTime.AddMinutes(42 * nChartTimeFrameInMinutes), Brushes.Honeydew);
					Draw.VerticalLine(this, "Vert8", convertedTime.AddMinutes(51 * nChartTimeFrameInMinutes), Brushes.Honeydew);
					Draw.VerticalLine(this, "Vert9", convertedTime.AddMinutes(76 * nChartTimeFrameInMinutes), Brushes.Purple);
					Draw.VerticalLine(this, "Vert10", convertedTime.AddMinutes(129 * nChartTimeFrameInMinutes), Brushes.Honeydew);
					Draw.VerticalLine(this, "Vert11", convertedTime.AddMinutes(172 * nChartTimeFrameInMinutes), Brushes.Honeydew);
					
				}
			}
		}
		#endregion
		#region Ichimoku
		
		/// <summary>
		/// Paints the status boxes when bDisplayTrendCloud is set, then always fills the displaced
		/// Ichimoku cloud. It also saves the chart scale for the click handler. The boxes read only
		/// the values stored by OnBarUpdate, so they show the state of the last processed bar.
		/// </summary>
		protected override void OnRender(ChartControl chartControl, ChartScale chartScale)
		{
			base.OnRender(chartControl, chartScale);
			// MouseClicked turns a click into a price through this scale.
			this.chartScale = chartScale;
			
			if (bDisplayTrendCloud)
			{
				// Box D shows the trend from CallDayTrend: bull in an uptrend, bear otherwise,
				// including before any trend has started.
				FillTrendBox(new SharpDX.RectangleF(40, 40, 40, 40), bUpTrend ? "pBullBrush" : "pBearBrush");
				
				string strLeapBrush = "pNeutralBrush";
				// Box L is bull when the last close is above both MainLine and LeapLine, bear when
				// it is below both, and neutral when it lies between them.
				if (dChickoSpanValueOnRender > dMainLine && dChickoSpanValueOnRender > dLeapLine)
					strLeapBrush = "pBullBrush";
				else if (dChickoSpanValueOnRender < dMainLine && dChickoSpanValueOnRender < dLeapLine)
					strLeapBrush = "pBearBrush";
				FillTrendBox(new SharpDX.RectangleF(80, 40, 40, 40), strLeapBrush);
				
				// Taken together, the four tests make the box bull when the close is above
				// SenkouSpanA and bear when it is below, whichever span is higher. Equal spans, or
				// a close equal to SenkouSpanA, leave it neutral.
				string strCloudBrush = "pNeutralBrush";
				// This compares the close against the cloud values taken the displacement back,
				// which is the cloud as it was plotted at the current bar.
				if (dSenkouSpanAValueOnRender > dSenkouSpanBValueOnRender && dClosePriceOnRender > dSenkouSpanAValueOnRender)
					strCloudBrush = "pBullBrush";
				else if (dSenkouSpanAValueOnRender < dSenkouSpanBValueOnRender && dClosePriceOnRender < dSenkouSpanAValueOnRender)
					strCloudBrush = "pBearBrush";
				else if (dSenkouSpanAValueOnRender < dSenkouSpanBValueOnRender && dClosePriceOnRender > dSenkouSpanAValueOnRender)
					strCloudBrush = "pBullBrush";
				else if (dSenkouSpanAValueOnRender > dSenkouSpanBValueOnRender && dClosePriceOnRender < dSenkouSpanAValueOnRender)
					strCloudBrush = "pBearBrush";
				FillTrendBox(new SharpDX.RectangleF(200, 40, 40, 40), strCloudBrush);
				
				// Box 4 compares the current undisplaced spans; equal spans count as bear.
				FillTrendBox(new SharpDX.RectangleF(240, 40, 40, 40), dSenkouSpanAZEROValueOnRender > dSenkouSpanBZEROValueOnRender ? "pBullBrush" : "pBearBrush");
				
				// Box 5 needs TenkanSen and KijunSen to differ. It is then bull when the close is
				// above the upper span of the displaced cloud, bear when it is below the lower
				// span, and neutral inside the cloud or when the spans are equal.
				string strSignalBrush = "pNeutralBrush";
				if (dTenkenSenValueOnRender > dKijunSenValueOnRender || dTenkenSenValueOnRender < dKijunSenValueOnRender)
				{
					if (dSenkouSpanAValueOnRender < dSenkouSpanBValueOnRender)
					{
						if (dChickoSpanValueOnRender < dSenkouSpanAValueOnRender)
							strSignalBrush = "pBearBrush";
						else if (dChickoSpanValueOnRender > dSenkouSpanBValueOnRender)
							strSignalBrush = "pBullBrush";
					}
					else if (dSenkouSpanAValueOnRender > dSenkouSpanBValueOnRender)
					{
						if (dChickoSpanValueOnRender > dSenkouSpanAValueOnRender)
							strSignalBrush = "pBullBrush";
						else if (dChickoSpanValueOnRender < dSenkouSpanBValueOnRender)
							strSignalBrush = "pBearBrush";
					}
				}
				FillTrendBox(new SharpDX.RectangleF(280, 40, 40, 40), strSignalBrush);
				
				// Box 1 compares TenkanSen with KijunSen.
				string strTKBrush = "pNeutralBrush";
				if (dTenkenSenValueOnRender > dKijunSenValueOnRender)
					strTKBrush = "pBullBrush";
				else if (dTenkenSenValueOnRender < dKijunSenValueOnRender)
					strTKBrush = "pBearBrush";
				FillTrendBox(new SharpDX.RectangleF(120, 40, 40, 40), strTKBrush);
				
				// Box 2 compares the last close with the close nIchimokuMediumPeriod bars earlier.
				string strChikouBrush = "pNeutralBrush";
				if (dChickoSpanValueOnRender > dClosePriceValueOnRender)
					strChikouBrush = "pBullBrush";
				else if (dChickoSpanValueOnRender < dClosePriceValueOnRender)
					strChikouBrush = "pBearBrush";
				FillTrendBox(new SharpDX.RectangleF(160, 40, 40, 40), strChikouBrush);
				
				// Each label sits over its box: D at 40, L at 80, 1 at 120, 2 at 160, 3 at 200, 4
				// at 240 and 5 at 280.
				string[] strLabels = { "D", "L", "1", "2", "3", "4", "5" };
				int[] nLabelOffsets = { 51, 91, 131, 170, 211, 251, 291 };
				// The text format is a Direct2D resource, disposed after the labels are drawn.
				using (var textFormat = new SharpDX.DirectWrite.TextFormat(Globals.DirectWriteFactory, "Arial", 30f))
				{
					for (int i = 0; i < strLabels.Length; i++)
					{
						// The box starts at the label's offset and gives the text ample room to
						// the right and below.
						var textBox = new SharpDX.RectangleF(ChartPanel.X + nLabelOffsets[i], ChartPanel.Y + 43, ChartPanel.W, ChartPanel.H);
						RenderTarget.DrawText(strLabels[i], textFormat, textBox, dxmBrushes["pFontBrush"].DxBrush);
					}
				}
			}
			
			// The previous mode is saved and restored after the cloud, so other drawing keeps its
			// own setting.
			SharpDX.Direct2D1.AntialiasMode oldAntialiasMode = RenderTarget.AntialiasMode;
			RenderTarget.AntialiasMode = SharpDX.Direct2D1.AntialiasMode.PerPrimitive;
			DrawRegionBetweenSeries(chartScale, SenkouSpanA, SenkouSpanB, "pIchimokuCloudColorUp", "pIchimokuCloudColorDown", nIchimokuCloudDisplacement);
			RenderTarget.AntialiasMode = oldAntialiasMode;
		}
		
		/// <summary>
		/// Fills a status box with the named brush and outlines it with a 1-pixel line in the
		/// outline brush.
		/// </summary>
		private void FillTrendBox(SharpDX.RectangleF box, string brushName)
		{
			RenderTarget.FillRectangle(box, dxmBrushes[brushName].DxBrush);
			RenderTarget.DrawRectangle(box, dxmBrushes["pOutLineBrush"].DxBrush, 1);
		}
		
		/// <summary>
		/// Finds where the line through p1 and p2 meets the line through p3 and p4, using t1 as the
		/// fraction along p1 to p2. For p1 (0,0), p2 (10,10), p3 (0,10) and p4 (10,0), d is 200 and
		/// t1 is 100 / 200 = 0.5, which gives (5,5).
		/// </summary>
		private SharpDX.Vector2 FindIntersection(SharpDX.Vector2 p1, SharpDX.Vector2 p2, SharpDX.Vector2 p3, SharpDX.Vector2 p4)
		{
			var p = new SharpDX.Vector2();
			float deltaAX = p2.X - p1.X;
			float deltaAY = p2.Y - p1.Y;
			float deltaBX = p4.X - p3.X;
			float deltaBY = p4.Y - p3.Y;

			// d is zero when the two segments are parallel.
			float d = deltaAY * deltaBX - deltaAX * deltaBY;
			float t1 = ((p1.X - p3.X) * deltaBY + (p3.Y - p1.Y) * deltaBX) / d;
	
			if (float.IsInfinity(t1))
				p = new SharpDX.Vector2(float.NaN, float.NaN);

			p = new SharpDX.Vector2(p1.X + deltaAX * t1, p1.Y + deltaAY * t1);
			return p;
		}

		/// <summary>
		/// Sets a cloud brush to pIchimokuCloudColorOpacity percent. A frozen brush can't be
		/// changed, so it is cloned first and frozen again afterwards.
		/// </summary>
		private void SetOpacity(String brushName)
		{	
			if (dxmBrushes[brushName].MediaBrush == null)
				return;
			if (dxmBrushes[brushName].MediaBrush.IsFrozen)
			{
				dxmBrushes[brushName].MediaBrush = dxmBrushes[brushName].MediaBrush.Clone();
			}
			dxmBrushes[brushName].MediaBrush.Opacity = pIchimokuCloudColorOpacity/100d;
			dxmBrushes[brushName].MediaBrush.Freeze();
		}


		/// <summary>
		/// Builds a filled, closed path through the figure's points and fills it with the figure's
		/// brush. The figure needs at least one point, and the geometry and its sink are disposed
		/// after the fill.
		/// </summary>
		private void DrawFigure(SharpDXFigure figure)
		{
			var sharpDxgeometry = new SharpDX.Direct2D1.PathGeometry(Globals.D2DFactory);
           	var sharpDxgeometrySink = sharpDxgeometry.Open();

			sharpDxgeometrySink.BeginFigure(figure.Points[0], FigureBegin.Filled);

			for (int i = 0; i < figure.Points.Length; i++)
				sharpDxgeometrySink.AddLine(figure.Points[i]);
			sharpDxgeometrySink.AddLine(figure.Points[0]);

	       	sharpDxgeometrySink.EndFigure( FigureEnd.Closed);       
	        sharpDxgeometrySink.Close();

	        RenderTarget.FillGeometry(sharpDxgeometry, dxmBrushes[figure.Color].DxBrush);
													
			sharpDxgeometry.Dispose();
			sharpDxgeometrySink.Dispose();
		}
		
		/// <summary>
		/// Fills the area between two series, each point moved displacement bars to the right. It
		/// first turns both series into pixel points, then walks them and cuts the area into
		/// polygons wherever the series cross or touch. Each polygon runs forward along the first
		/// series and back along the second. It is filled with upperColor where the first series is
		/// drawn higher, which is a smaller y in pixels, and with lowerColor otherwise.
		/// </summary>
		private void DrawRegionBetweenSeries(ChartScale chartScale, Series<double> firstSeries, Series<double> secondSeries, string upperColor, string lowerColor, int displacement)
		{
			var currentSharpDXFigurePoints = new List<Vector2>();
			var currentLowerPoints = new List<Vector2>();
			var currentFigurePoints = new List<Vector2>();

			var sharpDxFigures = new List<SharpDXFigure>();
			// Starts displacement bars before the first visible bar so the shifted cloud reaches
			// the left edge; with FromIndex 500 and displacement 26, the loop starts at bar 474,
			// drawn at the x of bar 500.
			int	startIndex = ChartBars.FromIndex - displacement > 0 ? ChartBars.FromIndex - displacement : 0;
			int	endIndex	= ChartBars.ToIndex;
			
			for(int barIndex = startIndex; barIndex <= endIndex; barIndex++)
			{
				if (firstSeries.IsValidDataPointAt(barIndex))
				{
		            // The x of the bar displacement slots later; bars past the last one are placed
		            // by the chart control.
		            int x = ChartControl.GetXByBarIndex(ChartBars, (barIndex + displacement));
		            float y = chartScale.GetYByValue(firstSeries.GetValueAt(barIndex));
		            float ySecond = chartScale.GetYByValue(secondSeries.GetValueAt(barIndex));

		            currentSharpDXFigurePoints.Add(new Vector2(x, y));
		            currentLowerPoints.Add(new Vector2(x, ySecond));
	         	}
			}
			
			// figureStartIndex is the first point of the open polygon. isValueEqual marks that the
			// series touched at the previous crossing, so a run of equal points closes only one
			// polygon.
			int	figureStartIndex = 0;
			bool isValueEqual = false;
			bool isFirstPoints = true;
			for (int i = 0; i < currentSharpDXFigurePoints.Count; i++)
		    {   
				// Leading points where both series are equal are skipped, and the polygon starts
				// at the first point where they differ.
				if (isFirstPoints)
				{
					isFirstPoints = false;
		            if (!(currentSharpDXFigurePoints[i].Y < currentLowerPoints[i].Y) && !(currentSharpDXFigurePoints[i].Y > currentLowerPoints[i].Y))
		            {
						isFirstPoints = true;			
						figureStartIndex = i;
					}
					if (isFirstPoints == false)
					{
						currentFigurePoints.Add(currentSharpDXFigurePoints[i]);
					}
				}
				else if(currentSharpDXFigurePoints[i].Y == currentLowerPoints[i].Y && isValueEqual == false || (currentSharpDXFigurePoints[i].Y > currentLowerPoints[i].Y && currentSharpDXFigurePoints[i - 1].Y < currentLowerPoints[i - 1].Y) || (currentLowerPoints[i].Y > currentSharpDXFigurePoints[i].Y  && currentLowerPoints[i - 1].Y < currentSharpDXFigurePoints[i - 1].Y))
				{
					// At a crossing the open polygon is closed: first at the crossing point, then
					// back along the second series to figureStartIndex.
					isValueEqual = false;
					// If the series touch at this point, that point is used as the crossing;
					// otherwise the crossing is computed between the previous and the current
					// points.
					Vector2 crossingPoint = currentSharpDXFigurePoints[i].Y == currentLowerPoints[i].Y ? currentSharpDXFigurePoints[i] : FindIntersection(currentSharpDXFigurePoints[i - 1], currentSharpDXFigurePoints[i], currentLowerPoints[i - 1], currentLowerPoints[i]);
					currentFigurePoints.Add(crossingPoint);
					for(int j = i - 1;j >= figureStartIndex;--j)
						currentFigurePoints.Add(currentLowerPoints[j]);

					// The color follows the side the series were on just before the crossing.
					SharpDXFigure figure = new SharpDXFigure(currentFigurePoints.ToArray(), currentSharpDXFigurePoints[i - 1].Y < currentLowerPoints[i - 1].Y ? upperColor : lowerColor);
					sharpDxFigures.Add(figure);
					currentFigurePoints.Clear();
					// After a strict crossing, the next polygon is seeded from the second series
					// through the crossing to the first series. After a touch it stays empty, and
					// the next differing point restarts it.
					if (currentSharpDXFigurePoints[i].Y != currentLowerPoints[i].Y)
					{
						currentFigurePoints.Add(currentLowerPoints[i]);
						currentFigurePoints.Add(crossingPoint);
						currentFigurePoints.Add(currentSharpDXFigurePoints[i]);
					}else
				    	isValueEqual = true;
					figureStartIndex = i;
				}
				else
				{
					// The last point closes the final polygon back along the second series, which
					// ends the loop.
					if(i == currentSharpDXFigurePoints.Count - 1)
					{	
						currentFigurePoints.Add(currentSharpDXFigurePoints[i]);
						for(int j = i;j >= figureStartIndex;--j)
							currentFigurePoints.Add(currentLowerPoints[j]);
						SharpDXFigure figure = new SharpDXFigure(currentFigurePoints.ToArray(), currentSharpDXFigurePoints[i].Y < currentLowerPoints[i].Y ? upperColor : lowerColor);
						sharpDxFigures.Add(figure);
						currentFigurePoints.Clear();
						break;
					}else if (currentSharpDXFigurePoints[i].Y != currentLowerPoints[i].Y)
					{
						// After a touch, the new polygon starts at the previous point, where the
						// series were equal.
						if (isValueEqual)
						{
							currentFigurePoints.Add(currentSharpDXFigurePoints[i - 1]);
							figureStartIndex = i - 1;
						}
						currentFigurePoints.Add(currentSharpDXFigurePoints[i]);

						isValueEqual = false;
					}
				}
		    }
			
			// The polygons are filled only after the walk, in the order they were found.
			foreach(SharpDXFigure g in sharpDxFigures)
				DrawFigure(g);
		}
		#endregion
		#endregion
		#region Properties
		/// <summary>
		/// When true, OnBarUpdate makes the line plots transparent bar by bar, leaving the cloud
		/// and the other drawings.
		/// </summary>
		[Display(Name="Display Cloud Only", Description="", Order=1, GroupName="Ichimoku")]
		public bool bDisplayCloudOnly
		{ get; set; }
		
		/// <summary>
		/// When true, DataLoaded widens the right margin for the displaced cloud.
		/// </summary>
		[Display(Name="Adjust Chart Margins", Description="", Order=2, GroupName="Ichimoku")]
		public bool bAdjustBarMargins
		{ get; set; }
		
		/// <summary>
		/// No Ichimoku value is computed before the largest of the three periods.
		/// </summary>
		[Display(Name="Fast Period", Description="", Order=3, GroupName="Ichimoku")]
		[Range(1, int.MaxValue)]
		public int nIchimokuFastPeriod
		{ get; set; }
		
		[Display(Name="Medium Period", Description="", Order=4, GroupName="Ichimoku")]
		[Range(1, int.MaxValue)]
		public int nIchimokuMediumPeriod
		{ get; set; }
		
		[Display(Name="Slow Period", Description="", Order=5, GroupName="Ichimoku")]
		[Range(1, int.MaxValue)]
		public int nIchimokuSlowPeriod
		{ get; set; }
		
		/// <summary>
		/// Percent of the cloud brushes' opacity, applied when either cloud color is set.
		/// </summary>
		[Display(Name="Cloud Opacity", Description="", Order=6, GroupName="Ichimoku")]
		[Range(1, int.MaxValue)]
		public int pIchimokuCloudColorOpacity
		{ get; set; }
		
		/// <summary>
		/// Stored in dxmBrushes and made translucent by SetOpacity; OnRenderTargetChanged turns it
		/// into the Direct2D brush.
		/// </summary>
		[XmlIgnore]
		[Display(Name="Cloud Up Color", Order=7, GroupName="Ichimoku")]
		public Brush pIchimokuCloudColorUp
		{ 
			get { return dxmBrushes["pIchimokuCloudColorUp"].MediaBrush; }
			set { 
				dxmBrushes["pIchimokuCloudColorUp"].MediaBrush = value; 
				SetOpacity("pIchimokuCloudColorUp");
			}
		}
		
		/// <summary>
		/// String form of the brush for saving, since the brush property itself is excluded from
		/// XML.
		/// </summary>
		[Browsable(false)]
		public string pIchimokuCloudColorUpSerializable
		{
			get { return Serialize.BrushToString(pIchimokuCloudColorUp); }
			set { pIchimokuCloudColorUp = Serialize.StringToBrush(value); }
		}
		
		[XmlIgnore]
		[NinjaScriptPropertyAttribute]
		[Display(Name="Cloud Down Color", Description="", Order=7, GroupName="Ichimoku")]
		public Brush pIchimokuCloudColorDown
		{ 
			get { return dxmBrushes["pIchimokuCloudColorDown"].MediaBrush; }
			set { 
				dxmBrushes["pIchimokuCloudColorDown"].MediaBrush = value; 
				SetOpacity("pIchimokuCloudColorDown");
			}
		}
		
		[Browsable(false)]
		public string pIchimokuCloudColorDownSerializable
		{
			get { return Serialize.BrushToString(pIchimokuCloudColorDown); }
			set { pIchimokuCloudColorDown = Serialize.StringToBrush(value); }
		}
		
		/// <summary>
		/// Number of bars the cloud is shifted right in OnRender and read back for the status
		/// panel; zero draws it without a shift.
		/// </summary>
		[Range(0, int.MaxValue), NinjaScriptProperty]
		[Display(Name="Cloud Displacement", Description="Ichimoku Cloud Displacement", Order=8, GroupName="Ichimoku")]
		public int nIchimokuCloudDisplacement
		{ get; set; }

		[Display(ResourceType = typeof(Custom.Resource), Name="Display TenkanSen", Order=10, GroupName="TenkanSen")]
		public bool DisplayTenkanSen
		{
            get { return bDisplayTenkanSen; }
			set { bDisplayTenkanSen = value; }
		}
		
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name="TenkanSen Line Color", Order=11, GroupName="TenkanSen")]
		public Brush TenkanSenLineColor
		{
			get { return pTenkanSenLineColor; }
			set { pTenkanSenLineColor = value; }
		}
		
		[Browsable(false)]
		public string pTenkanSenLineColorSerialize
		{
			get { return Serialize.BrushToString(pTenkanSenLineColor); }
			set { pTenkanSenLineColor = Serialize.StringToBrush(value); }
		}
		
		/// <summary>
		/// Values below 1 are stored as 1.
		/// </summary>
		[Display(Name="TenkanSen Line Width", Order=12, GroupName="TenkanSen")]
		public int TenkanSenLineWidth
		{
			get { return nTenkanSenLineWidth; }
			set { nTenkanSenLineWidth = Math.Max(1, value); }
		}
		
		[Display(ResourceType = typeof(Custom.Resource), Name="TenkenSen Line Style", Order=13, GroupName="TenkanSen")]
		public DashStyleHelper TenkanSenLineStyle
		{
			get { return eTenkanSenLineStyle; }
			set { eTenkanSenLineStyle = value; }
		}
		
		[Display(ResourceType = typeof(Custom.Resource), Name="Display KijunSen", Order=10, GroupName="KijunSen")]
		public bool DisplayKijunSen
		{
            get { return bDisplayKijunSen; }
			set { bDisplayKijunSen = value; }
		}
		
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name="KijunSen Line Color", Order=11, GroupName="KijunSen")]
		public Brush KijunSenLineColor
		{
			get { return pKijunSenLineColor; }
			set { pKijunSenLineColor = value; }
		}
		
		[Browsable(false)]
		public string pKijunSenLineColorSerialize
		{
			get { return Serialize.BrushToString(pKijunSenLineColor); }
			set { pKijunSenLineColor = Serialize.StringToBrush(value); }
		}
		
		[Display(Name="KijunSen Line Width", Order=12, GroupName="KijunSen")]
		public int KijunSenLineWidth
		{
			get { return nKijunSenLineWidth; }
			set { nKijunSenLineWidth = Math.Max(1, value); }
		}
		
		[Display(ResourceType = typeof(Custom.Resource), Name="Previous Low Line Style", Order=13, GroupName="KijunSen")]
		public DashStyleHelper KijunSenLineStyle
		{
			get { return eKijunSenLineStyle; }
			set { eKijunSenLineStyle = value; }
		}

		[Display(ResourceType = typeof(Custom.Resource), Name="Display ChikouSpan", Order=10, GroupName="ChikouSpan")]
		public bool DisplayChikouSpan
		{
            get { return bDisplayChikouSpan; }
			set { bDisplayChikouSpan = value; }
		}
		
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name="ChikouSpan Line Color", Order=11, GroupName="ChikouSpan")]
		public Brush ChikouSpanLineColor
		{
			get { return pChikouSpanLineColor; }
			set { pChikouSpanLineColor = value; }
		}
		
		[Browsable(false)]
		public string pChikouSpanLineColorSerialize
		{
			get { return Serialize.BrushToString(pChikouSpanLineColor); }
			set { pChikouSpanLineColor = Serialize.StringToBrush(value); }
		}
		
		[Display(Name="ChickouSpan Line Width", Order=12, GroupName="ChikouSpan")]
		public int ChikouSpanLineWidth
		{
			get { return nChikouSpanLineWidth; }
			set { nChikouSpanLineWidth = Math.Max(1, value); }
		}
		
		[Display(ResourceType = typeof(Custom.Resource), Name="ChikouSpan Line Style", Order=13, GroupName="ChikouSpan")]
		public DashStyleHelper ChikouSpanLineStyle
		{
			get { return eChikouSpanLineStyle; }
			set { eChikouSpanLineStyle = value; }
		}
		
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name="Fractal Up Color", Order=11, GroupName="Fractals")]
		public Brush FractalUpColor
		{
			get { return pFractalUpColor; }
			set { pFractalUpColor = value; }
		}
		
		[Browsable(false)]
		public string pFractalUpColorSerialize
		{
			get { return Serialize.BrushToString(pFractalUpColor); }
			set { pFractalUpColor = Serialize.StringToBrush(value); }
		}
		
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name="Fractal Down Color", Order=11, GroupName="Fractals")]
		public Brush FractalDownColor
		{
			get { return pFractalDownColor; }
			set { pFractalDownColor = value; }
		}
		
		[Browsable(false)]
		public string pFractalDownColorSerialize
		{
			get { return Serialize.BrushToString(pFractalDownColor); }
			set { pFractalDownColor = Serialize.StringToBrush(value); }
		}
		
		[Display(Name="Fractal Line Width", Order=12, GroupName="Fractals")]
		public int FractalLineWidth
		{
			get { return nFractalLineWidth; }
			set { nFractalLineWidth = Math.Max(1, value); }
		}

		[Display(ResourceType = typeof(Custom.Resource), Name="Display Rectangle", Order=0, GroupName="Rectangle")]
		public bool DisplayFibRectangle
		{
            get { return bDisplayFibRectangle; }
			set { bDisplayFibRectangle = value; }
		}
		
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name="Rectangle Up Color", Order=1, GroupName="Rectangle")]
		public Brush FractalFibUpColor
		{
			get { return pFractalFibUpColor; }
			set { pFractalFibUpColor = value; }
		}
		
		[Browsable(false)]
		public string pFractalFibUpColorSerialize
		{
			get { return Serialize.BrushToString(pFractalFibUpColor); }
			set { pFractalFibUpColor = Serialize.StringToBrush(value); }
		}
		
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name="Rectangle Down Color", Order=2, GroupName="Rectangle")]
		public Brush FractalFibDownColor
		{
			get { return pFractalFibDownColor; }
			set { pFractalFibDownColor = value; }
		}
		
		[Browsable(false)]
		public string pFractalFibDownColorSerialize
		{
			get { return Serialize.BrushToString(pFractalFibDownColor); }
			set { pFractalFibDownColor = Serialize.StringToBrush(value); }
		}
		
		/// <summary>
		/// Negative values are stored as 0.
		/// </summary>
		[Display(Name="Opcacity (0-100)", Order=3, GroupName="Rectangle")]
		public int RectangleOpacity
		{
			get { return nRectangleOpacity; }
			set { nRectangleOpacity = Math.Max(0, value); }
		}
		
		[Display(ResourceType = typeof(Custom.Resource), Name="Display TK Cloud", Order=1, GroupName="TKCloud")]
		public bool DisplayTKCloud
		{
            get { return bDisplayTKCloud; }
			set { bDisplayTKCloud = value; }
		}
		
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name="TK CLoud Color", Order=2, GroupName="TKCloud")]
		public Brush TKCloud
		{
			get { return pTKCloud; }
			set { pTKCloud = value; }
		}
		
		[Browsable(false)]
		public string pTKCloudSerialize
		{
			get { return Serialize.BrushToString(pTKCloud); }
			set { pTKCloud = Serialize.StringToBrush(value); }
		}
		
		[Display(Name="Opcacity (0-100)", Order=3, GroupName="TKCloud")]
		public int TKCloudOpacity
		{
			get { return nTKCloudOpacity; }
			set { nTKCloudOpacity = Math.Max(0, value); }
		}
		
		/// <summary>
		/// Hidden lookback of the Williams %R range, used by the fractal box filters.
		/// </summary>
		[Range(1, int.MaxValue)]
		[Display(ResourceType = typeof(Custom.Resource), Name="Period", GroupName="NinjaScriptParameters", Order=0)]
		[Browsable(false)]
		public int Period
		{ get; set; }
        /// <summary>
        /// Read-only views of the plot values, in AddPlot order.
        /// </summary>
        [Browsable(false)]
		[XmlIgnore]
		public Series<double> TenkanSen
		{
			get { return Values[0]; }
		}
		[XmlIgnore]
		[Browsable(false)]
		public Series<double> KijunSen
		{
			get { return Values[1]; }
		}
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> ChikouSpan
		{
			get { return Values[2]; }
		}
		[XmlIgnore]
		[Browsable(false)]
		public Series<double> SenkouSpanA
		{
			get { return Values[3]; }
		}
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> SenkouSpanB
		{
			get { return Values[4]; }
		}
		/// <summary>
		/// Played on the first upper fractal after a lower one.
		/// </summary>
		[PropertyEditor("NinjaTrader.Gui.Tools.FilePathPicker", Filter="Wav Files (*.wav)|*.wav")]
		[Display(Name="Buy Alert sound", Order=1, GroupName="Sounds")]
		public string FractalUpSound
		{ get; set; }
		
		[PropertyEditor("NinjaTrader.Gui.Tools.FilePathPicker", Filter="Wav Files (*.wav)|*.wav")]
		[Display(Name="Sell Alert sound", Order=2, GroupName="Sounds")]
		public string FractalDownSound
		{ get; set; }
		
		[Display(Name="Display price", Description="Displays price level of Fractal", Order=1, GroupName="Fractal Price")]
		public bool ShowText
		{ 
            get { return bShowText; }
			set { bShowText = value; }
		}

		/// <summary>
		/// Hidden, but read by isHighPivot and isLowPivot when they draw rays.
		/// </summary>
		[Browsable(false)]
		[Display(Name="Display Rays", Description="Draw Fractal rays", Order=2, GroupName="Fractal Price")]
		public bool ShowRays
		{ 
            get { return bShowRays; }
			set { bShowRays = value; }
		}
			
		/// <summary>
		/// Number of fractal labels and rays kept per side before their tags are reused.
		/// </summary>
		[Display(Name="Historical Prices", Description="Number of Prices to show", Order=3, GroupName="Fractal Price")]
		[Range(1,int.MaxValue)]
		[Browsable(false)]
		
		public int History
		{ 
            get { return nHistory; }
			set { nHistory = value; }
		}
		
		[Browsable(false)]
		[Display(Name="Ray line width", Description="Line thickness ", Order=4, GroupName="Fractal Price")]
		[Range(1,int.MaxValue)]
		public int LineWidth
		{ 
            get { return nLineWidth; }
			set { nLineWidth = value; }
		}
		[XmlIgnore]
		[Display(Name="Price Up Color", Description="Price Up Color", Order=5, GroupName="Fractal Price")]
		public Brush UpIchimokuCloudColor
		{ 
			get { return pUpIchimokuCloudColor; }
			set { pUpIchimokuCloudColor = value; }
		}
		
		[Browsable(false)]
		public string pUpIchimokuCloudColorSerializable
		{
			get { return Serialize.BrushToString(pUpIchimokuCloudColor); }
			set { pUpIchimokuCloudColor = Serialize.StringToBrush(value); }
		}
		
		[XmlIgnore]
		[Display(Name="Price Down Color", Description="Price Down Color", Order=6, GroupName="Fractal Price")]
		public Brush DownIchimokuCloudColor
		{ 
			get { return pDownIchimokuCloudColor; }
			set { pDownIchimokuCloudColor = value; }
		}
		
		[Browsable(false)]
		public string pDownIchimokuCloudColorSerializable
		{
			get { return Serialize.BrushToString(pDownIchimokuCloudColor); }
			set { pDownIchimokuCloudColor = Serialize.StringToBrush(value); }
		}

		[Display(ResourceType = typeof(Custom.Resource), Name="Display Trend Bar", Order=1, GroupName="Trend Bar")]
		public bool DisplayTrendCloud
		{
            get { return bDisplayTrendCloud; }
			set { bDisplayTrendCloud = value; }
		}
		
		/// <summary>
		/// Unlike the cloud colors, these status-box brushes are used at their own opacity.
		/// </summary>
		[XmlIgnore]
		[Display(Name="Up Trend", Order=2, GroupName="Trend Bar")]
		public Brush pBullBrush
		{ 
			get { return dxmBrushes["pBullBrush"].MediaBrush; }
			set { dxmBrushes["pBullBrush"].MediaBrush = value; }
		}
		
		[Browsable(false)]
		public string pBullBrushSerializable
		{
			get { return Serialize.BrushToString(pBullBrush); }
			set { pBullBrush = Serialize.StringToBrush(value); }
		}
		
		[XmlIgnore]
		[Display(Name="Down Trend", Order=3, GroupName="Trend Bar")]
		public Brush pBearBrush
		{ 
			get { return dxmBrushes["pBearBrush"].MediaBrush; }
			set { dxmBrushes["pBearBrush"].MediaBrush = value; }
		}
		
		[Browsable(false)]
		public string pBearBrushSerializable
		{
			get { return Serialize.BrushToString(pBearBrush); }
			set { pBearBrush = Serialize.StringToBrush(value); }
		}
		
		[XmlIgnore]
		[Display(Name="Undecided", Order=4, GroupName="Trend Bar")]
		public Brush pNeutralBrush
		{ 
			get { return dxmBrushes["pNeutralBrush"].MediaBrush; }
			set { dxmBrushes["pNeutralBrush"].MediaBrush = value; }
		}
		
		[Browsable(false)]
		public string pNeutralBrushSerializable
		{
			get { return Serialize.BrushToString(pNeutralBrush); }
			set { pNeutralBrush = Serialize.StringToBrush(value); }
		}
		
		[XmlIgnore]
		[Display(Name="Font Color", Order=5, GroupName="Trend Bar")]
		public Brush pFontBrush
		{ 
			get { return dxmBrushes["pFontBrush"].MediaBrush; }
			set { dxmBrushes["pFontBrush"].MediaBrush = value; }
		}
		
		[Browsable(false)]
		public string pFontBrushSerializable
		{
			get { return Serialize.BrushToString(pFontBrush); }
			set { pFontBrush = Serialize.StringToBrush(value); }
		}
		
		[XmlIgnore]
		[Display(Name="Outline Color", Order=6, GroupName="Trend Bar")]
		public Brush pOutLineBrush
		{ 
			get { return dxmBrushes["pOutLineBrush"].MediaBrush; }
			set { dxmBrushes["pOutLineBrush"].MediaBrush = value; }
		}
		
		[Browsable(false)]
		public string pOutLineBrushSerializable
		{
			get { return Serialize.BrushToString(pOutLineBrush); }
			set { pOutLineBrush = Serialize.StringToBrush(value); }
		}
	        /// <summary>
	        /// The fractal plots hold a value only at pivot bars, one tick beyond the extreme.
	        /// </summary>
	        [Browsable(false)]
		[XmlIgnore]
		public Series<double> UpperFractal
		{
			get { return Values[5]; }
		}
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> LowerFractal
		{
			get { return Values[6]; }
		}
		/// <summary>
		/// MainLine holds the session VWAP and LeapLine the 200-bar EMA, both written by CallVWAP.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public Series<double> MainLine
		{
			get { return Values[7]; }
		}
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> LeapLine
		{
			get { return Values[8]; }
		}
		
		/// <summary>
		/// Color of MainLine on bars where it rose.
		/// </summary>
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name="MainLine Uptrend Color", Order=16, GroupName="MainLine Parameters")]
		public Brush PreviousDayCloseColor
		{
			get { return pPreviousDayCloseColor; }
			set { pPreviousDayCloseColor = value; }
		}
		
		[Browsable(false)]
		public string pPreviousDayCloseColorSerialize
		{
			get { return Serialize.BrushToString(pPreviousDayCloseColor); }
			set { pPreviousDayCloseColor = Serialize.StringToBrush(value); }
		}
		
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name="MainLine DownTrend Color", Order=17, GroupName="MainLine Parameters")]
		public Brush VWAPDownTrendColor
		{
			get { return pVWAPDownTrendColor; }
			set { pVWAPDownTrendColor = value; }
		}
		
		[Browsable(false)]
		public string pVWAPDownTrendColorSerialize
		{
			get { return Serialize.BrushToString(pVWAPDownTrendColor); }
			set { pVWAPDownTrendColor = Serialize.StringToBrush(value); }
		}
		
		[Display(Name="MainLine  Line Width", Order=18, GroupName="MainLine Parameters")]
		public int PreviousDayCloseLineWidth
		{
			get { return nPreviousDayCloseLineWidth; }
			set { nPreviousDayCloseLineWidth = Math.Max(1, value); }
		}
		
		[Display(ResourceType = typeof(Custom.Resource), Name="MainLine Line Style", Order=19, GroupName="MainLine Parameters")]
		public DashStyleHelper MainLineLineStyle
		{
			get { return eMainLineLineStyle; }
			set { eMainLineLineStyle = value; }
		}
		
		[Display(ResourceType = typeof(Custom.Resource), Name="MainLine Plot Style", Order=20, GroupName="MainLine Parameters")]
		public PlotStyle MainLinePlotStyle
		{
			get { return eMainLinePlotStyle; }
			set { eMainLinePlotStyle = value; }
		}
		
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name="LeapLine Uptrend Color", Order=16, GroupName="LeapLine Parameters")]
		public Brush LeapLineUpColor
		{
			get { return pLeapLineUpColor; }
			set { pLeapLineUpColor = value; }
		}
		
		[Browsable(false)]
		public string pLeapLineUpSerialize
		{
			get { return Serialize.BrushToString(pLeapLineUpColor); }
			set { pLeapLineUpColor = Serialize.StringToBrush(value); }
		}
		
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name="LeapLine DownTrend Color", Order=17, GroupName="LeapLine Parameters")]
		public Brush LeapLineDownTrendColor
		{
			get { return pLeapLineDownTrendColor; }
			set { pLeapLineDownTrendColor = value; }
		}
		
		[Browsable(false)]
		public string pLeapLineDownTrendColorSerialize
		{
			get { return Serialize.BrushToString(pLeapLineDownTrendColor); }
			set { pLeapLineDownTrendColor = Serialize.StringToBrush(value); }
		}
		
		[Display(Name="MainLine  Line Width", Order=18, GroupName="LeapLine Parameters")]
		public int LeapLineWidth
		{
			get { return nLeapLineWidth; }
			set { nLeapLineWidth = Math.Max(1, value); }
		}
		
		[Display(ResourceType = typeof(Custom.Resource), Name="LeapLine Line Style", Order=19, GroupName="LeapLine Parameters")]
		public DashStyleHelper LeapLineLineStyle
		{
			get { return eLeapLineLineStyle; }
			set { eLeapLineLineStyle = value; }
		}
		
		[Display(ResourceType = typeof(Custom.Resource), Name="LeapLine Plot Style", Order=20, GroupName="LeapLine Parameters")]
		public PlotStyle LeapLinePlotStyle
		{
			get { return eLeapLinePlotStyle; }
			set { eLeapLinePlotStyle = value; }
		}
		
		/// <summary>
		/// Opacity of the TransitionCloud regions.
		/// </summary>
		[Display(Name="Cloud Opacity", Order=0, GroupName="Cloud Parameters")]
		public int LeapLineCloudOpacity
		{
			get { return nLeapLineCloudOpacity; }
			set { nLeapLineCloudOpacity = Math.Max(0, value); }
		}
		
		[Display(ResourceType = typeof(Custom.Resource), Name="Display Warning Cloud Color", Order=1, GroupName="Cloud Parameters")]
		public bool DisplayWariningCandleCloud
		{
			get { return bDisplayWariningCandleCloud; }
			set { bDisplayWariningCandleCloud = value; }
		}
		
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name="LeapLine UpTrend Color", Order=2, GroupName="Cloud Parameters")]
		public Brush LeapLineUpTrendCloudWarningColor
		{
			get { return pLeapLineUpTrendCloudWarningColor; }
			set { pLeapLineUpTrendCloudWarningColor = value; }
		}
		
		[Browsable(false)]
		public string pLeapLineUpTrendCloudWarningColorSerialize
		{
			get { return Serialize.BrushToString(pLeapLineUpTrendCloudWarningColor); }
			set { pLeapLineUpTrendCloudWarningColor = Serialize.StringToBrush(value); }
		}
		
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name="LeapLine DownTrend Color", Order=2, GroupName="Cloud Parameters")]
		public Brush LeapLineDownTrendCloudWarningColor
		{
			get { return pLeapLineDownTrendCloudWarningColor; }
			set { pLeapLineDownTrendCloudWarningColor = value; }
		}
		
		[Browsable(false)]
		public string pLeapLineDownTrendCloudWarningColorSerialize
		{
			get { return Serialize.BrushToString(pLeapLineDownTrendCloudWarningColor); }
			set { pLeapLineDownTrendCloudWarningColor = Serialize.StringToBrush(value); }
		}
		
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name="LeapLine Warning Color", Order=2, GroupName="Cloud Parameters")]
		public Brush LeapLineDownCloudWarningColor
		{
			get { return pLeapLineDownCloudWarningColor; }
			set { pLeapLineDownCloudWarningColor = value; }
		}
		
		[Browsable(false)]
		public string pLeapLineDownCloudWarningColorSerialize
		{
			get { return Serialize.BrushToString(pLeapLineDownCloudWarningColor); }
			set { pLeapLineDownCloudWarningColor = Serialize.StringToBrush(value); }
		}
		
		[Display(ResourceType = typeof(Custom.Resource), Name="Play Alert Sound", Order=0, GroupName="LeapTracker Alert")]
		public bool PlayAlert
		{
			get { return bPlayAlert; }
			set { bPlayAlert = value; }
		}
		
		/// <summary>
		/// Highest number of alert sounds in a row; values below 1 are stored as 1.
		/// </summary>
		[Display(Name="Repeat Number of Times", Order=1, GroupName="LeapTracker Alert")]
		public int NumberOfRings
		{
			get { return nNumberOfRings; }
			set { nNumberOfRings = Math.Max(1, value); }
		}
		
		/// <summary>
		/// Distance from MainLine, in ticks, that triggers the alert; values below 1 are stored as
		/// 1.
		/// </summary>
		[Display(Name="Ticks Away", Order=2, GroupName="LeapTracker Alert")]
		public int TicksAway
		{
			get { return nTicksAway; }
			set { nTicksAway = Math.Max(1, value); }
		}
		
		/// <summary>
		/// Sound played by the near-MainLine alert.
		/// </summary>
		[PropertyEditor("NinjaTrader.Gui.Tools.FilePathPicker", Filter="Wav Files (*.wav)|*.wav")]
		[Display(Name="Buy Re entry Alert sound", Order=4, GroupName="LeapTracker Alert")]
		public string sBuyReEntrySoundFile
		{ get; set; }
		
		/// <summary>
		/// Only its hour and minute are used, in Configure.
		/// </summary>
		[Display(ResourceType = typeof(Custom.Resource), Name="Manual LeapTracker Time", Order=1, GroupName="LeapTracker Market Hour")]
		[Browsable(false)]	
		[PropertyEditor("NinjaTrader.Gui.Tools.TimeEditorKey")]
		public DateTime dVWAPMarketOpen
		{ get; set; }
		
		[Display(ResourceType = typeof(Custom.Resource), Name="Display LeapTracker", Order=0, GroupName="LeapTracker")]
		public bool DisplayVWAP
		{
            get { return bDisplayVWAP; }
			set { bDisplayVWAP = value; }
		}
		
		[Display(ResourceType = typeof(Custom.Resource), Name="Show Trend Background", Order=0, GroupName="Trend Background")]
		public bool ShowTrendBackground
		{
            get { return bShowTrendBackground; }
			set { bShowTrendBackground = value; }
		}
		
		[Display(ResourceType = typeof(Custom.Resource), Name="Display Vertical Line", Order=1, GroupName="Trend Background")]
		public bool DisplayBaseLineTrendChangeLine
		{
            get { return bDisplayBaseLineTrendChangeLine; }
			set { bDisplayBaseLineTrendChangeLine = value; }
		}
		
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name="Background Uptrend Color", Order=2, GroupName="Trend Background")]
		public Brush UptrendBackgroundColor
		{
			get { return pUptrendBackgroundColor; }
			set { pUptrendBackgroundColor = value; }
		}
		
		[Browsable(false)]
		public string pUptrendBackgroundColorSerialize
		{
			get { return Serialize.BrushToString(pUptrendBackgroundColor); }
			set { pUptrendBackgroundColor = Serialize.StringToBrush(value); }
		}
		
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name="Background Downtrend Color", Order=3, GroupName="Trend Background")]
		public Brush DowntrendBackgroundColor
		{
			get { return pDowntrendBackgroundColor; }
			set { pDowntrendBackgroundColor = value; }
		}
		
		[Browsable(false)]
		public string pDowntrendBackgroundColorSerialize
		{
			get { return Serialize.BrushToString(pDowntrendBackgroundColor); }
			set { pDowntrendBackgroundColor = Serialize.StringToBrush(value); }
		}
		
		[Display(ResourceType = typeof(Custom.Resource), Name="Background Opacity (0-100)", Order=4, GroupName="Trend Background")]
		public int BackGroundOpacity
		{
			get { return nBackGroundOpacity; }
			set { nBackGroundOpacity = Math.Max(0, value); }
		}
		
		/// <summary>
		/// Hidden from the dialog but still read by CallDayTrend.
		/// </summary>
		[Browsable(false)]
		[Display(ResourceType = typeof(Custom.Resource), Name="Trade Aggressive", Order=1, GroupName="Aggressive")]
		public bool Aggressive
		{
			get { return bAggressive; }
			set { bAggressive = value; }
		}
		
		[Display(ResourceType = typeof(Custom.Resource), Name="Display Range Line", Order=0, GroupName="Range Line")]
		public bool DisplayRangeLine
		{
			get { return bDisplayRangeLine; }
			set { bDisplayRangeLine = value; }
		}
		
		[XmlIgnore]
		[Display(Name="Stop Line Color", Description="Color of the down Range Line.", Order=2, GroupName="Range Line")]
		public Brush StopLineColor
		{
			get { return eStopLineColor; }
			set { eStopLineColor = value; }
		}

		[Browsable(false)]
		public string eStopLineColorSerializable
		{
			get { return Serialize.BrushToString(eStopLineColor); }
			set { eStopLineColor = Serialize.StringToBrush(value); }
		}

		[Display(Name="Entry Line Color", Description="Color of the up Range Line.", Order=1, GroupName="Range Line")]
		[XmlIgnore]
		public Brush EntryLineColor
		{
			get { return eEntryLineColor; }
			set { eEntryLineColor = value; }
		}
		
		[Browsable(false)]
		public string EntryLineColorSerializable
		{
			get { return Serialize.BrushToString(eEntryLineColor); }
			set { eEntryLineColor = Serialize.StringToBrush(value); }
		}

		[Display(ResourceType = typeof(Custom.Resource), Name="Range Line Width", Order=4, GroupName="Range Line")]
		public int RangeLineWidth
		{
			get { return nRangeLineWidth; }
			set { nRangeLineWidth = Math.Max(1, value); }
		}

		[Display(ResourceType = typeof(Custom.Resource), Name="Display Retrace Box", Order=1, GroupName="Retrace Parameters")]
		public bool DisplayRetraceBox
		{
			get { return bDisplayRetraceBox; }
			set { bDisplayRetraceBox = value; }
		}
		
		[Display(ResourceType = typeof(Custom.Resource), Name="Display Prices", Order=4, GroupName="Retrace Parameters")]
		public bool DisplayPrices
		{
			get { return bDisplayPrices; }
			set { bDisplayPrices = value; }
		}
		
		[XmlIgnore]
		[Display(Name="Retrace  Up Box Color", Description="Color of the down Range Line.", Order=8, GroupName="Retrace Parameters")]
		public Brush RetraceUpBoxColor
		{
			get { return eRetraceUpBoxColor; }
			set { eRetraceUpBoxColor = value; }
		}

		[Browsable(false)]
		public string eRetraceUpBoxColorSerializable
		{
			get { return Serialize.BrushToString(eRetraceUpBoxColor); }
			set { eRetraceUpBoxColor = Serialize.StringToBrush(value); }
		}

		[Display(Name="Retrace  Down Box Color", Description="Color of the down Range Line.", Order=9, GroupName="Retrace Parameters")]
		[XmlIgnore]
		public Brush RetraceDownBoxColor
		{
			get { return eRetraceDownBoxColor; }
			set { eRetraceDownBoxColor = value; }
		}
		
		[Browsable(false)]
		public string eRetraceDownBoxColorSerializable
		{
			get { return Serialize.BrushToString(eRetraceDownBoxColor); }
			set { eRetraceDownBoxColor = Serialize.StringToBrush(value); }
		}
		
		/// <summary>
		/// Values below 1 are stored as 1.
		/// </summary>
		[Display(ResourceType = typeof(Custom.Resource), Name="Retrace Box Opacity", Order=10, GroupName="Retrace Parameters")]
		public int RetraceBoxOpacity
		{
			get { return nRetraceBoxOpacity; }
			set { nRetraceBoxOpacity = Math.Max(1, value); }
		}
		
		[Display(ResourceType = typeof(Custom.Resource), Name="Display Deep Retrace Line", Order=3, GroupName="Retrace Parameters")]
		public bool DisplayDeepRetraceLine
		{
			get { return bDisplayDeepRetraceLine; }
			set { bDisplayDeepRetraceLine = value; }
		}
		
		[XmlIgnore]
		[Display(Name="Deep Retrace Line Color", Description="Color of the down Range Line.", Order=11, GroupName="Retrace Parameters")]
		public Brush DeepRetraceLineColor
		{
			get { return eDeepRetraceLineColor; }
			set { eDeepRetraceLineColor = value; }
		}

		[Browsable(false)]
		public string eDeepRetraceLineColorSerializable
		{
			get { return Serialize.BrushToString(eDeepRetraceLineColor); }
			set { eDeepRetraceLineColor = Serialize.StringToBrush(value); }
		}
		
		[Display(ResourceType = typeof(Custom.Resource), Name="Deep Retrace Line Style", Order=12, GroupName="Retrace Parameters")]
		public DashStyleHelper DeepRetraceLineStyle
		{
			get { return eDeepRetraceLineStyle; }
			set { eDeepRetraceLineStyle = value; }
		}
		
		[Display(ResourceType = typeof(Custom.Resource), Name="Deep Retrace Line Width", Order=13, GroupName="Retrace Parameters")]
		public int DeepRetraceLineWidth
		{
			get { return nDeepRetraceLineWidth; }
			set { nDeepRetraceLineWidth = Math.Max(1, value); }
		}

		/// <summary>
		/// Controls the vertical line CallDayTrend draws at each trend change.
		/// </summary>
		[Display(ResourceType = typeof(Custom.Resource), Name="Display Vertical Line", Order=1, GroupName="Block Parameters")]
		public bool DisplayVerticalLine
		{
            get { return bDisplayVerticalLine; }
			set { bDisplayVerticalLine = value; }
		}

		#endregion
	}
}
