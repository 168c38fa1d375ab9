/*
 * Spins the object every frame at per-axis rates in degrees per second, and keeps each axis still
 * until its own millisecond delay has elapsed.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {
    public float xRotation;
    public float yRotation;
	public float zRotation;

    public int xDelayMs;
    public int yDelayMs;
    public int zDelayMs;

    int time;

    public Space space = Space.Self;

    // Use this for initialization
    void Start () {
        time = 0;
    }

    // Update is called once per frame
    void Update () {

        // Frame time is truncated to whole milliseconds, and the timer stops advancing once every
        // delay has passed.
        int delta_ms = (int)(Time.deltaTime * 1000);
        if (time < xDelayMs || time < yDelayMs || time < zDelayMs)
            time += delta_ms;


        var xr = time >= xDelayMs ? Time.deltaTime * xRotation : 0;
        var yr = time >= yDelayMs ? Time.deltaTime * yRotation : 0;
        var zr = time >= zDelayMs ? Time.deltaTime * zRotation : 0;
        transform.Rotate(xr, yr, zr, space);
    }
}
