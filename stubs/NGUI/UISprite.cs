// Stands in for NGUI's UISprite: a widget showing one named sprite of an atlas.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	public string spriteName;

	// A property, not a public field, so the scene builder does not make an atlas object for each sprite.
	[field: SerializeField] public UIAtlas atlas { get; set; }
}
