/*
 * Base for bonus rewards: GetData describes an offer and Select applies a chosen one.
 */
using UnityEngine;

public abstract class BonusItem : ScriptableObject
{
    public abstract BonusItemData GetData(LevelManager m);
    public abstract void Select(LevelManager m, BonusItemData d, Vector3 pos);
}
