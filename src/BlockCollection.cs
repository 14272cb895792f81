/*
 * Holds one shared material and, for each grid space orientation, a set of candidate meshes.
 * CreateOrientations must run first so the enum-indexed lookup finds a slot.
 */
using UnityEngine;

[System.Serializable]
public class BlockOrientation
{
    public Mesh[] blocks;

    public BlockOrientation()
    {
    }

    /// <summary>
    /// Picks uniformly among the meshes, because the integer Random.Range excludes its upper bound.
    /// An empty set returns null.
    /// </summary>
    public Mesh randomBlock {
        get {
            if(blocks.Length == 0)
            {
                return null;
            } else
            {
                return blocks[Random.Range(0, blocks.Length)];
            }
        }
    }
}

[System.Serializable]
public class BlockCollection : ScriptableObject
{
    public Material material;
    public BlockOrientation[] orientations;
    /// <summary>
    /// Uses the enum's integer value as the array index. This matches the slots CreateOrientations
    /// builds when the values run 0, 1, 2 in declaration order.
    /// </summary>
    public BlockOrientation this[GridSpaceOrientation o] {
        get {
            return orientations[(int)o];
        }
    }

    public BlockCollection()
    {
    }

    public void CreateOrientations()
    {
        string[] names = System.Enum.GetNames(typeof(GridSpaceOrientation));

        // Creates one slot per enum name, each with an empty set of blocks until meshes are assigned.
        orientations = new BlockOrientation[names.Length];
        for(int i = 0; i < names.Length; i++)
        {
            orientations[i] = new BlockOrientation();
            orientations[i].blocks = new Mesh[0];
        }
    }
}
