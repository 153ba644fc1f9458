/*
 * Moves the player with Rigidbody forces on the physics step, driven by a small state machine. The
 * status field gates the loop: GoAction sets it to 1 so FixedUpdate runs UpdateV, Ending sets it
 * to 2 so only UpdateEnd runs, and PauseObj sets it to 0 so nothing runs. UpdateV adds gravity,
 * tilt and tide forces and then advances the current phase (RUN, BST or JMP) one step at a time.
 * BoostUp and Jump start those phases, and the boostFrame count they share lets the moment of a
 * jump within a boost decide its strength, rating and landing push. Each phase change also updates
 * the SalmonSkin animation, the particle trail rate, sounds and the JStep markers.
 */
using UnityEngine;

/// <summary>
/// Tide direction taken by SetTide; NONE gives no tide force.
/// </summary>
public enum TDSTAT {
    NONE, LEFT, RIGHT,
}

public class PlayerVAction : MonoBehaviour {   
	/// <summary>
	/// Movement phase: JMP after Jump until landing, BST during a boost, RUN otherwise. In this
	/// class only UpdateV, BoostUp and Jump change it.
	/// </summary>
	public enum VASTAT {
        JMP, BST, RUN,
    }
    public VASTAT stat;
    public TDSTAT tide;
    
    /// <summary>
    /// Trail rate applied in Awake, on each landing and on the first out-of-control step; Jump sets
    /// the rate to 0.
    /// </summary>
    public float emissionRate = 25f;
    
    Vector3 defaultV;
    Vector3 backV;
    Vector3 jumpV;
    Vector3 gravityV;
    Vector3 tideV;
    Vector3 accelV;
    /// <summary>
    /// Magnitudes of the sideways tide force and the sideways tilt force.
    /// </summary>
    float tideF = 2.5f;
    float accelF = 2f;
    /// <summary>
    /// Lift added on each of the first jump steps, chosen in Jump from boostFrame.
    /// </summary>
    float vRate;
    /// <summary>
    /// Counts physics steps since BoostUp, starting at 1; 0 means no boost. Jump reads it to rate
    /// the jump, and the landing reads it again because it is not reset until then.
    /// </summary>
    int boostFrame;
    int jumpFrame;
    int oocFrame;
    int status = 0; // 0:pause 1:run 2:ending
    bool lostControl = false;
    bool inVortex = false;
    
    public float distToGround;
    
    GameManager gm;
    AudioSource audBoost;
    AudioSource audJump;
    AudioSource audJumpLong;
    
    // STEP
    float jStepOff = 0.7f;
    GameObject jStep0;
    GameObject jStep1;
    GameObject jStep2;
    GameObject jStep3;
    
    // SKIN
    SalmonSkin skin = null;
	ParticleSystem ps = null;
    
    private void Awake ()  {
        // Forces use y for forward (defaultV) and backward (backV) thrust and z for height:
        // gravityV pulls toward +z, where IsGrounded looks for ground, and jumpV lifts toward -z.
        defaultV = Vector3.up * 80;
        backV = Vector3.down * 105;
        jumpV = Vector3.back * 25;
        gravityV = Vector3.forward * 4;
        // Collider
        Collider collider = GetComponent<Collider>();
        // Half the collider's z depth plus a 0.0005 margin, so a ray from the center reaches just
        // past the collider's face.
        distToGround = collider.bounds.size.z / 2 + 0.0005f;
        
        // Audio
        GameObject obj = GameObject.Find("GameDirector");
        gm = obj.GetComponent<GameManager>();
        audBoost = GameObject.Find("AudioBoost").GetComponent<AudioSource>();
        audJump = GameObject.Find("AudioJump").GetComponent<AudioSource>();
        audJumpLong = GameObject.Find("AudioJumpLong").GetComponent<AudioSource>();
        
        // step
        jStep0 = GameObject.Find("JStep0");
        jStep1 = GameObject.Find("JStep1");
        jStep2 = GameObject.Find("JStep2");
        jStep3 = GameObject.Find("JStep3");
        
        // SKIN
        skin = GetComponentsInChildren<SalmonSkin>()[0];
        
        // PS
        ps = GetComponentInChildren<ParticleSystem>();
        
        // Applies the inspector value of emissionRate to the trail at startup.
        var emission = ps.emission;
        emission.rate = new ParticleSystem.MinMaxCurve(emissionRate);        
    }
    
    void Ending()
    {
        // Zeroes velocity; from then on FixedUpdate only moves the body toward the center through
        // UpdateEnd.
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        status = 2;
    }
    
    void PauseObj()
    {
        status = 0;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        
        skin.SetJumpPoorSkin();
        
        // Looks the particle system up again before stopping it.
        ps = GetComponentInChildren<ParticleSystem>();        
        ps.Stop();
    }

	bool IsGrounded ()  {
		// Casts from the center along +z, the direction gravityV pulls.
		return Physics.Raycast(transform.position, Vector3.forward, distToGround);
	}
    
	void Update ()  {	} 
    
    /// <summary>
    /// Status 0 adds no forces here; forces are added only in status 1 or 2.
    /// </summary>
    void FixedUpdate() {
        if (status == 1)
            UpdateV();
        else if (status == 2)
            UpdateEnd();
    }    
    
    /// <summary>
    /// Starts running with an initial backward push, the idle skin animation and the particle
    /// trail.
    /// </summary>
    void GoAction()
    {
        status = 1;
        GetComponent<Rigidbody>().AddForce(backV);
        skin.SetNormalSkin();
        ps.Play();
    }
    
    /// <summary>
    /// Moves 0.015 per step toward the 5.45 to 5.5 band on x and y. The band is 0.05 wide, wider
    /// than one step, so the position settles instead of jittering.
    /// </summary>
    void UpdateEnd() {
        // Go to center
        if(transform.position.x < 5.45) 
            transform.position += Vector3.right * 0.015f;
        else if(transform.position.x > 5.5f)
            transform.position += Vector3.left * 0.015f;
            
        if(transform.position.y < 5.45f)
            transform.position += Vector3.up * 0.015f;
        else if(transform.position.y >  5.5f)
            transform.position += Vector3.down * 0.015f;
    }
    
    void UpdateV() {
        // While out of control only the first step acts: it clears the jump and boost state into
        // RUN with a backward push. Every later step returns before gravity, tilt or phase forces
        // are added.
        if(lostControl) {
            // if inbubble, lostControl turns true
            // first, start animation ; ppoong~
            if(oocFrame == 1) {
                skin.SetNormalSkin();
                
                var emission = ps.emission;
				emission.rate = new ParticleSystem.MinMaxCurve(emissionRate);
                
                GetComponent<Rigidbody>().velocity = Vector3.zero;
                GetComponent<Rigidbody>().AddForce(backV * 1.2f);                                
                ResetJStep();
                boostFrame = 0;
                jumpFrame = 0;
                stat = VASTAT.RUN;
            }            
            oocFrame++;
            return;
        }
    
        // Gravity
        bool onGround = IsGrounded();
        // Gravity is added in every phase, including jumps.
        GetComponent<Rigidbody>().AddForce(gravityV);
        
        // Z accel
        if(Input.acceleration.x < -0.2f)
            accelV = Vector3.left * accelF;
        else if(Input.acceleration.x > 0.2f)
            accelV = Vector3.right * accelF;
        else
            accelV = Vector3.zero;
        
        // accelV comes from tilt: beyond ±0.2 on the device x axis gives a fixed sideways force of
        // accelF, and smaller tilts give none.
        if(stat != VASTAT.JMP) // Disable Accel & tide when jump
            GetComponent<Rigidbody>().AddForce(accelV + tideV);
        
        // state change
        float boostRate = 0f;
        switch(stat) {
            case VASTAT.JMP:
                // Jump sets jumpFrame to 1, so the lift runs for steps 1 to 4; after that the
                // phase waits for IsGrounded.
                if(jumpFrame < 5) {
                    GetComponent<Rigidbody>().AddForce(Vector3.up * vRate + jumpV);
                    
                } else if(onGround) {
                    skin.SetNormalSkin();
                    
                    var emission = ps.emission;
                    emission.rate = new ParticleSystem.MinMaxCurve(emissionRate);
                    
                    GetComponent<Rigidbody>().velocity = Vector3.zero;
                    // The landing push depends on boostFrame at jump time: 7 to 9 gives 0.8 ×
                    // backV, 5, 6, 10 and 11 give 1.2 ×, and anything else gives 2 ×. For example,
                    // a jump at boostFrame 8 lifted with vRate 25 and lands with the smallest
                    // push.
                    if(boostFrame > 6 && boostFrame < 10) {
                        GetComponent<Rigidbody>().AddForce(backV * 0.8f);
                    } else if(boostFrame > 4 && boostFrame < 12) {
                        GetComponent<Rigidbody>().AddForce(backV * 1.2f);
                    } else {
                        GetComponent<Rigidbody>().AddForce(backV * 2f);
                    }
                    
                    ResetJStep();
                    boostFrame = 0;
                    jumpFrame = 0;
                    stat = VASTAT.RUN;
                    gm.SplashWater();
                }
                jumpFrame++;
                break;
            case VASTAT.BST:
                // Inside a vortex boostFrame does not advance, so the boost holds its current step
                // at a tenth of the force until LeaveVortex. A zero rate there does not end the
                // boost either.
                boostRate = GetBoostRate(boostFrame);
               
                if(inVortex) { // vortex effect
                    GetComponent<Rigidbody>().AddForce(defaultV * boostRate * 0.1f);
                } else if(boostRate != 0) {
                    // Forward rates always apply. The negative tail rates of steps 9 to 13 apply
                    // only while y speed is above -3, which caps how fast the boost pulls back.
                    if(boostRate > 0 || GetComponent<Rigidbody>().velocity.y > -3) {
                        GetComponent<Rigidbody>().AddForce(defaultV * boostRate);
                    }                    
                    boostFrame++;
                } else {
                    skin.SetNormalSkin();
                    ResetJStep();                    
                    boostFrame = 0;
                    stat = VASTAT.RUN;
                }
                break;
            default:
                // RUN drifts backward with a small push, only while y speed is above -3.
                if(GetComponent<Rigidbody>().velocity.y > -3) {
                    GetComponent<Rigidbody>().AddForce(backV * 0.07f);
                }
                break;
        }
    }
    
    void BoostUp() {
        // Ignored mid-jump or while out of control. A new boost during BST restarts the curve from
        // step 1.
        if(stat == VASTAT.JMP || lostControl) {
			return;
        }
		Debug.Log("BoostUp");
        if(GameManager.onFX) audBoost.Play();
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        boostFrame = 1;
        switch(stat) {
            case VASTAT.RUN:
            case VASTAT.BST:
                skin.SetBoostSkin();
                stat = VASTAT.BST;
                break;                
        }
    }
    
    void Jump() {
        if(stat == VASTAT.JMP || lostControl) {
            return;
        }
        Debug.Log("JUMP");
        
        // stop particle        
        var emission = ps.emission;
        emission.rate = new ParticleSystem.MinMaxCurve(0);
        
        // The boost step at the moment of jumping picks both lift and rating, with steps 7 to 9 at
        // the peak. With no boost running boostFrame is 0, so the default gives a downward vRate
        // of -20 and rating 1. For example, boostFrame 5 gives vRate 12 and rating 3.
        int jumpLevel = 1;
		switch(boostFrame) {
            case 1:             
            case 2:
            case 3: 
            case 4:
                vRate = 6;
                jumpLevel = 2;
                break;
            case 5: 
            case 6: 
                vRate = 12;
                jumpLevel = 3;
                break;
            case 7: 
            case 8: 
            case 9:
                vRate = 25;
                jumpLevel = 4;
                break;
            case 10: 
            case 11: 
                vRate = 12;
                jumpLevel = 3;
                break;
            case 12: 
            case 13: 
            case 14:
                vRate = 6;
                jumpLevel = 2;
                break;
            default:
                vRate = -20;
                break;
        }
        
        // after jump skin action
        switch(jumpLevel)
        {
            case 4:
                skin.SetJumpGreatSkin();
                if(GameManager.onFX) audJumpLong.Play();
                break;
            case 3:
                skin.SetJumpGoodSkin();
                if(GameManager.onFX) audJump.Play();
                break;
            case 2:
                skin.SetJumpFairSkin();
                if(GameManager.onFX) audJump.Play();
                break;
            case 1:
                skin.SetJumpPoorSkin();
                if(GameManager.onFX) audJump.Play();
                break;
            case 0:
            default:
                skin.SetJumpOopsSkin();
                if(GameManager.onFX) audJump.Play();
                break;
        }
        
        // display the jump rating
        gm.DisplayJumpBeauty(jumpLevel);
        
        // Set Acceleration
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        // Velocity is zeroed and jumpFrame set to 1, so UpdateV applies the lift from the next
        // step.
        jumpFrame = 1;
		switch(stat) {
		    case VASTAT.RUN:
		    case VASTAT.BST:            
                stat = VASTAT.JMP;
                break;                
        }        
    }
    
    /// <summary>
    /// Returns the force multiplier for each boost step and places the JStep markers. Steps 1, 4
    /// and 6 put markers 1, 2 and 3 at one, two and three jStepOff above jStep0. Steps 9 and 11 and
    /// the default move markers 3, 2 and 1 back to jStep0 + forward. Steps 6 to 8 return a tiny
    /// nonzero rate, which keeps the boost running while adding almost no force.
    /// </summary>
    float GetBoostRate(int idx) {
        switch(idx) {
            case 1: 
                jStep1.transform.position = jStep0.transform.position + jStepOff * Vector3.up;
                return 5.0f;
            case 2: return  1.5f;
            case 3: return  1.2f;
            case 4: 
                jStep2.transform.position = jStep0.transform.position 
                                        + 2 * jStepOff * Vector3.up; 
                return  1.0f;
            case 5: return  0.5f;
            case 6: 
                jStep3.transform.position = jStep0.transform.position 
                                        + 3 * jStepOff * Vector3.up; 
                return 0.00001f;
            case 7: 
            case 8: return 0.00001f;
            case 9: 
                jStep3.transform.position = jStep0.transform.position + Vector3.forward;
                return -6f;
            case 10: return -2f;
            case 11: 
                jStep2.transform.position = jStep0.transform.position + Vector3.forward;
                return -1.5f;
            case 12: return -1;
            case 13: return -0.5f;
            default: 
                jStep1.transform.position = jStep0.transform.position + Vector3.forward;
                break;
        }
        return 0.0f;
    }
    
    /// <summary>
    /// Returns all three markers to the parked spot that GetBoostRate also uses.
    /// </summary>
    void ResetJStep() {
        jStep1.transform.position = jStep0.transform.position + Vector3.forward;
        jStep2.transform.position = jStep0.transform.position + Vector3.forward;
        jStep3.transform.position = jStep0.transform.position + Vector3.forward;
    }
    
    void LoseCtrl()
    {        
        // LoseCtrl, SetTide and the collide handlers do nothing while paused. RecoverCtrl does
        // the same, which means a player paused while out of control stays out of control.
        if(status == 0) return;

        // Setting oocFrame to 1 makes the next UpdateV run its one-time reset.
        lostControl = true;
        oocFrame = 1;
        skin.SetJumpOopsSkin();
    }
    
    void RecoverCtrl()
    {
        if(status == 0) return;
        lostControl = false;
        skin.SetNormalSkin();
    }
    
    void EnterVortex()
    {
        // Unlike the other state setters, the vortex flags change even while paused.
        inVortex = true;
        Debug.Log("EnterVortex");
    }
    
    void LeaveVortex()
    {
        inVortex = false;
        Debug.Log("LeaveVortex");
    }
    
    /// <summary>
    /// Any value other than LEFT or RIGHT is stored as NONE with no tide force; UpdateV adds the
    /// tide force outside jumps.
    /// </summary>
    void SetTide(TDSTAT aTide)
    {
        if(status == 0) return;
        
        tide = aTide;
        switch(tide) {
            case TDSTAT.LEFT:
                tideV = tideF * Vector3.left;
                break;
            case TDSTAT.RIGHT:
                tideV = tideF * Vector3.right;
                break;
            default:
                tide = TDSTAT.NONE;
                tideV = Vector3.zero;
                break;
        }        
    }
    
    void CollideTop() {
        if(status == 0) return;
        
        // Moves 0.2 toward -y and pushes with 0.4 × backV; CollideBtm does the opposite.
        transform.position += Vector3.down * 0.2f;
		GetComponent<Rigidbody>().AddForce(backV * 0.4f);
    }
    
    void CollideBtm() {
        if(status == 0) return;
        
        transform.position += Vector3.up * 0.2f;
		GetComponent<Rigidbody>().AddForce(backV * -0.4f);
    }
    
    void CollideSide() {
        if(status == 0) return;
        
        // Pushes toward x = 5.5, the same center UpdateEnd aims at, with a slight backward push.
        if(gameObject.transform.position.x < 5.5f) 
            GetComponent<Rigidbody>().AddForce(Vector3.right * 6 + backV * 0.05f);
        else
            GetComponent<Rigidbody>().AddForce(Vector3.left * 6f + backV * 0.05f);
    }
    
	void OnClicked(int hashcode) {

	}

}
