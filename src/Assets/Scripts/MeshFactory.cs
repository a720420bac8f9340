/*
 * Builds Unity Mesh objects for flat 2D GUI shapes and charts in the XY plane. Each static builder
 * computes vertex, index and, where needed, normal, UV and color arrays, then fills the refMesh
 * passed in (clearing it first) or a new Mesh, so a caller can rebuild the same Mesh repeatedly
 * without allocating a new one. Triangle builders set every normal to -Vector3.forward. Most
 * shapes extend right along +x and down along -y from a top-left origin. The rounded-rectangle and
 * border builders walk the same clockwise perimeter from the top-left corner, reading corner flags
 * from bits 0 to 3 of an int mask.
 */
using UnityEngine;

namespace syvelin.Unity
{
	/// <summary>
	/// Stateless holder for static mesh builders. It has no fields, and the public constructor does
	/// nothing, so an instance carries no data.
	/// </summary>
	public class MeshFactory
	{

		public MeshFactory ()
		{
		}

		/// <summary>
		/// Builds one quad from the origin to (width, -height) with UVs spanning 0 to 1. The two
		/// triangles share the diagonal between vertex 1 (bottom-right) and vertex 2 (top-left).
		/// </summary>
		public static Mesh CreateQuad (float width, float height, Mesh refMesh = null)
		{

			// Order is bottom-left, bottom-right, top-left, top-right. The UV table below follows
			// the same order, so (0,0) lands at bottom-left and (1,1) at top-right.
			Vector3[] vertices = {
				new Vector3 (0, -height, 0),
				new Vector3 (width, -height, 0),
				Vector3.zero,
				new Vector3 (width, 0, 0)
			};

			Vector3[] normals = {
				-Vector3.forward,
				-Vector3.forward,
				-Vector3.forward,
				-Vector3.forward
			};

			Vector2[] uv = {
				new Vector2 (0, 0),
				new Vector2 (1, 0),
				new Vector2 (0, 1),
				new Vector2 (1, 1)
			};

			Color[] colors = new Color[4];
			colors [0] = colors [1] = colors [2] = colors [3] = Color.white;

			// Triangles (0,2,1) and (2,3,1) split the quad along the edge from vertex 1 to vertex
			// 2.
			int[] triangles = {
				0, 2, 1,
				2, 3, 1
			};

			Mesh mesh = refMesh;
			if (mesh == null)
				mesh = new Mesh ();

			// Clear drops the old vertex and index data first, so the new arrays may differ in
			// length from what refMesh held before.
			mesh.Clear ();
			mesh.vertices = vertices;
			mesh.normals = normals;
			mesh.triangles = triangles;
			mesh.uv = uv;

			return mesh;
		
		}

		/// <summary>
		/// Builds a horizontal strip from x=0 to x=length and from y=0 down to y=-thickness, cut
		/// into steps-1 equal segments by steps top/bottom vertex pairs. Even indices form the top
		/// edge (v=1) and odd indices the bottom edge (v=0), while u runs from 0 to 1 along the
		/// length. Example: length 10 with steps 3 gives segments 5 long, vertex x values 0, 5 and
		/// 10, six vertices and twelve indices.
		/// </summary>
		public static Mesh CreateLine (float length, float thickness, int steps = 3, Mesh refMesh = null)
		{

			// One segment needs at least two vertex pairs. The clamp also keeps steps - 1 from
			// being zero in the division below.
			if (steps < 2)
				steps = 2;

			int numVertices = steps * 2;
			Vector3[] vertices = new Vector3[numVertices];
			Vector3[] normals = new Vector3[numVertices];
			Vector2[] uv = new Vector2[numVertices];
			Color[] colors = new Color[numVertices];

			// l is the segment length, so x = l * step reaches exactly length on the last pair.
			float l = length / (steps - 1);

			int step = 0;
			for (int i = 0; i < numVertices; i += 2) {
				float x = l * step;
				float u = x / length;
				vertices [i] = new Vector3 (x, 0);
				vertices [i + 1] = new Vector3 (x, 0 - thickness);
				uv [i] = new Vector2 (u, 1);
				uv [i + 1] = new Vector2 (u, 0);
				normals [i] = normals [i + 1] = -Vector3.forward;
				colors [i] = colors [i + 1] = Color.white;
				step ++;
			}


			// Six indices per segment. For the pair starting at vertex s, the triangles are (s,
			// s+2, s+1) and (s+3, s+1, s+2). The last two entries copy values already written
			// instead of recomputing them.
			int[] triangles = new int[(steps - 1) * 6];
			step = 0;
			for (int j = 0; j < triangles.Length; j += 6) {
				triangles [j] = step;
				triangles [j + 1] = step + 2;
				triangles [j + 2] = step + 1;
				triangles [j + 3] = step + 3;
				triangles [j + 4] = triangles [j + 2];
				triangles [j + 5] = triangles [j + 1];
				// Moving by two advances to the next top/bottom pair.
				step += 2;
			}

			Mesh mesh = refMesh;
			if (mesh == null)
				mesh = new Mesh ();

			mesh.Clear ();
			mesh.vertices = vertices;
			mesh.normals = normals;
			mesh.uv = uv;
			mesh.colors = colors;
			mesh.triangles = triangles;

			return mesh;

		}

		/// <summary>
		/// Plain w×h rectangle from (0,0) to (w,-h). It is a two-pair CreateLine strip: four
		/// vertices, two triangles, UVs spanning 0 to 1.
		/// </summary>
		public static Mesh Rectangle (float w, float h, Mesh refMesh = null)
		{
			return CreateLine (w, h, 2, refMesh);
		}

		/// <summary>
		/// Builds a filled rectangle with optionally rounded corners. Vertex data comes from the
		/// out-parameter overload below, which walks the perimeter clockwise. Because the outline
		/// is convex, a triangle fan around vertex 0 fills it. The default mask ORs the four
		/// syvelinGui3dMesh.Corners values.
		/// </summary>
		public static Mesh CreateRectangle (float w, float h, float radius, int steps = 2, int corners = (syvelinGui3dMesh.Corners.TopLeft | syvelinGui3dMesh.Corners.TopRight | syvelinGui3dMesh.Corners.BottomRight | syvelinGui3dMesh.Corners.BottomLeft), Mesh refMesh = null)
		{

			// A zero radius, an empty mask or fewer than two steps leaves nothing to round, so a
			// plain four-vertex rectangle is returned instead. The steps check also protects the
			// division by steps - 1 in the overload.
			if (radius == 0 || corners == 0 || steps < 2)
				return CreateLine (w, h, 2, refMesh);

			Vector3[] vertices;
			Vector3[] normals;
			Vector2[] uv;
			Color[] colors;

			CreateRectangle (w, h, radius, steps, corners, out vertices, out normals, out uv, out colors);

			int numVertices = vertices.Length;

			// maximum triangles subpotitimal.
			int[] triangles = new int[6 + (numVertices - 4) * 3];


			// A fan over n perimeter vertices needs n - 2 triangles, which matches the 6 + (n - 4)
			// * 3 indices allocated above. The first triangle is (0,1,2); each later one is
			// (pivot, 0, pivot-1), with pivot running from 3 to n-1. Example: 12 vertices give 10
			// triangles, the last being (11, 0, 10).
			int pivot = 0;
			for (int i = 0; i < triangles.Length; i += 3) {
				if (i == 0) {
					triangles [i] = pivot;
					triangles [i + 1] = pivot + 1;
					triangles [i + 2] = pivot + 2;
					pivot = 3;
				} else {
					triangles [i] = pivot;
					triangles [i + 1] = 0;
					triangles [i + 2] = pivot - 1;
					pivot ++;
				}
			}

			Mesh mesh = refMesh;
			if (mesh == null)
				mesh = new Mesh ();

			mesh.Clear ();
			mesh.vertices = vertices;
			mesh.normals = normals;
			mesh.uv = uv;
			mesh.colors = colors;
			mesh.triangles = triangles;

			return mesh;

		}

		
		/// <summary>
		/// Fills perimeter arrays for a w×h rectangle spanning (0,0) to (w,-h). Corners are visited
		/// top-left, top-right, bottom-right, bottom-left. A corner whose bit (0 to 3 in that
		/// order) is set gets steps points on a quarter circle of the given radius; otherwise it
		/// gets one sharp vertex at the rectangle corner. UVs are x/w and 1 + y/h, so the top edge
		/// has v=1 and the bottom edge v=0. Callers pass steps of 2 or more, since angleStep
		/// divides by steps - 1.
		/// </summary>
		public static void CreateRectangle (float w, float h, float radius, int steps, int corners, out Vector3[] vertices, out Vector3[] normals, out Vector2[] uv, out Color[] colors)
		{
			
			float angleStep = 90.0f * Mathf.Deg2Rad / (steps - 1);
			
			int numVertices = 0;
			// A rounded corner adds steps vertices and a sharp corner adds one. Example: steps 3
			// with all four bits set gives 12 vertices; with only bit 0 set it gives 3 + 1 + 1 + 1
			// = 6.
			numVertices += (corners & 1 << 0) == 1 << 0	? 	steps : 1;
			numVertices += (corners & 1 << 1) == 1 << 1	? 	steps : 1;
			numVertices += (corners & 1 << 2) == 1 << 2	? 	steps : 1;
			numVertices += (corners & 1 << 3) == 1 << 3	? 	steps : 1;
			
			vertices = new Vector3[numVertices];
			normals = new Vector3[numVertices];
			uv = new Vector2[numVertices];
			colors = new Color[numVertices];
			
			
			int count = 0;
			float angle;
			
			// top left corner --------------------------------------------------
			angle = 270 * Mathf.Deg2Rad;
			if ((corners & 1 << 0) == 1 << 0)	
			{
				for (int i = 0; i < steps; i++)
				{
					// Angles run from 270° to 360°. With x = sin·r + r and y = cos·r - r, 270°
					// gives (0, -r) on the left edge and 360° gives (r, 0) on the top edge, so the
					// arc is traced clockwise.
					angle = (270 * Mathf.Deg2Rad)  + i * angleStep;
					vertices [count] = new Vector3 (Mathf.Sin (angle) * radius + radius, Mathf.Cos (angle) * radius - radius, 0);
					normals [count] = -Vector3.forward;
					uv [count] = new Vector2 (vertices [count].x / w, 1 - (vertices [count].y / -h));
					colors[count] = Color.white;
					count ++;		
				}
			} else {
				// Sharp corner: a single vertex at the rectangle's top-left with UV (0,1).
				vertices [count] = new Vector3 (0, 0);
				normals [count] = -Vector3.forward;
				uv [count] = new Vector2 (0, 1);
				colors[count] = Color.white;
				count ++;	
			}
			
			// top right corner -------------------------------------------------
    		angle = 360 * Mathf.Deg2Rad;
			if ((corners & 1 << 1) == 1 << 1)	
			{
				for (int i = 0; i < steps; i++)
				{
					angle = (360 * Mathf.Deg2Rad)  + i * angleStep;
					// 360° to 450° runs from (w - r, 0) on the top edge to (w, -r) on the right
					// edge.
					vertices [count] = new Vector3 (Mathf.Sin (angle) * radius + (w - radius), Mathf.Cos (angle) * radius - radius, 0);
					normals [count] = -Vector3.forward;
					uv [count] = new Vector2 (vertices [count].x / w, 1 - (vertices [count].y / -h));
					colors[count] = Color.white;
					count ++;	
				}
			} else {
				vertices [count] = new Vector3 (w, 0, 0);
				normals [count] = -Vector3.forward;
				uv [count] = new Vector2 (1, 1);
				colors[count] = Color.white;
				count ++;	
			}
			
			// bottom right corner
			angle = 450 * Mathf.Deg2Rad;
			if ((corners & 1 << 2) == 1 << 2)	
			{
				for (int i = 0; i < steps; i++)
				{
					angle = (450 * Mathf.Deg2Rad)  + i * angleStep;
					// sin(450°)=1 and cos(450°)=0 give (w, -(h - r)), and 540° gives (w - r, -h).
					// The walk continues clockwise down the right side onto the bottom edge.
					vertices [count] = new Vector3 (Mathf.Sin (angle) * radius + (w - radius), Mathf.Cos (angle) * radius - (h - radius), 0);
					normals [count] = -Vector3.forward;
					uv [count] = new Vector2 (vertices [count].x / w, 1 - (-vertices [count].y / h));
					colors[count] = Color.white;
					count ++;	
				}					
			} else {
				vertices [count] = new Vector3 (w, -h, 0);
				normals [count] = -Vector3.forward;
				uv [count] = new Vector2 (1, 0);
				colors[count] = Color.white;
				count ++;	
			}
			
			// bottom left corner
			angle = 540 * Mathf.Deg2Rad;
			if ((corners & 1 << 3) == 1 << 3)	
			{
				for (int i = 0; i < steps; i++)
				{
					angle = (540 * Mathf.Deg2Rad)  + i * angleStep;
					// 540° to 630° runs from (r, -h) on the bottom edge to (0, -(h - r)) on the
					// left edge, leading back toward the first vertex at (0, -r).
					vertices [count] = new Vector3 (Mathf.Sin (angle) * radius + radius, Mathf.Cos (angle) * radius - (h - radius), 0);
					normals [count] = -Vector3.forward;
					uv [count] = new Vector2 (vertices [count].x / w, 1 - (-vertices [count].y / h));
					colors[count] = Color.white;
					count ++;	
				}					
			} else {
				vertices [count] = new Vector3 (0, -h, 0);
				normals [count] = -Vector3.forward;
				uv [count] = new Vector2 (0, 0);
				colors[count] = Color.white;
				count ++;	
			}
			
		}
		
		/// <summary>
		/// Computes the same clockwise perimeter as the CreateRectangle overload, with positions
		/// and colors only. One extra slot at the end holds a copy of the first point, so stepping
		/// through consecutive points gives a closed outline. Example: steps 3 with all corners set
		/// yields 12 perimeter points plus the repeat, 13 in all. steps must be at least 2 because
		/// of the angle step.
		/// </summary>
		public static void CreateLineRectangle (float w, float h, float radius, int steps, int corners, out Vector3[] vertices, out Color[] colors)
		{
			float angleStep = 90.0f * Mathf.Deg2Rad / (steps - 1);
			
			
			
			int numVertices = 0;
			numVertices += (corners & 1 << 0) == 1 << 0	? 	steps : 1;
			numVertices += (corners & 1 << 1) == 1 << 1	? 	steps : 1;
			numVertices += (corners & 1 << 2) == 1 << 2	? 	steps : 1;
			numVertices += (corners & 1 << 3) == 1 << 3	? 	steps : 1;
			
			// The +1 reserves the closing slot, which is filled after all four corners.
			vertices = new Vector3[numVertices+1];
			colors = new Color[numVertices+1];
			
			
			int count = 0;
			float angle;
			
			// top left corner --------------------------------------------------
			angle = 270 * Mathf.Deg2Rad;
			if ((corners & 1 << 0) == 1 << 0)	
			{
				for (int i = 0; i < steps; i++)
				{
					angle = (270 * Mathf.Deg2Rad)  + i * angleStep;
					vertices [count] = new Vector3 (Mathf.Sin (angle) * radius + radius, Mathf.Cos (angle) * radius - radius, 0);
					colors[count] = Color.white;
					count ++;		
				}
			} else {
				vertices [count] = new Vector3 (0, 0);
				colors[count] = Color.white;
				count ++;	
			}
			
			// top right corner -------------------------------------------------
    		angle = 360 * Mathf.Deg2Rad;
			if ((corners & 1 << 1) == 1 << 1)	
			{
				for (int i = 0; i < steps; i++)
				{
					angle = (360 * Mathf.Deg2Rad)  + i * angleStep;
					vertices [count] = new Vector3 (Mathf.Sin (angle) * radius + (w - radius), Mathf.Cos (angle) * radius - radius, 0);
					colors[count] = Color.white;
					count ++;	
				}
			} else {
				vertices [count] = new Vector3 (w, 0, 0);
				colors[count] = Color.white;
				count ++;	
			}
			
			// bottom right corner
			angle = 450 * Mathf.Deg2Rad;
			if ((corners & 1 << 2) == 1 << 2)	
			{
				for (int i = 0; i < steps; i++)
				{
					angle = (450 * Mathf.Deg2Rad)  + i * angleStep;
					vertices [count] = new Vector3 (Mathf.Sin (angle) * radius + (w - radius), Mathf.Cos (angle) * radius - (h - radius), 0);
					colors[count] = Color.white;
					count ++;	
				}					
			} else {
				vertices [count] = new Vector3 (w, -h, 0);
				colors[count] = Color.white;
				count ++;	
			}
			
			// bottom left corner
			angle = 540 * Mathf.Deg2Rad;
			if ((corners & 1 << 3) == 1 << 3)	
			{
				for (int i = 0; i < steps; i++)
				{
					angle = (540 * Mathf.Deg2Rad)  + i * angleStep;
					vertices [count] = new Vector3 (Mathf.Sin (angle) * radius + radius, Mathf.Cos (angle) * radius - (h - radius), 0);
					colors[count] = Color.white;
					count ++;	
				}					
			} else {
				vertices [count] = new Vector3 (0, -h, 0);
				colors[count] = Color.white;
				count ++;	
			}
			
			// numVertices is the index just past the last perimeter point, so this writes the
			// closing copy of point 0.
			vertices [numVertices] = vertices [0];
			colors[numVertices] = colors[0];
			
		}
		
		/// <summary>
		/// Builds a band of the given thickness around a w×h rectangle. It uses two concentric
		/// perimeter rings of n vertices each, joined by a strip of quads. Ring 1 (indices 0..n-1)
		/// traces the w×h rectangle. Ring 2 (n..2n-1) is inset by thickness when bInner is true and
		/// outset otherwise. Arc radii keep the rings concentric: inner borders use radius +
		/// thickness on ring 1 and radius on ring 2, outer borders the reverse.
		/// </summary>
		public static Mesh CreateBorder (float w, float h,
		                           float thickness,
		                           bool bInner = false,
		                           float radius = 0.0f,
		                           int steps = 2,
		                           int corners = (syvelinGui3dMesh.Corners.TopLeft | syvelinGui3dMesh.Corners.TopRight | syvelinGui3dMesh.Corners.BottomRight | syvelinGui3dMesh.Corners.BottomLeft),
		                           int fade = 0,
		                           Mesh refMesh=null)
		{
			
			// ------------------------
			// calculates colors numVertices
			int colorsNumVertices = 0;
			int numTriangles = 0;
			// A rounded corner adds steps vertices and steps*6 indices; a sharp corner adds 1 and
			// 6. Each ring vertex therefore starts one six-index quad, and the totals are n
			// vertices and 6n indices. Example: steps 3 with all corners rounded gives n = 12, 24
			// vertices and 72 indices.
			if ((corners & 1 << 0) == 1 << 0) {
				colorsNumVertices += steps;
				numTriangles += steps * 6;
			} else {
				colorsNumVertices ++;
				numTriangles += 6;
			}
			
			if ((corners & 1 << 1) == 1 << 1) {
				colorsNumVertices += steps;
				numTriangles += steps * 6;
			} else {
				colorsNumVertices ++;
				numTriangles += 6;
			}
			
			if ((corners & 1 << 2) == 1 << 2) {
				colorsNumVertices += steps;
				numTriangles += steps * 6;
			} else {
				colorsNumVertices ++;
				numTriangles += 6;
			}
			
			if ((corners & 1 << 3) == 1 << 3) {
				colorsNumVertices += steps;
				numTriangles += steps * 6;
			} else {
				colorsNumVertices ++;
				numTriangles += 6;
			}
			
			// ------------------------
			// calculates vertices numVertices
			int verticesNumVertices = colorsNumVertices;
			// From here on, colorsNumVertices is the total for both rings (2n) and
			// verticesNumVertices is the size of one ring (n).
			colorsNumVertices = verticesNumVertices * 2;
			
			// assigns mesh data
			Vector3[] vertices = new Vector3[colorsNumVertices];
			Vector3[] normals = new Vector3[colorsNumVertices];
			Vector2[] uv = new Vector2[colorsNumVertices];
			Color[] colors = new Color[colorsNumVertices];
			int[] triangles = new int[numTriangles];
			
			// makes no sense to optimize since we need this after the step alloc
			for (int i = 0; i < colorsNumVertices; i++) {
				colors [i] = Color.white;
				normals [i] = -Vector3.forward;
			}
			
			// ---
			
			switch (fade) {
			// fade 1 zeroes alpha on ring 1, the first n vertices. With bInner that ring is the
			// band's outer edge; otherwise it is the inner edge. Any fade value other than 1 or 2
			// leaves every vertex opaque.
			case 1:
				for (int i = 0; i < verticesNumVertices; i++) {
					colors [i].a = 0;
				}
				break;
			// fade 2 zeroes alpha on ring 2, the second n vertices.
			case 2:
				for (int i = verticesNumVertices; i < colorsNumVertices; i++) {
					colors [i].a = 0;
				}
				break;
			}
			
			// ------------------------
			// begins vertex assignation 
			int pivot = 0;
			float width = w;
			float height = h;
			// With bInner the band lies inside the rectangle, so ring 1's arcs use radius +
			// thickness to stay concentric with ring 2's arcs of radius, which sit thickness
			// further in.
			float r = bInner == true ? radius + thickness : radius;
			
			float pi_2 = 90.0f * Mathf.Deg2Rad;
			// This divides by steps - 1, so callers pass steps of 2 or more; nothing in this
			// method clamps it.
			float step = pi_2 / (steps - 1);
			// Starting at -90°, with sin for x and cos for y, puts the first top-left point at
			// (pos.x - r, pos.y) on the left edge. Each later corner adds 90°, matching the 270°,
			// 360°, 450°, 540° sequence of the rectangle builders.
			float angle = -pi_2;
			
			Vector2 pos;
			// pos is the current corner's arc center. It moves one coordinate at a time between
			// corners: x to the right side, then y to the bottom, then x back to the left.
			pos.x = r;
			pos.y = -r;
			
			// top left corner --------------------------------------------------
			if ((corners & 1 << 0) == 1 << 0) {
			
				for (int i = 0; i < steps; i++) {
					float a = angle + step * i;
					vertices [pivot] = new Vector3 (Mathf.Sin (a) * r + pos.x, Mathf.Cos (a) * r + pos.y);
					pivot ++;
				}
			
			} else {
			
				vertices [pivot] = new Vector3 (0f, 0f);
				pivot ++;
			
			}
			
			// top right corner --------------------------------------------------
			pos.x = width - r;
			angle += pi_2;
			
			if ((corners & 1 << 1) == 1 << 1) {
			
				for (int i = 0; i < steps; i++) {
					float a = angle + step * i;
					vertices [pivot] = new Vector3 (Mathf.Sin (a) * r + pos.x, Mathf.Cos (a) * r + pos.y);
					pivot ++;
				}
			
			} else {
			
				vertices [pivot] = new Vector3 (width, 0f);
				pivot ++;
			
			}
			
			// bottom right corner --------------------------------------------------
			pos.y = -(height - r);
			angle += pi_2;
			
			if ((corners & 1 << 2) == 1 << 2) {
			
				for (int i = 0; i < steps; i++) {
					float a = angle + step * i;
					vertices [pivot] = new Vector3 (Mathf.Sin (a) * r + pos.x, Mathf.Cos (a) * r + pos.y);
					pivot ++;
				}
			
			} else {
			
				vertices [pivot] = new Vector3 (width, -height);
				pivot ++;
			
			}
			
			// bottom left corner --------------------------------------------------
			pos.x = r;
			angle += pi_2;
			
			if ((corners & 1 << 3) == 1 << 3) {
			
				for (int i = 0; i < steps; i++) {
					float a = angle + step * i;
					vertices [pivot] = new Vector3 (Mathf.Sin (a) * r + pos.x, Mathf.Cos (a) * r + pos.y);
					pivot ++;
				}
			
			} else {
			
				vertices [pivot] = new Vector3 (0f, -height);
				pivot ++;
			
			}
			
			// ------------------------
			// ------------------------
			// now second group of vertices
			float dt = 0;
			
			// Ring 2 geometry: dt shifts corner centers and sharp corners by thickness. With
			// bInner, dt = +thickness and the size shrinks by 2·thickness; otherwise the shift is
			// outward. Example, outer border with radius 2, thickness 1, w 10: r = 3, width 12, dt
			// = -1, so ring 2's top-right center is x = 12 - 3 - 1 = 8, the same as ring 1's w -
			// radius = 8.
			if (bInner == true) {
				r = radius;
				width = w - thickness * 2f;
				height = h - thickness * 2f;
				dt = thickness;
			} else {
				r = radius + thickness;
				width = w + thickness * 2f;
				height = h + thickness * 2f;
				dt = -thickness;
			}
			
			angle = -pi_2;
			
			// r + dt equals ring 1's first center coordinate in both modes: radius + thickness for
			// inner borders, radius for outer ones.
			pos.x = r + dt;
			pos.y = -(r + dt);
			
			// top left corner --------------------------------------------------
			if ((corners & 1 << 0) == 1 << 0) {
			
				for (int i = 0; i < steps; i++) {
					float a = angle + step * i;
					vertices [pivot] = new Vector3 (Mathf.Sin (a) * r + pos.x, Mathf.Cos (a) * r + pos.y);
					pivot ++;
				}
			
			} else {
			
				// Sharp corners on ring 2 move diagonally by dt from the rectangle corner, e.g. to
				// (-thickness, thickness) for an outer border.
				vertices [pivot] = new Vector3 (0f + dt, 0f - dt);
				pivot ++;
			
			}
			
			// top right corner --------------------------------------------------
			pos.x = width - r + dt;
			angle += pi_2;
			
			if ((corners & 1 << 1) == 1 << 1) {
			
				for (int i = 0; i < steps; i++) {
					float a = angle + step * i;
					vertices [pivot] = new Vector3 (Mathf.Sin (a) * r + pos.x, Mathf.Cos (a) * r + pos.y);
					pivot ++;
				}
			
			} else {
			
				vertices [pivot] = new Vector3 (width + dt, 0f - dt);
				pivot ++;
			
			}
			
			// bottom right corner --------------------------------------------------
			pos.y = -(height - r + dt);
			angle += pi_2;
			
			if ((corners & 1 << 2) == 1 << 2) {
			
				for (int i = 0; i < steps; i++) {
					float a = angle + step * i;
					vertices [pivot] = new Vector3 (Mathf.Sin (a) * r + pos.x, Mathf.Cos (a) * r + pos.y);
					pivot ++;
				}
			
			} else {
			
				// width + dt and height + dt put this corner at (w - thickness, -(h - thickness))
				// for inner borders and at (w + thickness, -(h + thickness)) for outer ones.
				vertices [pivot] = new Vector3 (width + dt, -(height + dt));
				pivot ++;
			
			}
			
			// bottom left corner --------------------------------------------------
			pos.x = r + dt;
			angle += pi_2;
			
			if ((corners & 1 << 3) == 1 << 3) {
			
				for (int i = 0; i < steps; i++) {
					float a = angle + step * i;
					vertices [pivot] = new Vector3 (Mathf.Sin (a) * r + pos.x, Mathf.Cos (a) * r + pos.y);
					pivot ++;
				}
			
			} else {
			
				vertices [pivot] = new Vector3 (dt, -(height + dt));
				pivot ++;
			
			}
			
			// -----------------------
			// creates triangles (the hard part)
			int currentV = verticesNumVertices;
			// currentV tracks the ring 2 vertex paired with ring 1 vertex i, that is n + i. pivot
			// is reused here as the write position in triangles.
			pivot = 0;
			
			if (bInner == true) {
			
				// Each quad joins ring 1 edge (i, i+1) to ring 2 edge (n+i, n+i+1) as triangles
				// (i, i+1, n+i) and (i+1, n+i+1, n+i).
				for (int i = 0; i < verticesNumVertices - 1; i++) {
				
					triangles [pivot] = i;
					pivot ++;
					triangles [pivot] = i + 1;
					pivot ++;
					triangles [pivot] = currentV;
					pivot ++;
				
					triangles [pivot] = i + 1;
					pivot ++;
					triangles [pivot] = currentV + 1;
					pivot ++;
					triangles [pivot] = currentV;
					pivot ++;
				
					currentV ++;
				}
			
				// The closing quad joins the last vertex of each ring to the first. After the loop
				// currentV is 2n - 1, giving (n-1, 0, 2n-1) and (0, n, 2n-1); for n = 12 these are
				// (11, 0, 23) and (0, 12, 23).
				triangles [pivot] = verticesNumVertices - 1;
				pivot ++;
				triangles [pivot] = 0;
				pivot ++;
				triangles [pivot] = currentV;
				pivot ++;
			
				triangles [pivot] = 0;
				pivot ++;
				triangles [pivot] = verticesNumVertices;
				pivot ++;
				triangles [pivot] = currentV;
			
			} else {
			
				// Here ring 2 lies outside ring 1, so the order is swapped to (n+i, n+i+1, i) and
				// (i+1, i, n+i+1). As in the inner case, each triangle goes forward along the
				// outer ring edge and then to the inner ring.
				for (int i = 0; i < verticesNumVertices - 1; i++) {
				
					triangles [pivot] = currentV;
					pivot ++;
					triangles [pivot] = currentV + 1;
					pivot ++;
					triangles [pivot] = i;
					pivot ++;
				
					triangles [pivot] = i + 1;
					pivot ++;
					triangles [pivot] = i;
					pivot ++;
					triangles [pivot] = currentV + 1;
					pivot ++;
					
					currentV ++;
				}
			
				// Closing quad for the outer case: (2n-1, n, n-1) and (0, n-1, n).
				triangles [pivot] = currentV;
				pivot ++;
				triangles [pivot] = verticesNumVertices;
				pivot ++;
				triangles [pivot] = verticesNumVertices - 1;
				pivot ++;
			
				triangles [pivot] = 0;
				pivot ++;
				triangles [pivot] = verticesNumVertices - 1;
				pivot ++;
				triangles [pivot] = verticesNumVertices;
				
			}
			
			// block to create UVs
			for (int i = 0; i < verticesNumVertices; i += 2) {
				uv [i].x = 0;
				uv [i].y = 0;
				uv [i + 1].x = 1;
				uv [i + 1].y = 0;
				
			}
			
			for (int i = verticesNumVertices; i < colorsNumVertices; i += 2) {
				uv [i].x = 0;
				uv [i].y = 1;
				// With n odd the second loop reaches i = 2n - 1, whose partner would lie past the
				// end of the array.
				if (i + 1 < colorsNumVertices) {
					uv [i + 1].x = 1;
					uv [i + 1].y = 1;
				}
			}
			
			// assign colors and return properties
			Mesh mesh = refMesh;
			if (mesh == null)
				mesh = new Mesh ();
			
			mesh.Clear ();
			mesh.vertices = vertices;
			mesh.colors = colors;
			mesh.normals = normals;
			mesh.uv = uv;
			mesh.triangles = triangles;
			
			return mesh;
			
		}

		// creates quads
		public static Mesh CreateBarGraph (float w, float h, int barCount,float space, Mesh refMesh = null)
		{
			// Lays out barCount equal bars side by side across width w, each a separate quad from
			// y=0 down to y=-h. Slot width ls = (w + space) / barCount and bar width = ls - space,
			// so the gaps fall between bars and the last bar ends exactly at w. Example: w 100,
			// four bars, space 4 gives ls = 26 and bars 22 wide starting at x = 0, 26, 52 and 78,
			// the last ending at 100.
			int numVertices = barCount * 4;
			int numTriangles = barCount * 2 * 3;
			Vector3[] vertices = new Vector3[numVertices];
			Vector3[] normals = new Vector3[numVertices];
			Vector2[] uv = new Vector2[numVertices];
			Color[] colors = new Color[numVertices];
			int[] triangles = new int[numTriangles];

			float ls = w / (barCount) + space / barCount;
			float bar = ls - space;

			int step = 0;
			float x;
			// For each bar, vertices i..i+3 are top-left, top-right, bottom-left and bottom-right.
			for (int i = 0; i < numVertices; i+=4) {
				colors[i] = colors[i+1] = colors[i + 2] = colors[i + 3] = Color.white;
				normals [i] = normals [i + 1] = normals [i + 2] = normals [i + 3] = -Vector3.forward;
				x = ls * step;
				vertices [i] = new Vector3 (x, 0f);
				vertices [i + 2] = new Vector3 (x, -h);
				x += bar;
				vertices [i + 1] = new Vector3 (x, 0f);
				vertices [i + 3] = new Vector3 (x, -h);
				// UVs divide by w and h directly: u spans 0 to 1 over the whole graph, and v is 0
				// at the top and -1 at the bottom because y is negative.
				uv [i] = new Vector2(vertices[i].x/w,vertices[i].y/h);
				uv [i+1] = new Vector2(vertices[i+1].x/w,vertices[i+1].y/h);
				uv [i+2] = new Vector2(vertices[i+2].x/w,vertices[i+2].y/h);
				uv [i+3] = new Vector2(vertices[i+3].x/w,vertices[i+3].y/h);
				step ++;
			}

			step = 0;
			// Triangles (s, s+1, s+2) and (s+2, s+1, s+3) for the quad starting at vertex s; s
			// advances by four per bar.
			for (int i = 0; i < numTriangles; i+=6) {
				triangles[i] = step;
				triangles[i+1] = step + 1;
				triangles[i+2] = step + 2;
				triangles[i+3] = step + 2;
				triangles[i+4] = step + 1;
				triangles[i+5] = step + 3;
				step += 4;
			}
			Mesh mesh = refMesh;
			if (mesh == null) {
				mesh = new Mesh ();
			} else {
				// When refMesh already holds one color per new vertex, its existing colors are
				// kept in place of the white defaults. They are read here because Clear below
				// discards them.
				if(mesh.colors.Length == colors.Length) {
					colors = mesh.colors;
				}
			}

			mesh.Clear ();
			mesh.vertices = vertices;
			mesh.normals = normals;
			mesh.uv = uv;
			mesh.colors = colors;
			mesh.triangles = triangles;
			return mesh;
		}

		/// <summary>
		///  create verical chart
		///  countBars = amount bars
		///
		///	 space_between_each_bar : distance between bar to bar..
		///
		///	 width_for_each_bar : width for each bar.
		///
		///	 steps_for_each_bar : how many step we need to fill on each bar.
		///
		///	 height_for_each_step_for_each_bar : height we need to fill on each step
		///
		///	 color_for_each_step_for_each_bar : color for each step.
		///
		/// </summary>
		///
		/// <returns>The chart column.</returns>
		public static Mesh CreateChartColumn (int countBars,
		                                      float[] space_between_each_bar,
		                                      float[] width_for_each_bar,
		                                      int[] steps_for_each_bar,
		                                      float[] height_for_each_step_for_each_bar,
		                                      Color[] color_for_each_step_for_each_bar,
											  bool matchHeight = false,
		                                      Mesh refMesh = null
		                                      ) {

			// Builds horizontal bars stacked downward. Bar i is width_for_each_bar[i] tall and
			// starts at a running y offset. Its steps are laid end to end along x from 0, each a
			// separately colored quad whose length is its height value. The per-step arrays are
			// flat: with steps {2, 3}, bar 0 reads entries 0-1 and bar 1 reads entries 2-4.
			Mesh chartMesh = refMesh;
			if(chartMesh == null) {
				chartMesh = new Mesh ();
			} else {
				chartMesh.Clear();
			}

			// get sum steps
			int sumSteps = 0;
			// The sum is the total number of quads. Heights and colors need at least this many
			// entries; the steps, widths and spaces arrays need at least countBars.
			for (int i=0; i < countBars; i++) {
				sumSteps += steps_for_each_bar [i];
			}

			int numVertices = 4  * sumSteps;

			Vector3[] vertices = new Vector3[numVertices];
			Vector2[] uv = new Vector2[numVertices];
			Vector3[] normals = new Vector3[numVertices];
			Color[] colors = new Color[numVertices];
			int[] triangles = new int[6 * sumSteps];

			int indexVertices = 0;
			int indexTriangles = 0;
			int step = 0;
			float posBarY = 0.0f;
			bool currentLeft = true;
			bool prevLeft = true;

			for (int i=0; i < countBars; i++) {
				float posStepX = 0.0f;
				// Negative, so each bar extends downward from posBarY.
				float sizeBarY = -width_for_each_bar[i];
				for (int k = 0; k < steps_for_each_bar[i]; k++) {
					// Quad vertices 0/1 form the left edge (top, bottom) and 2/3 the right edge.
					// The triangles are (0,2,1) and (3,1,2).
					triangles [indexTriangles++] = indexVertices + 0;
					triangles [indexTriangles++] = indexVertices + 2;
					triangles [indexTriangles++] = indexVertices + 1;
					triangles [indexTriangles++] = indexVertices + 3;
					triangles [indexTriangles++] = indexVertices + 1;
					triangles [indexTriangles++] = indexVertices + 2;

					normals [indexVertices] = normals [indexVertices + 1] = normals [indexVertices + 2] = normals [indexVertices + 3] = -Vector3.forward;
					
					colors [indexVertices] = colors [indexVertices + 1] = colors [indexVertices + 2] = colors [indexVertices + 3] = color_for_each_step_for_each_bar[step+k];

					float height = height_for_each_step_for_each_bar[step+k];

					// A non-negative value extends right from the current x. A negative value
					// first moves x left and puts the left edge there, so 0/1 stay left and 2/3
					// stay right either way. posStepX accumulates within a bar. Example: heights 3
					// then -1 give quads spanning x 0..3 and then 2..3. currentLeft ends up
					// holding the sign of the bar's last step.
					if(height >= 0) {
						currentLeft = true;
						vertices[indexVertices].x = posStepX;
						vertices[indexVertices].y = posBarY;
						vertices[indexVertices].z = 0;

						vertices[indexVertices+1].x = posStepX;
						vertices[indexVertices+1].y = posBarY + sizeBarY;
						vertices[indexVertices+1].z = 0;

						posStepX += height;

						vertices[indexVertices+2].x = posStepX;
						vertices[indexVertices+2].y = posBarY;
						vertices[indexVertices+2].z = 0;

						vertices[indexVertices+3].x = posStepX;
						vertices[indexVertices+3].y = posBarY + sizeBarY;
						vertices[indexVertices+3].z = 0;
					} else {
						currentLeft = false;
						posStepX += height;
						vertices[indexVertices].x = posStepX;
						vertices[indexVertices].y = posBarY;
						vertices[indexVertices].z = 0;
						
						vertices[indexVertices+1].x = posStepX;
						vertices[indexVertices+1].y = posBarY + sizeBarY;
						vertices[indexVertices+1].z = 0;

						vertices[indexVertices+2].x = posStepX - height;
						vertices[indexVertices+2].y = posBarY;
						vertices[indexVertices+2].z = 0;

						vertices[indexVertices+3].x = posStepX - height;
						vertices[indexVertices+3].y = posBarY + sizeBarY;
						vertices[indexVertices+3].z = 0;
					}
					indexVertices += 4;
				}

				// The next bar starts below this one plus its gap.
				posBarY -= space_between_each_bar[i] + width_for_each_bar[i];
				step = step + steps_for_each_bar[i];

				// The quad at indexVertices - 8 is the previous bar's last quad when this bar has
				// one step. One of its bottom corners (vertex 1 or 3) takes the x of the matching
				// corner of this bar's last quad, slanting its lower edge toward this bar. Which
				// corner is used depends on whether the last steps of the two bars share a sign.
				if(matchHeight && i > 0) {
					int prevVertex = indexVertices - 8;
					int currentVertex = indexVertices - 4;

					if(currentLeft == prevLeft) {
						if(currentLeft == false) {
							vertices[prevVertex + 1].x = vertices[currentVertex + 1].x;
						} else {
							vertices[prevVertex + 3].x = vertices[currentVertex + 3].x;
						}
					} else {
						if(currentLeft == false) {
							vertices[prevVertex + 3].x = vertices[currentVertex + 3].x;
						} else {
							vertices[prevVertex + 1].x = vertices[currentVertex + 1].x;
						}
					}
				}

				prevLeft = currentLeft;
			}

			// assign vertices
			chartMesh.vertices = vertices;
			chartMesh.normals = normals;
			chartMesh.colors = colors;

			// assign triangles
			chartMesh.triangles = triangles;

			// assign uvs.
			Vector3 size = chartMesh.bounds.size;
			// The bounds are read after vertices and triangles are assigned, so they describe this
			// geometry. u = -y / chart height grows downward through the bars; v = |x| / chart
			// width grows with distance from x = 0.
			for(int i=0; i < vertices.Length; i++) {
				uv[i] = new Vector2(-(vertices[i].y/size.y),(vertices[i].x/size.x));
				if(uv[i].y < 0) 
					uv[i].y *= -1;
			}
			chartMesh.uv = uv;

			return chartMesh;
		}

		/// <summary>
		/// Same quad layout as CreateChartColumn, except that bar i's top is at y =
		/// -bars_position[i] rather than a running offset, and there is no height matching. Every
		/// coordinate, bar thickness included, is multiplied by canvasSize x or y, so the inputs
		/// are in canvas-relative units. Example: bars_position 0.5 with canvasSize.y 200 puts that
		/// bar's top at y = -100.
		/// </summary>
		public static Mesh CreateChartColumn2 (int countBars,
		                                      float[] bars_position,
		                                      float[] width_for_each_bar,
		                                      int[] steps_for_each_bar,
		                                      float[] height_for_each_step_for_each_bar,
		                                      Color[] color_for_each_step_for_each_bar,
		                                      Vector3 canvasSize,
		                                      Mesh refMesh = null
		                                      ) {
			
			Mesh chartMesh = refMesh;
			if(chartMesh == null) {
				chartMesh = new Mesh ();
			} else {
				chartMesh.Clear();
			}
			
			// get sum steps
			int sumSteps = 0;
			for (int i=0; i < countBars; i++) {
				sumSteps += steps_for_each_bar [i];
			}
			
			int numVertices = 4  * sumSteps;
			
			Vector3[] vertices = new Vector3[numVertices];
			Vector2[] uv = new Vector2[numVertices];
			Vector3[] normals = new Vector3[numVertices];
			Color[] colors = new Color[numVertices];
			int[] triangles = new int[6 * sumSteps];
			
			int indexVertices = 0;
			int indexTriangles = 0;
			int step = 0;
			float posBarY = 0.0f;
			
			for (int i=0; i < countBars; i++) {
				float posStepX = 0.0f;
				float sizeBarY = -width_for_each_bar[i];
				for (int k = 0; k < steps_for_each_bar[i]; k++) {
					
					triangles [indexTriangles++] = indexVertices + 0;
					triangles [indexTriangles++] = indexVertices + 2;
					triangles [indexTriangles++] = indexVertices + 1;
					triangles [indexTriangles++] = indexVertices + 3;
					triangles [indexTriangles++] = indexVertices + 1;
					triangles [indexTriangles++] = indexVertices + 2;
					
					normals [indexVertices] = normals [indexVertices + 1] = normals [indexVertices + 2] = normals [indexVertices + 3] = -Vector3.forward;
					
					colors [indexVertices] = colors [indexVertices + 1] = colors [indexVertices + 2] = colors [indexVertices + 3] = color_for_each_step_for_each_bar[step+k];
					
					float height = height_for_each_step_for_each_bar[step+k];
					// Reset on every step but constant within a bar, so all steps of bar i share
					// the same top edge.
					posBarY = -bars_position[i];
					
					if(height >= 0) {
						vertices[indexVertices].x = posStepX * canvasSize.x;
						vertices[indexVertices].y = posBarY * canvasSize.y;
						vertices[indexVertices].z = 0;
						
						vertices[indexVertices+1].x = posStepX * canvasSize.x;
						vertices[indexVertices+1].y = (posBarY + sizeBarY) * canvasSize.y;
						vertices[indexVertices+1].z = 0;
						
						posStepX += height;
						
						vertices[indexVertices+2].x = posStepX * canvasSize.x;
						vertices[indexVertices+2].y = posBarY * canvasSize.y;
						vertices[indexVertices+2].z = 0;
						
						vertices[indexVertices+3].x = posStepX * canvasSize.x;
						vertices[indexVertices+3].y = (posBarY + sizeBarY) * canvasSize.y;
						vertices[indexVertices+3].z = 0;
					} else {
						posStepX += height;
						vertices[indexVertices].x = posStepX * canvasSize.x;
						vertices[indexVertices].y = posBarY * canvasSize.y;
						vertices[indexVertices].z = 0;
						
						vertices[indexVertices+1].x = posStepX * canvasSize.x;
						vertices[indexVertices+1].y = (posBarY + sizeBarY) * canvasSize.y;
						vertices[indexVertices+1].z = 0;
						
						vertices[indexVertices+2].x = (posStepX - height) * canvasSize.x;
						vertices[indexVertices+2].y = posBarY * canvasSize.y;
						vertices[indexVertices+2].z = 0;
						
						vertices[indexVertices+3].x = (posStepX - height) * canvasSize.x;
						vertices[indexVertices+3].y = (posBarY + sizeBarY) * canvasSize.y;
						vertices[indexVertices+3].z = 0;
					}
					indexVertices += 4;
				}
				
				// Advances the offset into the flat per-step height and color arrays.
				step = step + steps_for_each_bar[i];
			}
			
			// assign vertices
			chartMesh.vertices = vertices;
			chartMesh.normals = normals;
			chartMesh.colors = colors;
			
			// assign triangles
			chartMesh.triangles = triangles;
			
			// assign uvs.
			Vector3 size = chartMesh.bounds.size;
			// Same bounds-relative scheme as CreateChartColumn; since x and y are both scaled by
			// the canvas, that scale cancels out of the UVs.
			for(int i=0; i < vertices.Length; i++) {
				uv[i] = new Vector2(-(vertices[i].y/size.y),(vertices[i].x/size.x));
				if(uv[i].y < 0) 
					uv[i].y *= -1;
			}
			chartMesh.uv = uv;
			
			return chartMesh;
		}

		/// <summary>
		/// Fills the area between a polyline and the axis x = 0. A point's x is a position along
		/// the vertical axis, drawn at y = -x * canvasSize.y; its y is the value, drawn at x = y *
		/// canvasSize.x. Each segment gets six unshared vertices and two triangles, so n points
		/// give (n-1)*6 vertices and indices.
		/// </summary>
		public static Mesh CreateChartAreaLine (Vector3[] points,
		                                        Color color,
		                                        Vector3 canvasSize,
		                                        Mesh refMesh = null)
		{
			Mesh areaMesh = refMesh;
			if (areaMesh == null) {
				areaMesh = new Mesh ();
			} else {
				areaMesh.Clear ();
			}

			// This check comes after the clear, so a reused mesh is left empty rather than keeping
			// stale geometry.
			if (points.Length < 2) {
				return areaMesh;
			}

			int[] triangles = new int[(points.Length - 1) * 6];
			Vector3[] vertices = new Vector3[triangles.Length];
			Vector2[] uv = new Vector2[vertices.Length];
			Vector3[] normals = new Vector3[vertices.Length];
			Color[] colors = new Color[vertices.Length];

			for (int i = 0, count = points.Length - 1; i < count; i++) {
				int offset = (i * 6);
				float mark = points [i].y;
				float mark_next = points [i + 1].y;
				float x = points [i].x;
				float x_next = points [i + 1].x;
				// When both values share a sign, the segment is a trapezoid split into (axis at x,
				// value at x, axis at x_next) and (value at x, value at x_next, axis at x_next).
				// The all-negative case uses the same vertices with each triangle's index order
				// reversed, because the shape is mirrored to the left of the axis.
				bool currentIsLeft = (mark >= 0) ? true : false;
				bool nextIsLeft = (mark_next >= 0) ? true : false;
				if (currentIsLeft == true && nextIsLeft != false) {
					vertices [offset] = new Vector3 (0, -x * canvasSize.y, 0);
					vertices [offset + 1] = new Vector3 (mark * canvasSize.x, -x * canvasSize.y, 0);
					vertices [offset + 2] = new Vector3 (0, -x_next * canvasSize.y, 0);

					vertices [offset + 3] = new Vector3 (mark * canvasSize.x, -x * canvasSize.y, 0);
					vertices [offset + 4] = new Vector3 (mark_next * canvasSize.x, -x_next * canvasSize.y, 0);
					vertices [offset + 5] = new Vector3 (0, -x_next * canvasSize.y, 0);

					triangles [offset] = offset;
					triangles [offset + 1] = offset + 1;
					triangles [offset + 2] = offset + 2;

					triangles [offset + 3] = offset + 3;
					triangles [offset + 4] = offset + 4;
					triangles [offset + 5] = offset + 5;
				} else if (currentIsLeft == false && nextIsLeft == false) {
					vertices [offset] = new Vector3 (0, -x * canvasSize.y, 0);
					vertices [offset + 1] = new Vector3 (mark * canvasSize.x, -x * canvasSize.y, 0);
					vertices [offset + 2] = new Vector3 (0, -x_next * canvasSize.y, 0);
					
					vertices [offset + 3] = new Vector3 (mark * canvasSize.x, -x * canvasSize.y, 0);
					vertices [offset + 4] = new Vector3 (mark_next * canvasSize.x, -x_next * canvasSize.y, 0);
					vertices [offset + 5] = new Vector3 (0, -x_next * canvasSize.y, 0);

					triangles [offset] = offset + 2;
					triangles [offset + 2] = offset;
					triangles [offset + 1] = offset + 1;

					triangles [offset + 5] = offset + 3;
					triangles [offset + 4] = offset + 4;
					triangles [offset + 3] = offset + 5;
				} else {
					// On a sign change the area is cut at the axis halfway between the two
					// positions, computed from x and x_next only, not from the values; x 0 and
					// x_next 1 cross at 0.5 whatever the values. One triangle lies on each side of
					// the axis, and the one left of the axis has its order reversed.
					float mark_middle = Mathf.Lerp (x, x_next, 0.5f);

					if (currentIsLeft) {
						vertices [offset] = new Vector3 (0, -x * canvasSize.y, 0);
						vertices [offset + 1] = new Vector3 (mark * canvasSize.x, -x * canvasSize.y, 0);
						vertices [offset + 2] = new Vector3 (0, -mark_middle * canvasSize.y, 0);

						vertices [offset + 3] = new Vector3 (0, -mark_middle * canvasSize.y, 0);
						vertices [offset + 4] = new Vector3 (mark_next * canvasSize.x, -x_next * canvasSize.y, 0);
						vertices [offset + 5] = new Vector3 (0, -x_next * canvasSize.y, 0);

						triangles [offset] = offset;
						triangles [offset + 1] = offset + 1;
						triangles [offset + 2] = offset + 2;

						triangles [offset + 5] = offset + 3;
						triangles [offset + 4] = offset + 4;
						triangles [offset + 3] = offset + 5;
					} else {
						vertices [offset] = new Vector3 (0, -x * canvasSize.y, 0);
						vertices [offset + 1] = new Vector3 (mark * canvasSize.x, -x * canvasSize.y, 0);
						vertices [offset + 2] = new Vector3 (0, -mark_middle * canvasSize.y, 0);
						
						vertices [offset + 3] = new Vector3 (0, -mark_middle * canvasSize.y, 0);
						vertices [offset + 4] = new Vector3 (mark_next * canvasSize.x, -x_next * canvasSize.y, 0);
						vertices [offset + 5] = new Vector3 (0, -x_next * canvasSize.y, 0);
						
						triangles [offset] = offset + 2;
						triangles [offset + 2] = offset;
						triangles [offset + 1] = offset + 1;
						
						triangles [offset + 3] = offset + 3;
						triangles [offset + 5] = offset + 5;
						triangles [offset + 4] = offset + 4;
					}
				}
			}
			areaMesh.vertices = vertices;
			areaMesh.triangles = triangles;

			// The bounds come from the vertices just assigned. Normals, colors and UVs are then
			// filled per vertex, with UVs computed as in the column charts.
			Vector3 size = areaMesh.bounds.size;
			for (int i = 0; i < vertices.Length; i++) {
				normals [i] = -Vector3.forward;
				colors [i] = color;
				uv [i] = new Vector2 (-(vertices [i].y / size.y), (vertices [i].x / size.x));
				if (uv [i].y < 0)
					uv [i].y *= -1;
			}
			areaMesh.normals = normals;
			areaMesh.colors = colors;
			areaMesh.uv = uv;

			return areaMesh;
		}

		/// <summary>
		/// Builds a connected polyline with line topology: index pairs (0,1), (1,2) and so on, so n
		/// points give n - 1 segments. Each point's y maps to x and its negated x maps to y, both
		/// scaled by canvasSize as in the area and column charts; z is scaled by canvasSize.z. The
		/// colors array is assigned as given, one entry per point.
		/// </summary>
		public static Mesh CreateChartLine (Vector3[] points,
		                                    Color[] colors,
		                                    Vector3 canvasSize,
		                                    Mesh refMesh = null
		                                    ) {
			Mesh lineMesh = refMesh;
			if(lineMesh == null) {
				lineMesh = new Mesh ();
			} else {
				lineMesh.Clear();
			}

			if (points.Length < 2) {
				return lineMesh;
			}
			
			int[] indices = new int[(points.Length-1) * 2];
			Vector3[] vertices = new Vector3[points.Length];
			
			// assings indices
			int step = 0;
			for (int i=0; i < indices.Length; i+=2) {
				indices[i] = step;
				indices[i+1] = step + 1;
				step ++;
			}
			for (int i=0; i < vertices.Length; i++) {
				vertices[i].x = points[i].y * canvasSize.x;
				vertices[i].y = -points[i].x * canvasSize.y;
				vertices[i].z = points[i].z * canvasSize.z;
			}
			lineMesh.vertices = vertices;
			lineMesh.colors = colors;
			lineMesh.SetIndices (indices, MeshTopology.Lines, 0);
			lineMesh.RecalculateBounds ();
			return lineMesh;

		}

		/// <summary>
		/// Same point mapping as CreateChartLine, but the indices run 0..n-1 in order, so line
		/// topology reads them two at a time as separate segments. Four points draw 0–1 and 2–3,
		/// leaving a gap between points 1 and 2.
		/// </summary>
		public static Mesh CreateChartMixedLine (Vector3[] points,
		                                         Color[] colors,
		                                         Vector3 canvasSize,
		                                         Mesh refMesh = null) {
			Mesh lineMesh = refMesh;
			if(lineMesh == null) {
				lineMesh = new Mesh ();
			} else {
				lineMesh.Clear();
			}
			
			if (points.Length < 2) {
				return lineMesh;
			}
			
			int[] indices = new int[points.Length];
			Vector3[] vertices = new Vector3[points.Length];
			
			for (int i=0; i < indices.Length; i++) {
				indices[i] = i;
			}
			for (int i=0; i < vertices.Length; i++) {
				vertices[i].x = points[i].y * canvasSize.x;
				vertices[i].y = -points[i].x * canvasSize.y;
				vertices[i].z = points[i].z * canvasSize.z;
			}
			lineMesh.vertices = vertices;
			lineMesh.colors = colors;
			lineMesh.SetIndices (indices, MeshTopology.Lines, 0);
			lineMesh.RecalculateBounds ();
			return lineMesh;
		}
	}
}
