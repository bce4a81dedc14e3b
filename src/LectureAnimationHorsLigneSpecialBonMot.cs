using System.Collections;
using UnityEngine;

/// <summary>
/// Loads, from the dictionary files shipped with the application, every word of 2 to 10 letters
/// for "Le bon mot" (LectureDicoAvecCongugaison's lists, where InfoBonMot draws the word to find).
/// </summary>
public class LectureAnimationHorsLigneSpecialBonMot
{
    public const int NB_LETTRE_MINI = 2;
    public const int NB_LETTRE_MAX = 10;

    public IEnumerator remplirListQuestionAvecFichier()
    {
        // The lists of words with a definition are appended to by each load, so they are emptied
        // first to avoid counting a word twice.
        for (int i = 0; i < LectureDicoAvecCongugaison.listMotVsNbCharAvecDef.Length; i++)
        {
            LectureDicoAvecCongugaison.listMotVsNbCharAvecDef[i].Clear();
        }
        GameObject support = new GameObject("LectureDicoBonMot");
        LectureDicoAvecCongugaison lectureDico = support.AddComponent<LectureDicoAvecCongugaison>();
        yield return lectureDico.remplirListQuestionAvecFichier(NB_LETTRE_MINI, NB_LETTRE_MAX);
        Object.Destroy(support);
    }
}
