/*
 * Builds form requests for one table against a server script and runs them one at a time through a
 * queue. Each action method adds the action, auth_code and table fields, plus the record, data,
 * key or value fields it needs. It then calls Send, which only records the address and marks the
 * request Pending, and appends the request to the queue. Update advances only the head of the
 * queue each frame, so requests start in the order they were queued. It also removes every queued
 * entry whose status has become Deleted. Write-type requests set auto-destroy so they leave the
 * queue once finished; LoadTable's request does not, so it stays at the head until DeleteRequest
 * is called for it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Base_DB
{
	protected string m_szTableName = string.Empty;
	protected string m_szPHPFileName = string.Empty;
	/// <summary>
	/// Sent as the auth_code field on every request and passed on to DatabaseCreator.CreateTable.
	/// </summary>
	string m_szAuthCode = "YOUR_AUTH_CODE";
	/// <summary>
	/// FIFO of outstanding requests; only element 0 is advanced per frame.
	/// </summary>
	List<WebRequest> m_lWebRequestList = new List<WebRequest>();

	public Base_DB()
	{

	}
	public Base_DB(string szPHPFileName, string szTableName)
	{
		m_szPHPFileName = szPHPFileName;
		m_szTableName = szTableName;
	}

	public virtual void Update()
	{
		if(m_lWebRequestList.Count > 0)
		{
			// A request at the head that is not auto-destroyed stops at ParsePending, where its
			// Update does nothing, so it holds back later requests until it is removed.
			m_lWebRequestList[0].Update();
			m_lWebRequestList.RemoveAll(x => x.m_eStatus==EWebStatus.Deleted);
		}
	}

	protected WebRequest LoadTable()
	{
		WebRequest webItem = new WebRequest("LoadTable(" + m_szTableName + ")");
		webItem.AddField("action", "get_table");
		webItem.AddField("auth_code", m_szAuthCode);
		webItem.AddField("table", m_szTableName);

		// The base address and script name are joined with no separator, so the base address must
		// already end with one if the server path needs it.
		string szFullAddress = WebManager.m_szServerAddr + m_szPHPFileName;
		webItem.Send(szFullAddress);
		
		m_lWebRequestList.Add(webItem);
		return webItem;
	}

	protected WebRequest InsertRecord(string szRecordName, string szData)
	{
		WebRequest webItem = new WebRequest("InsertRecord(" + m_szTableName + ")");
		webItem.AddField("action", "insert");
		webItem.AddField("auth_code", m_szAuthCode);
		webItem.AddField("table", m_szTableName);
		webItem.AddField("record", szRecordName);
		webItem.AddField("data", szData);
		// Auto-destroy makes the request go straight to Deleted when done, discarding the
		// response, so Update drops it from the queue.
		webItem.m_bAutoDestroy = true;
		string szFullAddress = WebManager.m_szServerAddr + m_szPHPFileName;
		webItem.Send(szFullAddress);
		
		m_lWebRequestList.Add(webItem);
		return webItem;
	}

	protected WebRequest UpdateRecord(string szRecordName, string szData)
	{
		WebRequest webItem = new WebRequest("UpdateRecord(" + m_szTableName + ")");
		webItem.AddField("action", "update");
		webItem.AddField("auth_code", m_szAuthCode);
		webItem.AddField("table", m_szTableName);
		webItem.AddField("record", szRecordName);
		webItem.AddField("data", szData);
		webItem.m_bAutoDestroy = true;
		string szFullAddress = WebManager.m_szServerAddr + m_szPHPFileName;
		webItem.Send(szFullAddress);
		
		m_lWebRequestList.Add(webItem);
		return webItem;
	}

	protected WebRequest DeleteRecord(string szRecordName)
	{
		WebRequest webItem = new WebRequest("DeleteRecord(" + m_szTableName + ")");
		webItem.AddField("action", "delete");
		webItem.AddField("auth_code", m_szAuthCode);
		webItem.AddField("table", m_szTableName);
		webItem.AddField("record", szRecordName);
		webItem.m_bAutoDestroy = true;
		string szFullAddress = WebManager.m_szServerAddr + m_szPHPFileName;
		webItem.Send(szFullAddress);
		
		m_lWebRequestList.Add(webItem);
		return webItem;
	}

	protected WebRequest SetValue(string szRecord, string szKey, string szValue)
	{
		WebRequest webItem = new WebRequest("SetValue(" + m_szTableName + ")");
		webItem.AddField("action", "set");
		webItem.AddField("auth_code", m_szAuthCode);
		webItem.AddField("table", m_szTableName);
		webItem.AddField("record", szRecord);
		webItem.AddField("key", szKey);
		webItem.AddField("value", szValue);
		webItem.m_bAutoDestroy = true;
		string szFullAddress = WebManager.m_szServerAddr + m_szPHPFileName;
		webItem.Send(szFullAddress);
		
		m_lWebRequestList.Add(webItem);
		return webItem;
	}

	protected void CreateTable(string szTableName)
	{
		// CreateTable can return null, in which case nothing is queued.
		WebRequest webItem = DatabaseCreator.CreateTable(szTableName, m_szAuthCode, m_szPHPFileName);
		if(webItem != null)
		{
			m_lWebRequestList.Add(webItem);
		}
	}

	protected void DeleteRequest(WebRequest request)
	{
		// Setting Deleted as well as removing it means any other holder of this reference also
		// sees the request as finished.
		request.m_eStatus = EWebStatus.Deleted;
		m_lWebRequestList.Remove(request);
	}
}
