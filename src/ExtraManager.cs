/*
 * Activates guardian objects from two arrays, one per side; the player's side is indexed by
 * guardian id minus 8, the opponent's by scenario id minus 1.
 */
using UnityEngine;
using System.Collections;


public class ExtraManager : MonoBehaviour {

	public GameObject[] extras_1;
	public GameObject[] extras_2;

	void Start () {
	}


	IEnumerator spawnExtra(){
		yield return new WaitForSeconds(5);

		int id_extra=MainActivity.getInstance().id_scenario-1;

		extras_1[id_extra].SetActive(true);
		extras_2[id_extra].SetActive(true);
	}

	public void SpawnGuardian(bool b_player){

		Debug.Log(MainActivity.getInstance().id_guardian);

		if(b_player){
			// For example, guardian id 9 activates extras_1[1].
			int id_extra=MainActivity.getInstance().id_guardian-8;
			extras_1[id_extra].SetActive(true);
		}else{
			int id_extra=MainActivity.getInstance().id_scenario-1;
			extras_2[id_extra].SetActive(true);
		}
	}

	
}
