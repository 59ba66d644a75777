using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// src/ and the engine stand-in keep static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh table server on a free loopback port and the example's scene, driven by
/// the commands a person types, with frames of 1/60 s run at once.
/// </summary>
public abstract class TabletTest : IDisposable
{
	protected static readonly HttpClient s_Http = new HttpClient();
	readonly TableServer m_Server;
	protected readonly string m_szAddr;

	protected TabletTest()
	{
		int nPort = FreePort();
		m_Server = TableServer.Start("127.0.0.1", nPort);
		m_szAddr = "http://127.0.0.1:" + nPort + "/";
		WebManager.m_szServerAddr = m_szAddr;
		Commands.m_bRealTime = false;
		Scene.Build();
	}

	/// <summary>
	/// A loopback port that nothing listens on.
	/// </summary>
	protected static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int nPort = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return nPort;
	}

	public void Dispose()
	{
		m_Server.Stop();
	}

	/// <summary>
	/// Runs the commands, a frame after each; each must be carried out without a word.
	/// </summary>
	protected static void Do(params string[] aLines)
	{
		foreach (string szLine in aLines)
		{
			string szOut = Commands.Execute(szLine);
			Assert.True(szOut == string.Empty, szLine + ": " + szOut);
			Commands.RunFrame();
		}
	}

	protected static GameObject Find(string szTarget)
	{
		return Commands.Find(szTarget);
	}

	protected static string TextOf(string szTarget)
	{
		return Find(szTarget).GetComponent<Text>().text;
	}

	protected static StatManager Stats
	{
		get { return GameObject.FindGameObjectWithTag("DatabaseManager").GetComponent<StatManager>(); }
	}

	/// <summary>
	/// Writes the records as the program does (Colony_DB.WriteData; Status rows update the rows
	/// that the start creates), then restarts the program so that it loads them.
	/// </summary>
	protected static void Seed(params ColonyObject[] aRecords)
	{
		Do("wait 0.2");
		foreach (ColonyObject record in aRecords)
		{
			DatabaseManager.GetDB(record.m_eType).WriteData(record, record.m_szName, record.m_eType != EObjectType.Status);
		}
		Do("wait 3");
		Scene.Build();
		Do("wait 1");
	}

	protected static ColonyObject Obj(EObjectType eType, string szName, int nCount, params ColonyObject[] aChildren)
	{
		ColonyObject data = new ColonyObject();
		data.m_eType = eType;
		data.m_szName = szName;
		data.m_nTotalCount = nCount;
		data.m_bAvailable = true;
		data.m_lUnlockList.AddRange(aChildren);
		return data;
	}

	protected static ColonyObject Status(string szName, int nCount)
	{
		return Obj(EObjectType.Status, szName, nCount);
	}

	/// <summary>
	/// The first record of that name in the server's table, as its Data's first object.
	/// </summary>
	protected JsonElement? ServerRecord(string szTable, string szName)
	{
		FormUrlEncodedContent form = new FormUrlEncodedContent(new Dictionary<string, string> { { "action", "get_table" }, { "table", szTable } });
		string szBody = s_Http.PostAsync(m_szAddr + "ODIN.php", form).Result.Content.ReadAsStringAsync().Result;
		foreach (JsonElement record in JsonDocument.Parse(szBody).RootElement.EnumerateArray())
		{
			if (record.GetProperty("Name").GetString() == szName)
			{
				return JsonDocument.Parse(record.GetProperty("Data").GetString()).RootElement[0];
			}
		}
		return null;
	}

	protected int ServerCount(string szTable, string szName)
	{
		return int.Parse(ServerRecord(szTable, szName).Value.GetProperty("Count").GetString());
	}
}
