using UnityEngine;

/// <summary>
/// A pickup the player collects once by rolling into it; the object goes with it.
/// </summary>
public abstract class CoinBase : MonoBehaviour {
  private bool collected;

  protected abstract void uponCollection();

  void OnTriggerEnter(Collider other) {
    if (collected || !other.gameObject.CompareTag(GeneralInfo.TAG_PLAYER)) return;
    collected = true;
    uponCollection();
    Destroy(gameObject);
  }
}
