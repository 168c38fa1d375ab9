/*
 * Spawns a rolling robot model as a child of this object whenever the wanted robot index differs
 * from the one shown. It loads the prefab and skin material by name from Resources.
 */
using UnityEngine;
using Menu;

public class ballMeta : MonoBehaviour {
  public GameObject actualBall;
  int activeBall = -1;
  int activeSkin = -1;
  int selectedBall = -1; 
  void Start () {   
	  // Outside the Orbots screen, the active robot and its skin are used; on that screen the
	  // indices stay at -1.
	  if(!(MenuBehaviour.menu.screen  is Menu.Screens.Orbots)){
	    activeBall = GeneralInfo.activeRobot;
	    activeSkin = GeneralInfo.activeBall[activeBall];
	  }
  }
  void Update () {
	// Once spawned, selectedBall equals activeBall, so a new model is created only after
	// activeBall changes.
	if(selectedBall!=activeBall){
      GameObject obj = Instantiate(Resources.Load("robot_no"+ activeBall), transform.position, transform.rotation) as GameObject;
      obj.transform.parent = transform;
			// Turns the model 180 degrees about Y so that it faces the other way.
			obj.transform.Rotate(new Vector3(0, 180, 0));
      obj.animation.Play("roll");
			var material = Resources.Load("BallMats/robotNr" + activeBall + "SciFi" + activeSkin) as Material;
			(obj.GetComponent("robotRenderer") as robotRenderer).rendererGameObject.renderer.material = material;
      selectedBall = activeBall;
      actualBall=obj;
    }
  }
}
