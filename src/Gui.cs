using UnityEngine;

/// <summary>
/// Base of every panel. Shows and hides through the CanvasGroup on its object and never deactivates
/// the object itself, so a hidden panel still gets Start and Update.
/// </summary>
public class Gui : MonoBehaviour
{
	public bool is_visible;

	public virtual void show()
	{
		setVisible(true);
	}

	public virtual void hide()
	{
		setVisible(false);
	}

	void setVisible(bool visible)
	{
		is_visible = visible;
		CanvasGroup group = GetComponent<CanvasGroup>();
		group.alpha = visible ? 1 : 0;
		group.interactable = visible;
		group.blocksRaycasts = visible;
	}
}
