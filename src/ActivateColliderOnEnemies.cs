/*
 * Enables the SphereCollider of every direct child that is active in the hierarchy and leaves
 * inactive children untouched.
 */
using UnityEngine;

public class ActivateColliderOnEnemies : MonoBehaviour
{
   public void activateColliderNow() {
        foreach (Transform child in gameObject.transform)
        {
            if (child.gameObject.activeInHierarchy){
                child.transform.GetComponent<SphereCollider>().enabled = true;
            }
        }
   }
}
