/*
 * Shows the assigned icon only when the object is marked available, and keeps it hidden until
 * SetContents runs.
 */
using UnityEngine;

public class CompleteIcon : MonoBehaviour {

	public GameObject m_Icon;

	void Awake() {
		if (m_Icon) {
			m_Icon.SetActive(false);
		}
	}

	public void SetContents( ColonyObject oData ) {

		if (m_Icon) {
			m_Icon.SetActive(oData.m_bAvailable);
		}
	}
}
