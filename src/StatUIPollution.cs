/*
 * Pollution readout built on StatUI. The count shows the total, and the tooltip lists production
 * sources, then consumption sources with inverted sign, then the total.
 */
using UnityEngine;

public class StatUIPollution : StatUI {

	protected override void Start() {
		base.Start();

		m_eResource = EResource.Pollution;
		m_szBaseText = "High levels of pollution can lower morale, harm crops, and cause damage to the colony.\n\n";
	}
	
	protected override void Update() {
		base.Update();

		m_UI.SetCount(m_nTotal.ToString());

		// The tooltip is rebuilt from the base text every frame, so nothing accumulates between
		// frames.
		m_tooltip.text = m_szBaseText;

		// Each group's start length lets a blank line be added only when that group appended text.
		// nStartLength is reset after the first separator, so the second check measures only the
		// consumption lines.
		int nStartLength = m_tooltip.text.Length;
		m_tooltip.text += StatToString("Buildings", m_nProducedFromBuilding);
		m_tooltip.text += StatToString("Feature", m_nProducedFromFeature);
		m_tooltip.text += StatToString("Tech", m_nProducedFromTech);
		m_tooltip.text += StatToString("Policies", m_nProducedFromPolicies);
		m_tooltip.text += StatToString("Events", m_nProducedFromEvents);

		if (m_tooltip.text.Length > nStartLength) {
			m_tooltip.text += "\n";
			nStartLength = m_tooltip.text.Length;
		}

		m_tooltip.text += StatToString("Buildings", m_nConsumedFromBuilding, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Feature", m_nConsumedFromFeature, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Tech", m_nConsumedFromTech, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Policies", m_nConsumedFromPolicies, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Events", m_nConsumedFromEvents, EStatSigned.Inverted);

		if (m_tooltip.text.Length > nStartLength) {
			m_tooltip.text += "\n";
		}

		m_tooltip.text += "<b>Total: " + m_nTotal + "</b>";
	}

}
