using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Utils.PersistentStorage {
  /// <summary>
  ///   Completes a task that can be persisted between app launches. Think of in-app purchases and stuff like that.
  ///   
  ///   At any point of program execution string an item will be in one of the following states:
  ///     * about to complete (itemsToComplete)
  ///     * in completion (itemsInCompletion)
  ///     * completed (completedItems)
  ///   
  ///   Items are not marked as complete when app is closed. They will start executing again when the app starts.
  ///   Note that items starting in completion will not be started, you have to call startCompletion manually.
  ///   
  ///   The item is removed from all persistent stores only when the method completed is called.
  /// </summary>
  internal class PersistentCompleter {
    public readonly string name;

    private readonly PersistentStringSet completedItems;
    private readonly PersistentStringSet itemsToComplete;
    private readonly Action<PersistentCompleter, string> completionAction;

    public PersistentCompleter(
      string name, Action<PersistentCompleter, string> completionAction
    ) {
      this.completionAction = completionAction;
      this.name = name;
      completedItems = new PersistentStringSet("persistent_storage_" + name + "_completed");
      itemsToComplete = new PersistentStringSet("persistent_storage_" + name + "_in_completion");
    }

    /// <summary>
    /// This set lives only in memory. After a relaunch, every stored pending item counts as not
    /// running, and startCompletion runs it again.
    /// </summary>
    private readonly HashSet<string> itemsInCompletion = new HashSet<string>();

    public void add(string item) {
      // Completed and running items are ignored. A pending item that is not running is re-added,
      // which does nothing, and is then started.
      if (completedItems.Contains(item) || itemsInCompletion.Contains(item)) return;
      itemsToComplete.Add(item);
      startCompletion();
    }

    /// <summary>
    /// Once the item is in the completed store, later add calls with it are ignored, across
    /// launches as well.
    /// </summary>
    public void completed(string item) {
      itemsToComplete.Remove(item);
      itemsInCompletion.Remove(item);
      completedItems.Add(item);
    }

    /// <summary>
    /// The item stays in the pending store, so the next startCompletion call retries it.
    /// </summary>
    public void completionFailed(string item) {
      itemsInCompletion.Remove(item);
    }

    public void startCompletion() {
      // The loop works on a copy because completionAction may call completed, which changes the
      // pending set.
      foreach (var item in itemsToComplete.ToArray()) {
        // HashSet.Add returns false for a running item, so each item has at most one completion in
        // flight.
        if (itemsInCompletion.Add(item)) completionAction(this, item);
      }
    }
  }
}
