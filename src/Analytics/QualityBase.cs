using System;
using UnityEngine;

namespace Analytics {
	public abstract class QualityBase : IQuality
	{
		public void logHandler(string logString, string stackTrace, LogType type) {
			// Warnings and plain logs are dropped; only errors and exceptions are reported.
			if (type == LogType.Error || type == LogType.Exception) {
				prepareError(logString, stackTrace, type);
			}
		}
		
		void prepareError(string logString, string stackTrace, LogType type) {
			var pos = logString.IndexOf('\n');
			
			// The title is the first line; the full text and stack trace go into the message.
			var title = pos == -1 ? logString : logString.Substring(0, pos);
			var message = string.Format("{0}\n\nStacktrace:\n{1}", logString, stackTrace);

			error(title, message, type);
		}
		
		protected abstract void error(string title, string message, LogType type);
	}
}
