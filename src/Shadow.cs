/*
 * Pins this object at height zero under the ball, copying only its x and z.
 */
using UnityEngine;

public class Shadow : MonoBehaviour {
    public Transform ball;

    void LateUpdate () {
        transform.position = new Vector3(ball.position.x, 0, ball.position.z);
    }
}
