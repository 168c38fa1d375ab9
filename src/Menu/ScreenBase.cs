/*
 * Base for menu screens: keeps the owning menu, reports each entry to analytics, and leaves the
 * other hooks empty for subclasses to override.
 */
using UnityEngine;

namespace Menu {
	public abstract class ScreenBase {
		public readonly Menu menu;

		protected ScreenBase(Menu menu) {
			this.menu = menu;
		}

        public virtual void OnEnter(){
            Analytics.instance.get.design.screenEntered(this);
        }

		public virtual void OnExit(){}

        public virtual void Update(){}

        public virtual void FixedUpdate(){}

        public virtual void OnGUI(){}

        public virtual void OnLevelWasLoaded() { }
	}

}
