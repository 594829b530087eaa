/*
 * Empty component; Start and Update do nothing.
 */
using UnityEngine;

public class ShadowController : MonoBehaviour {

    void Start(){}
    void Update(){}
}
