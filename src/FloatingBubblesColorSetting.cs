/*
 * On each enable, sets the particle system's start colour from LevelManager's bubble colour and
 * plays it.
 */
using UnityEngine;

public class FloatingBubblesColorSetting : MonoBehaviour
{
   private void OnEnable() {
        var _color = gameObject.transform.GetComponent<ParticleSystem>().main;
        _color.startColor = LevelManager.instance.GetColorForBubbles();
        gameObject.transform.GetComponent<ParticleSystem>().Play();
    }

}
