// Stand-in for the 2D Toolkit (tk2d) asset: sprites and text meshes. A sprite has no picture: it is its
// name (and color); like the real ones they bring a MeshRenderer on their object.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dBaseSprite : MonoBehaviour
{
	[SerializeField] string sprite_name = "";
	[SerializeField] Color sprite_color = Color.white;

	public Color color { get { return sprite_color; } set { sprite_color = value; } }
	public string CurrentSpriteName { get { return sprite_name; } }

	public bool SetSprite(string spriteName)
	{
		sprite_name = spriteName;
		return true;
	}
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite
{
	[SerializeField] Vector2 sprite_dimensions = new Vector2(50, 50);
	public Vector2 dimensions { get { return sprite_dimensions; } set { sprite_dimensions = value; } }
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour
{
	[SerializeField] string mesh_text = "";
	[SerializeField] Color mesh_color = Color.white;

	public string text { get { return mesh_text; } set { mesh_text = value; } }
	public Color color { get { return mesh_color; } set { mesh_color = value; } }
}
