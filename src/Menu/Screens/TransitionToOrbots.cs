/*
 * Turns the main camera toward zero rotation, at most 150 degrees per second per axis, while
 * sliding it 45 units per second along negative x. Once each angle is within 0.1 degrees, it opens
 * Orbots with previous and originRotation, which Orbots hands to TransitionFromOrbots to restore
 * the camera later.
 */
using UnityEngine;

namespace Menu.Screens {
    class TransitionToOrbots : ScreenBase {
        readonly ScreenBase previous;
        readonly Vector3 originRotation;

        public TransitionToOrbots(ScreenBase previous, Vector3 originRotation)
            : base(previous.menu) {
            this.previous = previous;
            this.originRotation = originRotation;
        }

        public override void Update() {
            base.Update();
            Transform camera = Camera.main.transform;
            if (Mathf.Abs(camera.eulerAngles.x) > 0.1f || Mathf.Abs(camera.eulerAngles.y) > 0.1f || Mathf.Abs(camera.eulerAngles.z) > 0.1f) {
                camera.eulerAngles -= new Vector3(Mathf.Min(camera.eulerAngles.x, Time.deltaTime * 150), -Mathf.Min(360 - camera.eulerAngles.y, Time.deltaTime * 150, camera.eulerAngles.y), Mathf.Min(camera.eulerAngles.z, Time.deltaTime * 150));
                camera.position += new Vector3(-Time.deltaTime * 45, 0, 0);
            } else {
                menu.screen = new Orbots(previous, originRotation);
            }
        }
    }
}
