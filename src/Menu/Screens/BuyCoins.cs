/*
 * Coin store page: supplies the coin product list, the analytics tag and cached button textures to
 * the Store base, and on a successful purchase adds the product value to the coin total.
 */
using UnityEngine;

namespace Menu.Screens {
    class BuyCoins : Store {

        public static TextureDetails[] textures;

        #region ctor
        
        public BuyCoins(ScreenBase previous) : base(previous) {
			if(textures == null){
                // Built once, on first construction, and shared by all instances through the
                // static field.
                textures = setTextureDetails(new TextureDetails[4], "coins");
			}
		}

        #endregion

        #region inherited

        protected override string ANALYTICS_TYPE {
            get { return "coins"; }
        }

        protected override global::Store.Data.ProductDef[] productDefs {
            get { return global::Store.Data.COINS; }
        }

        protected override TextureDetails[] pack {
            get { return textures; }
        }

        protected override void onProductPurchaseSuccess(global::Store.Data.FetchedProduct product) {
            GeneralInfo.totalCoins += product.value;
            menu.screen = new Popups.Ok(previous, string.Format("Congratulations, you have bought {0} coins!", product.value));
        }

        #endregion
    }

}
