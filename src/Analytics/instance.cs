/*
 * Gives lazy access to one analytics object that combines the GameAnalytics and Google backends.
 */
using Analytics.Combined;
using UnityEngine;
using Analytics.GameAnalytics;
using Analytics.Google;

namespace Analytics {
	public static class instance
	{
		static IAnalytics _instance;
		public static IAnalytics get {
			get {
				// The first read builds the combined object and later reads return that same one.
				if (_instance == null) {
					_instance = new Analytics.Combined.Analytics(
						new IAnalytics[] {
							new GameAnalytics.Analytics(), 
							new Google.Analytics()
						}
					);
				}
				return _instance;
			}
		}
	}
}
