using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static state of the "Le bon mot" game: the word to find, drawn among the dictionary words that
/// have a definition (LectureDicoAvecCongugaison); it persists across scene loads until reset.
/// </summary>
public class InfoBonMot : MonoBehaviour
{
    public static WordBonMot motAtrouver = null;

    //remet à zéro la partie en cours
    public static void resetDonnee()
    {
        motAtrouver = null;
    }

    //tire au hasard un nouveau mot à trouver parmi les mots chargés qui ont une définition
    public static void changerLeMotAtrouver()
    {
        List<WordBonMot> listMot = new List<WordBonMot>();
        for (int i = 0; i < LectureDicoAvecCongugaison.listMotVsNbCharAvecDef.Length; i++)
        {
            listMot.AddRange(LectureDicoAvecCongugaison.listMotVsNbCharAvecDef[i]);
        }
        if (listMot.Count > 0)
        {
            motAtrouver = listMot[Random.Range(0, listMot.Count)];
            FonctionDebug.Log("Mot a trouver : " + motAtrouver.word);
        }
        else
        {
            FonctionDebug.Log("Aucun mot charge pour le bon mot");
        }
    }
}
