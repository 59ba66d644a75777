/*
 * Passes the dropdown's selected option text as the stat-type filter to each listed UIScreen;
 * Start sets them all to "Stockpiles" first.
 */
using UnityEngine;
using UnityEngine.UI;

public class FilterByStatType : MonoBehaviour {
	public UIScreen[] m_aUIScreen;
	private Dropdown m_Dropdown;
	
	void Start() {
		m_Dropdown = GetComponent<Dropdown>();
		foreach (UIScreen uiScreen in m_aUIScreen) {
			uiScreen.SetStatTypeFilter("Stockpiles");
		}
	}
	
	public void UpdateFilter() {
		if (m_Dropdown == null) {
			return;
		}
		
		string szFilter = m_Dropdown.options[m_Dropdown.value].text;
		foreach (UIScreen uiScreen in m_aUIScreen) {
			uiScreen.SetStatTypeFilter(szFilter);
		}
	}
}
