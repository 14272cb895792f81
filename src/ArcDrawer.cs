using UnityEngine;

/// <summary>
/// Draws one previewed bullet arc as a flat strip through up to maxSegments + 1 points in the XY
/// plane; points are given in world space.
/// </summary>
public class ArcDrawer
{
    protected Transform _transform;
    protected Mesh _mesh;
    protected float _halfWidth;
    protected Vector3[] _positions;
    protected Vector3[] _directions;
    protected float[] _distances;
    protected Vector3[] _vertices;
    protected Vector2[] _uvs;

    public ArcDrawer(Transform parent, int maxSegments, float width, Material material)
    {
        GameObject go = new GameObject("Arc");
        _transform = go.transform;
        _transform.SetParent(parent, false);
        _halfWidth = width * 0.5f;

        // A hit on the last step adds its hit point after the last segment, so there is room for
        // one point more than the segments.
        int count = maxSegments + 1;
        _positions = new Vector3[count];
        _directions = new Vector3[count];
        _distances = new float[count];
        _vertices = new Vector3[count * 2];
        _uvs = new Vector2[count * 2];

        int[] tris = new int[maxSegments * 6];
        for(int i = 0; i < maxSegments; i++)
        {
            int v = i * 2;
            tris[i * 6 + 0] = v;
            tris[i * 6 + 1] = v + 2;
            tris[i * 6 + 2] = v + 1;
            tris[i * 6 + 3] = v + 1;
            tris[i * 6 + 4] = v + 2;
            tris[i * 6 + 5] = v + 3;
        }

        _mesh = new Mesh();
        _mesh.vertices = _vertices;
        _mesh.uv = _uvs;
        _mesh.triangles = tris;
        go.AddComponent<MeshFilter>().sharedMesh = _mesh;
        go.AddComponent<MeshRenderer>().sharedMaterial = material;
    }

    /// <summary>
    /// Point index of the strip: where it is, the direction of the section leaving it and the
    /// length of the section before it.
    /// </summary>
    public void SetSegment(int index, Vector3 position, Vector3 direction, float distance)
    {
        _positions[index] = position;
        _directions[index] = direction;
        _distances[index] = distance;
    }

    /// <summary>
    /// Shows the first count points; the rest collapse onto the last one, so a single point draws
    /// nothing.
    /// </summary>
    public void ApplySegmentChanges(int count)
    {
        float u = 0f;
        for(int i = 0; i < _positions.Length; i++)
        {
            int k = Mathf.Min(i, count - 1);
            Vector3 side = Vector3.zero;
            if(i < count)
            {
                // The strip's edges sit half the width to either side of the path, across its
                // direction.
                side = new Vector3(-_directions[k].y, _directions[k].x, 0f) * _halfWidth;
                u += _distances[k];
            }

            _vertices[i * 2] = _transform.InverseTransformPoint(_positions[k] + side);
            _vertices[i * 2 + 1] = _transform.InverseTransformPoint(_positions[k] - side);
            // The texture runs along the path by distance, so a dotted line keeps its spacing.
            _uvs[i * 2] = new Vector2(u, 0f);
            _uvs[i * 2 + 1] = new Vector2(u, 1f);
        }

        _mesh.vertices = _vertices;
        _mesh.uv = _uvs;
        _mesh.RecalculateBounds();
    }
}
