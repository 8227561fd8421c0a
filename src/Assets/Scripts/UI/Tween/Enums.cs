namespace AnimationOrTween
{
	/// <summary>
	/// Tween starting trigger. You can extend the enumerator as you see fit.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// Values are implicit, counting from 0 in order. Inserting a member shifts every later
		/// value, including stored ones.
		/// </summary>
		OnClick,			// 0
		OnHover,			// 1
		OnPress,			// 2
		OnHoverTrue,		// 3
		OnHoverFalse,		// 4
		OnPressTrue,		// 5
		OnPressFalse,		// 6
		OnActivate,			// 7
		OnActivateTrue,		// 8
		OnActivateFalse,	// 9
		OnDoubleClick,		// 10
		OnSelect,			// 11
		OnSelectTrue,		// 12
		OnSelectFalse,		// 13
	};

	/// <summary>
	/// Direction the animation will play in relation to the item's current state.
	/// </summary>

	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	};

	/// <summary>
	/// Condition that must be met before the OnDisable notification will result in the game object getting disabled.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Uses the same signs as Direction: -1 for reverse, 1 for forward and 0 for neither.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	};

	/// <summary>
	/// Applies only when the direction is "Forward" -- it determines what to do if the Animation component is disabled.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// DoNothing is 0, so it is the value of any field left unset.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
	};
}
