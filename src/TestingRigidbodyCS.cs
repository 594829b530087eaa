using UnityEngine;

public class TestingRigidbodyCS : MonoBehaviour
{

	private GameObject ball1;

	// Use this for initialization
	void Start()
	{			
		ball1 = GameObject.Find("Sphere1");
		// Rotates Sphere1 a quarter turn about the forward axis over one second, once.
		LeanTween.rotateAround(ball1, Vector3.forward, -90f, 1f);
		// Waits one second, then moves to (2, 0, 7) and repeats without end, since -1 means
		// infinite repeats.
		LeanTween.move (ball1, new Vector3 (2, 0, 7), 1f).setDelay(1).setRepeat(-1);
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	
}
