/*
 * Runs a pickup box that pops in with a spring tween, picks its contents when it is a clone, and
 * on contact with a player either grants coins or hands an item to the match controller before
 * despawning with an explosion effect. Outside the tutorial a coroutine arms the collider once the
 * tween ends and later despawns the box if nobody has taken it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BoxController : MonoBehaviour {

	public Image icon;
	public Sprite coin_sprite;
	public GameObject boxGO;
	public GameObject chestGO;

	/// <summary>
	/// Either "Coin" or a key from the match box item list; OnTriggerEnter branches on it.
	/// </summary>
	string key;

	public MatchController match_controller;


	float destroy_time=15;

	void OnEnable(){
		boxGO.transform.localScale=new Vector3(0,0,0);
		GetComponent<Collider>().enabled=false;
		LeanTween.scale(boxGO,Vector3.one,0.5f).setEase(LeanTweenType.easeSpring);


		// Only cloned instances start the timer and pick their contents.
		if(name.Contains("Clone")){
			if(match_controller.match_state!=MatchController.MATCH_STATE.TUTORIAL){
				StartCoroutine(AutoDestroy());
			}



			// Random.Range(0,2) yields 0 or 1, so about half the boxes hold an item; in the
			// tutorial every box holds coins.
			if(Random.Range(0,2)==0 && match_controller.match_state!=MatchController.MATCH_STATE.TUTORIAL){
				key=MainActivity.getInstance().match_box_items[Random.Range(0,MainActivity.getInstance().match_box_items.Count)].ToString();
				icon.sprite=MainActivity.getInstance().getIcon(key);
				boxGO.SetActive(true);
				chestGO.SetActive(false);
			}else{
				key="Coin";
				icon.sprite=coin_sprite;
				chestGO.SetActive(true);
				boxGO.SetActive(false);
			}
		}
	}

	IEnumerator AutoDestroy(){
		// The collider stays off until the 0.5 s scale-in tween has finished.
		yield return new WaitForSeconds(0.5f);
		GetComponent<Collider>().enabled=true;
		yield return new WaitForSeconds(destroy_time);

		DestroyBox();
	}

	void DestroyBox(){
		PoolManager.Spawn(TemplatesActivity.getInstance().getTemplateGObyName("Box_explosion"),transform.position,Quaternion.Euler(-90,0,0),2,true,-1);
		PoolManager.Despawn(gameObject);
	}


	void OnTriggerEnter(Collider col){
		if(col.gameObject.GetComponent<PlayerController>()){
			if(key=="Coin"){
				// Only the local player's character collects coins; an opponent touching a chest
				// leaves it in place.
				if(col.gameObject.GetComponent<PlayerController>().b_player){
					// The int Random.Range excludes its maximum: with 12 crowns, 12/4=3 gives a
					// roll of 1 or 2, so 50 or 75 coins.
					match_controller.match_coins+=25 + 25 * Random.Range(1,MainActivity.getInstance().getNumObject("Crown")/4);
					if(match_controller.match_state==MatchController.MATCH_STATE.TUTORIAL){
						match_controller.TutorialNotify();
					}
					SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.item_special,0,false,0.4f);
					DestroyBox();
				}
			}else{
				match_controller.UseItem(key,col.gameObject.GetComponent<PlayerController>());
				SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.Box_break,0,false,0.3f);
				DestroyBox();
			}
		}
	}
}
