// Stands in for NGUI's UICenterOnChild: keeps the child a scroll view is centred on and reports it.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;

	public GameObject centeredObject { get; private set; }

	public void CenterOn(Transform target)
	{
		centeredObject = (target != null) ? target.gameObject : null;
		if (onCenter != null) onCenter(centeredObject);
	}
}
