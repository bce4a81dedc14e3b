/*
 * Loads and plays one sound for a question: either a library sound fetched by id with one of its
 * extracts, or a plain file given by path, read from the current animation's local folder when it
 * exists there and otherwise downloaded from the server. lancerSons or lancerSonsCoroutine resets
 * the state and hands off to the lancerSon overloads, whose loaders pass the clip to
 * lancerAudioClip; that computes the clip length, clamps the play window secondeDebut to
 * secondeFin, then plays or stops. Update then drives the gauge, the time text and the end of
 * play, with a two-second fade out except on WebGL. The last loaded clip and its URL sit in static
 * fields so another instance can reuse them without reloading.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class DiffuseurSonAppli : MonoBehaviour{
	public GameObject  ensembleVisible;
	public Sprite pictoJouer;
	public Sprite pictoPause;
	public Image imageJouerPause;
	public Text tempsRestant;
	public bool afficherTempsEcoule = false;
	public Image jaugeAremplir;
	public Scrollbar scrollSon;
	/// <summary>
	/// Kept so a retry relaunches with the same display choice as the first attempt.
	/// </summary>
	bool afficherDiffuseur = true;
	public AudioSource audioSource;
	const int tempsMin = 220824;
	/// <summary>
	/// Whole seconds from samples / frequency (integer division), e.g. 1323000 samples at 44100 Hz
	/// gives 30; set to PAS_DE_TEMPS_SON when the length can't be computed.
	/// </summary>
	int nbSecondeSonComplet = 0;
	/// <summary>
	/// When secondeFin equals this value, resetTemps and afficheTemps show elapsed time instead of
	/// time remaining.
	/// </summary>
	const int PAS_DE_TEMPS_SON = 99999;
	public bool musiqueTermine = false;
	public GameObject popupChargementSon = null;
	public Text textePopupChargement = null;
	public GameObject popupEchecChargementSon = null;
	public bool lancerKaraokeAutomatique = false;
	/// <summary>
	/// Play window in seconds; secondeFin of 0 means "to the end" and lancerAudioClip replaces it
	/// with the clip length.
	/// </summary>
	public float secondeDebut = 0;
	public float secondeFin = 0;
	DataBlock localDataBlock = null;
	bool lancementSonAutomatique = false;
	DonneeSon localDonneeSon = null;
	int localPointerExtrait = 0;
	/// <summary>
	/// Shared by all instances: a new request for the same URL reuses this clip instead of loading
	/// it again, until nettoyageMemoireClip clears both fields.
	/// </summary>
	public static AudioClip audioActuel = null;
	public static string urlAudioActuel = "";
	bool fadeInEnCours = false;
	bool fadeOutEnCours = false;
	const float dureeFade = 2f;
	/// <summary>
	/// Twenty steps over two seconds give a volume step of 0.05 every 0.1 s.
	/// </summary>
	const float nbEtapeFade = 20f;
	RecupDonneeBibliotheque recupDonneeBibli;
	const float TEMPS_MAX_CHARGEMENT_SON = 60f;

	
	void Awake(){
		audioSource.playOnAwake = false;
		if(ensembleVisible != null){
			ensembleVisible.SetActive(false);
		}
		musiqueTermine = false;
		if(popupEchecChargementSon != null){
			popupEchecChargementSon.SetActive(false);
		}
	}

	// Use this for initialization
	void Start () {
    }
	
	// Update is called once per frame
	void Update () {
		if(audioSource != null){
			// appliquerPause already swaps the sprite to pictoJouer, so a pause doesn't land here;
			// only a sound that stopped on its own is marked finished.
			if(!audioSource.isPlaying && imageJouerPause.sprite != pictoJouer){
                imageJouerPause.sprite = pictoJouer;
                musiqueTermine = true;
				resetTemps();
            }else if(audioSource.isPlaying){
				ReponseDonnee.updateTempsEcouteMedia();
				musiqueTermine = false;
				afficheTemps();
				if(jaugeAremplir != null){
					if(audioSource.time > secondeFin){
						jaugeAremplir.fillAmount = 0;
					}else if(audioSource.time < secondeDebut){
						jaugeAremplir.fillAmount = 1;
					}else{
						// Gauge empties across the window, e.g. start 10, end 40, time 25 gives
						// (40 - 25) / 30 = 0.5.
						jaugeAremplir.fillAmount = (secondeFin - audioSource.time) / (secondeFin - secondeDebut);
					}
				}
				
				if(!PlateformeUtilise.isWebGL()){
					// Only clips longer than 10 s fade; the fade starts 2 s before the clip end,
					// or before secondeFin when one is set, and lancerFadeOut stops the sound once
					// the volume reaches 0.
					if(!fadeOutEnCours && nbSecondeSonComplet > 10 && (audioSource.time > nbSecondeSonComplet - dureeFade || (secondeFin != 0 && audioSource.time > secondeFin - dureeFade)) ){
						StartCoroutine(lancerFadeOut());
					}
				}else{
					// On WebGL there is no fade: the sound is stopped as soon as it reaches its
					// end or secondeFin.
					if(audioSource.time >= nbSecondeSonComplet || (secondeFin != 0 && audioSource.time >= secondeFin)){
						musiqueTermine = true;
						fadeOutEnCours = false;
						clicBoutonArret();
					}
				}
			}
		}
	}

	public void clicReessayerChargementSon(){
		if(popupEchecChargementSon != null){
			popupEchecChargementSon.SetActive(false);
		}
		if(popupChargementSon != null){
			popupChargementSon.SetActive(true);
		}
    
		// Replays the last request with the stored block and window, so it only works after
		// lancerSons has run once.
		lancerSons(localDataBlock, lancementSonAutomatique, afficherDiffuseur, secondeDebut, secondeFin);
	}

	public void lancerSons(DataBlock inBlock, bool inLancerSonAuto, bool inAfficherDiffuseur = true, float inForcerSecondeDebut = 0 , float inForcerSecondeFin = 0){
		// Cancels any load or fade still running from an earlier request before the state is
		// overwritten.
		StopAllCoroutines();
		if(popupEchecChargementSon != null){
			popupEchecChargementSon.SetActive(false);
		}
		localDataBlock = inBlock;
		lancementSonAutomatique = inLancerSonAuto;
		this.afficherDiffuseur = inAfficherDiffuseur;
		localDonneeSon = null;
		localPointerExtrait = 0;
		secondeDebut = inForcerSecondeDebut;
		secondeFin = inForcerSecondeFin;
		
		// A library id takes precedence over a file path; with a null block or neither source,
		// only the state above is reset.
		if(inBlock != null && inBlock.idDonneeSon != -1){
			StartCoroutine(lancerSonBibliotheque(inBlock.idDonneeSon, inBlock.pointeurExtraitSon, inLancerSonAuto, inAfficherDiffuseur, inForcerSecondeDebut, inForcerSecondeFin));
		}else if(inBlock != null && inBlock.cheminSon != ""){
			lancerSon(inBlock.cheminSon, InfoGeneral.adresseServer + "upload/Sons/Question/", inLancerSonAuto, this.afficherDiffuseur);
		}
	}

	/// <summary>
	/// Same dispatch as lancerSons, but the caller can wait for the load to finish; it stops no
	/// running coroutines.
	/// </summary>
	public IEnumerator lancerSonsCoroutine(DataBlock inBlock, bool inLancerSon, bool inAfficherDiffuseur = true, float inForcerSecondeDebut = 0 , float inForcerSecondeFin = 0){
		localDataBlock = inBlock;
		localDonneeSon = null;
		localPointerExtrait = 0;
		secondeDebut = inForcerSecondeDebut;
		secondeFin = inForcerSecondeFin;
		if(inBlock != null && inBlock.idDonneeSon != -1){
			yield return StartCoroutine(lancerSonBibliotheque(inBlock.idDonneeSon, inBlock.pointeurExtraitSon, inLancerSon, inAfficherDiffuseur, inForcerSecondeDebut, inForcerSecondeFin));

		}
		else if(inBlock != null && inBlock.cheminSon != ""){
			yield return lancerSonCoroutine(inBlock.cheminSon, InfoGeneral.adresseServer + "upload/Sons/Question/", inLancerSon, inAfficherDiffuseur);
		}
	}

	IEnumerator lancerSonBibliotheque(int inIdDonneeSon, int inPointerExtraitSon, bool inLancerSon, bool inAfficherDiffuseur, float inForcerSecondeDebut, float inForcerSecondeFin){
		ensembleVisible.SetActive(true);
		print("Apparition diffuseur son");
		popupChargementSon.SetActive(true);
		// Waits one frame after showing the loading popup, before the library request starts.
		yield return null;
		// One RecupDonneeBibliotheque component is added on first use and reused for later
		// requests.
		if(recupDonneeBibli == null){
			recupDonneeBibli = gameObject.AddComponent<RecupDonneeBibliotheque>();
		}
		yield return StartCoroutine(recupDonneeBibli.recupDonneeSon(inIdDonneeSon));
		lancerSon(recupDonneeBibli.outDonneeSon, inPointerExtraitSon, inLancerSon, inAfficherDiffuseur, inForcerSecondeDebut, inForcerSecondeFin);
	}

	public void lancerSon(DonneeSon inDonneeSon, int inPointerExtraitDonneeSon, bool inLancerSonAuto = false, bool inAfficherDiffuseur = true, float inForcerSecondeDebut = 0, float inForcerSecondeFin = 0){
		// The extract index must lie inside the extract list; otherwise the failure popup is shown
		// and nothing loads.
		if(inDonneeSon != null && inPointerExtraitDonneeSon < inDonneeSon.listExtraitSon.Count){
			localDonneeSon = inDonneeSon;
			localPointerExtrait = inPointerExtraitDonneeSon;;
			// Forced bounds are used if either is nonzero; both at 0 means the extract's own start
			// and end apply.
			if(inForcerSecondeDebut == 0 && inForcerSecondeFin == 0){
				secondeDebut = inDonneeSon.listExtraitSon[inPointerExtraitDonneeSon].nbSecondDebut;
				secondeFin = inDonneeSon.listExtraitSon[inPointerExtraitDonneeSon].nbSecondFin;	
			}else{
				secondeDebut = inForcerSecondeDebut;
				secondeFin = inForcerSecondeFin;
			}
			lancerSon(inDonneeSon.nomServeur, InfoGeneral.adresseServer + "upload/Sons/BibliothequeSon/", inLancerSonAuto, inAfficherDiffuseur);
		}else{
			if(popupEchecChargementSon != null){
				popupEchecChargementSon.SetActive(true);
				FonctionDebug.Log("Pas de donnee son");
				ReponseDonnee.memoErreurChargementMedia();
			}
		}
	}

	public void lancerSon(string inNomSon, string inRepertoireServeur, bool inLancerSonAuto = false, bool inAfficherDiffuseur = true){
		if(ensembleVisible != null ){
			ensembleVisible.SetActive(inAfficherDiffuseur);
		}
		
		print("Apparition diffuseur son " + inAfficherDiffuseur);
		popupChargementSon.SetActive(true);
		// A clip already assigned under the same name is not reloaded; only the popups are hidden.
		if((audioSource.clip == null || audioSource.clip.name != inNomSon) ){
			// The local file is preferred off WebGL when an animation folder is set and the file
			// exists there; otherwise the server URL is used.
			if(!PlateformeUtilise.isWebGL() && AnimationAutomate.nomDossierAnimationEnCours != "" && File.Exists(AnimationAutomate.nomDossierAnimationEnCours + "/" + inNomSon)){
				StartCoroutine(chargementSonSurDevice(AnimationAutomate.nomDossierAnimationEnCours + "/" + inNomSon, inLancerSonAuto));
			}else{
				StartCoroutine(chargementSonServeur(inRepertoireServeur + inNomSon, inLancerSonAuto));
			}
		}else{
			FonctionDebug.Log("Le son " + inNomSon + " est actuellement joue");
			if(popupChargementSon != null){
				popupChargementSon.SetActive(false);
			}
			if(popupEchecChargementSon != null){
				popupEchecChargementSon.SetActive(false);
			}
		}
	}

	
	/// <summary>
	/// Waitable version of the string lancerSon, with the same local-or-server choice.
	/// </summary>
	public IEnumerator lancerSonCoroutine(string inNomSon, string inRepertoireServeur, bool inLancerSonAuto = false, bool inAfficherDiffuseur = true){
		if(ensembleVisible != null ){
			ensembleVisible.SetActive(inAfficherDiffuseur);
		}
		
		print("Apparition diffuseur son " + inAfficherDiffuseur);
		popupChargementSon.SetActive(true);
		if((audioSource.clip == null || audioSource.clip.name != inNomSon) ){
			if(!PlateformeUtilise.isWebGL() && AnimationAutomate.nomDossierAnimationEnCours != "" && File.Exists(AnimationAutomate.nomDossierAnimationEnCours + "/" + inNomSon)){
				yield return StartCoroutine(chargementSonSurDevice(AnimationAutomate.nomDossierAnimationEnCours + "/" + inNomSon, inLancerSonAuto));
			}else{
				yield return StartCoroutine(chargementSonServeur(inRepertoireServeur + inNomSon, inLancerSonAuto));
			}
		}else{
			FonctionDebug.Log("Le son " + inNomSon + " est actuellement joue");
		}
	}
	
	public IEnumerator chargementSonServeur(string inUrl, bool inLancerSonAuto){
		string localUrl = inUrl;
		FonctionDebug.Log("Recup son : " + inUrl);
		// On WebGL a sound is fetched only when it starts automatically; otherwise the popup is
		// hidden and nothing loads.
		if(!PlateformeUtilise.isWebGL() || inLancerSonAuto){
			if(audioActuel != null && urlAudioActuel != "" && inUrl == urlAudioActuel ){
				FonctionDebug.Log("Son deja lance : " + urlAudioActuel);
				lancerAudioClip(audioActuel, inLancerSonAuto);
			}else{
				RecupSon monRecupSon = gameObject.AddComponent<RecupSon>();
				StartCoroutine(monRecupSon.surServer(localUrl));
				yield return null;
				float tempsDebutChargementSon = Time.time;
				// Polls each frame until a clip arrives, an error is reported, or 60 s pass,
				// showing the progress percentage meanwhile.
				while(monRecupSon.returnAudio == null && monRecupSon.erreurPendantRecupSon == "" && Time.time - tempsDebutChargementSon <= TEMPS_MAX_CHARGEMENT_SON){
					if(textePopupChargement != null){
						textePopupChargement.text = ((int)monRecupSon.recupProgressChargement()) + "%";
					}
					yield return null;
				}
				FonctionDebug.Log("Erreur son : " + monRecupSon.erreurPendantRecupSon);
				if(Time.time - tempsDebutChargementSon > TEMPS_MAX_CHARGEMENT_SON){
					FonctionDebug.Log("temps depasse");
				}
				// A successful load becomes the shared cached clip before it is played.
				if(monRecupSon.returnAudio != null){
					audioActuel = monRecupSon.returnAudio;
					urlAudioActuel = inUrl;
					lancerAudioClip(monRecupSon.returnAudio, inLancerSonAuto);
				}else if(popupEchecChargementSon != null){
					popupEchecChargementSon.SetActive(true);
					FonctionDebug.Log("Pas d'audio clip");
					ReponseDonnee.memoErreurChargementMedia();
				}
			}
		}else{
			popupChargementSon.SetActive(false);
			resetTemps();
		}
	}

	void resetTemps(){
		if(tempsRestant != null){
			// Before play, the text shows the window length, e.g. start 10 and end 40 give "30",
			// or "0" in elapsed mode.
			if(afficherTempsEcoule || secondeFin == PAS_DE_TEMPS_SON){
				tempsRestant.text = "0";
			}else{
				tempsRestant.text = (secondeFin - secondeDebut).ToString();
			}
		}
	}

	void afficheTemps(){
		if(tempsRestant != null){
			if(afficherTempsEcoule || secondeFin == PAS_DE_TEMPS_SON){
				tempsRestant.text = ((int)audioSource.time).ToString();
			}else{
				// Remaining time is clamped: "0s" past the end, and the full window length while
				// still before the start.
				if(audioSource.time > secondeFin){
					tempsRestant.text = "0s";
				}else if(audioSource.time < secondeDebut){
					tempsRestant.text = ((int)(secondeFin - secondeDebut)).ToString() + "s";
				}else{
					tempsRestant.text = ((int)(secondeFin - audioSource.time)).ToString() + "s";
				}
				
			}
		}
	}

	/// <summary>
	/// Loads from the device path and waits for it to finish; unlike the server path it has no
	/// timeout or progress display.
	/// </summary>
	public IEnumerator chargementSonSurDevice(string inUrl, bool inLancerSonAuto){
		FonctionDebug.Log("Recup son : " + inUrl);
		if(audioActuel != null && urlAudioActuel != "" && inUrl.Contains(urlAudioActuel) ){
			FonctionDebug.Log("Son deja lance : " + urlAudioActuel);
			lancerAudioClip(audioActuel, inLancerSonAuto);
		}else{
			RecupSon monRecupSon = gameObject.AddComponent<RecupSon>();
			yield return StartCoroutine(monRecupSon.surDevice(inUrl));
			if(monRecupSon.returnAudio != null){
				audioActuel = monRecupSon.returnAudio;
				urlAudioActuel = inUrl;
				lancerAudioClip(monRecupSon.returnAudio, inLancerSonAuto);
			}else if(popupEchecChargementSon != null){
				popupEchecChargementSon.SetActive(true);
				FonctionDebug.Log("Pas d'audioclip sur le device");
				ReponseDonnee.memoErreurChargementMedia();
			}
		}
	}
	
	public void lancerAudioClip(AudioClip inSons, bool inLancerSon){
		fadeInEnCours = false;
		fadeOutEnCours = false;
		popupChargementSon.SetActive(false);
		musiqueTermine = false;
        // The length is only computed off WebGL and with a nonzero frequency, since it divides by
        // the frequency.
        if ((inSons != null) && !PlateformeUtilise.isWebGL() && inSons.frequency != 0)
        {
            nbSecondeSonComplet = inSons.samples / inSons.frequency;
        }
        else
        {
            nbSecondeSonComplet = PAS_DE_TEMPS_SON;
        }
        // An unset or too large end is clamped to the clip length, e.g. an end of 90 on a 30 s
        // clip becomes 30.
        if (secondeFin == 0 || secondeFin > nbSecondeSonComplet)
        {
            secondeFin = nbSecondeSonComplet;
        }
        resetTemps();
		if(inSons != null){
			// Nothing changes when this same clip is already playing.
			if(audioSource.clip != inSons || !audioSource.isPlaying){
				audioSource.clip = inSons;
				if(inLancerSon){
					appliquerJouer();
				}else{
					// Without auto start, any pending fade is cancelled and the source is stopped
					// at time 0 with the clip loaded.
					StopAllCoroutines();
					fadeInEnCours = false;
					fadeOutEnCours = false;
					clicBoutonArret();
				}
			}
		}
	}

	public void relancerSonSiPasFini(){
		// Resumes only a sound paused partway through, not one stopped at 0 or run to its end.
		if(!audioSource.isPlaying && audioSource.time > 0 && audioSource.time < nbSecondeSonComplet){
			appliquerJouer();
		}
	}

    public void appliquerPause(){
        audioSource.Pause();
        imageJouerPause.sprite = pictoJouer;
    }

    public void appliquerJouer(bool inReprendreAuDebut = false){
		// With karaoke enabled and allowed for the user, a karaoke sound opens the karaoke scene
		// instead of playing here.
		if(lancerKaraokeAutomatique && localDonneeSon != null && localDonneeSon.isKaraoke() && InfoEU.espaceUtilisateur.accesJukeBox){
			ReponseDonnee.memoKaraokeCourt();
			SceneKaraoke.lancerDonneeSon(localDonneeSon, localPointerExtrait, 0, SceneControllerLauncher.getCurrentSceneName());
		}else{
			if(audioSource.clip != null){
					audioSource.Play();
					// Play starts from the current position, then jumps to the window start if the
					// position is still before it.
					if(audioSource.time < secondeDebut){
						audioSource.time = (float) secondeDebut ;
						FonctionDebug.Log("Lancer le son a la seconde : " + secondeDebut);
					}
					StartCoroutine(lancerFadeIn());
					imageJouerPause.sprite = pictoPause;
			}else if(localDataBlock != null){
				lancerSons(localDataBlock, true);
			}
		}
    }

	

	IEnumerator lancerFadeOut() {
		// The flag keeps repeated Update calls during the last two seconds from starting several
		// fades.
		if(!fadeOutEnCours){
			fadeOutEnCours = true;
			fadeInEnCours = false;
			audioSource.volume = 1;
			float tempsEntreFade = dureeFade / nbEtapeFade;
			float incEntreFade = 1 / nbEtapeFade;
			// The loop ends early if a fade in starts, but the sound is still marked finished and
			// stopped afterwards.
			while(audioSource.volume > 0 && !fadeInEnCours){
				if((audioSource.volume > incEntreFade)){
					audioSource.volume -= incEntreFade;
				}else{
					audioSource.volume = 0;
				}
				
				yield return new WaitForSeconds(tempsEntreFade);
			}
			audioSource.volume = 0;
			musiqueTermine = true;
			fadeOutEnCours = false;
			clicBoutonArret();
		}
	}

	IEnumerator lancerFadeIn() {
		if(!fadeInEnCours && !PlateformeUtilise.isWebGL()){
			// Fades in only when more than 4 s remain; otherwise the volume is set straight to 1.
			if((nbSecondeSonComplet - audioSource.time) > 4){
				fadeOutEnCours = false;
				fadeInEnCours = true;
				audioSource.volume = 0;
				float tempsEntreFade = dureeFade / nbEtapeFade;
				float incEntreFade = 1 / nbEtapeFade;
				while(audioSource.volume < 1 && !fadeOutEnCours){
					if(audioSource.volume < 1 - incEntreFade){
						audioSource.volume += incEntreFade;
					}else{
						audioSource.volume = 1;
					}
					yield return new WaitForSeconds(tempsEntreFade);
				}
			}
			audioSource.volume = 1;
			fadeInEnCours = false;
		}else{
			// On WebGL, or with a fade in already running, this waits until the position moves off
			// the start and off 0, then seeks to the window start.
			while(audioSource.time == secondeDebut || audioSource.time == 0){
				yield return null;
			}
			audioSource.time = (float) secondeDebut ;
			FonctionDebug.Log("Lancer le son a la seconde : " + secondeDebut);
			yield return null;
		}
	}

    public void clicBoutonArret(){
        audioSource.Stop();
        audioSource.time = 0;
        FonctionDebug.Log("Clic bouton arret son !");
        resetTemps();
        imageJouerPause.sprite = pictoJouer;
    }

    public void clicBoutonJouerPause(){
        if(audioSource.isPlaying){
            appliquerPause();
        }else{
            appliquerJouer();
        }
    }

	public void clicScrollBar(){
		// A running fade out would stop the sound, so it is cancelled before seeking.
		if(fadeOutEnCours){
			StopAllCoroutines();
			fadeOutEnCours = false;
		}
		
		audioSource.volume = 1;
		audioSource.Play();
		// Maps the scrollbar onto the window, e.g. start 10, end 40 and value 0.25 give 10 + 30 ×
		// 0.25 = 17.5 s.
		audioSource.time = (float) (secondeDebut + (secondeFin - secondeDebut) * scrollSon.value);
	}


	public void nettoyageMemoire(){
		clicBoutonArret();
	}

	/// <summary>
	/// Frees the shared cached clip and clears its URL, so the next request loads the sound again.
	/// </summary>
	public static void nettoyageMemoireClip(){
		if(audioActuel != null){
			audioActuel.UnloadAudioData();
			DestroyImmediate(audioActuel);
		}
		audioActuel = null;
		urlAudioActuel = "";
	}

	/// <summary>
	/// Whole seconds of the assigned clip, or 0 with no clip or a zero frequency.
	/// </summary>
	public int recupNbSecondeMusique(){
		if(audioSource.clip != null && audioSource.clip.frequency != 0){
			return audioSource.clip.samples / audioSource.clip.frequency;
		}else{
			return 0;
		}
	}
}
