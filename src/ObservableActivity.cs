using System;
using UnityEngine;

/**
 * This is a activity that knows how to notify subscribers/observers of it
 * */
public abstract class ObservableActivity : Activity, Observable
{
	/// <summary>
	/// Holds one observer only; attach replaces any earlier one.
	/// </summary>
	private Observer _observer;
	
	public virtual void attach(Observer observer)
	{
		_observer = observer;
		_observer.setObservable(this);
	}
	
	public virtual void dettach(Observer observer)
	{
		// Throws if no observer is attached.
		if(_observer.Equals(observer))
		{
			_observer = null;
		}
	}
	
	/// <summary>
	/// Any exception from the observer, including a missing observer, is swallowed.
	/// </summary>
	public virtual void notify()
	{
		try
		{
			_observer.update(this);
		}
		catch(Exception)
		{

		}
	}
	
}
