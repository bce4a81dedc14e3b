using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen offering up to three random songs from the first sequence of the current animation.
/// </summary>
public class Choix3ChansonJukeBox : MonoBehaviour
{
    public DiffuseurSonAppli diffuseurSonAppli;

    public Text affichageNbQuestionRestante;

    const int nbChoixChansons = 3;

    //affichage des trois Propositions
    public GameObject afficheursBlocChanson;
    public GameObject supportAfficheursBlocChanson;

    public RectTransform rectTransformScroll3chansons;
    public GridLayoutGroup gridLayoutGroup3chansons;

    List<Afficheur3ChansonJukeBox> listAfficheurChanson = new List<Afficheur3ChansonJukeBox>();

    //autre
    public DispacheurVersionGraphique dispacheurVersionGraphique;

    public PopupChargement popup;
    public DialogueModaleLauncher dialog;

    //----- variables gérée -----
    int reponseDonnee = -1;

    /// <summary>
    /// Static so songs already offered are not offered again on reloads; it is reset once fewer
    /// than 3 fresh songs are left.
    /// </summary>
    static List<int> listIdChansonDejaPropose = new List<int>();

    private void Awake()
    {
        afficheursBlocChanson.SetActive(false);

        dispacheurVersionGraphique.demandeAttendreFinDeChargementAvantFadeOutPopup();
    }

    // Start is called before the first frame update
    void Start()
    {
        if (ChargementEnJeu.verifSiQuestionAafficher())
        {
            StartCoroutine(initialisation());
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator initialisation()
    {
        // In guess-the-lyrics mode, remaining questions with no lyrics level are dropped, and
        // sounds that are not preloaded are downloaded when online.
        if (ChoixModeJukeBox.modeJeuActuel == 2)
        {
            //parcourir les questions restantes pour éliminer les questions mais pas téléchargées ou sans niveauDLP
            for (int i = 0; i < ChargementEnJeu.listQuestionRestanteSequenceEnCours.Count; i++)
            {
                if (!InfoMC.sessionHorsLigne)
                {
                    //vérif chargement son
                    int idDonneeSon = ChargementEnJeu.listQuestionRestanteSequenceEnCours[i].question[0].idDonneeSon;

                    if (idDonneeSon != -1)
                    {
                        DonneeSon laDonneeSon = DonneeSon.recupDonneeSonPrecharge(idDonneeSon);
                        if (laDonneeSon == null)
                        {
                            //télécharger le son
                            LectureListBDD lectureDonneeSon = this.gameObject.AddComponent<LectureListBDD>();
                            // A failed download or parse leaves the sound not preloaded, and the
                            // question is kept or dropped on its lyrics level only.
                            yield return StartCoroutine(lectureDonneeSon.lancerLecture("bibliotheque_son", idDonneeSon.ToString(), false));

                            try
                            {
                                laDonneeSon = JsonUtility.FromJson<DonneeSon>(lectureDonneeSon.recupTableauJson()[0]);
                                FonctionDebug.Log("Chargement son bibli ok : " + laDonneeSon.nom);
                                //ajouter le son à la liste des téchargé
                                DonneeSon.ajoutDonneeAListePrecharge(laDonneeSon);
                            }
                            catch (System.Exception)
                            {
                                laDonneeSon = null;
                            }
                        }
                    }
                }


                if (ChargementEnJeu.listQuestionRestanteSequenceEnCours[i].recupNiveauDevinezParoles() == null)
                {
                    // Stepping i back after RemoveAt keeps the next item from being skipped.
                    ChargementEnJeu.listQuestionRestanteSequenceEnCours.RemoveAt(i);
                    i--;
                }
            }

            affichageNbQuestionRestante.text = "Nombre de questions restantes : " + ChargementEnJeu.listQuestionRestanteSequenceEnCours.Count;
        }
        else
        {
            affichageNbQuestionRestante.text = "";
        }

        //récupérer les contenus dispos dans l'animation

        List<int> listContenusDispo = new List<int>();

        //prendre les dispo dans la première séquence
        for (int i = 0; i < AnimationAutomate.animationActuellementUtilisee.listSequences[0].listQuestions.Count; i++)
        {
            ajouteIdContenusAuxContenusDispo(AnimationAutomate.animationActuellementUtilisee.listSequences[0].listQuestions[i], listContenusDispo);
        }

        //si on n'a pas trois contenus on reset listIdChansonDejaPropose
        if (listContenusDispo.Count < 3)
        {
            // Clearing the history lets already offered songs be picked again; the list is rebuilt
            // from scratch so ids are not added twice.
            listIdChansonDejaPropose.Clear();

            //et on ajoute les contenus dispos même ceux déjà proposé
            listContenusDispo.Clear();

            //prendre les dispo dans la première séquence
            for (int i = 0; i < AnimationAutomate.animationActuellementUtilisee.listSequences[0].listQuestions.Count; i++)
            {
                ajouteIdContenusAuxContenusDispo(AnimationAutomate.animationActuellementUtilisee.listSequences[0].listQuestions[i], listContenusDispo);
            }
        }

        //si plus de disponible aller directement a la fin du jeu
        if (listContenusDispo.Count == 0)
        {
            //fin du jeu
            SceneControllerLauncher.loadByName("FinDuJeu");
            yield break;
        }

        //attendre affichage version graphique
        yield return StartCoroutine(dispacheurVersionGraphique.attendreAffichageVersionGraphiqueTermine());

        //instantiation (initialisation et affichage) des trois propositions
        while (listContenusDispo.Count > 0 && listAfficheurChanson.Count < 3)
        {
            int randChoixContenus = Random.Range(0, listContenusDispo.Count);

            QuestionEnLigne inQuestionEnLigne = QuestionEnLigne.recupQuestionDansListVsID(listContenusDispo[randChoixContenus], QuestionEnLigne.listQuestionPreCharge);
            //recupérer la question en pré-charge correspondant a l'id

            //si question trouvée
            if (inQuestionEnLigne != null)
            {
                GameObject ObjAfficheur3ChansonJukeBox = Instantiate(afficheursBlocChanson, supportAfficheursBlocChanson.transform) as GameObject;

                ObjAfficheur3ChansonJukeBox.SetActive(true);

                listAfficheurChanson.Add(ObjAfficheur3ChansonJukeBox.GetComponent<Afficheur3ChansonJukeBox>());
                listAfficheurChanson[listAfficheurChanson.Count - 1].init(inQuestionEnLigne, diffuseurSonAppli);

                //memo id contenus déjà utilisés
                listIdChansonDejaPropose.Add(listContenusDispo[randChoixContenus]);
            }

            //retirer le contenu traité des contenus a traiter
            listContenusDispo.RemoveAt(randChoixContenus);
        }

        //laisser un frame de correction avant de re-dimensionner les cellule
        yield return null;

        //mise a jour du cellSize en fonction de la place disponible et du nb de réponse (faudait que ça soit dans un coroutine car attention avec les frames pour que ce soit a jour les width des parents)
        gridLayoutGroup3chansons.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScroll3chansons, gridLayoutGroup3chansons, listAfficheurChanson.Count);

        //attendre la fin des chargements d'image de chaque reponse
        for (int i = 0; i < listAfficheurChanson.Count; i++)
        {
            yield return StartCoroutine(listAfficheurChanson[i].chargementImage());
        }

        StartCoroutine(enregistrementUtilisation());

        dispacheurVersionGraphique.retirerPopupChargement();
    }

    void ajouteIdContenusAuxContenusDispo(int inIdContenus, List<int> inListContenus)
    {
        // Mode 2 keeps preloaded, not yet played songs that have a lyrics level. Mode 0 keeps
        // songs not yet offered and not already in the list. Other modes never add anything.
        if ((ChoixModeJukeBox.modeJeuActuel == 2 && !ChargementEnJeu.isContenusDejaJoue(inIdContenus) && QuestionEnLigne.recupQuestionPreCharge(inIdContenus) != null && QuestionEnLigne.recupQuestionPreCharge(inIdContenus).recupNiveauDevinezParoles() != null) ||
            (ChoixModeJukeBox.modeJeuActuel == 0 && !listIdChansonDejaPropose.Contains(inIdContenus) && !inListContenus.Contains(inIdContenus)))
        {
            inListContenus.Add(inIdContenus);
        }
    }

    IEnumerator enregistrementUtilisation()
    {
        RemonterUtilisationAnimationServeur remonterUtilisationAnimationServeur = this.gameObject.AddComponent<RemonterUtilisationAnimationServeur>();

        yield return StartCoroutine(remonterUtilisationAnimationServeur.remonterUtilisationActuelle());
    }

    public void clicRenouvellerChoixChanson()
    {
        // Reloading the scene draws a new set, since the songs just shown are now in the static
        // history.
        SceneControllerLauncher.loadByName("Choix3ChansonJukeBox");
    }
}
