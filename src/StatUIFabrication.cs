/*
 * Shows the Fabrication resource with the plain total as the UI count. The tooltip lists the
 * standard production sources, then the consumption sources with inverted signs, then the total. A
 * blank line separates the sections only when the section before it produced any lines.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatUIFabrication : StatUI
{
	protected override void Start()
	{
		base.Start();
		m_eResource = EResource.Fabrication;
		// Set after base.Start, so it replaces the default text before the first Update builds the
		// tooltip.
		m_szBaseText = "A measure of the colony's industry."
		+ "\nIndicates the number of items created when an Engineer uses a fabricator.\n\n";
	}

	protected override void Update()
	{
		base.Update();

		//Update UI
		m_UI.SetCount(m_nTotal.ToString());

		//Update Tooltip
		m_tooltip.text = m_szBaseText;
		// Length before the production lines; if none of them is nonzero the text does not grow
		// and no blank line is added.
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
		// Consumption section, measured the same way; a consumed 3 reads as -3.
		m_tooltip.text += StatToString("Buildings", m_nConsumedFromBuilding, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Feature", m_nConsumedFromFeature, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Tech", m_nConsumedFromTech, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Policies", m_nConsumedFromPolicies, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Events", m_nConsumedFromEvents, EStatSigned.Inverted);
		if (m_tooltip.text.Length > nBeginning) {
			m_tooltip.text += "\n";
		}
		// The total is m_nTotal, the SurplusTotal figure read by base.Update.
		m_tooltip.text += "<b>Total: "+m_nTotal+"</b>";
	}
}
