using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs actions queued from any thread on the main thread, in the next Update.
/// </summary>
public class Loom : MonoBehaviour {
  private static Loom current;
  private static readonly List<Action> queued = new List<Action>();

  /// <summary>
  /// Made on first use, which must be on the main thread, and kept between scenes.
  /// </summary>
  public static Loom Current {
    get {
      if (current == null) {
        var go = new GameObject("Loom");
        go.tag = GeneralInfo.TAG_KEEP_BETWEEN_SCENES;
        DontDestroyOnLoad(go);
        current = go.AddComponent<Loom>();
      }
      return current;
    }
  }

  public static void QueueOnMainThread(Action action) {
    lock (queued) {
      queued.Add(action);
    }
  }

  void Update() {
    Action[] actions;
    lock (queued) {
      actions = queued.ToArray();
      queued.Clear();
    }
    foreach (var action in actions) {
      action();
    }
  }
}
