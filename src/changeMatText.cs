/*
 * Drives one card in a robot and skin picker. A positive skinNr makes it a skin card; zero or
 * negative makes it a robot card, numbered by the absolute value. Cards share state through a
 * skinDetails component on their grandparent: robot cards set spinnedRobot, and skin cards set
 * spinnedBall for that robot. Every frame each card compares its cached values with that shared
 * state and swaps its texture among locked or unlocked, selected or plain variants from
 * Resources/Skins. Skin cards also apply their material from BallMats to the preview robot.
 */
using UnityEngine;
using Data;
using Utils;

public class ChangeMatText : MonoBehaviour {

    private string matText;
    private string matTextSel;
    private string matTextLocked;
    private string matTextLockedSel;
    public int skinNr;
    private string robotNameOrSkinMaterialName;
    private skinDetails CS;
    private bool currentLocked;
    private int oldSpinned;
    private int oldSkin;
    
    bool handlingSkin {
        get { return skinNr>0; }
    }
    int robotNr {
        get {
        	// A robot card stores its robot as the magnitude of skinNr, so -2 means robot 2.
        	// Reading this property on a skin card throws.
        	if (!handlingSkin) return Mathf.Abs(skinNr);
            throw new System.Exception("Handling skins, not robots!");
        }
    }
    
    public void Start()
    {
        // The skinDetails component must sit two levels up; otherwise CS is null and every later
        // use of CS fails.
        CS = transform.parent.parent.gameObject.GetComponent("skinDetails") as skinDetails;
        
        if (handlingSkin) StartSkin();
        else StartRobot();

        // oldSpinned starts at the active robot, so robotUpdate and skinUpdate only react once
        // spinnedRobot moves away from it.
        oldSpinned = GeneralInfo.activeRobot;
        refreshCurrentLocked();
    }
    
    void StartSkin() {
        robotNameOrSkinMaterialName = "robotNr" + GeneralInfo.activeRobot + "SciFi" + skinNr;
        // Texture names use a zero-based skin index: skin 3 on robot 2 gives
        // card_r2skin2_unlocked_off.
        matText = "card_r" + GeneralInfo.activeRobot + "skin" + (skinNr - 1) + "_unlocked_off";
        matTextSel = "card_r" + GeneralInfo.activeRobot + "skin" + (skinNr - 1) + "_unlocked_on";
        
        // Only skins above 1 get locked texture names; for skin 1 they stay null.
        if (skinNr > 1) {
            matTextLocked = "card_r" + GeneralInfo.activeRobot + "skin" + (skinNr - 1) + "_locked_off";
            matTextLockedSel = "card_r" + GeneralInfo.activeRobot + "skin" + (skinNr - 1) + "_locked_on";
        }
        
        // The card for the active robot's current skin becomes the selected material and dresses
        // the preview robot.
        if (skinNr == GeneralInfo.activeBall[GeneralInfo.activeRobot]) {
            CS.selectedSkinMaterialName = this.robotNameOrSkinMaterialName;
            currentLocked = false;
            
            dressRobot();
        } else {
        	renderer.material.mainTexture = Resources.Load("Skins/" + ((GeneralInfo.skinLocked(GeneralInfo.activeRobot, skinNr) && robotNameOrSkinMaterialName != null) ? matTextLocked : matText)) as Texture;
        }
    }
    
    void StartRobot() {
        robotNameOrSkinMaterialName = "robot_no" + robotNr;
        matText = "robots" + robotNr + "_unlocked_off";
        matTextSel = "robots" + robotNr + "_unlocked_on";
        
        // Only robots above 1 get locked texture names; robot 1 keeps them null.
        if (robotNr > 1) {
            matTextLocked = "robots" + robotNr + "_locked_off";
            matTextLockedSel = "robots" + robotNr + "_locked_on";
        }
        
        if (robotNr == GeneralInfo.activeRobot) {
        	renderer.material.mainTexture = Resources.Load("Skins/" + matTextSel) as Texture;
            // The active robot's card seeds the shared spinnedRobot and selected material name,
            // which skin cards then read.
            CS.spinnedRobot = robotNr;
            CS.selectedRobotMaterialName = robotNameOrSkinMaterialName;
        } else {
        	renderer.material.mainTexture = Resources.Load("Skins/" + ((GeneralInfo.robotLocked(robotNr) && robotNameOrSkinMaterialName != null) ? matTextLocked : matText)) as Texture;
        }
    }
    
    void refreshCurrentLocked() {
        // Skin lock state is checked against the robot spun in the picker, not the active robot.
        currentLocked = handlingSkin ? GeneralInfo.skinLocked(CS.spinnedRobot, skinNr) : GeneralInfo.robotLocked(robotNr);
    }

    void onClick()
    {
    	if (this.robotNameOrSkinMaterialName == null) return;

    	// Clicking a robot card makes it the spun robot and resets that robot's spun skin to its
    	// active skin. It also records whether the robot and that skin are locked.
    	if (!handlingSkin)
    	{
			CS.robotLocked = currentLocked;
			CS.spinnedRobot = robotNr;
			CS.spinnedBall[CS.spinnedRobot] = GeneralInfo.activeBall[CS.spinnedRobot];
			CS.robotLocked = currentLocked;
			CS.skinLocked = GeneralInfo.skinLocked(CS.spinnedRobot, CS.spinnedBall[CS.spinnedRobot]);
		}
		else
		{
            // Clicking a skin card dresses the preview robot right away and marks this skin as
            // spun for the current robot.
            CS.robot.GetComponent<robotRenderer>().rendererGameObject.renderer.material = Resources.Load("BallMats/" + robotNameOrSkinMaterialName) as Material;
            CS.skinLocked = currentLocked;
			CS.spinnedBall[CS.spinnedRobot] = skinNr;
			CS.selectedSkinMaterialName = robotNameOrSkinMaterialName;
		}
    }
    
    void dressRobot() {
        CS.robot.GetComponent<robotRenderer>().rendererGameObject.renderer.material = Resources.Load("BallMats/" + robotNameOrSkinMaterialName) as Material;
        renderer.material.mainTexture = Resources.Load("Skins/" + (currentLocked ? matTextLockedSel : matTextSel)) as Texture;
    }

    public void Update()
    {
    	if (handlingSkin) skinUpdate();
    	else robotUpdate();
    }
    
    void checkSelectedState()
    {
		// Picks the selected variant when this card matches the spun skin or robot and the plain
		// variant otherwise; locked state picks the locked or unlocked name.
		if (handlingSkin)
		{
			if (skinNr != CS.spinnedBall[CS.spinnedRobot])
				renderer.material.mainTexture = Resources.Load("Skins/" + ((GeneralInfo.skinLocked(CS.spinnedRobot, skinNr) && robotNameOrSkinMaterialName != null) ? matTextLocked : matText)) as Texture;
			else
				renderer.material.mainTexture = Resources.Load("Skins/" + (currentLocked ? matTextLockedSel : matTextSel)) as Texture;
		}
		else
		{
			if (robotNr != CS.spinnedRobot)
				renderer.material.mainTexture = Resources.Load("Skins/" + (currentLocked ? matTextLocked : matText)) as Texture;
			else
				renderer.material.mainTexture = Resources.Load("Skins/" + (currentLocked ? matTextLockedSel : matTextSel)) as Texture;
		}
    }
    
    void checkInputClick(){
        // Uses the first touch while Controls.touching is set, otherwise the mouse. The ray is
        // tested only against this card's collider, up to 100 units, so each card detects its own
        // hits.
        Vector2 inputPosition = Controls.touching ? Input.GetTouch(0).position : new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        Ray ray = Camera.main.ScreenPointToRay(inputPosition);
        RaycastHit hit;
        
        if (collider && collider.Raycast(ray, out hit, 100.0f)) {
            onClick();
        }
    }
    
    void robotUpdate()
    {
    	// The lock state is polled every frame, so an unlock made elsewhere updates the card
    	// without a click.
    	if (currentLocked != GeneralInfo.robotLocked(robotNr)){
    	    Debug.Log("Orbots locked state changed.");
			refreshCurrentLocked();
    	    checkSelectedState();
    	}
    
		if (oldSpinned != CS.spinnedRobot)
		{
			oldSpinned = CS.spinnedRobot;		
			checkSelectedState();			
		}

        // A new click is handled first. Otherwise a nonzero gsSelectRobot selects the card with
        // that number, which then resets the value to 0 so it acts only once.
        if (Input.GetMouseButtonDown(0) || Controls.touchBegan)
        {
            checkInputClick();
        }
        else if (CS.gsSelectRobot != 0 && robotNr == CS.gsSelectRobot)
		{
			onClick();
			CS.gsSelectRobot = 0;
		}
    }
    
    void skinUpdate()
    {
    	// Skin cards hide while the spun robot is locked and show again once it is not.
    	if (CS.robotLocked && renderer.enabled)
	    {
		    renderer.enabled = false;
		}
	    else if (!CS.robotLocked && !renderer.enabled)
	    {
	    	renderer.enabled = true;
	    }

	    // When the spun robot changes, every texture and material name is rebuilt for the new
	    // robot, following the same pattern as StartSkin.
	    if (oldSpinned != CS.spinnedRobot)
		{
			oldSpinned = CS.spinnedRobot;
			robotNameOrSkinMaterialName = "robotNr" + CS.spinnedRobot + "SciFi" + skinNr;
			matText = "card_r" + CS.spinnedRobot + "skin" + (skinNr - 1) + "_unlocked_off";
			matTextSel = "card_r" + CS.spinnedRobot + "skin" + (skinNr - 1) + "_unlocked_on";
			
			if(skinNr > 1)
			{
				matTextLocked = "card_r" + CS.spinnedRobot + "skin" + (skinNr - 1) + "_locked_off";
				matTextLockedSel = "card_r" + CS.spinnedRobot + "skin" + (skinNr - 1) + "_locked_on";
			}
			
			// If this skin is the new robot's spun skin, it becomes the selected material and
			// dresses the preview robot.
			if (skinNr == CS.spinnedBall[CS.spinnedRobot]) {
    			CS.selectedSkinMaterialName = this.robotNameOrSkinMaterialName;
    			refreshCurrentLocked();
	    		dressRobot();
	    	}
			
			checkSelectedState();
		}
		
		// oldSkin starts at 0, so the first Update refreshes the texture once a nonzero skin is
		// spun.
		if (oldSkin != CS.spinnedBall[CS.spinnedRobot])
		{
			oldSkin = CS.spinnedBall[CS.spinnedRobot];
			checkSelectedState();
		}
		
		if (currentLocked != GeneralInfo.skinLocked(CS.spinnedRobot, skinNr)){
		    refreshCurrentLocked();
    	    checkSelectedState();
    	}
    
        if (Controls.touchBegan || Input.GetMouseButtonDown(0))
        {
            checkInputClick();
        }
        else if (CS.gsSelectSkin != 0 && skinNr == CS.gsSelectSkin)
		{
			onClick();
			CS.gsSelectSkin = 0;
		}
    }
}
