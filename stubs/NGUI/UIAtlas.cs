// Stands in for NGUI's UIAtlas: the sprite sheet a UISprite draws from; only its identity matters here.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
