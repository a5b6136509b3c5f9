/*
 * The first time the Timer reads exactly 0, freezes time, marks both controllers as dead, adds a
 * 100-point bonus and shows the end screen. The bonus is added before the high-score table is
 * activated.
 */
using UnityEngine;

public class TimeLimit : MonoBehaviour
{
    Score pontos;
    public GameObject tabelaHS;
    public GameObject btnMainMenu;
    public GameObject btnReplay;
    public GameObject timer;
    bool terminou;
    void Start()
    {
       pontos = GameObject.Find("Score").GetComponent<Score>();
    }

   void Update()
    {
        if (!terminou && timer.GetComponent<Timer>().tempoRestante == 0)
        {
            terminou = true;
            Time.timeScale = 0f;
            AccelController.morto = true;
            TouchController.morto = true;
            pontos.Somar(100);
            tabelaHS.gameObject.SetActive(true);
                btnMainMenu.SetActive(true);
                btnReplay.SetActive(true);
        }
    }
}
