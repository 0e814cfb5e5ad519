/*
 * Enables the main camera's CameraShake component, then shows the level-complete fade object 1.5
 * seconds later.
 */
using UnityEngine;

public class CameraShakeScriptForObject : MonoBehaviour
{
    public GameObject mainCam,levelCompleteFade;
   public void shake() {
        mainCam.GetComponent<CameraShake>().enabled = true;
        Invoke("fade", 1.5f);
    }

    void fade() {
        levelCompleteFade.SetActive(true);
    }
}
