/*
 * Shows the preserved food stockpile with its change per session. The UI count pairs the total
 * with the production subtotal minus the consumption subtotal. The tooltip lists production
 * sources, then consumption by population, non-people and the other sources, then the stockpile
 * and a projection for the next game.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatUIFoodPreserved : StatUI
{
	protected override void Start()
	{
		base.Start();
		m_eResource = EResource.FoodPreserved;
		m_szBaseText = "Freeze dried and vaccuum packed, this food lasts forever but isn't very palatable.\n\n";
	}

	protected override void Update()
	{
		base.Update();

		//Update from game session
		var nPopulation = m_StatManager.GetStat(m_eResource, EChange.Consumption, ESource.Population);
		// Population and non-people demand are fetched here because base.Update does not read
		// those sources.
		var nNonPeople = m_StatManager.GetStat(m_eResource, EChange.Consumption, ESource.NonPeople);
		// Net change per session. In the count, a stockpile of 12 with a surplus of 3 shows as 12
		// (+3), with -2 as 12 (-2), and with 0 as 12 (0).
		var nSurplus = m_nProducedSubtotal - m_nConsumedSubtotal;

		//Update UI
		if (nSurplus > 0) {
			m_UI.SetCount(m_nTotal.ToString()+" (+"+nSurplus+")");
		} else {
			m_UI.SetCount(m_nTotal.ToString()+" ("+nSurplus+")");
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
		// Every consumption line is Inverted, so a population demand of 4 reads as -4.
		m_tooltip.text += StatToString("Population", nPopulation, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Non-People", nNonPeople, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Buildings", m_nConsumedFromBuilding, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Feature", m_nConsumedFromFeature, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Tech", m_nConsumedFromTech, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Policies", m_nConsumedFromPolicies, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Events", m_nConsumedFromEvents, EStatSigned.Inverted);
		if (m_tooltip.text.Length > nBeginning) {
			m_tooltip.text += "\n";
		}
		// The projection adds the surplus to the stockpile, e.g. 12 and -2 give Next Game: 10.
		m_tooltip.text += "<b>Stockpile: "+m_nTotal+"</b>\n";
		m_tooltip.text += "Next Game: "+(m_nTotal + nSurplus);
	}
}
