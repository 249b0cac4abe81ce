/*
 * Shows funcBtn while a collider tagged Player is inside this trigger and hides it again when that
 * collider leaves.
 */
using UnityEngine;

public class NpcShowBtn : MonoBehaviour
{

    public GameObject funcBtn;
    private void OnTriggerEnter2D(Collider2D collision) {
        if(collision.transform.tag != "Player"){
            return;
        }
        // An unassigned funcBtn is skipped instead of throwing.
        if(funcBtn){
             funcBtn.SetActive(true);
        }
    }

    private void OnTriggerExit2D(Collider2D collision) {
        if(collision.transform.tag != "Player"){
            return;
        }
        if(funcBtn){
             funcBtn.SetActive(false);
        }
    }
}
