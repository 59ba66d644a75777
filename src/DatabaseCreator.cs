using UnityEngine;
using SimpleJSON;
public class DatabaseCreator {
    public static void CreateStatusData() {
    }
    /// <summary>
    /// This always returns null, so no table request is produced here.
    /// </summary>
    public static WebRequest CreateTable(string szTableName, string szAuthCode, string szPHPFileName) {
        return null;
    }
}
