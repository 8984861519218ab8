using UnityEngine;

// Message board of the game screen.
public class Message : MonoBehaviour
{
}
