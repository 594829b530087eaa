/*
 * Keeps one lazily created activity that tracks its opened or closed state and passes tutorial
 * messages to a TutoGUI component found at /Canvas/TutoGUI. Call getInstance first so the activity
 * is registered, then use TypeTextMessage.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class TutorialActivity : Activity {
	protected static TutorialActivity _instance;
	public TutoGUI Tuto_GUI = null;
    public delegate void OnNotify();
    public static event OnNotify OnNotifyAction;

    public TutorialActivity()
    {
        
    }

    public static TutorialActivity getInstance()
	{
		
		if (_instance == null)
		{
			// AddComponent runs Awake straight away on this new active object, so Tuto_GUI is
			// already looked up before registration.
			_instance = new GameObject("TutorialActivity").AddComponent<TutorialActivity>();
			
 			ActivityManager.getInstance().register(_instance);
			Activity.moveToActivitiesGroup(_instance);
			
			ActivityManager.getInstance().addActivityToExceptionList(_instance);
		}
		return _instance;
	}
	
    public override bool init()
    {
		// Calling init again while opened or opening returns true and leaves the state alone.
		if(_state == Activity.State.OPENED || _state == Activity.State.OPENING)
			return true;
		
 		setState = Activity.State.OPENED;
		return true;
	}
	public override bool finish()
    {
		if(_state == Activity.State.CLOSED || _state == Activity.State.CLOSING)
			return true;
		
 		setState = Activity.State.CLOSED;
		return true;
	}


	void Awake()
    {
        Tuto_GUI = GameObject.Find("/Canvas/TutoGUI").GetComponent<TutoGUI>();
	}

	public void TypeTextMessage(string message, int character, string side = "left", bool b_hide = true, bool b_notify =false) {
		Tuto_GUI.TypeTextMessage(message, character, side, b_hide, b_notify);
	}

    public void Notify()
    {
        // Checking for null avoids an exception when no handler has subscribed.
        if (OnNotifyAction != null)
            OnNotifyAction();
    }

    public void setTutoGUI()
    {
        // Looks the GUI up again instead of relying on the reference from Awake, then shows it.
        Tuto_GUI = GameObject.Find("/Canvas/TutoGUI").GetComponent<TutoGUI>();
        Tuto_GUI.show();
    }
}
