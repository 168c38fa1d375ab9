/*
 * Shows this renderer only while robotNr is the active robot, and keeps its material matched to
 * that robot's chosen skin. Start applies the material once. Update reloads it only when the
 * active robot or skin changes, and only while the renderer is visible.
 */
using UnityEngine;

public class DressCorrectSkin : MonoBehaviour {

    private int selMat;
    private int selRobot;
    public int robotNr;

	// Use this for initialization
	void Start () {
        selMat = GeneralInfo.activeBall[GeneralInfo.activeRobot];
        selRobot = GeneralInfo.activeRobot;
        // For example, robot 2 with skin 3 loads BallMats/robotNr2SciFi3.
        renderer.material = Resources.Load("BallMats/" + "robotNr" + selRobot + "SciFi" + selMat) as Material; 
	}
	
	
	
	// Update is called once per frame
	void Update () {
        if (robotNr == GeneralInfo.activeRobot)
        {
            if (!renderer.enabled)
            {
                renderer.enabled = true;
            }
        }
        else
        {
            if (renderer.enabled)
            {
                renderer.enabled = false;
            }
        }

        if(renderer.enabled){
            // The cached selMat and selRobot let Update skip Resources.Load on frames where
            // nothing changed.
            if (selMat != GeneralInfo.activeBall[GeneralInfo.activeRobot] || selRobot != GeneralInfo.activeRobot)
            {
                selMat = GeneralInfo.activeBall[GeneralInfo.activeRobot];
                selRobot = GeneralInfo.activeRobot;
                renderer.material = Resources.Load("BallMats/" + "robotNr" + GeneralInfo.activeRobot + "SciFi" + selMat) as Material;
            }
        }
	}
}
