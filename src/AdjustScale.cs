/*
 * On start, sets the local x scale to 0.5634 / aspect × vScale and leaves y and z unchanged; for
 * example, 1920×1080 with vScale 1 gives about 0.317.
 */
using UnityEngine;

public class AdjustScale : MonoBehaviour
{
    public float vScale;

    void Start()
    {
        float aspect = (float)Screen.width / Screen.height;

        transform.localScale = new Vector3(0.5634f / aspect * vScale, transform.localScale.y, transform.localScale.z);
    }
}
