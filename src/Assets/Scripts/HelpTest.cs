/*
 * Debug helpers that rewrite saved PlayerPrefs: one deletes every key, the others overwrite the
 * single encrypted "data" string with either an unlock marker or today's daily-reward entries.
 */
using UnityEngine;

public class HelpTest : MonoBehaviour {

	public int experience;

    public void ResetPlayerPrefs()
    {
        Debug.Log("ResetPlayerPrefs");

        PlayerPrefs.DeleteAll();
        // Save writes the changes to disk immediately instead of waiting for a normal application
        // quit.
        PlayerPrefs.Save();
    }


    public void UnlockAll()
    {
        Debug.Log("!!!Unlock All!!!");

        string tempString = "AllItems";

        string cryptoString = Crypto.EncryptStringAES(tempString, "PLACEHOLDER_KEY");

        // Setting "data" replaces its previous value, so each helper discards whatever the other
        // stored.
        PlayerPrefs.SetString("data", cryptoString);

        PlayerPrefs.Save();
    }

    public void DailyRewardAllFinished()
    {
        Debug.Log("!!! DailyRewardsAll !!!");

        // Builds "DailyRewards:" plus year_month_day without zero padding, then "_7@".
        string tempString = "DailyRewards:" + System.DateTime.Today.Year + "_" + System.DateTime.Today.Month + "_" + System.DateTime.Today.Day + "_" + 7 + "@";

        tempString= tempString + "DailyRewards:" + System.DateTime.Today.Year + "_" + System.DateTime.Today.Month + "_" + System.DateTime.Today.Day + "_" + 7 + "@";

        string cryptoString = Crypto.EncryptStringAES(tempString, "PLACEHOLDER_KEY");

        PlayerPrefs.SetString("data", cryptoString);

        PlayerPrefs.Save();
    }


}
