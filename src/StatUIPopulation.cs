/*
 * Population readout on StatUI. Each frame it reads accommodation and the population breakdown
 * from the stat manager, shows awake population against accommodation, and lists each group in the
 * tooltip both in units and in people.
 */
using UnityEngine;

public class StatUIPopulation : StatUI {

	/// <summary>
	/// One population unit is this many people, robots or entities; each tooltip count is
	/// multiplied by it, so 5 units shows as 500 people.
	/// </summary>
	private const int POPULATION_UNIT = 100;

	protected override void Start() {
		base.Start();

		m_eResource = EResource.PopulationTotal;
		m_szBaseText = "The current status of the colony's population.\nOne unit of population represents " + POPULATION_UNIT + " people.\n\n";
	}
	
	protected override void Update() {
		base.Update();

		int nAccommodation = m_StatManager.GetStat(EResource.Accommodation, EChange.Production, ESource.SurplusTotal);
		int nTotal = m_StatManager.GetStat(EResource.PopulationTotal, EChange.Production, ESource.SurplusTotal);
		int nDead = m_StatManager.GetStat(EResource.PopulationDead, EChange.Production, ESource.SurplusTotal);
		int nActive = m_StatManager.GetStat(EResource.PopulationActive, EChange.Production, ESource.SurplusTotal);
		int nRobots = m_StatManager.GetStat(EResource.PopulationRobot, EChange.Production, ESource.SurplusTotal);
		int nNonPeople = m_StatManager.GetStat(EResource.PopulationNonPeople, EChange.Production, ESource.SurplusTotal);
		int nInactive = m_StatManager.GetStat(EResource.PopulationInactive, EChange.Production, ESource.SurplusTotal);
		// Living population is the total less the dead.
		int nLiving = nTotal - nDead;

		string szText = string.Empty;
		// Robots and non-people are added into a bracketed prefix only when present: 5 awake, 2
		// robots, no non-people and accommodation of 8 give "(7) 5/8"; with neither present it is
		// just "5/8".
		if (nRobots > 0 || nNonPeople > 0) {
			szText += "(" + (nActive + nRobots + nNonPeople).ToString() + ") ";
		}
		szText += nActive + "/" + nAccommodation;
		m_UI.SetCount(szText);

		m_tooltip.text = m_szBaseText;
		m_tooltip.text += "<b>Awake: " + nActive + "</b> <i>(" + (nActive * POPULATION_UNIT) + " people)</i>\n";
		if (nRobots > 0) {
			m_tooltip.text += "Robots: " + nRobots + " <i>(" + (nRobots * POPULATION_UNIT) + " robots)</i>\n";
		}
		if (nNonPeople > 0) {
			m_tooltip.text += "Non-People: " + nNonPeople + " <i>(" + (nNonPeople * POPULATION_UNIT) + " entities)</i>\n";
		}
		m_tooltip.text += "\nHibernation: " + nInactive + " <i>(" + (nInactive * POPULATION_UNIT) + " people)</i>\n";
		m_tooltip.text += "Total: " + nLiving + " <i>(" + (nLiving * POPULATION_UNIT) + " people)</i>\n";
		m_tooltip.text += "Deceased: " + nDead + " <i>(" + (nDead * POPULATION_UNIT) + " people)</i>\n";
		m_tooltip.text += "\nAccommodation: " + nAccommodation;
	}
}
