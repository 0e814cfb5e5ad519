/*
 * Holds the player's shared instance (the first Awake wins, and a later copy's object is
 * destroyed), plays clips through the object's AudioSource, and ends the game by setting
 * GameController's state to gameOver.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public static PlayerController instance;
    public bool canHitTheFruit;
    public AudioClip swoosh;

    void Awake()
    {
        if (instance == null)
            instance = this;

        else if (instance != this)
            Destroy(this.gameObject);
    }

    public void playSound(AudioClip clip)
    {
        GetComponent<AudioSource>().PlayOneShot(clip);
    }

    public void CommitGameOver()
    {
        GameController.instance.SetGameState(GameStates.gameOver);
    }
}
