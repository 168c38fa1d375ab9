/*
 * Brings the camera back from the Orbots view. Each frame it turns the camera toward
 * originRotation by at most 150 degrees per second per axis and slides it 15 units per second
 * along negative x. Once every angle is within 0.1 degrees of originRotation, it shows target.
 */
using UnityEngine;

namespace Menu.Screens {
    class TransitionFromOrbots : ScreenBase {
        readonly Vector3 originRotation;
        readonly ScreenBase target;

        public TransitionFromOrbots(Vector3 originRotation, ScreenBase target)
            : base(target.menu) {
            this.originRotation = originRotation;
            this.target = target;
        }

        public override void Update() {
            base.Update();
            Transform camera = Camera.main.transform;
            if (Mathf.Abs(camera.eulerAngles.x - originRotation.x) > 0.1f ||
                Mathf.Abs(camera.eulerAngles.y - originRotation.y) > 0.1f ||
                Mathf.Abs(camera.eulerAngles.z - originRotation.z) > 0.1f) {
                // The y step is always negative and no larger than the remaining distance.
                camera.eulerAngles += new Vector3(Mathf.Min(originRotation.x - camera.eulerAngles.x, Time.deltaTime * 150), -Mathf.Min(Mathf.Abs(camera.eulerAngles.y - originRotation.y), Time.deltaTime * 150), Mathf.Min(originRotation.z - camera.eulerAngles.z, Time.deltaTime * 150));
                camera.position += new Vector3(-Time.deltaTime * 15, 0, 0);
            } else {
                menu.screen = target;
            }
        }
    }
}
