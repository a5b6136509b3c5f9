/*
 * When the player enters this trigger, plays a one-shot FMOD event, sets the music's game-over
 * parameters and sets the static morto flag of both controllers.
 */
using UnityEngine;

public class TriggerGameOver : MonoBehaviour
{
    MusicManager musica;
    void Start()
    {
        musica = GameObject.Find("Music").GetComponent<MusicManager>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            print("COLIDIU");
            FMODUnity.RuntimeManager.PlayOneShot("event:/GO");
            musica.gameOver = 1;
            musica.game = 0;
            AccelController.morto = true;
            TouchController.morto = true;
        }
    }
}
