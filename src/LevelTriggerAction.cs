/*
 * Each time a collider leaves this trigger, it calls EscapeFall on the GameDirector's GameManager
 * with this object's parent; entering and clicks do nothing.
 */
using UnityEngine;

public class LevelTriggerAction : MonoBehaviour {   
    private GameManager gm;
    
    private void Awake ()  {
        GameObject obj = GameObject.Find("GameDirector");
        gm = obj.GetComponent<GameManager>();
    }
 
    private void OnTriggerEnter (Collider other) {

    }
    
    private void OnTriggerExit (Collider other) {
        gm.EscapeFall(transform.parent.gameObject);
    }
    
    private void OnClicked(int hashcode) {
    }
}
