/*
 * Product requests on this platform always throw, and the handler is never called.
 */
using System;
using UnityEngine;

namespace Store {
public static class DataExtensions {
	public static void requestProductData(this Data.ProductDef[] productsDef, Action<Data.FetchedProduct[]> handler) {
		throw new Exception("IAP for this platform is not implemented!");
	}
}
}
