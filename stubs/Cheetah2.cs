// Stand-in for a fan-selection library that can't be had here: only the types and members that
// src/ uses, written from their callers.

namespace Paramet.Cheetah2
{
	/// <summary>
	/// Units and options of a selection
	/// </summary>
	public class Constants
	{
		public enum TemperatureUnit { Celsius }
		public enum DistanceUnit { Metres }
		public enum VolumeUnit { MetresCubed_HR }
		public enum PressureUnit { WaterGage }
		public enum PressureType { Static }
		public enum FanArrangement { _1Direct }
		public enum BearingLoad { Light, Medium, Heavy }
		public enum DriveType { Direct, Belt, DirectInverter }
		public enum FanType { Centrifugal, Plenum, Axial }
		public enum Hertz { _50 = 50, _60 = 60 }
		public enum MotorEfficiency { _IE3 }
		public enum ChartType { HQ, HQNonLinear, NHQ }
		public enum ScaleType { Linear, Log }
	}

	/// <summary>
	/// Air conditions of a selection
	/// </summary>
	public class Conditions
	{
		public double OperatingTemperature { get; set; }
		public Constants.TemperatureUnit TemperatureUnit { get; set; }
		public double Altitude { get; set; }
		public Constants.DistanceUnit AltitudeUnit { get; set; }
	}

	/// <summary>
	/// How a fan's chart is drawn
	/// </summary>
	public class ChartOptions
	{
		public Constants.ChartType ChartType { get; set; }
		public Constants.ScaleType ScaleType { get; set; }
	}

	/// <summary>
	/// A selected fan
	/// </summary>
	public class Fan
	{
		public string FullDescription { get; set; }
		public ChartOptions ChartOptions { get; } = new ChartOptions();
	}
}
