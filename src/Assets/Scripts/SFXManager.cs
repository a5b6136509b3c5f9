/*
 * Keeps a single SFX controller alive across scenes and sets the FMOD SFXs bus volume every frame
 * from a decibel value. In the Options scene, a tagged slider is synced into PlayerPrefs, and
 * Start reads that saved value back.
 */
using UnityEngine;
using FMOD.Studio;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using FMODUnity;

public class SFXManager : MonoBehaviour
{
    Bus bus;
    private static SFXManager obj;
    GameObject slider;

    [SerializeField, Range(-65, 10)] private float volume;

    /// <summary>
    /// A duplicate created when a scene reloads destroys itself, so the first instance keeps the
    /// bus and the volume.
    /// </summary>
    private void Awake()
    {
        if (obj != null)
        {
            Destroy(gameObject);
        }
        else
        {
            obj = this;
            DontDestroyOnLoad(gameObject);
        }
    }
    private void Start()
    {
        bus = RuntimeManager.GetBus("bus:/SFXs");
        volume = PlayerPrefs.GetFloat("VolumeSFX");
    }

    private void Update()
    {
        Scene sceneAtual = SceneManager.GetActiveScene();
        if(sceneAtual.name == "Options")
        {
            slider = GameObject.FindWithTag("SliderSFX");
            // For the first 0.2 s after load, the slider shows the stored volume. After that, the
            // slider sets the value.
            if(Time.timeSinceLevelLoad < 0.2f)
            {
                slider.GetComponent<Slider>().value = volume;
            }
            PlayerPrefs.SetFloat("VolumeSFX", slider.GetComponent<Slider>().value);
            volume = PlayerPrefs.GetFloat("VolumeSFX");
        }
        else if(sceneAtual.name == "MainGame")
        {
            slider = GameObject.Find("SFX");
        }
        else
        {
            slider = GameObject.Find("SFX");
        }
        
        // At -65 dB, the range floor, the bus is muted. For example, -20 dB becomes 10^(-1) = 0.1
        // linear.
        if (volume > -65)
        {
            bus.setVolume(DbToLinear(volume));
            bus.setMute(false);
        }
        else bus.setMute(true);
    }

    float DbToLinear(float dB)
    {
        
        return Mathf.Pow(10.0f, dB / 20.0f);
    }
}
