/*
 * Holds a platform reference assigned in the inspector and has no behaviour of its own.
 */
using UnityEngine;

public class EndStateRotate : MonoBehaviour
{
    public GameObject platform;
}
