using UnityEngine;

/// <summary>
/// Lazily created singleton activity that keeps the match scene's templates. init takes the /Templates
/// object under itself; the pools spawn copies of its inactive children.
/// </summary>
public class TemplatesActivity : Activity {
	protected static TemplatesActivity _instance;

	public static TemplatesActivity getInstance()
	{
		if (_instance == null)
		{
			_instance = new GameObject("TemplatesActivity").AddComponent<TemplatesActivity>();
			ActivityManager.getInstance().register(_instance);
			Activity.moveToActivitiesGroup(_instance);
			ActivityManager.getInstance().addActivityToExceptionList(_instance);
		}
		return _instance;
	}

	public override bool init()
	{
		if(_state == Activity.State.OPENED || _state == Activity.State.OPENING)
			return true;

		GameObject.Find("/Templates").transform.SetParent(transform);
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

	public GameObject getTemplateGObyName(string template_name)
	{
		return transform.FindChildByName(template_name).gameObject;
	}
}
