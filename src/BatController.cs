/*
 * Removes a bat when a player in its attack state touches its trigger: it notifies the match
 * controller, plays a sound, spawns an explosion effect and returns the bat to the pool.
 */
using UnityEngine;

public class BatController : MonoBehaviour
{

    //COMPONENTS
    public MatchController match_controller;

    void DestroyBat()
    {

        PoolManager.Spawn(TemplatesActivity.getInstance().getTemplateGObyName("Box_explosion"), transform.position, Quaternion.Euler(-90, 0, 0), 2);
        PoolManager.Despawn(this.gameObject);
    }
    void OnTriggerEnter(Collider col)
    {
        //CHECK IF BAT HAS BEEN HIT
        if (col.gameObject.GetComponent<PlayerController>() && col.gameObject.GetComponent<PlayerController>().player_state == PlayerController.State.ATTACK)
        {
            // Reached only for colliders carrying a PlayerController in ATTACK state; any other
            // contact leaves the bat untouched.
            match_controller.TutorialNotify();
            SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.attack1, 0f, false, 0.3f);
            DestroyBat();
        }
    }

}
