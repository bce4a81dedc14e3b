/*
 * Edits one entry of the sound library: the sound file, its general info, its karaoke, DLP and
 * jukebox status, and the list of clips cut from it. Opening a sound starts with init, which fills
 * the form, builds one displayer per clip and loads the audio; every click handler after that
 * reads or changes localDonneeSon, so init must run first. A file picked in the browser is only
 * written to nouveauCheminSon, and Update checks its size and rules on a later frame before
 * adopting it. Saving copies the form back into localDonneeSon, uploads a local file if one is
 * set, writes the JSON to the database, then reloads the editor through init.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Networking;

using TMPro;

/// <summary>
/// Works as a panel that stays in the scene: Awake hides every sub-panel and init shows the editing
/// panel, so the same instance is reused for each sound opened.
/// </summary>
public class BS_editeurSon : MonoBehaviour
{
    /// <summary>
    /// Name prompt for a brand-new sound, shown by creationNouveauSon and hidden again by init.
    /// </summary>
    public GameObject ensembleChoixNomNouveauSon;
    public InputField choixNomNouveauSon;

    public BS_AffichageToutesLesQuestions scriptAffichageQuestion;

    /// <summary>
    /// Player used to preview the sound; it is stopped before any load, karaoke launch or DLP
    /// preview so two sources never play together.
    /// </summary>
    public DiffuseurSonAppli diffuseurSons;
    /// <summary>
    /// Shows the current sound path or server name, and verifChampRempli compares it to
    /// textPasDeSon to decide whether a sound is set.
    /// </summary>
    public Text textLien;
    public Text affichageTailleFichier;
    /// <summary>
    /// Referenced by the inspector, but clicRechercherSurDevice calls the static
    /// FileBrowser.OpenFilePanel instead.
    /// </summary>
    public GracesGames.SimpleFileBrowser.Scripts.FileBrowser fileBrowserScript;
    public GameObject ensembleEditionSon;

    private string cheminSonBase = "";
    /// <summary>
    /// nouveauCheminSon is the path asked for and actuelCheminSon the one in use; Update acts only
    /// while they differ, and every branch that ends the check sets them equal again.
    /// </summary>
    private string nouveauCheminSon = "";
    private string actuelCheminSon = "";
    /// <summary>
    /// Extension filter given to the file panel, in both letter cases so that .mp3 and .MP3 files
    /// both show.
    /// </summary>
    private string[] formatSon = new string[] { "mp3", "MP3" };

    //INFO GENERAL
    public InputField entreeNomSon;
    public InputField entreeNomArtisteAffiche;
    public InputField entreeNomAuteur;
    public InputField entreeNomCompisteur;
    public ChoixDate choixDateTitre;

    //PARAM DIFFERENT DU SON
    public Image fondKaraoke;
    public Text detailKaraoke;
    public Image fondJukebox;
    public Text detailJukebox;
    public Image fondDLP;
    public Text detailDLP;
    public Color couleurParametreOK;
    public Color couleurParametreNOK;
    public Toggle choixDesactive;
    public BS_lienAvecJukebox scriptLienAvecJukebox;

    /// <summary>
    /// Working copy of the sound being edited; init replaces it, and a save of a new sound swaps it
    /// for the record the server returns.
    /// </summary>
    private DonneeSon localDonneeSon;

    //UTIL EDIT
    public PopupChargement popupChargement;
    public DialogueModaleLauncher dialog;
    private BibliothequeSon scriptBibliothequeSon;

    // EXTRAIT
    public List<BS_afficheurExtrait> listAfficheurExtrait = new List<BS_afficheurExtrait>();
    public GameObject afficheurExtrait;
    public GameObject supportAfficheurExtrait;
    public RectTransform rectTransformScrollSupportExtrait;
    public GridLayoutGroup gridLayoutGroupSupportExtrait;

    /// <summary>
    /// Set to false each time the form is read back, and checked by the save coroutine before
    /// anything is written.
    /// </summary>
    private bool annulerEnregistrement;

	/// <summary>
	/// Label shown when the entry has no sound; verifChampRempli refuses to save while the link
	/// still shows it.
	/// </summary>
	private const string textPasDeSon = "Pas de son";

    private void Awake()
    {
        // Hides the clip template so only the copies built from it show; init and
        // clicAjouterUnExtrait call SetActive(true) on each copy.
        afficheurExtrait.SetActive(false);
        affichageTailleFichier.text = "";
        ensembleEditionSon.SetActive(false);
        ensembleChoixNomNouveauSon.SetActive(false);
    }

    // Use this for initialization
    void Start () {
	
	}

    // Update is called once per frame
    void Update()
    {
        // Polling the path lets the file browser callback just set a string; the size and name
        // checks then run here, on the main loop.
        if (nouveauCheminSon != actuelCheminSon)
        {
            if (nouveauCheminSon != "")
            {
                FileInfo tempFileInfo = new System.IO.FileInfo(nouveauCheminSon);
                // Under 10,000,000 bytes the file is taken at once. A 15,000,000-byte file gets
                // the first warning and can be forced after a second confirmation; a file of
                // 20,000,000 bytes or more is refused even when forced.
                if (tempFileInfo.Length < 10000000L)
                {
                    changerSon(nouveauCheminSon);
                }
                else
                {
                    // The path is copied into a local because nouveauCheminSon is reset below,
                    // before the user answers the dialog.
                    string tempNouveauCheminSon = nouveauCheminSon;
                    dialog.Open("Le son est trop volumineux, vous pouvez le compresser (Limit " + 10000000L / 1000 + " ko)",
                        delegate { },
                        "Ok",
                        delegate
                        {
                            // Runs only when the user picks the force button, so the 2x limit is
                            // checked against the file measured before the first dialog opened.
                            if(tempFileInfo.Length < (10000000L * 2))
							{
                          		dialog.Open("Vous allez ajouter un son lourd (supérieur à " + 10000000L / 1000 + " ko). Ce genre de son peut etre difficile à charger pour les utilisateurs de Pelradex. Cette fonctionnalité ne doit etre utilisée que si la compression est impossible. Etes-vous certains de vouloir enregistrer ce son ?",
                      				() => changerSon(tempNouveauCheminSon),
                      				"Oui",
                      				delegate { },
                      				"Annuler");
							}
							else
							{
                          		dialog.Open("Impossible d'enregistrer un son superieur à " + (10000000L * 2) / 1000 + " ko");                         	
							}
                        },
                        "FORCER (déconseillé)"
                    );
                    // Resetting the path here stops Update from opening the same dialog again on
                    // every frame while it is on screen.
                    nouveauCheminSon = actuelCheminSon;
                }
            }
            else
            {
                // An empty path means the sound was removed: playback stops and the file size
                // label is cleared, with no load started.
                diffuseurSons.clicBoutonArret();
                actuelCheminSon = nouveauCheminSon;
                textLien.text = nouveauCheminSon;
                affichageTailleFichier.text = "";
            }
        }
    }

    /// <summary>
    /// Applies a picked file: it rejects paths containing '#', and paths with spaces on Apple, then
    /// starts loading the clip, records the path as current and flags the scene as modified.
    /// </summary>
    private void changerSon(string inNouveauCheminSon)
    {
        if (inNouveauCheminSon.Contains("#"))
        {
            dialog.Open("Le caractère '#' n'est pas supporté. Veuillez vérifier le nom du son et des dossiers.", delegate { });
            // Setting the requested path back to the current one ends Update's check with no
            // change.
            nouveauCheminSon = actuelCheminSon;
        }
        else if (PlateformeUtilise.actuelle == PlateformeUtilise.EnumPlateforme.APPLE && inNouveauCheminSon.Contains(" "))
        {
            // Here neither path field is changed, so the current sound stays as it was.
            dialog.Open("Mac ne supporte pas les caratères espace dans les noms de fichier ou dossier. Evitez aussi les caractère spéciaux et accents.", delegate { });
        }
        else
        {
            // The coroutine runs on after this method returns, so the path fields below are
            // already updated while the clip is still loading.
            StartCoroutine(SetAudioClip(inNouveauCheminSon));
            actuelCheminSon = inNouveauCheminSon;
            nouveauCheminSon = inNouveauCheminSon;

            textLien.text = nouveauCheminSon;

            SceneKaraoke.modificationEffectuee = true;
        }
    }

    /// <summary>
    /// First step of creating a sound; the library is kept here so the name prompt's validation can
    /// refresh it.
    /// </summary>
    public void creationNouveauSon(BibliothequeSon inBibliothequeSon)
    {
        scriptBibliothequeSon = inBibliothequeSon;
        choixNomNouveauSon.text = "";
        ensembleChoixNomNouveauSon.SetActive(true);
    }

    /// <summary>
    /// Rejects an empty name; otherwise it opens the editor on a fresh DonneeSon and puts the same
    /// name into the library search field before refreshing it.
    /// </summary>
    public void clicValiderNomNouveauSon()
    {
        if (choixNomNouveauSon.text != "")
        {
            DonneeSon tempDonneeSon = new DonneeSon();

            tempDonneeSon.nom = choixNomNouveauSon.text;
            StartCoroutine(init(tempDonneeSon, scriptBibliothequeSon));

            scriptBibliothequeSon.inputRechercheSon.text = choixNomNouveauSon.text;
            scriptBibliothequeSon.clicChangementEntreeSon();
        }
        else
        {
            dialog.Open("Vous devez donner un nom au nouveau son", delegate { }, "OK");
        }
    }

    /// <summary>
    /// Loads a sound into the editor and resets the UI. All three path fields get the server name,
    /// so Update finds nothing to change; old clip displayers are destroyed before new ones are
    /// built; and with no clips saved, one default clip is added and the scene is flagged as
    /// modified. The question display is refreshed at the end in both branches, with whatever
    /// localDonneeSon then holds.
    /// </summary>
    public IEnumerator init(DonneeSon inDonneeSon, BibliothequeSon inBibliothequeSon)
    {
        scriptBibliothequeSon = inBibliothequeSon;

        ensembleChoixNomNouveauSon.SetActive(false);
        // Stops any current playback and hides the player before the new sound is loaded into it.
        diffuseurSons.clicBoutonArret();
        diffuseurSons.ensembleVisible.SetActive(false);
        ensembleEditionSon.SetActive(true);
        affichageTailleFichier.text = "";

        if (inDonneeSon != null)
        {

            cheminSonBase = inDonneeSon.nomServeur;
            nouveauCheminSon = inDonneeSon.nomServeur;
            actuelCheminSon = inDonneeSon.nomServeur;

            if (inDonneeSon.nomServeur == "")
            {
                textLien.text = textPasDeSon;
            }
            else
            {
                textLien.text = inDonneeSon.nomServeur;
            }

            // Clears the previous sound's displayers before filling the list, so indexes start at
            // 0 for this sound.
            nettoyageExtraitsAffiches();

            localDonneeSon = inDonneeSon;

            // INFO GENERAL
            entreeNomSon.text = localDonneeSon.nom;
            entreeNomArtisteAffiche.text = localDonneeSon.artiste;
            entreeNomAuteur.text = localDonneeSon.auteur;
            entreeNomCompisteur.text = localDonneeSon.compositeur;
            choixDateTitre.init(localDonneeSon.date);

            //PARAMETRE DIFFERENT
            majAffichageParametre();
            // The toggle is read back as desactive on save, and verifChampRempli skips every
            // required-field check while it is on.
            choixDesactive.isOn = localDonneeSon.desactive;

            //EXTRAIT
            if (localDonneeSon.listExtraitSon.Count > 0)
            {
                for (int i = 0; i < localDonneeSon.listExtraitSon.Count; i++)
                {
                    GameObject tempAfficheurExtrait = Instantiate(afficheurExtrait, supportAfficheurExtrait.transform);
                    tempAfficheurExtrait.SetActive(true);
                    listAfficheurExtrait.Add(tempAfficheurExtrait.GetComponent<BS_afficheurExtrait>());
                    // The index passed is the displayer's position just after Add, which matches
                    // clip i because the list was emptied above.
                    listAfficheurExtrait[listAfficheurExtrait.Count - 1].init(localDonneeSon.listExtraitSon[i], dialog, listAfficheurExtrait.Count - 1, this);
                }
            }
            else
            {
                GameObject tempAfficheurExtrait = Instantiate(afficheurExtrait, supportAfficheurExtrait.transform);
                tempAfficheurExtrait.SetActive(true);
                ExtraitSon tempExtraitSon = new ExtraitSon();
                tempExtraitSon.nom = "Son complet";
                tempExtraitSon.nbSecondDebut = 0;
                // This default clip starts at 0 and ends at 99999 seconds, and is named "Son
                // complet".
                tempExtraitSon.nbSecondFin = 99999;
                listAfficheurExtrait.Add(tempAfficheurExtrait.GetComponent<BS_afficheurExtrait>());
                listAfficheurExtrait[listAfficheurExtrait.Count - 1].init(tempExtraitSon, dialog, listAfficheurExtrait.Count - 1, this);
                // A default clip that exists only in the editor counts as an unsaved change.
                SceneKaraoke.modificationEffectuee = true;
            }

            // Cell size is worked out from the scroll area, the grid and the number 3, after all
            // displayers exist.
            gridLayoutGroupSupportExtrait.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(
                rectTransformScrollSupportExtrait,
                gridLayoutGroupSupportExtrait,
                3,
                false);

            if (inDonneeSon.nomServeur != "")
            {
                // A server name that is also a path to a local file is loaded from disk, and the
                // coroutine is awaited; otherwise the player is handed the whole entry without
                // autoplay.
                if(File.Exists(inDonneeSon.nomServeur))
                {
        	        yield return StartCoroutine(SetAudioClip(inDonneeSon.nomServeur));
                }
                else
                {
                    diffuseurSons.lancerSon(inDonneeSon, 0, inLancerSonAuto: false);
                }
            }
        }
        else
        {
            dialog.Open("impossible de charger le son NULL", delegate { });
        }

        scriptAffichageQuestion.init(localDonneeSon,dialog);
    }

    /// <summary>
    /// Sets the karaoke, DLP and jukebox tiles from the sound's flags. The first karaoke/DLP branch
    /// that matches wins: no-karaoke mode, then missing karaoke, then no-DLP mode, then missing
    /// DLP, then all OK. The jukebox check runs after this, so the out-of-jukebox case overwrites
    /// the DLP tile with OK.
    /// </summary>
    public void majAffichageParametre()
    {
        // Clears the karaoke scene's static chosen clip and sound before the tiles are drawn.
        SceneKaraoke.pointerExtraitChoisi = 0;
        SceneKaraoke.donneeSonBiblio = null;

        if (localDonneeSon.pasDeKaraoke)
        {
            fondKaraoke.color = couleurParametreOK;
            fondDLP.color = couleurParametreOK;

            detailKaraoke.text = "Sans karaoké";
            detailDLP.text = "Sans karaoké";
        }
        else if (!localDonneeSon.isKaraoke())
        {
            fondKaraoke.color = couleurParametreNOK;
            fondDLP.color = couleurParametreNOK;

            detailKaraoke.text = "Karaoké manquant";
            detailDLP.text = "Karaoké manquant";
        }
        else if (localDonneeSon.pasDeDLP)
        {
            fondKaraoke.color = couleurParametreOK;
            fondDLP.color = couleurParametreOK;

            detailKaraoke.text = "OK";
            detailDLP.text = "Sans DLP";
        }
        else if (localDonneeSon.paroleKaraoke.recupNiveauDevinezLesParoles() == null)
        {
            fondKaraoke.color = couleurParametreOK;
            fondDLP.color = couleurParametreNOK;

            detailKaraoke.text = "OK";
            detailDLP.text = "DLP manquant";
        }
        else
        {
            fondKaraoke.color = couleurParametreOK;
            fondDLP.color = couleurParametreOK;

            detailKaraoke.text = "OK";
            detailDLP.text = "OK";
        }

        // A sound already linked to a jukebox title is shown as OK even if its out-of-jukebox flag
        // is also set.
        if (BibliothequeSon.listIdDonneeSonDejaDansJukeBox.Contains(localDonneeSon.ID))
        {
            fondJukebox.color = couleurParametreOK;
            detailJukebox.text = "OK";
        }
        else if (localDonneeSon.pasDansJukeBox)
        {
            fondJukebox.color = couleurParametreOK;
            fondDLP.color = couleurParametreOK;

            detailJukebox.text = "Hors jukebox";
            detailDLP.text = "Hors jukebox";
        }
        else
        {
            fondJukebox.color = couleurParametreNOK;
            detailJukebox.text = "Pas dans le jukebox";
        }

        // Closes the jukebox link panel, which clicLieDonneeSonATitreJukeBox can have opened.
        scriptLienAvecJukebox.ensembleVisible.SetActive(false);
    }


    /// <summary>
    /// Only available on desktop. On Android and iOS it shows a message and returns before the file
    /// panel opens.
    /// </summary>
    public void clicRechercherSurDevice()
    {
        if (
            PlateformeUtilise.actuelle == PlateformeUtilise.EnumPlateforme.ANDROID
            || PlateformeUtilise.actuelle == PlateformeUtilise.EnumPlateforme.IOS
            )
        {
            dialog.Open("Cette fonctionnalité permet d'ajouter un son. Elle est disponible sur ordinateur uniquement.", delegate { });
            return;
        }

        // The panel opens on the desktop folder and lists mp3 files only.
        FileBrowser.OpenFilePanel("Open file Title", Environment.GetFolderPath(Environment.SpecialFolder.Desktop), formatSon, null, (bool canceled, string filePath) =>
        {
            if (canceled)
            {
                FonctionDebug.Log("[Open File] Canceled");
                return;
            }

            // Only records the request; the size check and loading happen in Update on a later
            // frame.
            nouveauCheminSon = filePath;
            FonctionDebug.Log("[Open File] Selected file: " + filePath);
        });
    }

    /// <summary>
    /// Appends a clip from 0 to 0 seconds, numbered by its place at the end of the list, and flags
    /// the scene as modified.
    /// </summary>
    public void clicAjouterUnExtrait()
    {
        GameObject tempAfficheurExtrait = Instantiate(afficheurExtrait, supportAfficheurExtrait.transform);
        tempAfficheurExtrait.SetActive(true);
        ExtraitSon tempExtraitSon = new ExtraitSon();
        tempExtraitSon.nom = "Nouveau son";
        tempExtraitSon.nbSecondDebut = 0;
        tempExtraitSon.nbSecondFin = 0;
        listAfficheurExtrait.Add(tempAfficheurExtrait.GetComponent<BS_afficheurExtrait>());
        listAfficheurExtrait[listAfficheurExtrait.Count - 1].init(tempExtraitSon, dialog, listAfficheurExtrait.Count - 1, this);
        SceneKaraoke.modificationEffectuee = true;
    }


    /// <summary>
    /// The loading popup opened here is closed at the end of the save coroutine, on every path
    /// through it.
    /// </summary>
    public void clicEnregistrer()
    {
        if (verifChampRempli())
        {
            popupChargement.Open("Enregistrement de l'objet son en cours...");
            StartCoroutine(enregistrementDeLobjetSon());
        }
    }

    /// <summary>
    /// Returns true with no further checks when the sound is marked disabled. Otherwise it checks
    /// the sound name, then the artist, then the sound link, and shows a dialog for the first one
    /// that is missing.
    /// </summary>
    private bool verifChampRempli()
    {
        if (choixDesactive.isOn == true)
        {
            return true;
        }
        else if (entreeNomSon.text == "")
        {
            dialog.Open("Veuillez entrer un nom de son.", delegate { });
            return false;
        }
        else if (entreeNomArtisteAffiche.text == "")
        {
            dialog.Open("Veuillez entrer un nom d'artiste.", delegate { });
            return false;
        }
        else if (textLien.text == textPasDeSon)
        {
            dialog.Open("Veuillez mettre un son.", delegate { });
            return false;
        }
        else {
            return true;
        }
    }

    /// <summary>
    /// An ID above 0 means the sound is already saved. Each of the four cases (DLP present,
    /// no-karaoke mode, no-DLP mode, none yet) opens its own dialog of choices.
    /// </summary>
    public void clicEditerDLP()
    {
        if (localDonneeSon.ID > 0)
        {
			if (localDonneeSon.isKaraoke() && (localDonneeSon.paroleKaraoke.recupNiveauDevinezLesParoles() != null)) {
				dialog.Open ("Vous avez déjà un DLP sur ce son. Vous pouvez modifier ou supprimer ce DLP.",
					() => {
						lancerEditionKaraoke();
					},
					"Modifier",
					() => {
						// Deleting sets the no-DLP mode and empties the DLP levels, but keeps the
						// karaoke lyrics.
						localDonneeSon.pasDeDLP = true;
						localDonneeSon.paroleKaraoke.listNiveauDevinezParole.Clear();
						majAffichageParametre();
					},
					"Supprimer / Mode sans DLP",
					() => {
						clicVisualiserDLP();
					},
					"Visualiser en jeu",
					false
                );
			} else if (localDonneeSon.pasDeKaraoke) {
				dialog.Open ("Ce son est actuellement en mode \"Sans karaoké\"",
					() => {
                        // lancerEditionKaraoke also clears pasDeKaraoke, so this button turns off
                        // both modes.
                        localDonneeSon.pasDeDLP = false;
						lancerEditionKaraoke();
					},
					"Retirer le mode et créer le karaoké",
					delegate { },
					"Annuler"
                );
			} else if (localDonneeSon.pasDeDLP) {
				dialog.Open ("Ce son est actuellement en mode \"Sans DLP\"",
					() => {
                        localDonneeSon.pasDeDLP = false;
						lancerEditionKaraoke();
					},
					"Retirer le mode et créer le DLP",
					delegate { },
					"Annuler"
                );
			} else {
				dialog.Open ("Ce son n'a pas de DLP pour le moment. Vous pouvez ajouter un DLP ou mettre le son en mode \"Sans DLP\"",
					() => {
						lancerEditionKaraoke();
					},
					"Créer le DLP",
					() => {
						localDonneeSon.pasDeDLP = true;
						majAffichageParametre();
					},
					"Mode sans DLP",
					delegate { },
					"Annuler",
					false
                );
			}
        }
        else
        {
            dialog.Open("Le son n'existe pas encore dans la bibliotheque, veuillez sauvegarder le son avant d'editer le karaoké / DLP.", delegate { });
        }
    }

	/// <summary>
	/// Builds a one-off question from the sound and starts it so the DLP can be played in game: the
	/// question text names the sound, the answer is the artist, the ID is -1 and the difficulty is
	/// 1. Without a DLP level it shows the message that devinezParolesNOk returns.
	/// </summary>
	private void clicVisualiserDLP() {
		NiveauDevinezParoles tempNiveauDevinezParoles = localDonneeSon.paroleKaraoke.recupNiveauDevinezLesParoles();
		if (tempNiveauDevinezParoles != null) {
			diffuseurSons.clicBoutonArret();
			QuestionEnLigne tempQuestionEnLigne = new QuestionEnLigne();
			tempQuestionEnLigne.question.Add(new DataBlock());
			tempQuestionEnLigne.question[0].texte = "Test : " + localDonneeSon.nom;
			tempQuestionEnLigne.question[0].idDonneeSon = localDonneeSon.ID;
			tempQuestionEnLigne.astuce.Add(new DataBlock());
			tempQuestionEnLigne.reponses.Add(new DataBlock());
			tempQuestionEnLigne.reponses[0].texte = localDonneeSon.artiste;
			if(localDonneeSon.date != null)
			{
				tempQuestionEnLigne.date = fonctionGeneral.Clone(localDonneeSon.date);
			}
			tempQuestionEnLigne.ID = -1;
			tempQuestionEnLigne.niveau_de_difficulte = 1;
			// Usage type 0 must exist in the preloaded list and point to the "QuestionDLP" scene,
			// so it is added when missing.
			if(TypeUsage.recupTypeUsageAvecId(0, TypeUsage.listPrecharge) == null)
			{
				TypeUsage tempTypeUsage = new TypeUsage();
				tempTypeUsage.ID = 0;
				tempTypeUsage.sceneAppliALancer = "QuestionDLP";
				TypeUsage.listPrecharge.Add(tempTypeUsage);
			}
			tempQuestionEnLigne.listTypeUsage.Add(0);
			// The question's lyric level list is cleared and refilled on the value that Clone
			// returns, so that only the DLP level found above is left.
			tempQuestionEnLigne.paroleKaraoke = fonctionGeneral.Clone(localDonneeSon.paroleKaraoke);
			tempQuestionEnLigne.paroleKaraoke.listNiveauDevinezParole.Clear();
			tempQuestionEnLigne.paroleKaraoke.listNiveauDevinezParole.Add(tempNiveauDevinezParoles);
			ChargementEnJeu.lancerQuestionOneShot(tempQuestionEnLigne);
		} else {
			dialog.Open (localDonneeSon.paroleKaraoke.devinezParolesNOk(), delegate{});
		}
	}

    /// <summary>
    /// Has the same layout as clicEditerDLP, but deleting here sets paroleKaraoke to null, which
    /// removes any DLP along with the lyrics.
    /// </summary>
    public void clicEditerKaraoke()
    {
        if (localDonneeSon.ID > 0)
        {
			if (localDonneeSon.isKaraoke()) {
				dialog.Open ("Vous avez déjà un karaoké sur ce son. Vous pouvez modifier ou supprimer ce karaoké.",
					() => {
						lancerEditionKaraoke();
					},
					"Modifier",
					() => {
						localDonneeSon.pasDeKaraoke = true;
						localDonneeSon.paroleKaraoke = null;
						majAffichageParametre();
					},
					"Supprimer / Mode sans karaoké",
					delegate { },
					"Annuler",
					false
                );
			} else if (localDonneeSon.pasDeKaraoke) {
				dialog.Open ("Ce son est actuellement en mode \"Sans karaoké\"",
					() => {
						lancerEditionKaraoke();
					},
					"Retirer le mode et créer le karaoké",
					delegate { },
					"Annuler"
                );
			} else {
				dialog.Open ("Ce son n'a pas de karaoké pour le moment. Vous pouvez ajouter un karaoké ou mettre le son en mode \"Sans karaoké\"",
					() => {
						lancerEditionKaraoke();
					},
					"Créer le karaoké",
					() => {
						localDonneeSon.pasDeKaraoke = true;
						majAffichageParametre();
					},
					"Mode sans karaoké",
					delegate { },
					"Annuler",
					false
                );
			}
            
        }
        else
        {
            dialog.Open("Le son n'existe pas encore dans la bibliotheque, veuillez sauvegarder le son avant d'editer le karaoké /DLP.", delegate { });
        }
    }

    /// <summary>
    /// Copies the form back into localDonneeSon first, so the karaoke scene opens with the current
    /// names, date and clips.
    /// </summary>
    private void lancerEditionKaraoke()
    {
        diffuseurSons.clicBoutonArret();
        localDonneeSon.pasDeKaraoke = false;
        recupereModificationEditeurSon();
        // majAffichageParametre is passed as the quit action so the status tiles refresh after
        // karaoke editing.
        SceneKaraoke.lancerDonneeSonParDessus(localDonneeSon, 0, inMode: SceneKaraoke.MODE_MODERATION, inActionAfaireSurQuitterScene: majAffichageParametre);
    }

    /// <summary>
    /// Copies every form field and each clip displayer back into localDonneeSon. The clip list is
    /// rebuilt in displayer order, and displayers that are null or destroyed are skipped.
    /// </summary>
    private void recupereModificationEditeurSon()
    {
        annulerEnregistrement = false;
        localDonneeSon.nom = entreeNomSon.text;
        localDonneeSon.artiste = entreeNomArtisteAffiche.text;
        localDonneeSon.auteur = entreeNomAuteur.text;
        localDonneeSon.compositeur = entreeNomCompisteur.text;
        localDonneeSon.date = choixDateTitre.recupDate();
        localDonneeSon.desactive = choixDesactive.isOn;
        localDonneeSon.listExtraitSon.Clear();
        for (int i = 0; i < listAfficheurExtrait.Count; i++)
        {
            if (listAfficheurExtrait[i] != null)
            {
                localDonneeSon.listExtraitSon.Add(listAfficheurExtrait[i].recupExtraitSon());
            }
        }
    }

    /// <summary>
    /// Saves in order: read the form, upload a local file if there is one, trim the lyrics, write
    /// the JSON record, then reload on success. A new sound (ID -1) is replaced by the record the
    /// server returns. The modified flag is cleared even when the save fails.
    /// </summary>
    IEnumerator enregistrementDeLobjetSon()
    {
        recupereModificationEditeurSon();

        if (annulerEnregistrement == false)
        {
            // The database helper is added before the upload and used only once the upload has
            // finished.
            AjouterCaseBDDretourObjet modifierAjouterObjetUnity = gameObject.AddComponent<AjouterCaseBDDretourObjet>();
            yield return null;

            // Only a picked local file exists on disk; a server name read by init usually does
            // not, so the upload is skipped and nomServeur is left as it was.
            if (System.IO.File.Exists(actuelCheminSon))
            {
                UploadFileToServer uploadFileToServeur = gameObject.AddComponent<UploadFileToServer>();
                yield return StartCoroutine(uploadFileToServeur.UploadFileToServerFromLocal("", actuelCheminSon, "upload/Sons/BibliothequeSon/", false, ""));
                string tempNomFichierServeur = uploadFileToServeur.obtenirNomFichierServeur();
                try
                {
                    // The uploaded name is adopted only when the server returns more than 0 bytes
                    // for its URL; otherwise nomServeur keeps its old value and only a log line is
                    // written.
                    if (FonctionServeur.getNbByteURL(InfoGeneral.adresseServer + "upload/Sons/BibliothequeSon/" + tempNomFichierServeur) > 0)
                    {
                        localDonneeSon.nomServeur = tempNomFichierServeur;
                    }
                    else
                    {
                        FonctionDebug.Log("ERREUR: retrouve pas son " + InfoGeneral.adresseServer + "upload/Sons/BibliothequeSon/" + tempNomFichierServeur);
                    }
                }
                catch (Exception)
                {
                    FonctionDebug.Log("ERREUR: upload du son " + localDonneeSon.nomServeur);
                    localDonneeSon.nomServeur = "";
                }


            }

            // on aime bien les belles donnée
            if (localDonneeSon.paroleKaraoke != null)
            {
                if (localDonneeSon.paroleKaraoke.listPhraseKaraoke != null)
                {
                    // Lyrics with at most one phrase are emptied before saving.
                    if (localDonneeSon.paroleKaraoke.listPhraseKaraoke.Count <= 1)
                    {
                        localDonneeSon.paroleKaraoke.listPhraseKaraoke.Clear();
                    }
                }
            }

            if (localDonneeSon.paroleKaraoke != null && localDonneeSon.paroleKaraoke.listPhraseKaraoke != null)
            {
                FonctionDebug.Log(localDonneeSon.paroleKaraoke.listPhraseKaraoke.Count + " phrase dans karaoké");
            }

            yield return null;

            bool erreurEnregistrementDonneeSon = false;

            // The fourth argument is the number of clips being saved; the record is written as
            // active and public, with the sound's type as its user level.
            yield return StartCoroutine(modifierAjouterObjetUnity.ecrireDansBDD(
                "bibliotheque_son",
                localDonneeSon.ID,
                JsonUtility.ToJson(localDonneeSon),
                localDonneeSon.listExtraitSon.Count,
                inActif: true,
                inPublic: true,
                inNiveauUtilisateur: localDonneeSon.type,
                inNiveauExperience: 0));
            // The ID is still -1 only for a record that has never been saved, so the server's
            // reply is parsed as the new record, added to the preload list and used from here on.
            if (localDonneeSon.ID == -1)
            {
                //enregistrement d'une nouvelle donnée son ! on récupere l'objet enregistré
                try
                {
                    DonneeSon tempDonneeSon = JsonUtility.FromJson<DonneeSon>(modifierAjouterObjetUnity.recupRetourPhp());
                    if (tempDonneeSon != null)
                    {
                        DonneeSon.listPreCharge.Add(tempDonneeSon);
                        localDonneeSon = tempDonneeSon;
                    }
                    else
                    {
                        erreurEnregistrementDonneeSon = true;
                    }
                }
                catch (Exception eeee)
                {
                    FonctionDebug.Log(eeee.ToString());
                    erreurEnregistrementDonneeSon = true;
                }
            }
            else if (!modifierAjouterObjetUnity.enregistrementOK())
            {
                erreurEnregistrementDonneeSon = true;
            }

            SceneKaraoke.modificationEffectuee = false;
            if (!erreurEnregistrementDonneeSon)
            {
                // Reloading rebuilds the clip displayers from the saved data and, for a new sound,
                // picks up its server ID.
                yield return StartCoroutine(init(localDonneeSon, scriptBibliothequeSon));
                // At most one message is shown, checked in this order: missing karaoke, missing
                // DLP, missing jukebox link, then plain success.
                if(!localDonneeSon.pasDeKaraoke && !localDonneeSon.isKaraoke())
                {
                    dialog.Open("La donnée son est bien enregistrée mais il n'y pas de karaoké alors que son n'est pas en mode \"Sans karaoké\".", delegate { }, "OK");
                }
                else if(!localDonneeSon.pasDeDLP && (localDonneeSon.paroleKaraoke == null || localDonneeSon.paroleKaraoke.recupNiveauDevinezLesParoles() == null) && !localDonneeSon.pasDansJukeBox && !localDonneeSon.pasDeKaraoke)
                {
                    dialog.Open("La donnée son est bien enregistrée mais il n'y pas de DLP alors que son n'est pas en mode \"Sans DLP\".", delegate { }, "OK");
                }
                else if(!localDonneeSon.pasDansJukeBox && !BibliothequeSon.listIdDonneeSonDejaDansJukeBox.Contains(localDonneeSon.ID))
                {
                    dialog.Open("La donnée son est bien enregistrée mais il n'y pas de titre jukebox alors que son n'est pas en mode \"Hors jukebox\".", delegate { }, "OK");
                }
                else
                {                
                    dialog.Open("Le son et les extraits ont bien été enregistrés ! ", delegate { }, "OK");
                }
                // Refreshes the library list so it shows the saved name and status.
                scriptBibliothequeSon.clicChangementEntreeSon();
            }
            else
            {
                dialog.Open("Attention ! Erreur dans l'enregistrement ! ", delegate { });
            }
        }
        else
        {
            // Shown when annulerEnregistrement is true after the form is read back; nothing is
            // uploaded or written in that case.
            dialog.Open("Un ou plusieurs extraits sont en cours d'édition. Veuillez les validers avant d'enregistrer.", delegate { });
        }
        popupChargement.ClosePanel();
    }

    /*! @brief décruit les extraits sons affichés. */
    private void nettoyageExtraitsAffiches()
    {
        // Entries can already be destroyed, and Unity's null check catches those, so only live
        // displayers are destroyed.
        for (int i = 0; i < listAfficheurExtrait.Count; i++)
        {
            if (listAfficheurExtrait[i] != null)
            {
                Destroy(listAfficheurExtrait[i].gameObject);
            }
        }
        listAfficheurExtrait.Clear();
    }


    /*! @brief Coroutine qui charge le son local dans 'diffuseurSons' et affiche la taille du fichier. */
    IEnumerator SetAudioClip(string inUrlLocal)
    {
        yield return StartCoroutine(diffuseurSons.chargementSonSurDevice(inUrlLocal, inLancerSonAuto: false));
        FileInfo tempFileInfo = new System.IO.FileInfo(inUrlLocal);
        // Integer division by 1000 gives the size in ko, rounded down: 4,567,890 bytes shows "4567
        // ko".
        affichageTailleFichier.text = (tempFileInfo.Length / 1000) + " ko";

    }

	/// <summary>
	/// Plays one clip, by its index in the list.
	/// </summary>
	public void lancerLextraitDuSonEnEdition(int inNumeroExtrait) {
        //si l'utilisateur vient juste de mettre un son local 'actuelCheminSon'
        //et qu'il n'a pas réenregistré, alors le son qu'on va créer n'aura pas
        //l'information du bon son (inDonneeSon.nomServeur est celui de la bdd)
        //on aurait une erreur local, on verifie donc "manuellement" que
        //le son du fichier est bien celui là.
        //cela est surtout utile sur les ordinateurs car on peut lancer le son avec des fichiers locaux ou serveur (contrairement à téléphone)
        if (actuelCheminSon != "")
        {
            // After init, actuelCheminSon equals the server name, so this assignment changes
            // nothing unless a local file has been picked since.
            localDonneeSon.nomServeur = actuelCheminSon;
        }

		diffuseurSons.lancerSon(localDonneeSon, inNumeroExtrait, inLancerSonAuto: true);
    }

	public void utilisationDeLextraitDansEditionQuestion(int inNumeroExtrait) {

        // The index is checked against the saved clip list, not the displayers, so clips added
        // since the last save are refused.
        if ((localDonneeSon.ID != -1) && (inNumeroExtrait < localDonneeSon.listExtraitSon.Count))
        {

            dialog.Open("Etes vous sûr de vouloir ajouter '" + localDonneeSon.listExtraitSon[inNumeroExtrait].nom + "' à la question en cour d'édition ?",
                () =>
                {
                    // The choice is passed on through static fields on BibliothequeSon, which the
                    // scene loaded next reads.
                    BibliothequeSon.idSonChoisi = localDonneeSon.ID;
                    BibliothequeSon.idExtraitChoisi = inNumeroExtrait;
                    if (InfoPCA.editionInGameEnCours)
                    {
                        // During in-game editing the previous scene is reloaded instead of the
                        // question-creation scene.
                        SceneControllerLauncher.loadPrevScene();
                    }
                    else
                    {
                        SceneControllerLauncher.loadByName("PCA_CreationQuestion");
                    }

                },
                "Ajouter",
                delegate { },
                "Annuler"
             );
        }
        else
        {
            dialog.Open("Vous ne pouvez pas ajouté l'extrait car il n'est pas encore sauvegardé.", delegate { });
        }

    }

	/// <summary>
	/// Needs a saved sound, a clip index within the saved list and an animation being built.
	/// </summary>
	public void utilisationDeLextraitCommeMusiqueAttenteAnimation(int inNumeroExtrait) {

        if ((localDonneeSon.ID != -1) && (inNumeroExtrait < localDonneeSon.listExtraitSon.Count) && (InfoPCA.animationEnCoursDeCreation != null))
        {

            dialog.Open("Etes vous sûr de vouloir ajouter '" + localDonneeSon.listExtraitSon[inNumeroExtrait].nom + "' comme musique d'attente à l'animation en cour d'édition ?",
                () =>
                {
                    InfoPCA.animationEnCoursDeCreation.idSon = localDonneeSon.ID;
                    InfoPCA.animationEnCoursDeCreation.pointerExtraitSon = inNumeroExtrait;
                    // Clears the library's waiting-music mode before it moves on to the
                    // finalisation scene.
                    BibliothequeSon.musiqueAttenteAnimation = false;
                    SceneControllerLauncher.loadByName("PCA_Finalisation");

                },
                "Ajouter",
                delegate { },
                "Annuler"
             );
        }
        else
        {
            dialog.Open("Vous ne pouvez pas ajouté l'extrait car il n'est pas encore sauvegardé OU l'animation est null.", delegate { });
        }

    }

    /*! @brief télécharger le son actuel pour permettre à l'utilisateur de posséder le son coupé dans ses fichier. */
    public void clicTelechargementSonSurPC()
    {
        // Only a sound with a server name can be downloaded. The URL is the server address plus
        // the library folder and that name.
        if (localDonneeSon.nomServeur != "")
        {
            FileDownloader tempFileDownloader = this.gameObject.AddComponent<FileDownloader>();
            string tempFileURL = InfoGeneral.adresseServer + "upload/Sons/BibliothequeSon/" + localDonneeSon.nomServeur;
            // The extension filter is taken from the server file name without its dot, so "x.mp3"
            // gives "mp3"; the suggested file name is the sound's name.
            tempFileDownloader.downloadFileSavePathChooseByUser(tempFileURL, localDonneeSon.nom, new string[] { Path.GetExtension(localDonneeSon.nomServeur).Replace(".", "") });
        }
        else
        {
            dialog.Open("Il n'y a pas de son à télécharger.", delegate { });
        }
    }

	/// <summary>
	/// Needs an ID other than -1. A sound already in the jukebox only gets a message; otherwise the
	/// user links it to a title or sets out-of-jukebox mode, and both choices redraw the status
	/// tiles.
	/// </summary>
	public void clicLieDonneeSonATitreJukeBox() {
        if(localDonneeSon.ID != -1)
        {
            if (BibliothequeSon.listIdDonneeSonDejaDansJukeBox.Contains(localDonneeSon.ID))
            {
                dialog.Open("La donnée son est déjà reliée à un titre du jukebox.", delegate { }, "OK");
            }
            else
            {
                dialog.Open("Ce son n'est actuellement pas dans le jukebox. Vous pouvez le relier à un titre jukebox ou mettre en mode \"Hors Jukebox\"",
                    () =>
                    {
                        localDonneeSon.pasDansJukeBox = false;
                        majAffichageParametre();
                        // The tiles are redrawn first, which hides the link panel, and then the
                        // panel is opened for this sound.
                        scriptLienAvecJukebox.init(localDonneeSon,this);
                    },
                    "Relier au Jukebox",
                    () =>
                    {
                        localDonneeSon.pasDansJukeBox = true;
                        majAffichageParametre();
                    },
                    "Hors Jukebox",
                    delegate { },
                    "Annuler",
                    false
                );
            }
        }
        else
        {
            dialog.Open("La donnée son n'existe pas encore, il faut l'enregistrer avant de pouvoir l'utiliser.", delegate { }, "OK");
        }
    }

}
