/*
 * Plays one song in the karaoke scene, from either a sound-library entry (DonneeSon plus extract
 * index) or a jukebox question, and scrolls its lyrics through DefileKaraoke. The static lancer
 * methods store source, mode and return route in static fields before loading the scene, so that
 * state outlives the scene change; Awake then picks the client or moderation player and Start runs
 * the init coroutine. Update closes the scene once playback ends, except in moderation, where
 * closing asks whether to save the edited lyrics. Exiting prefers a stored callback, then a named
 * return scene, then the previous scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using System.Linq;
using UnityEngine.Events;


public class SceneKaraoke : MonoBehaviour
{
    public Text affichageTitre;
    public Image affichageImage;
    public AfficheurBlocImageSon afficheurBlocQuestion;
    public Text affichageInterprete;
    public GameObject ensembleParole;
    public DefileKaraoke defileKaraoke;
    public Text texteParole;
    public Scrollbar scrollParole;
    public Text titreChansonSurParole;
    public Text nomArtisteSurParole;
    public GameObject boutonKaraoke;
    /// <summary>
    /// Only one of the two players is active; Awake picks it from modeActuel and stores it in
    /// diffuseurSon, which every other method uses.
    /// </summary>
    public DiffuseurSonAppli diffuseurSonClient;
    public DiffuseurSonAppli diffuseurSonModeration;
    DiffuseurSonAppli diffuseurSon;

    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    //securite : délais minimum pour qu'un le son soit considéré comme fini : cela sert à eviter un effet de flip flop soudain
    public const float nbSecondeSecuriteEntreChangementSon = 2.0f;
    //securite : délais maximum pour qu'un le son soit considéré comme fini : cela sert à eviter une attente trop trop longue si un son est défaillant
    public const float nbSecondeMaxTempsChargement = 30.0f;
    bool sonLance = false; //si le son a effectivement démarré : on vas vérifier la fermeture que dans ce cas
    /// <summary>
    /// Start and end of the extract in seconds, set by definitionTempsDebutEtFinSiDLP before each
    /// launch; both are 0 outside the two DLP modes.
    /// </summary>
    float nbSecondDebut = 0;
    float nbSecondFin = 0;

    static Sprite tempSprite = null;

    //mode de jeu actuel
    public static QuestionEnLigne questionPisteKaraoke = null;

    //si donne son de la biblio : passe ici
    public static DonneeSon donneeSonBiblio = null;
    public static int pointerExtraitChoisi = 0;

    /// <summary>
    /// Values for modeActuel; definitionTempsDebutEtFinSiDLP compares against MODE_DLP_REPONSE as
    /// the literal 2.
    /// </summary>
    public const int MODE_LECTURE_SON = 0;
    public const int MODE_DLP_QUESTION = 1;
    public const int MODE_DLP_REPONSE = 2;
    public const int MODE_MODERATION = 3;
    // Autres noms des mêmes modes (l'éditeur de paroles est le mode modération)
    public static class MODE
    {
        public const int DEVINER_LES_PAROLES = MODE_DLP_QUESTION;
        public const int EDITEUR = MODE_MODERATION;
    }
    /// <summary>
    /// Static, so the mode chosen by a lancer method survives the scene load and is read in Awake;
    /// resetMode puts it back to plain playback.
    /// </summary>
    static int modeActuel = MODE_LECTURE_SON;




    /// <summary>
    /// Empty means clicPasserFermerLaChanson falls back to the previous scene;
    /// lancerDonneeSonParDessus leaves it unchanged.
    /// </summary>
    static string sceneRetour = "";
    /// <summary>
    /// Set only by lancerDonneeSonParDessus and cleared right after it runs, so it marks the
    /// additive case where exiting closes the second scene instead of loading one.
    /// </summary>
    static Action actionAfaireSurQuitterScene = null;



    /// <summary>
    /// Set true when moderation edits are saved; this class never sets it back.
    /// </summary>
    public static bool modificationEffectuee = false;

    private void Awake()
    {
        // Lyrics start hidden; init and initSceneAvecQuestion decide later whether to show them.
        ensembleParole.SetActive(false);
        defileKaraoke.ensembleVisible.SetActive(false);
        defileKaraoke.karaokeActif = false;

        // The scroller gets the same player, so lyric timing follows the sound actually playing.
        // Awake runs before Start, which relies on diffuseurSon already being set.
        if (modeActuel == MODE_MODERATION)
        {
            diffuseurSonModeration.gameObject.SetActive(true);
            diffuseurSonClient.gameObject.SetActive(false);
            diffuseurSon = diffuseurSonModeration;
            defileKaraoke.diffuseurSon = diffuseurSonModeration;
        }
        else
        {
            diffuseurSonModeration.gameObject.SetActive(false);
            diffuseurSonClient.gameObject.SetActive(true);
            diffuseurSon = diffuseurSonClient;
            defileKaraoke.diffuseurSon = diffuseurSonClient;
        }
    }




    void Start()
    {
        // Stops coroutines left on the player and on this object and frees the player's memory
        // before init starts a fresh load.
        diffuseurSon.StopAllCoroutines();
        StopAllCoroutines();

        diffuseurSon.nettoyageMemoire();

        StartCoroutine(init());
    }


    IEnumerator init()
    {
        affichageImage.sprite = null;
        texteParole.text = "";
        texteParole.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(0, 10, 0);

        // Library data wins over a question when both are set and the extract index is in range;
        // the lancer methods clear the other source so only one applies.
        if (donneeSonBiblio != null && pointerExtraitChoisi < donneeSonBiblio.listExtraitSon.Count)  //cas : donneeson (biblio karaoke)
        {
            yield return StartCoroutine(initSceneAvecDonneeSon());
        }
        else if (questionPisteKaraoke != null)  //cas : karaoke automatique dans jukebox
        {
            yield return StartCoroutine(initSceneAvecQuestion());
        }
        else
        {
            affichageTitre.text = "Inconnu";
            affichageInterprete.text = "Inconnu";
        }

        // Set only after the chosen init has waited out the load, so Update cannot close the scene
        // on a finished flag from before playback; it is also set in the Inconnu case.
        sonLance = true;

        // Moderation shows the lyric overlay whatever the mode.
        if (InfoGeneral.enModeration)
        {
            defileKaraoke.ensembleVisible.SetActive(true);
        }
    }


    private void Update()
    {
        // Any non-moderation mode leaves as soon as the player reports the music finished, through
        // the same path as the close button.
        if (sonLance && diffuseurSon.musiqueTermine && modeActuel != MODE_MODERATION)
        {
            clicFermerVisualisationKaraoke();
        }
    }


    /// <summary>
    /// couroutine d'initialisation de la scene du karaoke si son en premier
    /// </summary>
    /// <returns></returns>
    public IEnumerator initSceneAvecDonneeSon()
    {
        FonctionDebug.Log("Lancement extait son" + donneeSonBiblio.listExtraitSon[pointerExtraitChoisi].nom + " (" + donneeSonBiblio.nom + ")");
        affichageTitre.text = donneeSonBiblio.nom;
        affichageInterprete.text = donneeSonBiblio.artiste;


        titreChansonSurParole.text = donneeSonBiblio.nom;
        affichageInterprete.text = donneeSonBiblio.artiste;

        // Lyrics are loaded only if usable; moderation gets an empty ParoleKaraoke so the editor
        // still has something to edit.
        if (donneeSonBiblio.paroleKaraoke != null && donneeSonBiblio.paroleKaraoke.estUtilisable())
        {
            defileKaraoke.init(donneeSonBiblio.paroleKaraoke);
        }
        else
        {
            if (modeActuel == MODE_MODERATION)     //on init quand meme la parole si jamais on passe en mode moderation au dessus d'un son donné sans karaoke
            {
                defileKaraoke.init(new ParoleKaraoke());
            }
        }

        // Must follow defileKaraoke.init, because the DLP bounds are read from the lyrics just
        // loaded.
        definitionTempsDebutEtFinSiDLP();

        diffuseurSon.gameObject.SetActive(true);
        diffuseurSon.lancerSon(donneeSonBiblio, pointerExtraitChoisi, true, true, nbSecondDebut, nbSecondFin);

        // Waiting one frame lets the player raise its loading popup before the loop below inspects
        // it.
        yield return null;
        //Popup chargement
        while (diffuseurSon.popupChargementSon.activeSelf == true && diffuseurSon.popupEchecChargementSon.activeSelf == false)
        {
            if(diffuseurSon.textePopupChargement != null)
            {
                popupChargement.Open("Chargement du son : " + diffuseurSon.textePopupChargement.text);
            }
            else
            {
                popupChargement.Open("Chargement du son...");
            }
            
            yield return null;
        }
        popupChargement.ClosePanel();

        // Réessayer reloads the scene by name; the static source and mode are unchanged, so the
        // same song is tried again.
        if (diffuseurSon.popupEchecChargementSon.activeSelf == true)
        {
            dialog.Open("Erreur de chargement du son...", delegate () {
                SceneControllerLauncher.loadByName("SceneKaraoke");
            }, "Réessayer", delegate () {
                clicFermerVisualisationKaraoke();
            }, "Annuler");
        }

        yield return null;

    }


    /// <summary>
    /// Coroutine d'initialisation de la scene du karaoke si question en premier
    /// </summary>
    /// <returns></returns>
    IEnumerator initSceneAvecQuestion()
    {
        FonctionDebug.Log("Lancement question jukebox " + questionPisteKaraoke.question[0].texte);
        affichageTitre.text = questionPisteKaraoke.question[0].texte;
        affichageInterprete.text = questionPisteKaraoke.reponses[0].texte;

        if(questionPisteKaraoke.astuce[0] != null && questionPisteKaraoke.astuce[0].texte != "")
        {
            // The hint text gets a newline before and after: "abc" becomes "\nabc\n", while text
            // already starting with "\n" or " \n" only gains the trailing one.
            if (!questionPisteKaraoke.astuce[0].texte.StartsWith("\n") && !questionPisteKaraoke.astuce[0].texte.StartsWith(" \n"))
            {
                texteParole.text = "\n" + questionPisteKaraoke.astuce[0].texte + "\n";
            }
            else
            {
                texteParole.text = questionPisteKaraoke.astuce[0].texte + "\n";
            }
        }
        else
        {
            texteParole.text = "";
        }
        texteParole.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(0, 10, 0);
        


        titreChansonSurParole.text = questionPisteKaraoke.question[0].texte;
        affichageInterprete.text = questionPisteKaraoke.reponses[0].texte;

        DonneeSon donneeExterneKaraoke = null;
        // An idDonneeSon of -1 means no linked library sound; otherwise lyrics from that preloaded
        // sound take priority over the question's own.
        if (questionPisteKaraoke.question[0].idDonneeSon != -1)
        {
            donneeExterneKaraoke = DonneeSon.recupDonneeSonPrecharge(questionPisteKaraoke.question[0].idDonneeSon);
        }


        if (donneeExterneKaraoke != null && donneeExterneKaraoke.paroleKaraoke != null && donneeExterneKaraoke.paroleKaraoke.estUtilisable())
        {
            defileKaraoke.init(donneeExterneKaraoke.paroleKaraoke);
        }
        else if (questionPisteKaraoke.paroleKaraoke != null && questionPisteKaraoke.paroleKaraoke.estUtilisable())
        {
            defileKaraoke.init(questionPisteKaraoke.paroleKaraoke);
        }

        definitionTempsDebutEtFinSiDLP();

        //bool sonJoue,bool inReadApresAudio, bool inAfficherFlecheSon , float nbSecondeDebut = 0, float nbSecondeFin=0, string inCheminAjouteAudio="", bool inPauseAuDebutDeLaVideo = false
        afficheurBlocQuestion.afficherTexte(questionPisteKaraoke.question[0], diffuseurSon , true , true , false , nbSecondDebut , nbSecondFin , null , true);
        afficheurBlocQuestion.selectionDuSon(true);

        yield return null;

        //Popup chargement
        while (diffuseurSon.popupChargementSon.activeSelf == true && diffuseurSon.popupEchecChargementSon.activeSelf == false)
        {
            if (diffuseurSon.textePopupChargement != null)
            {
                popupChargement.Open("Chargement du son : " + diffuseurSon.textePopupChargement.text);
            }
            else
            {
                popupChargement.Open("Chargement du son...");
            }

            yield return null;
        }
        popupChargement.ClosePanel();

        if(diffuseurSon.popupEchecChargementSon.activeSelf == true)
        {
            dialog.Open("Erreur de chargement du son...", delegate () {
                SceneControllerLauncher.loadByName("SceneKaraoke");
            }, "Réessayer", delegate () {
                clicFermerVisualisationKaraoke();
            }, "Annuler");
        }

        

        boutonKaraoke.SetActive(true);


        // Whether lyrics show at once follows the jukebox setting, but the check below hides them
        // and the button when the loaded lyrics are missing or unusable.
        if (ChoixModeJukeBox.lancerKaraokeAutomatiquement() == true)
        {
            defileKaraoke.ensembleVisible.SetActive(true);
        }
        else
        {
            defileKaraoke.ensembleVisible.SetActive(false);
        }

        if (defileKaraoke.paroleKaraoke == null || defileKaraoke.paroleKaraoke.estUtilisable() == false) //on cache le bouton si paroles KO.
        {
            defileKaraoke.ensembleVisible.SetActive(false);
            boutonKaraoke.SetActive(false);
        }
    }


    //remise a 0 mode DLP = mode 0 : lecture de chanson et sécurité pour supprimer pointage bibliothèque
    public void clicFermerVisualisationKaraoke()
    {
        if(modeActuel == MODE_MODERATION)
        {
            // Moderation always asks before leaving: Oui writes the edited lyrics into
            // donneeSonBiblio, then either runs the callback and closes the additive scene or
            // loads OM_BibliothequeSons; Non leaves the same way without saving.
            dialog.Open("Voulez vous enregistrer les modifications effectuées sur le Karaoké ?", delegate ()
            {
                donneeSonBiblio.paroleKaraoke = defileKaraoke.recupParoleKaraoke();
                modificationEffectuee = true;

                if (actionAfaireSurQuitterScene != null)
                {
                    actionAfaireSurQuitterScene();
                    actionAfaireSurQuitterScene = null;
                    SceneControllerLauncher.fermerDeuxiemeScene();
                    return;
                }
                else
                {
                    SceneControllerLauncher.loadByName("OM_BibliothequeSons");
                    return;
                }


            }, "Oui", delegate ()
            {
                if (actionAfaireSurQuitterScene != null)
                {
                    actionAfaireSurQuitterScene();
                    actionAfaireSurQuitterScene = null;
                    SceneControllerLauncher.fermerDeuxiemeScene();
                    return;
                }
                else
                {
                    SceneControllerLauncher.loadByName("OM_BibliothequeSons");
                    return;
                }
            }, "Non");

            // The scroller is disabled while the dialog is open.
            defileKaraoke.gameObject.SetActive(false);
            return;
        }
        else
        {
            // In jukebox mode 0 the button only hides the lyric overlay until the song has started
            // and finished; other modes close straight away.
            if (ChoixModeJukeBox.modeJeuActuel == 0)
            {
                if (sonLance == false || diffuseurSon.musiqueTermine == false)    //on vérifie que le son est bien terminé avant de fermer
                {
                    defileKaraoke.ensembleVisible.SetActive(false);
                    return;
                }
            }

            clicPasserFermerLaChanson();
        }
    }





    public void clicPasserFermerLaChanson()
    {
        // Exit order: callback with the additive scene closed, then the named return scene, then
        // the previous scene.
        if (actionAfaireSurQuitterScene != null)
        {
            actionAfaireSurQuitterScene();
            actionAfaireSurQuitterScene = null;
            SceneControllerLauncher.fermerDeuxiemeScene();
            return;
        }

        if (sceneRetour != "")
        {
            SceneControllerLauncher.loadByName(sceneRetour);
            return;
        }

        SceneControllerLauncher.loadPrevScene();
    }







    public static void lancerQuestionJukeBox(QuestionEnLigne inQuestion, int inMode, string inSceneRetour)
    {
        // Clearing the library source matters because init tries it before the question.
        donneeSonBiblio = null;
        pointerExtraitChoisi = 0;

        questionPisteKaraoke = inQuestion;
        modeActuel = inMode;
        sceneRetour = inSceneRetour;
        SceneControllerLauncher.loadByName("SceneKaraoke");
    }


    public static void lancerDonneeSon(DonneeSon inDonneSon, int inPointerExtrait, int inMode, string inSceneRetour)
    {
        // Clearing the question keeps an earlier one from playing when the library branch of init
        // is skipped for an out-of-range index.
        questionPisteKaraoke = null;

        donneeSonBiblio = inDonneSon;
        pointerExtraitChoisi = inPointerExtrait;

        modeActuel = inMode;
        sceneRetour = inSceneRetour;
        SceneControllerLauncher.loadByName("SceneKaraoke");
    }

    //Appel de la scene de karaoke par dessus l'ancienne pour modif de donnée dans la SceneBibliotheque (ou ouverture du karaoke depuis n'importage quelle scene)
    public static void lancerDonneeSonParDessus(DonneeSon inDonneSon, int inPointerExtrait, int inMode, System.Action inActionAfaireSurQuitterScene)
    {
        questionPisteKaraoke = null;

        donneeSonBiblio = inDonneSon;
        pointerExtraitChoisi = inPointerExtrait;

        modeActuel = inMode;
        actionAfaireSurQuitterScene = inActionAfaireSurQuitterScene;

        // Loaded additively so the calling scene stays underneath; the stored callback runs on
        // exit, before the second scene is closed.
        SceneControllerLauncher.loadByNameAdditive("SceneKaraoke", null);

    }

    public static bool isMode(int inMode) {
        return (modeActuel == inMode);
    }


    public static void resetMode()
    {
        modeActuel = MODE_LECTURE_SON;
    }



    public void definitionTempsDebutEtFinSiDLP()    //mode jeu DLP
    {
        // Both DLP modes read only the first guess-the-lyrics level: the question mode takes its
        // extract bounds, MODE_DLP_REPONSE its hint bounds; with no usable level the previous
        // values stay.
        if (modeActuel== MODE_DLP_QUESTION)
        {
            
            if(defileKaraoke.paroleKaraoke.listNiveauDevinezParole != null && defileKaraoke.paroleKaraoke.listNiveauDevinezParole.Count > 0 && defileKaraoke.paroleKaraoke.listNiveauDevinezParole[0] != null)
            {
                nbSecondDebut = defileKaraoke.paroleKaraoke.listNiveauDevinezParole[0].nbSecondeDebutExtrait;
                nbSecondFin = defileKaraoke.paroleKaraoke.listNiveauDevinezParole[0].nbSecondeFinExtrait;
            }
        }
        else if(modeActuel == 2)
        {
            if (defileKaraoke.paroleKaraoke.listNiveauDevinezParole != null && defileKaraoke.paroleKaraoke.listNiveauDevinezParole.Count > 0 && defileKaraoke.paroleKaraoke.listNiveauDevinezParole[0] != null)
            {
                nbSecondDebut = defileKaraoke.paroleKaraoke.listNiveauDevinezParole[0].nbSecondeDebutAstuce;
                nbSecondFin = defileKaraoke.paroleKaraoke.listNiveauDevinezParole[0].nbSecondeFinAstuce;
            }
        }
        else
        {
            nbSecondDebut = 0;
            nbSecondFin = 0;
        }


    }



}
