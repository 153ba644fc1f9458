/*
 * Animates a floating text label that shows either a point value in an orb color or a jump rating.
 * DrawPoint or JumpPoint sets the text on the label and its shadow child and runs one iTween rise.
 * When the rise completes it calls OnFadeText, which runs a second, shorter rise that lowers alpha
 * on every update. OnEndText, or CancelAction if the animation is cut short, then hands the object
 * back to GameManager through PushPointAnim and parks it at readyPosPoint. All phases reuse one
 * iTweenEvent and its Values table.
 */
using UnityEngine;

/// <summary>
/// Six colored kinds, then EXTRA and SUPER, which SetKind draws in gold.
/// </summary>
public enum EN_KND {
    RED, ORG, YEL, GRN, BLU, VIO, EXTRA, SUPER,
}

public class PointAction : MonoBehaviour {	
    
    GameManager gm;
    iTweenEvent itwnEvtMain;
    iTween.EaseType easePoint = iTween.EaseType.linear;
    
    GameObject shadow;
    TextMesh pointMesh;
    TextMesh shadowMesh;
    
	void Awake () {
    	GameObject obj = GameObject.Find("GameDirector");
   	    gm = obj.GetComponent<GameManager>();
        
        shadow =  UT.GetChild(gameObject, "PointAnimBack");
        
        // Adds the tween component at startup and keeps the reference for every phase.
        gameObject.AddComponent<iTweenEvent>();
        itwnEvtMain = GetComponent<iTweenEvent>();
    
        pointMesh = GetComponent<TextMesh>();
        shadowMesh = shadow.GetComponent<TextMesh>();
	}
    
    /// <summary>
    /// Sets only colors, and the shadow always gets clShadow. Reassigning colors here and in
    /// JumpPoint replaces any alpha lowered by an earlier fade with the color's own.
    /// </summary>
    void SetKind(EN_KND kind) {
        switch(kind) {
            case EN_KND.RED:
                pointMesh.color = UT.clOrb1;
                break;
            case EN_KND.ORG:
                pointMesh.color = UT.clOrb2;
                break;
            case EN_KND.YEL:
                pointMesh.color = UT.clOrb3;
                break;
            case EN_KND.GRN:
                pointMesh.color = UT.clOrb4;
                break;
            case EN_KND.BLU:
                pointMesh.color = UT.clOrb5;
                break;
            case EN_KND.VIO:
                pointMesh.color = UT.clOrb6;
                break;
            case EN_KND.EXTRA:
            case EN_KND.SUPER:
            default:                
                pointMesh.color = UT.clGold;
                break;
        }
        shadowMesh.color = UT.clShadow;        
    }
    
    void DrawPoint(int point) {
        string num = "" + point;        
        pointMesh.text = num;
        shadowMesh.text = num;
            
        // The tween's shared Values dictionary is modified in place. Keys set in an earlier phase
        // stay in it until they are overwritten, so the rise drops the fade's onUpdate.
        var pUp = itwnEvtMain.Values;
        pUp.Remove("onUpdate");
        pUp["y"] = transform.position.y + 0.3f;
        pUp["time"] = 1f;
        pUp["easeType"] = easePoint;
        pUp["onComplete"] = "OnFadeText";
        itwnEvtMain.Play();
    }
    
    void OnFadeText() {
        var pUp = itwnEvtMain.Values;
        pUp["y"] = transform.position.y + 0.2f;
        pUp["time"] = 0.5f;
        pUp["easeType"] = easePoint;
        pUp["onUpdate"] = "OnUpdateText";
        pUp["onComplete"] = "OnEndText";
        
        itwnEvtMain.Play();
    }
    
    void OnUpdateText() {
        Color tmpColor = pointMesh.color;
        // Each tween update lowers alpha by 0.03, so a fully opaque color reaches zero after about
        // 34 updates.
        tmpColor.a -= 0.03f;
        pointMesh.color = tmpColor;
        
        Color tmpColor2 = shadowMesh.color;
        tmpColor2.a -= 0.03f;
        shadowMesh.color = tmpColor2;
    }
    
    /// <summary>
    /// Stops the tween early and recycles the label the same way OnEndText does.
    /// </summary>
    void CancelAction () {
        itwnEvtMain.Stop();
        gm.PushPointAnim(gameObject);
		transform.position = GameManager.readyPosPoint;
    }
    
    void OnEndText() {
        gm.PushPointAnim(gameObject);
		transform.position = GameManager.readyPosPoint;
    }
    
    void JumpPoint(int point) {
        string txt = string.Empty;
        // Ratings 1 to 4 map to POOR, FAIR, GOOD and GREAT; any other value shows "..." in the
        // oops color.
        switch(point) {
            case 1: 
                txt = "POOR";
                pointMesh.color = UT.clPoor;
                break;
			case 2: 
                txt = "FAIR";
                pointMesh.color = UT.clFair;
                break;
            case 3: 
                txt = "GOOD";
                pointMesh.color = UT.clGood;
                break;
            case 4: 
                txt = "GREAT";
                pointMesh.color = UT.clGreat;
                break;
            default:
                txt = "...";
                pointMesh.color = UT.clOops;
                break;
        }
        shadowMesh.color = UT.clShadow;
        pointMesh.text = txt;
        shadowMesh.text = txt;
            
        var pUp = itwnEvtMain.Values;
        pUp.Remove("onUpdate");
        // A higher, quicker rise than DrawPoint's (0.5 in 0.6 s against 0.3 in 1 s), followed by
        // the same fade.
        pUp["y"] = transform.position.y + 0.5f;
        pUp["time"] = 0.6f;
        pUp["easeType"] = easePoint;
        pUp["onComplete"] = "OnFadeText";
        itwnEvtMain.Play();
    }
}
