// Stand-in for Google Analytics (GoogleAnalyticsV4, EventHitBuilder): prints sessions, screens and events
// to the console instead of sending them.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public void StartSession() { Console.WriteLine("Analytics: session start"); }
	public void StopSession() { Console.WriteLine("Analytics: session stop"); }
	public void LogScreen(string title) { Console.WriteLine("Analytics: screen " + title); }

	// Fields never set are left out.
	public void LogEvent(EventHitBuilder builder)
	{
		List<string> parts = new List<string> { builder.category, builder.action };
		if (builder.label != null) parts.Add(builder.label);
		if (builder.value.HasValue) parts.Add(builder.value.Value.ToString());
		Console.WriteLine("Analytics: event " + string.Join("/", parts));
	}
}

public class EventHitBuilder
{
	internal string category = "", action = "", label;
	internal long? value;

	public EventHitBuilder SetEventCategory(string category) { this.category = category; return this; }
	public EventHitBuilder SetEventAction(string action) { this.action = action; return this; }
	public EventHitBuilder SetEventLabel(string label) { this.label = label; return this; }
	public EventHitBuilder SetEventValue(long value) { this.value = value; return this; }
}
