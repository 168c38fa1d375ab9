/*
 * Type-based matcher contract: when<T> registers a handler for a subtype of Base and returns the
 * matcher for chaining; get or getOrElse then yields the result.
 */
using System;

namespace Utils.Match {
  public interface IMatcher<in Base, Return> where Base : class {
    IMatcher<Base, Return> @when<T>(Func<T, Return> onMatch) where T : class, Base;

    /// <exception cref="MatchException">Nothing was matched.</exception>
    Return get();
    Return getOrElse(Func<Return> elseFunc);
  }
}
