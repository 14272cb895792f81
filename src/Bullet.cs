using UnityEngine;

/// <summary>
/// The fired projectile; its zombie nodes say what its previewed path does to the zombies it
/// crosses.
/// </summary>
public class Bullet : MonoBehaviour
{
    public ZombieNode[] zombieNodes;
}
