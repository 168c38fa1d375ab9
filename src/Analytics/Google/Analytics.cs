/*
 * Google Universal Analytics backend that builds one shared Client and hands it to the Business
 * and Design reporters. The Metric and Dimension marker objects are mapped to numbered custom
 * slots when the client is made. A per-install client id is read from PlayerPrefs, or created and
 * stored there, before the client exists. Session start and end pass straight to the client.
 */
using System;
using System.Collections.Generic;
using com.beltelor.google_universal_analytics;
using UnityEngine;
using Utils;
using Client = com.beltelor.google_universal_analytics.Client;

namespace Analytics.Google {
	public class Analytics : IAnalytics {
		/// <summary>
		/// Empty classes whose single instances act only as identity keys in the metric and
		/// dimension maps. The index registered for each one is the custom slot its value is
		/// reported under.
		/// </summary>
		public static class Metric {
			public static readonly IMetric score = new Score();
			public static readonly IMetric coins = new Coins();
			public static readonly IMetric time = new Time();
			public static readonly IMetric stars = new Stars();

			class Score : IMetric {}
			class Coins : IMetric {}
			class Time : IMetric {}
			class Stars : IMetric {}
		}

		public static class Dimension {
			public static readonly IDimension controls = new Controls();
			public static readonly IDimension robot = new Robot();
			public static readonly IDimension skin = new Skin();
			public static readonly IDimension death = new Death();

			class Controls : IDimension {}
			class Robot : IDimension {}
			class Skin : IDimension {}
			class Death : IDimension {}
		}

		const string KEY_CLIENT_ID = "google-analytics-client-id";

		readonly Client client;

		public IBusiness business { get; private set; }
		public IDesign design { get; private set; }
		public IQuality quality { get; private set; }
		
		public Analytics() {
			var accountId = "UA-00000000-0";
			var appName = "Orborun";
			var appVersion = global::Data.Version.Number;
			// Slots 1 to 4 must match the custom metric and dimension order configured on the
			// receiving property. A key left out of these maps has no slot to report under.
			var metricIndexes = new Dictionary<IMetric, uint> {
				{Metric.score, 1},
				{Metric.coins, 2},
				{Metric.time, 3},
				{Metric.stars, 4},
			};
			var dimensionIndexes = new Dictionary<IDimension, uint> {
				{Dimension.controls, 1},
				{Dimension.robot, 2},
				{Dimension.skin, 3},
				{Dimension.death, 4},
			};
			// An environment variable can redirect hits, and the standard collect endpoint is the
			// fallback.
			var url = Environment.GetEnvironmentVariable("GOOGLE_ANALYTICS_URL") ?? "http://www.google-analytics.com/collect";
			
			client = new Client(accountId, clientId, appName, appVersion, metricIndexes, dimensionIndexes, url);
			business = new Business(client);
			design = new Design(client);
			quality = new Quality();
		}

		/// <summary>
		/// Keeps one id per install: the first read generates a random id and persists it, and
		/// later launches read the stored value, so sessions group under the same client.
		/// </summary>
		static string clientId {
			get {
				var id = PlayerPrefs.GetString(KEY_CLIENT_ID, string.Empty);
				if (id == string.Empty) {
					id = Client.randomClientId;
					PlayerPrefsExts.SetStringAndSave(KEY_CLIENT_ID, id);
					PlayerPrefs.Save();
				}
				return id;
			}
		}

		public void startSession() {
			client.SessionStart();
		}

		public void endSession() {
			client.SessionEnd();
		}

		public void sendData() {
		}

		/// <summary>
		/// Returns false for every object, so this backend asks the scene to keep nothing.
		/// </summary>
		public bool mustKeepInScene(GameObject gameObject) {
			return false;
		}
	}
}
