/*
 * Plays the Animator's "Pressed" trigger on a left-button pointer press and raises the click event
 * 0.1 seconds later, so listeners run after the press animation starts; it does nothing unless the
 * button is interactable and active.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class AnimatedButton : UIBehaviour, IPointerDownHandler
{
	private Animator m_animator;

	public bool interactable = true;

	[Serializable]
	public class ButtonClickedEvent : UnityEvent {}

	[SerializeField]
	private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

	public AnimatedButton()
	{}

	protected override void Start(){
		base.Start();
		m_animator = GetComponent<Animator>();
	}

	public ButtonClickedEvent onClick
	{
		get { return m_OnClick; }
		set { m_OnClick = value; }
	}

	public virtual void OnPointerDown(PointerEventData eventData)
	{
		if (eventData.button != PointerEventData.InputButton.Left) return;
		if (!interactable) return;

		Press();
	}

	private void Press()
	{
		if (!IsActive())
			return;

		m_animator.SetTrigger("Pressed");

		// Invoke looks the method up by its name, so renaming InvokeOnClickAction without updating
		// this string stops the click.
		Invoke("InvokeOnClickAction",0.1f);
	}

	private void InvokeOnClickAction () {
		m_OnClick.Invoke();
	}
}
