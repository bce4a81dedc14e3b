/*
 * Finds jukebox titles that may match one sound-library entry and lets the user either link an
 * existing title to it or start creating a new jukebox track from it. init must run first: it
 * stores the sound and editor script that every later call uses, rebuilds the list of candidate
 * rows and shows the panel. Each row is a clone of a hidden template and is given this script, so
 * a row can start lieTitreJukeBoxAdonnneSon with its title. Creating a new track fills the shared
 * InfoPCA.questionEnCreation, opens the question-creation scene additively, and clears that shared
 * question in the callback passed to the scene load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class BS_lienAvecJukebox : MonoBehaviour
{
    public GameObject  ensembleVisible;
    public GameObject afficheurTitreExistant;
    public GameObject supportAfficheurTitreExistant;
    public RectTransform rectTransformScroll;
    public GridLayoutGroup gridLayoutGroup;

    private DonneeSon localDonneeSon;
    private AjoutModifQuestionBDD scriptModifQuestion;
    public DialogueModaleLauncher dialog;
    private BS_editeurSon scriptEditeurSon;

    /// <summary>
    /// Rows cloned by afficherTitre, kept so retirerAncienAfficheur can destroy them before the
    /// next init; without this, rows would pile up across calls.
    /// </summary>
    List<GameObject> listTitreAffiche=new List<GameObject>();

    void Awake()
    {
        // Both start hidden; the template stays inactive and only its clones are switched on.
        ensembleVisible.SetActive(false);
        afficheurTitreExistant.SetActive(false);
    }

    // Use this for initialization
    void Start () {
		
	}

    // Update is called once per frame
    void Update () {
		
	}

    void retirerAncienAfficheur()
    {
        for (int i = 0; i < listTitreAffiche.Count; i++)
        {
            Destroy(listTitreAffiche[i]);
        }
        listTitreAffiche.Clear();
    }

    public void init(DonneeSon inDonneSon, BS_editeurSon inScriptEditeurSon)
    {
        ensembleVisible.SetActive(true);
        retirerAncienAfficheur();
        localDonneeSon = inDonneSon;
        scriptEditeurSon = inScriptEditeurSon;
        // Both sides are compared in upper case without accents, and a match is a substring in
        // either direction, so "Hello" and "HELLO WORLD" match.
        string actuelNomTraite = fonctionGeneral.majusculeSansAccents(localDonneeSon.nom);
        string actuelArtisteTraite = fonctionGeneral.majusculeSansAccents(localDonneeSon.artiste);
        List<QuestionEnLigne> listTitreTrouveNom = new List<QuestionEnLigne>();
        List<QuestionEnLigne> listTitreTrouveArtiste = new List<QuestionEnLigne>();
        for (int i = 0; i < BibliothequeSon.listTitreDansJukebox.Count; i++)
        {
            string nomTraite = fonctionGeneral.majusculeSansAccents(BibliothequeSon.listTitreDansJukebox[i].recupQuestionTexte());
            string artisteTraite = fonctionGeneral.majusculeSansAccents(BibliothequeSon.listTitreDansJukebox[i].recupArtisteTitre());

            // Empty or single-space values are skipped, since an empty string is contained in
            // every string and would match every title.
            if (nomTraite != "" && actuelNomTraite != "" && nomTraite != " " && actuelNomTraite != " ")
            {
                if(actuelNomTraite.Contains(nomTraite)|| nomTraite.Contains(actuelNomTraite))
                {
                    listTitreTrouveNom.Add(BibliothequeSon.listTitreDansJukebox[i]);
                    // A name match skips the artist test, so each title lands in at most one list;
                    // name matches are then shown before artist matches.
                    continue;
                }
            }
            if (artisteTraite != "" && actuelArtisteTraite != "" && artisteTraite != " " && actuelArtisteTraite != " ")
            {
                if (actuelArtisteTraite.Contains(artisteTraite) || artisteTraite.Contains(actuelArtisteTraite))
                {
                    listTitreTrouveArtiste.Add(BibliothequeSon.listTitreDansJukebox[i]);
                    continue;
                }
            }

        }
        FonctionDebug.Log((listTitreTrouveNom.Count+ listTitreTrouveArtiste.Count) + " titres ont un lien potentiel avec la donnée son actuelle.");
        for(int i = 0; i < listTitreTrouveNom.Count; i++)
        {
            afficherTitre( listTitreTrouveNom[i]);
        }
        for (int i = 0; i < listTitreTrouveArtiste.Count; i++)
        {
            afficherTitre(listTitreTrouveArtiste[i]);
        }
        // Cell size is recomputed only after every row has been instantiated, with 5 passed to the
        // sizing helper.
        gridLayoutGroup.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScroll, gridLayoutGroup, 5);

    }

    void afficherTitre(QuestionEnLigne inTitre)
    {
        GameObject nouveauAffichageElement;
        nouveauAffichageElement = Instantiate<GameObject>(this.afficheurTitreExistant, supportAfficheurTitreExistant.transform);
        nouveauAffichageElement.SetActive(true);
        nouveauAffichageElement.GetComponent<BS_AfficheurTitreLienJukebox>().init(inTitre, dialog, this);
        listTitreAffiche.Add(nouveauAffichageElement);
    }

    /// <summary>
    /// Runs as a coroutine; it waits one frame, then links only titles whose first question block
    /// has no sound yet (idDonneeSon of -1), otherwise it shows a message.
    /// </summary>
    public IEnumerator lieTitreJukeBoxAdonnneSon(QuestionEnLigne inTitre)
    {
        yield return null;
        if (inTitre.question[0].idDonneeSon==-1)
        {
            // The database writer is added on first use and reused for later links.
            if (scriptModifQuestion == null) scriptModifQuestion = this.gameObject.AddComponent<AjoutModifQuestionBDD>();
            // The block's own sound path is cleared and its extract pointer set to 0 before it
            // points at this library sound ID.
            inTitre.question[0].cheminSon = "";
            inTitre.question[0].idDonneeSon = localDonneeSon.ID;
            inTitre.question[0].pointeurExtraitSon = 0;
            yield return StartCoroutine(scriptModifQuestion.ecrireQuestionEnCreationDansBDD(inTitre));
            // Recording the ID makes clicEditerPisteJukeBox refuse to create a second track for
            // this sound.
            BibliothequeSon.listIdDonneeSonDejaDansJukeBox.Add(localDonneeSon.ID);
            ensembleVisible.SetActive(false);
            scriptEditeurSon.majAffichageParametre();

        }
        else
        {
            dialog.Open("Ce titre Jukebox est déjà relié à un son de la bibliothèque.", ()=>{ });
        }

    }

    /// <summary>
    /// Refuses while another question is being created or when the sound is already linked;
    /// otherwise hands lanceCreationPisteJukeBox to
    /// BibliothequeSon.verificationSiDoitEnregistrerAvant as the action to run.
    /// </summary>
    public void clicEditerPisteJukeBox()
    {
        if(InfoPCA.questionEnCreation != null)
        {
            dialog.Open("Vous êtes déjà dans la création d'une question.", ()=>{ });
            return;
        }
        if (BibliothequeSon.listIdDonneeSonDejaDansJukeBox.Contains(localDonneeSon.ID))
        {
            dialog.Open("Ce son est déjà relié à une piste jukebox.", ()=>{ });
            return;
        }
        BibliothequeSon.verificationSiDoitEnregistrerAvant(lanceCreationPisteJukeBox,dialog);
    }

    void lanceCreationPisteJukeBox()
    {
        // Prefills the new question: the sound name becomes the question text, the artist the
        // first answer, and the sound ID is set on the question block.
        InfoPCA.questionEnCreation = new QuestionEnLigne();
        InfoPCA.questionEnCreation.listTypeUsage.Add(19);//19 type jukebox
        InfoPCA.questionEnCreation.question.Add(new DataBlock());
        InfoPCA.questionEnCreation.question[0].texte = localDonneeSon.nom;
        InfoPCA.questionEnCreation.question[0].idDonneeSon = localDonneeSon.ID;
        InfoPCA.questionEnCreation.reponses.Add(new DataBlock());
        InfoPCA.questionEnCreation.reponses[0].texte = localDonneeSon.artiste;
        if (localDonneeSon.date != null)
        {
            InfoPCA.questionEnCreation.date = fonctionGeneral.Clone<DateFiltre>(localDonneeSon.date);
        }
        // The selected usage type and the current sequence are reset to type 19 alone, matching
        // the usage added to the question above.
        InfoPCA.typeUsageSelectionne = TypeUsage.recupTypeUsageAvecId(19, InfoPCA.listTypeUsage);
        InfoPCA.listTypeUsageSequenceEnCours.Clear();
        InfoPCA.listTypeUsageSequenceEnCours.Add(InfoPCA.typeUsageSelectionne);
        BibliothequeSon.creationPisteJukeBox = true;
        // retourApresCreationContenusJukebox is passed as the callback of the additive scene load.
        SceneControllerLauncher.loadByNameAdditive("PCA_CreationQuestion", retourApresCreationContenusJukebox);
    }

    void retourApresCreationContenusJukebox()
    {
        scriptEditeurSon.majAffichageParametre();
        // Clearing the shared question lets clicEditerPisteJukeBox start a new creation
        // afterwards.
        InfoPCA.questionEnCreation = null;
    }



}
