/*
 * Plays a countdown of four images when shown: each starts transparent at a fifth of its size,
 * then grows to full size over one second while its alpha ping-pongs between 0 and 1. The images
 * are staggered one second apart, three, then two, one and start, and the object hides itself on
 * Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageGUI : Gui
{


	public Image three;
	public Image two;
	public Image one;
	public Image start;

	public void show()
	{
		base.show ();


		// Colour and scale are reset on each show so a repeated show replays the countdown from
		// the same starting point.
		three.color = new Color (1f, 1f, 1f, 0f);
		two.color = new Color (1f, 1f, 1f, 0f);
		one.color = new Color (1f, 1f, 1f, 0f);
		start.color = new Color (1f, 1f, 1f, 0f);



		three.transform.localScale = new Vector3 (0.2f, 0.2f, 0.2f);
		two.transform.localScale = new Vector3 (0.2f, 0.2f, 0.2f);
		one.transform.localScale = new Vector3 (0.2f, 0.2f, 0.2f);
		start.transform.localScale = new Vector3 (0.2f, 0.2f, 0.2f);



		LeanTween.scale (three.gameObject, new Vector3 (1, 1, 1), 1f).setEase(LeanTweenType.easeInSine);
		// The value tween feeds setAlpha3 on each step; the other private setters play the same
		// role for their images.
		LeanTween.value (gameObject, setAlpha3, 0f, 1f, 0.5f).setLoopType (LeanTweenType.pingPong).setLoopCount(2);

		LeanTween.scale (two.gameObject, new Vector3 (1, 1, 1), 1f).setEase(LeanTweenType.easeInSine).setDelay(1);
		LeanTween.value (gameObject, setAlpha2, 0f, 1f, 0.5f).setLoopType (LeanTweenType.pingPong).setDelay(1).setLoopCount(2);

		LeanTween.scale (one.gameObject, new Vector3 (1, 1, 1), 1f).setEase(LeanTweenType.easeInSine).setDelay(2);
		LeanTween.value (gameObject, setAlpha1, 0f, 1f, 0.5f).setLoopType (LeanTweenType.pingPong).setDelay(2).setLoopCount(2);


		LeanTween.scale (start.gameObject, new Vector3 (1, 1, 1), 1f).setEase(LeanTweenType.easeInSine).setDelay(3);
		LeanTween.value (gameObject, setAlphaStart, 0f, 1f, 0.5f).setLoopType (LeanTweenType.pingPong).setDelay(3).setLoopCount(2);


	}
	
	public void hide()
	{
		base.hide ();
	}
	
	void Awake()
	{
		hide ();
	}


	private void setAlpha3(float val)
	{

		three.color = new Color (1f, 1f, 1f, val);
	}

	private void setAlpha2(float val)
	{

		two.color = new Color (1f, 1f, 1f, val);
	}

	private void setAlpha1(float val)
	{
		one.color = new Color (1f, 1f, 1f, val);
	}

	private void setAlphaStart(float val)
	{
		start.color = new Color (1f, 1f, 1f, val);
	}

}
