/*
 * Keeps the run's point total and rewrites the on-screen label each time Somar adds to it; the
 * controllers and TimeLimit call Somar.
 */
using TMPro;
using UnityEngine;

public class Score : MonoBehaviour
{
    int pontosMin;
    string Pontuacao = "Pontos: ";
    public int pontos;

    public TextMeshProUGUI Texto;

    void Start()
    {
        Texto.text = Pontuacao + pontosMin;
        Atualizar();
    }

    void Atualizar()
    {
        Texto.text = Pontuacao + pontos;
    }

    public void Somar (int x )
    {
        pontos = pontos + x;
        Atualizar();
    }

    void Resetar()
    {
        pontos = pontosMin;
    }
}
