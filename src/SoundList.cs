/*
 * Lists the sounds held by a SoundManager as buttons in a scrolling area, reusing a fixed pool of
 * ten elements made in Awake. RefreshGUI runs every frame, sizing the area to the sound count and
 * marking playing sounds; clicking a button toggles the sound named on it.
 */
using UnityEngine;

public class SoundList : MonoBehaviour
{
    private RectTransform m_ScrollableArea;
    private float m_fScrollPanelStartHeight;
    private float m_fElementHeight = 35f;

    public SoundManager m_SoundManager;
    public GameObject m_oUIPrefab;

    private const int MAX_ELEMENTS = 10;
    private GameObject[] m_UIElementList = new GameObject[MAX_ELEMENTS];

    void Awake()
    {
        m_ScrollableArea = GetComponent<RectTransform>();
        m_fScrollPanelStartHeight = m_ScrollableArea.rect.height;

        if (m_oUIPrefab)
        {
            // Elements start inactive and are turned on by RefreshGUI as sounds need them.
            for (int i = 0; i < MAX_ELEMENTS; i++)
            {
                GameObject oUIElement = GameObject.Instantiate(m_oUIPrefab);
                oUIElement.transform.SetParent(m_ScrollableArea, false);
                oUIElement.SetActive(false);

                m_UIElementList[i] = oUIElement;
            }
        }
    }

    void Update()
    {
        RefreshGUI(false);
    }

    public void ButtonClicked(ColonyObjectUI button)
    {
        // sound name is a really badly abused tooltip string...
        m_SoundManager.ToggleByName(button.m_szObjectName);
    }

    public void RefreshGUI(bool bResetScroll)
    {
        int nNumberOfElements = m_SoundManager.GetSoundCount();
        // With more than ten sounds an error is logged and only the first ten are shown, since the
        // loop below is bounded by the pool size.
        if (nNumberOfElements > MAX_ELEMENTS)
        {
            Debug.LogError("Insufficient GUI Elements! in UIScreen");
        }

        // The area never shrinks below its starting height; six sounds need 6 × 35 + 30 = 240
        // units.
        float fFinalHeight = Mathf.Max(m_fScrollPanelStartHeight, (nNumberOfElements * m_fElementHeight) + 30f);
        // Changing the offsets moves the area, so its position is saved first and put back unless
        // a scroll reset was asked for.
        Vector2 vSavedPosition = m_ScrollableArea.anchoredPosition;

        m_ScrollableArea.offsetMin = new Vector2(m_ScrollableArea.offsetMin.x, -fFinalHeight);
        m_ScrollableArea.offsetMax = new Vector2(m_ScrollableArea.offsetMax.x, 0f);

        if (!bResetScroll)
            m_ScrollableArea.anchoredPosition = vSavedPosition;

        int nDisplayElementIndex = 0;

        for (int i = 0; i < MAX_ELEMENTS; i++)
        {
            if (i < nNumberOfElements)
            {
                string szSoundName = m_SoundManager.GetSoundName(i);
                bool bIsPlaying = m_SoundManager.GetIsPlaying(i);

                GameObject oUIElement = m_UIElementList[i];
                float fOffsetY = -20f;
                // Rows sit 35 units apart starting 20 below the top: the third sound is placed at
                // -20 - 70 = -90.
                oUIElement.transform.localPosition = new Vector3(0f, fOffsetY - (m_fElementHeight * nDisplayElementIndex), 0f);

                ColonyObjectUI Button = oUIElement.GetComponent<ColonyObjectUI>();
                if (Button)
                {
                    Button.SetName(szSoundName);

                    if (bIsPlaying)
                    {
                        Button.SetDescription("(Playing)");
                    }
                    else
                    {
                        Button.SetDescription(string.Empty);
                    }
                }

                oUIElement.SetActive(true);
                nDisplayElementIndex++;
            }
            else
            {
                m_UIElementList[i].SetActive(false);
            }
        }
    }
}
