/*
 * Shows 120 minus the whole seconds since the scene loaded; after 35.7 s it shows 85.
 */
using UnityEngine;
using TMPro;

public class Timer : MonoBehaviour
{
    public TextMeshProUGUI texto;
    public int tempoRestante;
 
    void Start()
    {
        tempoRestante = 120;
    }

    void FixedUpdate()
    {
        tempoRestante = 120 - (int)Time.timeSinceLevelLoad;
        texto.text = "Tempo: " + tempoRestante;
    }
}
