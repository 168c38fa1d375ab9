/*
 * When triggered, turns each target from its current rotation by the Euler offset in rotation,
 * slerping with time as the duration argument.
 */
using System.Collections;
using UnityEngine;
using Scripts.Utils;

public class RotateOnTrigger : OnTriggerMonoBehaviour {
	public Vector3 rotation;
    public int time = 1000;

	override protected IEnumerator transformTargets( OnTriggerMonoBehaviour.Target[] scriptTargets ) {
        Quaternion quaternionRotation = Quaternion.Euler( rotation );
        return TransformUtils.transformCoroutine( scriptTargets, time,
                target => target.transform.rotation,
                r => r * quaternionRotation,
                (target, from, to, delta) => target.transform.rotation = Quaternion.Slerp( from, to, delta ) );
	}

}
