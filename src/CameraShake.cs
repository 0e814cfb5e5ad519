/*
 * Shakes the object while the script is enabled: each frame it sets the object up to magnitude
 * away from its enable-time local position in x and y until duration runs down. Then it disables
 * itself, which restores the position. Meanwhile it holds the object's
 * CompleteCameraController.shake true.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public float duration = 0.5f;
    public float magnitude = 0.2f;
    Vector3 originalPosition;
    float timeLeft;

    void OnEnable()
    {
        originalPosition = transform.localPosition;
        timeLeft = duration;
        GetComponent<CompleteCameraController>().shake = true;
    }

    void Update()
    {
        if (timeLeft > 0)
        {
            transform.localPosition = originalPosition + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * magnitude;
            timeLeft -= Time.deltaTime;
        }
        else
        {
            enabled = false;
        }
    }

    void OnDisable()
    {
        transform.localPosition = originalPosition;
        GetComponent<CompleteCameraController>().shake = false;
    }
}
