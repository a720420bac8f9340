using UnityEngine;

public static class syvelinResourcesBuilder
{
	// the cells of the texture are named left to right, top to bottom
	public static syvelinGui3dAtlas BuildAtlas(Texture2D texture, Vector2 cellSize, string[] names)
	{
		syvelinGui3dAtlas atlas = new syvelinGui3dAtlas(texture);
		int columns = Mathf.Max(1, (int)(texture.width / cellSize.x));
		float w = cellSize.x / texture.width;
		float h = cellSize.y / texture.height;
		for(int i = 0; i < names.Length; i++)
		{
			int column = i % columns;
			int row = i / columns;
			atlas.Add(names[i], new Vector4(w, h, column * w, 1.0f - (row + 1) * h));
		}
		return atlas;
	}

	public static Texture2D BuildTexture2D(byte[] data)
	{
		Texture2D texture = new Texture2D(2, 2, TextureFormat.RGBA32, false);
		texture.LoadImage(data);
		return texture;
	}

	// position and size in pixels from the top left corner of the image (as the Eve manager stores them):
	// the uv of the quad's top left, bottom left, bottom right and top right corners
	public static Vector2[] BuildQuadUVCoordinatesFromEveManagerData(int width, int height, Vector2 position, Vector2 size)
	{
		float x0 = position.x / width;
		float x1 = (position.x + size.x) / width;
		float yTop = 1.0f - position.y / height;
		float yBottom = 1.0f - (position.y + size.y) / height;
		return new Vector2[] {
			new Vector2(x0, yTop),
			new Vector2(x0, yBottom),
			new Vector2(x1, yBottom),
			new Vector2(x1, yTop)
		};
	}
}
