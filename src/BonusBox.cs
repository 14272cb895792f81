using UnityEngine;

/// <summary>
/// The bonus box placed in levels.
/// </summary>
public class BonusBox : MonoBehaviour {
}
