/*
 * Blinks the Image on this object, holding it on for m_bOnDuration seconds and off for
 * m_bOffDuration, starting in the m_bStartOn state.
 */
using UnityEngine;
using UnityEngine.UI;

public class WidgitStripe : MonoBehaviour 
{
	float m_fTimer = 0;
	Image m_Image = null;

	public float m_bOnDuration = 1;
	public float m_bOffDuration = 1;
	public bool m_bStartOn = true;

	bool m_bOn = true;
	
	void Awake () 
	{
		m_Image = GetComponent<Image>();
		m_bOn = m_bStartOn;

		m_Image.enabled  = m_bOn;
	}
	
	void Update () 
	{
		m_fTimer += Time.deltaTime;
		if(m_bOn == true)
		{
			// The timer resets to zero at each switch, so overshoot from a long frame is dropped.
			if(m_fTimer >= m_bOnDuration)
			{
				m_fTimer = 0;
				m_bOn = false;
				m_Image.enabled  = m_bOn;

			}
		}
		else
		{
			if(m_fTimer >= m_bOffDuration)
			{
				m_fTimer = 0;
				m_bOn = true;
				m_Image.enabled  = m_bOn;
			}
		}
	}
}
