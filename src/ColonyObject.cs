using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One table entry. m_lUnlockList can hold related entries, and Status-type entries in it carry
/// stat values in m_nTotalCount.
/// </summary>
public class ColonyObject
{
	public EObjectType m_eType = EObjectType.None;
	public int m_nTotalCount = 0;
	public int m_nPoweredDownCount = 0;
	public string m_szName = string.Empty;
	public string m_szDescription = string.Empty;
	public int m_nLabourCost = 0;
	public int m_nMaterialCost = 0;
	public int m_nPolymerCost = 0;
	public int m_nOrganicCost = 0;
	public int m_nLabourSpent = 0;
	public int m_nMaterialSpent = 0;
	public int m_nPolymerSpent = 0;
	public int m_nOrganicSpent = 0;
	public EImportance m_eImportance = EImportance.None;

	public bool m_bAvailable = false;
	public List<ColonyObject> m_lUnlockList = new List<ColonyObject>();

	/// <summary>
	/// Returns the count of the first Status entry with a matching name, or 0 if there is none.
	/// </summary>
	public int GetStat(string szStatName)
	{
		foreach(ColonyObject stat in m_lUnlockList)
		{
			if(stat.m_eType == EObjectType.Status)
			{
				if(stat.m_szName == szStatName)
				{
					return stat.m_nTotalCount;
				}
			}
		}
		return 0;
	}
}
