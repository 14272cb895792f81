/*
 * One weighted entry in a bonus list. Once no shots remain, a replacement item, if set, supplies
 * the offer instead.
 */
using UnityEngine;

[System.Serializable]
public class BonusItemCollection
{
    public BonusItem item;
    public BonusItem finalItemReplacement;
    public float weight;

    public BonusItemData GetData(LevelManager m)
    {
        if(m.shotsRemaining <= 0 && finalItemReplacement != null)
        {
            return finalItemReplacement.GetData(m);
        }

        return item.GetData(m);
    }
}
