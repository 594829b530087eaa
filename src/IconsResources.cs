/*
 * Holds three public sprite arrays, which Unity shows in the inspector for assignment.
 */
using UnityEngine;

public class IconsResources : MonoBehaviour {

	public Sprite[] icon_sprites;
	public Sprite[] icon_characters;
	public Sprite[] icon_scenarios;

}
