/*
 * Steers the player with one finger and reads a second finger's swipe as a trick that scores
 * points. Awake enables it only when the saved control option is off, the opposite of the
 * accelerometer controller. Update measures how far the player is from the first finger, Controles
 * turns that gap into dirY, and FixedUpdate subtracts dirY from vertical velocity, which pulls the
 * player toward the finger. With no finger down, time stops and a warning appears. The shared
 * static morto flag, set by hazards or TimeLimit, brings up the end screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TouchController : MonoBehaviour
{
    
    Rigidbody2D rb2d;
    /// <summary>
    /// controleVelocidade is the divisor that turns the finger gap into dirY. tempoSlide is never
    /// set in Start, so it stays 0 until a one-finger frame sets it to 0.5.
    /// </summary>
    float dirY,tempoSendoRadical,tempoSlide,controleVelocidade;

    Vector3 posInicial,posFinal;

    /// <summary>
    /// toqueControle is the steering finger from the last one-finger frame; toc is the second
    /// finger, read as a swipe.
    /// </summary>
    Touch toqueControle, toc;

    Score pontos;

    public static bool morto;

    Vector3 diferenca = new Vector3(0f,0f,0f);
    bool sendoRadical;

    public GameObject avisoSemToque;
    public GameObject pause;
    public GameObject play;
    public GameObject tabelaHS;
    public GameObject btnMainMenu;
    public GameObject btnReplay;
    public GameObject timer;
    public GameObject txtPontos;

    int direita = 0, esquerda = 0, baixo = 0, cima = 0;
    
    public bool right, left, down, up, idle;

//------------------------------------------------------------------------
    void Awake()
    {
        if (ControlManager.controle == false)
        {
            enabled = true;
        }
        else
        {
            enabled = false;
        }
    }
//-----------------------------------------------------------------
    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
        avisoSemToque.gameObject.SetActive(false);
        pontos = GameObject.Find("Score").GetComponent<Score>();
        pause.SetActive(false);
        play.SetActive(false);
        tabelaHS.SetActive(false);
        btnMainMenu.SetActive(false);
        btnReplay.SetActive(false);
        timer.SetActive(true);
        txtPontos.SetActive(true);
        diferenca = new Vector3(0f, 0f, 0f);
        morto = false;
        sendoRadical = false;
        idle = true;
        tempoSendoRadical = 1f;
        controleVelocidade = 50f;
    }
    //---------------------------------------------------------------------------
    void Update()
    {   
        //Pega a diferença do y do player em Touch1 e setar a dirY de acordo
        diferenca = new Vector3(0f,transform.position.y - Camera.main.ScreenToWorldPoint(toqueControle.position).y, 0f);
        // diferenca is computed from toqueControle before Controles updates it, so it uses the
        // previous frame's finger. Before any touch it uses a default Touch at screen position
        // (0,0).
        if (sendoRadical == false && morto == false)
        {
            Controles();
            Radical();
            Rotacao();
        }

        // Controles is skipped during the freeze, so lifting every finger does not stop time or
        // show the warning until the freeze ends.
        if (sendoRadical)
        {
            rb2d.velocity = new Vector2(0f, 0f);
            tempoSendoRadical -= Time.deltaTime;
            if (tempoSendoRadical <= 0f)
            {
                tempoSendoRadical = 1f;
                sendoRadical = false;
            }
        }

        // Runs Morto on every frame once the static flag is set, whether this script or another
        // one set it.
        if (morto){
            Morto();
            rb2d.velocity = new Vector2(0, 0);
        }

    }

    private void FixedUpdate()
    {
        // Subtracting dirY on every step accelerates the player toward the finger. With the player
        // at y 2 and the finger at y 0, the gap is 2 and dirY is 0.04, so vertical speed drops by
        // 0.04 per step.
        rb2d.velocity = new Vector2(0, rb2d.velocity.y - (dirY));
    }

    //--------------------------------------------------------------------------
    public void Morto()
    {
        morto = true;
        Time.timeScale = 0f;
        tabelaHS.gameObject.SetActive(true);
        btnMainMenu.SetActive(true);
        btnReplay.SetActive(true);
        timer.SetActive(false);
        txtPontos.GetComponent<TMPro.TextMeshProUGUI>().enabled = false;
    }

    //----------------------------------------------------------------------------
    void Controles(){ //Esta dentro do IF  !morto && !sendoRadical, ou seja, funcionaria sempre (dps de sendoRadical)
        // With no finger down, time stops and the warning shows until a finger returns. Two or
        // more fingers change neither time nor dirY, so steering keeps its last value.
        if(Input.touchCount == 0  && !morto){ 
            Time.timeScale = 0f;
             avisoSemToque.gameObject.SetActive(true);
        }

        if(Input.touchCount == 1 && !morto){
            Time.timeScale = 1.0f;
                avisoSemToque.gameObject.SetActive(false);

                toqueControle = Input.GetTouch(0);

                // The gap is in world units; a larger controleVelocidade gives gentler steering.
                dirY = diferenca.y/controleVelocidade;// DirY ira colocar velocidade em Y (do RB2d) afetando o player!
        }
    }

    //---------------------------------------------------------------
    void Rotacao(){
        // The signs are the reverse of the accelerometer controller's because dirY is subtracted
        // here. A positive dirY pushes the player down and rotates it by -0.1 degrees per frame.
        if (Time.timeScale == 1.0f)
        {
            float zRotacao = 0f;
            if (dirY > 0f)
            {
                zRotacao -= .1f;
            }
            if (dirY < 0f)
            {
                zRotacao += .1f;
            }
            transform.Rotate(0f, 0f, zRotacao);
        }
    }
    
    //---------------------------------------------------------------
    void Radical() {
    
        // Reads the second finger as a swipe only while exactly two fingers are down.
        if (Input.touchCount == 2){
            toc = Input.GetTouch(1);
            if (toc.phase == TouchPhase.Began)
            {
                posInicial = Camera.main.ScreenToWorldPoint(toc.position);
                // Began lowers tempoSlide from 0.5 by one frame's time. Starting from 0 it goes
                // negative, so the swipe counts only if a one-finger frame came before it.
                tempoSlide -= Time.deltaTime;
            }

            if (toc.phase == TouchPhase.Ended)
            {
                posFinal = Camera.main.ScreenToWorldPoint(toc.position);
                // sendoRadical is set before the direction is known. A swipe that matches no
                // branch, such as dx 2 and dy 2, still freezes the player for a second without
                // scoring.
                if(tempoSlide > 0 && !sendoRadical){
                    tempoSlide = 0;
                    sendoRadical = true;

                    // Any x movement with under 1 unit of y drift counts as horizontal and takes
                    // priority over the vertical branches. dx 0.5 with dy 0.5 is right, while dx
                    // 0.5 with dy 2 is up.
                    if (( posFinal.x - posInicial.x > 0 && (posFinal.y - posInicial.y < 1 && (posFinal.y - posInicial.y > -1))))
                    {
                        print("Direita");
                        right = true;
                        left = false;
                        up = false;
                        down = false;
                        idle = false;
                        direita = direita + 1;
                        esquerda = 0;
                        baixo = 0;
                        cima = 0;
                        // The payout falls with repeats: 50, then 25, then 10 for the third and
                        // later swipes in a row; changing direction restarts the streak.
                        if (direita == 1)
                        {
                            pontos.Somar(50);
                        }
                        if (direita == 2)
                        {
                            pontos.Somar(25);
                        }
                        if (direita >= 3)
                        {
                            pontos.Somar(10);
                        }
                    }
                    else if ((posFinal.x - posInicial.x < 0 && (posFinal.y - posInicial.y < 1 && (posFinal.y - posInicial.y > -1))))
                    {
                        print("Esquerda");
                        right= false;
                        left = true;
                        up = false;
                        down = false;
                        idle = false;
                        direita = 0;
                        esquerda = esquerda + 1;
                        baixo = 0;
                        cima = 0;
                        if (esquerda == 1)
                        {
                            pontos.Somar(50);
                        }
                        if (esquerda == 2)
                        {
                            pontos.Somar(25);
                        }
                        if (esquerda >= 3)
                        {
                            pontos.Somar(10);
                        }
                    }
                    else if ((posFinal.y - posInicial.y > 0 && posFinal.x - posInicial.x < 1 && (posFinal.x - posInicial.x > -1)))
                    {
                        print("Cima");
                        right = false;
                        left = false;
                        up = true;
                        down = false;
                        idle = false;
                        direita = 0;
                        esquerda = 0;
                        baixo = 0;
                        cima = cima + 1;
                        if (cima == 1)
                        {
                            pontos.Somar(50);
                        }
                        if (cima == 2)
                        {
                            pontos.Somar(25);
                        }
                        if (cima >= 3)
                        {
                            pontos.Somar(10);
                        }
                    }
                    else if ((posFinal.y - posInicial.y < 0 && posFinal.x - posInicial.x < 1 && (posFinal.x - posInicial.x > -1)))
                    {
                        print("Baixo");
                        right = false;
                        left = false;
                        up = false;
                        down = true;
                        idle = false;
                        direita = 0;
                        esquerda = 0;
                        baixo= baixo + 1;
                        cima = 0;
                        if (baixo == 1)
                        {
                            pontos.Somar(50);
                        }
                        if (baixo == 2)
                        {
                            pontos.Somar(25);
                        }
                        if (baixo >= 3)
                        {
                            pontos.Somar(10);
                        }
                    }
                }   
            }
        }
        // A single steering finger with no trick running resets tempoSlide to 0.5 and returns the
        // pose to idle; with zero fingers this reset does not happen.
        if(Input.touchCount == 1  && !sendoRadical){
            tempoSlide = .5f;
            right = false;
            left = false;
            up = false;
            down = false;
            idle = true;
        }
        
    }

    
}
