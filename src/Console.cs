using UnityEngine;
//In order merge all of the console messages into one file.
//These will only show if m_bEnableDebug is true
public class Console {
    /// <summary>
    /// The flag is off by default, so nothing is logged. When it is on, every message goes out as
    /// an error so it stands out.
    /// </summary>
    public static bool m_bEnableDebug = false;
    public static void Log(string szText) {
        if (m_bEnableDebug) {
            Debug.LogError(szText);
        }
    }
}
