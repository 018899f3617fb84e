using System.Xml;
using Paramet.Cheetah2.Kruger;

namespace MidaLix
{
	public partial class KrugerSelect
	{
		/// <summary>
		/// Adds a fan and its operating point to the results
		/// </summary>
		/// <param name="doc">results document</param>
		/// <param name="krugerFan">selected fan</param>
		/// <param name="KSI">selection information</param>
		private void AddToResults(XmlDocument doc, KrugerFan krugerFan, KrugerSelectionInformation KSI)
		{
			XmlElement fan = doc.CreateElement("FAN");
			doc.DocumentElement.AppendChild(fan);

			// The reference takes the form that CreateCurve matches, so it can be handed to CreateFanCurve.
			AppendChildNode(doc, fan, "FAN_REF", AddExtraInfoToFanRef(krugerFan.FullDescription, krugerFan));
			AppendChildNode(doc, fan, "NO_MOTORS", string.Format("{0:0}", GetNumMotors(m_sFanSubFrameDesc, m_sFanArrange)));
			AppendChildNode(doc, fan, "AIR_VOLUME", string.Format("{0:0}", krugerFan.SelectionInformation.Volume));
			AppendChildNode(doc, fan, "SPEED", string.Format("{0:0}", krugerFan.Speed));
			AppendChildNode(doc, fan, "POWER", string.Format("{0:0.00}", krugerFan.AbsorbedPower));
		}
	}
}
