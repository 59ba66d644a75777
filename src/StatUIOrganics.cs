/*
 * Shows the organics stockpile with its production subtotal as the change per session. The tooltip
 * lists only the production sources, followed by the stockpile and a projection for the next game.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatUIOrganics : StatUI
{
	protected override void Start()
	{
		base.Start();
		m_eResource = EResource.Organics;
		m_szBaseText = "Organic building materials including wood, bark and plant fibres.\n\n";
	}

	protected override void Update()
	{
		// Must run first, because the count uses m_nTotal and m_nProducedSubtotal. With 15 and 2
		// the count reads 15 (+2); with 15 and -1 it reads 15 (-1).
		base.Update();

		//Update UI
		if (m_nProducedSubtotal > 0) {
			m_UI.SetCount(m_nTotal+" (+"+m_nProducedSubtotal+")");
		} else {
			m_UI.SetCount(m_nTotal+" ("+m_nProducedSubtotal+")");
		}

		//Update Tooltip
		m_tooltip.text = m_szBaseText;
		// Length before the production lines; the blank line is added only if some source was
		// nonzero.
		var nBeginning = m_tooltip.text.Length;
		m_tooltip.text += StatToString("Buildings", m_nProducedFromBuilding, EStatSigned.Normal);
		m_tooltip.text += StatToString("Feature", m_nProducedFromFeature, EStatSigned.Normal);
		m_tooltip.text += StatToString("Tech", m_nProducedFromTech, EStatSigned.Normal);
		m_tooltip.text += StatToString("Policies", m_nProducedFromPolicies, EStatSigned.Normal);
		m_tooltip.text += StatToString("Events", m_nProducedFromEvents, EStatSigned.Normal);
		if (m_tooltip.text.Length > nBeginning) {
			m_tooltip.text += "\n";
		}
		m_tooltip.text += "<b>Stockpile: "+m_nTotal+"</b>\n";
		// The projection adds only the production subtotal to the stockpile, e.g. 15 and 2 give
		// 17.
		m_tooltip.text += "Next Game: "+(m_nTotal + m_nProducedSubtotal);
	}
}
