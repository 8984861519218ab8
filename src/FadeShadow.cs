using UnityEngine;

// Shadow layer of the background fade.
public class FadeShadow : MonoBehaviour
{
}
