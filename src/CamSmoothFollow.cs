using UnityEngine;

public class CamSmoothFollow : MonoBehaviour
{
	public Transform target;
	public float distance = 10;
	public float height = 5;
	public float damping = 3;

	// Eases to a point behind and above the target, looking at it.
	void LateUpdate ()
	{
		Vector3 wanted = target.position - target.forward * distance + Vector3.up * height;
		transform.position = Vector3.Lerp(transform.position, wanted, damping * Time.deltaTime);
		transform.LookAt(target);
	}
}
