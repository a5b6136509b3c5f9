/*
 * Keeps a single persistent instance that holds the control choice in the static controle flag,
 * loaded from the saved "Ligado" preference. In the Options scene, the first frame sets the toggle
 * from the flag and later frames copy the toggle back. In other scenes, every frame commits the
 * choice and saves it. The controllers read the flag in Awake, so a change takes effect from the
 * next scene load.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class ControlManager : MonoBehaviour
{
    private static ControlManager obj;
    bool checar;
    public static bool controle;
    int contador = 0;

      private void Awake()
    {
        if(obj != null)
        {
            Destroy(this.gameObject);
        }
        else
        {
            obj = this;
            DontDestroyOnLoad(this.gameObject);
        }
        if(PlayerPrefs.GetInt("Ligado") == 1)
        {
            controle = true;            
        }
        else
        {
            controle = false;
        }
        checar = controle;

        
    }

    private void Update()
    {
        if (SceneManager.GetActiveScene().name == "Options")
        {
            Toggle toggle = GameObject.Find("Toggle").GetComponent<Toggle>();
            if (contador == 0)
            {
                toggle.isOn = controle;
                contador++;
            }
            checar = toggle.isOn;
        }
        else 
        {
            controle = checar;
            contador = 0;
            if(controle == true)
            {
                PlayerPrefs.SetInt("Ligado", 1);
            }
            else
            {
                PlayerPrefs.SetInt("Ligado", 0);
            }   
        }

    }
}
