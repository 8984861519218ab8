using UnityEngine;

// Game information panel.
public class GameInformation : MonoBehaviour
{
}
