/*
 * Shows labour as four numbers: the Labour total, then science, engineering and military labour.
 * The tooltip lists production from population, robots, non-people, the standard sources and
 * morale, then consumption including morale. It ends with the Labour total labelled Consulate and
 * the three role figures.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatUILabour : StatUI
{
	protected override void Start()
	{
		base.Start();
		m_eResource = EResource.Labour;
		m_szBaseText = "A measure of both colonist and machine labour available for the completion of projects.\n\n";
	}

	protected override void Update()
	{
		base.Update();

		//Update from game session
		var nPop = m_StatManager.GetStat(m_eResource, EChange.Production, ESource.Population);
		var nRob = m_StatManager.GetStat(m_eResource, EChange.Production, ESource.Robots);
		var nNon = m_StatManager.GetStat(m_eResource, EChange.Production, ESource.NonPeople);
		// Morale is read on both sides: the Production figure adds labour, and the Consumption
		// figure is shown with an inverted sign among the losses.
		var nMorPos = m_StatManager.GetStat(m_eResource, EChange.Production, ESource.Morale);
		var nMorNeg = m_StatManager.GetStat(m_eResource, EChange.Consumption, ESource.Morale);
		// Each role figure is its resource's SurplusTotal plus 1, so 0 shows as 1 and 2 as 3. The
		// same adjusted values feed both the count and the tooltip; a Labour total of 5 with roles
		// at 2, 1 and 1 reads 5/2/1/1.
		var nScience = m_StatManager.GetStat(EResource.LabourScience, EChange.Production,
			ESource.SurplusTotal) + 1;
		var nEngineer = m_StatManager.GetStat(EResource.LabourEngineer, EChange.Production,
			ESource.SurplusTotal) + 1;
		var nMilitary = m_StatManager.GetStat(EResource.LabourMilitary, EChange.Production,
			ESource.SurplusTotal) + 1;

		//Update UI
		m_UI.SetCount(m_nTotal.ToString()+"/"+nScience+"/"+nEngineer+"/"+nMilitary);

		//Update Tooltip
		m_tooltip.text = m_szBaseText;
		// Start of the production section; the blank line below is added only if some source line
		// was appended.
		var nBeginning = m_tooltip.text.Length;
		m_tooltip.text += StatToString("Population", nPop, EStatSigned.Normal);
		m_tooltip.text += StatToString("Robots", nRob, EStatSigned.Normal);
		m_tooltip.text += StatToString("Non-People", nNon, EStatSigned.Normal);
		m_tooltip.text += StatToString("Buildings", m_nProducedFromBuilding, EStatSigned.Normal);
		m_tooltip.text += StatToString("Feature", m_nProducedFromFeature, EStatSigned.Normal);
		m_tooltip.text += StatToString("Tech", m_nProducedFromTech, EStatSigned.Normal);
		m_tooltip.text += StatToString("Policies", m_nProducedFromPolicies, EStatSigned.Normal);
		m_tooltip.text += StatToString("Events", m_nProducedFromEvents, EStatSigned.Normal);
		m_tooltip.text += StatToString("Morale", nMorPos, EStatSigned.Normal);
		if (m_tooltip.text.Length > nBeginning) {
			m_tooltip.text += "\n";
		}
		nBeginning = m_tooltip.text.Length;
		m_tooltip.text += StatToString("Buildings", m_nConsumedFromBuilding, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Feature", m_nConsumedFromFeature, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Tech", m_nConsumedFromTech, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Policies", m_nConsumedFromPolicies, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Events", m_nConsumedFromEvents, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Morale", nMorNeg, EStatSigned.Inverted);
		if (m_tooltip.text.Length > nBeginning) {
			m_tooltip.text += "\n";
		}
		// The Labour total is labelled Consulate in the tooltip.
		m_tooltip.text += "<b>Consulate: "+m_nTotal+"</b>";
		// nBeginning still marks the start of the consumption section, and the Consulate line was
		// just appended, so this test holds every time and the role lines always start on a new
		// line.
		if (m_tooltip.text.Length > nBeginning) {
			m_tooltip.text += "\n";
		}
		// The role lines are printed whatever their value, unlike the source lines, which
		// StatToString drops when zero.
		m_tooltip.text += "<i>Science: "+nScience+"</i>\n";
		m_tooltip.text += "<i>Engineering: "+nEngineer+"</i>\n";
		m_tooltip.text += "<i>Security: "+nMilitary+"</i>";
	}
}
