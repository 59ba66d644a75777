/*
 * Holds one public static string shared as the server address.
 */
using UnityEngine;

public class WebManager {
	public WebManager()
	{
	}
	
	public static string m_szServerAddr = "http://studio.example/game/server/";
}
