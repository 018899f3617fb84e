using System;
using System.IO;
using System.Xml.Linq;
using MidaLix;

namespace Example
{
	/// <summary>
	/// The host program's part: sets the inputs, selects fans and prints the results
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// Usage: Example inputs.xml [fan-ref png-path curve-type]
		/// </summary>
		public static void Main(string[] args)
		{
			ISelectKruger selector = new KrugerSelect();
			selector.InputsXml = File.ReadAllText(args[0]);
			Console.WriteLine("Select: " + selector.Select());
			Console.WriteLine(XDocument.Parse(selector.ResultsXml));
			Console.WriteLine("ErrorMsg: " + selector.ErrorMsg);

			if (args.Length > 3)
			{
				Console.WriteLine("CreateFanCurve: " + selector.CreateFanCurve(args[1], args[2], args[3]));
			}
		}
	}
}
