/*
 * Loads the Menu scene asynchronously at start and widens a bar to show progress, keeping the
 * screen awake.
 */
using UnityEngine;
using System.Collections;

public class MainLoadScene : MonoBehaviour {

    private float progress;
	public RectTransform loading_bar;
	// Use this for initialization
	void Awake () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	void Start () {
		StartCoroutine(LoadScene());
	}

    IEnumerator LoadScene()
    {
		yield return new WaitForEndOfFrame();

        AsyncOperation async = Application.LoadLevelAsync("Menu");

        while (!async.isDone)
        {
			yield return new WaitForEndOfFrame();
			progress =  Mathf.Clamp((int)(async.progress * 100), 0, 100);
			// Width is the percentage of screen width times 1.01: at 50 percent on a 1000-pixel
			// screen it is 505 pixels; height stays 10.
			loading_bar.sizeDelta = new Vector2(progress/ 100 * Screen.width*1.01f, 10 );

        }
    }

  
	
}
