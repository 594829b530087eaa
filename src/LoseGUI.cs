/*
 * Defeat panel that shows a result string with the localized "lose" message and is hidden on load.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoseGUI : Gui {
	
	public Text result;
	public Text msg;
	
	public void show(){
		base.show();
	}

	public void ShowResult(string res){
		result.text=res;
		msg.text=Language.Get("lose");
		show();
	}

	public void hide(){
		base.hide();
	}
	
	// Use this for initialization
	void Awake () {
		base.hide();
	}

}
