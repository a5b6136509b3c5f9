/*
 * Ends the run when the player touches this fish's trigger, playing a one-shot FMOD event and
 * setting the music and both controllers to game over. The fish destroys itself once no camera
 * renders it.
 */
using UnityEngine;

public class FishGameOver : MonoBehaviour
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
            FMODUnity.RuntimeManager.PlayOneShot("event:/FishGO");
            musica.gameOver = 1;
            musica.game = 0;
            AccelController.morto = true;
            TouchController.morto = true;
        }
    }

    private void OnBecameInvisible()
    {
        Destroy(this.gameObject);
    }
}
