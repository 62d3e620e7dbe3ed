/*
 * Moves the target up while rotating it, then squashes it, with a relative X move spanning both
 * steps; the sequence plays four times, yoyo.
 */
using DG.Tweening;
using UnityEngine;

public class Sequences : MonoBehaviour
{
	public Transform target;

	void Start ()
	{
		var mySequence = DOTween.Sequence();

		mySequence.Append(target.DOMoveY(2, 1));
		mySequence.Join(target.DORotate(new Vector3(0, 135, 0), 1));
		mySequence.Append(target.DOScaleY(0.2f, 1));
		mySequence.Insert(0, target.DOMoveX(4, mySequence.Duration()).SetRelative());
		mySequence.SetLoops (4, LoopType.Yoyo);
	}
}
