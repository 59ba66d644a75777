/*
 * Loads and writes one server table of ColonyObject records, for the type named at construction.
 * StartRefresh replaces any pending load request, and each Update checks it. Once the response is
 * ready to parse, Thread_ParseData turns each JSON row into a ColonyObject, fills a scratch list
 * and then publishes a copy, which GetEntryCount and GetEntry read. WriteData goes the other way:
 * it turns one object into a single-row JSON array and sends it as an insert or an update under a
 * given name.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

//#################################################
//#						  #
//#   Colony_DB: Handles DB requests from server	  #
//#						  #
//#################################################

public class Colony_DB : Base_DB
{
    /// <summary>
    /// Every parsed record gets exactly this many unlock entries, and WriteData always writes this
    /// many UnlockType, UnlockName and UnlockCount key triples, numbered 0 to 9.
    /// </summary>
    private const int MAX_UNLOCKS = 10;
    WebRequest m_LoadTableRequest;
    /// <summary>
    /// Scratch list that a parse fills; readers only see the copy made in UpdateFromThread.
    /// </summary>
    SortedList<string, ColonyObject> m_slThreadObjectList = new SortedList<string, ColonyObject>();
    /// <summary>
    /// Published records, keyed and sorted by name; GetEntry by index follows this sorted order.
    /// </summary>
    SortedList<string, ColonyObject> m_slObjectList = new SortedList<string, ColonyObject>();

    /// <summary>
    /// The table name must be an EObjectType member name, because Thread_ParseData parses it into
    /// each record's type.
    /// </summary>
    public Colony_DB(string szTableName) {
        m_szPHPFileName = "ODIN.php";
        m_szTableName = szTableName;
        CreateTable(m_szTableName);
    }
    //Update is called once per frame, and we expect new data to come in once the request is ready to parse
    public override void Update() {
        base.Update();

        // The request is deleted and cleared right after parsing, so the same response is parsed
        // only once.
        if (m_LoadTableRequest != null && m_LoadTableRequest.m_eStatus == EWebStatus.ParsePending) {
            Thread_ParseData(m_LoadTableRequest.m_szData);
            DeleteRequest(m_LoadTableRequest);
            m_LoadTableRequest = null;
        }
    }
    /// <summary>
    /// Any earlier request is deleted first, so only the newest load for this table is tracked and
    /// parsed.
    /// </summary>
    public void StartRefresh() {
        if (m_LoadTableRequest != null) {
            DeleteRequest(m_LoadTableRequest);
        }
        m_LoadTableRequest = LoadTable();
    }
    void Thread_ParseData(string szData) {
        // An empty response or unparsable JSON ends the refresh early, and the published list
        // keeps its previous contents because UpdateFromThread is not reached.
        if (szData == string.Empty) {
            Console.Log(m_szTableName + ": Error, failed to refresh data");
            return;
        }
        JSONNode node = JSONNode.Parse(szData);
        if (node == null) {
            Console.Log(m_szTableName + ": Error, failed to parse data");
            return;
        }
        int nCount = node.Count;
        //Clear data
        m_slThreadObjectList.Clear();
        //For each element in the list of items from server
        for (int i = 0; i < nCount; i++) {
            //Get Data items of Node[i] - Data is just a JSON within a JSON hence JSONNode.Parse(JSONNode.Data)
            JSONNode dataNode = JSONNode.Parse(node[i]["Data"]);
            // Each row's Data field is itself JSON text, so it is parsed a second time and the
            // fields below are read from its first element; one bad row stops the whole refresh,
            // as above.
            if (dataNode == null) {
                Console.Log("Error, failed to parse data for record: " + (string) node[i]["Name"]);
                return;
            }
            ColonyObject data = new ColonyObject();
            // Enum.Parse throws if the table name is not an EObjectType member.
            data.m_eType = (EObjectType) System.Enum.Parse(typeof(EObjectType), m_szTableName);
            // Every field is optional, and a missing key leaves the ColonyObject default. Numbers
            // and bools arrive as text and go through int.Parse or bool.Parse, so "Count":"3"
            // gives m_nTotalCount 3.
            if (dataNode[0]["Importance"] != null)
                data.m_eImportance = (EImportance) System.Enum.Parse(typeof(EImportance), dataNode[0]["Importance"]);
            if (dataNode[0]["Name"] != null)
                data.m_szName = dataNode[0]["Name"];
            if (dataNode[0]["Description"] != null)
                data.m_szDescription = dataNode[0]["Description"];
            if (dataNode[0]["Count"] != null)
                data.m_nTotalCount = int.Parse(dataNode[0]["Count"]);
            if (dataNode[0]["PoweredDownCount"] != null)
                data.m_nPoweredDownCount = int.Parse(dataNode[0]["PoweredDownCount"]);
            if (dataNode[0]["Available"] != null)
                data.m_bAvailable = bool.Parse(dataNode[0]["Available"]);
            if (dataNode[0]["LabourCost"] != null)
                data.m_nLabourCost = int.Parse(dataNode[0]["LabourCost"]);
            if (dataNode[0]["MaterialCost"] != null)
                data.m_nMaterialCost = int.Parse(dataNode[0]["MaterialCost"]);
            if (dataNode[0]["PolymerCost"] != null)
                data.m_nPolymerCost = int.Parse(dataNode[0]["PolymerCost"]);
            if (dataNode[0]["OrganicCost"] != null)
                data.m_nOrganicCost = int.Parse(dataNode[0]["OrganicCost"]);
            if (dataNode[0]["LabourSpent"] != null)
                data.m_nLabourSpent = int.Parse(dataNode[0]["LabourSpent"]);
            if (dataNode[0]["MaterialSpent"] != null)
                data.m_nMaterialSpent = int.Parse(dataNode[0]["MaterialSpent"]);
            if (dataNode[0]["PolymerSpent"] != null)
                data.m_nPolymerSpent = int.Parse(dataNode[0]["PolymerSpent"]);
            if (dataNode[0]["OrganicSpent"] != null)
                data.m_nOrganicSpent = int.Parse(dataNode[0]["OrganicSpent"]);
            // An unlock entry is added for every slot even when its keys are absent, so a record
            // with two listed unlocks still carries ten entries, the last eight left at default
            // values.
            for (int u = 0; u < MAX_UNLOCKS; u++) {
                ColonyObject unlockObject = new ColonyObject();
                if(dataNode[0]["UnlockType" + u] != null)
                    unlockObject.m_eType = (EObjectType) System.Enum.Parse(typeof(EObjectType), dataNode[0]["UnlockType" + u]);
                if (dataNode[0]["UnlockName" + u] != null)
                    unlockObject.m_szName = dataNode[0]["UnlockName" + u];
                if (dataNode[0]["UnlockCount" + u] != null)
                    unlockObject.m_nTotalCount = int.Parse(dataNode[0]["UnlockCount" + u]);
                data.m_lUnlockList.Add(unlockObject);
            }
            // When a name repeats, the first record is kept and the later one is only logged.
            if (!m_slThreadObjectList.ContainsKey(data.m_szName)) {
                m_slThreadObjectList.Add(data.m_szName, data);
            } else {
                Debug.Log ("Duplicate element " + data.m_szName + " in table: " + m_szTableName);
            }
        }
        UpdateFromThread();
    }

    /// <summary>
    /// A new list is built from the scratch list, so a later Clear of the scratch list does not
    /// empty the published one.
    /// </summary>
    void UpdateFromThread() {
        //Update list with what we have gathered from thread
        m_slObjectList = new SortedList<string, ColonyObject>(m_slThreadObjectList);
    }
    /// <summary>
    /// szNameToUpdate picks the server record to write, separate from the Name value stored inside
    /// the row.
    /// </summary>
    public void WriteData(ColonyObject data, string szNameToUpdate, bool bCreatingNew) {
        JSONClass jRow = new JSONClass();
        jRow.Add("Name", new JSONData(data.m_szName));
        jRow.Add("Description", new JSONData(data.m_szDescription));
        jRow.Add("Type", new JSONData(data.m_eType.ToString()));
        jRow.Add("Importance", new JSONData(data.m_eImportance.ToString()));
        jRow.Add("Count", new JSONData(data.m_nTotalCount));
        jRow.Add("PoweredDownCount", new JSONData(data.m_nPoweredDownCount));
        jRow.Add("Available", new JSONData(data.m_bAvailable));
        jRow.Add("LabourCost", new JSONData(data.m_nLabourCost));
        jRow.Add("MaterialCost", new JSONData(data.m_nMaterialCost));
        jRow.Add("PolymerCost", new JSONData(data.m_nPolymerCost));
        jRow.Add("OrganicCost", new JSONData(data.m_nOrganicCost));
        jRow.Add("LabourSpent", new JSONData(data.m_nLabourSpent));
        jRow.Add("MaterialSpent", new JSONData(data.m_nMaterialSpent));
        jRow.Add("PolymerSpent", new JSONData(data.m_nPolymerSpent));
        jRow.Add("OrganicSpent", new JSONData(data.m_nOrganicSpent));
        int u = 0;
        for (; u < data.m_lUnlockList.Count; u++) {
            ColonyObject unlockData = data.m_lUnlockList[u];
            jRow.Add("UnlockType" + u, new JSONData(unlockData.m_eType.ToString()));
            jRow.Add("UnlockName" + u, new JSONData(unlockData.m_szName));
            jRow.Add("UnlockCount" + u, new JSONData(unlockData.m_nTotalCount));
        }
        // The remaining slots are padded: with two unlocks, keys 0 and 1 hold real values and keys
        // 2 to 9 get "None", an empty name and "0".
        for (; u < MAX_UNLOCKS; u++) {
            jRow.Add("UnlockType" + u, new JSONData("None"));
            jRow.Add("UnlockName" + u, new JSONData(string.Empty));
            jRow.Add("UnlockCount" + u, new JSONData("0"));
        }
        // The row is wrapped in a one-element array, the same shape that Thread_ParseData reads
        // back through dataNode[0].
        JSONArray jArray = new JSONArray();
        jArray.Add(jRow);

        if (bCreatingNew) {
            InsertRecord(szNameToUpdate, jArray.ToString());
        } else {
            UpdateRecord(szNameToUpdate, jArray.ToString());
        }
    }
    public void DeleteData(string szNameToDelete) {
        DeleteRecord(szNameToDelete);
    }
    /// <summary>
    /// Only Busy counts as loading; a response waiting in ParsePending reports not loading until
    /// the next Update parses it.
    /// </summary>
    public bool GetIsTableLoading() {
        return (m_LoadTableRequest != null && m_LoadTableRequest.m_eStatus == EWebStatus.Busy);
    }
    public void StartDBAccess() {
    }
    public void EndDBAccess() {
    }
    public int GetEntryCount() {
        return m_slObjectList.Count;
    }
    /// <summary>
    /// Indexes follow the name-sorted order, and an index at or past the count returns null.
    /// </summary>
    public ColonyObject GetEntry(int index) {
        if (index < m_slObjectList.Count)
            return m_slObjectList.Values[index];
        return null;
    }
    public ColonyObject GetEntry(string name) {
        StartDBAccess();
        ColonyObject data = null;
        if (m_slObjectList.ContainsKey(name))
            data = m_slObjectList[name];
        EndDBAccess();

        return data;
    }
}
