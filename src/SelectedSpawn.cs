/// <summary>
/// A spawn point picked for the current section; a struct, so changes must be written back.
/// </summary>
public struct SelectedSpawn
{
	public int index;
	public float weight;
	public bool used;
	public SpawnMarker marker;
}
