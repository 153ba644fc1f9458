/*
 * Animates the player sprite according to a mode. Awake caches sprite frames from scene objects.
 * Each setter records a mode and adjusts the scale, then either shows one fixed frame or restarts
 * SalmonSkinRoutine, which keeps cycling frames while the mode stays the same. Every setter stops
 * the running routine by name before anything else is shown, so an old animation does not keep
 * overwriting the sprite.
 */
using UnityEngine;
using System.Collections;

public class SalmonSkin : MonoBehaviour {	
    private SpriteRenderer sprt;
    /// <summary>
    /// The mode selects what SalmonSkinRoutine animates. Only modes 0, 1, 5 and 6 loop; 2–4 set one
    /// fixed sprite.
    /// </summary>
    private int mode = 0; // 0:idle 1:boost 2:oopsjump 3:poorjump ...
    
    // for jump
    private Sprite[] sprtsJump = new Sprite[17];
    /// <summary>
    /// jumpSize and idleSize are the loop bounds and must match the array lengths.
    /// </summary>
    private int jumpSize = 17;
    
    // for idle
    private Sprite[] sprtsIdle = new Sprite[11];
    private int idleSize = 11;
    
    
	void Awake () {
        sprt = GetComponent<SpriteRenderer>();
        
        // The jump set is the objects SIDLE_0 to SIDLE_16 in order; if one is missing, Find
        // returns null and the lookup throws.
        for(int i=0; i<jumpSize; i++) {
            sprtsJump[i] = GameObject.Find("SIDLE_"+i).GetComponent<SpriteRenderer>().sprite;
        }
        // The idle set is an 11-frame subset of the same objects.
        sprtsIdle[0] = GameObject.Find("SIDLE_0").GetComponent<SpriteRenderer>().sprite;
        sprtsIdle[1] = GameObject.Find("SIDLE_1").GetComponent<SpriteRenderer>().sprite;
        sprtsIdle[2] = GameObject.Find("SIDLE_2").GetComponent<SpriteRenderer>().sprite;
        sprtsIdle[3] = GameObject.Find("SIDLE_6").GetComponent<SpriteRenderer>().sprite;
        sprtsIdle[4] = GameObject.Find("SIDLE_7").GetComponent<SpriteRenderer>().sprite;
        sprtsIdle[5] = GameObject.Find("SIDLE_8").GetComponent<SpriteRenderer>().sprite;
        sprtsIdle[6] = GameObject.Find("SIDLE_9").GetComponent<SpriteRenderer>().sprite;
        sprtsIdle[7] = GameObject.Find("SIDLE_10").GetComponent<SpriteRenderer>().sprite;
        sprtsIdle[8] = GameObject.Find("SIDLE_14").GetComponent<SpriteRenderer>().sprite;
        sprtsIdle[9] = GameObject.Find("SIDLE_15").GetComponent<SpriteRenderer>().sprite;
        sprtsIdle[10] = GameObject.Find("SIDLE_16").GetComponent<SpriteRenderer>().sprite;
	}
    
    public void SetNormalSkin() {
        // Scale changes only when the mode changes, so repeated calls leave it alone. Normal uses
        // 1, the jump modes 1.6 and GREAT 1.8, while SetBoostSkin keeps whatever scale was last
        // set.
        if(mode != 0) transform.localScale = new Vector3(1f, 1f, 1f);        
        mode = 0;
        // Stopping before starting means at most one routine runs at a time. Each loop also exits
        // once mode changes.
        StopCoroutine("SalmonSkinRoutine");
        StartCoroutine("SalmonSkinRoutine");
    }
    
    public void SetBoostSkin() {
        mode = 1;
        StopCoroutine("SalmonSkinRoutine");
        StartCoroutine("SalmonSkinRoutine");
    }
    
    /// <summary>
    /// The fixed-frame modes stop the animation and show one jump frame: oops shows index 0 tinted
    /// clWater, poor shows 4 and fair shows 12, both in white.
    /// </summary>
    public void SetJumpOopsSkin() {
        if(mode != 2) transform.localScale = new Vector3(1.6f, 1.6f, 1f);
        mode = 2;
        StopCoroutine("SalmonSkinRoutine");
        sprt.color = UT.clWater;
        sprt.sprite = sprtsJump[0];
    }
    
    public void SetJumpPoorSkin() {
        if(mode != 3) transform.localScale = new Vector3(1.6f, 1.6f, 1f);
        mode = 3;
        StopCoroutine("SalmonSkinRoutine");
        sprt.color = UT.clWhite;
        sprt.sprite = sprtsJump[4];
    }
    
    public void SetJumpFairSkin() {
        if(mode != 4) transform.localScale = new Vector3(1.6f, 1.6f, 1f);
        mode = 4;
        StopCoroutine("SalmonSkinRoutine");
        sprt.color = UT.clWhite;
        sprt.sprite = sprtsJump[12];
    }
    
    public void SetJumpGoodSkin() {
        if(mode != 5) transform.localScale = new Vector3(1.6f, 1.6f, 1f);
        mode = 5;
        StopCoroutine("SalmonSkinRoutine");
        StartCoroutine("SalmonSkinRoutine");
    }
    
    public void SetJumpGreatSkin() {
        if(mode != 6) transform.localScale = new Vector3(1.8f, 1.8f, 1f);
        mode = 6;
        StopCoroutine("SalmonSkinRoutine");
        StartCoroutine("SalmonSkinRoutine");
    }
    
    /// <summary>
    /// Each case loops while mode is unchanged. Boost cycles the idle frames fastest (0.005s), idle
    /// is slowest (0.033s), and GOOD and GREAT cycle the jump frames.
    /// </summary>
    IEnumerator SalmonSkinRoutine() {
        // The while test runs only after a full pass. One cycle takes about 11 × 0.005 = 0.055 s
        // for boost, 17 × 0.01 = 0.17 s for GOOD, 17 × 0.016 ≈ 0.27 s for GREAT and 11 × 0.033 ≈
        // 0.36 s for idle, though each wait lasts at least one rendered frame.
        switch(mode) {
            case 1:
                sprt.color = UT.clWater;
                while(mode == 1) {
                    for(int i=0; i<idleSize; i++) {                        
                        sprt.sprite = sprtsIdle[i];
                        yield return new WaitForSeconds(0.005f);
                    }
                }
                break;
            case 5:
                sprt.color = UT.clWhite;
                while(mode == 5) {
                    for(int i=0; i<jumpSize; i++) {                        
                        sprt.sprite = sprtsJump[i];
                        yield return new WaitForSeconds(0.01f);
                    }                    
                }
                break;
            case 6:
                sprt.color = UT.clWhite;
                while(mode == 6) {
                    for(int i=0; i<jumpSize; i++) {
                        sprt.sprite = sprtsJump[i];
                        yield return new WaitForSeconds(0.016f);
                    }                    
                }
                break;
            // The default branch covers mode 0. For any other mode it only sets the color, since
            // its loop requires mode 0.
            default:
                sprt.color = UT.clWater;
                while(mode == 0) {
                    for(int i=0; i<idleSize; i++) {
                        sprt.sprite = sprtsIdle[i];
                        yield return new WaitForSeconds(0.033f);
                    }
                }
                break;
        }
        yield return null;
    }
    
}
