/*
 * Turns click codes into actions. OnClicked matches the given integer against a fixed set of
 * values, briefly tints this button's sprite, and forwards a named message to the GameDirector
 * object through SendMessage. Codes that match no case are ignored.
 */
using UnityEngine;
using System.Collections;

public class NormalBtnAction : MonoBehaviour {   
    private GameObject gd;
    private SpriteRenderer sprt;
    
    private void Awake () {
        gd = GameObject.Find("GameDirector");
        sprt = GetComponent<SpriteRenderer>();
    }
 
    /// <summary>
    /// Only the listed codes do anything. Every case but the OnMenuCancel one blinks before
    /// sending, and the last two cases tint with clBlue instead of clLgtBlue.
    /// </summary>
    private void OnClicked(int hashcode) {
        switch(hashcode){
            case 1231992999:
                StartCoroutine("BlinkRoutine", UT.clLgtBlue);
                gd.SendMessage("OnMenu");        
                break;
            case -457077049:
                StartCoroutine("BlinkRoutine", UT.clLgtBlue);
                gd.SendMessage("OnSound");        
                break;
            case -1740268479:
                StartCoroutine("BlinkRoutine", UT.clLgtBlue);
                gd.SendMessage("OnCredit");        
                break;
            case 1231749642:
                StartCoroutine("BlinkRoutine", UT.clLgtBlue);
                gd.SendMessage("OnFacebook");        
                break;
            case -1809217347:
                StartCoroutine("BlinkRoutine", UT.clLgtBlue);
                gd.SendMessage("OnTalvifen");        
                break;
            case 1143155309:
                gd.SendMessage("OnMenuCancel");        
                break;
            case 532381012:
                StartCoroutine("BlinkRoutine", UT.clLgtBlue);
                gd.SendMessage("OnPlay");        
                break;
            case 1966546113:
                StartCoroutine("BlinkRoutine", UT.clLgtBlue);
                gd.SendMessage("OnReplay");        
                break;
            case -650265899:
                StartCoroutine("BlinkRoutine", UT.clLgtBlue);
                gd.SendMessage("OnFbFeed");        
                break;
            case -1122062408:
                StartCoroutine("BlinkRoutine", UT.clLgtBlue);
                gd.SendMessage("OnCreditOut");
                break;
                
            case -472782501:
                StartCoroutine("BlinkRoutine", UT.clBlue);
                gd.SendMessage("OnBtnBoost");        
                break;
            case 1231918966:
                StartCoroutine("BlinkRoutine", UT.clBlue);
                gd.SendMessage("OnBtnJump");        
                break;
        }        
    }
    
    /// <summary>
    /// Shows clr for 0.08 seconds, then sets white; without a SpriteRenderer it does nothing. Rapid
    /// clicks start overlapping routines, and each resets to white 0.08 seconds after its own
    /// start, so an earlier reset can cut a later blink short.
    /// </summary>
    IEnumerator BlinkRoutine(Color clr) {
        if(sprt != null) {
            sprt.color = clr;
            yield return new WaitForSeconds(0.08f);
            sprt.color = UT.clWhite;
        }        
        yield return null;
    }
    
}
