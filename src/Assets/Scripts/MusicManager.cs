/*
 * Plays one persistent FMOD music event across scenes and, on every frame, sets its "Game" and
 * "GameOver" parameters and the main music bus volume. Any instance after the first destroys
 * itself and leaves the first in place. The trigger scripts write game and gameOver, and Update
 * passes them to FMOD. Outside MainGame and Options, Update clears both, and in the first such
 * frame after MainGame it triggers the event's cue once.
 */
using FMOD.Studio;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MusicManager : MonoBehaviour
{
    private EventInstance instancia;
    private FMOD.Studio.Bus bus;

    private static MusicManager obj;
    GameObject slider;

    [FMODUnity.EventRef]
    public string fmodEvent;

    
    [SerializeField]
    [Range(0f,1f)]
    public int game;

    [SerializeField]
    [Range(0f, 1f)]
    public int gameOver;

    [SerializeField]
    [Range(-65f, 10f)]
    float volume;

    int controleCue = 0;

    private void Awake()
    {
        if(obj != null)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            obj = this;
            DontDestroyOnLoad(this.gameObject);
            

        }
    }

    private void Start()
    {
        instancia = FMODUnity.RuntimeManager.CreateInstance(fmodEvent);
        instancia.start();
        bus = FMODUnity.RuntimeManager.GetBus("bus:/MainMusic");
        controleCue = 0;
        volume = PlayerPrefs.GetFloat("VolumeM");
    }

    private void Update()
    {
        Scene cena = SceneManager.GetActiveScene();
        if (cena.name == "Options")
        {
            slider = GameObject.FindWithTag("SliderMusic");
            // Only during the first 0.2 s after Options loads does the slider take the saved
            // volume; after that the saved value follows the slider.
            if (Time.timeSinceLevelLoad < .2f)
            {
                slider.GetComponent<UnityEngine.UI.Slider>().value = volume;
            }
            PlayerPrefs.SetFloat("VolumeM", slider.GetComponent<UnityEngine.UI.Slider>().value);
            volume = PlayerPrefs.GetFloat("VolumeM");
        }
        else if (cena.name == "MainGame")
        {
            controleCue = 1;
            game = 1;
            slider = GameObject.Find("Music");
        } 
        else {
            gameOver = 0;
            game = 0;
            slider = GameObject.Find("Music");
            if(controleCue == 1)
            { 
                instancia.triggerCue();
                controleCue = 0;
            }
        }
        // Volume is in decibels: -65 or lower mutes the bus, and anything above is converted to a
        // linear gain.
        if (volume > -65)
        {
            bus.setVolume(this.DbToLinear(volume));
            bus.setMute(false);
        }
        else
        {
            bus.setMute(true);
        }
        
        instancia.setParameterByName("Game", game);
        instancia.setParameterByName("GameOver", gameOver);
    }
     private float DbToLinear(float dB)
    {
        // Gain is 10^(dB/20), so -20 dB gives 0.1, 0 dB gives 1, and 10 dB about 3.16.
        return Mathf.Pow(10, dB / 20);
    }
}
