/*
 * A single shared tooltip panel driven by a fade state machine. ShowTooltip stores pending text
 * and enters a delay. Update then copies the text, waits, and fades in; HideTooltip starts a fade
 * out. Each step sets the same alpha on the panel and text renderers, and the panel is
 * repositioned every frame. Instance returns the object set in Awake, with a scene search as
 * fallback.
 */
using UnityEngine;
using UnityEngine.UI;

public class TooltipPanel : MonoBehaviour {
	public Text tooltipText;

	private static TooltipPanel instance;
	private Vector3 m_v3Position;
	private RectTransform m_rectTransform;
	private Canvas m_canvas;
	private CanvasRenderer m_CanvasRenderer;
	private CanvasRenderer m_TextRenderer;

	private EFadeState m_eFadeState;
	private float m_fFadeAmount;
	private float m_fDelayTimer;
	private float m_fFadeSpeed = 10f;
	/// <summary>
	/// At a speed of 10, a full fade takes 0.1 s; the 0.2 s delay runs before each fade-in.
	/// </summary>
	private float m_fDelay = 0.2f;
	private string m_szPendingText = string.Empty;

	public TooltipPanel() {

	}

	void Awake () {
		instance = this;

		m_rectTransform = GetComponent<RectTransform>();
		m_canvas = transform.root.GetComponent<Canvas>();
		m_CanvasRenderer = GetComponent<CanvasRenderer>();
		m_TextRenderer = tooltipText.GetComponent<CanvasRenderer>();

		// Starting in FadeOut at alpha 0 makes the first Update set both alphas to 0 and switch to
		// Hidden.
		HideTooltip();
	}

	void Update() {

		switch(m_eFadeState) {
		case EFadeState.Hidden:
			
			break;

		case EFadeState.Visible:

			break;

		case EFadeState.Delayed:
			if (tooltipText.text != m_szPendingText) {
				tooltipText.text = m_szPendingText;
			}

			// The timer is reset only by HideTooltip, so reaching Delayed without a hide in
			// between goes straight to FadeIn.
			m_fDelayTimer += Time.deltaTime;
			if (m_fDelayTimer >= m_fDelay) {
				m_fDelayTimer = m_fDelay;
				m_eFadeState = EFadeState.FadeIn;
			}
			break;

		case EFadeState.FadeIn:
			m_fFadeAmount += m_fFadeSpeed * Time.deltaTime;
			if (m_fFadeAmount >= 1f) {
				m_fFadeAmount = 1f;
				m_eFadeState = EFadeState.Visible;
			}
			m_CanvasRenderer.SetAlpha(m_fFadeAmount);
			m_TextRenderer.SetAlpha(m_fFadeAmount);
			break;

		// FadeInPending fades the old text out first, then passes through Delayed, which swaps in
		// the pending text.
		case EFadeState.FadeInPending:
		case EFadeState.FadeOut:
			m_fFadeAmount -= m_fFadeSpeed * Time.deltaTime;
			if (m_fFadeAmount <= 0f) {
				m_fFadeAmount = 0f;
				if (m_eFadeState == EFadeState.FadeInPending) {
					m_eFadeState = EFadeState.Delayed;
				}
				else {
					m_eFadeState = EFadeState.Hidden;
				}
			}
			m_CanvasRenderer.SetAlpha(m_fFadeAmount);
			m_TextRenderer.SetAlpha(m_fFadeAmount);
			break;

		}


		UpdateTooltip();
	}

	private void UpdateTooltip() {
		float fWidth = m_rectTransform.rect.width * m_canvas.scaleFactor;
		float fHeight = m_rectTransform.rect.height * m_canvas.scaleFactor;
		// The screen point is ((W - w)/2, (H + h)/2): on a 1920x1080 screen, a 400x200 panel at
		// scale 1 lands at (760, 640), which centres it when the pivot is the top-left corner; z
		// 10 is the distance in front of Camera.main.
		m_v3Position.x = (Screen.width - fWidth) * 0.5f;
		m_v3Position.y = (Screen.height + fHeight) * 0.5f;
		m_v3Position.z = 10f;
		m_v3Position = Camera.main.ScreenToWorldPoint(m_v3Position);
		m_rectTransform.position = m_v3Position;
	}

	public void ShowTooltip(string text) {
		m_szPendingText = text;
		m_rectTransform.SetAsLastSibling();

		// Interrupting a fade-out, or new text while the panel shows, chains into FadeInPending;
		// any other state restarts the delay, so hovering the shown tooltip again keeps its text.
		if (m_eFadeState == EFadeState.FadeOut || (m_fFadeAmount > 0f && text != tooltipText.text)) {
			m_eFadeState = EFadeState.FadeInPending;
		}
		else {
			m_eFadeState = EFadeState.Delayed;
		}
	}
	
	public void HideTooltip() {
		m_eFadeState = EFadeState.FadeOut;
		m_fDelayTimer = 0f;
	}

	public static TooltipPanel Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<TooltipPanel>();
			}
			return instance;
		}
	}


	private enum EFadeState {
		Hidden,
		Visible,
		Delayed,
		FadeIn,
		FadeInPending,
		FadeOut
	}

}
