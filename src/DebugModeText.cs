/*
 * Hides its Text on Awake, then each frame shows it only while Console.m_bEnableDebug is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugModeText : MonoBehaviour {
	private Text m_Text;
		
	void Awake() {
		m_Text = GetComponent<Text>();
		if (m_Text) {
			m_Text.enabled = false;
		}
	}
	
	void Update() {
		if (m_Text) {
			m_Text.enabled = Console.m_bEnableDebug;
		}
	}
	
}
