/*
 * Runs the before/after timeline question, in which the player places the current question's tile
 * among tiles of earlier questions sorted by date. initialisation picks year or day/month
 * comparison, fills the tile list, and stores every accepted insertion slot in bonnePosition
 * before loading tile contents. A chosen slot is confirmed in a dialog, then checked in
 * traitementApresChoixPlacementTuile. A correct answer appends the current question to the static
 * list and loads the scene named QuestionAvantApres, so the timeline grows from one question to
 * the next. Static fields such as modeJeu and the 50/50 zone carry state across those scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuestionAvantApres : MonoBehaviour
{
    public GameObject supportTuileFrise;
    public GameObject afficheurTuileFrise;
    public TempPlacementTuileAvantApres tempTuileReponse;

    public RectTransform rectTransformScrollFrise;
    public GridLayoutGroup gridLayoutGroupFrise;
    public AfficheurBlocImageSon afficheurTuileAplacer;

    /// <summary>
    /// Static, so it survives the scene reload after a correct placement. It keeps insertion order,
    /// which is why trimming drops the earliest additions.
    /// </summary>
    public static List<QuestionEnLigne> listQuestionsAafficherSurTuileFrise = new List<QuestionEnLigne>();
    private List<TuileFriseAvantApres> listeTuileFriseAffichees = new List<TuileFriseAvantApres>();

    /// <summary>
    /// Sorted copy used to build the tiles: tile index i is entry i of this list.
    /// </summary>
    private List<QuestionEnLigne> listQuestionsSurFriseOrdreChronologique = new List<QuestionEnLigne>();

    public DiffuseurSonAppli diffuseurSonAppli;

    /// <summary>
    /// Index of the first of the two tiles marked by the 50/50 joker, or -1 when none is chosen. It
    /// is static, so a reload can redraw the marks.
    /// </summary>
    public static int pointerDebutZone5050affichee = -1;
    public GameObject boutonJoker5050;

    /// <summary>
    /// Accepted slots: slot 0 is before the first tile, slot n is after the last of n tiles, and
    /// slot i is between tiles i-1 and i.
    /// </summary>
    private List<int> bonnePosition = new List<int>();

    public GameObject messageApresReponse;
    public Text texteApresReponse;

    public DispacheurVersionGraphique dispacheurVersionGraphique;

    public DragAndDropAvantApres dragAndDrop;

    public AffichageTuileAvantApresPleinEcran affichageTuileEnGrand;

    public PopupChargement popup;

    public DialogueModaleLauncher dialog;

    /// <summary>
    /// -1 until initialisation decides. It is static, so the first question sets the mode and later
    /// reloads keep it.
    /// </summary>
    public static int modeJeu = -1;
    public const int MODE_JEU_ANNEE = 0;
    public const int MODE_JEU_JOUR_MOIS = 1;

    private const int nbTuileMax = 6;

    void Awake()
    {
        // The list is static, so it is emptied at the start of this scene.
        AfficheurBlocImageSon.listToutAfficheurBlocImageSon.Clear();

        messageApresReponse.SetActive(false);
        // The template stays hidden; only its clones are activated and shown.
        afficheurTuileFrise.SetActive(false);
        tempTuileReponse.gameObject.SetActive(false);

        dispacheurVersionGraphique.demandeAttendreFinDeChargementAvantFadeOutPopup();

    }

    void Start()
    {
        // When verifSiQuestionAafficher returns false, no timer starts and nothing is built.
        if (ChargementEnJeu.verifSiQuestionAafficher())
        {
            ReponseDonnee.memoTempsLancementQuestion();

            StartCoroutine(initialisation());
        }
    }

    void Update()
    {
        
    }

    IEnumerator initialisation()
    {
        // The mode is chosen once. If every remaining question shares the current question's year,
        // day/month mode is used; otherwise year mode is used. Null or dateless entries are
        // removed during the scan, and the i-- keeps the shifted entry from being skipped. The
        // scan stops at the first different year, so entries after it are not cleaned.
        if (modeJeu == -1) {
            bool tousDeLaMemeAnnee = true;
            int anneeQuestionEnCours = QuestionEnLigne.questionActuel.date.annee;
            for (int i = 0; i < ChargementEnJeu.listQuestionRestanteSequenceEnCours.Count; i++) {
                if (ChargementEnJeu.listQuestionRestanteSequenceEnCours[i] == null || ChargementEnJeu.listQuestionRestanteSequenceEnCours[i].date == null) {
                    ChargementEnJeu.listQuestionRestanteSequenceEnCours.RemoveAt(i);
                    i--;
                    continue;
                }
                if (anneeQuestionEnCours == ChargementEnJeu.listQuestionRestanteSequenceEnCours[i].date.annee) {
                    continue;
                }
                tousDeLaMemeAnnee = false;
                break;
            }
            if (tousDeLaMemeAnnee) {
                modeJeu = MODE_JEU_JOUR_MOIS;
            } else {
                modeJeu = MODE_JEU_ANNEE;
            }
        }

        // An empty timeline is rebuilt from content IDs the animation already played, looked up in
        // listQuestionPreCharge. IDs with no match are dropped.
        if (listQuestionsAafficherSurTuileFrise.Count == 0 && ChargementEnJeu.utilisationAnimation != null && ChargementEnJeu.utilisationAnimation.listContenuJoue.Count > 0) {
            List<int> tempList = ChargementEnJeu.utilisationAnimation.recupListContenusReellementJouee();
            for (int i = 0; i < tempList.Count; i++) {
                QuestionEnLigne tempQuestion = QuestionEnLigne.recupQuestionDansListVsID(tempList[i],QuestionEnLigne.listQuestionPreCharge);
                if (tempQuestion != null) {
                    listQuestionsAafficherSurTuileFrise.Add(tempQuestion);
                }
            }

        }

        QuestionEnLigne questionTuileFriseVariable = null;
        if (ChargementEnJeu.utilisationAnimation != null) {
            // If the timeline is still empty, random remaining questions are drawn and each draw
            // is removed from the list. A null draw or the current question is discarded, so the
            // loop ends once one tile is found or the list runs out.
            while (listQuestionsAafficherSurTuileFrise.Count == 0 && ChargementEnJeu.listQuestionRestanteSequenceEnCours.Count > 0) {
                int randomIndexDansListTemp = Random.Range(0, ChargementEnJeu.listQuestionRestanteSequenceEnCours.Count);
                questionTuileFriseVariable = ChargementEnJeu.listQuestionRestanteSequenceEnCours[randomIndexDansListTemp];
                if (questionTuileFriseVariable != null && questionTuileFriseVariable.ID != QuestionEnLigne.questionActuel.ID) {
                    listQuestionsAafficherSurTuileFrise.Add(questionTuileFriseVariable);

                    ChargementEnJeu.enregistrementContenusJoues(questionTuileFriseVariable.ID);
                }
                ChargementEnJeu.listQuestionRestanteSequenceEnCours.RemoveAt(randomIndexDansListTemp);
            }
        } else if(InfoPCA.questionEnCreation != null && listQuestionsAafficherSurTuileFrise.Count == 0){ //frise pour previsu en creation
            modeJeu = MODE_JEU_ANNEE;
            listQuestionsAafficherSurTuileFrise.Add(InfoPCA.questionEnCreation);
        }

        //retrait des tuiles pour avoir 6 max
        if (!Score.revoirLaQuestion) {
            // Removing index 0 drops the earliest-added tiles; for example, 8 entries become the
            // last 6 added. In review mode the list is kept whole.
            while (listQuestionsAafficherSurTuileFrise.Count > nbTuileMax) {
                listQuestionsAafficherSurTuileFrise.RemoveAt(0);
            }
        }

        listQuestionsSurFriseOrdreChronologique = QuestionEnLigne.classerListOrdreDate(listQuestionsAafficherSurTuileFrise);

        // Tiles are instantiated only after the graphic version has been displayed.
        yield return StartCoroutine(dispacheurVersionGraphique.attendreAffichageVersionGraphiqueTermine());

        for (int i = 0; i < listQuestionsSurFriseOrdreChronologique.Count; i++)
        {
            GameObject clone = Instantiate(afficheurTuileFrise, supportTuileFrise.transform);
            clone.SetActive(true);
            listeTuileFriseAffichees.Add(clone.GetComponent<TuileFriseAvantApres>());

            // Each tile receives its chronological index, which is also its index in
            // listeTuileFriseAffichees.
            listeTuileFriseAffichees[listeTuileFriseAffichees.Count - 1].init(this,listQuestionsSurFriseOrdreChronologique[i],i);
        }

        // The question being created replaces the current question unless its ID is -1.
        if (InfoPCA.questionEnCreation != null && InfoPCA.questionEnCreation.ID != -1)
        {
            QuestionEnLigne.questionActuel = InfoPCA.questionEnCreation;
        }

        if (QuestionEnLigne.questionActuel.question != null && QuestionEnLigne.questionActuel.question.Count > 0)
        {
            afficheurTuileAplacer.afficherTexte(QuestionEnLigne.questionActuel.question[0], diffuseurSonAppli, true, true, true, 0f, 0f, null, true);

            tempTuileReponse.gameObject.SetActive(true);

            // init runs while the placeholder is active, then the placeholder is hidden until
            // ajouterTempTuilePlacementReponse shows it.
            tempTuileReponse.init(afficheurTuileAplacer, this);
            tempTuileReponse.gameObject.SetActive(false);
        }

        // Slot 0 is accepted when the current date is not later than the first tile's date.
        // Because && binds tighter than ||, each test reads as "year mode with a year comparison"
        // or "day/month mode with a full date comparison".
        bonnePosition.Clear();
        if (modeJeu == MODE_JEU_ANNEE && QuestionEnLigne.questionActuel.date.annee <= listeTuileFriseAffichees[0].questionSurTuile.date.annee || modeJeu == MODE_JEU_JOUR_MOIS && (DateFiltre.date1StrictementPlusAncienne(QuestionEnLigne.questionActuel.date, listeTuileFriseAffichees[0].questionSurTuile.date) || DateFiltre.verifDateEgale(QuestionEnLigne.questionActuel.date, listeTuileFriseAffichees[0].questionSurTuile.date)))
        {
            if (!bonnePosition.Contains(0))
            {
                bonnePosition.Add(0);
            }
        }
        // Slot i is accepted when the current date lies between tiles i-1 and i, with both ends
        // included. For example, with tiles 1950 and 1980 in year mode and a current year of 1980,
        // slot 1 is accepted here and slot 2 below, since an equal date fits on either side.
        for (int i = 1; i < listeTuileFriseAffichees.Count; i++)
        {
            if (modeJeu == MODE_JEU_ANNEE && QuestionEnLigne.questionActuel.date.annee <= listeTuileFriseAffichees[i].questionSurTuile.date.annee || modeJeu == MODE_JEU_JOUR_MOIS && (DateFiltre.date1StrictementPlusAncienne(QuestionEnLigne.questionActuel.date, listeTuileFriseAffichees[i].questionSurTuile.date) || DateFiltre.verifDateEgale(QuestionEnLigne.questionActuel.date, listeTuileFriseAffichees[i].questionSurTuile.date)))
            {
                if ((modeJeu == MODE_JEU_ANNEE && QuestionEnLigne.questionActuel.date.annee >= listeTuileFriseAffichees[i - 1].questionSurTuile.date.annee) || (modeJeu == MODE_JEU_JOUR_MOIS && DateFiltre.verifDateSuperieurOuEgale(QuestionEnLigne.questionActuel.date, listeTuileFriseAffichees[i - 1].questionSurTuile.date, true)))
                {
                    if (!bonnePosition.Contains(i))
                    {
                        bonnePosition.Add(i);
                    }
                }
            }
        }
        // The slot after the last tile has an index equal to the tile count. It is accepted when
        // the date is not earlier than the last tile's date, and the value 1000 is added alongside
        // it.
        if (modeJeu == MODE_JEU_ANNEE && QuestionEnLigne.questionActuel.date.annee >= listeTuileFriseAffichees[listeTuileFriseAffichees.Count - 1].questionSurTuile.date.annee
            || modeJeu == MODE_JEU_JOUR_MOIS && DateFiltre.verifDateSuperieurOuEgale(QuestionEnLigne.questionActuel.date, listeTuileFriseAffichees[listeTuileFriseAffichees.Count - 1].questionSurTuile.date, true))
        {
            if (!bonnePosition.Contains(listeTuileFriseAffichees.Count))
            {
                bonnePosition.Add(listeTuileFriseAffichees.Count);
            }
            if (!bonnePosition.Contains(1000))
            {
                bonnePosition.Add(1000);
            }
        }

        // The joker is offered only with more than three tiles and while Score.joker5050utilise is
        // false.
        if (listQuestionsAafficherSurTuileFrise.Count > 3 && !Score.joker5050utilise)
        {
            boutonJoker5050.SetActive(true);
        }
        else
        {
            boutonJoker5050.SetActive(false);
        }

        // Review mode reveals the answer. Otherwise a zone stored before the reload is redrawn, or
        // a stale zone is cleared when the joker is unused.
        if (Score.revoirLaQuestion)
        {
            revelerLaBonneReponse();
        }
        else if (Score.joker5050utilise && pointerDebutZone5050affichee != -1)
        {
            afficherZone5050();
        }
        else if(!Score.joker5050utilise)
        {
            pointerDebutZone5050affichee = -1;
        }

        // Cells are sized for one more element than the tile count.
        gridLayoutGroupFrise.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollFrise, gridLayoutGroupFrise, (listQuestionsAafficherSurTuileFrise.Count+1), true);
        for (int i = 0; i < listeTuileFriseAffichees.Count; i++)
        {
            // Tiles load one at a time, each waiting for the previous one, from the first block of
            // each tile's question.
            yield return StartCoroutine(listeTuileFriseAffichees[i].AfficheurBlocImageSon.chargeBlocCoroutine(listeTuileFriseAffichees[i].questionSurTuile.question[0], diffuseurSonAppli, false, false, true, 0f, 0f, null, true));
        }

        if (QuestionEnLigne.questionActuel.question != null && QuestionEnLigne.questionActuel.question.Count > 0)
        {
            // The tile to place is loaded again, and the placeholder copy is refreshed from the
            // loaded block.
            yield return StartCoroutine(afficheurTuileAplacer.chargeBlocCoroutine(QuestionEnLigne.questionActuel.question[0], diffuseurSonAppli, true, true, true, 0f, 0f, null, true));
            tempTuileReponse.gameObject.SetActive(true);

            tempTuileReponse.init(afficheurTuileAplacer, this);
            tempTuileReponse.gameObject.SetActive(false);
        }

        StartCoroutine(enregistrementUtilisation());

        // The popup is removed and the end of loading recorded only after every block above has
        // finished.
        dispacheurVersionGraphique.retirerPopupChargement();
        ReponseDonnee.memoTempsFinChargementQuestion();
    }

    public void clicJoker5050()
    {
        Score.clicJoker5050(executerJoker5050, dialog);
    }

    private void executerJoker5050()
    {
        if (bonnePosition.Count > 0)
        {
            // Random.Range(0, 2) yields 0 or 1, so the zone starts one or two tiles before the
            // first accepted slot. For example, slot 3 gives a start of 1 or 2, marking tiles 1-2
            // or 2-3; both pairs border the gap between tiles 2 and 3.
            pointerDebutZone5050affichee = bonnePosition[0] - 2 + Random.Range(0, 2);
        }
        else
        {
            pointerDebutZone5050affichee = 0;
        }
        // Clamped to the range 0 to count-2 so both marked indices can exist. For example, with 4
        // tiles and slot 4 first, a start of 2 or 3 becomes at most 2, marking tiles 2 and 3.
        if (pointerDebutZone5050affichee > listQuestionsAafficherSurTuileFrise.Count - 2)
        {
            pointerDebutZone5050affichee = listQuestionsAafficherSurTuileFrise.Count - 2;
        }
        if (pointerDebutZone5050affichee < 0)
        {
            pointerDebutZone5050affichee = 0;
        }
        
        afficherZone5050();

        boutonJoker5050.SetActive(false);
    }

    private void afficherZone5050()
    {
        // Each index is checked against the displayed tiles, so a stored zone marks only tiles
        // that exist.
        if (pointerDebutZone5050affichee >= 0 && pointerDebutZone5050affichee < listeTuileFriseAffichees.Count)
        {
            listeTuileFriseAffichees[pointerDebutZone5050affichee].marquerFondTuile5050();
        }
        if (pointerDebutZone5050affichee + 1 >= 0 && pointerDebutZone5050affichee + 1 < listeTuileFriseAffichees.Count)
        {
            listeTuileFriseAffichees[pointerDebutZone5050affichee + 1].marquerFondTuile5050();
        }
    }

    public void clicAgrandirTuileAplacer()
    {
        // The date text is "...", so the enlarged view does not show the date of the tile to
        // place.
        affichageTuileEnGrand.affiche(afficheurTuileAplacer, "...");
    }

    public void ajouterTempTuilePlacementReponse(int inPosition)
    {
        // Nothing happens when the placeholder is already visible at this slot, so repeated calls
        // for the same slot do not move it again.
        if (!tempTuileReponse.gameObject.activeSelf || inPosition != tempTuileReponse.positionTuile)
        {
            tempTuileReponse.gameObject.SetActive(true);

            tempTuileReponse.placement(inPosition);
        }
    }


    public void clicPlacementTuileReponse(int inPositionTuile)
    {
        if (!Score.revoirLaQuestion)
        {
            string texteComplement = "";
            string texteComplementLeMois = "";
            if (modeJeu == MODE_JEU_JOUR_MOIS)
            {
                texteComplementLeMois = "le ";
            }
            // The message is built from the neighbouring tiles' displayed dates. Slot 0 or below
            // reads "before the first tile", a slot at or past the tile count reads "after the
            // last tile", and slot i reads "between tiles i-1 and i". Day/month mode adds "le"
            // before each date.
            if (inPositionTuile <= 0)
            {
                texteComplement = " avant " + texteComplementLeMois + listeTuileFriseAffichees[0].affichageDate.text;
            }
            else if (inPositionTuile >= listeTuileFriseAffichees.Count)
            {
                texteComplement = " après " + texteComplementLeMois + listeTuileFriseAffichees[listeTuileFriseAffichees.Count - 1].affichageDate.text;
            }
            else
            {
                texteComplement = " entre " + texteComplementLeMois + listeTuileFriseAffichees[inPositionTuile - 1].affichageDate.text + " et " + texteComplementLeMois + listeTuileFriseAffichees[inPositionTuile].affichageDate.text;
            }

            dialog.Open("Êtes-vous sûr de vouloir placer \"" + QuestionEnLigne.questionActuel.question[0].texte + "\" " + texteComplement,
            () => {
                // Scoring runs only on "Oui". "Non" hides the placeholder through sortieDePointer.
                StartCoroutine(traitementApresChoixPlacementTuile(inPositionTuile));
            }, "Oui",
            () => {
                tempTuileReponse.sortieDePointer();
            }, "Non");
        }
    }

    public void relachementObjet(){
        // A release proposes a slot only when the placeholder is active. The dragged tile returns
        // to its start in every case.
        if (tempTuileReponse != null && tempTuileReponse.gameObject != null && tempTuileReponse.gameObject.activeSelf)
        {
            clicPlacementTuileReponse(tempTuileReponse.positionTuile);
        }
        dragAndDrop.resetPosition();
    }

    IEnumerator traitementApresChoixPlacementTuile(int inPositionTuileReponse)
    {
        // One frame passes before the chosen slot is checked against bonnePosition.
        yield return null;

        // A correct slot records the score, appends the current question to the static timeline
        // and requests a load of the QuestionAvantApres scene. A wrong slot only records the
        // score. Both then reset the tile, reveal the answer and report usage.
        if (bonnePosition.Contains(inPositionTuileReponse))
        {
            Score.majScoreEquipeActuelle(true, inPositionTuileReponse, "", true);
            listQuestionsAafficherSurTuileFrise.Add(QuestionEnLigne.questionActuel);
            SceneControllerLauncher.loadByName("QuestionAvantApres");
        }
        else
        {
            Score.majScoreEquipeActuelle(false, inPositionTuileReponse, "", true);
        }

        dragAndDrop.resetPosition();

        revelerLaBonneReponse();

        StartCoroutine(enregistrementUtilisation());
    }

    public void clicPasserQuestion()
    {
        // On confirmation, a skip is recorded, scored as wrong at slot 0, and the answer is
        // revealed.
        dialog.Open("Êtes-vous sûr de vouloir passer ? Vous ne marquerez pas de point et révélerez la bonne réponse.",
            () => {
                ReponseDonnee.memoPasserQuestion();
                Score.majScoreEquipeActuelle(false, 0, "", true);
                revelerLaBonneReponse();
            }, "Oui",
            () => { }, "Non");
    }

    public void clicPasserAanecdote()
    {
        Anecdote.lancerSceneAnecdote(QuestionEnLigne.questionActuel, "", true);
    }

    /// <summary>
    /// Shows the result. Day/month mode prefixes the date text with "le", year mode uses a
    /// different date formatting, and the opening word follows Score.bonneReponse.
    /// </summary>
    public void revelerLaBonneReponse()
    {
        messageApresReponse.SetActive(true);

        boutonJoker5050.SetActive(false);

        string texteComplement = "";
        if (modeJeu == MODE_JEU_JOUR_MOIS)
        {
            texteComplement = "le " + QuestionEnLigne.questionActuel.date.recupTexteToutesLettres(false, true);
        }
        else
        {
            texteComplement = QuestionEnLigne.questionActuel.date.recupTexteToutesLettres(true, false);
        }
        if (Score.bonneReponse)
        {
            texteApresReponse.text = "Félicitations\u00A0! La date pour la carte \"" + QuestionEnLigne.questionActuel.question[0].texte + "\" est " + texteComplement;
        }
        else
        {
            texteApresReponse.text = "Dommage\u00A0! La date pour la carte \"" + QuestionEnLigne.questionActuel.question[0].texte + "\" est " + texteComplement;
        }
    }

    /// <summary>
    /// Each call adds a new RemonterUtilisationAnimationServeur component to this object and waits
    /// for its report of the current usage.
    /// </summary>
    IEnumerator enregistrementUtilisation()
    {
        RemonterUtilisationAnimationServeur remontee = gameObject.AddComponent<RemonterUtilisationAnimationServeur>();
        yield return StartCoroutine(remontee.remonterUtilisationActuelle());
    }
}
