/*
 * Shows the materials stockpile with its production subtotal as the change per session. The
 * tooltip lists only the production sources, followed by the stockpile and a projection for the
 * next game.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatUIMaterials : StatUI
{
	protected override void Start()
	{
		base.Start();
		m_eResource = EResource.Materials;
		m_szBaseText = "Common building materials including metal and stone.\n\n";
	}

	protected override void Update()
	{
		// Must run first, because the count uses m_nTotal and m_nProducedSubtotal. With 20 and 4
		// the count reads 20 (+4); with 20 and 0 it reads 20 (0).
		base.Update();

		//Update UI
		if (m_nProducedSubtotal > 0) {
			m_UI.SetCount(m_nTotal+" (+"+m_nProducedSubtotal+")");
		} else {
			m_UI.SetCount(m_nTotal+" ("+m_nProducedSubtotal+")");
		}

		//Update Tooltip
		m_tooltip.text = m_szBaseText;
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
		// The projection adds only the production subtotal to the stockpile, e.g. 20 and 4 give
		// 24.
		m_tooltip.text += "Next Game: "+(m_nTotal + m_nProducedSubtotal);
	}
}
