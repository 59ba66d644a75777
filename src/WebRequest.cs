/*
 * A single form POST driven by polling. Send stores the address and sets Pending. The next Update
 * creates the WWW request and moves to Busy. Later Updates wait for isDone, then either set
 * Deleted, with auto-destroy on and the response discarded, or copy the response text into
 * m_szData and set ParsePending for the owner to read through GetData. Update does nothing in any
 * other state.
 */
using UnityEngine;

public class WebRequest
{
	public WWWForm m_form = new WWWForm();
	public WWW m_webProcess = null;
	public EWebStatus m_eStatus = EWebStatus.Idle;
	public string m_szData = string.Empty;
	public bool m_bAutoDestroy = false;
	public string m_szDebugName = string.Empty;
	string m_szAddress = string.Empty;

	public WebRequest(string szName)
	{
		m_szDebugName = szName;
	}

	public void Update()
	{
		switch(m_eStatus)
		{
			case EWebStatus.Pending:
			{
				Console.Log("WebRequest: Sending - " + m_szDebugName);
				m_webProcess = new WWW(m_szAddress, m_form);
				m_eStatus = EWebStatus.Busy;
				break;
			}

			case EWebStatus.Busy:
			{
				// Guards the Busy state in case it is entered without a started request.
				if(m_webProcess == null)
				{
					return;
				}

				if(m_webProcess.isDone == false)
				{
					return;
				}

				if(m_bAutoDestroy == true)
				{
					Console.Log("WebRequest: Deleting - " + m_szDebugName);
					m_eStatus = EWebStatus.Deleted;
				}
				else
				{
					// A failed request still copies the text and reaches ParsePending; the error
					// appears only in the log.
					if(string.IsNullOrEmpty(m_webProcess.error) == false)
					{
						Console.Log("WebRequest: Failed - " + m_szDebugName + ". Error: " + m_webProcess.error);
					}
					else
					{
						Console.Log("WebRequest: Complete - " + m_szDebugName + ". Data: " + m_webProcess.text);
					}

					m_szData = m_webProcess.text;
					m_eStatus = EWebStatus.ParsePending;
				}
				break;
			}
		}
	}

	public void AddField(string szFieldName, string szValue)
	{
		// The auth_code value is masked in the log only, and the real value still goes into the
		// form.
		string szLogValue = (szFieldName == "auth_code") ? "***" : szValue;
		Console.Log("Adding field: '" + szFieldName + "' with value: " + szLogValue);
		m_form.AddField(szFieldName, szValue);
	}

	public void Send(string szAddress)
	{
		Console.Log("Sending Web Request to: " + szAddress);
		m_szAddress = szAddress;
		m_eStatus = EWebStatus.Pending;
	}

	public EWebStatus GetStatus()
	{
		return m_eStatus;
	}

	public string GetData()
	{
		return m_szData;
	}
}
