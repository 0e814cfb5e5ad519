/*
 * Sets or clears the player's canHitTheFruit flag, one method per state.
 */
using UnityEngine;

public class CanHitTheFruit : MonoBehaviour
{

    public void CanHit() {
        PlayerController.instance.canHitTheFruit = true;
    }
    public void CantHit() {
        PlayerController.instance.canHitTheFruit = false;
    }

}
