/*
 * Treats an InputField's text as an integer count. Text that doesn't parse counts as 0, so
 * increasing or decreasing it writes "0", not 1 or -1.
 */
using UnityEngine;
using UnityEngine.UI;


public class CountPanel : MonoBehaviour {
	public InputField m_InputField;

	public void IncreaseCount() {
		int nTemp = 0;
		if (int.TryParse(m_InputField.text, out nTemp)) {
			++nTemp;
		}
		m_InputField.text = nTemp.ToString();
	}

	public void DecreaseCount() {
		int nTemp = 0;
		if (int.TryParse(m_InputField.text, out nTemp)) {
			--nTemp;
		}
		m_InputField.text = nTemp.ToString();
	}

	public int GetCount() {
		int nTemp = 0;
		if (int.TryParse(m_InputField.text, out nTemp)) {
			return (nTemp);
		}
		return 0;
	}

	public void SetCount(int cost) {
		m_InputField.text = cost.ToString();
	}
}
