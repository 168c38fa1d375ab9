/*
 * Zetium store page: gives the Store base the zetium products, the analytics tag and its four
 * cached textures. A successful purchase adds the product value to the zetium total and shows a
 * confirmation.
 */
using UnityEngine;


namespace Menu.Screens {
    class BuyZetium : Store {

        public static TextureDetails[] textures;

        #region ctor
        
        public BuyZetium(ScreenBase previous) : base(previous) {
			if(textures == null){
                textures = setTextureDetails(new TextureDetails[4], "zetium");
			}
		}

        #endregion

        #region inherited

        protected override string ANALYTICS_TYPE {
            get { return "zetium"; }
        }

        protected override global::Store.Data.ProductDef[] productDefs {
            get { return global::Store.Data.ZETIUM; }
        }

        protected override TextureDetails[] pack {
            get { return textures; }
        }

        protected override void onProductPurchaseSuccess(global::Store.Data.FetchedProduct product) {
            // Once dismissed, the confirmation popup returns to previous rather than to this
            // store.
            GeneralInfo.totalZetium += product.value;
            menu.screen = new Popups.Ok(previous, string.Format("Congratulations, you have bought {0} zetium!", product.value));
        }

        #endregion
    }
}
