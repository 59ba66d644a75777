/*
 * Builds the tablet's object tree in code, starting from Player.Reset. It makes the manager
 * objects, an inactive root of row prefabs, and the camera. It then makes a Canvas with a
 * navigation bar, five screens each holding a Pane, an edit form, and the info, question, sound,
 * tooltip and widget objects. Small helpers create each named object with its components and
 * controls. Each script's fields are filled with the objects made for it, and each button's click
 * and each dropdown's change is wired to a script method.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds, from the real classes, the objects that a scene of the tablet holds, with the scripts'
/// fields set and the buttons and dropdowns wired as the scene wires them.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Stat panel types for the Stats pane, made in this order. StatPanel names each object by
	/// dropping the StatUI prefix, so StatUIFoodFresh becomes FoodFresh.
	/// </summary>
	static readonly Type[] s_aStatPanels =
	{
		typeof(StatUIPopulation), typeof(StatUIFoodFresh), typeof(StatUIFoodPreserved), typeof(StatUIWater),
		typeof(StatUIMaterials), typeof(StatUIPolymers), typeof(StatUIOrganics), typeof(StatUILabour),
		typeof(StatUIPower), typeof(StatUILand), typeof(StatUIMorale), typeof(StatUICrime),
		typeof(StatUIPollution), typeof(StatUIDefence), typeof(StatUIFabrication),
	};

	public static void Build()
	{
		Player.Reset();

		// DatabaseManager and StatManager share one object, so the End Turn button wired later
		// calls EndTurn on this same StatManager.
		GameObject oDatabaseManager = Make("DatabaseManager", null, typeof(DatabaseManager), typeof(StatManager));
		oDatabaseManager.tag = "DatabaseManager";
		StatManager statManager = oDatabaseManager.GetComponent<StatManager>();

		// Row prefabs sit under an inactive root: their clones are active, as a prefab's are.
		GameObject oPrefabs = Make("Prefabs", null);
		// Being inactive also keeps the prefabs out of show output and out of the button-text
		// search in Commands, though a path such as Prefabs/ObjectRow still resolves.
		oPrefabs.SetActive(false);
		// ObjectRow is the only row with a Count label.
		GameObject oObjectRow = Row(oPrefabs.transform, "ObjectRow", true);
		GameObject oBuildingRow = Row(oPrefabs.transform, "BuildingRow", false);
		// BuildingRow holds three empty labels for BuildingIcons, and an Available object with an
		// Image as CompleteIcon's icon.
		BuildingIcons buildingIcons = oBuildingRow.AddComponent<BuildingIcons>();
		buildingIcons.m_QuantityText = Label(oBuildingRow.transform, "Quantity", string.Empty);
		buildingIcons.m_PowerText = Label(oBuildingRow.transform, "Power", string.Empty);
		buildingIcons.m_LandText = Label(oBuildingRow.transform, "Land", string.Empty);
		oBuildingRow.AddComponent<CompleteIcon>().m_Icon = Make("Available", oBuildingRow.transform, typeof(Image));
		GameObject oEventRow = Row(oPrefabs.transform, "EventRow", false);
		oEventRow.AddComponent<Image>();
		AlertIcon alertIcon = oEventRow.AddComponent<AlertIcon>();
		alertIcon.m_Icon = Make("Icon", oEventRow.transform, typeof(Image)).GetComponent<Image>();
		// The three alert sprites carry only names, which show prints after image on or image off.
		alertIcon.m_LowIcon = new Sprite { name = "Low" };
		alertIcon.m_MedIcon = new Sprite { name = "Medium" };
		alertIcon.m_HighIcon = new Sprite { name = "High" };
		GameObject oSoundRow = Row(oPrefabs.transform, "SoundRow", false);
		// Row already added ColonyObjectUI, so this fetches that component to set its description
		// label.
		oSoundRow.GetComponent<ColonyObjectUI>().m_Desc = Label(oSoundRow.transform, "Desc", string.Empty);

		SoundManager soundManager = Make("SoundManager", null, typeof(SoundManager)).GetComponent<SoundManager>();
		// The AudioSource prefab sits under the inactive Prefabs root too.
		soundManager.m_SoundEventPrefab = Make("AudioSource", oPrefabs.transform, typeof(AudioSource));
		// Clips that carry only names; show prints the name of the clip a playing AudioSource
		// holds.
		soundManager.m_SoundList = new[] { new AudioClip { name = "Alarm" }, new AudioClip { name = "Airlock" }, new AudioClip { name = "Reactor Hum" } };

		// GlitchEffect on the camera lets show print its on or off state and its intensity.
		GameObject oCamera = Make("Main Camera", null, typeof(Camera), typeof(GlitchEffect), typeof(CameraManager));
		oCamera.tag = "MainCamera";
		CameraManager cameraManager = oCamera.GetComponent<CameraManager>();
		// Loading and GlitchCamera hang under the camera, with the Boot text and the Error label
		// below them.
		cameraManager.m_LoadingScreen = Make("Loading", oCamera.transform);
		Make("Boot", cameraManager.m_LoadingScreen.transform, typeof(Text), typeof(LoadingAnimation));
		cameraManager.m_GlitchCamera = Make("GlitchCamera", oCamera.transform);
		cameraManager.m_GlitchText = Label(cameraManager.m_GlitchCamera.transform, "Error", string.Empty);

		GameObject oCanvas = Make("Canvas", null, typeof(Canvas), typeof(ScreenManager));
		oCanvas.tag = "ScreenManager";
		ScreenManager screenManager = oCanvas.GetComponent<ScreenManager>();
		Transform nav = Make("Nav", oCanvas.transform).transform;
		// Each screen's index in this array is the number its nav button passes to ShowScreen.
		string[] aScreens = { "GM", "Stats", "Buildings", "Research", "Colony" };
		Transform[] aPanes = new Transform[aScreens.Length];
		screenManager.m_aScreenList = new RectTransform[aScreens.Length];
		for (int i = 0; i < aScreens.Length; i++)
		{
			// nScreen copies i for the lambda; capturing i itself would give every button 5, the
			// value that ends the loop.
			int nScreen = i;
			screenManager.m_aScreenList[i] = (RectTransform)Make(aScreens[i], oCanvas.transform).transform;
			aPanes[i] = Make("Pane", screenManager.m_aScreenList[i]).transform;
			// The button's name and label are both the screen name, so 'click Canvas/Nav/Stats'
			// reaches it by path, and 'click Stats' can reach it by text.
			MakeButton(nav, aScreens[i], () => screenManager.ShowScreen(nScreen));
		}

		// The edit form is built before the GM list, since GMScreen and its Create button need it.
		EditObjectScreen editScreen = BuildEditScreen(oCanvas.transform);

		UIScreen gmList = List(aPanes[0], "List", EObjectType.None, EViewOptions.ShowAll, oObjectRow);
		gmList.m_bGMScreen = true;
		// GMScreen shares the list's object; its eight table buttons sit in Tables beside the
		// list.
		GMScreen gmScreen = gmList.gameObject.AddComponent<GMScreen>();
		gmScreen.m_EditScreen = editScreen;
		Transform tables = Make("Tables", aPanes[0]).transform;
		MakeButton(tables, "Status", gmScreen.ShowStatusScreen);
		MakeButton(tables, "Event", gmScreen.ShowEventScreen);
		MakeButton(tables, "Building", gmScreen.ShowBuildingScreen);
		MakeButton(tables, "Feature", gmScreen.ShowFeatureScreen);
		MakeButton(tables, "Sample", gmScreen.ShowSampleScreen);
		MakeButton(tables, "Tech", gmScreen.ShowTechScreen);
		MakeButton(tables, "Policy", gmScreen.ShowPolicyScreen);
		MakeButton(tables, "Inventory", gmScreen.ShowInventoryScreen);
		gmScreen.m_CreateButton = MakeButton(aPanes[0], "Create", editScreen.CreateNew);
		// The GM filter starts on option 1, Stockpiles, and drives only gmList; its object is
		// handed to GMScreen as m_Filter.
		FilterByStatType filterByStatType = Filter<FilterByStatType>(aPanes[0], "Filter", 1, "All", "Stockpiles", "Game Rules");
		filterByStatType.m_aUIScreen = new[] { gmList };
		gmScreen.m_Filter = filterByStatType.gameObject;
		// The Aggression panel sits in the GM pane, apart from the fifteen on the Stats pane.
		gmScreen.m_AggressionStat = StatPanel(aPanes[0], typeof(StatUIAggression));

		foreach (Type type in s_aStatPanels)
		{
			StatPanel(aPanes[1], type);
		}
		// Made after the panels, End Turn is the last child of the Stats pane.
		MakeButton(aPanes[1], "End Turn", statManager.EndTurn);

		// Constructed and Blueprints share the BuildingRow prefab and one stat filter, which
		// updates both.
		UIScreen constructed = List(aPanes[2], "Constructed", EObjectType.Building, EViewOptions.ShowCountNonZero, oBuildingRow);
		UIScreen blueprints = List(aPanes[2], "Blueprints", EObjectType.Building, EViewOptions.ShowAvailable, oBuildingRow);
		// This filter gets no options, so Dropdown.value ignores the start option and it stays at
		// 0.
		Filter<FilterByStat>(aPanes[2], "StatFilter", 0).m_aUIScreen = new[] { constructed, blueprints };

		// The Research pane holds a Tech list filtered by research state, starting on Not
		// Researched, and a Samples list with no filter.
		UIScreen tech = List(aPanes[3], "Tech", EObjectType.Tech, EViewOptions.ShowAvailable, oObjectRow);
		Filter<FilterByResearch>(aPanes[3], "ResearchFilter", 1, "All", "Not Researched", "Researched").m_aUIScreen = new[] { tech };
		List(aPanes[3], "Samples", EObjectType.Sample, EViewOptions.ShowComplete, oObjectRow);

		// The Colony pane's four lists have no filter.
		List(aPanes[4], "Events", EObjectType.Event, EViewOptions.ShowAvailable, oEventRow);
		List(aPanes[4], "Features", EObjectType.Feature, EViewOptions.ShowCountNonZero, oBuildingRow);
		List(aPanes[4], "Policies", EObjectType.Policy, EViewOptions.ShowAll, oObjectRow);
		List(aPanes[4], "Inventory", EObjectType.Inventory, EViewOptions.ShowAvailable, oObjectRow);

		// The info panel keeps its Complete and Sell buttons as their objects, not as Button
		// components.
		InfoScreen infoScreen = Make("Info", oCanvas.transform, typeof(InfoScreen)).GetComponent<InfoScreen>();
		infoScreen.m_NameField = Label(infoScreen.transform, "Name", string.Empty);
		infoScreen.m_TypeField = Label(infoScreen.transform, "Type", string.Empty);
		infoScreen.m_DescField = Label(infoScreen.transform, "Desc", string.Empty);
		infoScreen.m_CostField = Label(infoScreen.transform, "Cost", string.Empty);
		infoScreen.m_CompleteButton = MakeButton(infoScreen.transform, "Complete", infoScreen.Complete).gameObject;
		infoScreen.m_SellButton = MakeButton(infoScreen.transform, "Sell", infoScreen.Sell).gameObject;
		screenManager.m_InfoScreen = infoScreen;

		// The question panel's Yes and No buttons call the QuestionScreen's answers; its Text
		// label is fixed.
		QuestionScreen questionScreen = Make("Question", oCanvas.transform, typeof(QuestionScreen)).GetComponent<QuestionScreen>();
		Label(questionScreen.transform, "Text", "Are you sure?");
		MakeButton(questionScreen.transform, "Yes", questionScreen.ButtonYes);
		MakeButton(questionScreen.transform, "No", questionScreen.ButtonNo);

		SoundPanel soundPanel = Make("Sounds", oCanvas.transform, typeof(SoundPanel)).GetComponent<SoundPanel>();
		soundPanel.m_SoundManager = soundManager;
		SoundList soundList = Make("List", soundPanel.transform, typeof(SoundList)).GetComponent<SoundList>();
		soundList.m_SoundManager = soundManager;
		soundList.m_oUIPrefab = oSoundRow;
		// Made after the loop, Sound Board is the sixth button in Nav, after the five screen
		// buttons.
		MakeButton(nav, "Sound Board", soundPanel.ShowSoundPanel);

		// The tooltip and its text carry CanvasRenderer components, so show prints their alpha.
		TooltipPanel tooltipPanel = Make("Tooltip", oCanvas.transform, typeof(CanvasRenderer), typeof(TooltipPanel)).GetComponent<TooltipPanel>();
		tooltipPanel.tooltipText = Make("Text", tooltipPanel.transform, typeof(Text), typeof(CanvasRenderer)).GetComponent<Text>();
		Label(oCanvas.transform, "DebugModeText", "DEBUG MODE").gameObject.AddComponent<DebugModeText>();

		// The bar is the only widget given a size; show prints it as width 100.0.
		Transform widgets = Make("Widgets", oCanvas.transform).transform;
		((RectTransform)Make("Bar", widgets, typeof(WidgitBar)).transform).sizeDelta = new Vector2(100f, 10f);
		Make("Spinner", widgets, typeof(WidgitSpin));
		Make("Stripe", widgets, typeof(Image), typeof(WidgitStripe));
	}

	/// <summary>
	/// Builds the edit form under the canvas and fills its fields. Only the Importance dropdown
	/// gets options here, so the Type, stat and unlock dropdowns start empty and refuse pick until
	/// options are added.
	/// </summary>
	static EditObjectScreen BuildEditScreen(Transform canvas)
	{
		EditObjectScreen edit = Make("Edit", canvas, typeof(EditObjectScreen)).GetComponent<EditObjectScreen>();
		Transform form = edit.transform;
		edit.m_ObjectType = MakeDropdown(form, "Type");
		// The listener drops the new index and just calls TypeChanged.
		edit.m_ObjectType.onValueChanged.AddListener(n => edit.TypeChanged());
		edit.m_NameField = MakeInput(form, "Name");
		edit.m_Description = MakeInput(form, "Description");
		edit.m_Available = Make("Available", form, typeof(Toggle)).GetComponent<Toggle>();

		edit.m_AlertPanel = Make("AlertPanel", form);
		// The alert, quantity and powered-down panels each wrap their controls, so hiding a panel
		// hides them from show and from the text search.
		edit.m_ImportanceLevel = MakeDropdown(edit.m_AlertPanel.transform, "Importance", "None", "Low", "Medium", "High");
		edit.m_QuantityPanel = Make("QuantityPanel", form);
		edit.m_Quantity = Stepper(edit.m_QuantityPanel.transform, "Quantity", edit.IncreaseQuantity, edit.DecreaseQuantity);
		edit.m_PoweredDownPanel = Make("PoweredDownPanel", form);
		edit.m_PoweredDownQuantity = Stepper(edit.m_PoweredDownPanel.transform, "PoweredDown", edit.IncreasePoweredDown, edit.DecreasePoweredDown);

		edit.m_CostPanel = Make("CostPanel", form);
		Transform costs = edit.m_CostPanel.transform;
		// The four cost and four spent amounts are CountPanels with their own steppers; the power
		// and land costs are plain steppers that call the form's methods.
		edit.m_LabourCost = Count(costs, "LabourCost");
		edit.m_MaterialCost = Count(costs, "MaterialCost");
		edit.m_PolymerCost = Count(costs, "PolymerCost");
		edit.m_OrganicCost = Count(costs, "OrganicCost");
		edit.m_LabourSpent = Count(costs, "LabourSpent");
		edit.m_MaterialSpent = Count(costs, "MaterialSpent");
		edit.m_PolymerSpent = Count(costs, "PolymerSpent");
		edit.m_OrganicSpent = Count(costs, "OrganicSpent");
		edit.m_PowerCost = Stepper(costs, "PowerCost", edit.IncreasePowerCost, edit.DecreasePowerCost);
		edit.m_LandCost = Stepper(costs, "LandCost", edit.IncreaseLandCost, edit.DecreaseLandCost);

		edit.m_StatPanel = Make("StatPanel", form);
		edit.m_UnlockPanel = Make("UnlockPanel", form);
		edit.m_Stat = new Dropdown[4];
		edit.m_StatValue = new InputField[4];
		edit.m_UnlockType = new Dropdown[4];
		edit.m_UnlockName = new Dropdown[4];
		// There are four stat rows and four unlock rows, named from 1: Stat1 to Stat4, StatValue1,
		// UnlockType1, UnlockName1 and so on.
		for (int i = 0; i < 4; i++)
		{
			// nSlot copies i, so each UnlockType dropdown recalculates its own slot's names rather
			// than index 4.
			int nSlot = i;
			edit.m_Stat[i] = MakeDropdown(edit.m_StatPanel.transform, "Stat" + (i + 1));
			edit.m_StatValue[i] = MakeInput(edit.m_StatPanel.transform, "StatValue" + (i + 1));
			edit.m_UnlockType[i] = MakeDropdown(edit.m_UnlockPanel.transform, "UnlockType" + (i + 1));
			edit.m_UnlockType[i].onValueChanged.AddListener(n => edit.CalculateUnlockNames(nSlot));
			edit.m_UnlockName[i] = MakeDropdown(edit.m_UnlockPanel.transform, "UnlockName" + (i + 1));
		}
		MakeButton(form, "Save", edit.Save);
		// Of the form's plain buttons, only Delete is stored, and it is stored as its object.
		edit.m_DeleteButton = MakeButton(form, "Delete", edit.Delete).gameObject;
		return edit;
	}

	static GameObject Make(string szName, Transform parent, params Type[] aComponents)
	{
		GameObject obj = new GameObject(szName);
		// A null parent leaves the object as a root; false keeps its local position rather than
		// its world position.
		obj.transform.SetParent(parent, false);
		foreach (Type type in aComponents)
		{
			obj.AddComponent(type);
		}
		return obj;
	}

	static Text Label(Transform parent, string szName, string szText)
	{
		Text text = Make(szName, parent, typeof(Text)).GetComponent<Text>();
		text.text = szText;
		return text;
	}

	static Button MakeButton(Transform parent, string szLabel, Action onClick)
	{
		// The button's object is a Label, so its name and its text are both the label, and Find
		// can reach it by either.
		Button button = Label(parent, szLabel, szLabel).gameObject.AddComponent<Button>();
		button.onClick.AddListener(onClick);
		return button;
	}

	static Dropdown MakeDropdown(Transform parent, string szName, params string[] aOptions)
	{
		Dropdown dropdown = Make(szName, parent, typeof(Dropdown)).GetComponent<Dropdown>();
		foreach (string szOption in aOptions)
		{
			dropdown.options.Add(new Dropdown.OptionData { text = szOption });
		}
		return dropdown;
	}

	static InputField MakeInput(Transform parent, string szName)
	{
		return Make(szName, parent, typeof(InputField)).GetComponent<InputField>();
	}

	/// <summary>
	/// A number field with its "+" and "-" step buttons as children.
	/// </summary>
	static InputField Stepper(Transform parent, string szName, Action increase, Action decrease)
	{
		InputField field = MakeInput(parent, szName);
		// The + and - buttons are children of the field, so a path such as
		// Canvas/Edit/QuantityPanel/Quantity/+ reaches them.
		MakeButton(field.transform, "+", increase);
		MakeButton(field.transform, "-", decrease);
		return field;
	}

	static CountPanel Count(Transform parent, string szName)
	{
		// panel is still null when the stepper's lambdas are made. They read the variable at each
		// click, so they see the CountPanel assigned next.
		CountPanel panel = null;
		InputField field = Stepper(parent, szName, () => panel.IncreaseCount(), () => panel.DecreaseCount());
		panel = field.gameObject.AddComponent<CountPanel>();
		panel.m_InputField = field;
		return panel;
	}

	static GameObject Row(Transform prefabs, string szName, bool bWithCount)
	{
		ColonyObjectUI ui = Make(szName, prefabs, typeof(Button), typeof(ColonyObjectUI)).GetComponent<ColonyObjectUI>();
		ui.m_DisplayName = Label(ui.transform, "Name", string.Empty);
		// Rows without a count leave m_Count null.
		ui.m_Count = bWithCount ? Label(ui.transform, "Count", string.Empty) : null;
		return ui.gameObject;
	}

	static UIScreen List(Transform pane, string szName, EObjectType eDatabase, EViewOptions eView, GameObject oPrefab)
	{
		UIScreen screen = Make(szName, pane, typeof(UIScreen)).GetComponent<UIScreen>();
		screen.m_eDatabase = eDatabase;
		screen.m_eViewOptions = eView;
		screen.m_oUIPrefab = oPrefab;
		return screen;
	}

	/// <summary>
	/// A dropdown whose change calls the filter's UpdateFilter, starting on the option that the
	/// filter's Start sets.
	/// </summary>
	static T Filter<T>(Transform pane, string szName, int nStartOption, params string[] aOptions) where T : Component
	{
		Dropdown dropdown = MakeDropdown(pane, szName, aOptions);
		// The value is set before the filter and its listener exist, so no UpdateFilter broadcast
		// happens now. With options All, Stockpiles, Game Rules and a start of 1, the value moves
		// from 0 to 1 silently.
		dropdown.value = nStartOption;
		T filter = dropdown.gameObject.AddComponent<T>();
		// UpdateFilter is called on each component of the dropdown's object and its children that
		// has it; having no receiver is not an error.
		dropdown.onValueChanged.AddListener(n => filter.gameObject.BroadcastMessage("UpdateFilter", SendMessageOptions.DontRequireReceiver));
		return filter;
	}

	static GameObject StatPanel(Transform pane, Type type)
	{
		// Type names must start with StatUI: StatUIAggression gives the object, and its Name
		// label, the text Aggression.
		string szName = type.Name.Substring("StatUI".Length);
		// Each panel carries a TooltipTrigger, so hover and leave work on it, for example with
		// 'hover Canvas/Stats/Pane/Morale'.
		ColonyObjectUI ui = Make(szName, pane, type, typeof(ColonyObjectUI), typeof(TooltipTrigger)).GetComponent<ColonyObjectUI>();
		ui.m_DisplayName = Label(ui.transform, "Name", szName);
		ui.m_Count = Label(ui.transform, "Count", string.Empty);
		return ui.gameObject;
	}
}
