/*
 * Two cubes move by (-2,2,0) from where they start over one second and back, forever; one uses the
 * DOMove shortcut, the other a generic getter/setter tween.
 */
using DG.Tweening;
using UnityEngine;

public class Basics : MonoBehaviour
{
	public Transform cubeA;
	public Transform cubeB;

	void Start ()
	{
		DOTween.Init(recycleAllByDefault: false, useSafeMode: true, logBehaviour: LogBehaviour.ErrorsOnly);

		cubeA.DOMove(new Vector3(-2,2,0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
		DOTween.To(()=>cubeB.position, x=> cubeB.position = x, new Vector3(-2,2,0), 1).SetRelative().SetLoops (-1, LoopType.Yoyo);
	}
}
