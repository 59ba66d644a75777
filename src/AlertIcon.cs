/*
 * Shows an importance icon for a colony object, taking the level from the ColonyObjectUI on the
 * same object. Start picks the sprite once from that level. Each frame, High importance pulses the
 * background from white to red and fades the icon with the ScreenManager's shared lerp, while
 * other levels stay plain white.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlertIcon : MonoBehaviour {
	public Image m_Icon;
	public Sprite m_LowIcon;
	public Sprite m_MedIcon;
	public Sprite m_HighIcon;

	private ColonyObjectUI m_UIScript;
	private Image m_BackgroundImage;
	private ScreenManager m_ScreenManager;

	void Start() {
		m_ScreenManager = transform.root.GetComponent<ScreenManager>();
		m_UIScript = GetComponent<ColonyObjectUI>();
		m_BackgroundImage = GetComponent<Image>();
		RefreshGUI();
	}

	void Update() {
		// Both Update and RefreshGUI read the data stored by ColonyObjectUI.SetContents.
		EImportance eImportance = m_UIScript.GetImportance();

		float fLerp = m_ScreenManager.GetGlobalLerp();

		if (eImportance == EImportance.High) {
			m_BackgroundImage.color = Color.Lerp(Color.white, Color.red, fLerp);
			m_Icon.color = new Color(1f, 1f, 1f, fLerp);
		} else {
			m_BackgroundImage.color = Color.white;
			m_Icon.color = Color.white;
		}

	}

	void RefreshGUI() {
		ColonyObjectUI uiScript = GetComponent<ColonyObjectUI>();
		EImportance eImportance = uiScript.GetImportance();
		switch (eImportance) {
		case EImportance.Low:
			m_Icon.sprite = m_LowIcon;
			m_Icon.enabled = true;
			break;
		case EImportance.Medium:
			m_Icon.sprite = m_MedIcon;
			m_Icon.enabled = true;
			break;
		case EImportance.High:
			m_Icon.sprite = m_HighIcon;
			m_Icon.enabled = true;
			break;
		// Any level other than Low, Medium or High falls back to the low sprite.
		default:
			m_Icon.sprite = m_LowIcon;
			m_Icon.enabled = true;
			break;
		}
	}
}
