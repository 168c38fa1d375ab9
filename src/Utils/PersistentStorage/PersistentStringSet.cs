/*
 * A string set mirrored in PlayerPrefs under a single key. It is loaded once at construction by
 * splitting the stored value on '|', and it is rewritten and saved immediately whenever Add or
 * Remove actually changes it. Add, Contains and Remove lock the backing set.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Utils;
using UnityEngine;

namespace Utils.PersistentStorage {
  internal class PersistentStringSet : IEnumerable<string> {
    private const char SEPARATOR_CHAR = '|';
    private const string SEPARATOR_STR = "|";

    private readonly string prefName;
    private readonly HashSet<string> backing = new HashSet<string>();

    public PersistentStringSet(string prefName) {
      this.prefName = prefName;
      var stored = PlayerPrefs.GetString(prefName, string.Empty);
      // A stored empty string is treated as an empty set, because splitting it would otherwise add
      // one empty item.
      if (stored != string.Empty) {
        foreach (var item in stored.Split(SEPARATOR_CHAR)) {
          backing.Add(item);
        }
      }
    }

    IEnumerator IEnumerable.GetEnumerator() {
      return GetEnumerator();
    }

    public bool Add(string item) {
      var added = false;
      lock (backing) {
        added = backing.Add(item);
        // Only writes to storage when the set changed, so adding a duplicate costs nothing.
        if (added) save();
      }

      return added;
    }

    public bool Contains(string item) {
      lock (backing) {
        return backing.Contains(item);
      }
    }

    public bool Remove(string item) {
      bool removed;
      lock (backing) {
        removed = backing.Remove(item);
        if (removed) save();
      }

      return removed;
    }

    private void save() {
      // Stores the whole set joined by '|', for example {"a","b"} becomes "a|b". The order follows
      // the HashSet's order.
      PlayerPrefsExts.SetStringAndSave(prefName, string.Join(SEPARATOR_STR, backing.ToArray()));
    }

    public IEnumerator<string> GetEnumerator() {
      return backing.GetEnumerator();
    }
  }
}
