/*
 * Asset holding a list of foliage prefab transforms.
 */
using UnityEngine;

public class FoliageSettings : ScriptableObject
{
    public Transform[] foliagePrefabs;
}
