/*
 * Animates a UI bar's width between m_fMinWidth and the width it had at Awake. It cycles through
 * grow, shrink and pause states that share one timer, and each state calls ChangeState once its
 * duration has passed. With m_bRadomiseState set, the next state is picked at random and may
 * repeat; otherwise each grow or shrink is followed by a pause, and moving phases alternate.
 * m_bRandomizeDurations scales the speed by a random 0.5 to 2 and the timer step by a random 0.5
 * to 5, drawn each frame.
 */
using UnityEngine;

public class WidgitBar : MonoBehaviour 
{
	enum EStretchState
	{
		Grow,
		Shrink,
		Paused,
	};

	public float m_fGrowSpeed = 10;
	public float m_fGrowDuration = 0.5f;
	public float m_fShrinkSpeed = 10;
	public float m_fShrinkDuration = 0.5f;
	public float m_fPauseDuration = 0;
	public float m_fMinWidth = 30;

	public bool m_bRadomiseState = true;
	public bool m_bRandomizeDurations = true;

	EStretchState m_eStretchState = EStretchState.Grow;
	/// <summary>
	/// Remembers the last moving state so that, after a pause, the other direction is chosen.
	/// </summary>
	EStretchState m_ePrevState;
	float m_fTimer = 0;
	
	float m_fMaxWidth = 0;
	float m_fHeight = 0;
	RectTransform m_Rect = null;

	void Awake () 
	{
		m_Rect = GetComponent<RectTransform>();
		// The maximum width is read before the bar is collapsed to the minimum below.
		m_fMaxWidth = m_Rect.rect.width;
		m_fHeight = m_Rect.rect.height;
		m_Rect.sizeDelta = new Vector2(m_fMinWidth, m_fHeight);
	}

	void Update () 
	{
		if(m_Rect == null)
		{
			return;
		}

		switch(m_eStretchState)
		{
			case EStretchState.Grow:
				UpdateGrow();
				break;
			case EStretchState.Shrink:
				UpdateShrink();
				break;
			case EStretchState.Paused:
				UpdatePause();
				break;
		}
	}

	void UpdateGrow()
	{
		float fRandRate = 1;
		float fCurrentWidth = m_Rect.rect.width;

		if(m_bRandomizeDurations)
		{
			// Example: speed 10, rate 1.5 and a 0.02 s frame widen the bar by 0.3 that frame.
			fRandRate = Random.Range(0.5f,2.0f);
		}

		fCurrentWidth += m_fGrowSpeed * fRandRate * Time.deltaTime;
		if(fCurrentWidth > m_fMaxWidth)
		{
			fCurrentWidth = m_fMaxWidth;
		}

		m_Rect.sizeDelta = new Vector2(fCurrentWidth, m_fHeight);

		if(m_bRandomizeDurations)
		{
			// A separate draw for the timer means a phase can end early; at rate 5, a 0.5 s
			// duration ends after 0.1 s.
			fRandRate = Random.Range(0.5f, 5.0f);
		}

		m_fTimer += (fRandRate * Time.deltaTime);
		if(m_fTimer >= m_fGrowDuration)
		{
			ChangeState();
			m_fTimer = 0;
		}
	}

	void UpdateShrink()
	{
		float fRandRate = 1;
		float fCurrentWidth = m_Rect.rect.width;

		if(m_bRandomizeDurations)
		{
			fRandRate = Random.Range(0.5f,2.0f);
		}

		fCurrentWidth -= m_fShrinkSpeed * fRandRate * Time.deltaTime;
		
		if(fCurrentWidth < m_fMinWidth)
		{
			fCurrentWidth = m_fMinWidth;
		}

		m_Rect.sizeDelta = new Vector2(fCurrentWidth, m_fHeight);

		if(m_bRandomizeDurations)
		{
			fRandRate = Random.Range(0.5f, 5.0f);
		}

		m_fTimer += (fRandRate * Time.deltaTime);
		if(m_fTimer >= m_fShrinkDuration)
		{
			ChangeState();
			m_fTimer = 0;
		}
	}

	void UpdatePause()
	{
		float fRandRate = 1;
		if(m_bRandomizeDurations)
		{
			fRandRate = Random.Range(0.5f, 5.0f);
		}

		m_fTimer += (fRandRate * Time.deltaTime);
		// With the default pause duration of 0, a pause ends on its first frame.
		if(m_fTimer >= m_fPauseDuration)
		{
			ChangeState();
			m_fTimer = 0;
		}
	}

	void ChangeState()
	{
		if(m_bRadomiseState)
		{
			var values = System.Enum.GetValues(typeof(EStretchState));
			// The integer Random.Range excludes its upper bound, giving 0 to 2. The cast maps
			// these to the three states because their values run from 0.
			m_eStretchState = (EStretchState) Random.Range(0, values.Length);
		}
		else
		{
			switch(m_eStretchState)
			{
				case EStretchState.Grow:
				case EStretchState.Shrink:
					m_ePrevState = m_eStretchState;
					m_eStretchState = EStretchState.Paused;
					break;

				case EStretchState.Paused:
					// Grow and shrink alternate only when state changes are not randomised.
					if(m_ePrevState == EStretchState.Grow)
					{
						m_eStretchState = EStretchState.Shrink;
					}
					else
					{
						m_eStretchState = EStretchState.Grow;
					}
					break;
			}
		}
	}
}
