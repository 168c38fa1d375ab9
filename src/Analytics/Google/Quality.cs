/*
 * Takes Unity log callbacks for the Google backend and ignores them.
 */
using UnityEngine;

namespace Analytics.Google {
	public class Quality : IQuality {
		public void logHandler(string logString, string stackTrace, LogType type) {
		}
	}
}
