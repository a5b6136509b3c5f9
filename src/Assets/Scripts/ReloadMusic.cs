/*
 * Resets the Music object's MusicManager: gameOver back to 0 and game set to 1.
 */
using UnityEngine;

public class ReloadMusic : MonoBehaviour
{
    MusicManager musica;

    void Start()
    {
        musica = GameObject.Find("Music").GetComponent<MusicManager>();
    }

    public void ArrumarMusica()
    {
        musica.gameOver = 0;
        musica.game = 1;
    }
}
