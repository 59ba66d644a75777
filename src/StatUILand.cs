/*
 * Shows the Land resource with the plain total as the UI count. The tooltip lists the standard
 * production and consumption sources in two sections, each followed by a blank line only if it
 * produced lines, then the total.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatUILand : StatUI
{
	protected override void Start()
	{
		base.Start();
		m_eResource = EResource.Land;
		// Set after base.Start, so it replaces the default text before the first Update builds the
		// tooltip.
		m_szBaseText = "The amount of available clear land for construction.\n\n";
	}

	protected override void Update()
	{
		base.Update();

		//Update UI
		m_UI.SetCount(m_nTotal.ToString());

		//Update Tooltip
		m_tooltip.text = m_szBaseText;
		// Length before the production lines, used to tell whether any were added.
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
		// Consumption section; Inverted signing shows a consumed 2 as -2.
		m_tooltip.text += StatToString("Buildings", m_nConsumedFromBuilding, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Feature", m_nConsumedFromFeature, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Tech", m_nConsumedFromTech, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Policies", m_nConsumedFromPolicies, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Events", m_nConsumedFromEvents, EStatSigned.Inverted);
		if (m_tooltip.text.Length > nBeginning) {
			m_tooltip.text += "\n";
		}
		// The closing line labels m_nTotal, the SurplusTotal figure, as Surplus rather than Total.
		m_tooltip.text += "<b>Surplus: "+m_nTotal+"</b>";
	}
}
