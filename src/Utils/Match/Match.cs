using System;
using System.Collections.Generic;

namespace Utils.Match {
  /// <summary>
  /// Picks a result by the runtime type of a value:
  /// Match.match(value).returning&lt;R&gt;().when((A a) => ...).when((B b) => ...).get().
  /// </summary>
  public static class Match {
    public static Matching<Base> match<Base>(Base value) where Base : class {
      return new Matching<Base>(value);
    }

    public class Matching<Base> where Base : class {
      private readonly Base value;

      internal Matching(Base value) {
        this.value = value;
      }

      public IMatcher<Base, Return> returning<Return>() {
        return new Matcher<Base, Return>(value);
      }
    }

    /// <summary>
    /// Cases are tried in the order they were added; the first whose type fits wins.
    /// </summary>
    private class Matcher<Base, Return> : IMatcher<Base, Return> where Base : class {
      private readonly Base value;
      private readonly List<KeyValuePair<Type, Func<Base, Return>>> cases = new List<KeyValuePair<Type, Func<Base, Return>>>();

      public Matcher(Base value) {
        this.value = value;
      }

      public IMatcher<Base, Return> @when<T>(Func<T, Return> onMatch) where T : class, Base {
        cases.Add(new KeyValuePair<Type, Func<Base, Return>>(typeof(T), v => onMatch((T) v)));
        return this;
      }

      public Return get() {
        return getOrElse(() => { throw new MatchException(value); });
      }

      public Return getOrElse(Func<Return> elseFunc) {
        foreach (var matchCase in cases) {
          if (matchCase.Key.IsInstanceOfType(value)) return matchCase.Value(value);
        }
        return elseFunc();
      }
    }
  }

  public class MatchException : Exception {
    public MatchException(object value) : base("Nothing matched " + value) {
    }
  }
}
