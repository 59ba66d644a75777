/*
 * Drives an editor panel for one database entry: it fills its input controls from a stored
 * ColonyObject, shows or hides sections by object type, and writes the controls back into a new
 * ColonyObject on save. CreateNew clears every field and rebuilds the type, stat and unlock option
 * lists. EditSelected runs CreateNew first and then loads an entry's values on top. TypeChanged
 * must follow any change of the type dropdown so that the unlock lists and panel visibility match
 * the type. The name and type recorded at load tell Save and DeleteConfirmed which stored entry to
 * overwrite, rename or remove.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EditObjectScreen : MonoBehaviour
{
    /// <summary>
    /// Number of stat rows the screen offers; m_Stat and m_StatValue are indexed from 0 to
    /// STAT_COUNT-1, so both arrays need at least this many controls.
    /// </summary>
    private const int STAT_COUNT = 4;
    /// <summary>
    /// Number of unlock rows; m_UnlockType and m_UnlockName are indexed from 0 to UNLOCK_COUNT-1,
    /// so both arrays need at least this many controls.
    /// </summary>
    private const int UNLOCK_COUNT = 4;

    public Dropdown m_ObjectType;
    public InputField m_NameField;
    public InputField m_Description;
    public Dropdown m_ImportanceLevel;
    public InputField m_Quantity;
    public InputField m_PoweredDownQuantity;
	public Toggle m_Available;
    public CountPanel m_LabourCost;
    public CountPanel m_MaterialCost;
    public CountPanel m_PolymerCost;
    public CountPanel m_OrganicCost;
	public CountPanel m_LabourSpent;
	public CountPanel m_MaterialSpent;
	public CountPanel m_PolymerSpent;
	public CountPanel m_OrganicSpent;
    public InputField m_PowerCost;
    public InputField m_LandCost;
    public Dropdown[] m_Stat;
    public InputField[] m_StatValue;
    public Dropdown[] m_UnlockType;
    public Dropdown[] m_UnlockName;
    public GameObject m_AlertPanel;
    public GameObject m_QuantityPanel;
    public GameObject m_PoweredDownPanel;
    public GameObject m_StatPanel;
    public GameObject m_UnlockPanel;
    public GameObject m_CostPanel;
    public GameObject m_DeleteButton;

    /// <summary>
    /// True while the screen holds a new entry; it is passed to DatabaseManager.SaveData when
    /// saving.
    /// </summary>
    private bool  m_bCreatingNew;
    /// <summary>
    /// Name and type of the entry loaded by EditSelected. ResetScreen sets them to empty and None,
    /// which Save reads as meaning no stored entry was loaded.
    /// </summary>
    private string m_szPrevName;
    private EObjectType m_ePrevType;

	void Awake()
	{
        // The screen starts hidden. CreateNew and EditSelected show it, and Save and
        // DeleteConfirmed hide it again.
        gameObject.SetActive(false);
	}
	
	void Update()
	{
	}

    public void EditSelected(EObjectType eType, string szName)
    {
        // CreateNew shows the screen, clears every field and rebuilds the option lists, so the
        // values set below land on fresh controls. It also sets m_bCreatingNew, which is cleared a
        // few steps later because this is an existing entry.
        CreateNew();
        m_ObjectType.value = (int)eType;
        // Rebuilds the unlock lists and the layout for the loaded type before the stat and unlock
        // rows are filled.
        TypeChanged();
        m_bCreatingNew = false;

        ColonyObject data = DatabaseManager.GetEntry(eType, szName);
     
        m_NameField.text = data.m_szName;
        m_szPrevName = data.m_szName;
        m_ePrevType = eType;
        m_Description.text = data.m_szDescription;

        // Matches the importance by its enum name against the option text; FindIndex gives -1 when
        // no option text matches.
        m_ImportanceLevel.value = m_ImportanceLevel.options.FindIndex((s) => { return s.text == data.m_eImportance.ToString(); });
        m_Quantity.text = data.m_nTotalCount.ToString();
        m_PoweredDownQuantity.text = data.m_nPoweredDownCount.ToString();
        m_LabourCost.SetCount(data.m_nLabourCost);
        m_MaterialCost.SetCount(data.m_nMaterialCost);
        m_PolymerCost.SetCount(data.m_nPolymerCost);
        m_OrganicCost.SetCount(data.m_nOrganicCost);
		m_LabourSpent.SetCount(data.m_nLabourSpent);
		m_MaterialSpent.SetCount(data.m_nMaterialSpent);
		m_PolymerSpent.SetCount(data.m_nPolymerSpent);
		m_OrganicSpent.SetCount(data.m_nOrganicSpent);
		m_Available.isOn = data.m_bAvailable;

        // Status children are stats. PowerUsed and LandUsed go to their own fields, and the other
        // stats fill the stat rows in order. Any other child fills an unlock row. Example: with
        // children PowerUsed, stat A, stat B and a Building entry X, the power field gets
        // PowerUsed's count, stat rows 0 and 1 get A and B, and unlock row 0 gets Building and X.
        int nStatCount = 0;
        int nUnlockCount = 0;
        foreach (ColonyObject child in data.m_lUnlockList)
        {
            if (child.m_eType == EObjectType.Status)
            {
                if (child.m_szName == EStat.PowerUsed.ToString())
                {
                    m_PowerCost.text = child.m_nTotalCount.ToString();
                }
                else if (child.m_szName == EStat.LandUsed.ToString())
                {
                    m_LandCost.text = child.m_nTotalCount.ToString();
                }
                else
                {
                    // Stats past the fourth row are not shown, so saving such an entry keeps only
                    // the first four.
                    if (nStatCount < STAT_COUNT)
                    {
                        m_Stat[nStatCount].value = m_Stat[nStatCount].options.FindIndex((s) => 
                            { return s.text == child.m_szName; }
                        );
                        m_StatValue[nStatCount].text = child.m_nTotalCount.ToString();
                        ++nStatCount;
                    }
                }
            }
            else
            {
                // Unlocks past UNLOCK_COUNT are not shown, so a later Save keeps only the first
                // four.
                if (nUnlockCount < UNLOCK_COUNT)
                {
                    m_UnlockType[nUnlockCount].value = m_UnlockType[nUnlockCount].options.FindIndex((s) => 
                        {
                            return s.text == child.m_eType.ToString();
                        }
                    );
                    m_UnlockName[nUnlockCount].value = m_UnlockName[nUnlockCount].options.FindIndex((s) => 
                        { return s.text == child.m_szName; }
                    );
                    
                    ++nUnlockCount;
                }
            }
        }
    }

    public void CreateNew()
    {
        m_bCreatingNew = true;
        gameObject.SetActive(true);

        ResetScreen();

        // The type dropdown starts on the database currently selected in DatabaseManager;
        // GMScreen.RefreshScreen sets it when a tab is shown.
        EObjectType curType = DatabaseManager.GetSelectedDB();
        CalculateTypes(curType);
        CalculateStatDropdowns();
        TypeChanged();

        m_NameField.interactable = true;
    }

	/// <summary>
	/// Public so that the type dropdown can call it. It rebuilds the unlock type and name options,
	/// which resets each unlock name selection to None, and then reapplies panel visibility.
	/// </summary>
	public void TypeChanged()
	{
		CalculateUnlockTypes();
        CalculateAllUnlockNames();
        CalculateLayout();
	}
	
	/// <summary>
	/// Clears every input to its empty default and forgets the loaded entry, so a later Save treats
	/// the contents as a new entry.
	/// </summary>
	public void ResetScreen()
	{
		m_szPrevName = string.Empty;
		m_ePrevType = EObjectType.None;

	    m_NameField.text = string.Empty;
		m_Description.text = string.Empty;
		m_ImportanceLevel.value = 0;
		m_Quantity.text = "0";
		m_PoweredDownQuantity.text = "0";
        m_LabourCost.SetCount(0);
        m_MaterialCost.SetCount(0);
        m_PolymerCost.SetCount(0);
        m_OrganicCost.SetCount(0);
		m_LabourSpent.SetCount(0);
		m_MaterialSpent.SetCount(0);
		m_PolymerSpent.SetCount(0);
		m_OrganicSpent.SetCount(0);
		m_Available.isOn = false;
		m_PowerCost.text = "0";
		m_LandCost.text = "0";
        for (int i = 0; i < STAT_COUNT; ++i)
        {
            m_Stat[i].value = 0;
            m_StatValue[i].text = string.Empty;
        }
        for (int i = 0; i < UNLOCK_COUNT; ++i)
        {
            m_UnlockType[i].value = 0;
            m_UnlockName[i].value = 0;
        }
	}

    /// <summary>
    /// Lists every EObjectType except None and Count. Save, CalculateLayout and EditSelected cast
    /// the selected index straight to and from EObjectType, so option index and enum value have to
    /// line up.
    /// </summary>
    private void CalculateTypes(EObjectType eCurrentType)
    {
        m_ObjectType.options.Clear();
        foreach (EObjectType type in Enum.GetValues(typeof(EObjectType)))
        {
            if (type != EObjectType.Count && type != EObjectType.None)
            {
                Dropdown.OptionData data = new Dropdown.OptionData();
                data.text = type.ToString();
                m_ObjectType.options.Add(data);
            }
        }

        switch (eCurrentType)
        {
            case EObjectType.Status:
            {
                m_ObjectType.value = 1;
            }
            break;
        }

        m_ObjectType.value = (int)eCurrentType;
    }
    
    /// <summary>
    /// Starts from a default layout, and each switch below turns one section on or off by type.
    /// Example: Building ends with the quantity, powered-down, stat, unlock and cost panels shown;
    /// Event shows only the alert and stat panels and hides quantity.
    /// </summary>
    private void CalculateLayout()
    {
        m_AlertPanel.SetActive(false);
        m_QuantityPanel.SetActive(true);
        m_PoweredDownPanel.SetActive(false);
        m_StatPanel.SetActive(false);
        m_UnlockPanel.SetActive(false);
        m_Available.gameObject.SetActive(true);
        m_CostPanel.SetActive(false);
        m_DeleteButton.SetActive(true);
        m_NameField.interactable = true;
        m_ObjectType.interactable = true;

        // Reads the type from the dropdown, not from the saved entry, so the layout follows the
        // user's current choice.
        EObjectType eType = (EObjectType)m_ObjectType.value;
        switch (eType)
        {
            case EObjectType.Event:
                m_AlertPanel.SetActive(true);
                break;
        }

        switch (eType)
        {
            case EObjectType.Event:
            case EObjectType.Policy:
                {
                    m_QuantityPanel.SetActive(false);
                }
                break;
        }

        switch (eType)
        {
            case EObjectType.Building:
            case EObjectType.Feature:
                {
                    m_PoweredDownPanel.SetActive(true);
                }
                break;
        }

        switch (eType)
        {
            case EObjectType.Building:
            case EObjectType.Feature:
            case EObjectType.Tech:
            case EObjectType.Policy:
            case EObjectType.Event:
                {
                    m_StatPanel.SetActive(true);
                }
                break;
        }

		switch (eType)
		{
		case EObjectType.Sample:
		case EObjectType.Tech:
		case EObjectType.Building:
			{
				m_UnlockPanel.SetActive(true);
			}
			break;
		}

		// Status entries keep a fixed name and type, and from here they cannot be deleted or
		// marked available.
		switch (eType)
		{
			case EObjectType.Status:
			{
				m_Available.gameObject.SetActive(false);
				m_DeleteButton.SetActive(false);
				m_NameField.interactable = false;
				m_ObjectType.interactable = false;
			}
			break;
		}

        switch (eType)
        {
            case EObjectType.Building:
            case EObjectType.Inventory:
            case EObjectType.Tech:
            case EObjectType.Feature:
            {
                m_CostPanel.SetActive(true);
            }
            break;
        }
    }
    
    /// <summary>
    /// Each stat row lists None first, then every EStat except None, Count, PowerUsed and LandUsed,
    /// because those two have their own input fields.
    /// </summary>
    private void CalculateStatDropdowns()
    {
        for (int i = 0; i < STAT_COUNT; ++i)
        {
            m_Stat[i].options.Clear();
            Dropdown.OptionData noneData = new Dropdown.OptionData();
            noneData.text = "None";
            m_Stat[i].options.Add(noneData);
            foreach (EStat type in Enum.GetValues(typeof(EStat)))
            {
                if (type != EStat.Count && type != EStat.None &&
                    type != EStat.PowerUsed && type != EStat.LandUsed)
                {
                    Dropdown.OptionData data = new Dropdown.OptionData();
                    data.text = type.ToString();
                    m_Stat[i].options.Add(data);
                }
            }
        }
    }

    /// <summary>
    /// Each unlock type row lists None at index 0, then every EObjectType except None and Count.
    /// These options are offset by one from those of the type dropdown.
    /// </summary>
    private void CalculateUnlockTypes()
    {
        for (int i = 0; i < UNLOCK_COUNT; ++i)
        {
            m_UnlockType[i].options.Clear();
            Dropdown.OptionData noneData = new Dropdown.OptionData();
            noneData.text = "None";
            m_UnlockType[i].options.Add(noneData);
            foreach (EObjectType type in Enum.GetValues(typeof(EObjectType)))
            {
                if (type != EObjectType.Count && type != EObjectType.None)
                {
                    Dropdown.OptionData data = new Dropdown.OptionData();
                    data.text = type.ToString();
                    m_UnlockType[i].options.Add(data);
                }
            }
        }
    }

    private void CalculateAllUnlockNames()
    {
		for (int i = 0; i < UNLOCK_COUNT; ++i)
        {
            CalculateUnlockNames(i);
        }
    }

    /// <summary>
    /// Public so that changing one unlock type row can refresh only its name list. It rebuilds the
    /// names as None plus every entry name in the database for that row's type, and always resets
    /// the selection to None.
    /// </summary>
    public void CalculateUnlockNames(int index)
    {
        m_UnlockName[index].options.Clear();
        Dropdown.OptionData noneData = new Dropdown.OptionData();
        noneData.text = "None";
        m_UnlockName[index].options.Add(noneData);
        m_UnlockName[index].value = 0;

        // The selected type text is parsed back to an EObjectType. Selecting None, or a type with
        // no database, leaves only the None option.
        string szType = m_UnlockType[index].options[m_UnlockType[index].value].text;
        if (szType.Length > 0 && szType != "None")
        {
            EObjectType eType = (EObjectType)Enum.Parse(typeof(EObjectType), szType);
            Colony_DB db = DatabaseManager.GetDB(eType);
            if (db != null)
            {
                // Entry reads are bracketed by StartDBAccess and EndDBAccess.
                db.StartDBAccess();
                int nCount = db.GetEntryCount();
                for (int i = 0; i < nCount; ++i)
                {
                    ColonyObject child = db.GetEntry(i);

                    Dropdown.OptionData data = new Dropdown.OptionData();
                    data.text = child.m_szName;
                    m_UnlockName[index].options.Add(data);
                }
                db.EndDBAccess();
            }
        }
    }

    /// <summary>
    /// Builds a fresh ColonyObject from the controls instead of editing the stored one, so every
    /// field and row is written again on each save.
    /// </summary>
    public void Save()
    {
        ColonyObject data = new ColonyObject();
        data.m_szName = m_NameField.text;
        data.m_szDescription = m_Description.text;
        data.m_eImportance = (EImportance)Enum.Parse(typeof(EImportance), m_ImportanceLevel.options[m_ImportanceLevel.value].text);
        data.m_eType = (EObjectType)m_ObjectType.value;
        // int.Parse throws FormatException on empty or non-numeric quantity text; the power, land
        // and stat fields below treat empty text as 0.
        data.m_nTotalCount = int.Parse(m_Quantity.text);
        data.m_nPoweredDownCount = int.Parse(m_PoweredDownQuantity.text);
        data.m_nLabourCost = m_LabourCost.GetCount();
        data.m_nMaterialCost = m_MaterialCost.GetCount();
        data.m_nPolymerCost = m_PolymerCost.GetCount();
        data.m_nOrganicCost = m_OrganicCost.GetCount();
		data.m_nLabourSpent = m_LabourSpent.GetCount();
		data.m_nMaterialSpent = m_MaterialSpent.GetCount();
		data.m_nPolymerSpent = m_PolymerSpent.GetCount();
		data.m_nOrganicSpent = m_OrganicSpent.GetCount();
		data.m_bAvailable = m_Available.isOn;

        // The unlock list is written in a fixed order: PowerUsed, LandUsed, the four stat rows,
        // then the four unlock rows, ten entries in all. Unused rows are saved under the name
        // None.
        ColonyObject powerData = new ColonyObject();
        powerData.m_eType = EObjectType.Status;
        powerData.m_szName = EStat.PowerUsed.ToString();
        if(m_PowerCost.text == string.Empty)
        {
            powerData.m_nTotalCount = 0;
        }
        else
        {
            powerData.m_nTotalCount = int.Parse(m_PowerCost.text);
        }
        data.m_lUnlockList.Add(powerData);

        ColonyObject landData = new ColonyObject();
        landData.m_eType = EObjectType.Status;
        landData.m_szName = EStat.LandUsed.ToString();
        if (m_LandCost.text == string.Empty)
        {
            landData.m_nTotalCount = 0;
        }
        else
        {
            landData.m_nTotalCount = int.Parse(m_LandCost.text);
        }
        data.m_lUnlockList.Add(landData);

        for (int i = 0; i < STAT_COUNT; ++i)
        {
            ColonyObject statData = new ColonyObject();
            statData.m_eType = EObjectType.Status;
            statData.m_szName = m_Stat[i].options[m_Stat[i].value].text;
            if(m_StatValue[i].text == string.Empty)
            {
                statData.m_nTotalCount = 0;
            }
            else
            {
                statData.m_nTotalCount = int.Parse(m_StatValue[i].text);
            }
            data.m_lUnlockList.Add(statData);
        }

        for (int i = 0; i < UNLOCK_COUNT; ++i)
        {
            ColonyObject unlockData = new ColonyObject();
            // A row left on None parses to EObjectType.None, because the option text matches that
            // enum member's name.
            unlockData.m_eType = (EObjectType)Enum.Parse(typeof(EObjectType), m_UnlockType[i].options[m_UnlockType[i].value].text);
            unlockData.m_szName = m_UnlockName[i].options[m_UnlockName[i].value].text;
            data.m_lUnlockList.Add(unlockData);
        }

        // A previous type of None means no stored entry was loaded. If a loaded entry's type or
        // name has changed, it is saved as a new entry under the new key and the old key is
        // deleted. Otherwise it is saved in place, or added as new when CreateNew opened the
        // screen.
        if ((m_ePrevType != EObjectType.None) &&
			((m_ePrevType != data.m_eType) || (m_szPrevName != data.m_szName)))
        {
            m_bCreatingNew = true;
            Colony_DB db = DatabaseManager.GetDB(data.m_eType);
            DatabaseManager.SaveData(db, data, data.m_szName, m_bCreatingNew);
            db = DatabaseManager.GetDB(m_ePrevType);
            db.DeleteData(m_szPrevName);
        }
        else
        {
            Colony_DB db = DatabaseManager.GetDB(data.m_eType);
            DatabaseManager.SaveData(db, data, data.m_szName, m_bCreatingNew);
        }

        DatabaseManager.Refresh();
        gameObject.SetActive(false);
    }

    public void Delete()
    {
        // Deletion waits for confirmation from QuestionScreen, which is given DeleteConfirmed as
        // its callback.
        QuestionScreen.Show(DeleteConfirmed);
    }

    public void DeleteConfirmed()
    {
        // Deletes by the name and type recorded at load, not by the current field values, so
        // unsaved edits to the name don't change which entry is removed.
        Colony_DB db = DatabaseManager.GetDB(m_ePrevType);
        db.DeleteData(m_szPrevName);
        DatabaseManager.Refresh();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// TryParse sets value to 0 when the text is not a number, so the field resets to 0 instead of
    /// stepping. For example, 3 becomes 4 and abc becomes 0. The other step buttons below follow
    /// the same rule.
    /// </summary>
    public void IncreaseQuantity()
    {
        int value = 0;
        if (Int32.TryParse(m_Quantity.text, out value))
        {
            ++value;
        }
        m_Quantity.text = value.ToString();
    }

    public void DecreaseQuantity()
    {
        // The count can go below zero here: 0 becomes -1.
        int value = 0;
        if (Int32.TryParse(m_Quantity.text, out value))
        {
            --value;
        }
        m_Quantity.text = value.ToString();

    }  

    public void IncreasePoweredDown()
    {
        int value = 0;
        if (Int32.TryParse(m_PoweredDownQuantity.text, out value))
        {
            ++value;
        }
        m_PoweredDownQuantity.text = value.ToString();
    }

    public void DecreasePoweredDown()
    {
        int value = 0;
        if (Int32.TryParse(m_PoweredDownQuantity.text, out value))
        {
            --value;
        }
        m_PoweredDownQuantity.text = value.ToString();
    }

    /// <summary>
    /// The power and land cost steppers use the same parse-or-zero rule as the quantity steppers.
    /// </summary>
    public void IncreasePowerCost()
    {
        int value = 0;
        if (Int32.TryParse(m_PowerCost.text, out value))
        {
            ++value;
        }
        m_PowerCost.text = value.ToString();
    }

    public void DecreasePowerCost()
    {
        int value = 0;
        if (Int32.TryParse(m_PowerCost.text, out value))
        {
            --value;
        }
        m_PowerCost.text = value.ToString();
    }

    public void IncreaseLandCost()
    {
        int value = 0;
        if (Int32.TryParse(m_LandCost.text, out value))
        {
            ++value;
        }
        m_LandCost.text = value.ToString();
    }

    public void DecreaseLandCost()
    {
        int value = 0;
        if (Int32.TryParse(m_LandCost.text, out value))
        {
            --value;
        }
        m_LandCost.text = value.ToString();
    }
}
