/*
 * Moves the player up and down by tilting the device and reads one-finger swipes as tricks that
 * score points, while also driving the pause, resume and end-screen UI. Awake enables it only when
 * the saved control option is on, and the touch controller only when it is off, so exactly one of
 * them runs. Update clamps the tilt into dirY, and FixedUpdate adds it to the body's vertical
 * velocity. A recognised swipe sets sendoRadical, which holds the player still for one second.
 * Hazards and TimeLimit set the static morto flag, and Update then shows the end screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AccelController : MonoBehaviour
{
    Rigidbody2D rb2d;
    Vector3 posInicial, posFinal;
    Score pontos;
    Touch toc;

    public GameObject pause;
    public GameObject play;
    public GameObject tabelaHS;
    public GameObject btnMainMenu;
    public GameObject btnReplay;
    public GameObject timer;
    public GameObject txtPontos;

    /// <summary>
    /// dirY is the clamped tilt added to vertical speed on each physics step. tempoSlide decides
    /// whether a finished touch can count as a swipe. tempoSendoRadical counts down the one-second
    /// freeze after a trick.
    /// </summary>
    float dirY,tempoSlide,tempoSendoRadical;
    /// <summary>
    /// Static and shared with the hazard triggers and TimeLimit, which set it; Start clears it at
    /// the beginning of each run.
    /// </summary>
    public static bool morto;

    bool sendoRadical,pausado;

    /// <summary>
    /// Counts consecutive swipes in one direction; a swipe in a different direction zeroes the
    /// other three counters, so a repeat earns 50, then 25, then 10.
    /// </summary>
    int direita = 0, esquerda = 0, baixo = 0, cima = 0;

    /// <summary>
    /// AnimationManager reads these as animator booleans. After a swipe only one direction is true,
    /// and idle returns when no finger is down.
    /// </summary>
    public bool right, left, down, up, idle;

    

//------------------------------------------------------------------------
    void Awake()
    {
        // Awake runs even if the component ends up disabled, but a disabled component gets no
        // Start or Update, so the UI setup below happens only for the active controller.
        if (ControlManager.controle == true)
        {
            enabled = true;
        }
        else
        {
            enabled = false;
        }
    }

    void Start()
    {
        // Time.timeScale carries over between scene loads, so a run started after a pause or game
        // over would otherwise stay frozen.
        Time.timeScale = 1.0f;
        pontos = GameObject.Find("Score").GetComponent<Score>();
        rb2d = GetComponent<Rigidbody2D>();
        tabelaHS.gameObject.SetActive(false);
        btnMainMenu.SetActive(false);
        btnReplay.SetActive(false);
        play.SetActive(false);
        pause.SetActive(true);
        timer.SetActive(true);
        txtPontos.SetActive(true);
        pausado = false;
        idle = true;
        morto = false;
        sendoRadical = false;
        // 0.5 is the reset value. Radical's Ended check needs tempoSlide to have dropped below it.
        tempoSlide = .5f;
        tempoSendoRadical = 1f;

    }
    //-----------------------------------------------------------------------------------
    void Update() // Checa sempre
    {
        // Steering and swipe reading stop during a trick, after death and while paused.
        if (!sendoRadical && !morto && !pausado)
        {
            Time.timeScale = 1f;
            Radical();
            Rotacao();
            dirY = Input.acceleration.y;
            // Clamps the tilt to ±0.05, so one physics step changes vertical speed by at most
            // 0.05; a reading of 0.3, for example, becomes 0.05.
            if (dirY > .05f)
            {
                dirY = .05f;
            }
            if (dirY < -.05f)
            {
                dirY = -.05f;
            }
        }

        // Morto is called on every frame while dead, keeping the time scale at zero and the end
        // screen visible.
        if (morto){
            Time.timeScale = 0f;
            Morto();
            rb2d.velocity = new Vector2(0, 0);
        }
         
        // Also runs while paused. With timeScale at 0, deltaTime is 0, so the freeze countdown
        // waits until play resumes.
        if (sendoRadical)
        {
            rb2d.velocity = new Vector2(0, 0);
            dirY = 0;
            tempoSendoRadical -= Time.deltaTime;
            if (tempoSendoRadical <= 0f)
            {
                tempoSendoRadical = 1f;
                sendoRadical = false;
            }
        }
    }

    //----------------------------------------------------------------------------------
    void Rotacao()
    {
        // Turns the player only while time runs at normal speed, by 0.1 degrees per frame toward
        // the tilt, with no limit on the total angle.
        if (Time.timeScale == 1f)
        {
            float zRotacao = 0f;
            if (dirY > 0f)
            {
                zRotacao += .1f;
            }
            if (dirY < 0f)
            {
                zRotacao -= .1f;
            }
            transform.Rotate(0f, 0f, zRotacao);
        }

    }
    //---------------------------------------------------------------
    private void FixedUpdate()
    {
        // Adds dirY instead of setting the speed, so a held tilt keeps accelerating the player; a
        // dirY of zero keeps the current vertical speed.
        rb2d.velocity = new Vector2(0, rb2d.velocity.y + dirY);
    }

    //-------------------------------------------------------------
    public void Pausar()
    {
        // Zeroing the velocity means the player starts from rest when play resumes.
        pausado = true;
        Time.timeScale = 0f;
        rb2d.velocity = new Vector2(0, 0);
        pause.gameObject.SetActive(false);
        play.gameObject.SetActive(true);
        
    }
    public void Continuar()
    {
        pausado = false;
        Time.timeScale = 1f;
        // A tempoSlide of 0 fails Radical's 0 < tempoSlide check, so no swipe counts until a frame
        // with no fingers resets it to 0.5.
        tempoSlide = 0f;
        pause.gameObject.SetActive(true);
        play.gameObject.SetActive(false);
        
    }
    /// <summary>
    /// Hides the play controls and the score label, and shows the high-score table and the
    /// navigation buttons.
    /// </summary>
    public void Morto()
    {
        morto = true;
        Time.timeScale = 0f;
        tabelaHS.gameObject.SetActive(true);
        btnMainMenu.SetActive(true);
        btnReplay.SetActive(true);
        play.SetActive(false);
        pause.SetActive(false);
        timer.SetActive(false);
        txtPontos.GetComponent<TMPro.TextMeshProUGUI>().enabled = false;
    }

    //---------------------------------------------------------------
    void Radical() {
        // Reads swipes only when exactly one finger is down; with two or more fingers nothing is
        // recognised.
        if (Input.touchCount == 1)
        {
            toc = Input.GetTouch(0);
            if (toc.phase == TouchPhase.Began)
            {
                posInicial = Camera.main.ScreenToWorldPoint(toc.position);
                // A Began phase lowers tempoSlide from 0.5 by one frame's time, which lets the
                // Ended check below pass. A touch whose Began was not seen keeps 0.5 and is
                // ignored.
                tempoSlide -= Time.deltaTime;
            }

            if (toc.phase == TouchPhase.Ended)
            {
                posFinal = Camera.main.ScreenToWorldPoint(toc.position);
                // Needs a value strictly between 0 and 0.5. It is 0 after a resume or an earlier
                // swipe, and 0.5 when no Began was seen.
                if (tempoSlide > 0 && tempoSlide < .5f)
                {
                    tempoSlide = 0;
                        if (posInicial != posFinal)
                        {
                            // Rejects a swipe with exactly zero horizontal or exactly zero
                            // vertical movement, so a perfectly straight line does not count.
                            if ((posFinal.x - posInicial.x) != 0 && (posFinal.y - posInicial.y) != 0)
                            {
                                // A right swipe needs more than 0.3 world units of x travel and
                                // less than 1 unit of y drift. From (0,0) to (1,0.5) gives dx 1
                                // and dy 0.5, which counts as right.
                                if (!sendoRadical && (posFinal.x - posInicial.x > .3f && (posFinal.y - posInicial.y < 1 && (posFinal.y - posInicial.y > -1))))
                                {
                                    print("Direita");
                                    right = true;
                                    left = false;
                                    up = false;
                                    down = false;
                                    idle = false;
                                    sendoRadical = true;
                                    direita++;
                                    esquerda = 0;
                                    baixo = 0;
                                    cima = 0;
                                    // The counter sets the payout. Swiping right, right, right,
                                    // then left scores 50+25+10+50.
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
                                // Each later branch also checks !sendoRadical, so once one
                                // direction matches the rest are skipped. A diagonal with dx 0.5
                                // and dy 0.5 matches right before up.
                                if (!sendoRadical && (posFinal.x - posInicial.x < -.3f && (posFinal.y - posInicial.y < 1 && (posFinal.y - posInicial.y > -1))))
                                {
                                    print("Esquerda");
                                    right = false;
                                    left = true;
                                    up = false;
                                    down = false;
                                    idle = false;
                                    sendoRadical = true;
                                    direita = 0;
                                    esquerda++;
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
                                // Vertical swipes mirror the horizontal ones: more than 0.3 units
                                // of y travel with under 1 unit of x drift.
                                if (!sendoRadical && ((posFinal.y - posInicial.y > .3f) && (posFinal.x - posInicial.x < 1 && (posFinal.x - posInicial.x > -1))))
                                {
                                    print("Cima");
                                    right = false;
                                    left = false;
                                    up = true;
                                    down = false;
                                    idle = false;
                                    sendoRadical = true;
                                    direita = 0;
                                    esquerda = 0;
                                    baixo = 0;
                                    cima++;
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
                                if (!sendoRadical && (posFinal.y - posInicial.y < -.3f && posFinal.x - posInicial.x < 1 && (posFinal.x - posInicial.x > -1)))
                                {
                                    print("Baixo");
                                    right = false;
                                    left = false;
                                    up = false;
                                    down = true;
                                    idle = false;
                                    sendoRadical = true;
                                    direita = 0;
                                    esquerda = 0;
                                    baixo++;
                                    cima = 0;
                                    if (baixo == 1)
                                    {
                                        pontos.Somar(50);
                                    }
                                    if (baixo == 2)
                                    {
                                        pontos.Somar(25);
                                    }
                                    if (baixo >=3)
                                    {
                                        pontos.Somar(10);
                                    }
                                }
                            }
                        }
                }
            }
        }
        // With no fingers down and no trick running, the pose returns to idle and tempoSlide is
        // reset so the next swipe can count.
        if (Input.touchCount == 0 && !sendoRadical)
        {
            right = false;
            left = false;
            up = false;
            down = false;
        idle = true;
            tempoSlide = .5f;
        }
    }
}
