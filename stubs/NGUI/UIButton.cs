// Stands in for NGUI's UIButton: a clickable widget; clicks reach their handlers through the player.
using UnityEngine;

public class UIButton : MonoBehaviour
{
}
