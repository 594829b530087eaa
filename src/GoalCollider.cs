/*
 * Reports a goal to the MatchController, passing the inverse of b_goal_player, when the ball
 * enters.
 */
using UnityEngine;

public class GoalCollider : MonoBehaviour {

	public bool b_goal_player;

	void OnTriggerEnter(Collider col){
		if(col.gameObject.name=="Ball"){
			GameObject.Find("/MatchController").GetComponent<MatchController>().Goal(!b_goal_player);
		}
	}
}
