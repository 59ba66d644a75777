/*
 * Fills its dropdown with "All" plus one option per EStat, and passes the chosen option text as
 * the stat filter to each listed UIScreen, starting them on "All".
 */
using UnityEngine;
using UnityEngine.UI;

public class FilterByStat : MonoBehaviour {
	public UIScreen[] m_aUIScreen;
	private Dropdown m_Dropdown;
	
	void Start() {
		m_Dropdown = GetComponent<Dropdown>();
		CalculateStatDropdowns();
		foreach (UIScreen uiScreen in m_aUIScreen) {
			uiScreen.SetStatFilter("All");
		}
	}

	/// <summary>
	/// Options are rebuilt from scratch, so index 0 is always "All" and the rest follow enum order,
	/// skipping the None and Count members.
	/// </summary>
	void CalculateStatDropdowns() {
		m_Dropdown.options.Clear();

		Dropdown.OptionData optionTemp = new Dropdown.OptionData();
		optionTemp.text = "All";
		m_Dropdown.options.Add(optionTemp);

		foreach (EStat eStat in System.Enum.GetValues(typeof(EStat))) {
			if (eStat == EStat.Count || eStat == EStat.None) {
				continue;
			}

			optionTemp = new Dropdown.OptionData();
			optionTemp.text = eStat.ToString();
			m_Dropdown.options.Add(optionTemp);
		}

	}

	public void UpdateFilter() {
		if (m_Dropdown == null) {
			return;
		}
		
		string szFilter = m_Dropdown.options[m_Dropdown.value].text;
		foreach (UIScreen uiScreen in m_aUIScreen) {
			uiScreen.SetStatFilter(szFilter);
		}
	}
}
