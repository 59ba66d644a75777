/*
 * Water readout on StatUI. The count shows the stockpile against storage capacity, with the net
 * change. The tooltip lists production, consumption and pollution, then stockpile, storage, waste
 * and the projected next-game amount.
 */
using UnityEngine;

public class StatUIWater : StatUI {
	
	protected override void Start() {
		base.Start();

		m_eResource = EResource.Water;
		m_szBaseText = "A colony won't survive long without fresh water.\n\n";
	}
	
	protected override void Update() {
		base.Update();

		// Pollution's effect is fetched as a Production stat from the Pollution source and listed
		// with Normal sign among the consumption lines.
		int nConsumedByPollution = m_StatManager.GetStat(m_eResource, EChange.Production, ESource.Pollution);
		int nConsumedByPop = m_StatManager.GetStat(m_eResource, EChange.Consumption, ESource.Population);
		int nConsumedByNonPop = m_StatManager.GetStat(m_eResource, EChange.Consumption, ESource.NonPeople);
		int nStorage = m_StatManager.GetStat(EResource.WaterStorage, EChange.Production, ESource.Subtotal);
		int nWasted = m_StatManager.GetStat(m_eResource, EChange.Consumption, ESource.SurplusTotal);
		// Net change is the produced subtotal minus the consumed subtotal: 12 produced and 8
		// consumed give 4, so a stockpile of 30 with storage of 50 shows "30/50 (+4)"; zero or
		// negative shows without the plus.
		int nNext = m_nProducedSubtotal - m_nConsumedSubtotal;

		if (nNext > 0) {
			m_UI.SetCount(m_nTotal.ToString() + "/" + nStorage + " (+" + nNext + ")");
		} else {
			m_UI.SetCount(m_nTotal.ToString() + "/" + nStorage + " (" + nNext + ")");
		}

		m_tooltip.text = m_szBaseText;

		int nStartLength = m_tooltip.text.Length;
		m_tooltip.text += StatToString("Buildings", m_nProducedFromBuilding);
		m_tooltip.text += StatToString("Feature", m_nProducedFromFeature);
		m_tooltip.text += StatToString("Tech", m_nProducedFromTech);
		m_tooltip.text += StatToString("Policies", m_nProducedFromPolicies);
		m_tooltip.text += StatToString("Events", m_nProducedFromEvents);

		// A blank line is added only when the production group appended text, and the start length
		// is then reset for the consumption group.
		if (m_tooltip.text.Length > nStartLength) {
			m_tooltip.text += "\n";
			nStartLength = m_tooltip.text.Length;
		}

		m_tooltip.text += StatToString("Population", nConsumedByPop, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Non-People", nConsumedByNonPop, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Buildings", m_nConsumedFromBuilding, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Feature", m_nConsumedFromFeature, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Tech", m_nConsumedFromTech, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Policies", m_nConsumedFromPolicies, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Events", m_nConsumedFromEvents, EStatSigned.Inverted);

		m_tooltip.text += StatToString("Pollution", nConsumedByPollution, EStatSigned.Normal);

		if (m_tooltip.text.Length > nStartLength) {
			m_tooltip.text += "\n";
		}

		m_tooltip.text += "<b>Stockpile: " + m_nTotal + "</b>\n";
		m_tooltip.text += "Storage: " + nStorage + "\n";
		m_tooltip.text += StatToString("Wasted", nWasted, EStatSigned.Inverted);
		// Next game subtracts waste from stockpile plus net change: 30 + 4 - 2 wasted gives 32.
		m_tooltip.text += "Next Game: " + (m_nTotal + nNext - nWasted);
	}
}
