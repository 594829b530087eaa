/*
 * Electrified boundary: while enabled, any object tagged Player or Oponents that enters the
 * trigger is turned to the wall's facing and put into a hit state with the limit damage, and a
 * sound and spark effect play at its position.
 */
using UnityEngine;

public class SceneryLimitCollider : MonoBehaviour {
    
    bool b_enabled = true;
    
    // Use this for initialization
	void Start () {
	    // Read once at Start; a stored "0" for this key leaves the wall inert for the object's
	    // whole lifetime.
	    if(AppPlayerPrefs.getValue("scenario_state_3", AppPlayerPrefs.PARAM_TYPE.INT) == "0"){
            b_enabled = false;
        }
    }
	
	void OnTriggerEnter(Collider col){
        if (b_enabled) {
            if (col.gameObject.tag == "Player" || col.gameObject.tag == "Oponents") {
                col.transform.forward = transform.forward;

                // Both controller types are checked, so each one present on the object receives
                // the hit.
                if (col.gameObject.GetComponent<PlayerController>())
                    col.gameObject.GetComponent<PlayerController>().changeStateTo(PlayerController.State.HIT, Params.LIMIT_DAMAGE);

                if (col.gameObject.GetComponent<ExtraController>())
                    col.gameObject.GetComponent<ExtraController>().changeStateTo(ExtraController.State.HIT, Params.LIMIT_DAMAGE);

                SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.electric,0,false,0.5f);

                PoolManager.Spawn(TemplatesActivity.getInstance().getTemplateGObyName("Electric_wall"), col.transform.position, Quaternion.Euler(0, 0, 90f),2);
            }
        }
    }
}
