/*
 * Forwards the dropdown's selected option text as the research filter to every listed UIScreen.
 * Start sets them all to "Not Researched", whatever the dropdown shows.
 */
using UnityEngine;
using UnityEngine.UI;

public class FilterByResearch : MonoBehaviour {
	public UIScreen[] m_aUIScreen;
	private Dropdown m_Dropdown;

	void Start() {
		m_Dropdown = GetComponent<Dropdown>();
		foreach (UIScreen uiScreen in m_aUIScreen) {
			uiScreen.SetResearchFilter("Not Researched");
		}
	}

	public void UpdateFilter() {
		if (m_Dropdown == null) {
			return;
		}

		string szFilter = m_Dropdown.options[m_Dropdown.value].text;
		foreach (UIScreen uiScreen in m_aUIScreen) {
			uiScreen.SetResearchFilter(szFilter);
		}
	}
}
