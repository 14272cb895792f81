/*
 * Named bonus list loaded from the Bonus folder under Resources. GetData asks each entry for its
 * current offer, keeping the order of items.
 */
using UnityEngine;

public class BonusSettings : ScriptableObject
{
    public const string bonusDirectory = "Bonus/";

    public BonusItemCollection[] items;
    public string displayName;
    public Color drawColor;

    public BonusSettings()
    {
    }

    public static BonusSettings LoadSettings(string n)
    {
        return Resources.Load(bonusDirectory + n) as BonusSettings;
    }

    public static BonusSettings[] LoadSettingsList()
    {
        BonusSettings[] loaded = Resources.LoadAll<BonusSettings>(bonusDirectory);
        // The result is one entry longer than what was loaded. Index 0 is null and loaded asset k
        // sits at k + 1.
        BonusSettings[] retval = new BonusSettings[loaded.Length + 1];

        retval[0] = null;
        for(int i = 1; i < retval.Length; i++)
        {
            retval[i] = loaded[i - 1];
        }

        return retval;
    }

    public BonusItemData[] GetData(LevelManager m)
    {
        BonusItemData[] d = new BonusItemData[items.Length];

        for(int i = 0; i < d.Length; i++)
        {
            d[i] = items[i].GetData(m);
        }

        return d;
    }
}
