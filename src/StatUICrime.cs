/*
 * Shows the Crime resource as a band word from GetCrimeText in the UI count. The tooltip lists the
 * sources that lower crime first, including high morale, and then the sources that raise it,
 * including population and low morale. It ends with the total and its band.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatUICrime : StatUI
{
	protected override void Start()
	{
		base.Start();
		m_eResource = EResource.Crime;
		m_szBaseText = "An indication of how common criminal activity is within the colony."
		+ "\nA high crime rate could lead to sabortage and the loss of population or morale."
		+ "\n\n";
	}

	protected override void Update()
	{
		base.Update();

		//Update from game session
		var nLowMorale = m_StatManager.GetStat(m_eResource,
			EChange.Production, ESource.Morale);
		// All three figures come from the Crime resource. Population and morale under Production
		// add to crime, while morale under Consumption reduces it.
		var nPopulationDeficit = m_StatManager.GetStat(m_eResource,
			EChange.Production, ESource.Population);
		var nHighMorale = m_StatManager.GetStat(m_eResource,
			EChange.Consumption, ESource.Morale);
		// GetCrimeText reads m_nTotal, so it must run after base.Update has refreshed it.
		var szCrimeText = GetCrimeText();

		//Update UI
		m_UI.SetCount(szCrimeText);

		//Update Tooltip
		m_tooltip.text = m_szBaseText;
		// Here the reductions come first, printed with Inverted signs so that a consumed 2 reads
		// as -2; the Normal-signed increases follow.
		var nBeginning = m_tooltip.text.Length;
		m_tooltip.text += StatToString("Buildings", m_nConsumedFromBuilding, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Feature", m_nConsumedFromFeature, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Tech", m_nConsumedFromTech, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Policies", m_nConsumedFromPolicies, EStatSigned.Inverted);
		m_tooltip.text += StatToString("High Morale", nHighMorale, EStatSigned.Inverted);
		m_tooltip.text += StatToString("Events", m_nConsumedFromEvents, EStatSigned.Inverted);
		if (m_tooltip.text.Length > nBeginning) {
			m_tooltip.text += "\n";
		}
		nBeginning = m_tooltip.text.Length;
		m_tooltip.text += StatToString("Population", nPopulationDeficit, EStatSigned.Normal);
		m_tooltip.text += StatToString("Buildings", m_nProducedFromBuilding, EStatSigned.Normal);
		m_tooltip.text += StatToString("Feature", m_nProducedFromFeature, EStatSigned.Normal);
		m_tooltip.text += StatToString("Tech", m_nProducedFromTech, EStatSigned.Normal);
		m_tooltip.text += StatToString("Policies", m_nProducedFromPolicies, EStatSigned.Normal);
		m_tooltip.text += StatToString("Low Morale", nLowMorale, EStatSigned.Normal);
		m_tooltip.text += StatToString("Events", m_nProducedFromEvents, EStatSigned.Normal);
		if (m_tooltip.text.Length > nBeginning) {
			m_tooltip.text += "\n";
		}
		// The closing line repeats the band shown in the count, e.g. Total: 7 (High).
		m_tooltip.text += "<b>Total: "+m_nTotal+" ("+szCrimeText+")</b>";
	}

	/// <summary>
	/// Maps the total to a band by checking thresholds from the top down: 10 or more is Extreme, 6
	/// to 9 High, 3 to 5 Medium and 1 to 2 Low. Zero or any negative total is None. For example, 7
	/// gives High.
	/// </summary>
	private string GetCrimeText()
	{
		if (m_nTotal >= 10) {
			return "Extreme";
		} else if (m_nTotal >= 6) {
			return "High";
		} else if (m_nTotal >= 3) {
			return "Medium";
		} else if (m_nTotal >= 1) {
			return "Low";
		} else {
			return "None";
		}
	}
}
