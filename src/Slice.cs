/*
 * Game-flow hooks: Revive sets the game state to inGame, Restart sets it to waitingToStart,
 * shakeCamera enables CameraShake on the main camera, and itsBoss shows the boss label; the first
 * Awake's script is kept as the instance.
 */
using UnityEngine;

public class Slice : MonoBehaviour
{
    public static Slice instance;
    public GameObject mainCam, bossLabel;

    void Awake()
    {
        if (instance == null)
            instance = this;

        else if (instance != this)
            Destroy(this.gameObject);
    }

    public void Revive()
    {
        GameController.instance.SetGameState(GameStates.inGame);
    }

    public void shakeCamera()
    {
        mainCam.GetComponent<CameraShake>().enabled = true;
    }

    public void itsBoss()
    {
        bossLabel.SetActive(true);
    }

    public void Restart()
    {
        GameController.instance.SetGameState(GameStates.waitingToStart);
    }
}
