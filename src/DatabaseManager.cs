using UnityEngine;
using System;

//#################################################
//#						  #
//#   DatabaseManager: Contains all other DB's    #
//#   and should handle any requests of data	  #
//#						  #
//#################################################
public class DatabaseManager : MonoBehaviour {
    /// <summary>
    /// Slots are indexed by (int)EObjectType, one for each type below Count.
    /// </summary>
    static Colony_DB[] m_DatabaseArray = new Colony_DB[(int)EObjectType.Count];
    static EObjectType m_eSelectedDB = EObjectType.None; 
    static ERefreshState m_eRefreshState = ERefreshState.None;
    //Auto Refresh Stuff
    static float m_fRefreshTimer = 0.0f;
    static float m_fRefreshDelay = 5;

    void Start() {      
        foreach(EObjectType eType in Enum.GetValues(typeof(EObjectType))) {
            // None and Count get no database, so their slots stay null. Update and Refresh walk
            // every slot, so this depends on those two slots not falling inside the array.
            if (eType == EObjectType.None || eType == EObjectType.Count)
                continue;
            m_DatabaseArray[(int)eType] = new Colony_DB(eType.ToString());
        }
        //Kick off refresh soon
        Refresh();

        DatabaseCreator.CreateStatusData();
    }
    //Update is called once per frame, and we expect lots of news once the bools are set
    void Update() {
        //Check for data updates
        foreach (Colony_DB db in m_DatabaseArray)
            db.Update();
        //Update final GUI information (Collection screen etc)
        switch (m_eRefreshState) {
            // Screens refresh in three stages: wait until no table is Busy, then stats, then
            // screens. Each stage waits on later frames until its component exists.
            case ERefreshState.Database:
                //Check if all databases are loaded
                bool bDone = true;
                foreach (Colony_DB db in m_DatabaseArray)
                    if (db.GetIsTableLoading())
                        bDone = false;
                if (bDone)
                    m_eRefreshState = ERefreshState.StatManager;
                break;
            case ERefreshState.StatManager:
                StatManager statManager = GetComponent<StatManager>();
                if (statManager != null) {
                    statManager.RefreshStats();
                    m_eRefreshState = ERefreshState.Screens;
                }
                break;
            case ERefreshState.Screens:
                //Update Collection Screen
                GameObject screenManagerObj = GameObject.FindGameObjectWithTag("ScreenManager");
                if (screenManagerObj != null) {
                    ScreenManager screenManager = screenManagerObj.GetComponent<ScreenManager>();
                    if (screenManager != null) {
                        screenManager.RefreshAllScreens();
                        m_eRefreshState = ERefreshState.None;
                    }           
                }
                break;
        }
        CheckForRefresh();
    }
    //Check if we need to auto refresh
    private void CheckForRefresh() {
        m_fRefreshTimer += Time.deltaTime;
        if (m_fRefreshTimer > m_fRefreshDelay) {
            // The timed refresh reloads only the Status table, but it still restarts the full
            // Database to StatManager to Screens sequence.
            m_DatabaseArray[(int) EObjectType.Status].StartRefresh();
            m_eRefreshState = ERefreshState.Database;
            m_fRefreshTimer = 0.0f;
        }
    }
    //Refresh the tables that we are interested in
    public static void Refresh() {
        foreach (Colony_DB db in m_DatabaseArray)
            db.StartRefresh();
        m_eRefreshState = ERefreshState.Database;
    }
    public void RefreshAll() {
        Refresh();
    }
    //Gain reference to the Colony_DB database handling. Do this before changing any data
    public static Colony_DB GetDB(EObjectType eType) {
        // Count is not rejected here and would index its own, null, slot.
        if (eType == EObjectType.None) {
            return null;
        }
        return m_DatabaseArray[(int)eType];
    }
    //Get a ColonyObject from a type and name, assume there is only one instance
    public static ColonyObject GetEntry(EObjectType eType, string name) {
        Colony_DB db = GetDB(eType);
        if (db == null)
            return null;
        return db.GetEntry(name);
    }
    public static void SetSelectedDB(EObjectType eSelectedType) {
        m_eSelectedDB = eSelectedType;
    }
    public static EObjectType GetSelectedDB() {
        return m_eSelectedDB;
    }
    //Allow access to data, so that screens can be set easily
    public static void UnlockEntry(EObjectType eType, string szName) {
        Colony_DB db = GetDB(eType);
        if (db == null)
            return;
        ColonyObject data = db.GetEntry(szName);
        if (data == null)
            return;
        data.m_bAvailable = true;
        SaveData(db, data, szName, false);
    }
    //Set one of the overal stats
    public static void SetResource(EColonyStats eStat, int nAmount) {
        Colony_DB db = GetDB(EObjectType.Status);
        if (db == null)
            return;
        string szName = eStat.ToString();
        ColonyObject data = db.GetEntry(szName);
        if (data == null)
            return;
        data.m_nTotalCount = nAmount;
        // Negative totals are clamped to 0, so for example 5 plus -8 is stored as 0 rather than
        // -3.
        if (data.m_nTotalCount < 0)
            data.m_nTotalCount = 0;
        SaveData(db, data, szName, false);
    }
    //Increase or decrease one of the overall stats
    public static void AdjustResource(EColonyStats eStat, int nAmount) {
        Colony_DB db = GetDB(EObjectType.Status);
        if (db == null)
            return;
        string szName = eStat.ToString();
        ColonyObject data = db.GetEntry(szName);
        if (data == null)
            return;
        data.m_nTotalCount += nAmount;
        if (data.m_nTotalCount < 0)
            data.m_nTotalCount = 0;
        SaveData(db, data, szName, false);
    }
    //Increment the data version so other users don't rewrite our data
    public static void IncrementDataVersion() {
        Colony_DB db = GetDB(EObjectType.Status);
        // The Status database is not null-checked here, unlike in SetResource.
        ColonyObject data = db.GetEntry(EColonyStats.DataVersion.ToString());
        if (data != null) {
            data.m_nTotalCount++;
            // This writes directly rather than through SaveData, which would increment the version
            // again on every call without end.
            db.WriteData(data, EColonyStats.DataVersion.ToString(), false);
        }
    }
    public static void ResetDataVersion() {
        Colony_DB db = GetDB(EObjectType.Status);
        ColonyObject data = db.GetEntry(EColonyStats.DataVersion.ToString());
        if (data != null) {
            data.m_nTotalCount = 0;
            db.WriteData(data, EColonyStats.DataVersion.ToString(), false);
        }
    }
    /// <summary>
    /// Every save costs two writes: the record itself, then the DataVersion row. The version rises
    /// by one per save, counted on the local copy as of the last refresh.
    /// </summary>
    public static void SaveData(Colony_DB db, ColonyObject data, string szNameToUpdate, bool bCreatingNew) {
        db.WriteData(data, szNameToUpdate, bCreatingNew);
        DatabaseManager.IncrementDataVersion();
    }
}
