// Stand-in for a fan-selection library that can't be had here: only the types and members that
// src/ uses, written from their callers. It draws a selected fan's curve with ZedGraph.

using System.Drawing;
using Paramet.Cheetah2.Kruger;
using ZedGraph;

namespace Paramet.Cheetah2.Tools
{
	/// <summary>
	/// Fan charts
	/// </summary>
	public static class Charting
	{
		/// <summary>
		/// Draws the fan's pressure curve at its selected speed and its duty point on zc
		/// </summary>
		/// <param name="zc">control to draw on</param>
		/// <param name="fan">selected fan</param>
		/// <param name="options">chart options, or null for the fan's own</param>
		/// <param name="hideNLine">true to leave out the maximum speed curve of an NHQ chart</param>
		public static void CreateGraph(ZedGraphControl zc, KrugerFan fan, ChartOptions options, bool hideNLine)
		{
			ChartOptions CO = options ?? fan.ChartOptions;
			GraphPane pane = zc.GraphPane;
			pane.CurveList.Clear();
			pane.Title.Text = fan.FullDescription;
			pane.XAxis.Title.Text = "Volume (m3/h)";
			pane.YAxis.Title.Text = "Pressure (Pa)";
			AxisType axisType = CO.ScaleType == Constants.ScaleType.Log ? AxisType.Log : AxisType.Linear;
			pane.XAxis.Type = axisType;
			pane.YAxis.Type = axisType;

			AddSpeedCurve(pane, fan, fan.Speed, Color.Blue);
			if (CO.ChartType == Constants.ChartType.NHQ && hideNLine == false)
			{
				AddSpeedCurve(pane, fan, fan.MaximumSpeed, Color.Gray);
			}

			double dVolume = fan.SelectionInformation.Volume;
			LineItem duty = pane.AddCurve("Duty", new double[] { dVolume }, new double[] { fan.PressureAt(dVolume, fan.Speed) }, Color.Red, SymbolType.Circle);
			duty.Line.IsVisible = false;
			duty.Symbol.Fill = new Fill(Color.Red);

			zc.AxisChange();
		}

		/// <summary>
		/// Adds the fan's curve at a speed, from 2% to 98% of its free-air volume, so that a log
		/// axis meets no zero
		/// </summary>
		private static void AddSpeedCurve(GraphPane pane, KrugerFan fan, double dSpeed, Color color)
		{
			PointPairList points = new PointPairList();
			double dFreeAir = fan.FreeAirVolume * dSpeed / fan.ReferenceSpeed;
			for (int i = 1; i < 50; i++)
			{
				double dVolume = dFreeAir * i / 50;
				points.Add(dVolume, fan.PressureAt(dVolume, dSpeed));
			}
			pane.AddCurve(string.Format("{0:0} rpm", dSpeed), points, color, SymbolType.None).Line.Width = 2;
		}
	}
}
