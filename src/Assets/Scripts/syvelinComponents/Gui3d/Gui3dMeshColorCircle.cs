/*
 * Builds a hue ring. rebuild asks MeshFactory.CreateLine for a strip with an inner and outer
 * vertex per step, colors each pair by hue, and places both on an ellipse, with the inner one
 * scaled by 1 - thickness. onMeshUpdate repeats only the placement using the base size and current
 * thickness, so resizing keeps the colors. Changing steps needs Rebuild, because onMeshUpdate
 * reuses the existing vertex array and expects two vertices per step plus one extra pair.
 */
using System;
using UnityEngine;
using syvelin.Unity;

public class syvelinGui3dMeshColorCircle : syvelinGui3dBaseMesh, syvelinIGui3dMeshColorCircle
{
	private UInt16 _steps = 40;
	private float _thickness = 0.1f;

	public UInt16 steps { get { return _steps; } set { _steps = value; } }
	public float thickness { get { return _thickness; } set { _thickness = value; } }

	public void Rebuild()
	{
		rebuild(1.0f, 1.0f);
	}

	public override void Update()
	{
		base.Update();
	}

	public override void Init()
	{
		base.Init();
		rebuild(1.0f, 1.0f);
	}

	public override void Term()
	{
		base.Term();
	}
	
	public override void onMeshUpdate(Mesh mesh)
	{
		// There are steps + 1 pairs, so the last pair, at angle 2π, lands on the first and closes
		// the ring. With 40 steps that is 41 pairs and 82 vertices, about 0.157 rad apart.
		int nVertices = _steps + 1;
		
		Vector3[] vertices = mesh.vertices;
		
		float step = (2.0f * Mathf.PI) / _steps;
		Vector2 xy = new Vector2(size.x * 0.5f, size.y * 0.5f);

		float iWidth = 1.0f - _thickness;
		
		int pivot = 0;
		for(int u = 0; u < nVertices; ++u)
		{
			Vector3 cosSin = new Vector3(Mathf.Cos(step * u) * xy.x, Mathf.Sin(step * u) * xy.y, vertices[pivot].z);
			vertices[pivot] = cosSin * iWidth;
			vertices[pivot+1] = cosSin;
			// Moves the centre to (width/2, -height/2), so the ring fills a box whose top-left
			// corner is the local origin.
			vertices[pivot].x += xy.x;
			vertices[pivot+1].x += xy.x;
			vertices[pivot].y -= xy.y;
			vertices[pivot+1].y -= xy.y;
			
			pivot += 2;
		}
		
		mesh.vertices = vertices;
	}
	
	private void rebuild(float w, float h)
	{
		int nVertices = _steps + 1;

		syvelin.Unity.MeshFactory.CreateLine(w, h, nVertices, mesh);
		
		Color[] colors = mesh.colors;
		
		float d = 0;
		int pivot = 0;
		for(int u = 0; u < nVertices; ++u)
		{
			d = (float)u / (nVertices - 1);
			// Hue runs from 1 at the first pair down to 0 at the last, at full saturation and
			// brightness.
			colors[pivot] = colors[pivot + 1] = HSBColor.ToColor(new HSBColor((1.0f - d), 1.0f, 1.0f, 1.0f));
			pivot += 2;
		}
		
		mesh.colors = colors;
		
		Vector3[] vertices = mesh.vertices;
		
		float step = (2.0f * Mathf.PI) / _steps;
		Vector2 xy = new Vector2(w * 0.5f, h * 0.5f);
		float iWidth = 1.0f - _thickness;
		
		pivot = 0;
		for(int u = 0; u < nVertices; ++u)
		{
			Vector3 cosSin = new Vector3(Mathf.Cos(step * u) * xy.x, Mathf.Sin(step * u) * xy.y, vertices[pivot].z);
			vertices[pivot] = cosSin * iWidth;
			vertices[pivot+1] = cosSin;
			vertices[pivot].x += xy.x;
			vertices[pivot+1].x += xy.x;
			vertices[pivot].y -= xy.y;
			vertices[pivot+1].y -= xy.y;
			
			pivot += 2;
		}
		
		mesh.vertices = vertices;
	}
}
