/*
 * Builds the end-of-run text from the current score and a saved top-five table, inserting the
 * score when it ranks. Awake loads the five entries, and Start reads Score.pontos, runs the five
 * rank checks in order, then renders the list. Each check moves the lower entries down one slot,
 * saving every key, before writing the new score, so the old fifth entry is dropped.
 */
using UnityEngine;
using TMPro;

public class HighScore : MonoBehaviour
{
    public TextMeshProUGUI Texto;

    public GameObject textoScore;
    public GameObject textoTempo;

    /// <summary>
    /// Local copies of the five saved entries, updated together with PlayerPrefs as each slot is
    /// rewritten; a missing key reads as 0.
    /// </summary>
    int scoreAtual, maiorScore, segMaior, terMaior, quaMaior, quiMaior;

   private void Awake()
   {
    maiorScore = PlayerPrefs.GetInt("Recorde");
    segMaior = PlayerPrefs.GetInt("Recorde2");
    terMaior = PlayerPrefs.GetInt("Recorde3");
    quaMaior = PlayerPrefs.GetInt("Recorde4");
    quiMaior = PlayerPrefs.GetInt("Recorde5");
   }
    void Start()
    {
        // Start runs only after the table object is activated, so points added before that, such
        // as TimeLimit's 100-point bonus, are counted.
        scoreAtual = GameObject.Find("Score").GetComponent<Score>().pontos;
        // Only one check can match, because after an insert the score equals the entry above the
        // next slot and fails that slot's strict upper bound. With a table of 500,400,300,200,100
        // and a score of 350, only the third check matches, giving 500,400,350,300,200.
        PontuacaoMaior1();
        PontuacaoMaior2();
        PontuacaoMaior3();
        PontuacaoMaior4();
        PontuacaoMaior5();

        // Also true when the score only ties the existing best, because a tie fails every strict
        // comparison and leaves the table unchanged.
        if (scoreAtual == maiorScore)
        {
            Texto.text = "Pontos: " + scoreAtual + "\nNOVO RECORDE!" + "\n\n1° - " + maiorScore +"\n2° - "
            + segMaior + "\n3° - " + terMaior + "\n4° - " + quaMaior + "\n5° - " + quiMaior;
            textoScore.gameObject.SetActive(false);
            textoTempo.gameObject.SetActive(false);
        }
        else
        {
            Texto.text = "Pontos: " + scoreAtual + "\n\n" + "1° - " + maiorScore + "\n2° - "
            + segMaior + "\n3° - " + terMaior + "\n4° - " + quaMaior + "\n5° - " + quiMaior;
            textoScore.gameObject.SetActive(false);
            textoTempo.gameObject.SetActive(false);
        }
   }
   void PontuacaoMaior1()
   {
    // A new best moves all four lower entries down before writing slot one. Copying from the
    // bottom up means each value is copied before it is overwritten.
    if (scoreAtual > maiorScore)
      {
         PlayerPrefs.SetInt("Recorde5",quaMaior);
        PlayerPrefs.Save();
        quiMaior = PlayerPrefs.GetInt("Recorde5");
        PlayerPrefs.SetInt("Recorde4",terMaior);
        PlayerPrefs.Save();
        quaMaior = PlayerPrefs.GetInt("Recorde4");
        PlayerPrefs.SetInt("Recorde3",segMaior);
        PlayerPrefs.Save();
        terMaior = PlayerPrefs.GetInt("Recorde3");
        PlayerPrefs.SetInt("Recorde2",maiorScore);
        PlayerPrefs.Save();
        segMaior = PlayerPrefs.GetInt("Recorde2");
        PlayerPrefs.SetInt("Recorde",scoreAtual);
        PlayerPrefs.Save();
        maiorScore = PlayerPrefs.GetInt("Recorde");
      }
   }
   void PontuacaoMaior2()
   {
    if (scoreAtual > segMaior && scoreAtual < maiorScore)
      {
       PlayerPrefs.SetInt("Recorde5",quaMaior);
        PlayerPrefs.Save();
        quiMaior = PlayerPrefs.GetInt("Recorde5");
        PlayerPrefs.SetInt("Recorde4",terMaior);
        PlayerPrefs.Save();
        quaMaior = PlayerPrefs.GetInt("Recorde4");
        PlayerPrefs.SetInt("Recorde3",segMaior);
        PlayerPrefs.Save();
        terMaior = PlayerPrefs.GetInt("Recorde3");
        PlayerPrefs.SetInt("Recorde2",scoreAtual);
        PlayerPrefs.Save();
        segMaior = PlayerPrefs.GetInt("Recorde2");
      }
   }
   void PontuacaoMaior3()
   {
    if (scoreAtual > terMaior && scoreAtual < segMaior)
      {
        PlayerPrefs.SetInt("Recorde5",quaMaior);
        PlayerPrefs.Save();
        quiMaior = PlayerPrefs.GetInt("Recorde5");
        PlayerPrefs.SetInt("Recorde4",terMaior);
        PlayerPrefs.Save();
        quaMaior = PlayerPrefs.GetInt("Recorde4");
        PlayerPrefs.SetInt("Recorde3",scoreAtual);
        PlayerPrefs.Save();
        terMaior = PlayerPrefs.GetInt("Recorde3");
      }
   }
   void PontuacaoMaior4()
   {
    if (scoreAtual > quaMaior && scoreAtual < terMaior)
      {
        PlayerPrefs.SetInt("Recorde5",quaMaior);
        PlayerPrefs.Save();
        quiMaior = PlayerPrefs.GetInt("Recorde5");
        PlayerPrefs.SetInt("Recorde4",scoreAtual);
        PlayerPrefs.Save();
        quaMaior = PlayerPrefs.GetInt("Recorde4");
      }
   }
   void PontuacaoMaior5()
   {
       if (scoreAtual > quiMaior && scoreAtual < quaMaior)
      {
        PlayerPrefs.SetInt("Recorde5",scoreAtual);
        PlayerPrefs.Save();
        quiMaior = PlayerPrefs.GetInt("Recorde5");
      }
   }
}
