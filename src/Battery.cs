using UnityEngine;

// Battery HUD; the game drives it.
public class Battery : MonoBehaviour
{
}
