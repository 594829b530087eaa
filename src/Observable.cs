/// <summary>
/// Something that notifies an attached Observer.
/// </summary>
public interface Observable
{
	void attach(Observer observer);
	void dettach(Observer observer);
	void notify();
}
