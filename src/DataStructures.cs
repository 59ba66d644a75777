/*
 * Enums for stat storage: EChange chooses production or consumption, and EColonyStats names status
 * entries looked up by their text.
 */
using UnityEngine;

public enum EChange
{
	/// <summary>
	/// Count is last, so it equals the number of real members and sizes one dimension of the
	/// StatManager stats array.
	/// </summary>
	Production, Consumption, Count
};

public enum EColonyStats
{
	None = -1,
	
	PopulationActive,
	PopulationDead,
	PopulationRobot,
	PopulationNonPeople,
	PopulationTotal,
	
	FoodFresh,
	FoodPreserved,
	Water,
	Materials,
	Organics,
	Polymers,
	Labour,
	
	SygarianPower,
	GameRules,

	PollutionPerFoodPenalty,
	PollutionPerWaterPenalty,
	PollutionPerMoralePenalty,
	PollutionPerAggressionPenalty,
	InactivePopulationPerPower,
	MoralePerCrimeVeryLow,
	MoralePerCrimeLow,
	MoralePerCrimeMedium,
	MoralePerCrimeHigh,
	PopulationPerCrimePenalty,
	HomelessPerMoralePenalty,
	FreshFoodMoraleBonus,
	FreshFoodMoraleLow,
	FreshFoodMoraleMedium,
	FreshFoodMoraleHigh,
	NoFoodMoralePenalty,
	NoWaterMoralePenalty,
	SystemDamage,

	DataVersion,

	Count
};
