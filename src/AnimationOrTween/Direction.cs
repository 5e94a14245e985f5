/*
 * Direction values for playing a tween or animation: reverse, toggle or forward.
 */
#pragma warning disable 414


namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
