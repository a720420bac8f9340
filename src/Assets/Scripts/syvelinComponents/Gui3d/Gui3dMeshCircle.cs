/*
 * Circle mesh whose lifecycle overrides defer entirely to syvelinGui3dBaseMesh; on each mesh
 * update it asks MeshFactory for a quad of size.x by size.y.
 */
using UnityEngine;
using syvelin.Unity;

public class syvelinGui3dMeshCircle : syvelinGui3dBaseMesh, syvelinIGui3dMeshCircle
{
	public override void Update()
	{
		base.Update();
	}

	public override void Init()
	{
		base.Init();
	}

	public override void Term()
	{
		base.Term();
	}

	public override void onMeshUpdate(Mesh mesh)
	{
		mesh = MeshFactory.CreateQuad(size.x, size.y, mesh);
	}
}
