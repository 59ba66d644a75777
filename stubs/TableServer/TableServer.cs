// Stands in for the game's table server (a PHP service that is not here): it keeps every table in
// memory and answers the form POSTs that Base_DB sends, on any path, with no auth check.
// Start: dotnet run --project stubs/TableServer [address] [port]   (127.0.0.1 and 8080 by default)
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

public class TableServer
{
	readonly HttpListener m_Listener = new HttpListener();
	readonly Dictionary<string, OrderedDictionary<string, string>> m_dTables = new Dictionary<string, OrderedDictionary<string, string>>();

	public static void Main(string[] args)
	{
		string szAddress = args.Length > 0 ? args[0] : "127.0.0.1";
		int nPort = args.Length > 1 ? int.Parse(args[1]) : 8080;
		Start(szAddress, nPort);
		Console.WriteLine("Table server listening on http://" + szAddress + ":" + nPort + "/");
		Thread.Sleep(Timeout.Infinite);
	}

	public static TableServer Start(string szAddress, int nPort)
	{
		TableServer server = new TableServer();
		server.m_Listener.Prefixes.Add("http://" + szAddress + ":" + nPort + "/");
		server.m_Listener.Start();
		new Thread(server.Listen) { IsBackground = true }.Start();
		return server;
	}

	public void Stop()
	{
		m_Listener.Close();
	}

	void Listen()
	{
		while (m_Listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = m_Listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			string szBody = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
			byte[] aAnswer = Encoding.UTF8.GetBytes(Answer(HttpUtility.ParseQueryString(szBody)));
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(aAnswer, 0, aAnswer.Length);
			context.Response.Close();
		}
	}

	/// <summary>
	/// get_table answers a JSON array of {"Name", "Data"} objects; insert adds a record only when
	/// the table has none of that name; update replaces its data; delete removes it.
	/// </summary>
	string Answer(NameValueCollection form)
	{
		string szTable = form["table"] ?? string.Empty;
		string szRecord = form["record"] ?? string.Empty;
		lock (m_dTables)
		{
			if (!m_dTables.TryGetValue(szTable, out OrderedDictionary<string, string> dTable))
			{
				dTable = new OrderedDictionary<string, string>();
				m_dTables[szTable] = dTable;
			}
			switch (form["action"])
			{
				case "get_table":
					return JsonSerializer.Serialize(dTable.Select(record => new { Name = record.Key, Data = record.Value }));
				case "insert":
					dTable.TryAdd(szRecord, form["data"] ?? string.Empty);
					break;
				case "update":
					if (dTable.ContainsKey(szRecord))
					{
						dTable[szRecord] = form["data"] ?? string.Empty;
					}
					break;
				case "delete":
					dTable.Remove(szRecord);
					break;
			}
		}
		return string.Empty;
	}
}
