using UnityEngine;

/// <summary>
/// Marks a zombie that a previewed bullet path crosses, so the point manager can show it.
/// </summary>
[System.Serializable]
public class ZombieNode
{
    public void PathIntersect(UIPointManager manager, RaycastHit hit)
    {
        // Only zombie colliders carry a ZombieCollision; anything else on the layer is passed over.
        ZombieCollision zc = hit.collider.GetComponent<ZombieCollision>();
        if(zc)
        {
            manager.TargetZombie(zc.zombie);
        }
    }
}
