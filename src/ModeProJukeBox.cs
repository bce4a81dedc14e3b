/*
 * Runs the jukebox screen for a playlist or a single title: init builds one
 * AfficheurSonModeProJukeBox row per title found in the online catalogue or in files read back
 * from the device, then selects the first track. Every launch goes through clicLancerChanson,
 * which stops all coroutines here and on the sound player before lancerChanson loads sound and
 * karaoke lyrics, marks the row, updates counter and scroll, and reports the listen. Update
 * watches diffuseurSon.musiqueTermine to chain the next track through the resident script or
 * clicPasserChansonSuivante. The rows' active flags record which track is current and which have
 * played.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ModeProJukeBox:MonoBehaviour
{
    //Objet scene
    public GameObject ensembleVisible;
    public Text nomPlaylist;
    public JB_NewDescriptionModePro scriptDescriptionModePro;
    public GameObject afficheurSon;
    /// <summary>
    /// Rows in on-screen order; index i is track i+1 in numeroTitre, and each init rebuilds the
    /// list from scratch.
    /// </summary>
    public List<AfficheurSonModeProJukeBox> listAfficheurSon = new List<AfficheurSonModeProJukeBox>();
    public GameObject supportAfficheurSon;
    public Scrollbar scrollPlaylist;
    public Text affichageNbTitrePlaylist;
    public Toggle choixLectureAutomatique;
    public bool karaokeAutomatique = true;
    public Toggle choixLectureAleatoire;
    public DiffuseurSonAppli diffuseurSon;
    public Text numeroTitre;
    public Text tempsTitre;
    public GameObject boutonKaraoke;
    public GameObject boutonPisteSuivant;
    private const int NB_TITRE_MINIMUM_MODE_RESIDENT = 3;
    /// <summary>
    /// Formatted length of the current track, shown after the elapsed time in Update; it keeps its
    /// initial text until a track has loaded.
    /// </summary>
    private string tempsSonActuel = "-";
    public JB_NewModeResident scriptModeResident;
    public GameObject boutonModeResident;
    public bool modeResidentActif = false;
    public GameObject explicationAjouterTitreAplaylist;
    public DefileKaraoke defileKaraoke;
    public JB_NewCatalogue scriptCataloguePlaylist;
    /// <summary>
    /// Index of the playing row, recomputed from the row flags in lancerChanson and shifted in
    /// retirerTitrePlaylist; it drives the track number and the scroll position.
    /// </summary>
    private int pointerSonActuelJoue = 0;
    /// <summary>
    /// Set when the playlist holds exactly one track; Update then leaves a finished track stopped
    /// instead of advancing.
    /// </summary>
    private bool modePodCast = false;
    public JB_AfficheurTitreFullScreen scriptAfficheurTitreFullScreen;
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargementPlaylist;
    private RecupDonneeBibliotheque scriptRecupDonneeBibli;
    private const int NB_TITRES_AFFICHES_SUR_ECRAN = 7;
    /// <summary>
    /// ID of the last question whose listen was reported, so stopping and restarting the same track
    /// counts only once; -1 until the first report.
    /// </summary>
    private int dernierSonEcoute = -1;

    private RemonterUtilisationAnimationServeur scriptEnregistrement;
    private RemonterNombreEcouteTitreJukebox scriptEnregistrementNombreEcouteJukebox;
    // Use this for initialization
    void Awake()
    {
        // Everything starts hidden and init makes the screen visible, so nothing shows before a
        // playlist is loaded.
        SceneKaraoke.resetMode();
        afficheurSon.SetActive(false);
        boutonKaraoke.SetActive(false);
        ensembleVisible.SetActive(false);
        explicationAjouterTitreAplaylist.SetActive(false);
        popupChargementPlaylist.ClosePanel();
    }
    
    // Use this for initialization
    void Start () {
		
	}
    
    // Update is called once per frame
    void Update () {
        // The resident branch clears musiqueTermine first, so the automatic-play test below fails
        // on the same frame and the two never both fire; when neither fires, the elapsed time is
        // refreshed while audio plays.
        if (diffuseurSon.musiqueTermine && modeResidentActif)
        {
            diffuseurSon.musiqueTermine = false;
            // Stops pending loads and karaoke timers on this component before the resident script
            // takes over the next track.
            StopAllCoroutines();
            StartCoroutine( scriptModeResident.init());
        }          
        if (diffuseurSon.musiqueTermine && choixLectureAutomatique.isOn)
        {
            diffuseurSon.musiqueTermine = false;
            // Podcast mode consumes the flag without advancing, so a lone track simply ends.
            if (!modePodCast)
            {
                clicPasserChansonSuivante();
            }
            
        }
        else if (diffuseurSon.audioSource.isPlaying)
        {
            // Elapsed seconds are truncated to an int before formatting, so the display moves in
            // whole seconds.
            tempsTitre.text = FonctionTexte.recupTempsTexteVsNbSeconde((int)diffuseurSon.audioSource.time) +" / "+ tempsSonActuel;
        }
    }
    /// <summary>
    /// Wraps a single title in a throwaway playlist with ID -1 so it follows the same path as a
    /// real playlist; that ID makes the playlist init skip usage tracking and makes
    /// enCoursDeLecturePlaylistPrive return false.
    /// </summary>
    public IEnumerator init(QuestionEnLigne inTitre, bool inLancerSonDirect = false, Sprite imagePlaylist = null)
    {
        QuestionEnLigne.questionActuel = null;
        popupChargementPlaylist.Open("Chargement en cours...");
        yield return null;
        ensembleVisible.SetActive(true);
        //on crée une playlist de 1 élément pour s'insérer dans le mode automate
        AnimationAutomate playlistUnseul = new AnimationAutomate();
        playlistUnseul.ID = -1;
        // inTitre.date is read here without a null test, so a single title passed in needs a date.
        playlistUnseul.description = "Titre : " + inTitre.question[0].texte + "\nArtiste(s) : " + inTitre.recupArtisteTitre() + "\nAnnée : "+inTitre.date.annee;
        playlistUnseul.nom = inTitre.question[0].texte;
        playlistUnseul.listSequences.Add(new SequenceAutomate());
        playlistUnseul.listSequences[0].listQuestions = new List<int>();
        playlistUnseul.listSequences[0].listQuestions.Add(inTitre.ID);
        yield return StartCoroutine(init(playlistUnseul, inLancerSonDirect, imagePlaylist));

        //on met le titre en plein ecran
        yield return StartCoroutine(scriptAfficheurTitreFullScreen.init(inTitre, imagePlaylist));
    }
    public IEnumerator init(AnimationAutomate inPlaylist, bool inLancerSonDirect = false, Sprite imagePlaylist = null)
    {
        QuestionEnLigne.questionActuel = null;//on reset la question actuelle, on se rend pas compte tout de suite que ca ne fonctionnera pas, notamment en mode preview
        scriptAfficheurTitreFullScreen.ensembleVisible.SetActive(false);
        popupChargementPlaylist.Open("Chargement en cours...");
        // Yielding one frame lets the loading popup render before the work below.
        yield return null;
        nomPlaylist.text = inPlaylist.nom;
        tempsTitre.text = "0 / 0";
        // Only real playlists start a usage record; the single-title wrapper clears the current
        // one instead.
        if (inPlaylist.ID != -1)
        {
            UtilisationAnimation.initUtilisationActuelle(inPlaylist);
        }
        else
        {
            ChargementEnJeu.utilisationAnimation = null;
        }

        // Non-clients get the screen hidden and a dialog, and no rows are built or tracks started.
        if (!AccesAppli.estClientJukeBox())
        {
            ensembleVisible.SetActive(false);
            popupChargementPlaylist.ClosePanel();
            dialog.Open("Cette fonctionnalité est uniquement accessible aux clients du JukeBox de Pelradex.", delegate { }, "OK");
        }
        else
        {
            modeResidentActif = false;
            // Destroys the rows of the previous playlist before rebuilding, so repeated init calls
            // do not stack rows.
            for (int i = 0; i < listAfficheurSon.Count; i++)
            {
                Destroy(listAfficheurSon[i].gameObject);
            }
            listAfficheurSon.Clear();

            ensembleVisible.SetActive(true);
            // Set before the description and the row loop, which read the current playlist through
            // this static field.
            AnimationAutomate.animationActuellementUtilisee = inPlaylist;

            popupChargementPlaylist.Open("Chargement description...");
            yield return null;
            yield return StartCoroutine(scriptDescriptionModePro.init(imagePlaylist, this));
            AnimationAutomate.definirDossierAnimationSurDevice();

            //recuperation des data locales en mode hors ligne
            if (InfoMC.sessionHorsLigne)
            {
                popupChargementPlaylist.Open("Chargement des objets téléchargés...");
                yield return null;
                //questions
                QuestionEnLigne.listQuestionPreCharge.Clear();
                yield return StartCoroutine(recuperationDesObjetsHorsLigneSurDevice(AnimationAutomate.nomDossierAnimationEnCours, QuestionEnLigne.listQuestionPreCharge, AnimationAutomate.nomDossierAnimationEnCours + "/Question"));
                //extension graphique
                ExtensionGraphiqueQuestion.listPreCharge.Clear();
                yield return StartCoroutine(recuperationDesObjetsHorsLigneSurDevice(AnimationAutomate.nomDossierAnimationEnCours, ExtensionGraphiqueQuestion.listPreCharge, AnimationAutomate.nomDossierAnimationEnCours + "/ExtensionGraphique"));
                //image
                DonneeImage.listPreCharge.Clear();
                yield return StartCoroutine(recuperationDesObjetsHorsLigneSurDevice(AnimationAutomate.nomDossierAnimationEnCours, DonneeImage.listPreCharge, AnimationAutomate.nomDossierAnimationEnCours + "/DonneeImage"));
                //son
                DonneeSon.listPreCharge.Clear();
                yield return StartCoroutine(recuperationDesObjetsHorsLigneSurDevice(AnimationAutomate.nomDossierAnimationEnCours, DonneeSon.listPreCharge, AnimationAutomate.nomDossierAnimationEnCours + "/DonneeSon"));
                //video
                DonneeVideo.listPreCharge.Clear();
                yield return StartCoroutine(recuperationDesObjetsHorsLigneSurDevice(AnimationAutomate.nomDossierAnimationEnCours, DonneeVideo.listPreCharge, AnimationAutomate.nomDossierAnimationEnCours + "/DonneeVideo"));
                FonctionDebug.Log("Recuperation questions hors ligne : " + QuestionEnLigne.listQuestionPreCharge.Count);
            }

            popupChargementPlaylist.Open("Chargement des titres...");
            yield return null;
            // Titles come from the first sequence only; an ID with no matching question is skipped
            // silently, so the row count can be lower than the ID count.
            for (int i = 0; i < AnimationAutomate.animationActuellementUtilisee.listSequences[0].listQuestions.Count; i++)
            {
                //recuperation de la question avec l'id de la question dans les donnees du catalogue
                QuestionEnLigne qe = null;
                if (InfoMC.sessionHorsLigne)
                {
                    qe = QuestionEnLigne.recupQuestionDansListVsID(AnimationAutomate.animationActuellementUtilisee.listSequences[0].listQuestions[i],QuestionEnLigne.listQuestionPreCharge);
                }
                else
                {
                    qe = QuestionEnLigne.recupQuestionDansListVsID(AnimationAutomate.animationActuellementUtilisee.listSequences[0].listQuestions[i], scriptCataloguePlaylist.listTitrePublic);
                }
                

                if (qe != null)
                {
                    ajouterAfficheurSon(qe);
                }
            }
            scriptDescriptionModePro.majTempTotalPlaylist();

            //test si on met le message qui fait comprendre comment ajouter des titres
            explicationAjouterTitreAplaylist.SetActive(false);
            // An empty playlist shows the how-to-add hint unless isModeree is true; one row
            // switches to podcast mode with no auto-play, shuffle or next controls; more rows
            // restore them. Example: IDs 12 and 40 where 40 is not found give one row and podcast
            // mode.
            if (listAfficheurSon.Count == 0 && !AnimationAutomate.animationActuellementUtilisee.isModeree())
            {
                explicationAjouterTitreAplaylist.SetActive(true);
            }
            else if (listAfficheurSon.Count == 1)
            {
                modePodCast = true;
                //pas de choix a faire si il n'y a qu'un son
                choixLectureAutomatique.gameObject.SetActive(false);
                choixLectureAleatoire.gameObject.SetActive(false);
                boutonPisteSuivant.SetActive(false);
            }
            else
            {
                modePodCast = false;
                choixLectureAutomatique.gameObject.SetActive(true);
                choixLectureAleatoire.gameObject.SetActive(true);
                boutonPisteSuivant.SetActive(true);
            }


            yield return null;

            //choix d'affichage du bouton
            //mode resident visible seulement si il y a au moins 3 titres dans la playlist
            if (AnimationAutomate.animationActuellementUtilisee.type != 3 && listAfficheurSon.Count >= NB_TITRE_MINIMUM_MODE_RESIDENT)
            {
                boutonModeResident.SetActive(true);
            }
            else
            {
                boutonModeResident.SetActive(false);
            }

            // Moving the description block to last sibling draws it above the rows, which
            // aligmentDeTousLesAfficheurSon positions beneath it.
            scriptDescriptionModePro.ensembleDescription.transform.SetAsLastSibling();
            // A value of 1 is the top of the list and 0 the bottom, matching the inverted scroll
            // used by deplacerScrollBarVsPointerSonActuel.
            scrollPlaylist.value = 1f;

            popupChargementPlaylist.ClosePanel();

            //lance le premier son
            if (listAfficheurSon.Count > 0 && listAfficheurSon[0] != null)
            {
                // The first row is always selected, but inLancerSonDirect decides whether it
                // starts playing at once; the scroll is moved too.
                clicLancerChanson(listAfficheurSon[0], inLancerSonDirect, true);
            }
            else
            {
                // With no rows, the player's memory is released and the counter shows 0.
                diffuseurSon.nettoyageMemoire();
                numeroTitre.text = "0";
                aligmentDeTousLesAfficheurSon();
            }

        }
        popupChargementPlaylist.ClosePanel();
    }

    /// <summary>
    /// Returns every row's add button to its default icon; called before each track launch so an
    /// added-to-playlist mark does not linger.
    /// </summary>
    public void clicResetFlagTitreAjoute()
    {
        for (int i = 0; i < listAfficheurSon.Count; i++)
        {
            if (listAfficheurSon[i] != null)
            {
                listAfficheurSon[i].retirerFlagTitreAjoute();
            }
           
        }

    }

    /// <summary>
    /// Builds a row from the hidden afficheurSon template under supportAfficheurSon, re-stacks all
    /// rows and adds the track length to the playlist total; used by init and when a title is added
    /// while the screen is open.
    /// </summary>
    public void ajouterAfficheurSon(QuestionEnLigne inTitre, bool inMettreLaScrollEnBas = false)
    {
        explicationAjouterTitreAplaylist.SetActive(false);
        GameObject go = Instantiate(afficheurSon, supportAfficheurSon.transform);
        go.SetActive(true);
        listAfficheurSon.Add(go.GetComponent<AfficheurSonModeProJukeBox>());
        listAfficheurSon[listAfficheurSon.Count - 1].init(inTitre,this);
        aligmentDeTousLesAfficheurSon();
        scriptDescriptionModePro.tempsTotalPlaylist +=inTitre.temps;
        scriptDescriptionModePro.majTempTotalPlaylist();

        //mise de la scroll en bas
        if (inMettreLaScrollEnBas)
        {
            StartCoroutine(mettreScrollEnBas());
        }
    }

    /// <summary>
    /// Waits one frame so the layout includes the new row before the scroll is set to 0, the
    /// bottom.
    /// </summary>
    private IEnumerator mettreScrollEnBas()
    {
        yield return null;//pas réussi a voir pourquoi le passage à 0 ne fonctionnait pas... hacké avec ca

        scrollPlaylist.value = 0f;
    }

    public void clicKaraoke()
    {
        //il faut un délais car On enleve parfois la popup en meme temps que l'ouverture du karaoke
        if (!diffuseurSon.popupChargementSon.activeSelf && !diffuseurSon.popupEchecChargementSon.activeSelf)
        {
            if (!diffuseurSon.audioSource.isPlaying)
            {
                diffuseurSon.clicBoutonJouerPause();
            }
            
            defileKaraoke.ensembleVisible.SetActive(true);
            karaokeAutomatique = true;
        }
        
    }

    public void clicFermerKaraoke()
    {
        defileKaraoke.ensembleVisible.SetActive(false);
        // Clearing karaokeAutomatique stops later tracks from opening the karaoke on their own
        // until clicKaraoke is used again.
        karaokeAutomatique = false;
    }

    public void clicLancerChanson(AfficheurSonModeProJukeBox inAfficheurSon, bool inLancerSon,bool inDeplacerScroll)
    {
        // Stopping every coroutine here, on this component and on the sound player, cancels any
        // earlier launch still loading sound, lyrics or the delayed karaoke, so only the last
        // click takes effect.
        clicResetFlagTitreAjoute();
        StopAllCoroutines();
        diffuseurSon.StopAllCoroutines();
        diffuseurSon.clicBoutonArret();
        if (AccesAppli.estClientJukeBox())
        {
            StartCoroutine(lancerChanson(inAfficheurSon, inLancerSon, inDeplacerScroll));
        }
        else
        {
            dialog.Open("Cette fonctionnalité est uniquement accessible aux clients du JukeBox de Pelradex.", delegate { }, "OK");
        }
        
    }

    private IEnumerator lancerChanson(AfficheurSonModeProJukeBox inAfficheurSon,bool inLancerSon,bool inDeplacerScroll )
    {
        // Saves the answer record of the previous track and resets the temp data before the new
        // track becomes questionActuel and gets its start time.
        ReponseDonnee.memoReponse();
        ReponseDonnee.resetTempData();
        QuestionEnLigne.questionActuel = inAfficheurSon.localTitre;
        ReponseDonnee.memoTempsLancementQuestion();

        for (int i = 0; i < listAfficheurSon.Count; i++)
        {
            listAfficheurSon[i].flagActuellementJoue.SetActive(false);
        }

        //idem, ne recharge que pour les modes residents :
        //chargement à l'extérieur du mode son, pour prendre en compte les autres contenus en plus
        if (modeResidentActif)
        {
            yield return StartCoroutine(scriptAfficheurTitreFullScreen.init(QuestionEnLigne.questionActuel,null));
        }
        //lancement
        yield return StartCoroutine(lancerSon(inAfficheurSon,inLancerSon));
        //MAJ IHM et memo
        tempsSonActuel = FonctionTexte.recupTempsTexteVsNbSeconde(inAfficheurSon.localTitre.temps);
        inAfficheurSon.flagActuellementJoue.SetActive(true);
        inAfficheurSon.flagDejaJoue.SetActive(true);
        //numero de piste
        pointerSonActuelJoue = 0;
        for (int i = 0; i < listAfficheurSon.Count; i++)
        {
            if (listAfficheurSon[i].flagActuellementJoue.activeSelf)
            {
                pointerSonActuelJoue = i;
                break;
            }
        }
        numeroTitre.text = (pointerSonActuelJoue + 1) + " / " + listAfficheurSon.Count;

        //scroll lentement vers le son si le son actuel n'est pas dans le champ visible
        if (inDeplacerScroll)
        {
            deplacerScrollBarVsPointerSonActuel();
        }
        

        //fermeture du karaoke au cas où
        defileKaraoke.ensembleVisible.SetActive(false);
        boutonKaraoke.SetActive(true);
        // The karaoke button stays only when the lyrics loaded by lancerSon exist and report
        // themselves usable.
        if (scriptRecupDonneeBibli.outParoleKaraoke == null || !scriptRecupDonneeBibli.outParoleKaraoke.estUtilisable())
        {
            boutonKaraoke.SetActive(false);
        }
        else
        {
            FonctionDebug.Log("nb phrase karaoke : " + scriptRecupDonneeBibli.outParoleKaraoke.listPhraseKaraoke.Count);
        }

        //si il y a un karaoke dispo et que le mode karaoke est activé, afficher automatiquement
        if (karaokeAutomatique && boutonKaraoke.activeSelf && inLancerSon)
        {
            StartCoroutine(afficherKaroakeApresxSeconde(0.5f));
        }        
        //memo fin chargement
        ReponseDonnee.memoTempsFinChargementQuestion();

        //maj de la date de derniere utilisation des questions jouées     
        ChargementEnJeu.enregistrementContenusJoues(QuestionEnLigne.questionActuel.ID);
        StartCoroutine(enregistrementUtilisation());
    }

    private IEnumerator afficherKaroakeApresxSeconde(float inNbSeconde)
    {
        yield return null;//permet de voir que le content des paroles est mis a false
        yield return new WaitForSecondsRealtime(inNbSeconde);//evite un conflit avec audio source stop
        defileKaraoke.ensembleVisible.SetActive(true);
    }

    /// <summary>
    /// Maps the playing index to the scroll value, with 1 at the top. Rows 0 to 2 keep the top, the
    /// last six rows keep the bottom, and between them the value falls linearly. Example: with 20
    /// rows, index 10 gives 1 - (10 - 3) / (20 - 7) = 1 - 7/13, about 0.46. The middle branch is
    /// only reached with at least 10 rows, so its divisor is at least 3.
    /// </summary>
    private void deplacerScrollBarVsPointerSonActuel()
    {
        //mode scroll inversé lecture de gauche a droite
        if (pointerSonActuelJoue < 3)
        {
            scrollPlaylist.value = 1f;
        }
        else if (pointerSonActuelJoue > listAfficheurSon.Count - 7)
        {
            scrollPlaylist.value = 0f;
        }
        else
        {
            scrollPlaylist.value =1f - (((float)pointerSonActuelJoue -3f )/ ((float)listAfficheurSon.Count - 7f));
        }
    }

    private IEnumerator lancerSon(AfficheurSonModeProJukeBox inAfficheurSon,bool inLancerDirectSon)
    {
        // lancerSons is called directly, not yielded on; the coroutine waits only for the karaoke
        // lyrics, fetched by a RecupDonneeBibliotheque added to this object on first use and
        // reused afterwards.
        diffuseurSon.lancerSons(inAfficheurSon.localTitre.question[0],inLancerDirectSon,true,0f,0f);
        //fait un chargement des paroles karaokes a part
        if (scriptRecupDonneeBibli == null)
        {
            scriptRecupDonneeBibli = gameObject.AddComponent<RecupDonneeBibliotheque>();
        }
        yield return StartCoroutine(scriptRecupDonneeBibli.recupParoleKaraoke(inAfficheurSon.localTitre));
        defileKaraoke.init(scriptRecupDonneeBibli.outParoleKaraoke);
    }

    public void clicPasserChansonSuivante()
    {
        // In resident mode the resident script picks the next track instead of this list.
        if (modeResidentActif)
        {
            diffuseurSon.clicBoutonArret();//pour qu'il n'y ai pas des micros coupures
            StopAllCoroutines();
            StartCoroutine(scriptModeResident.init());
            return;
        }

        int pointeur = 0;
        int resultat = 0;

        //mode son suivant
        for (int i = 0; i < listAfficheurSon.Count; i++)
        {
            if (listAfficheurSon[i].flagActuellementJoue.activeSelf)
            {
                pointeur = i;
                break;
            }
        }
        
        resultat = 0;
        if (!choixLectureAleatoire.isOn)
        {
            resultat = (pointeur + 1) % listAfficheurSon.Count;
        }
        else
        {
            //mode son non joué
            List<int> listIndiceSonNonJoue = new List<int>();
            for (int i = 0; i < listAfficheurSon.Count; i++)
            {
                if (!listAfficheurSon[i].flagDejaJoue.activeSelf)
                {
                    listIndiceSonNonJoue.Add(i);
                }
            }

            //choix aléatoire
            if (listIndiceSonNonJoue.Count > 0)
            {
                resultat = listIndiceSonNonJoue[UnityEngine.Random.Range(0, listIndiceSonNonJoue.Count)];//et le dernier du hasard
            }
            else//plus de titre non jouée, choix aléatoire parmi tous les sons, le titre actuel n'est pas visé, normalement il n'en déconnera pas
            {
                resetContenusDejaJoues();
                resultat = UnityEngine.Random.Range(0, listAfficheurSon.Count);
            }
        }

        clicLancerChanson(listAfficheurSon[resultat], true, true);
    }

    public void resetContenusDejaJoues()
    {
        for (int i = 0; i < listAfficheurSon.Count; i++)
        {
            listAfficheurSon[i].flagDejaJoue.SetActive(false);
        }
    }

    private IEnumerator enregistrementUtilisation()
    {
        if (scriptEnregistrement == null)
        {
            scriptEnregistrement = gameObject.AddComponent<RemonterUtilisationAnimationServeur>();
        }
        // Playlist usage is reported first; the track's listen count is then sent without waiting,
        // skipping ID -1 and a track equal to dernierSonEcoute.
        yield return StartCoroutine(scriptEnregistrement.remonterUtilisationActuelle());

        //on remonte le nombre d'utilisation de la question dans la base (on le remonte en mode invité aussi, on sait jamais)
        //on verifie aussi que la question n'a pas déjà été remontée (cas d'un arret puis relance du son)
        if (QuestionEnLigne.questionActuel != null && QuestionEnLigne.questionActuel.ID!=-1 && QuestionEnLigne.questionActuel.ID!=dernierSonEcoute)
        {
            if (scriptEnregistrementNombreEcouteJukebox == null)
            {
                scriptEnregistrementNombreEcouteJukebox = gameObject.AddComponent<RemonterNombreEcouteTitreJukebox>();
            }
            StartCoroutine(scriptEnregistrementNombreEcouteJukebox.ajoutEcouteSurTitre(QuestionEnLigne.questionActuel.ID));
            dernierSonEcoute = QuestionEnLigne.questionActuel.ID;//on evite de remonter plusieurs fois dans la base la meme question
        }
    }

    //retire le son de la playliste, le supprime de l'affichage et le retire de la liste en mémoire
    public void retirerTitrePlaylist(QuestionEnLigne inTitre)
    {

        //parcours afficheur son
        int indicePosition = -1;
        // Only the first row with the same ID is removed.
        for(int i = 0; i < listAfficheurSon.Count; i++)
        {
            if(listAfficheurSon[i].localTitre.ID == inTitre.ID)
            {
                Destroy(listAfficheurSon[i].gameObject);
                listAfficheurSon.RemoveAt(i);
                indicePosition = i;
                break;
            }
        }

        //suppresion du son en cours
        //ajustement du pointeur
        if (indicePosition != -1)
        {
            if (indicePosition == pointerSonActuelJoue)
            {
                diffuseurSon.clicBoutonArret();
                pointerSonActuelJoue = 0;
            }
            else if (pointerSonActuelJoue > indicePosition)
            {
                pointerSonActuelJoue --;
                
            }

            aligmentDeTousLesAfficheurSon();
        }

        //recalcul temps total playlist
        scriptDescriptionModePro.tempsTotalPlaylist -= inTitre.temps;
        scriptDescriptionModePro.majTempTotalPlaylist();

        //affichage numero de piste
        numeroTitre.text = (pointerSonActuelJoue + 1) + " / " + listAfficheurSon.Count;
    }

    /// <summary>
    /// Stacks the rows from the top of supportAfficheurSon, starting below the description block
    /// when it is visible, each one template height lower, then sizes the container to fit.
    /// Example: with the description 200 high and rows 80 high, three rows land at -200, -280 and
    /// -360 and the container becomes 440 high.
    /// </summary>
    public void aligmentDeTousLesAfficheurSon()
    {
        //alignement des titres
        float positionY = 0;
        float tailleBlocTexte = afficheurSon.GetComponent<RectTransform>().sizeDelta.y;
        if (scriptDescriptionModePro.ensembleDescription.activeSelf)
        {
            positionY = -scriptDescriptionModePro.ensembleDescription.GetComponent<RectTransform>().sizeDelta.y;
            supportAfficheurSon.GetComponent<RectTransform>().sizeDelta = new Vector2(supportAfficheurSon.GetComponent<RectTransform>().sizeDelta.x, scriptDescriptionModePro.ensembleDescription.GetComponent<RectTransform>().sizeDelta.y);
        }
        else
        {
            supportAfficheurSon.GetComponent<RectTransform>().sizeDelta = new Vector2(supportAfficheurSon.GetComponent<RectTransform>().sizeDelta.x, 0);
        }

        for (int i = 0; i < listAfficheurSon.Count; i++)
        {
            listAfficheurSon[i].GetComponent<RectTransform>().localPosition = new Vector3(0, positionY, 0);
            positionY-= tailleBlocTexte;
        }
        supportAfficheurSon.GetComponent<RectTransform>().sizeDelta = new Vector2(supportAfficheurSon.GetComponent<RectTransform>().sizeDelta.x, -positionY);
    }

    /// <summary>
    /// modeResidentActif stays true until the next init, so Update and clicPasserChansonSuivante
    /// keep handing the next track to the resident script.
    /// </summary>
    public void clicModeResident()
    {
        modeResidentActif = true;
        diffuseurSon.StopAllCoroutines();
        diffuseurSon.clicBoutonArret();
        StopAllCoroutines();
        StartCoroutine( scriptModeResident.init());
    }

    public void clicFermer()
    {
        // Saves the answer record and statistics, resets the temp data and stops the sound before
        // hiding both the list and the full-screen views.
        ReponseDonnee.memoReponse();
        ChargementEnJeu.majHeureEtEnregistrementStat();
        ReponseDonnee.resetTempData();
        diffuseurSon.clicBoutonArret();
        ensembleVisible.SetActive(false);
        scriptAfficheurTitreFullScreen.ensembleVisible.SetActive(false);
    }

    /// <summary>
    /// Reads every top-level file of inNomDossier, keeps those whose normalised path contains
    /// inDossierDoitContenir (all files when it is empty), and adds each object that deserialises
    /// to non-null. It does not yield before finishing, so all the reading happens inside a single
    /// frame.
    /// </summary>
    private IEnumerator recuperationDesObjetsHorsLigneSurDevice<T>(string inNomDossier, List<T> listObjetAremplir, string inDossierDoitContenir="")
    {
        inNomDossier = saveOnDisk.recupCheminDoubleSlash(inNomDossier);
        inDossierDoitContenir = saveOnDisk.recupCheminDoubleSlash(inDossierDoitContenir);
        if (Directory.Exists(inNomDossier))
        {
            
            string[] listeNomFichier = Directory.GetFiles(inNomDossier);
            for (int i = 0; i < listeNomFichier.Length; i++)
            {
                listeNomFichier[i] = saveOnDisk.recupCheminDoubleSlash(listeNomFichier[i]);

                if (inDossierDoitContenir == "" || listeNomFichier[i].Contains(inDossierDoitContenir))
                {
                    T tempObjet = fonctionGeneral.lireObjetFichierTexte<T>(listeNomFichier[i]);
                    if (tempObjet != null)
                    {
                        listObjetAremplir.Add(tempObjet);
                    }
                }
            }
        }
        yield break;
    }

    /// <summary>
    /// True only while the screen is visible on a real playlist (not the single-title wrapper with
    /// ID -1) that is not in the catalogue; rows use it to show and act on the trash icon.
    /// </summary>
    public bool enCoursDeLecturePlaylistPrive()
    {
        return ensembleVisible.activeSelf && AnimationAutomate.animationActuellementUtilisee != null && AnimationAutomate.animationActuellementUtilisee.ID !=  -1 && !AnimationAutomate.animationActuellementUtilisee.isInCatalogue();
    }
}
