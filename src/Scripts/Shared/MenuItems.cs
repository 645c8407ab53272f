/*
 * Builds and holds a static catalogue of menu items keyed by codes such as M03_12, where the two
 * digits after M pick a menu. The first MenuItems instance fills the shared dictionary mitd, and
 * later instances reuse it. Every constructor ends by calling RefreshLocked, which clears all
 * Locked flags when bAllItemsUnlocked is set. ReturnMenu filters the catalogue by menu prefix.
 * ReturnDollImage maps DailyRewards.nagrada to an M01 key and recomputes the Locked flags of
 * M01_02 through M01_06 from that same value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MenuItems
{
	public MenuItems()
	{
		// The dictionary is static, so only the first construction fills it and later instances
		// keep whatever Locked values earlier code left. The block could not run twice anyway,
		// because Dictionary.Add throws ArgumentException on a repeated key. Keys must keep the M,
		// two-digit menu number and underscore form, or ReturnMenu will not find them.
		if (mitd.Count == 0)
		{
			// Menu 1 holds eight entries, and M01_01, M01_07 and M01_08 start unlocked. The others
			// read DailyRewards.nagrada only here, so their first Locked value reflects it at
			// first construction. With nagrada = 3, M01_02 and M01_03 are unlocked because 3 < 2
			// and 3 < 3 are false, while M01_04 through M01_06 stay locked. ReturnDollImage later
			// rewrites these flags from the current nagrada.
			mitd.Add("M01_01", new MenuItemData { ButtonImgName = "btnM01_01", Atlas = "12", Name = "M01_01", RoomPos = RoomPosition.WallAndFloor, Locked = false });
			mitd.Add("M01_02", new MenuItemData { ButtonImgName = "btnM01_02", Atlas = "12", Name = "M01_02", RoomPos = RoomPosition.WallAndFloor, Locked = DailyRewards.nagrada < 2 });
			mitd.Add("M01_03", new MenuItemData { ButtonImgName = "btnM01_03", Atlas = "12", Name = "M01_03", RoomPos = RoomPosition.WallAndFloor, Locked = DailyRewards.nagrada < 3 });
			mitd.Add("M01_04", new MenuItemData { ButtonImgName = "btnM01_04", Atlas = "12", Name = "M01_04", RoomPos = RoomPosition.WallAndFloor, Locked = DailyRewards.nagrada < 4 });
			mitd.Add("M01_05", new MenuItemData { ButtonImgName = "btnM01_05", Atlas = "12", Name = "M01_05", RoomPos = RoomPosition.WallAndFloor, Locked = DailyRewards.nagrada < 5 });
			mitd.Add("M01_06", new MenuItemData { ButtonImgName = "btnM01_06", Atlas = "12", Name = "M01_06", RoomPos = RoomPosition.WallTile, Locked = DailyRewards.nagrada < 5 });
			// Unlike M01_01 to M01_06, whose Name repeats the key, these two take a Name that
			// starts with their Atlas value, and they start unlocked whatever nagrada is.
			mitd.Add("M01_07", new MenuItemData { ButtonImgName = "btnM01_07", Atlas = "12", Name = "12_12", RoomPos = RoomPosition.WallAndFloor, Locked = false });
			mitd.Add("M01_08", new MenuItemData { ButtonImgName = "btnM01_08", Atlas = "12", Name = "12_13", RoomPos = RoomPosition.WallAndFloor, Locked = false });
            
            // Menu 2 has eight entries drawn from atlases 9, 20 and 12. The first three start
            // unlocked and M02_04 onward start locked. In this class only RefreshLocked, with
            // bAllItemsUnlocked set, clears them.
            mitd.Add("M02_01", new MenuItemData { ButtonImgName = "btnM02_01", Atlas = "9", Name = "9_26", RoomPos = RoomPosition.WallTile, Locked = false });
			mitd.Add("M02_02", new MenuItemData { ButtonImgName = "btnM02_02", Atlas = "20", Name = "20_13", RoomPos = RoomPosition.WallTile, Locked = false });
			mitd.Add("M02_03", new MenuItemData { ButtonImgName = "btnM02_03", Atlas = "20", Name = "20_14", RoomPos = RoomPosition.WallTile, Locked = false });
			mitd.Add("M02_04", new MenuItemData { ButtonImgName = "btnM02_04", Atlas = "20", Name = "20_15", RoomPos = RoomPosition.Floor, Locked = true });
			mitd.Add("M02_05", new MenuItemData { ButtonImgName = "btnM02_05", Atlas = "12", Name = "12_3", RoomPos = RoomPosition.WallTile, Locked = true });
			mitd.Add("M02_06", new MenuItemData { ButtonImgName = "btnM02_06", Atlas = "12", Name = "12_7", RoomPos = RoomPosition.Floor, Locked = true });
			mitd.Add("M02_07", new MenuItemData { ButtonImgName = "btnM02_07", Atlas = "12", Name = "12_8", RoomPos = RoomPosition.WallTile, Locked = true });
			mitd.Add("M02_08", new MenuItemData { ButtonImgName = "btnM02_08", Atlas = "12", Name = "12_11", RoomPos = RoomPosition.WallTile, Locked = true });
            
            // Menu 3 is the largest group, with thirty entries from M03_01 to M03_30, and only the
            // first four start unlocked. Its RoomPos values span Floor, Wall, Ceiling,
            // WallAndFloor, WallNoMid and FloorCarpet, so ReturnMenu(3) hands callers all six.
            mitd.Add("M03_01", new MenuItemData { ButtonImgName = "btnM03_01", Atlas = "10", Name = "10_0", RoomPos = RoomPosition.Floor, Locked = false });
            mitd.Add("M03_02", new MenuItemData { ButtonImgName = "btnM03_02", Atlas = "10", Name = "10_3", RoomPos = RoomPosition.Floor, Locked = false });
            mitd.Add("M03_03", new MenuItemData { ButtonImgName = "btnM03_03", Atlas = "10", Name = "10_4", RoomPos = RoomPosition.Floor, Locked = false });
            mitd.Add("M03_04", new MenuItemData { ButtonImgName = "btnM03_04", Atlas = "10", Name = "10_7", RoomPos = RoomPosition.Floor, Locked = false });
            mitd.Add("M03_05", new MenuItemData { ButtonImgName = "btnM03_05", Atlas = "10", Name = "10_11", RoomPos = RoomPosition.Floor, Locked = true });
            mitd.Add("M03_06", new MenuItemData { ButtonImgName = "btnM03_06", Atlas = "10", Name = "10_12", RoomPos = RoomPosition.Wall, Locked = true });
            mitd.Add("M03_07", new MenuItemData { ButtonImgName = "btnM03_07", Atlas = "10", Name = "10_13", RoomPos = RoomPosition.Floor, Locked = true });
            mitd.Add("M03_08", new MenuItemData { ButtonImgName = "btnM03_08", Atlas = "10", Name = "10_14", RoomPos = RoomPosition.Floor, Locked = true });
            mitd.Add("M03_09", new MenuItemData { ButtonImgName = "btnM03_09", Atlas = "10", Name = "10_15", RoomPos = RoomPosition.Floor, Locked = true });
            mitd.Add("M03_10", new MenuItemData { ButtonImgName = "btnM03_10", Atlas = "9", Name = "9_0", RoomPos = RoomPosition.Floor, Locked = true });
            mitd.Add("M03_11", new MenuItemData { ButtonImgName = "btnM03_11", Atlas = "9", Name = "9_1", RoomPos = RoomPosition.Ceiling, Locked = true });
            mitd.Add("M03_12", new MenuItemData { ButtonImgName = "btnM03_12", Atlas = "9", Name = "9_7", RoomPos = RoomPosition.WallAndFloor, Locked = true });
            mitd.Add("M03_13", new MenuItemData { ButtonImgName = "btnM03_13", Atlas = "9", Name = "9_8", RoomPos = RoomPosition.Ceiling, Locked = true });
            mitd.Add("M03_14", new MenuItemData { ButtonImgName = "btnM03_14", Atlas = "9", Name = "9_3", RoomPos = RoomPosition.Ceiling, Locked = true });
            mitd.Add("M03_15", new MenuItemData { ButtonImgName = "btnM03_15", Atlas = "9", Name = "9_9", RoomPos = RoomPosition.WallAndFloor, Locked = true });
            mitd.Add("M03_16", new MenuItemData { ButtonImgName = "btnM03_16", Atlas = "9", Name = "9_28", RoomPos = RoomPosition.Floor, Locked = true });
            mitd.Add("M03_17", new MenuItemData { ButtonImgName = "btnM03_17", Atlas = "9", Name = "9_19", RoomPos = RoomPosition.Floor, Locked = true });
            mitd.Add("M03_18", new MenuItemData { ButtonImgName = "btnM03_18", Atlas = "9", Name = "9_11", RoomPos = RoomPosition.Floor, Locked = true });
            mitd.Add("M03_19", new MenuItemData { ButtonImgName = "btnM03_19", Atlas = "9", Name = "9_12", RoomPos = RoomPosition.Floor, Locked = true });
            mitd.Add("M03_20", new MenuItemData { ButtonImgName = "btnM03_20", Atlas = "9", Name = "9_14", RoomPos = RoomPosition.WallAndFloor, Locked = true });
            mitd.Add("M03_21", new MenuItemData { ButtonImgName = "btnM03_21", Atlas = "9", Name = "9_20", RoomPos = RoomPosition.Floor, Locked = true });
            mitd.Add("M03_22", new MenuItemData { ButtonImgName = "btnM03_22", Atlas = "9", Name = "9_18", RoomPos = RoomPosition.Floor, Locked = true });
            mitd.Add("M03_23", new MenuItemData { ButtonImgName = "btnM03_23", Atlas = "9", Name = "9_16", RoomPos = RoomPosition.Floor, Locked = true });
            mitd.Add("M03_24", new MenuItemData { ButtonImgName = "btnM03_24", Atlas = "9", Name = "9_29", RoomPos = RoomPosition.Floor, Locked = true });
            mitd.Add("M03_25", new MenuItemData { ButtonImgName = "btnM03_25", Atlas = "9", Name = "9_30", RoomPos = RoomPosition.Floor, Locked = true });
            mitd.Add("M03_26", new MenuItemData { ButtonImgName = "btnM03_26", Atlas = "20", Name = "20_16", RoomPos = RoomPosition.WallAndFloor, Locked = true });
            mitd.Add("M03_27", new MenuItemData { ButtonImgName = "btnM03_27", Atlas = "9", Name = "9_21", RoomPos = RoomPosition.Floor, Locked = true });
            mitd.Add("M03_28", new MenuItemData { ButtonImgName = "btnM03_28", Atlas = "9", Name = "9_32", RoomPos = RoomPosition.Floor, Locked = true });
            mitd.Add("M03_29", new MenuItemData { ButtonImgName = "btnM03_29", Atlas = "13", Name = "13_8", RoomPos = RoomPosition.WallNoMid, Locked = true });
            mitd.Add("M03_30", new MenuItemData { ButtonImgName = "btnM03_30", Atlas = "13", Name = "13_1", RoomPos = RoomPosition.FloorCarpet, Locked = true });

            // Menu 4 holds thirteen entries, all from atlas 20, with M04_01 to M04_04 unlocked and
            // the rest locked. Names are not in key order: M04_07 maps to 20_10 and M04_12 to
            // 20_0. The item code and the Name are therefore independent and must be edited
            // separately.
            mitd.Add("M04_01", new MenuItemData { ButtonImgName = "btnM04_01", Atlas = "20", Name = "20_2", RoomPos = RoomPosition.WallTile, Locked = false });
			mitd.Add("M04_02", new MenuItemData { ButtonImgName = "btnM04_02", Atlas = "20", Name = "20_3", RoomPos = RoomPosition.WallAndFloor, Locked = false });
			mitd.Add("M04_03", new MenuItemData { ButtonImgName = "btnM04_03", Atlas = "20", Name = "20_4", RoomPos = RoomPosition.Floor, Locked = false });
			mitd.Add("M04_04", new MenuItemData { ButtonImgName = "btnM04_04", Atlas = "20", Name = "20_5", RoomPos = RoomPosition.Floor, Locked = false });
			mitd.Add("M04_05", new MenuItemData { ButtonImgName = "btnM04_05", Atlas = "20", Name = "20_6", RoomPos = RoomPosition.Floor, Locked = true });
			mitd.Add("M04_06", new MenuItemData { ButtonImgName = "btnM04_06", Atlas = "20", Name = "20_7", RoomPos = RoomPosition.Wall, Locked = true });
			mitd.Add("M04_07", new MenuItemData { ButtonImgName = "btnM04_07", Atlas = "20", Name = "20_10", RoomPos = RoomPosition.Floor, Locked = true });
			mitd.Add("M04_08", new MenuItemData { ButtonImgName = "btnM04_08", Atlas = "20", Name = "20_8", RoomPos = RoomPosition.Wall, Locked = true });
			mitd.Add("M04_09", new MenuItemData { ButtonImgName = "btnM04_09", Atlas = "20", Name = "20_9", RoomPos = RoomPosition.Wall, Locked = true });
			mitd.Add("M04_10", new MenuItemData { ButtonImgName = "btnM04_10", Atlas = "20", Name = "20_11", RoomPos = RoomPosition.Wall, Locked = true });
			mitd.Add("M04_11", new MenuItemData { ButtonImgName = "btnM04_11", Atlas = "20", Name = "20_12", RoomPos = RoomPosition.Wall, Locked = true });
			mitd.Add("M04_12", new MenuItemData { ButtonImgName = "btnM04_12", Atlas = "20", Name = "20_0", RoomPos = RoomPosition.Floor, Locked = true });
			mitd.Add("M04_13", new MenuItemData { ButtonImgName = "btnM04_13", Atlas = "20", Name = "20_1", RoomPos = RoomPosition.Wall, Locked = true });
            
            // Menu 5 has fourteen entries from atlases 9, 10, 12 and 13, and the first four are
            // unlocked. Every Name in menus 2 to 6 begins with its Atlas value and an underscore,
            // as here with 9_10 under atlas 9.
            mitd.Add("M05_01", new MenuItemData { ButtonImgName = "btnM05_01", Atlas = "9", Name = "9_10", RoomPos = RoomPosition.WallAndFloor, Locked = false });
            mitd.Add("M05_02", new MenuItemData { ButtonImgName = "btnM05_02", Atlas = "10", Name = "10_1", RoomPos = RoomPosition.WallAndFloor, Locked = false });
            mitd.Add("M05_03", new MenuItemData { ButtonImgName = "btnM05_03", Atlas = "10", Name = "10_5", RoomPos = RoomPosition.WallNoMid, Locked = false });
            mitd.Add("M05_04", new MenuItemData { ButtonImgName = "btnM05_04", Atlas = "10", Name = "10_8", RoomPos = RoomPosition.Floor, Locked = false });
            mitd.Add("M05_05", new MenuItemData { ButtonImgName = "btnM05_05", Atlas = "10", Name = "10_10", RoomPos = RoomPosition.Floor, Locked = true });
            mitd.Add("M05_06", new MenuItemData { ButtonImgName = "btnM05_06", Atlas = "10", Name = "10_6", RoomPos = RoomPosition.WallNoMid, Locked = true });
            mitd.Add("M05_07", new MenuItemData { ButtonImgName = "btnM05_07", Atlas = "9", Name = "9_25", RoomPos = RoomPosition.WallAndFloor, Locked = true });
            mitd.Add("M05_08", new MenuItemData { ButtonImgName = "btnM05_08", Atlas = "9", Name = "9_13", RoomPos = RoomPosition.WallAndFloor, Locked = true });
            mitd.Add("M05_09", new MenuItemData { ButtonImgName = "btnM05_09", Atlas = "12", Name = "12_9", RoomPos = RoomPosition.WallAndFloor, Locked = true });
            mitd.Add("M05_10", new MenuItemData { ButtonImgName = "btnM05_10", Atlas = "12", Name = "12_10", RoomPos = RoomPosition.WallAndFloor, Locked = true });
            mitd.Add("M05_11", new MenuItemData { ButtonImgName = "btnM05_11", Atlas = "13", Name = "13_7", RoomPos = RoomPosition.WallTile, Locked = true });
            mitd.Add("M05_12", new MenuItemData { ButtonImgName = "btnM05_12", Atlas = "13", Name = "13_6", RoomPos = RoomPosition.WallAndFloor, Locked = true });
            mitd.Add("M05_13", new MenuItemData { ButtonImgName = "btnM05_13", Atlas = "13", Name = "13_2", RoomPos = RoomPosition.Floor, Locked = true });
            mitd.Add("M05_14", new MenuItemData { ButtonImgName = "btnM05_14", Atlas = "13", Name = "13_0", RoomPos = RoomPosition.WallTile, Locked = true });
            
            // Menu 6 is the only group whose entries, five of them, all start unlocked.
            mitd.Add("M06_01", new MenuItemData { ButtonImgName = "btnM06_01", Atlas = "10", Name = "10_9", RoomPos = RoomPosition.WallAndFloor, Locked = false });
            mitd.Add("M06_02", new MenuItemData { ButtonImgName = "btnM06_02", Atlas = "10", Name = "10_2", RoomPos = RoomPosition.WallAndFloor, Locked = false });
            mitd.Add("M06_03", new MenuItemData { ButtonImgName = "btnM06_03", Atlas = "13", Name = "13_5", RoomPos = RoomPosition.WallAndFloor, Locked = false });
            mitd.Add("M06_04", new MenuItemData { ButtonImgName = "btnM06_04", Atlas = "13", Name = "13_4", RoomPos = RoomPosition.WallAndFloor, Locked = false });
            mitd.Add("M06_05", new MenuItemData { ButtonImgName = "btnM06_05", Atlas = "13", Name = "13_3", RoomPos = RoomPosition.WallAndFloor, Locked = false });
			
            // Menus 7 and 8, with eleven and ten entries, reuse the key as Name and use
            // single-digit atlases from 1 to 8. Every menu 7 entry uses WallTile, and M07_01 to
            // M07_04 start unlocked.
            mitd.Add("M07_01", new MenuItemData { ButtonImgName = "btnM07_01", Atlas = "2", Name = "M07_01", RoomPos = RoomPosition.WallTile, Locked = false });
			mitd.Add("M07_02", new MenuItemData { ButtonImgName = "btnM07_02", Atlas = "2", Name = "M07_02", RoomPos = RoomPosition.WallTile, Locked = false });
			mitd.Add("M07_03", new MenuItemData { ButtonImgName = "btnM07_03", Atlas = "1", Name = "M07_03", RoomPos = RoomPosition.WallTile, Locked = false });
			mitd.Add("M07_04", new MenuItemData { ButtonImgName = "btnM07_04", Atlas = "3", Name = "M07_04", RoomPos = RoomPosition.WallTile, Locked = false });
			mitd.Add("M07_05", new MenuItemData { ButtonImgName = "btnM07_05", Atlas = "3", Name = "M07_05", RoomPos = RoomPosition.WallTile, Locked = true });
			mitd.Add("M07_06", new MenuItemData { ButtonImgName = "btnM07_06", Atlas = "4", Name = "M07_06", RoomPos = RoomPosition.WallTile, Locked = true });
			mitd.Add("M07_07", new MenuItemData { ButtonImgName = "btnM07_07", Atlas = "4", Name = "M07_07", RoomPos = RoomPosition.WallTile, Locked = true });
			mitd.Add("M07_08", new MenuItemData { ButtonImgName = "btnM07_08", Atlas = "5", Name = "M07_08", RoomPos = RoomPosition.WallTile, Locked = true });
			mitd.Add("M07_09", new MenuItemData { ButtonImgName = "btnM07_09", Atlas = "5", Name = "M07_09", RoomPos = RoomPosition.WallTile, Locked = true });
			mitd.Add("M07_10", new MenuItemData { ButtonImgName = "btnM07_10", Atlas = "6", Name = "M07_10", RoomPos = RoomPosition.WallTile, Locked = true });
			mitd.Add("M07_11", new MenuItemData { ButtonImgName = "btnM07_11", Atlas = "6", Name = "M07_11", RoomPos = RoomPosition.WallTile, Locked = true });
			
            // Every menu 8 entry uses FloorCarpet and comes from atlas 7 or 8. M08_01 to M08_04
            // start unlocked and M08_05 to M08_10 start locked.
            mitd.Add("M08_01", new MenuItemData { ButtonImgName = "btnM08_01", Atlas = "7", Name = "M08_01", RoomPos = RoomPosition.FloorCarpet, Locked = false });
			mitd.Add("M08_02", new MenuItemData { ButtonImgName = "btnM08_02", Atlas = "7", Name = "M08_02", RoomPos = RoomPosition.FloorCarpet, Locked = false });
			mitd.Add("M08_03", new MenuItemData { ButtonImgName = "btnM08_03", Atlas = "7", Name = "M08_03", RoomPos = RoomPosition.FloorCarpet, Locked = false });
			mitd.Add("M08_04", new MenuItemData { ButtonImgName = "btnM08_04", Atlas = "7", Name = "M08_04", RoomPos = RoomPosition.FloorCarpet, Locked = false });
			mitd.Add("M08_05", new MenuItemData { ButtonImgName = "btnM08_05", Atlas = "7", Name = "M08_05", RoomPos = RoomPosition.FloorCarpet, Locked = true });
			mitd.Add("M08_06", new MenuItemData { ButtonImgName = "btnM08_06", Atlas = "8", Name = "M08_06", RoomPos = RoomPosition.FloorCarpet, Locked = true });
			mitd.Add("M08_07", new MenuItemData { ButtonImgName = "btnM08_07", Atlas = "8", Name = "M08_07", RoomPos = RoomPosition.FloorCarpet, Locked = true });
			mitd.Add("M08_08", new MenuItemData { ButtonImgName = "btnM08_08", Atlas = "8", Name = "M08_08", RoomPos = RoomPosition.FloorCarpet, Locked = true });
			mitd.Add("M08_09", new MenuItemData { ButtonImgName = "btnM08_09", Atlas = "8", Name = "M08_09", RoomPos = RoomPosition.FloorCarpet, Locked = true });
			mitd.Add("M08_10", new MenuItemData { ButtonImgName = "btnM08_10", Atlas = "8", Name = "M08_10", RoomPos = RoomPosition.FloorCarpet, Locked = true });
		}
        // Runs on every construction, including those that skipped filling. Setting
        // bAllItemsUnlocked and then creating a MenuItems therefore applies the unlock to the
        // existing entries.
        RefreshLocked();
	}

    /// <summary>
    /// Shared by all instances and by the static methods. Values are MenuItemData references, so a
    /// Locked change made through any lookup, including a dictionary from ReturnMenu, is seen
    /// everywhere.
    /// </summary>
    public static Dictionary<string, MenuItemData> mitd = new Dictionary<string, MenuItemData>();
	/// <summary>
	/// When true, RefreshLocked clears every Locked flag and ReturnDollImage stops recomputing the
	/// M01 flags. Nothing in this class sets it back to false or re-locks items.
	/// </summary>
	public static bool bAllItemsUnlocked = false;

    /// <summary>
    /// Acts only when bAllItemsUnlocked is true; otherwise it leaves every flag as it is rather
    /// than restoring the starting lock state. On this path the flag is true, so the
    /// ReturnDollImage call inside only returns a key for the log and skips its relock step.
    /// </summary>
    public static void RefreshLocked()
    {
        if (bAllItemsUnlocked)
        {
            foreach (var item in mitd)
            {
                // MenuItemData is a class, so setting Locked through the loop variable updates the
                // stored object. It needs no reassignment of the dictionary entry, which is not
                // allowed during enumeration.
                item.Value.Locked = false;
            }
            Debug.Log("Trenutni daily rewards je : " + ReturnDollImage());
        }
        
    }




	/// <summary>
	/// Builds a new dictionary from the entries whose key starts with M, the menu number padded to
	/// at least two digits, and an underscore. For menu = 3 the prefix is M03_ and the result holds
	/// M03_01 to M03_30. For menu = 12 the prefix M12_ matches nothing, so an empty dictionary
	/// comes back. PadLeft never truncates, so 123 gives M123_ and -1 gives M-1_, and neither
	/// matches.
	/// </summary>
	public Dictionary<string, MenuItemData> ReturnMenu(int menu)
	{
		Dictionary<string, MenuItemData> items = new Dictionary<string, MenuItemData>();
		string prefix = "M" + menu.ToString().PadLeft(2, '0') + "_";
		foreach (KeyValuePair<string, MenuItemData> item in mitd)
		{
			if (item.Key.StartsWith(prefix))
			{
				// The value is the shared MenuItemData object, so callers that change Locked on it
				// change the catalogue.
				items.Add(item.Key, item.Value);
			}
		}
		return items;
	}

	/// <summary>
	/// Maps DailyRewards.nagrada values 1 to 6 onto the keys M01_01 to M01_06, and any other value,
	/// such as 0 or 7, returns the empty string. The method is static and can run before any
	/// MenuItems exists, which is why the relock step first checks that mitd has entries.
	/// </summary>
	public static string ReturnDollImage()
	{
		string dollImage = string.Empty;
		switch (DailyRewards.nagrada)
		{
		case 1:
			dollImage = "M01_01";
			break;
		case 2:
			dollImage = "M01_02";
			break;
		case 3:
			dollImage = "M01_03";
			break;
		case 4:
			dollImage = "M01_04";
			break;
		case 5:
			dollImage = "M01_05";
			break;
		case 6:
			dollImage = "M01_06";
			break;
		}
        
		// Skipped when all items are unlocked, so this call cannot undo RefreshLocked. Otherwise
		// each flag follows the current nagrada in both directions. With nagrada = 4, M01_02 to
		// M01_04 become unlocked and M01_05 and M01_06 locked, and a later lower nagrada locks
		// them again.
		if (mitd.Count > 0 && !bAllItemsUnlocked)
		{
			mitd["M01_02"].Locked = DailyRewards.nagrada < 2;
			mitd["M01_03"].Locked = DailyRewards.nagrada < 3;
			mitd["M01_04"].Locked = DailyRewards.nagrada < 4;
			mitd["M01_05"].Locked = DailyRewards.nagrada < 5;
			mitd["M01_06"].Locked = DailyRewards.nagrada < 6;
		}
		return dollImage;
	}
}

/// <summary>
/// Describes one catalogue entry as a mutable class shared by reference between mitd and every
/// dictionary ReturnMenu returns.
/// </summary>
public class MenuItemData
{
    /// <summary>
    /// The RoomPosition values assigned in MenuItems are WallAndFloor, WallTile, Wall, Floor,
    /// Ceiling, WallNoMid and FloorCarpet.
    /// </summary>
    public RoomPosition RoomPos;

    /// <summary>
    /// The only field that code in this document changes after an entry is created, through
    /// RefreshLocked and ReturnDollImage.
    /// </summary>
    public bool Locked;

    /// <summary>
    /// The string fields default to empty rather than null, so an entry built without an
    /// initializer still yields non-null strings.
    /// </summary>
    public string ButtonImgName = string.Empty;

    public string Atlas = string.Empty;

    public string Name = string.Empty;
}
