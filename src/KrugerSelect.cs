/*
 * Runs a Kruger fan selection for COM callers: inputs arrive as XML, results leave as XML, and a
 * selected fan's curve can be saved as a PNG. Assigning InputsXml parses the tagged values into
 * fields and works out the air volume each fan must move. Select() then builds a product list,
 * operating conditions and the shared KSI selection record, and keeps the fans returned by
 * SimpleSelection. ResultsXml walks those stored fans, so it only holds data after a successful
 * Select(). CreateFanCurve runs the same selection again and draws the fan whose reference
 * matches. Most failures are caught and stored in ErrorMsg instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using Paramet.Cheetah2;
using Paramet.Cheetah2.Kruger;
using Paramet.Cheetah2.Tools;

namespace MidaLix
{
	/// <summary>
	/// Class to set Kruger fan inputs and get results
	/// </summary>
	[Guid("105769F9-A2D9-4448-9C81-1620842122E6")]
	[ClassInterface(ClassInterfaceType.None)]
	public partial class KrugerSelect : ISelectKruger
	{
		#region Private properties
		/// <summary>
		/// Raw input string returned unchanged by the InputsXml getter; it is stored before
		/// parsing, so it is kept even when parsing fails.
		/// </summary>
		private string _inputXml;
		private double m_dUnitAirVol;
		/// <summary>
		/// Derived at the end of parsing rather than read from a tag; passed to the selection as
		/// the volume for one fan.
		/// </summary>
		private double m_dAirVolPerFan;
		private double m_dTotStatic;
		private double m_dTotStaticSFP;
		private double m_dTemp;
		private double m_dAltitude;
		private double m_dCompSizeY;
		private double m_dCompSizeZ;
		/// <summary>
		/// Left at its previous value (zero on a new instance) when the input is "Auto".
		/// </summary>
		private int m_iNoFansInWidth;
		private int m_iNoFansInHeight;
		private int m_iNoStandbyFans;
		private double m_dMinChamberSizeTimes;
		private double m_dMotorServiceFactor;
		private string m_sFanArrange;
		private string m_sFanRange;
		private string m_sFanBlades;
		private string m_sFanMinStyle;
		private string m_sFanMinClass;
		private string m_sFanBearingLoad;
		private string m_sFanSubFrameDesc;
		private string m_sMotorSupplier;
		private string m_sDataPath;
		private string m_sPowerSupply;
		/// <summary>
		/// Set when either fan count is "Auto"; after that, only the constructor sets it back to
		/// false, so it stays true for later InputsXml assignments on the same instance.
		/// </summary>
		private Boolean m_bAuto;
		private int m_iPhase;
		private int m_iHertz;
		private int m_iMotorVoltage;
		private int m_iMaximumDuty;
		private int m_iMinimumDuty;
		private string m_sDriveType;
		private string m_sConstruction;
		private string m_sFanType;
		/// <summary>
		/// Declared as Fan, but every loop over it casts each element to KrugerFan.
		/// </summary>
		private List<Fan> m_ReturnFans = new List<Fan>();
		/// <summary>
		/// One record reused by Select and CreateFanCurve and passed to AddToResults; values not
		/// overwritten by a later build keep their earlier settings.
		/// </summary>
		private KrugerSelectionInformation KSI = new KrugerSelectionInformation();
		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		public KrugerSelect()
		{
			// Only the constructor clears the message, so an error from an earlier call is still
			// reported after later calls succeed.
			ErrorMsg = "";
			m_sFanArrange = "";
			m_sFanRange = "";
			m_sFanBlades = "";
			m_sFanMinStyle = "";
			m_sFanMinClass = "";
			m_sFanBearingLoad = "";
			m_sFanSubFrameDesc = "";
			m_sMotorSupplier = "";
			m_sDataPath = "";
			m_sPowerSupply = "";
			m_sDriveType = "";
			m_sConstruction = "";
			m_sFanType = "";
			m_bAuto = false;
		}

		/// <summary>
		/// Gets/Sets inputs xml
		/// </summary>
		public string InputsXml
		{ 
			get { return _inputXml; }
			// Parsing happens at once on assignment, so every input field is up to date before
			// Select() is called.
			set { SetInputsFromXML(value);   }
		}

		/// <summary>
		/// Gets return results xml
		/// </summary>
		public string ResultsXml
		{ 
			// Built fresh on each read from whatever the last Select() stored.
			get { return GetResultsAsXML();   }
		}

		/// <summary>
		/// Gets Error message
		/// </summary>
		public string ErrorMsg { get; private set; }

		/// <summary>
		/// Gets results xml from selected return data
		/// </summary>
		/// <returns>Results xml</returns>
		private string GetResultsAsXML()
		{
			// Starts from an empty RESULTS root, so no fans gives an empty root element rather
			// than an error.
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<RESULTS></RESULTS>");
			try
			{
				foreach (KrugerFan krugerFan in m_ReturnFans)
				{
					// In auto mode each fan returned is a fan-wall result, and each of its layouts
					// adds its own fan; a fan with no wall or no layouts adds nothing.
					if (m_bAuto)
					{
						if (krugerFan.FanWall != null && krugerFan.FanWall.Layouts.Count > 0)
						{
							for (int j = 0; j < krugerFan.FanWall.Layouts.Count; j++)
							{
								AddToResults(doc, krugerFan.FanWall.Layouts[j].Fan, KSI);
							}
						}
					}
					else
					{
						AddToResults(doc, krugerFan, KSI);
					}
				}
			}
			catch (Exception ex)
			{
				// An exception stops the loop, and the nodes added before it are still returned.
				ErrorMsg = ex.Message;
			}

			return doc.OuterXml;
		}

		/// <summary>
		/// Sets inputs from xml
		/// </summary>
		/// <param name="sXml">inputs xml</param>
		private void SetInputsFromXML(string sXml)
		{
			_inputXml = sXml;

			try
			{
				// An empty string leaves every field as it was; a null string throws on Length and
				// ends up in ErrorMsg.
				if (sXml.Length > 0)
				{
					var xDoc = XDocument.Parse(sXml);

					// Picks each child element of the INPUTS root. Tags with other names are
					// ignored, and a repeated tag keeps its last value.
					var inputs = xDoc.XPathSelectElements(@"INPUTS/*");
					foreach (var input in inputs)
					{
						// Names are compared exactly, with case and no namespace. Decimals use the
						// invariant culture, so "1.5" needs a dot; Int32.Parse uses the current
						// culture. A failed conversion stops the loop, so later tags and the
						// per-fan volume are not updated.
						if (input.Name == "DATA_PATH") m_sDataPath = input.Value;
						else if (input.Name == "FAN_MIN_STYLE") m_sFanMinStyle = input.Value;
						else if (input.Name == "FAN_BEARING_LOAD") m_sFanBearingLoad = input.Value;
						else if (input.Name == "FAN_SUB_FRAME_DESC") m_sFanSubFrameDesc = input.Value;
						else if (input.Name == "FAN_MIN_CLASS") m_sFanMinClass = input.Value;
						else if (input.Name == "FAN_ARRANGE") m_sFanArrange = input.Value;
						else if (input.Name == "FAN_RANGE") m_sFanRange = input.Value;
						else if (input.Name == "FAN_BLADES") m_sFanBlades = input.Value;
						else if (input.Name == "MOTOR_SUPPLIER") m_sMotorSupplier = input.Value;
						else if (input.Name == "MOTOR_SERVICE_FACTOR") m_dMotorServiceFactor = Convert.ToDouble(input.Value, CultureInfo.InvariantCulture);
						else if (input.Name == "UNIT_AIRVOL") m_dUnitAirVol = Convert.ToDouble(input.Value, CultureInfo.InvariantCulture);
						else if (input.Name == "TOTAL_STATIC") m_dTotStatic = Convert.ToDouble(input.Value, CultureInfo.InvariantCulture);
						else if (input.Name == "ALTITUDE") m_dAltitude = Convert.ToDouble(input.Value, CultureInfo.InvariantCulture);
						else if (input.Name == "TOTAL_STATIC_SFP") m_dTotStaticSFP = Convert.ToDouble(input.Value, CultureInfo.InvariantCulture);
						else if (input.Name == "TEMP") m_dTemp = Convert.ToDouble(input.Value, CultureInfo.InvariantCulture);
						else if (input.Name == "COMP_SIZE_Y") m_dCompSizeY = Convert.ToDouble(input.Value, CultureInfo.InvariantCulture);
						else if (input.Name == "COMP_SIZE_Z") m_dCompSizeZ = Convert.ToDouble(input.Value, CultureInfo.InvariantCulture);
						else if (input.Name == "MIN_CHAMBER_SIZE_TIMES") m_dMinChamberSizeTimes = Convert.ToDouble(input.Value, CultureInfo.InvariantCulture);
						else if (input.Name == "NO_FANS_IN_WIDTH")
						{
							// Only the exact text "Auto" switches to automatic layout; any other
							// text must be an integer.
							if (input.Value == "Auto")
							{
								m_bAuto = true;
							}
							else
							{
								m_iNoFansInWidth = Int32.Parse(input.Value);
							}
						}
						else if (input.Name == "NO_FANS_IN_HEIGHT")
						{
							if (input.Value == "Auto")
							{
								m_bAuto = true;
							}
							else
							{
								m_iNoFansInHeight = Int32.Parse(input.Value);
							}
						}
						else if (input.Name == "NO_STANDBY_FANS") m_iNoStandbyFans = Int32.Parse(input.Value);
						else if (input.Name == "POWER_SUPPLY") m_sPowerSupply = input.Value;
						else if (input.Name == "PHASE") m_iPhase = Int32.Parse(input.Value);
						else if (input.Name == "HERTZ") m_iHertz = Int32.Parse(input.Value);
						else if (input.Name == "MOTOR_VOLTAGE") m_iMotorVoltage = Int32.Parse(input.Value);
						else if (input.Name == "MAXIMUM_DUTY") m_iMaximumDuty = Int32.Parse(input.Value);
						else if (input.Name == "MINIMUM_DUTY") m_iMinimumDuty = Int32.Parse(input.Value);
						else if (input.Name == "DRIVE_TYPE") m_sDriveType = input.Value;
						else if (input.Name == "CONSTRUCTION") m_sConstruction = input.Value;
						else if (input.Name == "FAN_TYPE") m_sFanType = input.Value;
					}

					// Fixed grid: the redundant fans do not share the load. Example: 12000 over 2
					// x 3 fans with 1 standby gives 12000 / (6 - 1) = 2400. If standby equals the
					// total, the double division gives infinity rather than throwing.
					if (m_iNoFansInHeight > 0 && m_iNoFansInWidth > 0)
					{
						m_dAirVolPerFan = m_dUnitAirVol / ((m_iNoFansInHeight * m_iNoFansInWidth) - m_iNoStandbyFans);
					}
					else
					{
						// Also taken in auto mode, because both counts stay zero there unless set
						// by an earlier assignment.
						m_dAirVolPerFan = GetAirVolPerFan(m_dUnitAirVol, m_sFanArrange);
					}
				}
			}
			catch (Exception ex)
			{
				ErrorMsg = ex.Message;
			}
		}

		/// <summary>
		/// Do the fan selection
		/// </summary>
		/// <returns>True/false : success/failure</returns>
		public Boolean Select()
		{
			// Returns true only when the selection gives back at least one fan. Any exception
			// gives false and sets ErrorMsg.
			Boolean bSuccess = false;

			try
			{
				List<string> Products = new List<string>();
				BuildInputProducts(Products);

				Conditions CDS = new Conditions();
				BuildInputConditions(CDS);

				BuildInputSelectionInformation(KSI, CDS);

				SimpleSelection AF = new SimpleSelection();
				// Replaces the stored fans only when Selection returns; if it throws, the previous
				// list stays.
				m_ReturnFans = AF.Selection(Products, KSI, m_sDataPath);

				if (m_ReturnFans.Count > 0) bSuccess = true;
			}
			catch (Exception ex)
			{
				ErrorMsg = ex.Message;
			}

			return bSuccess;
		}

		/// <summary>
		/// Creates an element with the given text and adds it as the last child of parent.
		/// </summary>
		private void AppendChildNode(XmlDocument doc, XmlElement parent, string childNodeName, string childNodeValue)
		{
			var child = doc.CreateElement(childNodeName);
			child.InnerText = childNodeValue;
			parent.AppendChild(child);
		}

		/// <summary>
		/// Gets air volume per fan
		/// </summary>
		/// <param name="dUnitAirVol">unit air volume</param>
		/// <param name="sFanArrange">fan arrangement string</param>
		/// <returns>air volume per fan</returns>
		private double GetAirVolPerFan(double dUnitAirVol, string sFanArrange)
		{
			int iNumFans = GetNumFans(sFanArrange);

			// A dual set at 100% means each fan carries the whole duty. Example: "Dual 100%" gives
			// 2 / 2 = 1 fan, so a fan gets the full volume, while "Dual 50%" splits it over 2.
			if (sFanArrange.Contains("Dual") == true && sFanArrange.Contains("100%") == true) iNumFans = iNumFans / 2;

			return dUnitAirVol / iNumFans;
		}

		/// <summary>
		/// Gets number of fans
		/// </summary>
		/// <param name="sFanArrange">fan arrangement string</param>
		/// <returns>Number of fans</returns>
		private int GetNumFans(string sFanArrange)
		{
			// Defaults to one fan when the string is empty or matches no phrase.
			int iNumFans = 1;
			if (string.IsNullOrEmpty(sFanArrange) == false)
			{
				// Checks run in order and later matches win. For example, a string holding both
				// "Dual" and "Quad" gives 4.
				if (sFanArrange.Contains("Dual") == true) iNumFans = 2;
				if (sFanArrange.Contains("Triple") == true) iNumFans = 3;
				if (sFanArrange.Contains("TripleS") == true) iNumFans = 3;
				if (sFanArrange.Contains("3 Staggered") == true) iNumFans = 3;
				if (sFanArrange.Contains("5 Staggered") == true) iNumFans = 5;
				if (sFanArrange.Contains("FiveS") == true) iNumFans = 5;
				if (sFanArrange.Contains("Quad") == true) iNumFans = 4;
				if (sFanArrange.Contains("3 by 2") == true) iNumFans = 6;
				if (sFanArrange.Contains("4 by 2") == true) iNumFans = 8;
				if (sFanArrange.Contains("3 by 3") == true) iNumFans = 9;
				if (sFanArrange.Contains("4 by 3") == true) iNumFans = 12;
				if (sFanArrange.Contains("4 by 4") == true) iNumFans = 16;
			}

			return iNumFans;
		}

		/// <summary>
		/// Gets number of motors
		/// </summary>
		/// <param name="sFanSubFrameDesc">fan sub frame description</param>
		/// <param name="sFanArrange">fan arrangement string</param>
		/// <returns>Number of motors</returns>
		private int GetNumMotors(string sFanSubFrameDesc, string sFanArrange)
		{
			// Motors per fan position: 2 when the sub-frame text has "2 x" or "standby", otherwise
			// 1. This is then multiplied by the fan count, so "2 x" with a Triple arrangement
			// gives 6.
			int iNumFans = 1;
			if (string.IsNullOrEmpty(sFanSubFrameDesc) == false)
			{
				if (sFanSubFrameDesc.Contains("2 x") == true) iNumFans = 2;
				if (sFanSubFrameDesc.Contains("standby") == true) iNumFans = 2;
			}

			return iNumFans * GetNumFans(sFanArrange);
		}

		/// <summary>
		/// Builds input products
		/// </summary>
		/// <param name="products">input products</param>
		private void BuildInputProducts(List<string> products)
		{
			string sRange = "";

			// Keeps only the text before the first space. For example, "BNC something" becomes
			// "BNC"; an empty range adds an empty product name.
			if (m_sFanRange.Contains(" "))
			{
				sRange = m_sFanRange.Remove(m_sFanRange.IndexOf(' '));
			}
			else
			{
				sRange = m_sFanRange;
			}

			if (sRange == "BNC")
			{
				// The BNC range is searched as three separate products.
				products.Add("BNC-R");
				products.Add("BNC-P");
				products.Add("BNC-Q");
				return;
			}
			else
			{
				products.Add(sRange);
			}
		}

		/// <summary>
		/// Builds input conditions
		/// </summary>
		/// <param name="CDS">input conditions</param>
		private void BuildInputConditions(Conditions CDS)
		{
			CDS.OperatingTemperature = m_dTemp;
			// Units are fixed, so the temperature and altitude inputs must already be in Celsius
			// and metres.
			CDS.TemperatureUnit = Constants.TemperatureUnit.Celsius;
			CDS.Altitude = m_dAltitude;
			CDS.AltitudeUnit = Constants.DistanceUnit.Metres;
		}

		/// <summary>
		/// Builds new selection information
		/// </summary>
		/// <param name="KSI">new selection information</param>
		/// <param name="CDS">conditions</param>
		private void BuildInputSelectionInformation(KrugerSelectionInformation KSI, Conditions CDS)
		{
			KSI.Conditions = CDS;
			KSI.Volume = m_dAirVolPerFan;
			// The volume is the per-fan value in cubic metres per hour. The pressure is the total
			// static input, read with the WaterGage unit and treated as static.
			KSI.VolumeUnit = Constants.VolumeUnit.MetresCubed_HR;
			KSI.Pressure = m_dTotStatic;
			KSI.PressureUnit = Constants.PressureUnit.WaterGage;
			KSI.PressureType = Constants.PressureType.Static;
			KSI.Arrangement = Constants.FanArrangement._1Direct;
			KSI.SoundDistance = 1;
			KSI.SoundDistanceUnit = Constants.DistanceUnit.Metres;
			KSI.MinClass = m_sFanMinClass;
			KSI.MinStyle = m_sFanMinStyle;
			KSI.IncludeNonStandard = true;

			// Text that matches none of these keeps whatever value KSI already had; the same holds
			// for drive and fan type below.
			if (m_sFanBearingLoad == "Light") KSI.Bearing = Constants.BearingLoad.Light;
			if (m_sFanBearingLoad == "Medium") KSI.Bearing = Constants.BearingLoad.Medium;
			if (m_sFanBearingLoad == "Heavy") KSI.Bearing = Constants.BearingLoad.Heavy;

			if (m_sDriveType == "Belt") KSI.DriveType = Constants.DriveType.Belt;
			if (m_sDriveType == "Direct") KSI.DriveType = Constants.DriveType.Direct;
			if (m_sDriveType == "DirectInverter") KSI.DriveType = Constants.DriveType.DirectInverter;

			KSI.Construction = m_sConstruction;

			if (m_sFanType == "Centrifugal") KSI.FanType = Constants.FanType.Centrifugal;
			if (m_sFanType == "Plenum") KSI.FanType = Constants.FanType.Plenum;
			if (m_sFanType == "Axial") KSI.FanType = Constants.FanType.Axial;
			KSI.MinimumDiameter = 1;
			KSI.MaximumDiameter = 9999;
			KSI.Phase = m_iPhase;
			// Any value other than 50, including zero when the tag was missing, selects 60 Hz.
			if (m_iHertz == 50) KSI.Hertz = Constants.Hertz._50;
			else KSI.Hertz = Constants.Hertz._60;
			KSI.MotorVoltage = m_iMotorVoltage;
			KSI.MinimumDuty = m_iMinimumDuty;
			KSI.MaximumDuty = m_iMaximumDuty;
			// The selection takes only the margin above 1. Example: 1.15 becomes 0.15, while a
			// missing tag (zero) gives -1.
			KSI.ServiceFactor = m_dMotorServiceFactor - 1;

			KSI.PlenumWidth = m_dCompSizeY;
			KSI.PlenumHeight = m_dCompSizeZ;
			// Several fans per selection are allowed only in auto mode.
			KSI.AllowMultipleFans = m_bAuto;
			KSI.MotorEfficiencyGrade = Constants.MotorEfficiency._IE3;
			KSI.RedundantFans = m_iNoStandbyFans;
		}
		#region ISelectKruger Members

		/// <summary>
		/// Creates fan curve from return data
		/// </summary>
		/// <param name="sFanRef">fan reference to make curve from</param>
		/// <param name="sPngCurvePath">file path for curve file</param>
		/// <param name="sCurveType">type of curve</param>
		/// <returns>True when a fan matched sFanRef and its curve was drawn</returns>
		public bool CreateFanCurve(string sFanRef, string sPngCurvePath, string sCurveType)
		{
			// Repeats the selection from the current inputs instead of using the stored fans, so
			// it works without a prior Select(). Exceptions here are not caught into ErrorMsg.
			List<string> Products = new List<string>();

			BuildInputProducts(Products);

			Conditions CDS = new Conditions();
			BuildInputConditions(CDS);

			BuildInputSelectionInformation(KSI, CDS);

			SimpleSelection AF = new SimpleSelection();
			List<Fan> fans = AF.Selection(Products, KSI, m_sDataPath);

			Boolean bDrawn = false;
			int iCount = fans.Count;
			for (int i = 0; i < iCount; i++)
			{
				// The cast throws if the selection returns a fan that is not a KrugerFan.
				KrugerFan krugerFan = (KrugerFan)fans[i];
				if (m_bAuto == true)
				{
					if (krugerFan.FanWall != null && krugerFan.FanWall.Layouts.Count > 0)
					{
						for (int j = 0; j < krugerFan.FanWall.Layouts.Count; j++)
						{
							if (CreateCurve(krugerFan.FanWall.Layouts[j].Fan, sFanRef, sPngCurvePath, sCurveType) == true)
							{
								bDrawn = true;
								// This break leaves only the layout loop, so the outer loop goes
								// on to check later fans.
								break;
							}
						}
					}
				}
				else
				{
					if (CreateCurve(krugerFan, sFanRef, sPngCurvePath, sCurveType) == true)
					{
						bDrawn = true;
						break;
					}
				}
			}

			return bDrawn;
		}

		/// <summary>
		/// Creates curve from product reference
		/// </summary>
		/// <param name="krugerFan">kruger fan</param>
		/// <param name="sFanRef">fan reference</param>
		/// <param name="sPngCurvePath">file path for curve file</param>
		/// <param name="sCurveType">curve type : log (N-Q) or (H-Q) or linear (N-Q) or (H-Q)</param>
		/// <returns></returns>
		private bool CreateCurve(KrugerFan krugerFan, string sFanRef, string sPngCurvePath, string sCurveType)
		{
			bool bReturn = false;

			string sFullDescription = krugerFan.FullDescription;

			sFullDescription = AddExtraInfoToFanRef(sFullDescription, krugerFan);

			// Exact, case-sensitive match against the description plus any motor suffix, the same
			// form a caller would see in the results.
			if (sFanRef == sFullDescription)
			{
				bReturn = true;

				// Only the exact text "Log" gives a log scale; any other value gives linear.
				// Belt-drive fans always use the NHQ chart, and other drives use HQ (log) or
				// HQNonLinear (linear).
				if (sCurveType == "Log")
				{
					if (krugerFan.SelectionInformation.DriveType == Constants.DriveType.Belt)
					{
						krugerFan.ChartOptions.ChartType = Constants.ChartType.NHQ;
						krugerFan.ChartOptions.ScaleType = Constants.ScaleType.Log;
					}
					else
					{
						krugerFan.ChartOptions.ChartType = Constants.ChartType.HQ;
						krugerFan.ChartOptions.ScaleType = Constants.ScaleType.Log;
					}
				}
				else
				{
					if (krugerFan.SelectionInformation.DriveType == Constants.DriveType.Belt)
					{
						krugerFan.ChartOptions.ChartType = Constants.ChartType.NHQ;
						krugerFan.ChartOptions.ScaleType = Constants.ScaleType.Linear;
					}
					else
					{
						krugerFan.ChartOptions.ChartType = Constants.ChartType.HQNonLinear;
						krugerFan.ChartOptions.ScaleType = Constants.ScaleType.Linear;
					}
				}

				// The control is built off screen only to render the chart; with all scroll limits
				// at zero, no scroll range is added around the plotted data.
				ZedGraph.ZedGraphControl zc = new ZedGraph.ZedGraphControl();
				zc.ScrollGrace = 0;
				zc.ScrollMaxX = 0;
				zc.ScrollMaxY = 0;
				zc.ScrollMaxY2 = 0;
				zc.ScrollMinX = 0;
				zc.ScrollMinY = 0;
				zc.ScrollMinY2 = 0;
				Boolean bHideNLine = false;
				Charting.CreateGraph(zc, krugerFan, null, bHideNLine);

				// The existing file is removed first; File.Delete does not throw when the file is
				// absent.
				System.IO.File.Delete(sPngCurvePath);

				// Renders the whole pane as an 800 x 600 image at 96 dpi and saves it as PNG.
				using (System.Drawing.Image imgCurve = zc.MasterPane.GetImage(800, 600, 96, true))
				{
					imgCurve.Save(sPngCurvePath, System.Drawing.Imaging.ImageFormat.Png);
				}
				zc.Dispose();
			}

			return bReturn;
		}

		/// <summary>
		/// Adds extra info to product reference to distinguish between motor or
		/// no motor references
		/// </summary>
		/// <param name="sFanRef">fan ref</param>
		/// <param name="krugerFan">kruger fan</param>
		/// <returns>fan reference with motor details</returns>
		private string AddExtraInfoToFanRef(string sFanRef,KrugerFan krugerFan)
		{
			// The suffix is added only when the fan comes with its motor and the description does
			// not start with "eBNC". Descriptions shorter than four characters throw here.
			if (sFanRef.Substring(0, 4) != "eBNC" && m_sMotorSupplier == "WithFan")
			{
				double dTemp = (double)krugerFan.Motors.ActiveMotor.FrameSize;
				// Example: frame 132, 0.55 kW and 4 poles append "-132-0.55-4"; at 7.5 kW the
				// power part becomes "-7.5". Formatting uses the current culture's decimal
				// separator.
				sFanRef = sFanRef + "-" + string.Format("{0:0}", dTemp);

				dTemp = (double)krugerFan.Motors.ActiveMotor.RatedPower;
				if (dTemp < 0.8)
				{
					sFanRef = sFanRef + "-" + string.Format("{0:0.00}", dTemp);
				}
				else
				{
					sFanRef = sFanRef + "-" + string.Format("{0:0.0}", dTemp);
				}

				dTemp = (double)krugerFan.Motors.ActiveMotor.Poles;
				sFanRef = sFanRef + "-" + string.Format("{0:0}", dTemp);
			}

			return sFanRef;
		}
		#endregion
	}

	/// <summary>
	/// Interface to Kruger select
	/// </summary>
	[Guid("97384732-8568-4D63-971B-6FFD1638606D")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ISelectKruger
	{
		/// <summary>
		/// Assigning this parses the inputs, which must happen before Select() or CreateFanCurve.
		/// </summary>
		string InputsXml { get; set; }
		bool Select();
		string ResultsXml { get; }
		string ErrorMsg { get; }
		/// <summary>
		/// sFanRef must equal a fan description including any motor suffix; sPngCurvePath is
		/// overwritten.
		/// </summary>
		bool CreateFanCurve(string sFanRef, string sPngCurvePath, string sCurveType);
	}
}
