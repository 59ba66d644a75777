using UnityEngine;

public class SoundPanel : MonoBehaviour {

    public SoundManager m_SoundManager;

    // Use this for initialization
    void Awake () {
        // Hidden at start; shown only through ShowSoundPanel.
        gameObject.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ShowSoundPanel()
    {
        gameObject.SetActive(true);
    }
}
