/*
 * Spawns one of three fish prefabs at this object's position at an interval that shortens as the
 * Timer's remaining seconds fall.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using FMODUnity;
using UnityEngine.UIElements;

public class Spawner : MonoBehaviour
{
    int index;
    public float tempoParaSpawn , spawnRate;

    public GameObject timer;

    public GameObject peixeBaixo, peixeMedio, peixeAlto;
    
    void Start()
    {
        tempoParaSpawn = 5.1f;
    }
    void FixedUpdate()
    {
        timer = GameObject.Find("Timer");
        // Nothing spawns above 100 remaining seconds. From 71 to 100 the interval is 5 s, and
        // below 71 it is 4.5 s. Below 21 the last block also runs, so Spawnar runs twice per step,
        // with rates 4.5 and 4.
        if(timer.GetComponent<Timer>().tempoRestante < 101 && timer.GetComponent<Timer>().tempoRestante > 70)
        {
            spawnRate = 5f;
            Spawnar();
        }
        if (timer.GetComponent<Timer>().tempoRestante <71)
        {
            spawnRate = 4.5f;
            Spawnar();
        }
        if (timer.GetComponent<Timer>().tempoRestante < 21)
        {
            spawnRate = 4f;
            Spawnar();
        }
    }
    //Vai escolher um numero de 1 a 3 random, e cada numero pertence a um prefab que será spawnado entao; 
    void Spawnar()
    {
        //Diminui o tempo em segundos
        if (tempoParaSpawn > spawnRate)
        {
            
            // tempoParaSpawn counts down toward spawnRate, and each spawn adds spawnRate. With a
            // rate of 5 the value goes from about 5 to 10, and takes another 5 seconds to come
            // back down.
            tempoParaSpawn -= Time.deltaTime;
        }
        if (spawnRate >= tempoParaSpawn)
        {
            // The integer Range leaves out the upper bound, so index is 1, 2 or 3 with equal
            // chance.
            index = Random.Range(1, 4); // de 1 a 3
            switch (index)
            {
                case 1:
                    Instantiate(peixeBaixo, this.gameObject.transform.position, Quaternion.identity);
                    RuntimeManager.PlayOneShot("event:/Fish 1");
                    break;
                case 2:
                    Instantiate(peixeMedio, this.gameObject.transform.position, Quaternion.identity);
                    RuntimeManager.PlayOneShot("event:/Fish 2");

                    break;
                case 3:
                    Instantiate(peixeAlto, this.gameObject.transform.position, Quaternion.identity);
                    RuntimeManager.PlayOneShot("event:/Fish 3");

                    break;
            }
            //Atualiza o tempoParaSpawn pro proximo spawn
            tempoParaSpawn += spawnRate;
        }
    }
}
