/*
 * Runs the GM database browser. Each Show button selects one database type, stores it in
 * DatabaseManager and the attached UIScreen, sets the filter panels for that type and redraws the
 * list. Clicking a listed object opens the edit screen on that entry. The create button stays
 * disabled until a database is chosen.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMScreen : MonoBehaviour
{
	public Button			m_CreateButton;
	public GameObject		m_Filter;
    public GameObject		m_AggressionStat;
    public EditObjectScreen m_EditScreen;

	void Start()
	{
		m_Filter.SetActive(false);
        m_AggressionStat.SetActive(true);
	}

	void Update()
	{
        UIScreen screen = GetComponent<UIScreen>();
        // Checked every frame because RefreshScreen can change the selected database; None means
        // nothing is selected yet, so creating is blocked.
        m_CreateButton.interactable = (screen.m_eDatabase != EObjectType.None);
    }

	public void RefreshScreen(EObjectType eDatabase)
	{
        DatabaseManager.SetSelectedDB(eDatabase);
        UIScreen screen = GetComponent<UIScreen>();
        screen.m_eDatabase = eDatabase;

		switch (eDatabase)
		{
		case EObjectType.Status:
		{
			m_Filter.SetActive(true);
            m_AggressionStat.SetActive(false);

            // Lets the filter components under m_Filter react to the switch; DontRequireReceiver
            // stops an error being logged when no component handles the message.
            m_Filter.BroadcastMessage("UpdateFilter", SendMessageOptions.DontRequireReceiver);
		}
		break;

		default:
		{
			m_Filter.SetActive(false);
            m_AggressionStat.SetActive(true);

            // Other databases clear any stat type filter left from the Status view.
            screen.SetStatTypeFilter(string.Empty);
		}
		break;
		}

        screen.RefreshGUI(true);
	}

    public void ButtonClicked(ColonyObjectUI button)
    {
        m_EditScreen.EditSelected(button.GetDataType(), button.m_szObjectName);
    }

	public void ShowStatusScreen()
	{
		RefreshScreen(EObjectType.Status);
	}

	public void ShowEventScreen()
	{
		RefreshScreen(EObjectType.Event);
	}

	public void ShowBuildingScreen()
	{
		RefreshScreen(EObjectType.Building);
	}

	public void ShowFeatureScreen()
	{
		RefreshScreen(EObjectType.Feature);
	}

	public void ShowSampleScreen()
	{
		RefreshScreen(EObjectType.Sample);
	}

	public void ShowTechScreen()
	{
		RefreshScreen(EObjectType.Tech);
	}

	public void ShowPolicyScreen()
	{
		RefreshScreen(EObjectType.Policy);
	}

	public void ShowInventoryScreen()
	{
		RefreshScreen(EObjectType.Inventory);
	}
}
