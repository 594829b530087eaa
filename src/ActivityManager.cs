/*
 * Keeps one shared registry of activities, created lazily by getInstance, and closes them in bulk.
 * register and unregister keep the list free of duplicates, and finishAll calls finish on each
 * registered activity that is not closed, not passed in, and not on the never-closed list.
 */
using System.Collections.Generic;
using System;

public class ActivityManager
{

	protected List<Activity> _activities;
	
	// Those activities should never be closed - HUD, Transport Manager, etc..
	protected List<Activity> _activities_never_closed;
	
	/// <summary>
	/// Protected, so outside code obtains the shared instance through getInstance.
	/// </summary>
	protected ActivityManager()
	{
		_activities = new List<Activity>();
		_activities_never_closed = new List<Activity>();
	}
	
	
	protected static ActivityManager _instante = null;
	
	public static ActivityManager getInstance()
	{
		if(_instante == null)
		{
			_instante = new ActivityManager();
		}
		
		return _instante;
	}
	
	
	public void register(Activity activity)
	{
		// Contains uses Activity.Equals, which compares ids, so registering the same activity
		// twice is ignored.
		if(!_activities.Contains(activity))
		{
			_activities.Add(activity);	
		}
	}
	
	
	public void unregister(Activity activity)
	{
		if(_activities.Contains(activity))
		{
			_activities.Remove(activity);	
		}
	}
	
	
	public void finishAll(params Activity[] exceptions)
	{
        List<Activity> exception_list = new List<Activity>(exceptions);

		foreach(Activity activity in _activities)
		{
			if(!exception_list.Contains(activity) && (!activity.state.Equals(Activity.State.CLOSED)) && !_activities_never_closed.Contains(activity))
			{
				activity.finish();
			}
		}
	}
	
	
	public void addActivityToExceptionList(Activity activity)
	{
		if(!_activities_never_closed.Contains(activity))
		{
			_activities_never_closed.Add(activity);	
		}
	}
	
	
	public void removeActivityFromExceptionList(Activity activity)
	{
		if(_activities_never_closed.Contains(activity))
		{
			_activities_never_closed.Remove(activity);	
		}
	}
	
}
