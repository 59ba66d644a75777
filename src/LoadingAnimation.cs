/*
 * Types a boot-up style message into a Text component one entry at a time, appending the next
 * string from the table every 0.1 seconds of game time. Disabling the object clears the text and
 * the position, so the sequence starts over.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingAnimation : MonoBehaviour
{
    static string[] m_StringTable = { "Onboard Distributed Intelligence Network - v3.00\n",
                                      "AI Subsystem for 5th Generation Starships\n",
                                      "Copyright (C) 2204-2218, SolTech Engineering\n\n",
                                      "Initializing Core Systems:\n",
                                      "\tInitializing Quantum Processesor: Complete\n",
                                      "\tConnecting to Distributed Network: Failed - Network Offline\n",
                                      "\tLoading Database: Complete\n\n",
                                      "Checking Subsystems:\n",
                                      "\tExternal Sensors: Offline\n",
                                      "\tExteranl Communications: Offline\n",
                                      "\tLanding Thrusters: Offline\n\n",
                                      "Launching Human Interaction Interface...\n",
                                      "...\n"};

    private Text m_AnimatedText;
    private float m_fTimer;
    private int m_nTextIndex;
    private float m_fDelay = 0.1f;
    private string m_szLoadingText = string.Empty;

    // Use this for initialization
    void Awake()
    {
        m_AnimatedText = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // The timer resets to zero rather than subtracting the delay, so time beyond 0.1 seconds
        // in a long frame is dropped and at most one entry is added per frame.
        m_fTimer += Time.deltaTime;

        if( m_fTimer >= m_fDelay )
        {
            m_fTimer = 0f;
            UpdateText();
        }
    }

    private void UpdateText()
    {
        if (m_AnimatedText == null)
            return;

        m_szLoadingText += m_StringTable[m_nTextIndex];
        m_AnimatedText.text = m_szLoadingText;

        // Past the end of the table the index stays on the last entry, so that entry is appended
        // again on every later tick while the object stays enabled.
        m_nTextIndex++;
        if (m_nTextIndex >= m_StringTable.Length)
            m_nTextIndex = m_StringTable.Length-1;
    }

    /// <summary>
    /// Clears the text and the index so the animation restarts from the first line when re-enabled.
    /// </summary>
    private void OnDisable()
    {
        m_fTimer = 0f;
        m_nTextIndex = 0;
        m_szLoadingText = string.Empty;
        m_AnimatedText.text = m_szLoadingText;
    }
}
