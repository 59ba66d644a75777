/*
 * Shows one database's entries as a scrolling list, using a fixed pool of prefab rows created in
 * Awake. Awake and the filter setters only raise a pending flag. Update performs the rebuild once
 * the database from DatabaseManager exists and reports it is not loading, so a rebuild waits for
 * table data. RefreshGUI sizes the scroll panel from the number of visible entries, then stacks
 * visible entries one row apart and hides the other rows. Visibility combines the view option with
 * at most one active filter. Clicking a row opens the info screen unless this is a GM screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScreen : MonoBehaviour
{
	/// <summary>
	/// Pool size; an entry past this index gets no row and only an error is logged.
	/// </summary>
	const int MAX_ELEMENTS = 100;
	public GameObject m_oUIPrefab;
	public EObjectType m_eDatabase = EObjectType.None;
	public EViewOptions m_eViewOptions = EViewOptions.ShowAvailable;
	public bool m_bGMScreen = false;

	RectTransform m_ScrollableArea = null;
	/// <summary>
	/// Row spacing, used both to place rows and to size the scroll panel.
	/// </summary>
	float m_fElementHeight = 35;
	float m_fScrollPanelStartHeight = 0.0f;

	GameObject[] m_UIElementList = new GameObject[MAX_ELEMENTS];
	string m_szFilterByStat = string.Empty;
	string m_szFilterByResearch = string.Empty;
	string m_szFilterByStatType = string.Empty;
	bool m_bRefreshPending = false;
	
	void Awake()
	{
		m_ScrollableArea = GetComponent<RectTransform>();
		// The panel's starting height becomes its minimum height.
		m_fScrollPanelStartHeight = m_ScrollableArea.rect.height;
		
		if(m_oUIPrefab!=null)
		{
			for(int i=0; i<MAX_ELEMENTS; i++)
			{
				var newItem = Instantiate(m_oUIPrefab);
				newItem.transform.SetParent(m_ScrollableArea, false);
				newItem.SetActive(false);
				m_UIElementList[i] = newItem;
			}
		}
		
		m_bRefreshPending = true;
	}

	void Update()
	{
		if(m_bRefreshPending == true)
		{
			Colony_DB db = DatabaseManager.GetDB(m_eDatabase);
			if(db != null)
			{
				if(db.GetIsTableLoading() == false)
				{
					// The flag is cleared only when a refresh runs, so a missing or loading
					// database is retried every frame.
					m_bRefreshPending = false;
					RefreshGUI(true);
				}
			}
		}
	}

	public void ButtonClicked(ColonyObjectUI button)
	{
		if(m_bGMScreen == false)
		{
			GameObject screenManagerObj = GameObject.FindGameObjectWithTag("ScreenManager");
			ScreenManager screenManager = screenManagerObj.GetComponent<ScreenManager>();
			bool bShowFluff = false;
			// Fluff is shown for Sample and Tech entries in any view, and for Building and
			// Inventory entries only in the ShowAvailable view.
			if( m_eDatabase == EObjectType.Sample || m_eDatabase == EObjectType.Tech || (m_eDatabase == EObjectType.Building && m_eViewOptions == EViewOptions.ShowAvailable) || (m_eDatabase == EObjectType.Inventory && m_eViewOptions == EViewOptions.ShowAvailable) )
			{
				bShowFluff = true;
			}
			screenManager.ShowInfoScreen(button.GetDataType(), button.m_szObjectName, bShowFluff);
		}
	}
	public void RefreshGUI(bool bResetScroll)
	{
		Colony_DB db = DatabaseManager.GetDB(m_eDatabase);
		if(db != null)
		{
			// Entry reads are bracketed by StartDBAccess and EndDBAccess.
			db.StartDBAccess();
			int count = db.GetEntryCount();
			if(count > MAX_ELEMENTS)
			{
				Debug.LogError("Insufficient GUI Elements! in UIScreen");
			}

			int showElements = CountShownItems();
			
			// Example: 10 visible rows need 10*35+30 = 380; if the panel started at 500, it stays
			// 500.
			float fDesiredHeight = Mathf.Max(m_fScrollPanelStartHeight, (showElements*m_fElementHeight)+30);
			// The scroll position is saved before resizing and put back unless a reset was
			// requested.
			Vector2 prevPos = m_ScrollableArea.anchoredPosition;

			// Puts the bottom edge fDesiredHeight below the anchors and the top edge on them.
			m_ScrollableArea.offsetMin = new Vector2(m_ScrollableArea.offsetMin.x, -fDesiredHeight);
			m_ScrollableArea.offsetMax = new Vector2(m_ScrollableArea.offsetMax.x, 0);
			
			if(bResetScroll == false)
			{
				m_ScrollableArea.anchoredPosition = prevPos;
			}
			
			// index counts only visible rows, so hidden entries leave no gaps, while row slot i
			// stays tied to entry i. Example: if entries 0 and 2 are visible, slot 0 sits at y -20
			// and slot 2 at y -55.
			int index=0;
			for(int i=0; i<MAX_ELEMENTS; i++)
			{
				if(i<count)
				{
					ColonyObject item = db.GetEntry(i);

					if(GetIsVisible(item) == true)
					{
						var uiItem = m_UIElementList[i];
						float initialPosY = -20;
						uiItem.transform.localPosition = new Vector3(0, initialPosY+(-m_fElementHeight*index), 0);
						ColonyObjectUI theUI = uiItem.GetComponent<ColonyObjectUI>();
						if(theUI!=null)
						{
							theUI.SetContents(item);
						}
						uiItem.SetActive(true);
						index++;
					}
					else
					{
						m_UIElementList[i].SetActive(false);
					}
				}
				else
				{
					m_UIElementList[i].SetActive(false);
				}
			}
			db.EndDBAccess();
		}
	}

	bool GetIsVisible(ColonyObject item)
	{
		// ShowAvailable needs the entry to be available; ShowCountNonZero needs it available with
		// a nonzero count; ShowComplete needs a nonzero count.
		if(m_eViewOptions == EViewOptions.ShowAvailable && item.m_bAvailable == false)
		{
			return false;
		}

		if(m_eViewOptions == EViewOptions.ShowCountNonZero)
		{
			if(item.m_bAvailable == false || item.m_nTotalCount==0)
			{
				return false;
			}
		}

		if(m_eViewOptions == EViewOptions.ShowComplete && item.m_nTotalCount==0)
		{
			return false;
		}

		if(DoesFilterShowItem(item) == true)
		{
			return true;
		}

		return false;
	}

	int CountShownItems()
	{
		int result = 0;
		
		Colony_DB db = DatabaseManager.GetDB(m_eDatabase);
		if(db != null)
		{
			int count = db.GetEntryCount();

			// Count Visible Items
			for(int i=0; i<count; i++)
			{
				ColonyObject item = db.GetEntry(i);
				if(GetIsVisible(item) == true)
				{
					result++;
				}
			}
		}

		return result;
	}

	bool DoesFilterShowItem(ColonyObject item)
	{
		// Only the first non-empty filter is applied, in the order stat, research, stat type;
		// setting one does not clear the others. "All" passes every entry.
		if(m_szFilterByStat != string.Empty)
		{
			if(m_szFilterByStat == "All")
			{
				return true;
			}
			// Passes entries whose Status child of that name has a count above zero.
			if(item.GetStat(m_szFilterByStat)>0)
			{
				return true;
			}
			return false;
		}
		else if(m_szFilterByResearch != string.Empty)
		{
			if(m_szFilterByResearch == "All")
			{
				return true;
			}
			if(m_szFilterByResearch == "Not Researched" && item.m_nTotalCount == 0)
			{
				return true;
			}
			if(m_szFilterByResearch == "Researched" && item.m_nTotalCount > 0)
			{
				return true;
			}
			return false;
		}
		else if(m_szFilterByStatType != string.Empty)
		{
			if(m_szFilterByStatType == "All")
			{
				return true;
			}
			// Stockpiles and Game Rules split stats by whether the name matches an EColonyStats
			// member before GameRules.
			if(m_szFilterByStatType == "Stockpiles" && GetIsStockpile(item.m_szName) == true)
			{
				return true;
			}
			if(m_szFilterByStatType == "Game Rules" && GetIsStockpile(item.m_szName) == false)
			{
				return true;
			}
			return false;
		}
		return true;
	}

	bool GetIsStockpile(string szStatName)
	{
		// Stockpile stats are the enum members before GameRules. This relies on the enum values
		// being ordered, since GetValues returns them sorted and the loop stops at the first one
		// at or past GameRules.
		foreach (EColonyStats stat in System.Enum.GetValues(typeof(EColonyStats)))
		{
			if(stat == EColonyStats.None)
			{
				continue;
			}

			if(stat >= EColonyStats.GameRules)
			{
				break;
			}

			if(szStatName == stat.ToString())
			{
				return true;
			}
		}
		return false;
	}

	public void SetStatFilter(string szFilterByStat)
	{
		m_szFilterByStat = szFilterByStat;
		// The rebuild is deferred to Update, so it waits until the table is no longer loading.
		m_bRefreshPending = true;
	}

	public void SetResearchFilter(string szFilterByResearch)
	{
		m_szFilterByResearch = szFilterByResearch;
		m_bRefreshPending = true;
	}

	public void SetStatTypeFilter(string szFilterByStatType)
	{
		m_szFilterByStatType = szFilterByStatType;
		m_bRefreshPending = true;
	}
}
