/*
 * Base component that runs a subclass coroutine over its configured targets when a collider tagged
 * triggeredByTag enters its trigger. Targets are grouped by delay, and each distinct delay starts
 * its own coroutine.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Scripts.Utils;
using UnityEngine;

public abstract class OnTriggerMonoBehaviour : MonoBehaviour {
  [Serializable]
  public class Target {
    public GameObject gameObject;
    public float delay;
    public bool loop;

    [SuppressMessage("ReSharper", "UnusedMember.Global")]
    public Target(GameObject gameObject, float delay, bool loop) {
      this.gameObject = gameObject;
      this.delay = delay;
      this.loop = loop;
    }

    public override string ToString() {
      return string.Format(
        "[Target: gameObject={0}, delay={1}, loop={2}]", gameObject, delay, loop
      );
    }
  }

  public Target[] targets;

  public string triggeredByTag = GeneralInfo.TAG_PLAYER;

  protected abstract IEnumerator transformTargets(Target[] scriptTargets);

  public void OnTriggerEnter(Collider triggerCollider) {
    if (triggerCollider.gameObject.CompareTag(triggeredByTag)) {
      // For example, targets with delays 0, 2 and 2 start two coroutines: one now with one target,
      // and one after 2 seconds with two targets.
      foreach (var targetGroup in targets.GroupBy(t => t.delay)) {
        var delay = targetGroup.Key;
        var targetList = targetGroup.ToArray();
        // Zero-delay groups skip the wait coroutine and start in the same frame.
        if (delay == 0f) StartCoroutine(transformTargets(targetList));
        else StartCoroutine(transformTargets(delay, targetList));
      }
    }
  }

  protected IEnumerator transformTargets(float delay, Target[] targets) {
    yield return new WaitForSeconds(delay);
    // Yielding the nested coroutine keeps this wrapper running until the subclass transform
    // finishes.
    yield return StartCoroutine(transformTargets(targets));
  }
}
