/*
 * Result panel, hidden in Awake: ShowResult fills in the result string, a localized win message
 * and the coin count, then shows the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinGUI : Gui {
    public Text result;
    public Text msg;
    public Text coins;

    public void show(){
        base.show();
    }

    public void ShowResult(string res, int match_coins){
        result.text = res;

        msg.text = Language.Get("win");

        coins.text = ""+match_coins;

        show();
    }
    public void hide(){
        base.hide();
    }

    void Awake() {
        base.hide();
    }
}
