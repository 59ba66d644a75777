/*
 * Shows Morale as a mood word chosen against four thresholds from the StatManager. The tooltip
 * lists gains, including fresh food, then losses, including pollution, homeless population,
 * starvation and thirst. It ends with the total and the same word.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatUIMorale : StatUI
{
	protected override void Start()
	{
		base.Start();
		m_eResource = EResource.Morale;
		m_szBaseText = "Happy colonists work harder and are more loyal."
		+ "\nA low Morale could lead to dissention, crime, and even revolt.\n\n";
	}

	protected override void Update()
	{
		base.Update();

		//Update from game session
		var nFoodFreshCount = m_StatManager.GetStat(m_eResource, EChange.Production, ESource.Food);
		var nPolluted = m_StatManager.GetStat(m_eResource, EChange.Consumption, ESource.Pollution);
		var nPopulation = m_StatManager.GetStat(m_eResource, EChange.Consumption, ESource.Population);
		var nStarve = m_StatManager.GetStat(m_eResource, EChange.Consumption, ESource.Food);
		var nDehyd = m_StatManager.GetStat(m_eResource, EChange.Consumption, ESource.Water);
		// GetMoraleText needs the m_nTotal just refreshed by base.Update.
		var szMoraleText = GetMoraleText();

		//Update UI
		m_UI.SetCount(szMoraleText);

		//Update Tooltip
		m_tooltip.text = m_szBaseText;
		var nBeginning = m_tooltip.text.Length;
		m_tooltip.text += StatToString("Buildings", m_nProducedFromBuilding, EStatSigned.Normal);
		m_tooltip.text += StatToString("Feature", m_nProducedFromFeature, EStatSigned.Normal);
		m_tooltip.text += StatToString("Tech", m_nProducedFromTech, EStatSigned.Normal);
		m_tooltip.text += StatToString("Policies", m_nProducedFromPolicies, EStatSigned.Normal);
		m_tooltip.text += StatToString("Fresh Food Available", nFoodFreshCount, EStatSigned.Normal);
		m_tooltip.text += StatToString("Events", m_nProducedFromEvents, EStatSigned.Normal);
		if (m_tooltip.text.Length > nBeginning) {
			m_tooltip.text += "\n";
		}
		nBeginning = m_tooltip.text.Length;
		m_tooltip.text += StatToString("Buildings", m_nConsumedFromBuilding, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Feature", m_nConsumedFromFeature, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Tech", m_nConsumedFromTech, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Policies", m_nConsumedFromPolicies, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Pollution", nPolluted, EStatSigned.Inverted);
		// The Population figure under Consumption is the one labelled Homeless Population.
		m_tooltip.text += StatToString("Homeless Population", nPopulation, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Starvation", nStarve, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Thirst", nDehyd, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Events", m_nConsumedFromEvents, EStatSigned.Inverted);
		if (m_tooltip.text.Length > nBeginning) {
			m_tooltip.text += "\n";
		}
		// The closing line repeats the word from the count, e.g. Total: 5 (Enthusiastic).
		m_tooltip.text += "<b>Total: "+m_nTotal+" ("+szMoraleText+")</b>";
	}

	/// <summary>
	/// Checks the positive bands from the highest threshold down, then the same thresholds negated,
	/// from the most negative up; a total that meets no band is Normal. If the thresholds came back
	/// as 2, 4, 6 and 8, a total of 5 would give Enthusiastic, -7 Hostile, -8 Revolt! and 1 Normal.
	/// </summary>
	private string GetMoraleText()
	{
		var nPlus1 = m_StatManager.GetMoraleThreshold(EColonyStats.MoralePerCrimeVeryLow);
		var nPlus2 = m_StatManager.GetMoraleThreshold(EColonyStats.MoralePerCrimeLow);
		var nPlus3 = m_StatManager.GetMoraleThreshold(EColonyStats.MoralePerCrimeMedium);
		var nPlus4 = m_StatManager.GetMoraleThreshold(EColonyStats.MoralePerCrimeHigh);

		if (m_nTotal >= nPlus4) {
			return "Utopian";
		} else if (m_nTotal >= nPlus3) {
			return "Ecstatic";
		} else if (m_nTotal >= nPlus2) {
			return "Enthusiastic";
		} else if (m_nTotal >= nPlus1) {
			return "Content";
		} else if (m_nTotal <= -nPlus4) {
			return "Revolt!";
		} else if (m_nTotal <= -nPlus3) {
			return "Hostile";
		} else if (m_nTotal <= -nPlus2) {
			return "Disgruntled";
		} else if (m_nTotal <= -nPlus1) {
			return "Unhappy";
		} else {
			return "Normal";
		}
	}
}
