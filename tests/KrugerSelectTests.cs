/*
 * Tests drive KrugerSelect the way a host does: they set InputsXml, call Select, read ResultsXml
 * and ErrorMsg, and pass a FAN_REF from the results back to CreateFanCurve. Every test builds its
 * selector through Selector, which fixes a base duty and appends the test's own elements. The fan
 * data comes from the catalogue folder copied next to the test binaries.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using MidaLix;
using Xunit;

namespace MidaLix.Tests
{
	/// <summary>
	/// KrugerSelect as a host uses it, on the stand-in's catalogue
	/// </summary>
	public class KrugerSelectTests
	{
		/// <summary>
		/// Missing-catalogue tests point DATA_PATH at a subfolder of this one that doesn't exist.
		/// </summary>
		private static readonly string m_sCatalogue = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "catalogue");

		/// <summary>
		/// Selector given 20000 m3/h at 2 inWG in a 2200 by 1800 mm plenum, with the inputs that follow
		/// </summary>
		private static KrugerSelect Selector(string sInputs, string sDataPath = null)
		{
			KrugerSelect selector = new KrugerSelect();
			// sInputs goes after the base elements, so a test can repeat one of them; the tests
			// expect the repeated value to take effect, as TOTAL_STATIC 40 and UNIT_AIRVOL 8000
			// show.
			selector.InputsXml = "<INPUTS><DATA_PATH>" + (sDataPath ?? m_sCatalogue) + "</DATA_PATH>"
				+ "<UNIT_AIRVOL>20000</UNIT_AIRVOL><TOTAL_STATIC>2</TOTAL_STATIC><MOTOR_SERVICE_FACTOR>1.15</MOTOR_SERVICE_FACTOR>"
				+ "<HERTZ>50</HERTZ><COMP_SIZE_Y>2200</COMP_SIZE_Y><COMP_SIZE_Z>1800</COMP_SIZE_Z>" + sInputs + "</INPUTS>";
			return selector;
		}

		private static XElement[] Fans(KrugerSelect selector)
		{
			// The assertion carries ErrorMsg, so a failed selection reports its reason.
			Assert.True(selector.Select(), selector.ErrorMsg);
			return XDocument.Parse(selector.ResultsXml).Root.Elements("FAN").ToArray();
		}

		/// <summary>
		/// A fixed 3 by 2 grid with one standby leaves five running fans, so 20000 m3/h gives 4000
		/// each.
		/// </summary>
		private const string m_sGrid = "<NO_FANS_IN_WIDTH>3</NO_FANS_IN_WIDTH><NO_FANS_IN_HEIGHT>2</NO_FANS_IN_HEIGHT><NO_STANDBY_FANS>1</NO_STANDBY_FANS>";
		/// <summary>
		/// Auto lets the selector choose the grid that fits the plenum.
		/// </summary>
		private const string m_sAuto = "<NO_FANS_IN_WIDTH>Auto</NO_FANS_IN_WIDTH><NO_FANS_IN_HEIGHT>Auto</NO_FANS_IN_HEIGHT><NO_STANDBY_FANS>1</NO_STANDBY_FANS>";

		[Fact]
		public void Inputs_BadNumberEndsInErrorMsg()
		{
			KrugerSelect selector = Selector("<TOTAL_STATIC>two</TOTAL_STATIC>");

			// The error is already set once InputsXml is assigned, before any Select, and the
			// inputs are kept as given.
			Assert.Contains("<TOTAL_STATIC>two</TOTAL_STATIC>", selector.InputsXml);
			Assert.NotEqual("", selector.ErrorMsg);
		}

		[Fact]
		public void Select_FindsFansOfTheRange()
		{
			KrugerSelect selector = Selector("<FAN_RANGE>BNC-Q</FAN_RANGE>" + m_sGrid);

			Assert.True(selector.Select());
			Assert.Equal("", selector.ErrorMsg);
		}

		[Fact]
		public void Select_NoCatalogue_FalseWithErrorMsg()
		{
			KrugerSelect selector = Selector("<FAN_RANGE>BNC-Q</FAN_RANGE>" + m_sGrid, Path.Combine(m_sCatalogue, "missing"));

			Assert.False(selector.Select());
			Assert.NotEqual("", selector.ErrorMsg);
		}

		[Fact]
		public void Select_NoFanMeetsTheDuty_False()
		{
			// 40 inWG is about 9964 Pa at 249.089 Pa per inch, which no BNC-Q fan is expected to
			// reach within its maximum speed.
			Assert.False(Selector("<FAN_RANGE>BNC-Q</FAN_RANGE><TOTAL_STATIC>40</TOTAL_STATIC>").Select());
		}

		[Fact]
		public void Results_GridSplitsTheDutyOverRunningFans()
		{
			XElement fan = Fans(Selector("<FAN_RANGE>BNC-Q</FAN_RANGE>" + m_sGrid)).Single();

			Assert.Equal("BNC-Q 560", fan.Element("FAN_REF").Value);
			Assert.Equal("1", fan.Element("NO_MOTORS").Value);
			Assert.Equal("4000", fan.Element("AIR_VOLUME").Value);
			Assert.NotEmpty(fan.Element("SPEED").Value);
			Assert.NotEmpty(fan.Element("POWER").Value);
		}

		[Fact]
		public void Results_DualFullDutyGivesEachFanTheUnitVolumeAndTwoMotorsAFan()
		{
			XElement fan = Fans(Selector("<FAN_RANGE>BNC-Q</FAN_RANGE><UNIT_AIRVOL>8000</UNIT_AIRVOL>"
				+ "<FAN_ARRANGE>Dual 100%</FAN_ARRANGE><FAN_SUB_FRAME_DESC>2 x motors</FAN_SUB_FRAME_DESC>")).Single();

			Assert.Equal("8000", fan.Element("AIR_VOLUME").Value);
			// Two full-duty fans with two motors each give four motors.
			Assert.Equal("4", fan.Element("NO_MOTORS").Value);
		}

		[Fact]
		public void Results_BncSearchesThreeRanges()
		{
			string[] refs = Fans(Selector("<FAN_RANGE>BNC plenum</FAN_RANGE>" + m_sGrid)).Select(f => f.Element("FAN_REF").Value).ToArray();

			Assert.Contains(refs, r => r.StartsWith("BNC-R "));
			Assert.Contains(refs, r => r.StartsWith("BNC-P "));
			Assert.Contains(refs, r => r.StartsWith("BNC-Q "));
			Assert.DoesNotContain(refs, r => r.StartsWith("ADH"));
		}

		[Fact]
		public void Results_MotorSuffixWithFanButNotForEbnc()
		{
			string[] refs = Fans(Selector("<FAN_RANGE>BNC-P</FAN_RANGE><MOTOR_SUPPLIER>WithFan</MOTOR_SUPPLIER>" + m_sGrid))
				.Select(f => f.Element("FAN_REF").Value).ToArray();

			// The suffix reads as frame, rated power and poles: a 90 frame, 1.1 kW, 4-pole motor.
			Assert.Equal(new[] { "BNC-P 450-90-1.1-4", "eBNC-P 450 EC" }, refs);
		}

		[Fact]
		public void Results_AutoGivesOneFanPerLayout()
		{
			XElement fan = Fans(Selector("<FAN_RANGE>BNC-Q</FAN_RANGE>" + m_sAuto)).Single();

			// 860 mm fans fit 2 by 2 in the plenum; one standby leaves three to share 20000 m3/h.
			Assert.Equal("BNC-Q 560 (2 x 2)", fan.Element("FAN_REF").Value);
			// 20000 / 3 = 6666.7, which the "{0:0}" format rounds to 6667.
			Assert.Equal("6667", fan.Element("AIR_VOLUME").Value);
		}

		[Theory]
		[InlineData(m_sGrid, "Log")]
		[InlineData(m_sAuto, "Linear")]
		public void CreateFanCurve_DrawsAFanOfTheResults(string sLayout, string sCurveType)
		{
			KrugerSelect selector = Selector("<FAN_RANGE>BNC plenum</FAN_RANGE><MOTOR_SUPPLIER>WithFan</MOTOR_SUPPLIER>" + sLayout);
			// GetTempFileName creates an empty file, so the length check only passes if the PNG
			// was written into it.
			string sPng = Path.GetTempFileName();

			Assert.True(selector.CreateFanCurve(Fans(selector).Last().Element("FAN_REF").Value, sPng, sCurveType));
			Assert.True(new FileInfo(sPng).Length > 0);
			File.Delete(sPng);
		}

		[Fact]
		public void CreateFanCurve_UnknownRef_FalseAndNoFile()
		{
			KrugerSelect selector = Selector("<FAN_RANGE>BNC plenum</FAN_RANGE>" + m_sGrid);
			// The path is new and never created, so File.Exists shows that nothing was written.
			string sPng = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");

			Assert.False(selector.CreateFanCurve("BNC-Q 999", sPng, "Log"));
			Assert.False(File.Exists(sPng));
		}
	}
}
