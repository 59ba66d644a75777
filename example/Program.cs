using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

/// <summary>
/// Does the Unity player's part: builds the scene, then runs frames and, between them, the
/// commands read from standard input, until Application.Quit or the end of the input.
/// Run: dotnet run --project example -- http://127.0.0.1:8080/
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		if (args.Length > 0)
		{
			WebManager.m_szServerAddr = args[0];
		}
		Scene.Build();
		BlockingCollection<string> qLines = new BlockingCollection<string>();
		new Thread(() =>
		{
			for (string szLine = System.Console.ReadLine(); szLine != null; szLine = System.Console.ReadLine())
			{
				qLines.Add(szLine);
			}
			qLines.CompleteAdding();
		}) { IsBackground = true }.Start();
		while (!Player.IsQuitRequested && !qLines.IsCompleted)
		{
			if (qLines.TryTake(out string szLine))
			{
				System.Console.Write(Commands.Execute(szLine));
			}
			Commands.RunFrame();
		}
	}
}
