/*
 * Drives the start scene: on a first run, while the tutorial is unfinished, it goes straight to
 * loading "Match"; otherwise it plays the menu theme. StartLoading keeps this object, resources
 * and the Activities root alive across the scene change. It then shuts down the menu UI, shows the
 * loading screen and starts Load, which holds activation for at least five seconds before
 * initialising TemplatesActivity in the new scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Main : MonoBehaviour
{
	AsyncOperation async;
	public GameObject resources;

	public void StartLoading()
	{
		DontDestroyOnLoad(gameObject);
		DontDestroyOnLoad(resources);
		DontDestroyOnLoad(GameObject.Find ("/Activities"));
		if(GameObject.Find ("/Activities/TemplatesActivity")){
			Destroy (GameObject.Find ("/Activities/TemplatesActivity"));
		}

		MainActivity.getInstance ().saveTime ();
		GameObject.Find ("/Canvas/MainMenuGUI").GetComponent<MainMenuGUI> ().disableEvent ();
		GameObject.Find ("/Canvas/NavigationGUI").SetActive(false);
		GameObject.Find ("/Canvas/LoadingGUI").GetComponent<LoadingGUI>().show();
		SoundManagerActivity.getInstance ().StopMusic (SoundManagerActivity.main_theme, true);
		StartCoroutine(Load());
	}

	IEnumerator Load()
	{
		Analytics.GetInstance().SendScreen("Match");

		async = Application.LoadLevelAsync("Match");
		// Holding activation keeps the loading screen up for the full wait, even when the scene
		// finishes loading sooner.
		async.allowSceneActivation = false;

		float ini_time = Time.time;
		while(Time.time - ini_time < 5){
			yield return new WaitForEndOfFrame();
		}
		
		async.allowSceneActivation = true;
		while(!async.isDone)
		{
			yield return async;
		}
		Debug.Log ("carga 2");
		TemplatesActivity.getInstance ().init ();
	}

	void Awake(){
		AppPlayerPrefs.checkFirstInit();
		MainActivity.getInstance().init();
		Screen.sleepTimeout=SleepTimeout.NeverSleep;
	}

	// Use this for initialization
	void Start ()
	{
		Analytics.GetInstance().SendScreen("Ini app");
		// The stored value comes back as a string, so a first run is detected by comparing it with
		// "0".
		if(AppPlayerPrefs.getValue("tuto_finished",AppPlayerPrefs.PARAM_TYPE.INT) == "0"){
			MainActivity.getInstance().id_scenario = 0;
			StartLoading ();
		}
		else{
			SoundManagerActivity.getInstance ().PlayMusic (SoundManagerActivity.main_theme, 1, true,0.5f);
		}
		MainActivity.getInstance ().checkUnlocks();
	}

	public void goToFacebook(){
		Application.OpenURL ("http://facebook.com/examplestudio/");
	}
	
	public void goToGallezo(){
		Application.OpenURL ("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
	}
}
