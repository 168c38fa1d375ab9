/*
 * Holds the child object whose renderer gets the robot skin material, as ballMeta sets it.
 */
using UnityEngine;

public class robotRenderer : MonoBehaviour {
  public GameObject rendererGameObject;
}
