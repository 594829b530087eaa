/*
 * Turns the character movement components off when the server starts this networked player and
 * back on when a client starts it.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Player_NetworkSetup : NetworkBehaviour {

	public override void OnStartServer()
	{
		GetComponent<CharacterController>().enabled = false;
		GetComponent<PlayerController>().enabled = false;

	}

	public override void OnStartClient()
	{

		GetComponent<CharacterController>().enabled = true;
		GetComponent<PlayerController>().enabled = true;
	}
}
