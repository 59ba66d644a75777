/*
 * Power readout on StatUI. The count shows the surplus, and the tooltip lists production sources,
 * then consumption with inverted sign, then the surplus.
 */
using UnityEngine;

public class StatUIPower : StatUI {
	
	protected override void Start() {
		base.Start();

		m_eResource = EResource.Power;
		m_szBaseText = "Power production and consumption of the colony.\nFacilities may begin to malfunction if they have insufficient power.\n\n";
	}
	
	protected override void Update() {
		base.Update();

		// Besides the inherited per-source totals, population consumption and population
		// production are read from the stat manager; the production figure is listed under
		// "Sygarians".
		int nConsumedByPop = m_StatManager.GetStat(m_eResource, EChange.Consumption, ESource.Population);
		int nPower = m_StatManager.GetStat(m_eResource, EChange.Production, ESource.Population);

		m_UI.SetCount(m_nTotal.ToString());

		m_tooltip.text = m_szBaseText;

		// Length checks add a blank line only when a group appended text. nStartLength is reset
		// after the first separator, so the second check sees only the consumption group.
		int nStartLength = m_tooltip.text.Length;
		m_tooltip.text += StatToString("Buildings", m_nProducedFromBuilding);
		m_tooltip.text += StatToString("Feature", m_nProducedFromFeature);
		m_tooltip.text += StatToString("Tech", m_nProducedFromTech);
		m_tooltip.text += StatToString("Policies", m_nProducedFromPolicies);
		m_tooltip.text += StatToString("Events", m_nProducedFromEvents);
		m_tooltip.text += StatToString("Sygarians", nPower);

		if (m_tooltip.text.Length > nStartLength) {
			m_tooltip.text += "\n";
			nStartLength = m_tooltip.text.Length;
		}

		m_tooltip.text += StatToString("Population", nConsumedByPop, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Buildings", m_nConsumedFromBuilding, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Feature", m_nConsumedFromFeature, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Tech", m_nConsumedFromTech, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Policies", m_nConsumedFromPolicies, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Events", m_nConsumedFromEvents, EStatSigned.Inverted);

		if (m_tooltip.text.Length > nStartLength) {
			m_tooltip.text += "\n";
		}

		// Surplus is the inherited total, the same value the count shows.
		m_tooltip.text += "<b>Surplus: " + m_nTotal + "</b>";
	}
}
