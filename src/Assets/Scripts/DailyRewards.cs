/*
 * Gives at most one reward a day, numbered up to six, and keeps the last one as a token inside the
 * encrypted PlayerPrefs record "data"; a due reward rewrites the token, saves, and opens the
 * reward screen.
 */
using System;
using System.Collections;
using UnityEngine;

public class DailyRewards : MonoBehaviour {

	public static int nagrada;

	const string TokenName = "DailyRewards:";

	// Reads the token "DailyRewards:Y_M_D_N@" in the saved record: the date of the last reward and its number.
	void Start()
	{
		string record = Crypto.DecryptStringAES(PlayerPrefs.GetString("data", string.Empty), Globals.UnlockKey);
		int start = record.IndexOf(TokenName);
		bool bNewReward = true;
		nagrada = 1;

		if (start >= 0)
		{
			int end = record.IndexOf('@', start);
			string[] parts = record.Substring(start + TokenName.Length, end - start - TokenName.Length).Split('_');
			DateTime last = new DateTime(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]));
			int n = int.Parse(parts[3]);

			// E.g. a token from yesterday with n = 3 gives reward 4; a token from today, or with n
			// = 6, keeps n and writes nothing.
			bNewReward = last < DateTime.Today && n < 6;
			nagrada = bNewReward ? n + 1 : n;
			if (bNewReward)
			{
				record = record.Remove(start, end - start + 1);
			}
		}
		else
		{
			// No token yet: reward 1, appended at the record's end.
			start = record.Length;
		}

		if (bNewReward)
		{
			string token = TokenName + DateTime.Today.Year + "_" + DateTime.Today.Month + "_" + DateTime.Today.Day + "_" + nagrada + "@";
			PlayerPrefs.SetString("data", Crypto.EncryptStringAES(record.Insert(start, token), Globals.UnlockKey));
			PlayerPrefs.Save();
			MenuItems.ReturnDollImage();
			StartCoroutine(ShowDailyRewards());
		}
	}

	// Once GlavniMeni has started.
	IEnumerator ShowDailyRewards()
	{
		yield return null;
		GetComponent<GlavniMeni>().showDailyRewards();
	}
}
