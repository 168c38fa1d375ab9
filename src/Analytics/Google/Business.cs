/*
 * Reports a completed purchase as one item hit, with the currency as the item category.
 */
using com.beltelor.google_universal_analytics;
using UnityEngine;
using Client = com.beltelor.google_universal_analytics.Client;

namespace Analytics.Google {
	class Business : IBusiness {
		readonly Client client;

		public Business(Client client) {
			this.client = client;
		}

		public void bought(string productId, string type, int amount, string currency, int price) {
			client.Item(type, price, amount, productId, category: currency);
		}
	}
}
