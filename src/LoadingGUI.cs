/*
 * Fills a loading screen with a random left picture, a random right picture, a field picture and
 * one advice line for the current scenario. Awake starts the screen hidden and builds the picture
 * pools, adding more pictures when scenario states 2, 3 and 4 read 1. show then picks from those
 * pools, or uses fixed pictures while the tutorial value is "0".
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using System.Collections.Generic;

public class LoadingGUI: Gui
{

    public Sprite[] left_images;
    public Sprite[] right_images;

    public List<Sprite> left_sprites = new List<Sprite>();
    public List<Sprite> right_sprites = new List<Sprite>();

    public Image left;
    public Image right;
    public Image field;
    public Sprite[] field_sprites;

    public GameObject[] fields_text;
    public Text[] fields_text_text;

    /// <summary>
    /// The pools are built once here, so a scenario state that changes later is not picked up until
    /// this object is created again.
    /// </summary>
    void Awake() {
		base.hide ();
        left_sprites.Add(left_images[0]);
        left_sprites.Add(left_images[2]);
        right_sprites.Add(right_images[4]);
        if(MainActivity.getInstance().getNumObject("scenario_state_2") == 1){
            left_sprites.Add(left_images[3]);
            right_sprites.Add(right_images[3]);
            right_sprites.Add(right_images[5]);
        }
        if(MainActivity.getInstance().getNumObject("scenario_state_3") == 1){
            left_sprites.Add(left_images[1]);
            left_sprites.Add(left_images[4]);
            right_sprites.Add(right_images[2]);
        }
        if(MainActivity.getInstance().getNumObject("scenario_state_4") == 1){
            left_sprites.Add(left_images[5]);
            right_sprites.Add(right_images[0]);
            right_sprites.Add(right_images[1]);
        }
	}

    public override void show() {
        base.show();
        if (AppPlayerPrefs.getValue("tuto_finished", AppPlayerPrefs.PARAM_TYPE.INT) == "0")
        {
            left.sprite = left_images[0];
            right.sprite = right_images[4];

            field.sprite = field_sprites[0];
        }
        else {
            left.sprite = left_sprites[Random.Range(0, left_sprites.Count)];
            right.sprite = right_sprites[Random.Range(0, right_sprites.Count)];
            // id_scenario counts from 1, so scenario 2 uses field_sprites[1].
            field.sprite = field_sprites[MainActivity.getInstance().id_scenario - 1];
        }

        // Of the four text blocks, only the one at index id_scenario - 1 is shown.
        for(int i = 0;i < 4;i++)
        {
            if(i == MainActivity.getInstance().id_scenario - 1)
            {
                fields_text[i].SetActive(true);
                // Integer Random.Range excludes its upper bound, so only the keys advice1 to
                // advice36 are drawn.
                fields_text_text[i].text = Language.Get("advice" + Random.Range(1,37));
            }else
            {
                fields_text[i].SetActive(false);
            }
        }
    }
    
	public override void hide()
    {
        base.hide();
    }
}
