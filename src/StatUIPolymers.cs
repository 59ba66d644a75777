/*
 * Polymers readout on StatUI showing the stockpile and the produced subtotal. The tooltip lists
 * production sources, the stockpile and the next game's amount, with no consumption lines.
 */
using UnityEngine;

public class StatUIPolymers : StatUI {

	protected override void Start() {
		base.Start();

		m_eResource = EResource.Polymers;
		m_szBaseText = "Synthetic materials including plastics and nylons.\n\n";
	}
	
	protected override void Update() {
		base.Update();

		// A positive subtotal gets an explicit plus: a total of 40 and a subtotal of 5 give "40
		// (+5)", a subtotal of 0 gives "40 (0)", and -3 gives "40 (-3)".
		if (m_nProducedSubtotal > 0) {
			m_UI.SetCount(m_nTotal + " (+" + m_nProducedSubtotal + ")");
		} else {
			m_UI.SetCount(m_nTotal + " (" + m_nProducedSubtotal + ")");
		}

		m_tooltip.text = m_szBaseText;

		int nStartLength = m_tooltip.text.Length;
		m_tooltip.text += StatToString("Buildings", m_nProducedFromBuilding);
		m_tooltip.text += StatToString("Feature", m_nProducedFromFeature);
		m_tooltip.text += StatToString("Tech", m_nProducedFromTech);
		m_tooltip.text += StatToString("Policies", m_nProducedFromPolicies);
		m_tooltip.text += StatToString("Events", m_nProducedFromEvents);

		if (m_tooltip.text.Length > nStartLength) {
			m_tooltip.text += "\n";
		}

		m_tooltip.text += "<b>Stockpile: "+ m_nTotal + "</b>\n";
		m_tooltip.text +=  "Next Game: " + (m_nTotal + m_nProducedSubtotal);
	}
}
