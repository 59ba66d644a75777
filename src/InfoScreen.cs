/*
 * Shows a detail panel for one database entry and lets a game-master user finish or sell it. Show
 * reads the entry through DatabaseManager, fills the name, description and cost text, resizes the
 * description box and decides which buttons appear. It remembers the entry's type and name, and
 * after the player confirms through QuestionScreen, the complete and sell paths use them to reload
 * the same entry, change its counts and the colony's resources, save it and refresh every screen.
 * FormatStat turns stat names and counts into the lines listed under upkeep and effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoScreen : MonoBehaviour
{
    private const int STAT_COUNT = 4;
    private const int UNLOCK_COUNT = 4;

    public Text m_NameField;
    public Text m_TypeField;
    public Text m_DescField;
    public Text m_CostField;
    public GameObject m_CompleteButton;
    public GameObject m_SellButton;
    /// <summary>
    /// Taken from the object tagged DatabaseManager in Awake; it supplies the surplus land and
    /// fabrication figures used when checking affordability and when building inventory.
    /// </summary>
    protected StatManager m_StatManager;

    /// <summary>
    /// Set by Show to the displayed entry; CompleteConfirmed and SellConfirmed look the entry up
    /// again by this name and m_eType rather than keeping the object Show read.
    /// </summary>
    private string m_szName = string.Empty;
    private EObjectType m_eType = EObjectType.None;
    private ScreenManager m_sScreenMan;
    private DatabaseManager m_DatabaseManager;

    /// <summary>
    /// If no object carries the DatabaseManager tag, both manager fields stay null. Deactivating at
    /// the end keeps the panel hidden until Show turns it on.
    /// </summary>
    private void Awake()
    {
        GameObject oDatabaseManager = GameObject.FindGameObjectWithTag("DatabaseManager");
        if(oDatabaseManager)
        {
            m_StatManager = oDatabaseManager.GetComponent<StatManager>();
            m_DatabaseManager = oDatabaseManager.GetComponent<DatabaseManager>();
        }

        // Show asks this ScreenManager, found on the hierarchy root, whether game-master mode is
        // on.
        m_sScreenMan = transform.root.GetComponent<ScreenManager>();
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update ()
    {
	}

    /// <summary>
    /// bShowCompleteButton is only the caller's request: game-master mode can override it for
    /// samples and techs already done, and outside that mode no action button is shown at all.
    /// </summary>
    public void Show(EObjectType eType, string szName, bool bShowCompleteButton)
    {
        ColonyObject oData = DatabaseManager.GetEntry(eType, szName);
        m_szName = szName;
        m_eType = eType;

        m_NameField.text = oData.m_szName;
        m_TypeField.text = oData.m_eType.ToString();
        m_DescField.text = oData.m_szDescription;
        
        // For example, an entry with two units powered down gets a blank line and then "Powered
        // Down: 2" below its description.
        if(oData.m_nPoweredDownCount > 0)
           m_DescField.text += "\n\nPowered Down: " + oData.m_nPoweredDownCount;

        // Only these countable kinds get a quantity suffix, so a building with a total count of 3
        // shows its name followed by " (x3)"; a count of zero adds nothing.
        if (oData.m_eType == EObjectType.Building || oData.m_eType == EObjectType.Feature || oData.m_eType == EObjectType.Inventory)
        {
            if( oData.m_nTotalCount > 0 )
                m_NameField.text += " (x" + oData.m_nTotalCount.ToString() + ")";
        }

        // The cost block appears only if at least one of the four costs is positive, and then
        // lists just the positive ones as spent over cost, such as "Materials: 5/20". Otherwise
        // the field is cleared, so text from the previously shown entry does not remain.
        if (oData.m_nLabourCost > 0 ||
            oData.m_nMaterialCost > 0 ||
            oData.m_nPolymerCost > 0 ||
            oData.m_nOrganicCost > 0 )
        {
            m_CostField.text = "<b>Cost:</b>" + '\n';
            
            if (oData.m_nLabourCost > 0)
                m_CostField.text += "Labour: " + oData.m_nLabourSpent + "/" + oData.m_nLabourCost + '\n';

            if (oData.m_nMaterialCost > 0)
                m_CostField.text += "Materials: " + oData.m_nMaterialSpent + "/" + oData.m_nMaterialCost + '\n'; 

            if (oData.m_nPolymerCost > 0)
                m_CostField.text += "Polymers: " + oData.m_nPolymerSpent + "/" + oData.m_nPolymerCost + '\n';

            if (oData.m_nOrganicCost > 0)
                m_CostField.text += "Organics: " + oData.m_nOrganicSpent + "/" + oData.m_nOrganicCost + '\n';
        }
        else
        {
            m_CostField.text = string.Empty;
        }

        // The unlock list mixes status entries, which become upkeep or effect lines, with other
        // entries, which are listed by name and type as things this entry unlocks.
        string szUpkeepDesc = string.Empty;
        string szUnlocksDesc = string.Empty, szEffectDesc = string.Empty;
        foreach (ColonyObject oUnlock in oData.m_lUnlockList)
        {
            if (oUnlock.m_eType == EObjectType.Status)
            {
                // Power and land use with a positive count go to upkeep; with a count of zero or
                // below they fall through to the checks below, where a zero count is dropped.
                if (oUnlock.m_szName == EStat.PowerUsed.ToString() || oUnlock.m_szName == EStat.LandUsed.ToString())
                {
                    if(oUnlock.m_nTotalCount > 0)
                    {
                        if (szUpkeepDesc.Length > 0)
                            szUpkeepDesc += '\n';
                        szUpkeepDesc += FormatStat(oUnlock.m_szName, oUnlock.m_nTotalCount);
                        continue;
                    }
                }

                // Aggression stats never appear here, matching FormatStat, which returns an empty
                // string for them.
                if (oUnlock.m_szName == EStat.AggressionIncreased.ToString() || oUnlock.m_szName == EStat.AggressionDecreased.ToString())
                {
                    continue; // skip aggro
                }

                // Entries without a usable name, or with a zero amount, would print an empty or
                // meaningless line, so they are dropped.
                if (oUnlock.m_szName == string.Empty || oUnlock.m_szName == EObjectType.None.ToString() ||
                    oUnlock.m_nTotalCount == 0 )
                {
                    continue;
                }

                if (szEffectDesc.Length > 0)
                    szEffectDesc += '\n';

                szEffectDesc += FormatStat(oUnlock.m_szName, oUnlock.m_nTotalCount);
            }
            else
            {
                if (oUnlock.m_szName == string.Empty || oUnlock.m_szName == EObjectType.None.ToString())
                {
                    continue;
                }

                if (szUnlocksDesc.Length > 0)
                    szUnlocksDesc += '\n';

                szUnlocksDesc += oUnlock.m_szName + " (" + oUnlock.m_eType.ToString() + ")";
            }
        }

        // The three sections are appended in the fixed order upkeep, effect, unlocks, each after a
        // blank line and only when it has content.
        if (szUpkeepDesc.Length > 0)
        {
            m_DescField.text +="\n\n";
            m_DescField.text += "<b>Upkeep:</b>" + '\n' + szUpkeepDesc;
        }

        if (szEffectDesc.Length > 0)
        {
            m_DescField.text += "\n\n";
            m_DescField.text += "<b>Effect:</b>" + '\n' + szEffectDesc;
        }
        
        if (szUnlocksDesc.Length > 0)
        {
            m_DescField.text += "\n\n";
            m_DescField.text += "<b>Unlocks:</b>" + '\n' + szUnlocksDesc;
        }

        // Resizing has to follow all description text, because the new height is taken from the
        // text's preferred height.
        UpdateTextBoxSize();
        
        gameObject.SetActive(true);
        // Moving the panel to the last sibling draws it above the other UI under the same parent.
        gameObject.GetComponent<RectTransform>().SetAsLastSibling();

        if( m_sScreenMan.GetIsGMModeEnabled() )
        {
            // samples can only be completed once
            if (oData.m_eType == EObjectType.Sample || oData.m_eType == EObjectType.Tech )
            {
                if (oData.m_nTotalCount > 0)
                    bShowCompleteButton = false;
            }

            // The complete button stays visible when the colony cannot afford the entry but cannot
            // be pressed; selling is offered only for buildings with at least one unit.
            m_CompleteButton.GetComponent<Button>().interactable = CheckCanAfford(oData);
            m_CompleteButton.SetActive(bShowCompleteButton);
            m_SellButton.SetActive(oData.m_eType == EObjectType.Building && oData.m_nTotalCount > 0);
        }
        else
        {
            m_CompleteButton.SetActive(false);
            m_SellButton.SetActive(false);
        }
    }

    /// <summary>
    /// Pushes the bottom edge of the description box down to fit its text plus 20 units of padding:
    /// a preferred height of 180 sets offsetMin.y to -200, and the left offset is kept.
    /// </summary>
    private void UpdateTextBoxSize()
    {
        RectTransform t = m_DescField.GetComponent<RectTransform>();
        t.offsetMin = new Vector2(t.offsetMin.x, -(m_DescField.preferredHeight + 20));
    }

    /// <summary>
    /// Compares the colony's stored materials, organics and polymers with the entry's full costs,
    /// not the unspent remainder, and its land use with the surplus land production. A missing
    /// status database counts as unaffordable, and labour is not part of the test.
    /// </summary>
    private bool CheckCanAfford( ColonyObject data )
    {
        Colony_DB db = DatabaseManager.GetDB(EObjectType.Status);
        if (db == null)
            return false;

        // Reads are bracketed by StartDBAccess and EndDBAccess; the three counts are copied into
        // locals before access ends.
        db.StartDBAccess();
        int nMaterialCountDB = db.GetEntry(EColonyStats.Materials.ToString()).m_nTotalCount;
        int nOrganicCountDB = db.GetEntry(EColonyStats.Organics.ToString()).m_nTotalCount;
        int nPolymerCountDB = db.GetEntry(EColonyStats.Polymers.ToString()).m_nTotalCount;
        db.EndDBAccess();

        int nLandProductionPerNight = m_StatManager.GetStat( EResource.Land, EChange.Production, ESource.SurplusTotal );
        int nLandCost = 0;
        // Only the first LandUsed status entry is taken; an entry with no land use leaves
        // nLandCost at 0, which passes the land test.
        foreach (ColonyObject oUnlock in data.m_lUnlockList)
        {
            if (oUnlock.m_eType == EObjectType.Status && oUnlock.m_szName == EStat.LandUsed.ToString() )
            {
                nLandCost = oUnlock.m_nTotalCount;
                break;
            }
        }

        // Example: 30 materials against a cost of 20, enough organics and polymers, and a land
        // cost of 2 with a land surplus of 1 gives false on land alone.
        return (nMaterialCountDB >= data.m_nMaterialCost &&
                nOrganicCountDB >= data.m_nOrganicCost &&
                nPolymerCountDB >= data.m_nPolymerCost &&
                ( nLandCost <= 0 || nLandProductionPerNight >= nLandCost) );
    }

    /// <summary>
    /// Asks for confirmation first; CompleteConfirmed runs only when yes is pressed, and nothing
    /// happens if no QuestionScreen instance exists.
    /// </summary>
    public void Complete()
    {
        QuestionScreen.Show(CompleteConfirmed);
    }

    /// <summary>
    /// Finishes the entry remembered by Show at once, paying whatever is still owed.
    /// </summary>
    public void CompleteConfirmed()
    {
        Colony_DB db = DatabaseManager.GetDB(m_eType);
        ColonyObject oData = db.GetEntry(m_szName);

        // Labour is marked fully spent without drawing on any stock.
        if( oData.m_nLabourCost > oData.m_nLabourSpent)
        {
            oData.m_nLabourSpent = oData.m_nLabourCost;
        }

        // Each resource is charged only its unspent part: with a material cost of 20 and 5 already
        // spent, 15 materials are taken and spent becomes 20.
        if (oData.m_nMaterialCost > oData.m_nMaterialSpent)
        {
            DatabaseManager.AdjustResource(EColonyStats.Materials, -(oData.m_nMaterialCost- oData.m_nMaterialSpent));
            oData.m_nMaterialSpent = oData.m_nMaterialCost;
        }
        
        if (oData.m_nOrganicCost > oData.m_nOrganicSpent)
        {
            DatabaseManager.AdjustResource(EColonyStats.Organics, -(oData.m_nOrganicCost- oData.m_nOrganicSpent));
            oData.m_nOrganicSpent = oData.m_nOrganicCost;
        }

        if (oData.m_nPolymerCost > oData.m_nPolymerSpent)
        {
            DatabaseManager.AdjustResource(EColonyStats.Polymers, -(oData.m_nPolymerCost- oData.m_nPolymerSpent));
            oData.m_nPolymerSpent = oData.m_nPolymerCost;
        }

        bool bIsComplete = false;
        if (oData.m_nLabourSpent >= oData.m_nLabourCost &&
            oData.m_nMaterialSpent >= oData.m_nMaterialCost &&
            oData.m_nOrganicSpent >= oData.m_nOrganicCost &&
            oData.m_nPolymerSpent >= oData.m_nPolymerCost)
        {
            // Unlocks are applied only on the first completion, while the total count is still
            // zero, so later builds do not unlock the same entries again.
            if (oData.m_nTotalCount == 0)
            {
                foreach (ColonyObject oUnlockName in oData.m_lUnlockList)
                {
                    DatabaseManager.UnlockEntry(oUnlockName.m_eType, oUnlockName.m_szName);
                }
            }

            // Example: a fabrication surplus of 4 raises an inventory count of 10 to 14; every
            // other kind gains exactly one.
            if (oData.m_eType == EObjectType.Inventory)
            {
                // Inventory Items get built in batches, and this is based on production
                int nProductionPerNight = m_StatManager.GetStat(EResource.Fabrication, EChange.Production, ESource.SurplusTotal);
                oData.m_nTotalCount += nProductionPerNight;
            }
            else
                oData.m_nTotalCount++;

            // Spent amounts go back to zero so the next build of the same entry starts from
            // nothing.
            oData.m_nLabourSpent = 0;
            oData.m_nMaterialSpent = 0;
            oData.m_nOrganicSpent = 0;
            oData.m_nPolymerSpent = 0;

            bIsComplete = true;
        }

        // The changed entry is saved and every screen is refreshed before the panel is closed or
        // redrawn.
        DatabaseManager.SaveData(db, oData, m_szName, false);

        if(m_DatabaseManager)
            m_DatabaseManager.RefreshAll();

        if ( bIsComplete )
           gameObject.SetActive(false);
        else // tick down to 100%
           Show(m_eType, m_szName, true);
    }

    /// <summary>
    /// Same confirmation flow as Complete, leading to SellConfirmed.
    /// </summary>
    public void Sell()
    {
        QuestionScreen.Show(SellConfirmed);
    }

    /// <summary>
    /// Removes one unit of the remembered entry and refunds half of each resource cost, rounded up.
    /// </summary>
    public void SellConfirmed()
    {
        Colony_DB db = DatabaseManager.GetDB(m_eType);
        ColonyObject oData = db.GetEntry(m_szName);

        // Rounding up favours odd costs: a cost of 15 refunds CeilToInt(7.5) = 8, and a cost of 0
        // refunds 0. Labour is not refunded.
        int nMaterialSold = Mathf.CeilToInt(oData.m_nMaterialCost * 0.5f);
        int nOrganicSold = Mathf.CeilToInt(oData.m_nOrganicCost * 0.5f);
        int nPolymerSold = Mathf.CeilToInt(oData.m_nPolymerCost * 0.5f);

        DatabaseManager.AdjustResource(EColonyStats.Materials, nMaterialSold);
        DatabaseManager.AdjustResource(EColonyStats.Organics, nOrganicSold);
        DatabaseManager.AdjustResource(EColonyStats.Polymers,  nPolymerSold);

        // The powered-down tally drops with the total, but only while positive, so this path
        // cannot push it below zero.
        oData.m_nTotalCount--;
        if(oData.m_nPoweredDownCount > 0)
            oData.m_nPoweredDownCount--;

        DatabaseManager.SaveData(db, oData, m_szName, false);

        if (m_DatabaseManager)
            m_DatabaseManager.RefreshAll();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Builds one line made of a label, a colon and a signed amount; the sign rules differ by stat
    /// group, as traced in the cases below.
    /// </summary>
    private string FormatStat(string szStatName, int nStatCount)
    {
        string szOutputName = string.Empty;
        string szDescription = nStatCount.ToString();

        // Gain stats add a plus only for positive counts: ("Water", 5) gives "Water: +5" and
        // ("FoodFresh", -2) gives "Fresh Food: -2". Usage stats such as WaterUsed prefix a minus
        // instead, so ("WaterUsed", 5) gives "Water: -5".
        switch (szStatName)
        {
            case "FoodFresh":
                szOutputName = "Fresh Food: ";
                if (nStatCount > 0)
                    szOutputName += "+";
                szOutputName += szDescription;
                break;

            case "FoodPreserved":
                szOutputName = "Preserved Food: ";
                if (nStatCount > 0)
                    szOutputName += "+";
                szOutputName += szDescription;
                break;

            case "FoodStorage":
                szOutputName = "Food Storage: ";
                if (nStatCount > 0)
                    szOutputName += "+";
                szOutputName += szDescription;
                break;

            case "FoodUsed":
                szOutputName = "Food: ";
                if (nStatCount > 0)
                    szOutputName += "-";
                szOutputName += szDescription;
                break;

            case "Water":
                szOutputName = "Water: ";
                if (nStatCount > 0)
                    szOutputName += "+";
                szOutputName += szDescription;
                break;

            case "WaterStorage":
                szOutputName = "Water Storage: ";
                if (nStatCount > 0)
                    szOutputName += "+";
                szOutputName += szDescription;
                break;

            case "WaterUsed":
                szOutputName = "Water: ";
                if (nStatCount > 0)
                    szOutputName += "-";
                szOutputName += szDescription;
                break;
            case "Labour":
                szOutputName = "Labour: ";
                if (nStatCount > 0)
                    szOutputName += "+";
                szOutputName += szDescription;
                break;

            case "LabourUsed":
                szOutputName = "Labour: ";
                if (nStatCount > 0)
                    szOutputName += "-";
                szOutputName += szDescription;
                break;

            case "Materials":
                szOutputName = "Materials: ";
                if (nStatCount > 0)
                    szOutputName += "+";
                szOutputName += szDescription;
                break;

            case "Organics":
                szOutputName = "Organics: ";
                if (nStatCount > 0)
                    szOutputName += "+";
                szOutputName += szDescription;
                break;

            case "Polymers":
                szOutputName = "Polymers: ";
                if (nStatCount > 0)
                    szOutputName += "+";
                szOutputName += szDescription;
                break;

            case "Power":
                szOutputName = "Power: ";
                if (nStatCount > 0)
                    szOutputName += "+";
                szOutputName += szDescription;
                break;

            // Power and land costs carry no sign: ("PowerUsed", 3) gives "Power Cost: 3".
            case "PowerUsed":
                szOutputName = "Power Cost: ";
                szOutputName += szDescription;
                break;

            case "Land":
                szOutputName = "Land: ";
                if (nStatCount > 0)
                    szOutputName += "+";
                szOutputName += szDescription;
                break;

            case "LandUsed":
                szOutputName = "Land Cost: ";
                szOutputName += szDescription;
                break;

            // The paired increased and decreased stats have a fixed sign in their label, so
            // ("CrimeDecreased", 3) gives "Crime: -3".
            case "CrimeIncreased":
                szOutputName = "Crime: +";
                szOutputName += szDescription;
                break;

            case "CrimeDecreased":
                szOutputName = "Crime: -";
                szOutputName += szDescription;
                break;

            case "MoraleIncreased":
                szOutputName = "Morale: +";
                szOutputName += szDescription;
                break;

            case "MoraleDecreased":
                szOutputName = "Morale: -";
                szOutputName += szDescription;
                break;

            case "PollutionProduced":
                szOutputName = "Pollution: +";
                szOutputName += szDescription;
                break;

            case "PollutionCleaned":
                szOutputName = "Pollution: -";
                szOutputName += szDescription;
                break;


            case "Accommodation":
                szOutputName = "Accommodation: ";
                if (nStatCount > 0)
                    szOutputName += "+";
                szOutputName += szDescription;
                break;

            case "DefenceIncreased":
                szOutputName = "Defence: +";
                szOutputName += szDescription;
                break;

            case "DefenceDecreased":
                szOutputName = "Defence: -";
                szOutputName += szDescription;
                break;

            // Both aggression cases leave the label empty, so an empty string is returned.
            case "AggressionIncreased":
                // skip - too obcure for player to understand
                break;

            case "AggressionDecreased":
                // skip - too obcure for player to understand
                break;

            case "LabourScience":
                szOutputName = "Science Labour: ";
                if (nStatCount > 0)
                    szOutputName += "+";
                szOutputName += szDescription;
                break;

            case "LabourEngineer":
                szOutputName = "Engineering Labour: ";
                if (nStatCount > 0)
                    szOutputName += "+";
                szOutputName += szDescription;
                break;

            case "LabourMilitary":
                szOutputName = "Security Labour: ";
                if (nStatCount > 0)
                    szOutputName += "+";
                szOutputName += szDescription;
                break;

            case "Fabrication":
                szOutputName = "Fabrication: ";
                if (nStatCount > 0)
                    szOutputName += "+";
                szOutputName += szDescription;
                break;

            // Stats without a case fall back to their raw name, so ("Speed", 2) gives "Speed: +2".
            default:
                szOutputName = szStatName + ": ";
                if (nStatCount > 0)
                    szOutputName += "+";
                szOutputName += szDescription;
                break;
        }
        return szOutputName;
    }
}
