/*
 * Shows and hides the on-screen stick and two buttons by moving their anchored positions far away
 * instead of disabling the objects. It also mirrors that state in the joystick's is_hide flag.
 */
using UnityEngine;

public class StickManager : MonoBehaviour {
    public RectTransform stick_background;
    public RectTransform stick;
    public RectTransform button_A;
    public RectTransform button_B;

    private bool b_hide_all;

    public UnityStandardAssets.CrossPlatformInput.Joystick joystick;

    public void hideAll(){
        b_hide_all = true;
        // The stick parts move 2000 units left and the buttons 2000 units right.
        stick_background.anchoredPosition = new Vector2(-2000, 0);
        stick.anchoredPosition = new Vector2(-2000, 0);
        button_A.anchoredPosition = new Vector2(2000, 0);
        button_B.anchoredPosition = new Vector2(2000, 0);
        joystick.is_hide = true;
    }
    public void showAll(){
        b_hide_all = false;
        stick_background.anchoredPosition = new Vector2(45, 45);
        stick.anchoredPosition = new Vector2(0, 0);
        button_A.anchoredPosition = new Vector2(-70.3f, 28.4f);
        button_B.anchoredPosition = new Vector2(-31.34f, 48.3f);
        joystick.is_hide = false;
    }
    /// <summary>
    /// Hides one button without setting b_hide_all, so showAll brings it back.
    /// </summary>
    public void hideButton_A(){
        button_A.anchoredPosition = new Vector2(2000, 0);
    }
    public void hideButton_B(){
        button_B.anchoredPosition = new Vector2(2000, 0);
    }

    void Update(){
        // While hidden, the knob position and is_hide flag are written again every frame, not only
        // once in hideAll.
        if (b_hide_all) {
            stick.anchoredPosition = new Vector2(-2000, 0);
            joystick.is_hide = true;
        }
    }
}
