/*
 * Drives each job of the tablet through the harness: a test either starts from a fresh table
 * server or seeds one with records, then issues the clicks, key presses, typed text and waits that
 * Do carries out with a frame after each. It then checks either the text and state of objects in
 * the scene or the rows the server holds. Waits give the web requests and table reloads time to
 * finish, so the length of each wait sets how far the program has got before the next assertion.
 * All tests share static state and run one at a time.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One short test for each job of the tablet, started the way a person starts it.
/// </summary>
public class JobTests : TabletTest
{
	/// <summary>
	/// Status rows that a fresh server must hold with a count other than zero. s_anRuleValues gives
	/// their counts by index, so the two arrays must keep the same order and length, which is 14
	/// each.
	/// </summary>
	static readonly EColonyStats[] s_aRulesNotZero =
	{
		EColonyStats.PollutionPerFoodPenalty, EColonyStats.PollutionPerWaterPenalty, EColonyStats.PollutionPerMoralePenalty,
		EColonyStats.PollutionPerAggressionPenalty, EColonyStats.InactivePopulationPerPower, EColonyStats.MoralePerCrimeVeryLow,
		EColonyStats.MoralePerCrimeLow, EColonyStats.MoralePerCrimeMedium, EColonyStats.MoralePerCrimeHigh,
		EColonyStats.FreshFoodMoraleLow, EColonyStats.FreshFoodMoraleMedium, EColonyStats.FreshFoodMoraleHigh,
		EColonyStats.PopulationPerCrimePenalty, EColonyStats.HomelessPerMoralePenalty,
	};
	static readonly int[] s_anRuleValues = { 2, 5, 3, 2, 10, 1, 3, 6, 10, 1, 5, 10, 10, 2 };

	[Fact]
	public void FreshServerGetsEveryStatusRowAndStatusReloads()
	{
		// Three seconds lets the start write every Status row. Each stat must then hold its rule
		// value, found through its index, or 0 when it is not listed; for example,
		// InactivePopulationPerPower sits at index 4 and so expects 10.
		Do("wait 3", "click Stats");
		for (EColonyStats eStat = 0; eStat < EColonyStats.Count; eStat++)
		{
			int nRule = Array.IndexOf(s_aRulesNotZero, eStat);
			Assert.Equal(nRule < 0 ? 0 : s_anRuleValues[nRule], ServerCount("Status", eStat.ToString()));
		}
		Assert.Equal("0 (0)", TextOf("Canvas/Stats/Pane/Materials/Count"));

		// The row is written straight to the table rather than through the panel, so only a reload
		// during the six-second wait can bring 42 onto the screen.
		DatabaseManager.GetDB(EObjectType.Status).WriteData(Status("Materials", 42), "Materials", false);
		Do("wait 6");
		Assert.Equal("42 (0)", TextOf("Canvas/Stats/Pane/Materials/Count"));
	}

	[Fact]
	public void PanelsAndTooltipComeFromTheTables()
	{
		// Hab has a count of 2 and uses 1 power each, so the Power panel shows -2, while
		// Population pairs the active and total rows as 6/10.
		Seed(Obj(EObjectType.Building, "Hab", 2, Status("Accommodation", 5), Status("PowerUsed", 1)),
			Status("PopulationActive", 6), Status("PopulationTotal", 10));
		Do("click Stats");
		Assert.Equal("6/10", TextOf("Canvas/Stats/Pane/Population/Count"));
		Assert.Equal("-2", TextOf("Canvas/Stats/Pane/Power/Count"));

		// Right after the hover the tooltip is still transparent; it must be fully shown within
		// half a second.
		Do("hover Canvas/Stats/Pane/Power");
		Assert.Equal(0f, Find("Canvas/Tooltip").GetComponent<CanvasRenderer>().GetAlpha());
		Do("wait 0.5");
		Assert.Equal(1f, Find("Canvas/Tooltip").GetComponent<CanvasRenderer>().GetAlpha());
		Assert.Equal("Power production and consumption of the colony.\nFacilities may begin to malfunction if they have insufficient power.\n\n"
			+ "<i>Buildings: -2</i>\n\n<b>Surplus: -2</b>", TextOf("Canvas/Tooltip/Text"));
	}

	[Fact]
	public void EndTurnBooksTheTurnOnYesAndNothingOnNo()
	{
		// Its pollution costs a fresh food that the colony lacks; preserved food still feeds only the two people.
		Seed(Obj(EObjectType.Building, "Farm", 1, Status("FoodPreserved", 4), Status("Water", 3), Status("WaterStorage", 10),
				Status("Materials", 2), Status("Polymers", 1), Status("Organics", 5), Status("Labour", 6), Status("PollutionProduced", 2)),
			Status("FoodPreserved", 10), Status("Water", 5), Status("Materials", 20), Status("Polymers", 3),
			Status("Organics", 4), Status("PopulationActive", 2), Status("DataVersion", 3));
		// No must leave every row as it was: Materials stays 20 and DataVersion stays 3.
		Do("click Stats", "click End Turn", "click No", "wait 1");
		Assert.Equal(20, ServerCount("Status", "Materials"));
		Assert.Equal(3, ServerCount("Status", "DataVersion"));

		Do("click End Turn", "click Yes", "wait 1");
		// Yes adds the farm's output to the colony's rows, for example Materials 20 + 2 = 22,
		// Polymers 3 + 1 = 4 and Organics 4 + 5 = 9. The food and water rows end 2 below such
		// sums, and DataVersion is set back to 0.
		Assert.Equal(12, ServerCount("Status", "FoodPreserved"));
		Assert.Equal(6, ServerCount("Status", "Water"));
		Assert.Equal(22, ServerCount("Status", "Materials"));
		Assert.Equal(4, ServerCount("Status", "Polymers"));
		Assert.Equal(9, ServerCount("Status", "Organics"));
		Assert.Equal(7, ServerCount("Status", "Labour"));
		Assert.Equal(0, ServerCount("Status", "DataVersion"));
	}

	[Fact]
	public void ListsShowRowsByViewOptionAndFilter()
	{
		// With 1 of its 2 Habs powered down, Hab shows a Quantity of 1/2. Mine has a count of 0
		// and appears only among the blueprints, and Vault is unavailable, so it appears in
		// neither list.
		ColonyObject hab = Obj(EObjectType.Building, "Hab", 2, Status("PowerUsed", 3), Status("LandUsed", 2), Status("Accommodation", 5));
		hab.m_nPoweredDownCount = 1;
		ColonyObject mine = Obj(EObjectType.Building, "Mine", 0, Status("Materials", 2));
		ColonyObject vault = Obj(EObjectType.Building, "Vault", 3);
		vault.m_bAvailable = false;
		Seed(hab, mine, vault);
		Do("click Buildings");
		string szConstructed = Commands.Execute("show Canvas/Buildings/Pane/Constructed");
		Assert.Contains("Name \"Hab\"\n    Quantity \"1/2\"\n    Power \"3\"\n    Land \"2\"\n    Available image on", szConstructed);
		Assert.DoesNotContain("Mine", szConstructed);
		Assert.DoesNotContain("Vault", szConstructed);
		Assert.Contains("Name \"Mine\"", Commands.Execute("show Canvas/Buildings/Pane/Blueprints"));

		// The Materials filter keeps only blueprints that list a Materials stat: Mine does, and
		// Hab does not.
		Do("pick Canvas/Buildings/Pane/StatFilter Materials");
		Assert.DoesNotContain("Hab", Commands.Execute("show Canvas/Buildings/Pane/Blueprints"));
		Assert.Contains("Mine", Commands.Execute("show Canvas/Buildings/Pane/Blueprints"));
	}

	[Fact]
	public void InfoScreenShowsTheEntry()
	{
		ColonyObject hab = Obj(EObjectType.Building, "Hab", 2, Status("PowerUsed", 3), Status("LandUsed", 2), Status("Accommodation", 5),
			Obj(EObjectType.Building, "Lab", 0));
		hab.m_szDescription = "Homes.";
		hab.m_nPoweredDownCount = 1;
		hab.m_nMaterialCost = 50;
		hab.m_nMaterialSpent = 20;
		Seed(hab);
		Do("click Buildings", "click Hab");
		Assert.Equal("Hab (x2)", TextOf("Canvas/Info/Name"));
		Assert.Equal("Building", TextOf("Canvas/Info/Type"));
		// The cost line pairs the spent amount with the full cost, so m_nMaterialSpent 20 and
		// m_nMaterialCost 50 read as 20/50.
		Assert.Equal("<b>Cost:</b>\nMaterials: 20/50\n", TextOf("Canvas/Info/Cost"));
		Assert.Equal("Homes.\n\nPowered Down: 1\n\n<b>Upkeep:</b>\nPower Cost: 3\nLand Cost: 2\n\n<b>Effect:</b>\nAccommodation: +5"
			+ "\n\n<b>Unlocks:</b>\nLab (Building)", TextOf("Canvas/Info/Desc"));
		// Hab already has a count of 2, and for this entry the Complete button stays hidden.
		Assert.False(Find("Canvas/Info/Complete").activeSelf);
	}

	[Fact]
	public void CompletePaysAndUnlocksAndSellRefundsHalf()
	{
		ColonyObject hab = Obj(EObjectType.Building, "Hab", 0, Obj(EObjectType.Building, "Lab", 0));
		hab.m_nMaterialCost = 51;
		ColonyObject lab = Obj(EObjectType.Building, "Lab", 0);
		lab.m_bAvailable = false;
		lab.m_nMaterialCost = 500;
		Seed(hab, lab, Status("Materials", 100));
		// The same three presses that bring up the GM screen in GMModeScreensAndEscape come before
		// the entry is opened.
		Do("key Tab+Q", "key Tab+Q", "key Tab+Q", "click Buildings", "click Hab");
		Assert.Equal("Complete \"Complete\"", Commands.Execute("show Canvas/Info/Complete").Trim());
		Do("click Complete", "click Yes", "wait 1");
		// Completing pays the full cost, 100 - 51 = 49, sets Hab's count to 1 and makes Lab, which
		// Hab unlocks, available.
		Assert.Equal(49, ServerCount("Status", "Materials"));
		Assert.Equal(1, ServerCount("Building", "Hab"));
		Assert.Equal("True", ServerRecord("Building", "Lab").Value.GetProperty("Available").GetString());

		Do("wait 6", "click Hab", "click Sell", "click Yes", "wait 1");
		// Selling refunds half of 51, which is 25.5; the total of 75 = 49 + 26 shows that the half
		// is rounded up.
		Assert.Equal(75, ServerCount("Status", "Materials"));
		Assert.Equal(0, ServerCount("Building", "Hab"));

		Do("wait 6", "click Lab");
		// Lab is now available, but it costs 500 against the 75 Materials held, so its Complete
		// button is shown disabled.
		Assert.Contains("(disabled)", Commands.Execute("show Canvas/Info/Complete"));
	}

	[Fact]
	public void GMModeScreensAndEscape()
	{
		GameObject gm = Find("Canvas/GM");
		// Two presses leave the GM screen hidden, the third shows it and the fourth hides it
		// again.
		Do("wait 0.2", "key Tab+Q", "key Tab+Q");
		Assert.False(gm.activeSelf);
		Do("key Tab+Q");
		Assert.True(gm.activeSelf);
		Do("key Tab+Q");
		Assert.False(gm.activeSelf);

		// Opening one screen's pane must hide the pane of the screen that was open before.
		Do("click Research");
		Assert.True(Find("Canvas/Research/Pane").activeSelf);
		Assert.False(Find("Canvas/Colony/Pane").activeSelf);
		Do("click Stats");
		Assert.True(Find("Canvas/Stats/Pane").activeSelf);
		Assert.False(Find("Canvas/Research/Pane").activeSelf);

		Assert.False(Player.IsQuitRequested);
		Do("key Escape");
		Assert.True(Player.IsQuitRequested);
	}

	[Fact]
	public void EditorCreatesRenamesAndDeletesRecords()
	{
		Do("wait 0.2", "key Tab+Q", "key Tab+Q", "key Tab+Q", "click GM", "click Building", "click Create",
			"type Canvas/Edit/Name Hab", "type Canvas/Edit/QuantityPanel/Quantity 2", "click Canvas/Edit/CostPanel/MaterialCost/+",
			"pick Canvas/Edit/StatPanel/Stat1 Accommodation", "type Canvas/Edit/StatPanel/StatValue1 5", "click Save", "wait 1");
		Assert.Equal(2, ServerCount("Building", "Hab"));
		// One click on the + button raises the material cost from 0 to 1.
		Assert.Equal("1", ServerRecord("Building", "Hab").Value.GetProperty("MaterialCost").GetString());

		// Renaming the record and changing its type must remove the Building row and write a
		// Feature row under the new name with the same count of 2.
		Do("wait 10", "click Hab", "type Canvas/Edit/Name Habitat", "pick Canvas/Edit/Type Feature", "click Save", "wait 1");
		Assert.Null(ServerRecord("Building", "Hab"));
		Assert.Equal(2, ServerCount("Feature", "Habitat"));

		Do("wait 10", "click Feature", "wait 0.2", "click Habitat", "click Delete", "click Yes", "wait 1");
		Assert.Null(ServerRecord("Feature", "Habitat"));

		Do("click Status", "wait 0.2", "click Materials");
		// A Status record's name is shown but cannot be edited, and it has no Delete button.
		Assert.Equal("Name [Materials] (disabled)", Commands.Execute("show Canvas/Edit/Name").Trim());
		Assert.False(Find("Canvas/Edit/Delete").activeSelf);
	}

	[Fact]
	public void SoundRowsPlayAndStop()
	{
		// Clicking a sound row starts the sound and marks the row as playing; a second click stops
		// it and clears the mark.
		Do("wait 0.2", "click Sound Board", "click Airlock");
		Assert.Equal("(Playing)", FindSoundDesc("Airlock"));
		Do("click Airlock");
		Assert.Equal(string.Empty, FindSoundDesc("Airlock"));
	}

	static string FindSoundDesc(string szSound)
	{
		// Inactive rows are skipped, and null is returned when no active row has that name.
		foreach (Transform row in Find("Canvas/Sounds/List").transform)
		{
			if (row.gameObject.activeSelf && row.GetComponent<ColonyObjectUI>().m_szObjectName == szSound)
			{
				return row.GetComponent<ColonyObjectUI>().m_Desc.text;
			}
		}
		return null;
	}

	[Fact]
	public void LoadingHidesAndSystemDamageGlitches()
	{
		// A server that takes the connection and never answers keeps the tables loading.
		TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		WebManager.m_szServerAddr = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/";
		Scene.Build();
		Commands.m_bRealTime = true;
		Do("wait 0.5");
		// Turning the boot text off and on again makes it run again while the requests are still
		// pending.
		Find("Main Camera/Loading/Boot").SetActive(false);
		Find("Main Camera/Loading/Boot").SetActive(true);
		Do("wait 0.15");
		Commands.m_bRealTime = false;
		Assert.True(Find("Main Camera/Loading").activeSelf);
		Assert.StartsWith("Onboard Distributed Intelligence Network", TextOf("Main Camera/Loading/Boot"));
		// Stopping the listener ends the pending requests, after which the loading screen must
		// close within a second.
		silent.Stop();
		Do("wait 1");
		Assert.False(Find("Main Camera/Loading").activeSelf);

		WebManager.m_szServerAddr = m_szAddr;
		Scene.Build();
		// A SystemDamage row with a count of 3 must switch the glitch effect on at intensity 20
		// and show the row's description as the error text.
		ColonyObject damage = Status("SystemDamage", 3);
		damage.m_szDescription = "REACTOR BREACH";
		Seed(damage);
		GlitchEffect glitch = Find("Main Camera").GetComponent<GlitchEffect>();
		Assert.True(glitch.enabled);
		Assert.Equal(20f, glitch.intensity);
		Assert.Equal("REACTOR BREACH", TextOf("Main Camera/GlitchCamera/Error"));

		// Entering GM mode must switch the glitch effect and its camera off.
		Do("key Tab+Q", "key Tab+Q", "key Tab+Q");
		Assert.False(glitch.enabled);
		Assert.False(Find("Main Camera/GlitchCamera").activeSelf);
	}

	[Fact]
	public void HighAlertsFlashWithTheirSprite()
	{
		// Importance alone decides the icon's sprite, High or Low. Only the high alert must flash:
		// its green channel changes between frames, while the low row stays white.
		ColonyObject meteor = Obj(EObjectType.Event, "Meteor", 0);
		meteor.m_eImportance = EImportance.High;
		ColonyObject rain = Obj(EObjectType.Event, "Rain", 0);
		rain.m_eImportance = EImportance.Low;
		Seed(meteor, rain);
		Do("click Colony", "wait 0.3");
		Image meteorRow = Find("Meteor").GetComponent<Image>();
		Assert.Equal("High", Find("Meteor").GetComponent<AlertIcon>().m_Icon.sprite.name);
		Assert.Equal("Low", Find("Rain").GetComponent<AlertIcon>().m_Icon.sprite.name);
		Color before = meteorRow.color;
		Do("wait 0.3");
		Assert.NotEqual(before.g, meteorRow.color.g);
		Assert.Equal(Color.white.g, Find("Rain").GetComponent<Image>().color.g);
	}

	[Fact]
	public void WidgetsChangeOverFrames()
	{
		// A tenth of a second first lets the widgets start; after one more second the bar's width
		// and the spinner's angle must have changed and the stripe must be off.
		Do("wait 0.1");
		RectTransform bar = (RectTransform)Find("Canvas/Widgets/Bar").transform;
		Transform spinner = Find("Canvas/Widgets/Spinner").transform;
		Image stripe = Find("Canvas/Widgets/Stripe").GetComponent<Image>();
		float fWidth = bar.sizeDelta.x;
		float fAngle = spinner.eulerAngles.z;
		Assert.True(stripe.enabled);
		Do("wait 1");
		Assert.NotEqual(fWidth, bar.sizeDelta.x);
		Assert.NotEqual(fAngle, spinner.eulerAngles.z);
		Assert.False(stripe.enabled);
	}

	[Fact]
	public void DebugSwitchShowsTextAndLogs()
	{
		// Debug writes to standard error, so the stream is captured here and, like the static
		// debug flag, restored in finally so that later tests see neither change.
		TextWriter log = System.Console.Error;
		StringWriter captured = new StringWriter();
		try
		{
			System.Console.SetError(captured);
			Console.m_bEnableDebug = true;
			Do("wait 0.2");
			Assert.Equal("DebugModeText \"DEBUG MODE\"", Commands.Execute("show Canvas/DebugModeText").Trim());
			Assert.Contains("WebRequest: Sending - LoadTable(Status)", captured.ToString());
		}
		finally
		{
			Console.m_bEnableDebug = false;
			System.Console.SetError(log);
		}
	}
}
