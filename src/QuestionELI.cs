/*
 * Runs a multiple-choice question scene for QuestionEnLigne.questionActuel. initialisation sets up
 * the theme hint, copies a hidden template into one AfficheurPropositionELI per answer, sizes the
 * grid and restores the reveal or 50/50 state. It then waits for each tile to load before
 * reporting usage and removing the loading popup. A tile click reaches clicReponse, which asks for
 * confirmation and ends in revelerLaBonneReponse, where an answer with selectionne set counts as
 * correct. The 50/50 joker keeps eliminated indices in a static list, so a later visit to the same
 * question can disable them again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuestionELI : MonoBehaviour
{
    public DiffuseurSonAppli diffuseurSonAppli;

    //thematique en indice
    public GameObject ensembleAffichageThematique;
    public GameObject boutonDecouvrirThematique;
    public GameObject thematiqueDecouverte;
    public Text affichageThematique;

    //lancement des jokers
    public GameObject boutonJoker5050;

    //affichage des trois Propositions
    public GameObject afficheurProposition;
    public GameObject supportAfficheurProposition;

    public RectTransform rectTransformScrollPropostion;
    public GridLayoutGroup gridLayoutGroupProposition;

    //affichage après la reponse donnée
    public GameObject messageApresReponse; //message de retour une fois la réponse donnée
    public Text texteApresReponse; //message de retour une fois la réponse donnée

    //autre
    public DispacheurVersionGraphique dispacheurVersionGraphique;

    public PopupChargement popup;
    public DialogueModaleLauncher dialog;

    //----- variables gérée -----
    List<AfficheurPropositionELI> listAfficheurPropostion = new List<AfficheurPropositionELI>();
    int reponseDonnee = -1;
    /// <summary>
    /// Holds indices into listAfficheurPropostion. Being static, it outlives the scene;
    /// initialisation clears it only when neither review nor the joker applies.
    /// </summary>
    static List<int> listPointerPropostionDesactivePar5050 = new List<int>();

    private void Awake()
    {
        // Emptied before any tile of this scene is created.
        AfficheurBlocImageSon.listToutAfficheurBlocImageSon.Clear();

        // The template stays inactive; only its active copies are shown.
        afficheurProposition.SetActive(false);
        messageApresReponse.SetActive(false);

        dispacheurVersionGraphique.demandeAttendreFinDeChargementAvantFadeOutPopup();
    }

    // Start is called before the first frame update
    void Start()
    {
        if (ChargementEnJeu.verifSiQuestionAafficher())
        {
            ReponseDonnee.memoTempsLancementQuestion();

            StartCoroutine(initialisation());
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator initialisation()
    {
        //thématique si existe
        if (QuestionEnLigne.questionActuel.indices != null && QuestionEnLigne.questionActuel.indices.Count > 0 && QuestionEnLigne.questionActuel.indices[0] != null)
        {
            ensembleAffichageThematique.SetActive(true);

            affichageThematique.text = QuestionEnLigne.questionActuel.indices[0].texte;

            // The theme stays hidden behind a button unless the question is being reviewed or the
            // first hint joker has already been used.
            if (!Score.revoirLaQuestion && !Score.jokerIndicesUtilises[0])
            {
                boutonDecouvrirThematique.SetActive(true);
                thematiqueDecouverte.SetActive(false);
            }
            else
            {
                boutonDecouvrirThematique.SetActive(false);
                thematiqueDecouverte.SetActive(true);
            }
        }
        else
        {
            ensembleAffichageThematique.SetActive(false);
        }

        //attendre affichage version graphique
        yield return StartCoroutine(dispacheurVersionGraphique.attendreAffichageVersionGraphiqueTermine());

        //instantiation et affichage des trois propositions
        for (int i = 0; i < QuestionEnLigne.questionActuel.reponses.Count; i++)
        {
            GameObject ObjAfficheurPropositionELI = Instantiate(afficheurProposition, supportAfficheurProposition.transform) as GameObject;

            ObjAfficheurPropositionELI.SetActive(true);

            listAfficheurPropostion.Add(ObjAfficheurPropositionELI.GetComponent<AfficheurPropositionELI>());
            // The loop index is both the position in reponses and the value the tile passes back
            // to clicReponse.
            listAfficheurPropostion[listAfficheurPropostion.Count - 1].init(QuestionEnLigne.questionActuel.reponses[i], i, clicReponse, diffuseurSonAppli);
        }

        //laisser un frame de correction avant de re-dimensionner les cellule
        yield return null;

        //mise a jour gridLayout
        if (listAfficheurPropostion.Count <= 4)
        {
            // Two columns for up to four answers, three beyond that.
            gridLayoutGroupProposition.constraintCount = 2;
        }
        else
        {
            gridLayoutGroupProposition.constraintCount = 3;
        }

        //mise a jour du cellSize en fonction de la place disponible et du nb de réponse (faudait que ça soit dans un coroutine car attention avec les frames pour que ce soit a jour les width des parents)
        gridLayoutGroupProposition.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollPropostion, gridLayoutGroupProposition, listAfficheurPropostion.Count);

        //joker5050
        if (listAfficheurPropostion.Count > 2)
        {
            // With two or fewer answers there is nothing to eliminate, so the joker is hidden.
            boutonJoker5050.SetActive(true);
        }
        else
        {
            boutonJoker5050.SetActive(false);
        }

        // Review reveals the stored answer. A used joker reapplies the stored eliminations, so the
        // static list must still hold them. Otherwise the list is reset for this question.
        if (Score.revoirLaQuestion)
        {
            revelerLaBonneReponse(Score.reponsePointer);
        }
        else if (Score.joker5050utilise)
        {
            retirerPropositionEliminierPar5050();
        }
        else
        {
            listPointerPropostionDesactivePar5050.Clear();
        }


        //attendre la fin des chargements d'image et de code de chaque reponse
        for (int i = 0; i < listAfficheurPropostion.Count; i++)
        {
            // Set before chargeBlocCoroutine so the image loads with this crop option.
            listAfficheurPropostion[i].afficheurBloc.cropImageSurFond = true;

            yield return StartCoroutine(listAfficheurPropostion[i].afficheurBloc.chargeBlocCoroutine(QuestionEnLigne.questionActuel.reponses[i], diffuseurSonAppli, false, false, true, 0f, 0f, null, true));
        }

        // Usage is reported only after every tile has loaded.
        StartCoroutine(enregistrementUtilisation());

        dispacheurVersionGraphique.retirerPopupChargement();

        ReponseDonnee.memoTempsFinChargementQuestion();
    }

    public void clicVoirThematique()
    {
        Score.clicIndice(executerAffichageIndice, dialog);
    }

    void executerAffichageIndice()
    {
        // Marks the first hint as used, so a later visit shows the theme directly.
        Score.jokerIndicesUtilises[0] = true;
        boutonDecouvrirThematique.SetActive(false);
        thematiqueDecouverte.SetActive(true);
    }

    /// <summary>
    /// Removes wrong answers at random while the remaining wrong count plus one exceeds half the
    /// answer count, rounded down. For 4 answers with one correct: 3 wrong, half is 2, so two are
    /// removed and one remains. For 3 answers, half is 1, so both wrong answers go. If the player's
    /// pending choice is removed, reponseDonnee is reset to -1.
    /// </summary>
    public void clicJoker5050()
    {
        if (listAfficheurPropostion.Count > 2)
        {
            // Only answers whose selectionne flag is unset can be eliminated.
            List<int> listPointerPropostionDispo = new List<int>();

            //recupérer les propositions encore en lice
            for (int i = 0; i < QuestionEnLigne.questionActuel.reponses.Count; i++)
            {
                if (!QuestionEnLigne.questionActuel.reponses[i].selectionne)
                {
                    listPointerPropostionDispo.Add(i);
                }
            }

            int numSelection = 0;

            //tant qu'il reste plus d'une autre bonne réponse
            while (listPointerPropostionDispo.Count + 1 > QuestionEnLigne.questionActuel.reponses.Count / 2)
            {
                //selectionné une réponse a enlever
                numSelection = Random.Range(0, listPointerPropostionDispo.Count);
                //ajouter proposition retiré par le joker
                listPointerPropostionDesactivePar5050.Add(listPointerPropostionDispo[numSelection]);

                //si réponse donnée par le joueur vaut la réponse a enlever
                if (reponseDonnee == listPointerPropostionDispo[numSelection])
                {
                    //annuler les effets de la réponse données
                    reponseDonnee = -1;
                }

                //supprimé la réponse dispo
                listPointerPropostionDispo.RemoveAt(numSelection);
            }

            // The tiles are disabled through Score.clicJoker5050, with executerJoker5050 as the
            // callback.
            retirerPropositionEliminierPar5050();
        }
        else
        {
            boutonJoker5050.SetActive(false);
        }
    }

    void retirerPropositionEliminierPar5050()
    {
        Score.clicJoker5050(executerJoker5050, dialog);
    }

    void executerJoker5050()
    {
        for (int i = 0; i < listPointerPropostionDesactivePar5050.Count; i++)
        {
            // Each stored index points at a tile created in initialisation for the same question.
            listAfficheurPropostion[listPointerPropostionDesactivePar5050[i]].desactiver();
        }

        boutonJoker5050.SetActive(false);
    }

    public void clicReponse(int inNumReponse)
    {
        // Stored before confirmation; answering "Non" leaves it set.
        reponseDonnee = inNumReponse;

        dialog.Open("Êtes-vous sûr de votre réponse\u00A0?",
                             () => { validerReponse(); },
                             "Oui",
                             () => { },
                             "Non");
    }

    void validerReponse()
    {
        revelerLaBonneReponse(reponseDonnee);
    }

    public void clicBoutonPasser()
    {
        // -1 matches no answer index, so a skip is scored as wrong and no tile is marked.
        dialog.Open("Êtes-vous sûr de vouloir passer ? Vous ne marquerez pas de point et révélerez la bonne réponse.",
                             () => { ReponseDonnee.memoPasserQuestion(); revelerLaBonneReponse(-1); },
                             "Oui",
                             () => { },
                             "Non");
    }

    public void clicPasserAanecdote()
    {
        Anecdote.lancerSceneAnecdote(QuestionEnLigne.questionActuel);
    }

    /// <summary>
    /// marquerCommeRepondu runs on every tile first, so marquerMauvaiseReponse can then override
    /// the chosen tile.
    /// </summary>
    public void revelerLaBonneReponse(int inReponseDonnee)
    {
        messageApresReponse.SetActive(true);
        boutonJoker5050.SetActive(false);

        //color la réponse donnée
        for (int i = 0; i < listAfficheurPropostion.Count; i++)
        {
            listAfficheurPropostion[i].marquerCommeRepondu();
        }

        //activer la thematique puisqu'elle ne l'est plus
        boutonDecouvrirThematique.SetActive(false);
        // The theme is shown once the answer is revealed, even if the hint was never used.
        thematiqueDecouverte.SetActive(true);

        // The bounds check keeps -1 or an out-of-range index away from reponses; such a value is
        // scored as wrong.
        if (inReponseDonnee >= 0 && inReponseDonnee < QuestionEnLigne.questionActuel.reponses.Count && QuestionEnLigne.questionActuel.reponses[inReponseDonnee].selectionne)
        {
            texteApresReponse.text = "Félicitations ! C'est la bonne réponse\u00A0!";
            Score.majScoreEquipeActuelle(true, inReponseDonnee);
        }
        else
        {
            texteApresReponse.text = "Dommage\u00A0! Ce n'est pas la bonne réponse\u00A0!";
            if (inReponseDonnee >= 0 && inReponseDonnee < listAfficheurPropostion.Count)
            {
                listAfficheurPropostion[inReponseDonnee].marquerMauvaiseReponse();
            }
            Score.majScoreEquipeActuelle(false, inReponseDonnee);
        }

        // Usage is reported again after the answer, on top of the report at the end of
        // initialisation.
        StartCoroutine(enregistrementUtilisation());
    }

    IEnumerator enregistrementUtilisation()
    {
        // Each call adds a new component; initialisation and every reveal each add one.
        RemonterUtilisationAnimationServeur remonterUtilisationAnimationServeur = this.gameObject.AddComponent<RemonterUtilisationAnimationServeur>();

        yield return StartCoroutine(remonterUtilisationAnimationServeur.remonterUtilisationActuelle());
    }
}
