// Stand-in for a fan-selection library that can't be had here: only the types and members that
// src/ uses, written from their callers. The selection reads a small catalogue, fans.csv, and
// sizes each fan by the fan laws.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Paramet.Cheetah2.Kruger
{
	/// <summary>
	/// What a selection asks for
	/// </summary>
	public class KrugerSelectionInformation
	{
		public Conditions Conditions { get; set; }
		public double Volume { get; set; }
		public Constants.VolumeUnit VolumeUnit { get; set; }
		public double Pressure { get; set; }
		public Constants.PressureUnit PressureUnit { get; set; }
		public Constants.PressureType PressureType { get; set; }
		public Constants.FanArrangement Arrangement { get; set; }
		public double SoundDistance { get; set; }
		public Constants.DistanceUnit SoundDistanceUnit { get; set; }
		public string MinClass { get; set; }
		public string MinStyle { get; set; }
		public bool IncludeNonStandard { get; set; }
		public Constants.BearingLoad Bearing { get; set; }
		public Constants.DriveType DriveType { get; set; }
		public string Construction { get; set; }
		public Constants.FanType FanType { get; set; }
		public double MinimumDiameter { get; set; }
		public double MaximumDiameter { get; set; }
		public int Phase { get; set; }
		public Constants.Hertz Hertz { get; set; }
		public int MotorVoltage { get; set; }
		public int MinimumDuty { get; set; }
		public int MaximumDuty { get; set; }
		public double ServiceFactor { get; set; }
		public double PlenumWidth { get; set; }
		public double PlenumHeight { get; set; }
		public bool AllowMultipleFans { get; set; }
		public Constants.MotorEfficiency MotorEfficiencyGrade { get; set; }
		public int RedundantFans { get; set; }

		internal KrugerSelectionInformation Copy()
		{
			return (KrugerSelectionInformation)MemberwiseClone();
		}
	}

	/// <summary>
	/// A motor
	/// </summary>
	public class Motor
	{
		public int FrameSize { get; set; }
		public double RatedPower { get; set; }
		public int Poles { get; set; }
	}

	/// <summary>
	/// The motors of a fan
	/// </summary>
	public class Motors
	{
		public Motor ActiveMotor { get; set; }
	}

	/// <summary>
	/// One grid of fans in a wall
	/// </summary>
	public class FanWallLayout
	{
		public KrugerFan Fan { get; set; }
	}

	/// <summary>
	/// The grids of a fan that fit a plenum
	/// </summary>
	public class FanWall
	{
		public List<FanWallLayout> Layouts { get; } = new List<FanWallLayout>();
	}

	/// <summary>
	/// A catalogue fan and, once selected, its operating point
	/// </summary>
	public class KrugerFan : Fan
	{
		/// <summary>Pa in an inch of water gauge, the only pressure unit here</summary>
		private const double m_dPascalsPerInchWG = 249.089;

		/// <summary>Standard IEC motors: rated power (kW) and frame size</summary>
		private static readonly double[,] m_dMotorRatings =
		{
			{ 0.37, 71 }, { 0.55, 80 }, { 0.75, 80 }, { 1.1, 90 }, { 1.5, 90 }, { 2.2, 100 }, { 3, 100 },
			{ 4, 112 }, { 5.5, 132 }, { 7.5, 132 }, { 11, 160 }, { 15, 160 }, { 18.5, 180 }, { 22, 180 },
			{ 30, 200 }, { 37, 225 }, { 45, 225 }, { 55, 250 }, { 75, 280 }
		};

		public KrugerSelectionInformation SelectionInformation { get; private set; }
		public Motors Motors { get; } = new Motors();
		public FanWall FanWall { get; internal set; }
		/// <summary>Speed at the duty (rpm)</summary>
		public double Speed { get; private set; }
		/// <summary>Absorbed power at the duty (kW)</summary>
		public double AbsorbedPower { get; private set; }
		internal double ReferenceSpeed { get; }
		internal double ShutOffPressure { get; }
		internal double FreeAirVolume { get; }
		internal double MaximumSpeed { get; }
		internal string Description { get; }
		internal double Size { get; }
		private readonly double m_dEfficiency;

		/// <summary>
		/// Fan from a catalogue line: range, description, size (mm), reference speed (rpm),
		/// shut-off pressure (Pa) and free-air volume (m3/h) at that speed, maximum speed, efficiency
		/// </summary>
		internal KrugerFan(string[] cells)
		{
			Description = cells[1];
			Size = Number(cells[2]);
			ReferenceSpeed = Number(cells[3]);
			ShutOffPressure = Number(cells[4]);
			FreeAirVolume = Number(cells[5]);
			MaximumSpeed = Number(cells[6]);
			m_dEfficiency = Number(cells[7]);
		}

		private static double Number(string sCell)
		{
			return Convert.ToDouble(sCell, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Pressure (Pa) of the fan's curve at a volume (m3/h) and speed (rpm): at the reference
		/// speed P = P0 (1 - (Q/Q0)^2), scaled by the fan laws
		/// </summary>
		internal double PressureAt(double dVolume, double dSpeed)
		{
			return ShutOffPressure * (Math.Pow(dSpeed / ReferenceSpeed, 2) - Math.Pow(dVolume / FreeAirVolume, 2));
		}

		/// <summary>
		/// Selects the fan for the duty in KSI
		/// </summary>
		/// <returns>False when the fan can't meet it</returns>
		internal bool Select(KrugerSelectionInformation KSI, string sSuffix)
		{
			double dPressure = KSI.Pressure * m_dPascalsPerInchWG;
			Speed = ReferenceSpeed * Math.Sqrt(dPressure / ShutOffPressure + Math.Pow(KSI.Volume / FreeAirVolume, 2));
			if (Speed > MaximumSpeed) return false;

			AbsorbedPower = KSI.Volume / 3600 * dPressure / m_dEfficiency / 1000;
			int iRating = 0;
			while (m_dMotorRatings[iRating, 0] < AbsorbedPower * (1 + KSI.ServiceFactor))
			{
				if (++iRating == m_dMotorRatings.GetLength(0)) return false;
			}

			// The most poles whose synchronous speed still reaches the fan's speed
			int iPoles = 2;
			foreach (int iMorePoles in new int[] { 4, 6 })
			{
				if (120.0 * (int)KSI.Hertz / iMorePoles >= Speed) iPoles = iMorePoles;
			}

			Motors.ActiveMotor = new Motor { RatedPower = m_dMotorRatings[iRating, 0], FrameSize = (int)m_dMotorRatings[iRating, 1], Poles = iPoles };
			SelectionInformation = KSI;
			FullDescription = Description + sSuffix;
			return true;
		}
	}

	/// <summary>
	/// Selects fans from the catalogue fans.csv
	/// </summary>
	public class SimpleSelection
	{
		/// <summary>
		/// Selects the fans of the given ranges that meet the duty, or with AllowMultipleFans
		/// the fan walls that fit the plenum
		/// </summary>
		/// <param name="products">range codes</param>
		/// <param name="KSI">what is asked for</param>
		/// <param name="dataPath">folder of fans.csv</param>
		/// <returns>selected fans</returns>
		public List<Fan> Selection(List<string> products, KrugerSelectionInformation KSI, string dataPath)
		{
			List<Fan> fans = new List<Fan>();
			foreach (string sLine in File.ReadAllLines(Path.Combine(dataPath, "fans.csv")).Skip(1))
			{
				string[] cells = sLine.Split(',');
				if (products.Contains(cells[0]) == false) continue;

				KrugerFan fan = new KrugerFan(cells);
				if (KSI.AllowMultipleFans == true)
				{
					fan.FanWall = new FanWall();
					for (int w = 1; w * fan.Size <= KSI.PlenumWidth; w++)
					{
						for (int h = 1; h * fan.Size <= KSI.PlenumHeight; h++)
						{
							if (w * h <= KSI.RedundantFans) continue;

							KrugerSelectionInformation layoutKSI = KSI.Copy();
							layoutKSI.Volume = KSI.Volume / (w * h - KSI.RedundantFans);
							KrugerFan layoutFan = new KrugerFan(cells);
							if (layoutFan.Select(layoutKSI, string.Format(" ({0} x {1})", w, h)) == true)
							{
								fan.FanWall.Layouts.Add(new FanWallLayout { Fan = layoutFan });
							}
						}
					}
					if (fan.FanWall.Layouts.Count > 0) fans.Add(fan);
				}
				else if (fan.Select(KSI.Copy(), "") == true)
				{
					fans.Add(fan);
				}
			}

			return fans;
		}
	}
}
