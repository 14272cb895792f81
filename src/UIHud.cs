using UnityEngine;

/// <summary>
/// The in-level interface.
/// </summary>
public class UIHud : MonoBehaviour
{
	public UIPointManager points;
	public UIBonusRoulette roulette;
	public UIShotCounter shots;
	public UIStarDisplay stars;
}
