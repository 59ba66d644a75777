/*
 * Coordinates the screens in m_aScreenList: one is current with its Pane child shown, and the
 * others have their panes hidden. It also watches a hidden key sequence that toggles a game-master
 * mode, which shows the first screen and which InfoScreen queries, and keeps a value swinging
 * between 0 and 1, read through GetGlobalLerp.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenManager : MonoBehaviour
{
    public InfoScreen m_InfoScreen;
    public RectTransform[] m_aScreenList;
    
    private int m_nCurrentScreen;
    private DatabaseManager m_DatabaseManager;
    private bool m_bGMModeEnabled;
    private int m_nGMLockCount;

    private float m_fGlobalLerp;
    private bool m_bGlobalLerpIncreasing = true;

    // Use this for initialization
    void Start()
    {
        m_DatabaseManager = FindObjectOfType<DatabaseManager>();
        // Applies the default off mode, so the first screen starts hidden.
        SetGMModeEnabled(m_bGMModeEnabled);

        m_nCurrentScreen = m_aScreenList.Length - 1;
    }

    // Update is called once per frame
    void Update ()
    {
        UpdateGMMode();
        UpdateGlobalLerp();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    void UpdateGMMode()
    {
        // Each Q press while Tab is held counts once: presses one and two keep the mode off, the
        // third turns it on, and the fourth turns it off and restarts the count.
        if (Input.GetKey(KeyCode.Tab) && (Input.GetKeyDown(KeyCode.Q) ) )
        {
            m_nGMLockCount++;
            if (m_nGMLockCount == 3)
            {
                SetGMModeEnabled(true);
                return;
            }

            if (m_nGMLockCount >= 4)
            {
                SetGMModeEnabled(false);
                m_nGMLockCount = 0;
                return;
            }

            SetGMModeEnabled(false);
        }
    }

    /// <summary>
    /// Moves linearly between 0 and 1 at one unit per second and reverses at each end, so a full
    /// cycle takes two seconds.
    /// </summary>
    void UpdateGlobalLerp()
    {
        if (m_bGlobalLerpIncreasing)
        {
            m_fGlobalLerp += Time.deltaTime;
            if (m_fGlobalLerp >= 1f)
            {
                m_fGlobalLerp = 1f;
                m_bGlobalLerpIncreasing = false;
            }
        }
        else
        {
            m_fGlobalLerp -= Time.deltaTime;
            if (m_fGlobalLerp <= 0f)
            {
                m_fGlobalLerp = 0f;
                m_bGlobalLerpIncreasing = true;
            }
        }
    }

    void SetGMModeEnabled( bool enabled)
    {
        m_bGMModeEnabled = enabled;
        m_aScreenList[0].gameObject.SetActive(enabled);
    }

    public void RefreshAllScreens()
    {
        // Every RefreshGUI receiver under this object is called with false, which SoundList reads
        // as keeping its scroll position.
        gameObject.BroadcastMessage("RefreshGUI", false, SendMessageOptions.DontRequireReceiver);

        for (int i = 0; i < m_aScreenList.Length; i++)
        {
            if (i == m_nCurrentScreen)
                continue;

            SetScreenEnabled(i, false);
        }
    }

    public void ShowInfoScreen(EObjectType eType, string szName, bool bShowCompleteButton)
    {
        if (m_InfoScreen)
        {
            m_InfoScreen.Show(eType, szName, bShowCompleteButton);
        }
    }

    public void ShowScreen(int nScreenIndex)
    {
        int nScreenCount = m_aScreenList.Length;
        if (nScreenIndex >= nScreenCount)
            return;

        // Each screen is moved to the end in list order and then the chosen one again, so it ends
        // up drawn above the rest.
        for (int i = 0; i < nScreenCount; i++)
        {
            m_aScreenList[i].SetAsLastSibling();
        }

        SetScreenEnabled(m_nCurrentScreen, false);

        m_aScreenList[nScreenIndex].SetAsLastSibling();
        m_nCurrentScreen = nScreenIndex;
        SetScreenEnabled(m_nCurrentScreen,true);

        if ( m_DatabaseManager)
            m_DatabaseManager.RefreshAll();
    }

    /// <summary>
    /// Only the first direct child named Pane is toggled; the screen object itself stays active.
    /// </summary>
    private void SetScreenEnabled( int nScreenIndex, bool bEnabled )
    {
        RectTransform t = m_aScreenList[nScreenIndex];
        foreach (RectTransform child in t.transform)
        {
            if (child.gameObject.name == "Pane")
            {
                child.gameObject.SetActive(bEnabled);
                break;
            }
        }
    }

    public bool GetIsGMModeEnabled()
    {
        return m_bGMModeEnabled;
    }

    public float GetGlobalLerp()
    {
        return m_fGlobalLerp;
    }
}
