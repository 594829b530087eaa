/*
 * Runs a prize wheel: show re-enables the button, writes a label into each slot from values and
 * sets a random start angle, and iniWheel starts the spin. The coroutine slows the wheel until it
 * nearly stops and maps the final z angle to one of eight 45-degree sectors. It then grants that
 * sector's item through MainActivity, refreshes the coin display and hides the panel two seconds
 * later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SpinWheelGUI : Gui
{

	public GameObject wheel;
	public Button wheel_button;
	public NavigationGUI Navigation_GUI;

	public Text[] cnt;
	/// <summary>
	/// Slot amounts indexed by cnt, so cnt must hold no more than these eight entries.
	/// </summary>
	int[] values = {4,4,1,1,200,1,2,1500};

	public new void show()
	{
		base.show();
		wheel_button.interactable = true;
		for (int i = 0; i < cnt.Length; i++) {
			cnt[i].text = values[i] + "";
		}
		
		wheel.transform.localEulerAngles = new Vector3 (0.0f, 0.0f, Random.Range(0,360));
	}
	
	public new void hide()
	{
		base.hide();
	}
	
	void Awake()
	{
		hide();
	}

	public void iniWheel(){
		SoundManagerActivity.getInstance ().PlaySound (SoundManagerActivity.spin_wheel_start, 0, false, 0.8f);
		SoundManagerActivity.getInstance ().PlaySound (SoundManagerActivity.spin_wheel_ride, 0, false, 0.8f);
		StartCoroutine(rotateWheel());
		wheel_button.interactable = false;

	}

	IEnumerator rotateWheel(){
		float speed = Random.Range (200, 500);
		string key = "";
		int amount = 0;
		// Speed falls by 100 per second, so a start speed of 300 keeps turning the wheel for about
		// 2.9 seconds, until it drops to 10.
		while (speed>10) {
			speed -= Time.deltaTime * 100;
			wheel.transform.Rotate(0,0,speed * Time.deltaTime);
			yield return new WaitForEndOfFrame();
		}
		float angle = wheel.transform.localEulerAngles.z;
		float dest = 0;
		// The z angle is read in the 0 to 360 range, so, for example, 100 degrees lands in the 90
		// to 135 sector and grants one Hourglass.
		if(angle <45){
			key = "Coin";
			dest = 360;
			amount = 1500;
		}
		else if(angle >= 45 && angle < 90)
		{
			key = "Super_Health_potion";
			dest = 360-22.5f;
			amount = 2;
		} 
		else if(angle >= 90 && angle < 135)
		{
			key = "Hourglass";
			dest = 270+22.5f;
			amount = 1;
		}
		else if(angle >= 135 && angle < 180)
		{
			key = "Coin";
			dest = 180+22.5f;
			amount = 200;
		}
		else if(angle >= 180 && angle < 225)
		{
			key = "Vigor_hymn";
			dest = 180-22.5f;
			amount = 1;
		}
		else if(angle >= 225 && angle < 270)
		{
			key = "Speed_potion";
			dest = 90+22.5f;
			amount = 1;
		}
		else if(angle >= 270 && angle < 315)
		{
			key = "Mana_potion";
			dest = 90-22.5f;
			amount = 4;
		}
		else if(angle >= 315 && angle < 360)
		{
			key = "Health_potion";
			dest = 22.5f;
			amount = 4;
		}
		Debug.Log (key + " " + amount);
		SoundManagerActivity.getInstance ().StopSound (SoundManagerActivity.spin_wheel_ride, true);
		yield return new WaitForSeconds(1);
		SoundManagerActivity.getInstance ().PlaySound (SoundManagerActivity.spin_wheel_result, 0, false, 0.6f);
		MainActivity.getInstance ().addNumObject(key,amount,true);
		Navigation_GUI.UpdateCoin ();
		yield return new WaitForSeconds(1);
		hide ();
	}
}
