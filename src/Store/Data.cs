/*
 * Defines the in-app product catalogue. ProductDef pairs per-platform store ids with a granted
 * amount and a cost, and FetchedProduct holds what the store returned plus those same amounts.
 * ZETIUM and COINS each list four packs, and every pack uses one id for both platforms.
 */
using System;

namespace Store {
public static class Data {
	public class ProductDef {
		public readonly String iOsId;
		public readonly String androidId;
		public readonly int value;
		/// <summary>
		/// Cost is in hundredths of the currency unit, since ToString divides it by 100: for
		/// example, 299 prints as $2.99.
		/// </summary>
		public readonly int cost;

		public ProductDef(String iOsId, String androidId, int value, int cost) {
			this.iOsId = iOsId;
			this.androidId = androidId;
			this.value = value;
			this.cost = cost;
		}

		public ProductDef(String id, int value, int cost) : this(id, id, value, cost) { }

        /// <summary>
        /// The plain id is the Android id, which differs from iOsId only when the four-argument
        /// constructor was used.
        /// </summary>
        public String id { get { return androidId; } }
	}

	public class FetchedProduct {
		public readonly String title;
		public readonly String id;
		public readonly String price;
		public readonly String description;
		public readonly int value;
		public readonly int cost;

		public FetchedProduct(String title, String id, String price, String description, int value, int cost) {
			this.title = title;
			this.id = id;
			this.price = price;
			this.description = description;
			this.value = value;
			this.cost = cost;
		}

		override
		public String ToString() {
			// Placeholders follow the array order, not the label order: {5} is cost/100.0 and {3}
			// is value.
			return String.Format("IAP[{1}|title:{0}|p:{2}|c:${5}|v:{3}|{4}]", new object[]{title, id, price, value, description, cost/100.0});
		}
	}

    //Package ids for Zetium

	public static readonly ProductDef[] ZETIUM = new ProductDef[] {
		new ProductDef("com.melvifen.orborun.inapp.zetium_pack_10", 10, 99),
		new ProductDef("com.melvifen.orborun.inapp.zetium_pack_33", 33, 299),
		new ProductDef("com.melvifen.orborun.inapp.zetium_pack_60", 60, 499),
		new ProductDef("com.melvifen.orborun.inapp.zetium_pack_130", 130, 999),
	};

    //Package ids for Coins

    public static readonly ProductDef[] COINS = new ProductDef[] {
        new ProductDef("com.melvifen.orborun.inapp.coins_pack_4000", 4000, 99),
		new ProductDef("com.melvifen.orborun.inapp.coins_pack_13200", 13200, 299),
		new ProductDef("com.melvifen.orborun.inapp.coins_pack_24000", 24000, 499),
		new ProductDef("com.melvifen.orborun.inapp.coins_pack_52000", 52000, 999),
	};

}
}
