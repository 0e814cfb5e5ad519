using UnityEngine;

public class CompleteCameraController : MonoBehaviour
{
	public GameObject player;       //Public variable to store a reference to the player game object
    public bool shake;

    public float smoothSpeed = 0.125f;
    Vector3 offset;         //Private variable to store the offset distance between the player and camera
    float playersLowestY = 0;

    // Use this for initialization
    void Start()
    {

        //Calculate and store the offset value by getting the distance between the player's position and camera's position.
        offset = transform.position - player.transform.position;
        // Only the y component of the offset is used.
        offset.z = 0;
        playersLowestY = player.transform.position.y;
    }

    void FixedUpdate()
    {
        // Tracks the lowest y reached, so the camera follows the player downward but never back
        // up.
        if (playersLowestY >= player.transform.position.y)
            playersLowestY = player.transform.position.y;


        if (!shake)
        {
            Vector3 targetPosition = new Vector3(transform.position.x, playersLowestY + offset.y, transform.position.z);
            // Lerp factor is fixedDeltaTime × 0.125; with a 0.02 s step, each step closes 0.25% of
            // the remaining gap.
            transform.position =
                Vector3.Lerp(transform.position, targetPosition, Time.fixedDeltaTime * smoothSpeed);

        }



    }
}
