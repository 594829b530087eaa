/*
 * Spins the object about the Y axis at 100 degrees per second, starting from its initial Euler
 * angles.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
	private Vector3 angle;
	
	private void Start() {
		angle = transform.eulerAngles;
	}

	private void Update ()
	{
		// Kept in a field rather than re-read from the transform, so the Y angle grows steadily
		// without Euler re-normalisation.
		angle.y += Time.deltaTime * 100.0f;
		transform.eulerAngles = angle;
	}
}
