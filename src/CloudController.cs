/*
 * Moves a UI cloud left each frame at a random speed, and moves it back to the right once it
 * passes x = -2500.
 */
using UnityEngine;

public class CloudController : MonoBehaviour {
	public RectTransform trans;
	private float speed = 1f;
	public int size = 1;

	// Use this for initialization
	void Start () {
		trans = GetComponent<RectTransform> ();
		ResetPosition ();
	}

	// Update is called once per frame
	void Update () {
		trans.anchoredPosition -= new Vector2 (speed * Time.deltaTime, 0);
		if (trans.anchoredPosition.x < -2500) {
			trans.anchoredPosition = new Vector2 (trans.sizeDelta.x, trans.anchoredPosition.y);
		}
	}

	void ResetPosition () {
		// Integer Range gives 10 to 29, and integer division drops the fraction, so 25 with size 2
		// gives a speed of 12.
		speed = Random.Range (10, 30) / size;
	}
}
