using System.Collections.Generic;
using UnityEngine;

// A texture of equal cells, each named: Get(name) gives the cell as (uv size x, uv size y, uv offset x, uv offset y).
public class syvelinGui3dAtlas
{
	private Texture2D _texture;
	private Dictionary<string, Vector4> _items = new Dictionary<string, Vector4>();

	public Texture2D texture { get { return _texture; } }

	public syvelinGui3dAtlas(Texture2D texture)
	{
		_texture = texture;
	}

	public void Add(string name, Vector4 item)
	{
		_items[name] = item;
	}

	public Vector4 Get(string name)
	{
		return _items[name];
	}
}
