/// <summary>
/// Receives the notifications of the Observable it is attached to.
/// </summary>
public interface Observer
{
	void setObservable(Observable observable);
	void update(Observable observable);
}
