/*
 * Button handler that opens a buy-character notification carrying this character's id and price.
 */
using UnityEngine;

public class BuyCharacterBtn : MonoBehaviour {

	public int id_character;
	public int price;
	public NotificationGUI Notification_GUI;

	public void BuyCharacter(){
		Notification_GUI.ShowNotify("buy_character",NotificationGUI.type.BUY_CHARACTER,true,id_character.ToString(),price);
	}
}
