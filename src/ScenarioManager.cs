/*
 * Switches the arena. Every scenery root is hidden first, then the one matching the id is shown,
 * and fog colour, fog range and ambient intensity are set to match. The camera background always
 * gets the same colour as the fog.
 */
using UnityEngine;

public class ScenarioManager : MonoBehaviour {
	public Camera cam;

    public GameObject Fortress;
    public GameObject Forest;
    public GameObject Dessert;
    public GameObject Cementery;
    public GameObject Tutorial;

    public GameObject goal_player;
    public GameObject field_lines;

    public Color color1;
    public Color color2;
    public Color color3;
    public Color color4;
	
    /*
     * 0- Tutorial
     * 1- Fortress
     * 2- Forest
     * 3- Dessert
     * 4- Cementery
     */
    public void loadScenario(int id_scenario){
        // Resetting all roots first means only one arena is active after the call, whichever one
        // was loaded before.
        Fortress.SetActive(false);
        Forest.SetActive(false);
        Dessert.SetActive(false);
        Cementery.SetActive(false);
        Tutorial.SetActive(false);
        // Goal and lines are restored here because the tutorial branch turns them off; an id
        // outside 0–4 leaves every arena hidden, these two shown and the fog and ambient settings
        // unchanged.
        goal_player.SetActive(true);
        field_lines.SetActive(true);

        if (id_scenario == 0) {
            Tutorial.SetActive(true);
            RenderSettings.fogColor = color1;
            cam.backgroundColor = color1;
            // Start and end distances only matter in linear fog mode; here fog begins at 35 units
            // and reaches full strength at 50.
            RenderSettings.fogStartDistance = 35;
            RenderSettings.fogEndDistance = 50;
            RenderSettings.ambientIntensity = 0.75f;
            // Only the tutorial turns off the player goal and field lines; the other arenas keep
            // them on.
            goal_player.SetActive(false);
            field_lines.SetActive(false);
        }else if(id_scenario == 1){
            Fortress.SetActive(true);
            RenderSettings.fogColor = color1;
            cam.backgroundColor = color1;
            RenderSettings.fogStartDistance = 35;
            RenderSettings.fogEndDistance = 50;
            RenderSettings.ambientIntensity = 0.75f;
        }else if(id_scenario == 2){
            Forest.SetActive(true);
            RenderSettings.fogColor = color2;
            cam.backgroundColor = color2;
            // Forest, desert and cemetery pull the fog in closer, from 30 to 40, than tutorial and
            // fortress do.
            RenderSettings.fogStartDistance = 30;
            RenderSettings.fogEndDistance = 40;
            RenderSettings.ambientIntensity = 0.75f;
        }else if(id_scenario == 3){
            Dessert.SetActive(true);
            RenderSettings.fogColor = color3;
            cam.backgroundColor = color3;
            RenderSettings.fogStartDistance = 30;
            RenderSettings.fogEndDistance = 40;
            RenderSettings.ambientIntensity = 0.75f;
        }else if(id_scenario == 4){
            Cementery.SetActive(true);
            RenderSettings.fogColor = color4;
            cam.backgroundColor = color4;
            RenderSettings.fogStartDistance = 30;
            RenderSettings.fogEndDistance = 40;
            // The cemetery is the only arena with ambient intensity below 0.75.
            RenderSettings.ambientIntensity = 0.6f;
        }

    }
}
