using UnityEngine;

public class ContinueSettings : ScriptableObject
{
    public int additionalZombies;
}
