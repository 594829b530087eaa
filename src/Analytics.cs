/// <summary>
/// Lazily created singleton that wraps the GoogleAnalyticsV4 component on the "Main" GameObject and
/// forwards screens and events to it. The private constructor looks that component up and starts a
/// session, so the first GetInstance call needs a "Main" object carrying the component in the
/// loaded scene. Every screen name and event category gets ApplicationName and ": " put in front,
/// and the SendEvent overloads differ only in whether a label and a value are set on the hit.
/// </summary>
public class Analytics
{
	private readonly GoogleAnalyticsV4 googleAnalytics;
	private string ApplicationName = "WIF";
	
	private Analytics() {
		googleAnalytics = UnityEngine.GameObject.Find("Main").GetComponent<GoogleAnalyticsV4>();
		Begin();
	}	
	protected static Analytics instance = null;
	
	public static Analytics GetInstance()
	{  
		// Built on the first call and reused after that, so the session is started only once per
		// instance.
		if (instance == null)
		{
			instance = new Analytics();
		}
		
		return instance;
	}
	
	public void Begin()
	{
		googleAnalytics.StartSession();
	}
	
	public void Stop()
	{
		googleAnalytics.StopSession();	
	}
	
	public void SendScreen(string screen)
	{
		googleAnalytics.LogScreen(ApplicationName + ": " + screen);
	}
	
	public void SendEvent(string category, string action, string label, int value)
	{
		// Example: category "Shop" is sent as "WIF: Shop"; action and label are sent unchanged.
		category = ApplicationName + ": " + category;
		googleAnalytics.LogEvent(
		new EventHitBuilder()
		.SetEventCategory(category)
		.SetEventAction(action)
		.SetEventLabel(label)
		.SetEventValue(value));
	}
	
	public void SendEvent(string category, string action, int value)
	{
		category = ApplicationName + ": " + category;
		googleAnalytics.LogEvent(
		new EventHitBuilder()
		.SetEventCategory(category)
		.SetEventAction(action)
		.SetEventValue(value));
	}
	
	public void SendEvent(string category, string action, string label)
	{
		category = ApplicationName + ": " + category;
		googleAnalytics.LogEvent(
		new EventHitBuilder()
		.SetEventCategory(category)
		.SetEventAction(action)
		.SetEventLabel(label));
	}	
	
	public void SendEvent(string category, string action)
	{
		category = ApplicationName + ": " + category;
		googleAnalytics.LogEvent(
		new EventHitBuilder()
		.SetEventCategory(category)
		.SetEventAction(action));
	}		
}
