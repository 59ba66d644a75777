/*
 * Binds one ColonyObject to a UI element. SetContents fills the optional name, description and
 * count texts, keeps the object for later importance and type queries, and passes it on to any
 * BuildingIcons or CompleteIcon beside it. A Button on the same object reports clicks by sending
 * ButtonClicked up the hierarchy, with this component as the argument.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColonyObjectUI : MonoBehaviour {

	public Text m_DisplayName;
	public Text m_Desc;
	public Text m_Count;

	private ColonyObject m_Data;
	public string m_szObjectName;

	void Awake () {
		InitialiseListers();
	}

	public void SetContents(ColonyObject oData) {
		m_szObjectName = oData.m_szName;

		if (m_DisplayName) {
			m_DisplayName.text = oData.m_szName;
		}
		if (m_Desc) {
			m_Desc.text = oData.m_szDescription;
		}
		if (m_Count) {
			m_Count.text = oData.m_nTotalCount.ToString();
		}
		m_Data = oData;

		BuildingIcons buildingIcon = GetComponent<BuildingIcons>();
		if (buildingIcon != null) {
			buildingIcon.SetContents(oData);
		}

		CompleteIcon completeIcon = GetComponent<CompleteIcon>();
		if (completeIcon != null) {
			completeIcon.SetContents(oData);
		}
	}

	public void InitialiseListers() {
		var button = GetComponent<Button>();
		if (button != null) {
			// Clears earlier runtime listeners so that calling this again doesn't register the
			// click handler twice.
			button.onClick.RemoveAllListeners();
			button.onClick.AddListener (() => HandleButton(this));
		}
	}

	public void SetName (string szName) {
		if (m_DisplayName) {
			m_DisplayName.text = szName;
		}
		m_szObjectName = szName;
	}

	public void SetDescription (string szDesc) {
		if (m_Desc) {
			m_Desc.text = szDesc;
		}
	}

	public void SetCount(string szCount) {
		if (m_Count) {
			m_Count.text = szCount;
		}
	}

	void HandleButton (ColonyObjectUI button)
	{
		SendMessageUpwards ("ButtonClicked", button, SendMessageOptions.DontRequireReceiver);
	}

	public EObjectType GetDataType() {
		return m_Data.m_eType;
	}

	public EImportance GetImportance() {
		return m_Data.m_eImportance;
	}
}
