using UnityEngine;
using UnityEngine.UI;

public class BuildingIcons : MonoBehaviour {
	public Text m_PowerText;
	public Text m_LandText;
	public Text m_QuantityText;

	void Start () {
	
	}

	public void SetContents( ColonyObject oData ) {

		int nPower = 0;
		int nLand = 0;
		int nPoweredOffCount = oData.m_nPoweredDownCount;

		// Power and land use are read from Status entries named "PowerUsed" and "LandUsed" in
		// the unlock list; a missing entry leaves the value at 0.
		foreach (ColonyObject colonyObject in oData.m_lUnlockList) {
			if (colonyObject.m_eType == EObjectType.Status) {
				if (colonyObject.m_szName == "PowerUsed") {
					nPower = colonyObject.m_nTotalCount;
				}
				else if (colonyObject.m_szName == "LandUsed") {
					nLand = colonyObject.m_nTotalCount;
				}
			}
		}
				
		m_PowerText.text = nPower.ToString();
		m_LandText.text = nLand.ToString();

		// When some units are powered down the text shows powered over total, for example 3 of 5
		// powered gives "3/5".
		int nPoweredOnCount = oData.m_nTotalCount - nPoweredOffCount;
		if (nPoweredOffCount > 0) {
			m_QuantityText.text = nPoweredOnCount.ToString() + "/" + oData.m_nTotalCount.ToString();
		} else {
			m_QuantityText.text = oData.m_nTotalCount.ToString();
		}
	}

}
