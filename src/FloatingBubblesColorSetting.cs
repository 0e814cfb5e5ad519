using UnityEngine;

public class FloatingBubblesColorSetting : MonoBehaviour
{
   private void OnEnable() {
        var _color = gameObject.transform.GetComponent<ParticleSystem>().main;
        Color _backColor = LevelManager.instance.GetColorForBubbles();
        _color.startColor = _backColor;
        gameObject.transform.GetComponent<ParticleSystem>().Play();
    }

}
