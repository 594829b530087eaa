/*
 * Drives the in-match header: the two score texts, a formatted clock, localized side names and
 * per-side effect icons. StartMatch zeroes both scores and then shows the panel, and showing hides
 * the hourglass and every effect object so a new match starts with none of them lit.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchInfoGUI : Gui {
    public Text points_player;
    public Text points_oponent;

    public Text time_text;
    public GameObject hourGlass_icon; 

    public GameObject[] effects_oponent;
    public GameObject[] effects_player;

    public Text player_name;
    public Text enemy_name;

    public void show(){
        base.show();
        hourGlass_icon.SetActive(false);

        player_name.text = Language.Get("Player").ToUpper();
        enemy_name.text = Language.Get("Enemy").ToUpper();

        for(int i=0;i<effects_oponent.Length;i++){
            effects_oponent[i].SetActive(false);
            effects_player[i].SetActive(false);
        }
    }
    public void hide(){
        base.hide();
    }

    // Use this for initialization
    void Awake() {
        base.hide();
    }
    void Start(){ hide(); }

    public void StartMatch(){
        // Scores are written before show, so the previous match's numbers are already replaced
        // when the panel appears.
        setPoints(0, 0);
        show();
    }

    public void setPoints(int player_pt, int oponent_pt){
        points_player.text = player_pt.ToString();
        points_oponent.text = oponent_pt.ToString();
    }

    public void setTime(int time_s){
        // Formatting of the seconds value is left to Params.getTime.
        time_text.text = Params.getTime(time_s);
    }
}
