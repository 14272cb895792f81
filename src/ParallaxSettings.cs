using UnityEngine;

/// <summary>
/// The background parallax layers of a theme.
/// </summary>
public class ParallaxSettings : ScriptableObject
{
}
