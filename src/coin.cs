/*
 * Coin that adds its coinValue to the level's coin count when collected.
 */
using UnityEngine;
using Utils;

public class coin : CoinBase {
  public int coinValue = 1;

  protected override void uponCollection() {
    LevelInfo.collectCoin(coinValue);
  }
}
