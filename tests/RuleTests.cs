/*
 * Checks the colony's rules against the running app through the TabletTest base. Each case seeds
 * colony objects and statuses, then reads computed values from Stats.GetStat, or drives the UI
 * with text commands passed to Do and checks widget state and server records. Database cases write
 * through Colony_DB and call StartRefresh, then wait before reading, since a refreshed table is
 * only checked after a pause. Two cases reach error paths by posting raw form data with s_Http or
 * by pointing WebManager.m_szServerAddr at a port chosen by FreePort.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests : TabletTest
{
	[Fact]
	public void FoodGoesFreshFirstAndWaterOverStorageIsLost()
	{
		// Statuses nested in the Obj call belong to the Works building. The loose Status arguments
		// seed the stocks the rules draw on: 5 fresh and 20 preserved food, 5 water, 8 active
		// people and 1 non-people.
		Seed(Obj(EObjectType.Building, "Works", 1, Status("PollutionProduced", 7), Status("Water", 20), Status("WaterStorage", 10), Status("FoodUsed", 3)),
			Status("FoodFresh", 5), Status("FoodPreserved", 20), Status("Water", 5), Status("PopulationActive", 8), Status("PopulationNonPeople", 1));
		// 7 pollution at 2 per penalty takes 3 fresh food, at 5 one water, and at 2 adds 3 aggression.
		Assert.Equal(-3, Stats.GetStat(EResource.FoodFresh, EChange.Production, ESource.Pollution));
		// Both penalties follow integer division of the 7 pollution: 7 / 2 gives 3 and 7 / 5 gives
		// 1.
		Assert.Equal(3, Stats.GetStat(EResource.Aggression, EChange.Production, ESource.Pollution));
		// 2 fresh food left feeds 2 of the 8 people; the rest, and the buildings, eat preserved food.
		Assert.Equal(2, Stats.GetStat(EResource.FoodFresh, EChange.Consumption, ESource.Population));
		Assert.Equal(6, Stats.GetStat(EResource.FoodPreserved, EChange.Consumption, ESource.Population));
		Assert.Equal(3, Stats.GetStat(EResource.FoodPreserved, EChange.Consumption, ESource.Building));
		// The subtotal of 10 is one more than the 6 from people and the 3 from the building, so it
		// takes in a source beyond those two.
		Assert.Equal(10, Stats.GetStat(EResource.FoodPreserved, EChange.Consumption, ESource.Subtotal));
		// 19 produced and 5 stored, less 9 drunk and 10 storage: 5 is lost.
		Assert.Equal(5, Stats.GetStat(EResource.Water, EChange.Consumption, ESource.SurplusTotal));
	}

	[Fact]
	public void MoraleTiersDriveCrimeAndLabour()
	{
		Seed(Obj(EObjectType.Building, "Farm", 1, Status("FoodFresh", 10)), Status("FreshFoodMoraleBonus", 2),
			Status("NoFoodMoralePenalty", 4), Status("NoWaterMoralePenalty", 1), Status("PopulationActive", 4));
		// A fresh food surplus of 6 passes the low and medium tiers; homeless, hunger and thirst cost 7.
		Assert.Equal(4, Stats.GetStat(EResource.Morale, EChange.Production, ESource.Food));
		// The total of -3 is the 4 from food less the 7 in costs named above.
		Assert.Equal(-3, Stats.GetStat(EResource.Morale, EChange.Production, ESource.SurplusTotal));
		// Crime and labour here follow from the morale total of -3, so moving a tier bound changes
		// these expected values.
		Assert.Equal(1, Stats.GetStat(EResource.Crime, EChange.Production, ESource.SurplusTotal));
		Assert.Equal(2, Stats.GetStat(EResource.Labour, EChange.Production, ESource.SurplusTotal));

		// This second seed has no Farm, and the -13 total shows the earlier farm does not carry
		// over into the new state.
		Seed(Status("NoFoodMoralePenalty", 12), Status("NoWaterMoralePenalty", 0), Status("PopulationActive", 3),
			Status("FreshFoodMoraleBonus", 0));
		// Morale -13 is past the worst tier: crime rises by 3 and labour keeps no surplus.
		Assert.Equal(-13, Stats.GetStat(EResource.Morale, EChange.Production, ESource.SurplusTotal));
		Assert.Equal(3, Stats.GetStat(EResource.Crime, EChange.Production, ESource.Morale));
		Assert.Equal(0, Stats.GetStat(EResource.Labour, EChange.Production, ESource.SurplusTotal));
	}

	[Fact]
	public void PoweredDownUnitsStopButKeepTheirLand()
	{
		ColonyObject mine = Obj(EObjectType.Building, "Mine", 4, Status("Power", 3), Status("LandUsed", 2));
		// One of the mine's four units is powered down.
		mine.m_nPoweredDownCount = 1;
		ColonyObject quake = Obj(EObjectType.Event, "Quake", 0, Status("PowerUsed", 5));
		quake.m_bAvailable = false;
		Seed(mine, Obj(EObjectType.Event, "Storm", 0, Status("PowerUsed", 2)), quake);
		// Power counts only running units: 3 per unit times (4 - 1) gives 9. Land counts every
		// unit: 2 times 4 gives 8.
		Assert.Equal(9, Stats.GetStat(EResource.Power, EChange.Production, ESource.Building));
		Assert.Equal(8, Stats.GetStat(EResource.Land, EChange.Consumption, ESource.Building));
		// An available event counts once with no count of its own; an unavailable one not at all.
		Assert.Equal(2, Stats.GetStat(EResource.Power, EChange.Consumption, ESource.Event));
	}

	[Fact]
	public void ColonyDBWritesUpdatesAndDeletesRecords()
	{
		// Each wait gives the step before it time to finish, so the table read that follows sees
		// its result.
		Do("wait 0.2");
		Colony_DB db = DatabaseManager.GetDB(EObjectType.Tech);
		db.WriteData(Obj(EObjectType.Tech, "Fusion", 1), "Fusion", true);
		db.StartRefresh();
		Do("wait 0.2");
		Assert.Equal(1, db.GetEntry("Fusion").m_nTotalCount);
		// Writing the same name again with false changes the stored count from 1 to 3.
		db.WriteData(Obj(EObjectType.Tech, "Fusion", 3), "Fusion", false);
		db.StartRefresh();
		Do("wait 0.2");
		Assert.Equal(3, db.GetEntry("Fusion").m_nTotalCount);
		// After a delete and a refresh, GetEntry returns null for the name.
		db.DeleteData("Fusion");
		db.StartRefresh();
		Do("wait 0.2");
		Assert.Null(db.GetEntry("Fusion"));
	}

	[Fact]
	public void ColonyDBKeepsTheFirstOfANameAndTheOldTableOnABadAnswer()
	{
		Do("wait 0.2");
		Colony_DB db = DatabaseManager.GetDB(EObjectType.Tech);
		db.WriteData(Obj(EObjectType.Tech, "Fusion", 1), "Fusion", true);
		// Both objects are named Fusion under different record keys. Only one entry survives, and
		// it is the one with count 1.
		db.WriteData(Obj(EObjectType.Tech, "Fusion", 2), "Fusion2", true);
		db.StartRefresh();
		Do("wait 0.2");
		Assert.Equal(1, db.GetEntryCount());
		Assert.Equal(1, db.GetEntry("Fusion").m_nTotalCount);

		// This valid update to 5 travels in the same refresh as the malformed record posted next.
		db.WriteData(Obj(EObjectType.Tech, "Fusion", 5), "Fusion", false);
		Dictionary<string, string> broken = new Dictionary<string, string> { { "action", "insert" }, { "table", "Tech" }, { "record", "Broken" }, { "data", "not json" } };
		s_Http.PostAsync(m_szAddr, new FormUrlEncodedContent(broken)).Wait();
		db.StartRefresh();
		Do("wait 0.2");
		// The count stays 1, not 5. The malformed record makes the refresh fail as a whole, so the
		// valid update is not taken up either.
		Assert.Equal(1, db.GetEntry("Fusion").m_nTotalCount);

		// Nothing listens on a freshly chosen free port, so this refresh fails and the table keeps
		// its last good contents.
		WebManager.m_szServerAddr = "http://127.0.0.1:" + FreePort() + "/";
		db.StartRefresh();
		Do("wait 0.2");
		Assert.Equal(1, db.GetEntry("Fusion").m_nTotalCount);
	}

	[Fact]
	public void AChangedDataVersionReloadsEveryTable()
	{
		Seed();
		DatabaseManager.GetDB(EObjectType.Building).WriteData(Obj(EObjectType.Building, "Hab", 1), "Hab", true);
		// Six seconds pass and the Hab write is still not visible, so a write alone does not
		// reload the tables.
		Do("wait 6");
		Assert.Null(DatabaseManager.GetEntry(EObjectType.Building, "Hab"));
		// Writing a new DataVersion status is what makes the next check reload every table,
		// Building included.
		DatabaseManager.GetDB(EObjectType.Status).WriteData(Status("DataVersion", 7), "DataVersion", false);
		Do("wait 6");
		Assert.NotNull(DatabaseManager.GetEntry(EObjectType.Building, "Hab"));
	}

	[Fact]
	public void EditorLayoutFollowsTheType()
	{
		Do("wait 0.2", "key Tab+Q", "key Tab+Q", "key Tab+Q", "click GM", "click Building", "click Create");
		string[] aExpected =
		{
			"Event: alert stats delete available name",
			"Building: quantity powered stats unlocks costs delete available name",
			"Feature: quantity powered stats costs delete available name",
			"Inventory: quantity costs delete available name",
			"Sample: quantity unlocks delete available name",
			"Tech: quantity stats unlocks costs delete available name",
			"Policy: stats delete available name",
			"Status: quantity",
		};
		foreach (string szExpected in aExpected)
		{
			Do("pick Canvas/Edit/Type " + szExpected.Split(':')[0]);
			string szLayout = szExpected.Split(':')[0] + ":";
			// The two arrays are read by the same index, and their order must match the word order
			// in each expected string.
			string[] aPanels = { "AlertPanel", "QuantityPanel", "PoweredDownPanel", "StatPanel", "UnlockPanel", "CostPanel", "Delete", "Available" };
			string[] aWords = { " alert", " quantity", " powered", " stats", " unlocks", " costs", " delete", " available" };
			for (int i = 0; i < aPanels.Length; i++)
			{
				szLayout += Find("Canvas/Edit/" + aPanels[i]).activeSelf ? aWords[i] : string.Empty;
			}
			// The name field counts as shown only when it is interactable, which the expected
			// strings leave out for Status.
			szLayout += Find("Canvas/Edit/Name").GetComponent<InputField>().interactable ? " name" : string.Empty;
			Assert.Equal(szExpected, szLayout);
		}
	}

	[Fact]
	public void EditorSavesCostsStatsThenUnlocksAndReadsThemBack()
	{
		Seed(Obj(EObjectType.Tech, "Fusion", 0));
		Do("key Tab+Q", "key Tab+Q", "key Tab+Q", "click GM", "click Building", "click Create", "type Canvas/Edit/Name Hab",
			"type Canvas/Edit/CostPanel/PowerCost 2", "click Canvas/Edit/CostPanel/LandCost/+",
			"pick Canvas/Edit/StatPanel/Stat1 Accommodation", "type Canvas/Edit/StatPanel/StatValue1 5",
			"pick Canvas/Edit/UnlockPanel/UnlockType1 Tech", "pick Canvas/Edit/UnlockPanel/UnlockName1 Fusion", "click Save", "wait 0.5");
		// The saved record packs ten slots: costs in slots 0 and 1, stats in slots 2 to 5 and
		// unlocks in 6 to 9. Empty slots hold "None" and "0", all stored as strings. LandUsed is 1
		// because its + button was clicked once from 0.
		string[] aNames = { "PowerUsed", "LandUsed", "Accommodation", "None", "None", "None", "Fusion", "None", "None", "None" };
		string[] aCounts = { "2", "1", "5", "0", "0", "0", "0", "0", "0", "0" };
		JsonElement hab = ServerRecord("Building", "Hab").Value;
		for (int i = 0; i < aNames.Length; i++)
		{
			Assert.Equal(aNames[i], hab.GetProperty("UnlockName" + i).GetString());
			Assert.Equal(aCounts[i], hab.GetProperty("UnlockCount" + i).GetString());
		}
		Assert.Equal("Tech", hab.GetProperty("UnlockType6").GetString());

		// Clicking Hab after the wait loads the saved record back into the editor, so these checks
		// test the round trip.
		Do("wait 10", "click Hab");
		Assert.Equal("2", Find("Canvas/Edit/CostPanel/PowerCost").GetComponent<InputField>().text);
		Assert.Equal("1", Find("Canvas/Edit/CostPanel/LandCost").GetComponent<InputField>().text);
		Assert.Equal("5", Find("Canvas/Edit/StatPanel/StatValue1").GetComponent<InputField>().text);
		Dropdown unlockName = Find("Canvas/Edit/UnlockPanel/UnlockName1").GetComponent<Dropdown>();
		Assert.Equal("Fusion", unlockName.options[unlockName.value].text);
	}

	[Fact]
	public void CompleteNeedsStockAndLandAndIsNotOfferedTwiceForResearch()
	{
		ColonyObject farm = Obj(EObjectType.Building, "Farm", 0);
		farm.m_nOrganicCost = 5;
		ColonyObject shed = Obj(EObjectType.Building, "Shed", 0, Status("LandUsed", 2));
		shed.m_nMaterialCost = 10;
		Seed(farm, shed, Obj(EObjectType.Building, "Tower", 0, Status("LandUsed", 3)), Obj(EObjectType.Feature, "Plain", 1, Status("Land", 2)),
			Obj(EObjectType.Tech, "Lasers", 1), Status("Organics", 4), Status("Materials", 10));
		Do("key Tab+Q", "key Tab+Q", "key Tab+Q", "click Buildings");
		Do("click Farm");
		// Farm needs 5 organics against a stock of 4.
		Assert.False(Find("Canvas/Info/Complete").GetComponent<Button>().interactable);
		Do("click Tower");
		// Tower needs 3 land and the plain gives only 2.
		Assert.False(Find("Canvas/Info/Complete").GetComponent<Button>().interactable);
		Do("click Shed");
		// Shed needs exactly the 10 materials and 2 land on hand, so stock equal to the cost is
		// enough.
		Assert.True(Find("Canvas/Info/Complete").GetComponent<Button>().interactable);

		Do("click Research", "pick Canvas/Research/Pane/ResearchFilter All", "click Lasers");
		// Lasers already has a count of 1, so the Complete button is hidden rather than disabled.
		Assert.False(Find("Canvas/Info/Complete").activeSelf);
	}

	[Fact]
	public void CompletingInventoryAddsTheFabricationSurplusAndUnlocks()
	{
		ColonyObject scope = Obj(EObjectType.Inventory, "Scope", 0);
		scope.m_bAvailable = false;
		// The nested Scope object is Rifle's unlock, and the separate unavailable scope is the
		// record the unlock flips.
		Seed(Obj(EObjectType.Inventory, "Rifle", 0, Obj(EObjectType.Inventory, "Scope", 0)), scope,
			Obj(EObjectType.Building, "Fab", 1, Status("Fabrication", 4)));
		Do("key Tab+Q", "key Tab+Q", "key Tab+Q", "click Colony", "click Rifle", "click Complete", "click Yes", "wait 0.5");
		// Completing adds the Fab building's Fabrication of 4, so Rifle goes from 0 to 4 rather
		// than to 1.
		Assert.Equal(4, ServerCount("Inventory", "Rifle"));
		Assert.Equal("True", ServerRecord("Inventory", "Scope").Value.GetProperty("Available").GetString());
	}

	[Fact]
	public void ResearchStatTypeAndCompleteFiltersPickTheirRows()
	{
		ColonyObject rock = Obj(EObjectType.Sample, "Rock", 1);
		rock.m_bAvailable = false;
		Seed(Obj(EObjectType.Tech, "Fusion", 0), Obj(EObjectType.Tech, "Lasers", 1), rock, Obj(EObjectType.Sample, "Dust", 0));
		Do("click Research");
		// The default research view lists unresearched tech and samples that have a count: Fusion
		// and Rock show, Lasers and Dust do not.
		string szResearch = Commands.Execute("show Canvas/Research");
		Assert.Contains("Fusion", szResearch);
		Assert.DoesNotContain("Lasers", szResearch);
		Assert.Contains("Rock", szResearch);
		Assert.DoesNotContain("Dust", szResearch);
		// The Researched filter reverses the tech rows, showing Lasers and hiding Fusion.
		Do("pick Canvas/Research/Pane/ResearchFilter Researched");
		Assert.DoesNotContain("Fusion", Commands.Execute("show Canvas/Research/Pane/Tech"));
		Assert.Contains("Lasers", Commands.Execute("show Canvas/Research/Pane/Tech"));

		Do("key Tab+Q", "key Tab+Q", "key Tab+Q", "click GM", "click Status", "wait 0.2");
		// The default Status list shows SygarianPower and hides GameRules. The Game Rules filter
		// swaps the two.
		Assert.Contains("SygarianPower", Commands.Execute("show Canvas/GM/Pane/List"));
		Assert.DoesNotContain("GameRules", Commands.Execute("show Canvas/GM/Pane/List"));
		Do("pick Canvas/GM/Pane/Filter Game Rules");
		Assert.DoesNotContain("SygarianPower", Commands.Execute("show Canvas/GM/Pane/List"));
		Assert.Contains("GameRules", Commands.Execute("show Canvas/GM/Pane/List"));
	}
}
