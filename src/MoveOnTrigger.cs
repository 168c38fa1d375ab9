/*
 * When triggered, moves every target by distanceToMove over `time`, using TransformUtils to run
 * the interpolation. Each step uses Vector3.Slerp between the start and end positions. Slerp
 * treats positions as directions from the origin, so its path curves, and any axis with an offset
 * below TOLERANCE is pinned to its start value so it does not drift.
 */
using System;
using System.Collections;
using Scripts.Utils;
using UnityEngine;

public class MoveOnTrigger : OnTriggerMonoBehaviour
{
	public const float TOLERANCE = 0.0001f;
	public int time = 1000;
    public Vector3 distanceToMove;

    protected override IEnumerator transformTargets(Target[] scriptTargets)
    {
        return TransformUtils.transformCoroutine(
            scriptTargets,
            time,
            target => target.transform.position,
            position => position + distanceToMove,
            (target, start, end, delta) =>
            {
                var currentPosition = Vector3.Slerp(start, end, delta);
				if (Math.Abs(distanceToMove.x) < TOLERANCE)
				{
					currentPosition.x = start.x;
				}
				if (Math.Abs(distanceToMove.y) < TOLERANCE)
				{
					currentPosition.y = start.y;
				}
				if (Math.Abs(distanceToMove.z) < TOLERANCE)
				{
					currentPosition.z = start.z;
				}
                target.transform.position = currentPosition;
            });
    }
}
