/*
 * Builds a table of colony stats from the game databases, indexed by resource, by production or
 * consumption, and by source. RefreshStats first reloads tuning values from Status entries, then
 * runs each Calculate step in a fixed order, because later steps read totals that earlier ones
 * wrote into the shared m_anStats array: population before power, pollution before food and water,
 * food and water before morale, and morale before crime and labour. Most steps total one EStat
 * over buildings, features, policies, techs and events through CountStatInDB. EndTurn routes
 * through a question screen to EndTurnConfirmed, which writes the turn's net stock changes back
 * through DatabaseManager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StatManager : MonoBehaviour {


	public StatManager()
	{
	}
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Writes one cell of m_anStats. Cells keep their value until overwritten, so a Calculate step
	/// that returns early leaves the previous refresh's numbers in the cells it did not reach.
	/// </summary>
	void SetStat(EResource eResource, EChange eChange, ESource eSource, int nNewValue)
	{
		m_anStats[(int)eResource, (int)eChange, (int)eSource] = nNewValue;
	}

	/// <summary>
	/// Reads the cell SetStat writes; a caller gets this refresh's value only if the step that
	/// produces it has already run, otherwise zero or the previous refresh's value.
	/// </summary>
	public int GetStat(EResource eResource, EChange eChange, ESource eSource)
	{
		return m_anStats[(int)eResource, (int)eChange, (int)eSource];
	}

	/// <summary>
	/// Maps the four MoralePerCrime members to the thresholds loaded by CalculateModifiers; any
	/// other member, including None, gets 0.
	/// </summary>
	public int GetMoraleThreshold(EColonyStats eMoralePerCrime)
	{
		switch(eMoralePerCrime)
		{
		case EColonyStats.MoralePerCrimeVeryLow:
			return m_nMoralePerCrimeVeryLow;
		case EColonyStats.MoralePerCrimeLow:
			return m_nMoralePerCrimeLow;
		case EColonyStats.MoralePerCrimeMedium:
			return m_nMoralePerCrimeMedium;
		case EColonyStats.MoralePerCrimeHigh:
			return m_nMoralePerCrimeHigh;
		default:
			break;
		}
		return 0;
	}

	/// <summary>
	/// An Event entry counts while m_bAvailable is true, even with a zero count; any other entry,
	/// or an unavailable event, counts only when m_nTotalCount is positive.
	/// </summary>
	bool IsEntryCountable(ColonyObject entry)
	{
		if(entry.m_eType == EObjectType.Event && entry.m_bAvailable == true)
		{
			return true;
		}

		return (entry.m_nTotalCount > 0);
	}

	/// <summary>
	/// Sums one named stat across the countable entries of one database. Each matching unlock item
	/// adds its own m_nTotalCount times the entry's effective copies. Example: an entry with 3
	/// copies, 1 powered down, unlocking a stat worth 2 adds (3 - 1) * 2 = 4, or 3 * 2 = 6 when the
	/// stat is LandUsed. All reads happen between StartDBAccess and EndDBAccess.
	/// </summary>
	int CountStatInDB(EObjectType eDatabase, string szStatToCount)
	{
		Colony_DB db = DatabaseManager.GetDB(eDatabase);
		db.StartDBAccess();
		
		int nEntryCount = db.GetEntryCount();
		int nTotalCount = 0;
		
		// Built once before the loop because every matching item is compared against it.
		string szLandUsed = EStat.LandUsed.ToString();
		
		for(int i = 0; i < nEntryCount; ++i)
		{
			ColonyObject entry = db.GetEntry(i);
			
			if(IsEntryCountable(entry) == true)
			{
				//count consumption from this entry
				foreach(ColonyObject stat in entry.m_lUnlockList)
				{
					// Only Status items whose name equals szStatToCount contribute; other unlock
					// items are skipped.
					if(stat.m_eType == EObjectType.Status && stat.m_szName == szStatToCount)
					{
						//1 for when we don't keep track of numbes of buildings
						int nLoops = Mathf.Max(entry.m_nTotalCount,1);
						
						//land stays used when powered down
						if(szStatToCount != szLandUsed)
						{
							// Example: 4 copies with 1 powered down count as 3 for every stat
							// except LandUsed.
							nLoops -= entry.m_nPoweredDownCount;
						}
						
						nTotalCount += nLoops * stat.m_nTotalCount;
					}
				}
			}
		}
		
		
		
		db.EndDBAccess();
		return nTotalCount;
	}

	/// <summary>
	/// CalculateModifiers runs first so every later step divides and compares with this refresh's
	/// tuning values, and CalculateWaterStorage precedes CalculateWater, which reads its Subtotal.
	/// A step that reads a stat computed later in the sequence gets the previous refresh's value
	/// instead.
	/// </summary>
	public void RefreshStats()
	{
		CalculateModifiers();
		CalculatePopulation();
		CalculatePollution();
		CalculatePower();
		CalculateLand();
		CalculateFood();
		CalculateWaterStorage();
		CalculateWater();
		CalculateMaterials();
		CalculateOrganics();
		CalculatePolymers();
		CalculateMorale();
		CalculateCrime();
		CalculateLabour();
		CalculateBonusLabour();
		CalculateDefence();
		CalculateAggression();
		CalculateFabrication();
		

		// Set only after a full pass, so GetLoadingComplete reports false until stats have been
		// computed at least once; nothing in this class sets it back.
		m_bLoadingComplete = true;
	}

	/// <summary>
	/// Copies tuning values from Status entries named after EColonyStats members into the fields
	/// below. A missing entry leaves its field at the current value, which on the first call is the
	/// field's initializer. The SystemDamage entry also supplies the error text from its
	/// description.
	/// </summary>
	void CalculateModifiers()
	{
		Colony_DB db = DatabaseManager.GetDB(EObjectType.Status);

		ColonyObject entry = db.GetEntry(EColonyStats.PollutionPerFoodPenalty.ToString());
		if(entry != null)
		{
			m_nPollutionPerFoodPenalty = entry.m_nTotalCount;
		}

		entry = db.GetEntry(EColonyStats.PollutionPerWaterPenalty.ToString());
		if(entry != null)
		{
			m_nPollutionPerWaterPenalty = entry.m_nTotalCount;
		}

		entry = db.GetEntry(EColonyStats.PollutionPerMoralePenalty.ToString());
		if(entry != null)
		{
			m_nPollutionPerMoralePenalty = entry.m_nTotalCount;
		}

		entry = db.GetEntry(EColonyStats.PollutionPerAggressionPenalty.ToString());
		if(entry != null)
		{
			m_nPollutionPerAggressionPenalty = entry.m_nTotalCount;
		}

		entry = db.GetEntry(EColonyStats.InactivePopulationPerPower.ToString());
		if(entry != null)
		{
			m_nInactivePopulationPerPower = entry.m_nTotalCount;
		}

		entry = db.GetEntry(EColonyStats.MoralePerCrimeVeryLow.ToString());
		if(entry != null)
		{
			m_nMoralePerCrimeVeryLow = entry.m_nTotalCount;
		}

		entry = db.GetEntry(EColonyStats.MoralePerCrimeLow.ToString());
		if(entry != null)
		{
			m_nMoralePerCrimeLow = entry.m_nTotalCount;
		}

		entry = db.GetEntry(EColonyStats.MoralePerCrimeMedium.ToString());
		if(entry != null)
		{
			m_nMoralePerCrimeMedium = entry.m_nTotalCount;
		}

		entry = db.GetEntry(EColonyStats.MoralePerCrimeHigh.ToString());
		if(entry != null)
		{
			m_nMoralePerCrimeHigh = entry.m_nTotalCount;
		}

		entry = db.GetEntry(EColonyStats.PopulationPerCrimePenalty.ToString());
		if(entry != null)
		{
			m_nPopulationPerCrimePenalty = entry.m_nTotalCount;
		}

		entry = db.GetEntry(EColonyStats.HomelessPerMoralePenalty.ToString());
		if(entry != null)
		{
			m_nHomelessPerMoralePenalty = entry.m_nTotalCount;
		}

		entry = db.GetEntry(EColonyStats.FreshFoodMoraleLow.ToString());
		if(entry != null)
		{
			m_nFreshFoodMoraleLow = entry.m_nTotalCount;
		}

		entry = db.GetEntry(EColonyStats.FreshFoodMoraleMedium.ToString());
		if(entry != null)
		{
			m_nFreshFoodMoraleMedium = entry.m_nTotalCount;
		}

		entry = db.GetEntry(EColonyStats.FreshFoodMoraleHigh.ToString());
		if(entry != null)
		{
			m_nFreshFoodMoraleHigh = entry.m_nTotalCount;
		}

		entry = db.GetEntry(EColonyStats.SystemDamage.ToString());
		if(entry != null)
		{
			m_nSystemDamage = entry.m_nTotalCount;
			m_szSystemErrorText = entry.m_szDescription;	
		}

		// Starts from the stored version, so a missing DataVersion entry never triggers a reload.
		int nNewDataVersion = m_nDataVersion;

		entry = db.GetEntry(EColonyStats.DataVersion.ToString());
		if(entry != null)
		{
			nNewDataVersion = entry.m_nTotalCount;
		}

		// A changed version calls DatabaseManager.Refresh once and records the new number, so the
		// same version does not reload again on later refreshes.
		if(m_nDataVersion != nNewDataVersion)
		{
			DatabaseManager.Refresh();
			m_nDataVersion = nNewDataVersion;
		}
	}

	/// <summary>
	/// Counts one EStat in each of the five source databases, stores each total in its own ESource
	/// cell under eStatManager and eChange, and returns their sum. Callers add any extra sources
	/// and write Subtotal or SurplusTotal themselves. Example: building 4, feature 0, policy 1,
	/// tech 0 and event 2 return 7.
	/// </summary>
	int CalculateCommonStatSources(EStat eStatInDB, EResource eStatManager, EChange eChange)
	{
		string szStatInDB = eStatInDB.ToString();
		
		int nRunningCount = 0;

		int nBuildingTotal = CountStatInDB(EObjectType.Building,szStatInDB);
		SetStat(eStatManager,eChange,ESource.Building,nBuildingTotal);
		nRunningCount += nBuildingTotal;

		int nFeatureTotal = CountStatInDB(EObjectType.Feature,szStatInDB);
		SetStat(eStatManager,eChange,ESource.Feature,nFeatureTotal);
		nRunningCount += nFeatureTotal;

		int nPolicyTotal = CountStatInDB(EObjectType.Policy,szStatInDB);
		SetStat(eStatManager,eChange,ESource.Policy,nPolicyTotal);
		nRunningCount += nPolicyTotal;

		int nTechTotal = CountStatInDB(EObjectType.Tech,szStatInDB);
		SetStat(eStatManager,eChange,ESource.Tech,nTechTotal);
		nRunningCount += nTechTotal;

		int nEventTotal = CountStatInDB(EObjectType.Event,szStatInDB);
		SetStat(eStatManager,eChange,ESource.Event,nEventTotal);
		nRunningCount += nEventTotal;

		return nRunningCount;
	}

	/// <summary>
	/// Needs all five population Status entries; if any is missing it returns before writing
	/// anything. Otherwise each raw count becomes the SurplusTotal of its resource, followed by
	/// accommodation and inactive population.
	/// </summary>
	void CalculatePopulation()
	{
		Colony_DB db = DatabaseManager.GetDB(EObjectType.Status);

		ColonyObject PopulationTotal = db.GetEntry(EColonyStats.PopulationTotal.ToString());
		if(PopulationTotal == null)
		{
			return;
		}

		ColonyObject PopulationDead = db.GetEntry(EColonyStats.PopulationDead.ToString());
		if(PopulationDead == null)
		{
			return;
		}

		ColonyObject PopulationActive = db.GetEntry(EColonyStats.PopulationActive.ToString());
		if(PopulationActive == null)
		{
			return;
		}

		ColonyObject PopulationRobot = db.GetEntry(EColonyStats.PopulationRobot.ToString());
		if(PopulationRobot == null)
		{
			return;
		}

		ColonyObject PopulationNonPeople = db.GetEntry(EColonyStats.PopulationNonPeople.ToString());
		if(PopulationNonPeople == null)
		{
			return;
		}
		
		SetStat(EResource.PopulationTotal, EChange.Production, ESource.SurplusTotal, PopulationTotal.m_nTotalCount);
		SetStat(EResource.PopulationDead, EChange.Production, ESource.SurplusTotal, PopulationDead.m_nTotalCount);
		SetStat(EResource.PopulationActive, EChange.Production, ESource.SurplusTotal, PopulationActive.m_nTotalCount);
		SetStat(EResource.PopulationRobot, EChange.Production, ESource.SurplusTotal, PopulationRobot.m_nTotalCount);
		SetStat(EResource.PopulationNonPeople, EChange.Production, ESource.SurplusTotal, PopulationNonPeople.m_nTotalCount);

		//Accommodation
		int nAccommodation = CalculateCommonStatSources(EStat.Accommodation, EResource.Accommodation, EChange.Production);
		
		SetStat(EResource.Accommodation, EChange.Production, ESource.SurplusTotal, nAccommodation);

		//Inactive = Total - dead - active
		int PopulationInactive = PopulationTotal.m_nTotalCount - PopulationDead.m_nTotalCount - PopulationActive.m_nTotalCount; //don't count robots or non-people
		// Example: total 50, dead 5 and active 30 give 15 inactive, which CalculatePower charges
		// for power.
		SetStat(EResource.PopulationInactive, EChange.Production, ESource.SurplusTotal, PopulationInactive);
	}

	/// <summary>
	/// Pollution SurplusTotal is produced minus cleaned and can be negative. Food, water, morale
	/// and aggression divide this value, so negative pollution reverses the sign of their
	/// adjustments and turns penalties into gains.
	/// </summary>
	void CalculatePollution()
	{
		//production
		int nPollutionProduced = CalculateCommonStatSources(EStat.PollutionProduced, EResource.Pollution, EChange.Production);
		SetStat(EResource.Pollution, EChange.Production, ESource.Subtotal, nPollutionProduced);

		//Consumption
		int nPollutionCleaned = CalculateCommonStatSources(EStat.PollutionCleaned, EResource.Pollution, EChange.Consumption);
		SetStat(EResource.Pollution, EChange.Consumption, ESource.Subtotal, nPollutionCleaned);

		//SurplusTotal
		int nPollutionTotal = nPollutionProduced - nPollutionCleaned;
		SetStat(EResource.Pollution, EChange.Production, ESource.SurplusTotal, nPollutionTotal);
	}

	/// <summary>
	/// Returns without writing anything when the SygarianPower entry is missing.
	/// </summary>
	void CalculatePower()
	{
		Colony_DB db = DatabaseManager.GetDB(EObjectType.Status);

		// The SygarianPower count goes into the Population source of power production.
		ColonyObject SygarianPower = db.GetEntry(EColonyStats.SygarianPower.ToString());
		if(SygarianPower == null)
		{
			return;
		}

		//Production
		int nPowerProduced = CalculateCommonStatSources(EStat.Power, EResource.Power, EChange.Production);
		{
			int nSygarianPower = SygarianPower.m_nTotalCount;
			SetStat(EResource.Power, EChange.Production, ESource.Population, SygarianPower.m_nTotalCount);
			nPowerProduced += nSygarianPower;
		}
		SetStat(EResource.Power, EChange.Production, ESource.Subtotal, nPowerProduced);

		//Consumption
		int nPowerUsed = CalculateCommonStatSources(EStat.PowerUsed, EResource.Power, EChange.Consumption);
		{
			int nInactivePopulation = GetStat(EResource.PopulationInactive, EChange.Production, ESource.SurplusTotal);
			// Integer division drops the remainder: with the default of 10, 25 inactive use 2
			// power and 9 inactive use none. A divisor of 0 read from the database throws.
			int nInactivePopulationPowerUsed = nInactivePopulation / m_nInactivePopulationPerPower;
			SetStat(EResource.Power, EChange.Consumption, ESource.Population, nInactivePopulationPowerUsed);
			nPowerUsed += nInactivePopulationPowerUsed;
		}
		SetStat(EResource.Power, EChange.Consumption, ESource.Subtotal, nPowerUsed);

		// Negative when consumption exceeds production.
		int PowerTotal = nPowerProduced - nPowerUsed;
		SetStat(EResource.Power, EChange.Production, ESource.SurplusTotal, PowerTotal);
	}

	void CalculateLand()
	{
		//production
		int nLandProduced = CalculateCommonStatSources(EStat.Land, EResource.Land, EChange.Production);
		SetStat(EResource.Land, EChange.Production, ESource.Subtotal, nLandProduced);

		//Consumption
		int nLandUsed = CalculateCommonStatSources(EStat.LandUsed, EResource.Land, EChange.Consumption);
		SetStat(EResource.Land, EChange.Consumption, ESource.Subtotal, nLandUsed);

		int nLandTotal = nLandProduced - nLandUsed;
		SetStat(EResource.Land, EChange.Production, ESource.SurplusTotal, nLandTotal);
	}

	/// <summary>
	/// Needs both food Status entries and stores their stocks as SurplusTotal. It then computes
	/// fresh and preserved production Subtotals and hands fresh food to consumers in a fixed order,
	/// charging each shortfall to preserved food.
	/// </summary>
	void CalculateFood()
	{
		Colony_DB db = DatabaseManager.GetDB(EObjectType.Status);

		ColonyObject FoodFresh = db.GetEntry(EColonyStats.FoodFresh.ToString());
		if(FoodFresh == null)
		{
			return;
		}

		ColonyObject FoodPreserved = db.GetEntry(EColonyStats.FoodPreserved.ToString());
		if(FoodPreserved == null)
		{
			return;
		}

		//Production
		int nFoodFreshTotal = FoodFresh.m_nTotalCount;
		int nFoodPreservedTotal = FoodPreserved.m_nTotalCount;

		SetStat(EResource.FoodFresh, EChange.Production, ESource.SurplusTotal, nFoodFreshTotal);
		SetStat(EResource.FoodPreserved, EChange.Production, ESource.SurplusTotal, nFoodPreservedTotal);

		//Production buffs
		int FoodFreshProduced = CalculateCommonStatSources(EStat.FoodFresh, EResource.FoodFresh, EChange.Production);
		int nPollutionTotal = GetStat(EResource.Pollution, EChange.Production, ESource.SurplusTotal);

		// C# division truncates toward zero, so with the default divisor 2, pollution 7 costs 3
		// fresh food and pollution -7 adds 3.
		int nPollutionPenalty = -(nPollutionTotal / m_nPollutionPerFoodPenalty);
		SetStat(EResource.FoodFresh, EChange.Production, ESource.Pollution, nPollutionPenalty);
		FoodFreshProduced += nPollutionPenalty;

		SetStat(EResource.FoodFresh, EChange.Production, ESource.Subtotal, FoodFreshProduced);

		int FoodPreservedProduced = CalculateCommonStatSources(EStat.FoodPreserved, EResource.FoodPreserved, EChange.Production);
		SetStat(EResource.FoodPreserved, EChange.Production, ESource.Subtotal, FoodPreservedProduced);

		//Consumption
		string szFoodUsed = EStat.FoodUsed.ToString();
		// FoodUsed is counted directly rather than through CalculateCommonStatSources, because
		// each source's demand is split between fresh and preserved cells below instead of stored
		// whole.
		int nBuildingTotal = CountStatInDB(EObjectType.Building,szFoodUsed);
		int nFeatureTotal = CountStatInDB(EObjectType.Feature,szFoodUsed);
		int nPolicyTotal = CountStatInDB(EObjectType.Policy,szFoodUsed);
		int nTechTotal = CountStatInDB(EObjectType.Tech,szFoodUsed);
		int nEventTotal = CountStatInDB(EObjectType.Event,szFoodUsed);
		int nPopulationActive = GetStat(EResource.PopulationActive, EChange.Production, ESource.SurplusTotal);
		int nPopulationNonPeople = GetStat(EResource.PopulationNonPeople, EChange.Production, ESource.SurplusTotal);

		// A pollution penalty larger than the fresh food leaves none, not less than none.
		int TotalFoodProduced = Mathf.Max(FoodFreshProduced + nFoodFreshTotal, 0);

		// Active population eats first, then policies, buildings, features, techs and events. Each
		// takes the smaller of the remaining fresh food and its demand, and the rest is charged to
		// preserved food. Example: with 8 fresh, 5 active and building demand 6, the population
		// takes 5 fresh and buildings take 3 fresh and 3 preserved.
		int TotalFoodConsumed = 0;
		int FoodPreservedConsumed = 0;

		int nFoodLoop = Mathf.Min(TotalFoodProduced - TotalFoodConsumed, nPopulationActive);
		int nFreshFoodLeftOver = nPopulationActive - nFoodLoop;
		TotalFoodConsumed += nFoodLoop;
		FoodPreservedConsumed += nFreshFoodLeftOver;
		SetStat(EResource.FoodFresh,     EChange.Consumption, ESource.Population, nFoodLoop);
		SetStat(EResource.FoodPreserved, EChange.Consumption, ESource.Population, nFreshFoodLeftOver);

		//non-people needs someplace to put spoiled food
		SetStat(EResource.FoodPreserved, EChange.Consumption, ESource.NonPeople, nPopulationNonPeople);
	
		nFoodLoop = Mathf.Min(TotalFoodProduced - TotalFoodConsumed, nPolicyTotal);
		nFreshFoodLeftOver = nPolicyTotal - nFoodLoop;
		TotalFoodConsumed += nFoodLoop;
		FoodPreservedConsumed += nFreshFoodLeftOver;
		SetStat(EResource.FoodFresh,     EChange.Consumption, ESource.Policy, nFoodLoop);
		SetStat(EResource.FoodPreserved, EChange.Consumption, ESource.Policy, nFreshFoodLeftOver);

		nFoodLoop = Mathf.Min(TotalFoodProduced - TotalFoodConsumed, nBuildingTotal);
		nFreshFoodLeftOver = nBuildingTotal - nFoodLoop;
		TotalFoodConsumed += nFoodLoop;
		FoodPreservedConsumed += nFreshFoodLeftOver;
		SetStat(EResource.FoodFresh,     EChange.Consumption, ESource.Building, nFoodLoop);
		SetStat(EResource.FoodPreserved, EChange.Consumption, ESource.Building, nFreshFoodLeftOver);

		nFoodLoop = Mathf.Min(TotalFoodProduced - TotalFoodConsumed, nFeatureTotal);
		nFreshFoodLeftOver = nFeatureTotal - nFoodLoop;
		TotalFoodConsumed += nFoodLoop;
		FoodPreservedConsumed += nFreshFoodLeftOver;
		SetStat(EResource.FoodFresh,     EChange.Consumption, ESource.Feature, nFoodLoop);
		SetStat(EResource.FoodPreserved, EChange.Consumption, ESource.Feature, nFreshFoodLeftOver);

		nFoodLoop = Mathf.Min(TotalFoodProduced - TotalFoodConsumed, nTechTotal);
		nFreshFoodLeftOver = nTechTotal - nFoodLoop;
		TotalFoodConsumed += nFoodLoop;
		FoodPreservedConsumed += nFreshFoodLeftOver;
		SetStat(EResource.FoodFresh,     EChange.Consumption, ESource.Tech, nFoodLoop);
		SetStat(EResource.FoodPreserved, EChange.Consumption, ESource.Tech, nFreshFoodLeftOver);

		nFoodLoop = Mathf.Min(TotalFoodProduced - TotalFoodConsumed, nEventTotal);
		nFreshFoodLeftOver = nEventTotal - nFoodLoop;
		TotalFoodConsumed += nFoodLoop;
		FoodPreservedConsumed += nFreshFoodLeftOver;
		SetStat(EResource.FoodFresh,     EChange.Consumption, ESource.Event, nFoodLoop);
		SetStat(EResource.FoodPreserved, EChange.Consumption, ESource.Event, nFreshFoodLeftOver);

		SetStat(EResource.FoodFresh,     EChange.Consumption, ESource.Subtotal, TotalFoodConsumed);
		// Non-people are added here because their preserved use was stored in its own cell,
		// outside the leftover sum.
		SetStat(EResource.FoodPreserved, EChange.Consumption, ESource.Subtotal, FoodPreservedConsumed + nPopulationNonPeople);
	}

	/// <summary>
	/// Only Subtotal is written; CalculateWater reads it as the amount of water that can be kept.
	/// </summary>
	void CalculateWaterStorage()
	{
		int nTotal = CalculateCommonStatSources(EStat.WaterStorage, EResource.WaterStorage, EChange.Production);
		SetStat(EResource.WaterStorage, EChange.Production, ESource.Subtotal, nTotal);
	}

	/// <summary>
	/// Stores the water stock as Production SurplusTotal and production after the pollution penalty
	/// as Subtotal. Consumption is the source total plus one per active person and one per
	/// non-person.
	/// </summary>
	void CalculateWater()
	{
		Colony_DB db = DatabaseManager.GetDB(EObjectType.Status);

		ColonyObject Water = db.GetEntry(EColonyStats.Water.ToString());
		if(Water == null)
		{
			return;
		}

		//Production
		int nWater = Water.m_nTotalCount;
		SetStat(EResource.Water, EChange.Production, ESource.SurplusTotal, nWater);

		//Production buffs
		int nWaterProduced = CalculateCommonStatSources(EStat.Water, EResource.Water, EChange.Production);
		int nPollutionTotal = GetStat(EResource.Pollution, EChange.Production, ESource.SurplusTotal);

		// Uses the same truncating division as food, with a default divisor of 5: pollution 12
		// costs 2 water.
		int nPollutionPenalty = -(nPollutionTotal / m_nPollutionPerWaterPenalty);
		SetStat(EResource.Water, EChange.Production, ESource.Pollution, nPollutionPenalty);
		nWaterProduced += nPollutionPenalty;

		SetStat(EResource.Water, EChange.Production, ESource.Subtotal, nWaterProduced);

		//Consumption
		int nWaterUsed = CalculateCommonStatSources(EStat.WaterUsed, EResource.Water, EChange.Consumption);
		
		int nPopulationActive = GetStat(EResource.PopulationActive, EChange.Production, ESource.SurplusTotal);
		int nPopulationNonPeople = GetStat(EResource.PopulationNonPeople, EChange.Production, ESource.SurplusTotal);

		SetStat(EResource.Water, EChange.Consumption, ESource.Population,  nPopulationActive);
		SetStat(EResource.Water, EChange.Consumption, ESource.NonPeople,  nPopulationNonPeople);
		
		//Calculate Leftovers
		int nProductionTotal = nWaterProduced + nWater;
		int nConsumptionTotal = nWaterUsed + nPopulationActive + nPopulationNonPeople;
		int nWaterStorageTotal = GetStat(EResource.WaterStorage, EChange.Production, ESource.Subtotal);
		// Water above storage is recorded as Consumption SurplusTotal for EndTurnConfirmed to
		// discard. Example: production 10 plus stock 4, less consumption 6 and storage 5, gives 3;
		// a result below 0 becomes 0.
		int nTotal = Math.Max(nProductionTotal - nConsumptionTotal - nWaterStorageTotal, 0);
		SetStat(EResource.Water, EChange.Consumption, ESource.SurplusTotal, nTotal);
		SetStat(EResource.Water, EChange.Consumption, ESource.Subtotal, nConsumptionTotal);
	}

	/// <summary>
	/// Labour is the source total plus one per active person, non-person and robot, plus a morale
	/// bonus. Consumption adds a morale penalty, and both tiers use the MoralePerCrime thresholds.
	/// </summary>
	void CalculateLabour()
	{
		int nMorale = GetStat(EResource.Morale, EChange.Production, ESource.SurplusTotal); //Morale is calculated before labour so SurplusTotal
		
		//Production
		int nLabourProduced = CalculateCommonStatSources(EStat.Labour, EResource.Labour, EChange.Production);
		
		int nPopulationActive = GetStat(EResource.PopulationActive, EChange.Production, ESource.SurplusTotal);
		int nPopulationNonPeople = GetStat(EResource.PopulationNonPeople, EChange.Production, ESource.SurplusTotal);
		int nPopulationRobot = GetStat(EResource.PopulationRobot, EChange.Production, ESource.SurplusTotal);

		SetStat(EResource.Labour, EChange.Production, ESource.Population,  nPopulationActive);
		SetStat(EResource.Labour, EChange.Production, ESource.NonPeople,  nPopulationNonPeople);
		SetStat(EResource.Labour, EChange.Production, ESource.Robots,  nPopulationRobot);

		int nMoraleBonus = 0;
		// The highest tier reached wins. With the defaults 1, 3, 6 and 10, morale 7 gives +3 and
		// morale 0 gives nothing.
		if(nMorale >= m_nMoralePerCrimeHigh)
		{
			nMoraleBonus = 5;
		}
		else if(nMorale >= m_nMoralePerCrimeMedium)
		{
			nMoraleBonus = 3;
		}
		else if(nMorale >= m_nMoralePerCrimeLow)
		{
			nMoraleBonus = 2;
		}
		else if(nMorale >= m_nMoralePerCrimeVeryLow)
		{
			nMoraleBonus = 1;
		}
		SetStat(EResource.Labour, EChange.Production, ESource.Morale,  nMoraleBonus);

		nLabourProduced += nPopulationActive + nMoraleBonus + nPopulationNonPeople + nPopulationRobot;
		SetStat(EResource.Labour, EChange.Production, ESource.Subtotal, nLabourProduced);

		//Consumption
		int nLabourUsed = CalculateCommonStatSources(EStat.LabourUsed, EResource.Labour, EChange.Consumption);
		
		nMoraleBonus = 0;
		// Mirrors the production tiers for negative morale. At or below minus the high threshold
		// the penalty equals all remaining labour, so the surplus becomes exactly 0. Example:
		// produced 20, used 12 and morale -10 add 8 to used.
		if(nMorale <= -m_nMoralePerCrimeHigh)
		{
			nMoraleBonus = nLabourProduced - nLabourUsed;
		}
		else if(nMorale <= -m_nMoralePerCrimeMedium)
		{
			nMoraleBonus = 3;
		}
		else if(nMorale <= -m_nMoralePerCrimeLow)
		{
			nMoraleBonus = 2;
		}
		else if(nMorale <= -m_nMoralePerCrimeVeryLow)
		{
			nMoraleBonus = 1;
		}
		SetStat(EResource.Labour, EChange.Consumption, ESource.Morale,  nMoraleBonus);
		
		nLabourUsed += nMoraleBonus;
		SetStat(EResource.Labour, EChange.Consumption, ESource.Subtotal, nLabourUsed);

		int nLabourTotal = nLabourProduced - nLabourUsed;
		SetStat(EResource.Labour, EChange.Production, ESource.SurplusTotal, nLabourTotal);
	}

	/// <summary>
	/// These three stats have no consumption side, so Subtotal and SurplusTotal both hold the
	/// source sum.
	/// </summary>
	void CalculateBonusLabour()
	{
		//science
		int nLabourScience = CalculateCommonStatSources(EStat.LabourScience, EResource.LabourScience, EChange.Production);
		SetStat(EResource.LabourScience, EChange.Production, ESource.Subtotal, nLabourScience);
		SetStat(EResource.LabourScience, EChange.Production, ESource.SurplusTotal, nLabourScience);

		//engineers
		int nLabourEngineer = CalculateCommonStatSources(EStat.LabourEngineer, EResource.LabourEngineer, EChange.Production);
		SetStat(EResource.LabourEngineer, EChange.Production, ESource.Subtotal, nLabourEngineer);
		SetStat(EResource.LabourEngineer, EChange.Production, ESource.SurplusTotal, nLabourEngineer);

		//military
		int nLabourMilitary = CalculateCommonStatSources(EStat.LabourMilitary, EResource.LabourMilitary, EChange.Production);
		SetStat(EResource.LabourMilitary, EChange.Production, ESource.Subtotal, nLabourMilitary);
		SetStat(EResource.LabourMilitary, EChange.Production, ESource.SurplusTotal, nLabourMilitary);
	}

	/// <summary>
	/// SurplusTotal holds the current stock and Subtotal holds this turn's production;
	/// EndTurnConfirmed adds only the Subtotal. If the Materials entry is missing, it returns
	/// before counting sources.
	/// </summary>
	void CalculateMaterials()
	{
		Colony_DB db = DatabaseManager.GetDB(EObjectType.Status);

		ColonyObject Materials = db.GetEntry(EColonyStats.Materials.ToString());
		if(Materials == null)
		{
			return;
		}

		//Production
		int nMaterials = Materials.m_nTotalCount;
		SetStat(EResource.Materials, EChange.Production, ESource.SurplusTotal, nMaterials);

		//Production buffs
		int nMaterialProduced = CalculateCommonStatSources(EStat.Materials, EResource.Materials, EChange.Production);

		SetStat(EResource.Materials, EChange.Production, ESource.Subtotal, nMaterialProduced);
	}

	/// <summary>
	/// Same pattern as CalculateMaterials, applied to organics.
	/// </summary>
	void CalculateOrganics()
	{
		Colony_DB db = DatabaseManager.GetDB(EObjectType.Status);
		
		ColonyObject Organics = db.GetEntry(EColonyStats.Organics.ToString());
		if(Organics == null)
		{
			return;
		}
		
		//Production
		int nOrganics = Organics.m_nTotalCount;
		SetStat(EResource.Organics, EChange.Production, ESource.SurplusTotal, nOrganics);
		
		//Production buffs
		int nOrganicProduced = CalculateCommonStatSources(EStat.Organics, EResource.Organics, EChange.Production);
		
		SetStat(EResource.Organics, EChange.Production, ESource.Subtotal, nOrganicProduced);
	}

	/// <summary>
	/// Same pattern as CalculateMaterials, applied to polymers.
	/// </summary>
	void CalculatePolymers()
	{
		Colony_DB db = DatabaseManager.GetDB(EObjectType.Status);
		
		ColonyObject polymers = db.GetEntry(EColonyStats.Polymers.ToString());
		if(polymers == null)
		{
			return;
		}
		
		//Production
		int npolymers = polymers.m_nTotalCount;
		SetStat(EResource.Polymers, EChange.Production, ESource.SurplusTotal, npolymers);
		
		//Production buffs
		int npolymersProduced = CalculateCommonStatSources(EStat.Polymers, EResource.Polymers, EChange.Production);
		
		SetStat(EResource.Polymers, EChange.Production, ESource.Subtotal, npolymersProduced);
	}

	/// <summary>
	/// Sums morale gains, then losses, and stores the net as Production SurplusTotal for crime and
	/// labour to read. A missing FreshFoodMoraleBonus entry stops it after the per-source gains are
	/// written but before Subtotal. A missing no-food or no-water entry stops it before any
	/// consumption is computed.
	/// </summary>
	void CalculateMorale()
	{
		//production
		int nMoraleIncreased = CalculateCommonStatSources(EStat.MoraleIncreased, EResource.Morale, EChange.Production);
		
		Colony_DB db = DatabaseManager.GetDB(EObjectType.Status);
		ColonyObject FreshFoodMoraleBonus = db.GetEntry(EColonyStats.FreshFoodMoraleBonus.ToString());
		if(FreshFoodMoraleBonus == null)
		{
			return;
		}
		
		// Uses the fresh production Subtotal minus the fresh consumption Subtotal, so the fresh
		// stock does not count toward the surplus.
		int freshFoodSurplus = GetStat(EResource.FoodFresh, EChange.Production, ESource.Subtotal) - GetStat(EResource.FoodFresh, EChange.Consumption, ESource.Subtotal);
		int nFreshFoodBonus = 0;

		// The low test is strict and the others are inclusive; each test passed adds the bonus
		// count once. Example with the defaults and a bonus of 2: a surplus of 5 passes low and
		// medium for 4, and a surplus of 1 gives 0.
		if(freshFoodSurplus > m_nFreshFoodMoraleLow)
		{
			nFreshFoodBonus += FreshFoodMoraleBonus.m_nTotalCount;
		}
		if(freshFoodSurplus >= m_nFreshFoodMoraleMedium)
		{
			nFreshFoodBonus += FreshFoodMoraleBonus.m_nTotalCount;
		}
		if(freshFoodSurplus >= m_nFreshFoodMoraleHigh)
		{
			nFreshFoodBonus += FreshFoodMoraleBonus.m_nTotalCount;
		}
		SetStat(EResource.Morale, EChange.Production, ESource.Food, nFreshFoodBonus);
		
		nMoraleIncreased += nFreshFoodBonus;
		SetStat(EResource.Morale, EChange.Production, ESource.Subtotal, nMoraleIncreased);
		
		//consumption
		ColonyObject NoFoodMoralePenalty = db.GetEntry(EColonyStats.NoFoodMoralePenalty.ToString());
		if(NoFoodMoralePenalty == null)
		{
			return;
		}
		ColonyObject NoWaterMoralePenalty = db.GetEntry(EColonyStats.NoWaterMoralePenalty.ToString());
		if(NoWaterMoralePenalty == null)
		{
			return;
		}
		
		int nMoraleDecreased = CalculateCommonStatSources(EStat.MoraleDecreased, EResource.Morale, EChange.Consumption);
		//pollution
		int nPollutionTotal = GetStat(EResource.Pollution, EChange.Production, ESource.SurplusTotal);
		// With the default divisor 3, pollution 7 costs 2 morale; negative pollution gives a
		// negative penalty, which raises morale.
		int nPollutionPenalty = nPollutionTotal / m_nPollutionPerMoralePenalty;
		SetStat(EResource.Morale, EChange.Consumption, ESource.Pollution, nPollutionPenalty);
		
		int nAccommodation = GetStat(EResource.Accommodation, EChange.Production, ESource.SurplusTotal);
		int nPopulationActive = GetStat(EResource.PopulationActive, EChange.Production, ESource.SurplusTotal);
		// Spare accommodation is clamped to zero so it adds no morale.
		int nHomeless = nPopulationActive - nAccommodation;
		if(nHomeless < 0)
		{
			nHomeless = 0;
		}
		
		int nNoFoodPenalty = 0;
		// An empty or negative preserved food stock applies the whole no-food penalty.
		int nPreservedStorage = GetStat(EResource.FoodPreserved, EChange.Production, ESource.SurplusTotal);
		if(nPreservedStorage <= 0)
		{
			nNoFoodPenalty = NoFoodMoralePenalty.m_nTotalCount;
		}
		SetStat(EResource.Morale, EChange.Consumption, ESource.Food, nNoFoodPenalty);
		
		int nNoWaterPenalty = 0;
		// This reads the water stock stored by CalculateWater, not production; an empty or
		// negative stock applies the full penalty.
		int nWaterProduced = GetStat(EResource.Water, EChange.Production, ESource.SurplusTotal);
		if(nWaterProduced <= 0)
		{
			nNoWaterPenalty = NoWaterMoralePenalty.m_nTotalCount;
		}
		SetStat(EResource.Morale, EChange.Consumption, ESource.Water, nNoWaterPenalty);
		
		// Example: 7 homeless with the default 2 per point cost 3 morale.
		int nHomelessPenalty = nHomeless / m_nHomelessPerMoralePenalty; 
		SetStat(EResource.Morale, EChange.Consumption, ESource.Population, nHomelessPenalty);
		
		nMoraleDecreased += nPollutionPenalty + nHomelessPenalty + nNoFoodPenalty + nNoWaterPenalty;
		SetStat(EResource.Morale, EChange.Consumption, ESource.Subtotal, nMoraleDecreased);
		
		//SurplusTotal
		int nMoraleTotal = nMoraleIncreased - nMoraleDecreased;
		SetStat(EResource.Morale, EChange.Production, ESource.SurplusTotal, nMoraleTotal);
	}

	/// <summary>
	/// Crime rises with low morale and with population and falls with high morale; unlike labour,
	/// it has no tier for the very low threshold. It reads the Morale SurplusTotal, so
	/// CalculateMorale must run first.
	/// </summary>
	void CalculateCrime()
	{
		int nCrimeIncrease = CalculateCommonStatSources(EStat.CrimeIncreased, EResource.Crime, EChange.Production);
		int nMoralePenalty = 0;
		int nMorale = GetStat(EResource.Morale, EChange.Production, ESource.SurplusTotal);
		if(nMorale <= -m_nMoralePerCrimeHigh)
		{
			nMoralePenalty = 3;
		}
		else if(nMorale <= -m_nMoralePerCrimeMedium)
		{
			nMoralePenalty = 2;
		}
		else if(nMorale <= -m_nMoralePerCrimeLow)
		{
			nMoralePenalty = 1;
		}
		SetStat(EResource.Crime, EChange.Production, ESource.Morale, nMoralePenalty);
		
		int nPopulationActive = GetStat(EResource.PopulationActive, EChange.Production, ESource.SurplusTotal);
		
		// Example: 25 active with the default 10 per point add 2 crime.
		int nPopulationPenalty = nPopulationActive / m_nPopulationPerCrimePenalty;
		SetStat(EResource.Crime, EChange.Production, ESource.Population, nPopulationPenalty);
		
		nCrimeIncrease += nMoralePenalty + nPopulationPenalty;
		SetStat(EResource.Crime, EChange.Production, ESource.Subtotal, nCrimeIncrease);
		
		int nCrimeDecrease = CalculateCommonStatSources(EStat.CrimeDecreased, EResource.Crime, EChange.Consumption);
		nMoralePenalty = 0;
		if(nMorale >= m_nMoralePerCrimeHigh)
		{
			nMoralePenalty = 3;
		}
		else if(nMorale >= m_nMoralePerCrimeMedium)
		{
			nMoralePenalty = 2;
		}
		else if(nMorale >= m_nMoralePerCrimeLow)
		{
			nMoralePenalty = 1;
		}
		SetStat(EResource.Crime, EChange.Consumption, ESource.Morale, nMoralePenalty);
		
		nCrimeDecrease += nMoralePenalty;
		SetStat(EResource.Crime, EChange.Consumption, ESource.Subtotal, nCrimeDecrease);
		
		// Negative when morale-driven and source decreases outweigh increases.
		int nCrimeTotal = nCrimeIncrease - nCrimeDecrease;
		SetStat(EResource.Crime, EChange.Production, ESource.SurplusTotal, nCrimeTotal);
	}

	/// <summary>
	/// Net defence is the difference of two source sums, with no other inputs.
	/// </summary>
	void CalculateDefence()
	{
		int nDefenceIncreased = CalculateCommonStatSources(EStat.DefenceIncreased, EResource.Defence, EChange.Production);
		SetStat(EResource.Defence, EChange.Production, ESource.Subtotal, nDefenceIncreased);
		
		int nDefenceDecreased = CalculateCommonStatSources(EStat.DefenceDecreased, EResource.Defence, EChange.Consumption);
		SetStat(EResource.Defence, EChange.Consumption, ESource.Subtotal, nDefenceDecreased);
		
		int nDefenceTotal = nDefenceIncreased - nDefenceDecreased;
		SetStat(EResource.Defence, EChange.Production, ESource.SurplusTotal, nDefenceTotal);
	}

	void CalculateAggression()
	{
		int nAggressionIncreased = CalculateCommonStatSources(EStat.AggressionIncreased, EResource.Aggression, EChange.Production);
		
		int nPollutionTotal = GetStat(EResource.Pollution, EChange.Production, ESource.SurplusTotal);
		// With the default 2, pollution 5 adds 2 aggression and pollution -5 removes 2.
		nPollutionTotal /= m_nPollutionPerAggressionPenalty;
		nAggressionIncreased += nPollutionTotal;
		SetStat(EResource.Aggression, EChange.Production, ESource.Pollution, nPollutionTotal);
		
		SetStat(EResource.Aggression, EChange.Production, ESource.Subtotal, nAggressionIncreased);
		
		int nAggressionDecreased = CalculateCommonStatSources(EStat.AggressionDecreased, EResource.Aggression, EChange.Consumption);
		SetStat(EResource.Aggression, EChange.Consumption, ESource.Subtotal, nAggressionDecreased);
		
		int nAggressionTotal = nAggressionIncreased - nAggressionDecreased;
		SetStat(EResource.Aggression, EChange.Production, ESource.SurplusTotal, nAggressionTotal);
	}

	/// <summary>
	/// As with bonus labour, Subtotal and SurplusTotal hold the same source sum.
	/// </summary>
	void CalculateFabrication()
	{
		int nFabrication = CalculateCommonStatSources(EStat.Fabrication, EResource.Fabrication, EChange.Production);
		SetStat(EResource.Fabrication, EChange.Production, ESource.Subtotal, nFabrication);
		SetStat(EResource.Fabrication, EChange.Production, ESource.SurplusTotal, nFabrication);
	}

	/// <summary>
	/// Writes the last refresh's results back to the Status database. Preserved food and water
	/// change by their net values, materials, polymers and organics increase by their production
	/// Subtotal, and labour is overwritten. It reads whatever m_anStats holds, so RefreshStats must
	/// run after the last change for these numbers to be current.
	/// </summary>
	public void EndTurnConfirmed()
	{
		int nFoodPreservedProduced = GetStat(EResource.FoodPreserved, EChange.Production, ESource.Subtotal);
		int nFoodPreservedUsed = GetStat(EResource.FoodPreserved, EChange.Consumption, ESource.Subtotal);
		int nFoodPreservedTotal = nFoodPreservedProduced - nFoodPreservedUsed;
		DatabaseManager.AdjustResource(EColonyStats.FoodPreserved, nFoodPreservedTotal);

		int nWaterProduced = GetStat(EResource.Water, EChange.Production, ESource.Subtotal);
		int nWaterUsed = GetStat(EResource.Water, EChange.Consumption, ESource.Subtotal);
		int nWaterTrashed = GetStat(EResource.Water, EChange.Consumption, ESource.SurplusTotal);
		// Water above storage is removed along with consumption; with the CalculateWater example,
		// 10 - 6 - 3 gives a change of 1.
		int nWaterTotal = nWaterProduced - nWaterUsed - nWaterTrashed;
		DatabaseManager.AdjustResource(EColonyStats.Water, nWaterTotal);

		int nMaterialsProduced = GetStat(EResource.Materials, EChange.Production, ESource.Subtotal);
		DatabaseManager.AdjustResource(EColonyStats.Materials, nMaterialsProduced);

		int npolymersProduced = GetStat(EResource.Polymers, EChange.Production, ESource.Subtotal);
		DatabaseManager.AdjustResource(EColonyStats.Polymers, npolymersProduced);

		int nOrganicProduced = GetStat(EResource.Organics, EChange.Production, ESource.Subtotal);
		DatabaseManager.AdjustResource(EColonyStats.Organics, nOrganicProduced);

		//replaces labour each turn
		int nLabourProduced = GetStat(EResource.Labour, EChange.Production, ESource.Subtotal);
		int nLabourUsed = GetStat(EResource.Labour, EChange.Consumption, ESource.Subtotal);
		int nLabourTotal = nLabourProduced - nLabourUsed;
		DatabaseManager.SetResource(EColonyStats.Labour, nLabourTotal);

		DatabaseManager.ResetDataVersion();
	}

	/// <summary>
	/// Changes no stats itself: it passes EndTurnConfirmed to QuestionScreen.Show, and the
	/// write-back happens when that screen invokes it.
	/// </summary>
	public void EndTurn()
	{
		QuestionScreen.Show(EndTurnConfirmed);
	}

	/// <summary>
	/// Returns the value last read from the SystemDamage entry, or 0 before one is found.
	/// </summary>
	public int GetSystemDamage()
	{
		return m_nSystemDamage;
	}

	public string GetSystemError()
	{
		return m_szSystemErrorText;
	}

	public bool GetLoadingComplete()
	{
		return m_bLoadingComplete;
	}

	//system variables
	private int m_nSystemDamage = 0;
	/// <summary>
	/// The last DataVersion seen by CalculateModifiers; it starts at 0, so any other stored version
	/// triggers one DatabaseManager.Refresh.
	/// </summary>
	private int m_nDataVersion = 0;
	
	private bool m_bLoadingComplete = false;
	
	/// <summary>
	/// Each dimension is sized by its enum's Count, so a value at or past Count makes SetStat and
	/// GetStat throw.
	/// </summary>
	private int[,,]	m_anStats = new int[(int)EResource.Count, (int)EChange.Count, (int)ESource.Count];
	
	
	/// <summary>
	/// Defaults used until CalculateModifiers finds matching Status entries. Every divisor here
	/// (pollution per food, water, morale and aggression, inactive population per power, population
	/// per crime, homeless per morale) must stay nonzero, because integer division by 0 throws.
	/// </summary>
	int m_nPollutionPerFoodPenalty = 2;
	int m_nPollutionPerWaterPenalty = 5;
	int m_nPollutionPerMoralePenalty = 3;
	int m_nPollutionPerAggressionPenalty = 2;
	int m_nInactivePopulationPerPower = 10;
	int m_nMoralePerCrimeVeryLow = 1; //these moralePers are the same as the morale thresholds for behaviour
	int m_nMoralePerCrimeLow = 3;
	int m_nMoralePerCrimeMedium = 6;
	int m_nMoralePerCrimeHigh = 10;
	/// <summary>
	/// Fresh food surplus thresholds read by CalculateMorale.
	/// </summary>
	int m_nFreshFoodMoraleLow = 1;
	int m_nFreshFoodMoraleMedium = 5;
	int m_nFreshFoodMoraleHigh = 10;
	int m_nPopulationPerCrimePenalty = 10;
	int m_nHomelessPerMoralePenalty = 2;

	/// <summary>
	/// Returned by GetSystemError until CalculateModifiers replaces it with the SystemDamage entry
	/// description.
	/// </summary>
	private string m_szSystemErrorText = "NETWORK UNREACHABLE\n(Check your internet connection)";
}
