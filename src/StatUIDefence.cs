/*
 * Shows the Defence resource with the plain total as the UI count. The tooltip lists the five
 * standard production sources, the five consumption sources and the total; each section gets a
 * trailing blank line only if it has a nonzero entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatUIDefence : StatUI
{
	protected override void Start()
	{
		base.Start();
		m_eResource = EResource.Defence;
		// Set after base.Start, so it replaces the default text before the first Update builds the
		// tooltip.
		m_szBaseText = "A measure of how well fortified the colony is against external threats.\n\n";
	}

	protected override void Update()
	{
		base.Update();

		//Update UI
		m_UI.SetCount(m_nTotal.ToString());

		//Update Tooltip
		m_tooltip.text = m_szBaseText;
		// Taking the text length here lets the check below tell whether any production line was
		// appended.
		var nBeginning = m_tooltip.text.Length;
		m_tooltip.text += StatToString("Buildings", m_nProducedFromBuilding, EStatSigned.Normal);
		m_tooltip.text += StatToString("Feature", m_nProducedFromFeature, EStatSigned.Normal);
		m_tooltip.text += StatToString("Tech", m_nProducedFromTech, EStatSigned.Normal);
		m_tooltip.text += StatToString("Policies", m_nProducedFromPolicies, EStatSigned.Normal);
		m_tooltip.text += StatToString("Events", m_nProducedFromEvents, EStatSigned.Normal);
		if (m_tooltip.text.Length > nBeginning) {
			m_tooltip.text += "\n";
		}
		nBeginning = m_tooltip.text.Length;
		// Consumed amounts print with a flipped sign, e.g. 1 as -1.
		m_tooltip.text += StatToString("Buildings", m_nConsumedFromBuilding, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Feature", m_nConsumedFromFeature, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Tech", m_nConsumedFromTech, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Policies", m_nConsumedFromPolicies, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Events", m_nConsumedFromEvents, EStatSigned.Inverted);
		if (m_tooltip.text.Length > nBeginning) {
			m_tooltip.text += "\n";
		}
		// The total line closes the tooltip, with no trailing newline.
		m_tooltip.text += "<b>Total: "+m_nTotal+"</b>";
	}
}
