namespace AnimationOrTween
{
    /// <summary>
    /// This enum defines the action to take when an event happens).
    /// </summary>

    public enum Trigger
    {
        /// <summary>
        /// Events that can start a tween or animation.
        /// </summary>
        OnClick,
        OnHover,
        OnPress,
        OnHoverTrue,
        OnHoverFalse,
        OnPressTrue,
        OnPressFalse,
        OnActivate,
        OnActivateTrue,
        OnActivateFalse,
        OnDoubleClick,
        OnSelect,
        OnSelectTrue,
        OnSelectFalse,
    }

    /// <summary>
    /// Direction the animation should play.
    /// </summary>

    public enum Direction : int
    {
        /// <summary>
        /// The sign gives the play direction; zero reverses whatever the current direction is.
        /// </summary>
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    /// <summary>
    /// What to do if the target game object happens to be disabled.
    /// </summary>

    public enum EnableCondition
    {
        /// <summary>
        /// Do nothing, leaving the object inactive.
        /// </summary>

        DoNothing,

        /// <summary>
        /// Enable the game object, then play the animation.
        /// </summary>

        EnableThenPlay,

        /// <summary>
        /// Play the animation even if the object is disabled.
        /// </summary>

        IgnoreDisabledState,
    };

    /// <summary>
    /// What to do after the tween has finished playing.
    /// </summary>

    public enum DisableCondition
    {
        /// <summary>
        /// Disables the object after the tween is done animating in reverse.
        /// Use when animating an object out.
        /// </summary>

        DisableAfterReverse = -1,

        /// <summary>
        /// Do not disable the object.
        /// </summary>

        DoNotDisable = 0,

        /// <summary>
        /// Disables the object after the tween is done animating forward.
        /// Use when animating an object in.
        /// </summary>

        DisableAfterForward = 1,
    };
}
