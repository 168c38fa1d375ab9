/*
 * A coin that records a collected key when it is picked up.
 */
using UnityEngine;

public class BlackCoin : CoinBase {

	public int type = 0;
	public GameObject glow;
	
	protected override void uponCollection() {
		Utils.LevelInfo.collectKey();
	}
}
