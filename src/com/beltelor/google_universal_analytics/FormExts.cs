/*
 * WWWForm helpers: add skips null values, enforces an optional length limit, and then adds the
 * field under its googleName.
 */
using System;
using UnityEngine;

namespace com.beltelor.google_universal_analytics {
  static class FormExts {
    internal static void add(
      this WWWForm form, string argName, string value, string googleName, int maxLength = 0
    ) {
      if (value == null) return;
      checkLength(value, argName, maxLength);
      form.AddField(googleName, value);
    }

    internal static void checkLength(this string value, string argName, int maxLength) {
      // A maxLength of 0 means no limit. With maxLength 5, the 6-character value "abcdef" throws
      // an exception naming argName.
      if (maxLength != 0 && value.Length > maxLength) {
        throw new ArgumentException(
          string.Format("length cannot exceed {0} bytes!", maxLength), argName
        );
      }
    }
  }
}
