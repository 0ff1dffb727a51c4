namespace AnimationOrTween
{
	/// <summary>
	/// Direction the tween should play.
	/// </summary>

	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Condition for disabling the game object after the tween is done.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Do not disable the game object after playing.
		/// </summary>

		DoNotDisable = 0,

		/// <summary>
		/// Disable the game object when done, if the last tween was in forward mode, effectively hiding it.
		/// </summary>

		DisableAfterForward = 1,

		/// <summary>
		/// Disable the game object when done, if the last tween was in reverse, effectively hiding it.
		/// </summary>

		DisableAfterReverse = -1,
	}

	/// <summary>
	/// What to do with the enabled state of the script on this game object when the tween is done.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Do nothing, but still active while the tween is playing.
		/// </summary>

		DoNothing = 0,

		/// <summary>
		/// Enable the script(s) after the object is done playing.
		/// </summary>

		EnableThenPlay = 1,
	}

	/// <summary>
	/// How the tween gets triggered.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// Play the tween when OnClick() event gets received.
		/// </summary>

		OnClick = 0,

		/// <summary>
		/// Play the tween when OnHover() event gets received.
		/// </summary>

		OnHover = 1,

		/// <summary>
		/// Play the tween when OnPress() event gets received.
		/// </summary>

		OnPress = 2,

		/// <summary>
		/// Play the tween when OnHover(true) event gets received.
		/// </summary>

		OnHoverTrue = 3,

		/// <summary>
		/// Play the tween when OnHover(false) event gets received.
		/// </summary>

		OnHoverFalse = 4,

		/// <summary>
		/// Play the tween when OnPress(true) event gets received.
		/// </summary>

		OnPressTrue = 5,

		/// <summary>
		/// Play the tween when OnPress(false) event gets received.
		/// </summary>

		OnPressFalse = 6,

		/// <summary>
		/// Play the tween when OnActivate() event gets received.
		/// </summary>

		OnActivate = 7,

		/// <summary>
		/// Play the tween when OnActivate(true) event gets received.
		/// </summary>

		OnActivateTrue = 8,

		/// <summary>
		/// Play the tween when OnActivate(false) event gets received.
		/// </summary>

		OnActivateFalse = 9,

		/// <summary>
		/// Play the tween when OnDoubleClick() event gets received.
		/// </summary>

		OnDoubleClick = 10,

		/// <summary>
		/// Play the tween when OnSelect() event gets received.
		/// </summary>

		OnSelect = 11,

		/// <summary>
		/// Play the tween when OnSelect(true) event gets received.
		/// </summary>

		OnSelectTrue = 12,

		/// <summary>
		/// Play the tween when OnSelect(false) event gets received.
		/// </summary>

		OnSelectFalse = 13,
	}
}
