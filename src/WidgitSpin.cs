/*
 * Rotates the object about Z at m_fSpinSpeed degrees per second. It spins continuously when
 * m_fSpinDuration is zero or less, and otherwise alternates spin and pause phases timed by one
 * shared timer.
 */
using UnityEngine;

public class WidgitSpin : MonoBehaviour 
{
	enum ESpinState
	{
		Infinite,
		Spin,
		Paused,
	};

	public float m_fSpinSpeed = 10;
	public float m_fSpinDuration = 1;
	public float m_fPauseDelay = 1;
	
	ESpinState m_eSpinState = ESpinState.Spin;
	
	float m_fSpinTimer = 0;
	
	void Awake () 
	{
		if(m_fSpinDuration <= 0)
		{
			m_eSpinState = ESpinState.Infinite;
		}
	}
	
	void Update () 
	{
		// The timer advances in every state, including Infinite, where it is never read.
		m_fSpinTimer += Time.deltaTime;
		
		switch(m_eSpinState)
		{
		case ESpinState.Infinite:
			Vector3 euler = this.transform.eulerAngles;
			// The rotation is rebuilt from Z alone, so any X or Y rotation is cleared.
			this.transform.rotation = Quaternion.Euler(0,0,euler.z + (m_fSpinSpeed*Time.deltaTime));
			break;
		
		case ESpinState.Spin:
			Vector3 euler2 = this.transform.eulerAngles;
			this.transform.rotation = Quaternion.Euler(0,0,euler2.z + (m_fSpinSpeed*Time.deltaTime));

			if(m_fSpinTimer >= m_fSpinDuration)
			{
				// Resetting the timer on each switch lets every phase measure its own duration
				// from zero.
				m_fSpinTimer = 0;
				m_eSpinState = ESpinState.Paused;
			}
			break;
			
		case ESpinState.Paused:
			if(m_fSpinTimer >= m_fPauseDelay)
			{
				m_fSpinTimer = 0;
				m_eSpinState = ESpinState.Spin;
			}
			break;
		}
	}
}
