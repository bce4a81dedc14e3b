using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ecran de chargement du "mot le plus long" : charge une seule fois le dictionnaire, en montrant
/// la progression, puis lance le jeu.
/// </summary>
public class ChargementInitialMotPlusLongMotPLong : MonoBehaviour
{
    public Image jaugeChargement;
    public Text texteChargement;

    void Start()
    {
        StartCoroutine(chargementDictionnaire());
    }

    void Update()
    {
    }

    private IEnumerator chargementDictionnaire()
    {
        // Le dictionnaire reste en memoire d'une partie a l'autre.
        if (InfoMotPLong.dico.Count == 0)
        {
            updateLoadingProgress(0, 1);
            LectureAnimationHorsLigneMotPlusLong lectureDico = new LectureAnimationHorsLigneMotPlusLong();
            yield return StartCoroutine(lectureDico.remplirListQuestionAvecFichier(this));
        }
        SceneControllerLauncher.loadByName("QuestionLeMotLePlusLong");
    }

    public void updateLoadingProgress(int inNbCharge, int inNbTotal)
    {
        float progression = 0f;
        if (inNbTotal > 0)
        {
            progression = (float)inNbCharge / inNbTotal;
        }
        if (jaugeChargement != null)
        {
            jaugeChargement.fillAmount = progression;
        }
        if (texteChargement != null)
        {
            texteChargement.text = "Chargement du dictionnaire : " + ((int)(progression * 100)).ToString() + " %";
        }
    }
}
