/*
 * Animates trigger targets over time. It captures each target's start value, derives an end value
 * from it, and calls the action every frame with a progress fraction, then once more with exactly
 * 1. If any target loops, the start and end arrays swap and the cycle runs again indefinitely.
 * Non-looping targets are only driven during the first cycle.
 */
using System;
using System.Collections;
using Scripts.Utils;
using UnityEngine;
using Utils;

namespace Scripts.Utils {
  public static class TransformUtils {
    public delegate void TransformAction<in T>(GameObject target, T start, T end, float timePassed);

    public static IEnumerator transformCoroutine<T>(
      OnTriggerMonoBehaviour.Target[] targets, int transformSpeedMs, Func<GameObject, T> startFunc,
      Func<T, T> endFunc, TransformAction<T> transformAction
    ) {
      // Converts milliseconds to seconds, so 500 becomes 0.5.
      var transformSpeed = transformSpeedMs / 1000f;
      // initial values
      var starts = targets.map(t => startFunc(t.gameObject));
      var ends = starts.map(endFunc);

      var invoke = true;
      var firstInvocation = true;
      while (invoke) {
        var startTime = Time.time;
        var endTime = (startTime + transformSpeed);
        var hasLoop = false;
        // main time/life cycle
        while (Time.time <= endTime) {
          // Elapsed time as a fraction of the duration; with 0.5 s duration, 0.25 s in gives 0.5.
          var timePassed = ((Time.time - startTime) / transformSpeed);
          hasLoop = invokeTransformAction(
            targets, transformAction, starts, hasLoop, firstInvocation, ends, timePassed
          );
          yield return null;
        }

        // edge time/life cycle
        invokeTransformAction(
          targets, transformAction, starts, hasLoop, firstInvocation, ends, 1
        );

        firstInvocation = false;

        // Swapping start and end makes looping targets move back and forth between the two values.
        if (hasLoop) {
          // easy swap
          var tmp = starts;
          starts = ends;
          ends = tmp;
        }
        else invoke = false;
      }
    }

    private static bool invokeTransformAction<T>(
      OnTriggerMonoBehaviour.Target[] targets, TransformAction<T> transformAction,
      T[] starts, bool hasLoop, bool firstInvocation, T[] ends, float timePassed
    ) {
      // targets, starts and ends are parallel arrays indexed by j.
      for (var j = 0; j < starts.Length; j++) {
        var scriptTarget = targets[j];
        // hasLoop becomes true once any target loops and stays true for the rest of the cycle.
        if (!hasLoop && scriptTarget.loop) hasLoop = true;

        // After the first cycle, only looping targets are updated.
        if (!scriptTarget.loop && !firstInvocation) continue;

        var start = starts[j];
        var end = ends[j];
        // invoke with current transform
        transformAction(scriptTarget.gameObject, start, end, timePassed);
      }
      return hasLoop;
    }
  }
}
