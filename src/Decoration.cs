/*
 * Base for level decorations built from the level manager. shouldCreate is false when
 * excludeAndroid is set.
 */
using UnityEngine;

public abstract class Decoration : ScriptableObject
{
    public bool excludeAndroid;

    public abstract void CreateData(LevelManager manager);
    public abstract void Clear();

    protected bool shouldCreate {
        get {
            return !excludeAndroid;
        }
    }
}
