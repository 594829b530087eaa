/*
 * Shows tutorial dialog: a character portrait slides in, the message is typed one letter at a time
 * into a fading box, and the portrait may slide out afterwards. Only one message types at a time;
 * a different message that arrives meanwhile waits and is typed next, and a finished message can
 * notify the tutorial.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TutoGUI : Gui {

	public Text Dialog_text;
	public Text end_tuto_text;
	public CanvasGroup box_dialog;
	public GameObject character_icon_dialog;
	public GameObject Character_dialog;
	public GameObject hand;
	public GameObject end_tuto_btn;
	public Sprite[] characters;
	public MatchController match_controller;

	private bool b_typing_text = false;
	private string text_for_type = string.Empty;

	public TutoGUI()
	{
	}

	public void show()
	{
		base.show();
		Character_dialog.SetActive(false);
		// y -320 keeps the portrait off its shown spot at 235, where TypeTextMessage slides it in.
		character_icon_dialog.GetComponent<RectTransform>().anchoredPosition = new Vector2(135f,-320f);

		hand.SetActive(false);

		if(match_controller.b_tuto)
		{
			end_tuto_btn.SetActive(true);
			end_tuto_text.text = Language.Get("end_tuto").ToUpper();	
		}
		else
		{
			end_tuto_btn.SetActive(false);
		}
	}

	public void hide()
	{
		base.hide();
	}
		
	private void Awake()
	{
		base.hide();
	}
		
	public void TypeTextMessage(string message, int character, string side = "left",  bool b_hide= true, bool b_notify = false)
	{
		if (!b_typing_text)
		{
			text_for_type = message;

			character_icon_dialog.GetComponent<Image>().sprite = characters[character];

			// Portraits after index 4 are mirrored.
			if (character > 4)
				character_icon_dialog.transform.localScale = new Vector3(-1f,1f,1f);
			else
				character_icon_dialog.transform.localScale = new Vector3(1f,1f,1f);
			

			if (!Character_dialog.activeSelf)
			{
				character_icon_dialog.GetComponent<RectTransform>().anchoredPosition = new Vector2(135f,-320f);

				LeanTween.move(character_icon_dialog.GetComponent<RectTransform>(), new Vector2(135f,235f), 0.5f).setEase(LeanTweenType.easeOutBack);

				Character_dialog.SetActive(true);
			}

			LeanTween.value(gameObject, setAlpha, 0f,1f, 0.3f);


			Dialog_text.text = string.Empty;
			if (side == "left")
			{
				transform.localScale = new Vector3(1f,1f,1f);

				Dialog_text.transform.localScale =  new Vector3(1f,1f,1f);

				Dialog_text.alignment = TextAnchor.MiddleLeft;

			}
			else
			{
				// Any side other than left mirrors the whole panel; mirroring the text again keeps
				// it readable, aligned right.
				transform.localScale = new Vector3(-1f,1f,1f);

				Dialog_text.transform.localScale =  new Vector3(-1f,1f,1f);

				Dialog_text.alignment = TextAnchor.MiddleRight;
				
			}
				

			StartCoroutine(TypeText(message, b_hide, b_notify));
		}
		else if (message != text_for_type)
		{
			// The same message arriving while it is being typed is dropped.
			StartCoroutine(WaitForTypingText(message, character, side, b_hide, b_notify));
		}
	}

	private IEnumerator WaitForTypingText(string message, int character, string side = "left", bool b_hide = true, bool b_notify = false)
	{
		while (b_typing_text)
		{
			yield return new WaitForEndOfFrame();
		}

		// Waiting copies resume in turn on the same frame: the first starts typing and sets the
		// flag at once, so the rest wait again, and a copy whose text is now showing is dropped.
		if (message != text_for_type)
		{
			TypeTextMessage(message, character, side, b_hide, b_notify);
		}
	}

	private IEnumerator TypeText(string message, bool b_hide= true, bool b_notify = false)
	{
		b_typing_text = true;

		int count = 0;

		// Timing is a 0.5 s delay, about 0.05 s per letter, a 2 s hold and a 0.5 s fade, so a
		// 20-letter message keeps the flag set for about 4 s.
		yield return new WaitForSeconds(0.5f);

		foreach (char letter in message.ToCharArray())
		{
			Dialog_text.text += letter;

			float ini_time = Time.time;

			while(Time.time - ini_time < 0.05f)
			{
				yield return new WaitForEndOfFrame();
			}

			count++;

		}


		yield return new WaitForSeconds(2f);

		LeanTween.value(gameObject, setAlpha, 1f,0f, 0.3f);

		if (b_hide)
		{
			LeanTween.move(character_icon_dialog.GetComponent<RectTransform>(), new Vector2(135f,-320f), 0.5f).setEase(LeanTweenType.easeInBack);
		}

		yield return new WaitForSeconds(0.5f);

		// The flag clears only after the fade, so the next message can't start while the box is
		// fading.
		b_typing_text = false;

		if (b_hide)
		{
			Character_dialog.SetActive(false);
		}

		if (b_notify)
		{
			TutorialActivity.getInstance().Notify();
		}
	}

	void setAlpha(float val)
	{
		box_dialog.alpha = val;
	}

	public void EndTutorial()
	{
		Analytics.GetInstance().SendEvent("end_tutorial", "step "+match_controller.tuto_step);
		// The event reports the step reached before tuto_step is set to 20 and the match
		// controller is notified.
		match_controller.tuto_step = 20;
		match_controller.TutorialNotify();

		hide();
	}
}
