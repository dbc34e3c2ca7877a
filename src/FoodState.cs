/// <summary>
/// Names four character states, numbered 0 to 3: idle, feed, pressed and complete.
/// </summary>
public enum FoodState
{
	CharStateIdle = 0,
	CharStateFeed = 1,
	CharStatePressed = 2,
	CharStateComplete = 3
}
