/*
 * Bundles one theme's assets and settings as a Unity asset and loads themes from Resources under
 * Themes/, either one by name or all at once.
 */
using UnityEngine;

public class ThemeSettings : ScriptableObject
{
    public BlockCollection collection;
    public BlockCollection destructibleCollection;
    public BlockCollection destructibleCollectionDestroyed;

    public Wall wallPrefab;

    public Material backgroundMaterial;
    public float lightingAngle;
    public ParallaxSettings backgroundParallax;
    public FirePoint firePoint;
    public Transform blockade;
    public SpawnMarker spawnMarker;
    public Decoration[] decorations;

    public AudioClip ambientLoop;
    public float ambientLoopVolume=0.25f;

    public string displayName;
    public Color drawColor;

	public const string themesDirectory = "Themes/";

	public const string halloweenTheme = "Theme_Halloween";
	public const string christmasTheme = "Theme_Christmas";

	public static ThemeSettings LoadSettings(string n)
	{
		// The as cast gives null when nothing is found at that path or the asset there is not a
		// ThemeSettings.
		return Resources.Load(themesDirectory+n) as ThemeSettings;
	}

	public static ThemeSettings[] LoadSettingsList()
	{
        var loaded = Resources.LoadAll<ThemeSettings>(themesDirectory);

        // One extra slot: index 0 stays null and the loaded themes shift up by one, so three
        // themes give an array of length four.
        var retval = new ThemeSettings[loaded.Length + 1];

        retval[0] = null;

        for (int i = 1; i < retval.Length; i++)
        {
            retval[i] = loaded[i - 1];
        }

        return retval;
	}
}
