/*
 * Sets the text of its assigned Text field; Start and Update are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconAndCount : MonoBehaviour {
	public Text m_Text;


	void Start () {
	
	}

	void Update () {
	
	}

	public void SetText(string szText) {
		m_Text.text = szText;
	}
}
