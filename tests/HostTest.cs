using System;
using System.IO;
using System.Reflection;
using Facebook.Unity;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the game through the host's scenes and commands, in its own persistentDataPath,
// with the game's statics as a new run of the program has them.
public abstract class HostTest : IDisposable
{
	/// <summary>
	/// Kept so Dispose can hand the console back to the test runner.
	/// </summary>
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();
	protected readonly string dataPath = Directory.CreateTempSubdirectory("program-test-").FullName;

	protected HostTest()
	{
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
		NewRun();
		// Redirected only after NewRun, so Output holds just what the test itself causes.
		Console.SetOut(output);
	}

	static void NewRun()
	{
		FB.LogOut();
		// The static event is not public, so reflection clears it; otherwise handlers from an
		// earlier test's scenes would still be called.
		typeof(BtnClick).GetField("OnBtnClick", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		GlavniMeni.bSplash = Interfejs.bSplash = MenuItems.bAllItemsUnlocked = NativeAdTest.removeNative = false;
		BtnClick.bEnabled = true;
		DailyRewards.nagrada = Furniture.IDcounter = 0;
		MenuItems.mitd.Clear();
	}

	// The program started again on this machine.
	protected static void Restart(string scene)
	{
		// Prefs are written out as on quitting; statics are reset, but prefs and files under
		// dataPath carry into the new run.
		PlayerPrefs.Save();
		NewRun();
		Host.Start(scene);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Directory.Delete(dataPath, true);
	}

	protected string Output { get { return output.ToString(); } }

	protected static string Record { get { return Crypto.DecryptStringAES(PlayerPrefs.GetString("data"), Globals.UnlockKey); } }

	protected static void Run(params string[] commands)
	{
		foreach (string command in commands)
			Host.Run(command);
	}

	// The main menu with the first day's reward collected, so that its buttons answer.
	protected static void Menu(params string[] commands)
	{
		Host.Start("MainMenu");
		// The 0.6 s wait outlasts the closing animation that other tests give 0.5 s.
		Run("wait 0.1", "call btnCollectClick", "wait 0.6");
		Run(commands);
	}

	protected static void Room(params string[] commands)
	{
		Host.Start("interior");
		Run(commands);
	}

	protected static T Get<T>(string name)
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	protected static bool Shown(string name)
	{
		// A menu counts as shown only while its anchored x is exactly 0.
		return Get<RectTransform>(name).anchoredPosition.x == 0f;
	}
}
