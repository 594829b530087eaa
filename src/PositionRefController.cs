/*
 * Moves the character controller each frame from the input axes at six units per second and turns
 * this object to face the direction moved.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class PositionRefController : MonoBehaviour
{
    public CharacterController character_controller;


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
		Vector3 move = new Vector3 (-CrossPlatformInputManager.GetAxisRaw ("Vertical"), 0, CrossPlatformInputManager.GetAxisRaw ("Horizontal"));

        // Rotation is skipped when there is no input, so the last facing is kept.
        if (move != Vector3.zero)
        {
            transform.rotation = Quaternion.LookRotation(move);

        }
		character_controller.Move (move * Time.deltaTime * 6);
     
    }
}
