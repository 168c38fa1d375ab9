using UnityEngine;

public class skinDetails : MonoBehaviour {
  public string selectedSkinMaterialName;//materiala nosaukums
  public string selectedRobotMaterialName;//materiala nosaukums
  public GameObject platform;//izvelnes platforma
  public int gsSelectRobot;//skatlogu izeja
  public int gsSelectSkin;//skatlogu izeja
  public bool robotLocked;//vai robots ir atlokets
  public bool skinLocked;//vai robots skins ir atlokets
  public GameObject robot;//izvelnes platformas objekts
  /// <summary>
  /// Start fills only slots 1 to 3, from GeneralInfo.activeBall. Slot 0 keeps 0.
  /// </summary>
  public int[] spinnedBall = new int[4];//apskatitais skins
  public int spinnedRobot = 1;//apskatitais robots
  
	/// <summary>
	/// The viewer opens on the robot and skins currently in use.
	/// </summary>
	public void Start () {
    spinnedBall[1] = GeneralInfo.activeBall[1];
    spinnedBall[2] = GeneralInfo.activeBall[2];
    spinnedBall[3] = GeneralInfo.activeBall[3];
    spinnedRobot = GeneralInfo.activeRobot;
	}
}
