/*
 * Stores a gate's level number and three LevelInfo entries in serialized fields hidden from the
 * Inspector, exposes them read-only, and passes a directory-loaded call on to each entry.
 */
using UnityEngine;

[System.Serializable]
public class GateInfo
{
	[HideInInspector] [SerializeField] protected int _level;
	[HideInInspector] [SerializeField] protected LevelInfo _level0;
	[HideInInspector] [SerializeField] protected LevelInfo _level1;
	[SerializeField] [HideInInspector] protected LevelInfo _level2;

	public GateInfo(int l, LevelInfo l0, LevelInfo l1, LevelInfo l2) { _level = l; _level0 = l0; _level1 = l1; _level2 = l2; }
	public int level { get { return _level; } }
	public LevelInfo level0 { get { return _level0; } }
	public LevelInfo level1 { get { return _level1; } }
	public LevelInfo level2 { get { return _level2; } }

	/// <summary>
	/// Calls each entry in order level0, level1, level2, passing -1 and null every time.
	/// </summary>
	public void OnDirectoryLoaded() { _level0.OnDirectoryLoaded(-1, null); _level1.OnDirectoryLoaded(-1, null); _level2.OnDirectoryLoaded(-1, null); }
}
