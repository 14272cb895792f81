/*
 * Offers a fixed number of extra shots and adds the offered count to the level manager when
 * selected.
 */
using UnityEngine;

public class BonusShots : BonusItem
{
    public int shotCount;

    public BonusShots()
    {
    }

    public override BonusItemData GetData(LevelManager m)
    {
        return new BonusItemData(this)
        {
            itemName = "More shots",
            count = shotCount
        };
    }

    public override void Select(LevelManager m, BonusItemData d, Vector3 pos)
    {
        m.AddShots(d.count);
    }
}
