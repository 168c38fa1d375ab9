/*
 * Takes Unity log callbacks for the GameAnalytics backend and ignores them.
 */
using UnityEngine;

namespace Analytics.GameAnalytics {
	public class Quality : IQuality {
		public void logHandler(string logString, string stackTrace, LogType type) {
		}
	}
}
