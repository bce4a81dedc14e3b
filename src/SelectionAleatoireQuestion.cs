/*
 * Draws questions for teams from the current game step held in EtapeJeu.
 * selectionUneQuestionParEquipe first moves EtapeJeu.pointerEtapeActuelle past steps with too few
 * questions and ends the game when none remain. It then gives each team a random question from the
 * difficulty list chosen by pointerNiveauOk. selectionQuestionAleatoire can remove the drawn
 * question from both the difficulty list and the step's listQuestion, and
 * remettreEnJeuQuestionNonUtilisee hands team questions back to the current step. All shared state
 * lives in static fields of EtapeJeu and Equipe.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SelectionAleatoireQuestion : MonoBehaviour
{
    public static void selectionUneQuestionParEquipe(int inNiveauMin)
    {
        List<Equipe> Listequipe = Equipe.recupListEquipeCroissant();

        // Each skipped step sets nouvelleEtape. The loop stops at the first step whose question
        // count reaches its nbQuestionMinimum, or when the pointer passes the last step.
        while ((EtapeJeu.pointerEtapeActuelle < EtapeJeu.listEtapeDeJeuDispo.Count) && (EtapeJeu.nbQuestionEtape(EtapeJeu.listEtapeDeJeuDispo[EtapeJeu.pointerEtapeActuelle]) < EtapeJeu.listEtapeDeJeuDispo[EtapeJeu.pointerEtapeActuelle].nbQuestionMinimum))
        {
            EtapeJeu.pointerEtapeActuelle += 1;
            EtapeJeu.nouvelleEtape = true;
        }

        if (EtapeJeu.pointerEtapeActuelle >= EtapeJeu.listEtapeDeJeuDispo.Count)
        {
            // All steps are exhausted, so the end scene is loaded and no question is drawn.
            SceneController.loadByName("Et_FinDeJeu");
        }
        else
        {

            // Teams are visited from the last entry of the ascending list to the first. Each draw
            // removes its question, so a later team draws from lists without it.
            for (int i = (Listequipe.Count - 1); i >= 0; i--)
            {
                //On cherche une question selon le niveau de l'équipe et le dernier résultat obtenu
                Listequipe[i].questionActuelle = selectionQuestionAleatoire(EtapeJeu.listEtapeDeJeuDispo[EtapeJeu.pointerEtapeActuelle].listQuestionVsDifficulte[pointerNiveauOk(Listequipe[i].bonneReponseAlaSuite, Listequipe[i].niveauActuelle, inNiveauMin)], true);
                FonctionDebug.Log("Question niveau " + Listequipe[i].questionActuelle.difficulte.ToString() + " pour " + Listequipe[i].nom);
            }

        }
    }


    /// <summary>
    /// Picks the index in the step's listQuestionVsDifficulte to draw from, starting at the team
    /// level minus inNiveauMin. A team with a streak (nbBonneReponse &gt; 0) first searches toward
    /// harder levels. The search then goes toward easier levels from the clamped start, and finally
    /// toward harder ones again; -1 comes back when every list is empty. Example: with 4 lists,
    /// team level 3 and minimum 1, the start is 2. If lists 2 and 3 are empty and the team has a
    /// streak, the upward pass fails and the downward pass returns 1 if that list holds questions.
    /// </summary>
    private static int pointerNiveauOk(int nbBonneReponse, int inPointerNiveauEquipe, int inNiveauMin)
    {
        int pointerNiveau = inPointerNiveauEquipe - inNiveauMin;
        EtapeJeu etapeActuelle = EtapeJeu.listEtapeDeJeuDispo[EtapeJeu.pointerEtapeActuelle];

        //-------------------Si la dernière réponse est une bonne réponse on commence vers les difficulté croissante---------------
        if (nbBonneReponse > 0)
        {
            while (pointerNiveau < etapeActuelle.listQuestionVsDifficulte.Length)
            {
                if (etapeActuelle.listQuestionVsDifficulte[pointerNiveau].Count > 0)
                {
                    return pointerNiveau;
                }
                FonctionDebug.Log("Plus de question niveau " + ((pointerNiveau + 1).ToString()));
                pointerNiveau++;
            }
        }

        //------------Si la question n'a pas été trouvé, Première boucle où into cherche une question à partir du pointeur de l'équipe vers les questions de difficutlté plus faible----------
        pointerNiveau = inPointerNiveauEquipe - inNiveauMin;
        // The start is clamped into 0..Length-1, so a team level outside the step's range starts
        // at the nearest existing list.
        if (pointerNiveau >= etapeActuelle.listQuestionVsDifficulte.Length)
        {
            pointerNiveau = etapeActuelle.listQuestionVsDifficulte.Length - 1;
        }
        if (pointerNiveau < 0)
        {
            pointerNiveau = 0;
        }
        
        while (pointerNiveau >= 0)
        {
            if (etapeActuelle.listQuestionVsDifficulte[pointerNiveau].Count > 0)
            {
                return pointerNiveau;
            }
            FonctionDebug.Log("Plus de question niveau " + ((pointerNiveau + 1).ToString()));
            pointerNiveau--;
        }

        //-------------------------Si la question n'a pas encore été trouvé------------Deuxieme boucle vers les difficultés croissantes---------------
        pointerNiveau = inPointerNiveauEquipe - inNiveauMin;
        // Same clamp. This last pass only matters when every list at or below the start is empty,
        // for example for a team without a streak whose lower levels are used up.
        if (pointerNiveau >= etapeActuelle.listQuestionVsDifficulte.Length)
        {
            pointerNiveau = etapeActuelle.listQuestionVsDifficulte.Length - 1;
        }
        if (pointerNiveau < 0)
        {
            pointerNiveau = 0;
        }

        while (pointerNiveau < etapeActuelle.listQuestionVsDifficulte.Length)
        {
            if (etapeActuelle.listQuestionVsDifficulte[pointerNiveau].Count > 0)
            {
                return pointerNiveau;
            }
            FonctionDebug.Log("Plus de question niveau " + ((pointerNiveau + 1).ToString()));
            pointerNiveau++;
        }

        //Dans les cas où il n'y a pas de question et aucun niveaux utilisables
        Debug.LogError("Plus de question dans l'etape" + EtapeJeu.pointerEtapeActuelle.ToString());
        return -1;
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so every index from 0 to Count-1 is
    /// equally likely.
    /// </summary>
    public static Question selectionQuestionAleatoire(List<Question> inListQuestion, bool inRetirerQuestion)
    {
        int chiffreAleatoire = 0;
        Question resultatQuestion = new Question();

        chiffreAleatoire = UnityEngine.Random.Range(0, inListQuestion.Count);
        resultatQuestion = inListQuestion[chiffreAleatoire];

        // Removal takes the question out of the given list and also out of the first entry in the
        // current step's listQuestion with the same idBDD, so nbQuestionDispo then sees one fewer.
        if (inRetirerQuestion)
        {
            inListQuestion.RemoveAt(chiffreAleatoire);

            //Retirer la question de listQuestion aussi
            for (int i = 0; i < EtapeJeu.listEtapeDeJeuDispo[EtapeJeu.pointerEtapeActuelle].listQuestion.Count; i++)
            {
                if (EtapeJeu.listEtapeDeJeuDispo[EtapeJeu.pointerEtapeActuelle].listQuestion[i].idBDD == resultatQuestion.idBDD)
                {
                    EtapeJeu.listEtapeDeJeuDispo[EtapeJeu.pointerEtapeActuelle].listQuestion.RemoveAt(i);
                    break;
                }
            }
        }
        return resultatQuestion;
    }

    /// <summary>
    /// Adds EtapeJeu.nbQuestionEtape for each step. The log shows the running total, not that
    /// step's count alone.
    /// </summary>
    public static int nbQuestionAnimation()
    {
        int tempNb = 0;

        for (int i = 0; i < EtapeJeu.listEtapeDeJeuFichier.Count; i++)
        {
            tempNb += EtapeJeu.nbQuestionEtape(EtapeJeu.listEtapeDeJeuDispo[i]);
            FonctionDebug.Log("Nombre question etape " + i.ToString() + ": " + tempNb.ToString());
        }
        return tempNb;
    }

    /// <summary>
    /// Counts what is left in each available step's listQuestion, which shrinks as
    /// selectionQuestionAleatoire removes drawn questions.
    /// </summary>
    public static int nbQuestionDispo()
    {
        int tempNb = 0;

        for (int i = 0; i < EtapeJeu.listEtapeDeJeuDispo.Count; i++)
        {
            tempNb += EtapeJeu.listEtapeDeJeuDispo[i].listQuestion.Count;
            FonctionDebug.Log("Nombre question etape " + i.ToString() + ": " + tempNb.ToString());
        }
        return tempNb;
    }

    /// <summary>
    /// Only teams from Equipe.pointeurEquipe to the end of the list give back their
    /// questionActuelle, and it goes into the step at the current pointer.
    /// </summary>
    public static void remettreEnJeuQuestionNonUtilisee()
    {
        for (int i = Equipe.pointeurEquipe; i < Equipe.listEquipe.Count; i++)
        {
            remetQuestionEnJeu(Equipe.listEquipe[i].questionActuelle);
        }
    }

    private static void remetQuestionEnJeu(Question inQuestion)
    {

        //Rajouter cette question en début de liste
        EtapeJeu.ajoutQuestionDansListQuestion(EtapeJeu.listEtapeDeJeuDispo[EtapeJeu.pointerEtapeActuelle], inQuestion);
    }

    /// <summary>
    /// A remaining count of exactly 0 loads the FinDuJeu scene.
    /// </summary>
    public static void selectionQuestionEquipeActuelle(int inNbQuestionRestante, int inNiveauMin, bool inRetirerQuestion)
    {
        if (inNbQuestionRestante == 0)
        {
            //Plus de question la partie s'arrête
            SceneController.loadByName("FinDuJeu");
        }
    }
}
