/*
 * Follows the ball each frame after other updates: the camera eases toward the ball plus a fixed
 * offset, while its look point eases separately and more slowly toward the ball itself, so
 * rotation trails movement.
 */
using UnityEngine;

public class MyCamera : MonoBehaviour {
    public GameObject Ball;

    private Transform target;
    public Vector3	targetOffsetPos;
    
    private Vector3 oldPos;
    private Vector3 oldTarget;

    private Vector3 currentTarget;

    private bool hasOwner;

    void Start(){}

    void LateUpdate(){
        //Lateral
        if (transform.position.x > 10f) {
            transform.position = new Vector3(10f, transform.position.y, transform.position.z);
        }

        //Vertical
        transform.position = new Vector3(transform.position.x, transform.position.y, Mathf.Clamp(transform.position.z, -14.5f, 14.5f));

        target = Ball.transform;
        hasOwner = false;

        oldPos = transform.position;

        Vector3 pos = new Vector3(target.position.x + targetOffsetPos.x, target.position.y + targetOffsetPos.y, target.position.z + targetOffsetPos.z);
        
        // Covers a tenth of the remaining distance per frame; e.g. x moving from 0 toward 10
        // reaches 1, then 1.9.
        float x = Mathf.Lerp(oldPos.x, pos.x, 0.1f);
        float y = Mathf.Lerp(oldPos.y, pos.y, 0.1f);
        float z = Mathf.Lerp(oldPos.z, pos.z, 0.1f);

        // hasOwner was just set false, so the look point moves 6% of the way each frame.
        float xP = Mathf.Lerp(oldTarget.x, target.position.x, ((hasOwner) ? 0.03f : 0.06f));
        float yP = Mathf.Lerp(oldTarget.y, target.position.y, ((hasOwner) ? 0.03f : 0.06f));
        float zP = Mathf.Lerp(oldTarget.z, target.position.z, ((hasOwner) ? 0.03f : 0.06f));

        // Keeps the look point within ±11 on z even when the ball is further out.
        zP = Mathf.Clamp(zP, -11f, 11f);

        transform.position = new Vector3(x, y, z);

        transform.LookAt(new Vector3(xP, yP, zP));
        oldTarget = new Vector3(xP, yP, zP);
    }
}
