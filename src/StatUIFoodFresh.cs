/*
 * Shows fresh food as a supply word rather than a number. The word and the closing Surplus line
 * both come from the production subtotal minus the consumption subtotal. The tooltip lists
 * production sources, then population demand, the other consumption sources and pollution.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatUIFoodFresh : StatUI
{
	protected override void Start()
	{
		base.Start();
		m_eResource = EResource.FoodFresh;
		m_szBaseText = "Fresh food improves morale but is consumed first and can spoil easily.\n\n";
	}

	protected override void Update()
	{
		base.Update();

		//Update from game session
		var nPolluted = m_StatManager.GetStat(m_eResource, EChange.Production, ESource.Pollution);
		// Population demand is fetched here because base.Update reads only the building, feature,
		// policy, tech and event sources.
		var nPopulation = m_StatManager.GetStat(m_eResource, EChange.Consumption, ESource.Population);
		// The word checks below run in order. No production at all gives None, even when
		// consumption is also zero. Otherwise a surplus of 0 is Minimal, 5 or more Abundant, 3 or
		// 4 Plentiful, 1 or 2 Sufficient and any deficit Inadequate. For example, produced 6 and
		// consumed 2 gives 4, Plentiful.
		var nSurplus = m_nProducedSubtotal - m_nConsumedSubtotal;

		//Update count
		if (m_nProducedSubtotal == 0) {
			m_UI.SetCount("None");
		} else if (nSurplus == 0) {
			m_UI.SetCount("Minimal");
		} else if (nSurplus >= 5) {
			m_UI.SetCount("Abundant");
		} else if (nSurplus >= 3) {
			m_UI.SetCount("Plentiful");
		} else if (nSurplus > 0) {
			m_UI.SetCount("Sufficient");
		} else {
			m_UI.SetCount("Inadequate");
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
		nBeginning = m_tooltip.text.Length;
		m_tooltip.text += StatToString("Population", nPopulation, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Buildings", m_nConsumedFromBuilding, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Feature", m_nConsumedFromFeature, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Tech", m_nConsumedFromTech, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Policies", m_nConsumedFromPolicies, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Events", m_nConsumedFromEvents, EStatSigned.Inverted);
		// Pollution sits in the consumption section but uses Normal signing, so its stored value
		// prints with its own sign.
		m_tooltip.text += StatToString("Pollution", nPolluted, EStatSigned.Normal);
		if (m_tooltip.text.Length > nBeginning) {
			m_tooltip.text += "\n";
		}
		// A plus is added by hand for a positive surplus; a negative value already carries its
		// minus, and zero prints as 0.
		if (nSurplus > 0) {
			m_tooltip.text += "<b>Surplus: +"+nSurplus+"</b>";
		} else {
			m_tooltip.text += "<b>Surplus: "+nSurplus+"</b>";
		}
	}
}
