// Stand-in for NGUI's UITweener: plays a tween one way and tells the receiver when it has finished.
using UnityEngine;

namespace AnimationOrTween
{
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
}

public class UITweener : MonoBehaviour
{
	public AnimationOrTween.Direction direction = AnimationOrTween.Direction.Forward;
	public GameObject eventReceiver;

	// The tween ends at once: the direction is kept and OnTweenFinished(this) is sent.
	public void Play(bool forward)
	{
		direction = forward ? AnimationOrTween.Direction.Forward : AnimationOrTween.Direction.Reverse;
		GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
		receiver.SendMessage("OnTweenFinished", this);
	}
}
