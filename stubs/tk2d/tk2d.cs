// Stand-in for the 2D Toolkit (tk2d) sprite plug-in (not available here).
// A sprite holds its sprite name, colour, scale, UV offset and texture; its size comes from the
// placeholder listing. Nothing is drawn.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dBaseSprite : MonoBehaviour
{
	public string spriteName;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;

	/// <summary>Shows the named sprite of the collection (here: remembers the name).</summary>
	public bool SetSprite(string name)
	{
		spriteName = name;
		return true;
	}
}

public class tk2dSprite : tk2dBaseSprite
{
	/// <summary>Sprite size in pixels, unscaled.</summary>
	public Vector2 size;
	/// <summary>Size of the clipped (shown) area; zero means the whole sprite.</summary>
	public Vector2 clipSize;
	/// <summary>Centre of the sprite's rectangle relative to its pivot; zero for a centred sprite.</summary>
	public Vector2 centerPoint;
	public Vector2 uvPosition;
	public Texture texture;

	public Vector2 GetSize()
	{
		return size;
	}
	public Vector2 GetClipSize()
	{
		return (clipSize == Vector2.zero) ? size : clipSize;
	}
	public Vector2 GetCenterPoint()
	{
		return centerPoint;
	}
	public Vector2 GetUVPosition()
	{
		return uvPosition;
	}
	public void SetUVPositionFromPixelCoords(Vector2 position)
	{
		uvPosition = position;
	}
	public void SetTexture(Texture texture)
	{
		this.texture = texture;
	}
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public string clipName;
	public bool playing;

	public void Play(string name)
	{
		clipName = name;
		playing = true;
	}
}
