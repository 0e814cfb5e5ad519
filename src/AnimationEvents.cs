/*
 * Parameterless callbacks that forward to the PlayerController and Slice singletons or hide this
 * object, so animation clips can drive hit timing, camera shake, sounds and restarts.
 */
using UnityEngine;

public class AnimationEvents : MonoBehaviour
{

    public void CanHit()
    {
        PlayerController.instance.canHitTheFruit = true;
    }
    public void CantHit()
    {
        PlayerController.instance.canHitTheFruit = false;
    }
    public void deactivateObject()
    {

        gameObject.SetActive(false);
    }
    public void shakeCamera() {
        Slice.instance.shakeCamera();
    }

    public void callItsABoss() {
        Slice.instance.itsBoss();
    }

    public void Restart()
    {
        Slice.instance.Restart();
    }

    public void swoosh() {
        PlayerController.instance.playSound(PlayerController.instance.swoosh);
    }

}
