using System;
using UnityEngine;


/**
 * This class indentify what we describe as Activity. 
 * 
 * An activity can be any kind of Gui for example. 
 * */ 
public abstract class Activity : MonoBehaviour
{
	public enum Condition {RUNNING, FROZEN};

	/** 
     * This enum indentify the state of an activity 
     * */
	public enum State {OPENING, OPENED, CLOSING, CLOSED};


	/// <summary>
	/// Shared by every Activity subclass, so ids are unique across all activities, not per type.
	/// </summary>
	protected static int _count = 0;
	
	protected Condition _condition;

	protected State _state = State.CLOSED;
	public State state {get{return _state;}}

	public Condition condition {get{return _condition;}}
	
	/// <summary>
	/// Setting through these keeps the inspector strings iState and iCondition in step with the
	/// enums.
	/// </summary>
	protected State setState{get{return _state;} set{_state  = value; iState = _state.ToString();}}
	protected Condition setCondition{get{return _condition;} set{_condition = value; iCondition = _condition.ToString();}}

	/// <summary>
	/// Each new instance takes the next counter value; Equals compares by this id.
	/// </summary>
	protected int _id = _count++;
	public int id {get{return _id;}}
	
	/// <summary>
	/// Mirror of _state for the inspector; starts as "CLOSED" to match the default state.
	/// </summary>
	public string iState = "CLOSED";
	public string iCondition = "RUNNING";
	
	/// <summary>
	/// Hides the Unity object name and returns the concrete type name instead.
	/// </summary>
	public string name{get{return this.GetType().ToString();}}

	// Move the Activity to the Activities game object
	public static void moveToActivitiesGroup(Activity activity)
	{
		GameObject box = GameObject.Find("Activities");
		if(box == null)
		{
			box = new GameObject("Activities");	
		}

		// Creates the "Activities" holder object on first use, so the call never fails for a
		// missing parent.
		activity.transform.parent = box.transform;
	}
	
	
	/**
	 * Must be called to initialize the activity
	 * 
	 * Returns false if the init action is denied. True otherwise.
	 * */
	public virtual bool init()
	{
		// Opening twice is refused; a CLOSING activity may be reopened.
		if(_state == State.OPENED || _state == State.OPENING)
		{
			// Activity is already opened or being opened.
			// Let's not do anything
			return false;
		}

		// Otherwise, it can be closed or be being closedthat it can be opened!
		setState = State.OPENING;

		return true;
	}
	
	
	/**
	 * Must be called to finsh the Activity
	 * 
	 * Returns false if the finish action is denied. True otherwise */
	public virtual bool finish()
	{
		// Closing twice is refused; an OPENING activity may be closed.
		if(_state == State.CLOSING || _state == State.CLOSED)
		{
			// The activity is already closed or closing.
			// Let's not do anything
			return false;
		}
		
		// Otherwise, it can be opened or is being opened that it can be closed!
		setState = State.CLOSING;

		return true;
	}

	public virtual void freeze()
	{
		setCondition = Condition.FROZEN;
	}
	
	public virtual void unfreeze()
	{
		setCondition = Condition.RUNNING;
	}
	
	
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        Activity other = obj as Activity;
        // The cast to object skips Unity's overloaded == so only a failed cast counts as null.
        if ((object)other == null)
        {
            return false;
        }
        else
            return _id.Equals(other.id);
        
    }

	/// <summary>
	/// Two equal activities can still hash differently, so hashed collections will not treat them
	/// as the same key.
	/// </summary>
	public override int GetHashCode()
    {
        return base.GetHashCode();
    }
	
	
}
