/*
 * Each frame, maps the system damage reported by StatManager onto the GlitchEffect on this object
 * and an optional glitch camera, and hides the loading screen once loading is complete. Awake
 * looks up its managers by tag, so objects tagged "ScreenManager" and "DatabaseManager" must exist
 * when it runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraManager : MonoBehaviour
{
	GlitchEffect m_GlitchEffect = null;
	ScreenManager m_ScreenManager = null;
	StatManager m_StatManager = null;

	public GameObject m_GlitchCamera = null;
	public GameObject m_LoadingScreen = null;
	public Text m_GlitchText = null;
	
	void Awake()
	{
		Application.targetFrameRate = 60;

		GameObject screenManagerObj = GameObject.FindGameObjectWithTag("ScreenManager");
		m_ScreenManager = screenManagerObj.GetComponent<ScreenManager>();
	
		GameObject databaseManagerObj = GameObject.FindGameObjectWithTag("DatabaseManager");
		m_StatManager = databaseManagerObj.GetComponent<StatManager>();

		m_GlitchEffect = GetComponent<GlitchEffect>();
	}
	
	void Update()
	{
		// Game master mode turns all glitch output off whatever the damage level.
		bool bGameMasterMode = m_ScreenManager.GetIsGMModeEnabled();
		if(bGameMasterMode == false)
		{
			int systemDamage = m_StatManager.GetSystemDamage();
			// Damage 1 gives intensity 0.5 and damage 2 gives 2.0. Damage 3 or more gives 20 and
			// also shows the glitch camera with the error text below.
			if(systemDamage > 0)
			{
				m_GlitchEffect.enabled = true;
				if(systemDamage == 1)
				{
					m_GlitchEffect.intensity = 0.5f;
				}
				else if(systemDamage == 2)
				{
					m_GlitchEffect.intensity = 2.0f;
				}
				else if(systemDamage >= 3)
				{
					m_GlitchEffect.intensity = 20;
				}
			}
			else
			{
				m_GlitchEffect.enabled = false;
				m_GlitchEffect.intensity = 0.0f;
			}

			// The glitch camera is optional, but when it is set, m_GlitchText must be set too.
			if(m_GlitchCamera != null)
			{
				if(systemDamage >= 3)
				{
					m_GlitchText.text = m_StatManager.GetSystemError();
					m_GlitchCamera.SetActive(true);
				}
				else
				{
					m_GlitchCamera.SetActive(false);
				}
			}
		}
		else
		{
			m_GlitchEffect.enabled = false;
			m_GlitchEffect.intensity = 0.0f;

			if(m_GlitchCamera != null)
			{
				m_GlitchCamera.SetActive(false);
			}
		}

		// Checked only while the screen is still active, so it is hidden once and nothing here
		// shows it again.
		if(m_LoadingScreen.activeInHierarchy == true && m_StatManager.GetLoadingComplete()==true)
		{
			m_LoadingScreen.SetActive(false);
		}
	}
}
