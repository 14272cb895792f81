/*
 * Draws 2D shadows for box colliders near a light as one shared mesh of up to 40 quads. Trigger
 * events keep a list of the boxes inside the required sphere trigger. Each frame, LateUpdate pins
 * the light to its parent's origin on the z 0 plane and rebuilds one quad per listed box.
 * PositionShadowSquare fills each box's four vertices in this object's local space.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(SphereCollider))]
public class Flashlight : MonoBehaviour
{
	public const int shadowCount = 40;
	public Material shadowMaterial;

	protected Mesh _shadowMesh;
	protected List<BoxCollider> _boxCasters;
	protected Transform _transform;
	protected Vector3 [] _shadowVerts;

	void Awake()
	{
		_transform = transform;
		_boxCasters = new List<BoxCollider>(shadowCount);
		_shadowMesh = CreateShadows();

		gameObject.AddComponent<MeshFilter>().sharedMesh = _shadowMesh;
		gameObject.AddComponent<MeshRenderer>().sharedMaterial = shadowMaterial;
	}

	void OnTriggerEnter(Collider other)
	{
		// Takes only box colliders not already listed, and only while the 40 quad slots are not
		// full.
		if(_boxCasters.Count >= shadowCount) return;
		
		BoxCollider c = other as BoxCollider;
		
		if(!c) return;
		
		if(_boxCasters.Contains(c)) return;
		
		_boxCasters.Add(c);
	}

	void OnTriggerExit(Collider other)
	{
		BoxCollider c = other as BoxCollider;
		
		if(!c) return;
		
		if(!_boxCasters.Remove(c)) return;
		
		// Removal shifts the list order, so the freed slot is always the last one; LateUpdate
		// rewrites the others.
		int index = _boxCasters.Count * 4;
		_shadowVerts[index + 0] = Vector3.zero;
		_shadowVerts[index + 1] = Vector3.zero;
		_shadowVerts[index + 2] = Vector3.zero;
		_shadowVerts[index + 3] = Vector3.zero;

		// if no box is left, update the mesh here, otherwise LateUpdate does it
		if(index == 0)
			_shadowMesh.vertices = _shadowVerts;
	}

	void LateUpdate()
	{
		_transform.localPosition = Vector3.zero;
		Vector3 worldPos = _transform.position;
		worldPos.z = 0;
		_transform.position = worldPos;
		_transform.forward = Vector3.forward;

        if(_boxCasters.Count == 0) return;
		
		if(_boxCasters.Count != 0)
		{
			for(int i = 0; i < _boxCasters.Count; ++i)
				PositionShadowSquare(_boxCasters[i], i);

			_shadowMesh.vertices = _shadowVerts;
		}
	}

	protected void PositionShadowSquare(BoxCollider c, int index)
	{
		Transform t = c.transform;
		
		Vector3 localTorch = t.InverseTransformPoint(_transform.position);
		localTorch.z = 0;
	
		Vector3 extents = c.size * 0.5f;
		
		int square = 30;
		
		// The tens digit gives the light's column relative to the box in box space: 10 left, 20
		// inside, 30 right. The units digit adds 0 above, 1 inside, 2 below. A light left of and
		// above the box gives 10, whose silhouette corners are top-right and bottom-left.
		if (localTorch.x < -extents.x + c.center.x)	square = 10;
		else if(localTorch.x < extents.x + c.center.x) square = 20;
			
		if (localTorch.y < -extents.y + c.center.y)	square += 2;
		else if(localTorch.y < extents.y + c.center.y) square++;
	
		Vector3 a;
		Vector3 b;
		Vector3 d;
	
		switch(square)
		{
		case 10:
			a = new Vector2(extents.x, extents.y);
			d = new Vector2(-extents.x, -extents.y);
			break;
		case 20:
			a = new Vector2(extents.x, extents.y);				
			d = new Vector2(-extents.x, extents.y);
			break;
		case 30:
			a = new Vector2(extents.x, -extents.y);
			d = new Vector2(-extents.x, extents.y);
			break;
		case 11:
			a = new Vector2(-extents.x, extents.y);
			d = new Vector2(-extents.x, -extents.y);
			break;
		case 31:
			a = new Vector2(extents.x, -extents.y);
			d = new Vector2(extents.x, extents.y);
			break;
		case 12:
			a = new Vector2(-extents.x, extents.y);
			d = new Vector2(extents.x, -extents.y);	
			break;
		case 22:
			a = new Vector2(-extents.x, -extents.y);
			d = new Vector2(extents.x, -extents.y);
			break;
		case 32:
			a = new Vector2(-extents.x, -extents.y);
			d = new Vector2(extents.x, extents.y);
			break;
		// A light inside the box (21) collapses the quad to a single point.
		default:
			a = Vector3.zero;
			d = Vector3.zero;
			break;
		}	
	
		a += c.center;
		d += c.center;
		// The two silhouette corners are pushed 1000 units straight away from the light to form
		// the shadow's far edge.
		b = a + (a - localTorch).normalized * 1000;
		Vector3 e = d + (d - localTorch).normalized * 1000;
	
		// Maps box-local points into this object's local space, where the mesh lives.
		Matrix4x4 boxToLight = _transform.worldToLocalMatrix * t.localToWorldMatrix;
        int offset = index * 4;
		_shadowVerts[offset + 0] = boxToLight.MultiplyPoint(a);
		_shadowVerts[offset + 1] = boxToLight.MultiplyPoint(b);
		_shadowVerts[offset + 2] = boxToLight.MultiplyPoint(d);
		_shadowVerts[offset + 3] = boxToLight.MultiplyPoint(e);
				
		_shadowVerts[offset + 0].z = 0;
		_shadowVerts[offset + 1].z = 0;
		_shadowVerts[offset + 2].z = 0;
		_shadowVerts[offset + 3].z = 0;
	}

	protected Mesh CreateShadows()
	{	
		int vertexCount = shadowCount * 4;
		Vector3 [] verts = new Vector3[vertexCount];
		int [] tris = new int[shadowCount * 2 * 3];
		for(int i = 0; i < shadowCount; ++i)
		{
			int index = i * 4;
			int triIndex = i * 2 * 3;
			
			// Each quad uses triangles (0,1,2) and (1,3,2) over its four vertices, matching the a,
			// b, d, e order that PositionShadowSquare writes.
			tris[triIndex + 0] = index + 0;
            tris[triIndex + 1] = index + 1;
            tris[triIndex + 2] = index + 2;
            tris[triIndex + 3] = index + 1;
            tris[triIndex + 4] = index + 3;
            tris[triIndex + 5] = index + 2;
        }
		
		Mesh m = new Mesh();
		m.vertices = verts;
		m.triangles = tris;
		_shadowVerts = m.vertices;
		return m;
	}
}
