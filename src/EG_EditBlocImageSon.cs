/*
 * Lets the user restyle and lay out one question or answer block in place: its text, image, sound
 * pictogram and the block as a whole. init binds the component to a block index and its display,
 * and finds or appends the matching ExtensionGraphiqueDataBlock in the extension being shown. Each
 * edit button records a mode in modeEdition, hides every panel through stopEdition, then shows the
 * panel for that element. The position, size and rotation handlers read that mode to choose which
 * RectTransform to change, and copy the result into a MiseEnPageElement. Image and sound picks
 * come back through static fields on BibliothequeImage and BibliothequeSon, which Update polls
 * every frame. The static blocEnCoursEdition flag, shared by all instances, stops a second block
 * opening its chooser until clicQuitterEditeur clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class EG_EditBlocImageSon : MonoBehaviour
{
    /// <summary>
    /// Highlight background. The image and sound edit modes move it under the element being edited
    /// and stretch it to fill that element. clicQuitterEditeur moves it back under this object and
    /// hides it.
    /// </summary>
    public GameObject fondObjetEnCoursEdition = null;

    public GameObject BoutonEditer = null;
    public GameObject ensembleChoixElementAediter = null;
    public GameObject ensembleEditionPositionTailleRotation = null;
    public GameObject ensembleModifBLOCENTIER = null;
    public GameObject ensembleModifTEXTE = null;
    /// <summary>
    /// Modifier panels; retirerTousLesModificateur hides all five of them together.
    /// </summary>
    public GameObject modificateurChaineCaratere = null;
    public InputField entreeChaineCaratere = null;
    public GameObject modificateurTailleMaxTexte = null;
    public Image couleurFondTexteBouton = null;
    public Text couleurTexteBouton = null;
    public Text texteBoutonModifTypo = null;
    /// <summary>
    /// Font read from the typo button label in Awake. It is restored whenever pointerTypo is
    /// outside listTypo.
    /// </summary>
    Font fontTexteBoutonModifTypo;
    public GameObject ensembleModifIMAGE = null;
    public GameObject ensembleModifSON = null;
    public GameObject modificateurPosition = null;
    public GameObject modificateurTaille = null;
    public GameObject modificateurRotation = null;

    /// <summary>
    /// Block index. 0 maps to question[0] and any n &gt; 0 maps to reponses[n - 1]. It also indexes
    /// listExtensionGraphiqueDataBlock and listToutAfficheurBlocImageSon.
    /// </summary>
    int pointerBloc = 0;
    AfficheurBlocImageSon afficheurBlocImageSon = null;

    /// <summary>
    /// Chooses which element the position, size and rotation handlers act on, and which panel
    /// clicStopModication reopens. MODE_DESACTIVE matches no case in those switches, so they then
    /// change nothing.
    /// </summary>
    int modeEdition = 0;
    const int MODE_DESACTIVE = 0;
    const int MODE_TEXTE = 1;
    const int MODE_IMAGE = 2;
    const int MODE_SON = 3;
    const int MODE_BLOC_ENTIER = 4;

    public BibliothequeImage bibliothequeImage = null;

    public DialogueModaleLauncher dialog = null;

    /// <summary>
    /// Per-block style and layout record taken in init. It stays null if no extension is shown at
    /// that time, and the style and layout handlers read it without checking, so they rely on init
    /// having found one.
    /// </summary>
    ExtensionGraphiqueDataBlock localExtensionGraphiqueDataBlock = null;
    /// <summary>
    /// Static, so one value is shared by every block editor in the scene. Awake on any instance
    /// resets it to false.
    /// </summary>
    static bool blocEnCoursEdition = false;

    DispacheurVersionGraphique scriptDispacheurVersionGraphique;

    /// <summary>
    /// Image object of the display, cached in init. It is the target of image layout edits and the
    /// parent of the highlight in image mode.
    /// </summary>
    GameObject objetImage;

    /// <summary>
    /// The font is cached before any typo change can alter the label. All panels are hidden through
    /// stopEdition, and the edit button stays hidden until init shows it.
    /// </summary>
    void Awake()
    {
        blocEnCoursEdition = false;

        fontTexteBoutonModifTypo = texteBoutonModifTypo.font;

        fondObjetEnCoursEdition.SetActive(false);
        stopEdition();
        BoutonEditer.SetActive(false);
    }

    void Start()
    {
    }

    void Update()
    {
        // idImageChoisi is static and does not say which block it is for. It is applied only while
        // this block's image panel is open, and -1 means no choice is pending.
        if (ensembleModifIMAGE.activeSelf && BibliothequeImage.idImageChoisi != -1 && bibliothequeImage != null)
        {
            modifImageAvecChoixBibliotheque();
        }
        // Sound picks carry the block number in numDataBlocSurTotal, so only the block whose
        // pointerBloc matches applies them. BoutonEditer is shown only after init.
        if (BoutonEditer.activeSelf && BibliothequeSon.idSonChoisi != -1 && BibliothequeSon.idExtraitChoisi != -1 &&
            BibliothequeSon.numDataBlocSurTotal == pointerBloc)
        {
            modifSonAvecChoixBibliotheque();
        }
    }

    /// <summary>
    /// Must run before any click handler, because it sets the index, the display, the image object
    /// and the style record that those handlers use.
    /// </summary>
    public void init(int inPointerDataBloc, AfficheurBlocImageSon inAfficheurBlocImageSon, DispacheurVersionGraphique inDispacheurVersionGraphique)
    {
        scriptDispacheurVersionGraphique = inDispacheurVersionGraphique;

        pointerBloc = inPointerDataBloc;

        afficheurBlocImageSon = inAfficheurBlocImageSon;

        if (ExtensionGraphiqueQuestion.extensionActuellementAffiche != null)
        {
            // A new record is appended only when the index equals the current count. With 2
            // records, init(2, …) adds a third, so blocks are expected to be initialised in order
            // 0, 1, 2 and so on.
            if (pointerBloc == ExtensionGraphiqueQuestion.extensionActuellementAffiche.listExtensionGraphiqueDataBlock.Count)
                ExtensionGraphiqueQuestion.extensionActuellementAffiche.listExtensionGraphiqueDataBlock.Add(new ExtensionGraphiqueDataBlock());

            localExtensionGraphiqueDataBlock = ExtensionGraphiqueQuestion.extensionActuellementAffiche.listExtensionGraphiqueDataBlock[pointerBloc];
        }

        objetImage = afficheurBlocImageSon.affichageImageBoutArrondi.gameObject;

        fondObjetEnCoursEdition.SetActive(false);

        BoutonEditer.SetActive(true);
    }

    /// <summary>
    /// This is the pattern of every clicEditer* handler: set the mode, hide everything (including
    /// the chooser), then show the shared position, size and rotation panel together with the
    /// element's own panel.
    /// </summary>
    public void clicEditerTexte()
    {
        modeEdition = MODE_TEXTE;

        stopEdition();

        ensembleEditionPositionTailleRotation.SetActive(true);
        ensembleModifTEXTE.SetActive(true);
    }

    public void clicEditerBlocEntier()
    {
        modeEdition = MODE_BLOC_ENTIER;

        stopEdition();

        ensembleEditionPositionTailleRotation.SetActive(true);
        ensembleModifBLOCENTIER.SetActive(true);
    }

    /// <summary>
    /// The highlight is moved back under this object before it is hidden, so it is not left inside
    /// the image or sound object. Clearing the static flag lets any block open its chooser again.
    /// </summary>
    public void clicQuitterEditeur()
    {
        modeEdition = MODE_DESACTIVE;

        stopEdition();

        fondObjetEnCoursEdition.transform.SetParent(gameObject.transform);
        fondObjetEnCoursEdition.transform.SetAsFirstSibling();
        fondObjetEnCoursEdition.SetActive(false);

        blocEnCoursEdition = false;
    }

    /// <summary>
    /// The input is preloaded from textAvecImage. clicValiderChaineCaractere keeps both text
    /// variants equal, so either one would give the same text.
    /// </summary>
    public void clicModifierChaineCaratere()
    {
        stopEdition();
        modificateurChaineCaratere.SetActive(true);
        entreeChaineCaratere.text = afficheurBlocImageSon.textAvecImage.text;
    }

    /// <summary>
    /// The question/answer model is written first, following the pointerBloc mapping. Both text
    /// variants then receive the new string, so the image and no-image layouts show the same text,
    /// and the mode panel is reopened.
    /// </summary>
    public void clicValiderChaineCaractere()
    {
        if (pointerBloc == 0)
        {
            QuestionEnLigne.questionActuel.question[0].texte = entreeChaineCaratere.text;
        }
        else
        {
            QuestionEnLigne.questionActuel.reponses[pointerBloc - 1].texte = entreeChaineCaratere.text;
        }

        afficheurBlocImageSon.textAvecImage.text = entreeChaineCaratere.text;
        afficheurBlocImageSon.textSansImage.text = entreeChaineCaratere.text;

        clicStopModication();
    }

    public void clicChoixModifierTailleTexteMax()
    {
        stopEdition();
        modificateurTailleMaxTexte.SetActive(true);
    }

    /// <summary>
    /// The same offset is added to both text variants and the textSansImage value is saved. For
    /// example, a max of 40 with offset -2 gives 38 in both, and 38 is saved. The value is not
    /// clamped.
    /// </summary>
    public void clicModifierTailleTexteMax(int inOffsetTailleTexteMax)
    {
        afficheurBlocImageSon.textAvecImage.resizeTextMaxSize = afficheurBlocImageSon.textAvecImage.resizeTextMaxSize + inOffsetTailleTexteMax;
        afficheurBlocImageSon.textSansImage.resizeTextMaxSize = afficheurBlocImageSon.textSansImage.resizeTextMaxSize + inOffsetTailleTexteMax;

        localExtensionGraphiqueDataBlock.tailleTexteMAX = afficheurBlocImageSon.textSansImage.resizeTextMaxSize;
    }

    /// <summary>
    /// Only the text variant that is currently active is recoloured.
    /// </summary>
    public void clicModifierCouleurTexte()
    {
        GameObject currentTEXT = null;

        if (afficheurBlocImageSon.textAvecImage.gameObject.activeSelf)
        {
            currentTEXT = afficheurBlocImageSon.textAvecImage.gameObject;
        }
        else
        {
            currentTEXT = afficheurBlocImageSon.textSansImage.gameObject;
        }

        if (currentTEXT != null)
        {
            // Advances the colour index. If clicChangerCouleur returns false for the new index,
            // the index wraps to 0 and colour 0 is applied. With three colours, index 2 advances
            // to 3, which is refused, so the index becomes 0.
            localExtensionGraphiqueDataBlock.pointerCouleurTexte++;
            if (!currentTEXT.GetComponent<SousDispacheurVersionGraphique>().clicChangerCouleur(localExtensionGraphiqueDataBlock.pointerCouleurTexte))
            {
                localExtensionGraphiqueDataBlock.pointerCouleurTexte = 0;
                currentTEXT.GetComponent<SousDispacheurVersionGraphique>().clicChangerCouleur(localExtensionGraphiqueDataBlock.pointerCouleurTexte);
            }

            // Updates the button preview: entry 1 of the colour list as its background, and the
            // chosen colour as its text.
            couleurFondTexteBouton.color = DispacheurVersionGraphique.listCouleurVersionGraphique[1];
            couleurTexteBouton.color = DispacheurVersionGraphique.listCouleurVersionGraphique[localExtensionGraphiqueDataBlock.pointerCouleurTexte];
        }
    }

    public void clicModifierTypoTexte()
    {
        GameObject currentTEXT = null;

        if (afficheurBlocImageSon.textAvecImage.gameObject.activeSelf)
        {
            currentTEXT = afficheurBlocImageSon.textAvecImage.gameObject;
        }
        else
        {
            currentTEXT = afficheurBlocImageSon.textSansImage.gameObject;
        }

        if (currentTEXT != null)
        {
            // Unlike the colour handler, a refused index becomes -1 and nothing is reapplied. The
            // next click advances it to 0.
            localExtensionGraphiqueDataBlock.pointerTypo++;
            if (!currentTEXT.GetComponent<SousDispacheurVersionGraphique>().clicChangerTypo(localExtensionGraphiqueDataBlock.pointerTypo))
            {
                localExtensionGraphiqueDataBlock.pointerTypo = -1;
            }
            // The button label previews the chosen typo. At -1, or past the end of listTypo, it
            // falls back to the cached original font.
            if (localExtensionGraphiqueDataBlock.pointerTypo >= 0 && localExtensionGraphiqueDataBlock.pointerTypo < DispacheurVersionGraphique.listTypo.Count)
            {
                texteBoutonModifTypo.font = DispacheurVersionGraphique.listTypo[localExtensionGraphiqueDataBlock.pointerTypo];
            }
            else
            {
                texteBoutonModifTypo.font = fontTexteBoutonModifTypo;
            }
        }
    }

    /// <summary>
    /// Cycles the block background. When affichageFondBlocEG returns null the index becomes -1, so
    /// the next click starts again at 0.
    /// </summary>
    public void clicModifierFondBloc()
    {
        localExtensionGraphiqueDataBlock.pointerFondBlocEntier++;
        if (afficheurBlocImageSon.affichageFondBlocEG(localExtensionGraphiqueDataBlock.pointerFondBlocEntier) == null)
        {
            localExtensionGraphiqueDataBlock.pointerFondBlocEntier = -1;
        }
    }

    /// <summary>
    /// Same cycle for the background colour, driven by the boolean result of
    /// changerCouleurFondBloEG.
    /// </summary>
    public void clicModifierCouleurFondBloc()
    {
        localExtensionGraphiqueDataBlock.pointerCouleurFondBlocEntier++;
        if (!afficheurBlocImageSon.changerCouleurFondBloEG(localExtensionGraphiqueDataBlock.pointerCouleurFondBlocEntier))
        {
            localExtensionGraphiqueDataBlock.pointerCouleurFondBlocEntier = -1;
        }
    }

    /// <summary>
    /// The highlight is parented to the image, stretched to its full rect, and made the first
    /// sibling so it draws behind the image's other children.
    /// </summary>
    public void clicEditerImage()
    {
        modeEdition = MODE_IMAGE;

        stopEdition();

        ensembleEditionPositionTailleRotation.SetActive(true);
        ensembleModifIMAGE.SetActive(true);

        fondObjetEnCoursEdition.SetActive(true);
        fondObjetEnCoursEdition.transform.SetParent(objetImage.transform);
        RectTransformExtensions.FullStretchRectTransform(fondObjetEnCoursEdition.GetComponent<RectTransform>());
        fondObjetEnCoursEdition.transform.SetAsFirstSibling();
    }

    public void clicChangerImage()
    {
        // Three-way choice. The cancel button gets an empty delegate, so it only closes the
        // dialog.
        dialog.Open(
            "Voulez ajouter, modifier ou retirer une image ?",
            delegate { ajouterModifierImage(); }, "Ajouter/ modifier",
            delegate { retirerImage(); }, "Retirer",
            delegate { }, "Annuler"
            );
    }

    void ajouterModifierImage()
    {
        if (bibliothequeImage != null)
        {
            // Clears any earlier pick before opening the library, so Update cannot apply a stale
            // id. The library opens on this block's current image id.
            BibliothequeImage.idImageChoisi = -1;
            bibliothequeImage.init(AfficheurBlocImageSon.listToutAfficheurBlocImageSon[pointerBloc].recupDataBloc().idDonneeImage);
        }
        else
        {
            // Shown when no BibliothequeImage is assigned in this scene.
            dialog.Open("Cette fonctionnalité n'est pas encore disponible dans cette scene."
                        , delegate { });
        }
    }

    /// <summary>
    /// Runs from Update once a pick exists. It empties cheminImage and stores the chosen id on the
    /// matching question or answer.
    /// </summary>
    void modifImageAvecChoixBibliotheque()
    {
        if (pointerBloc == 0)
        {
            QuestionEnLigne.questionActuel.question[0].cheminImage = "";
            QuestionEnLigne.questionActuel.question[0].idDonneeImage = BibliothequeImage.idImageChoisi;
            FonctionDebug.Log("Change image bloc question " + pointerBloc);
        }
        else
        {
            QuestionEnLigne.questionActuel.reponses[pointerBloc - 1].cheminImage = "";
            QuestionEnLigne.questionActuel.reponses[pointerBloc - 1].idDonneeImage = BibliothequeImage.idImageChoisi;
            FonctionDebug.Log("Change image bloc reponse " + pointerBloc);
        }

        // Resetting the static to -1 makes the pick apply only once. The library is hidden and the
        // display is redrawn through its coroutine.
        BibliothequeImage.idImageChoisi = -1;
        bibliothequeImage.ensembleVisibe.SetActive(false);

        StartCoroutine(afficheurBlocImageSon.majAffichage());
    }

    /// <summary>
    /// Empties the path and sets the id to -1 on the matching question or answer, then redraws.
    /// </summary>
    void retirerImage()
    {
        if (pointerBloc == 0)
        {
            QuestionEnLigne.questionActuel.question[0].cheminImage = "";
            QuestionEnLigne.questionActuel.question[0].idDonneeImage = -1;
        }
        else
        {
            QuestionEnLigne.questionActuel.reponses[pointerBloc - 1].cheminImage = "";
            QuestionEnLigne.questionActuel.reponses[pointerBloc - 1].idDonneeImage = -1;
        }

        StartCoroutine(afficheurBlocImageSon.majAffichage());
    }

    public void clicModifierMaskSurImage()
    {
        // Cycles the mask over the image. A null result from affichageMaskSurImageEG sets -1, so
        // the next click restarts at 0.
        localExtensionGraphiqueDataBlock.pointerMaskSurImage++;
        if (afficheurBlocImageSon.affichageMaskSurImageEG(localExtensionGraphiqueDataBlock.pointerMaskSurImage) == null)
        {
            localExtensionGraphiqueDataBlock.pointerMaskSurImage = -1;
        }
    }

    /// <summary>
    /// Like image mode, but the highlight goes under sonDisponible.
    /// </summary>
    public void clicEditerSon()
    {
        modeEdition = MODE_SON;

        stopEdition();

        ensembleEditionPositionTailleRotation.SetActive(true);
        ensembleModifSON.SetActive(true);

        fondObjetEnCoursEdition.SetActive(true);
        fondObjetEnCoursEdition.transform.SetParent(afficheurBlocImageSon.sonDisponible.transform);
        RectTransformExtensions.FullStretchRectTransform(fondObjetEnCoursEdition.GetComponent<RectTransform>());
        fondObjetEnCoursEdition.transform.SetAsFirstSibling();
    }

    public void clicChangerSon()
    {
        dialog.Open(
            "Voulez ajouter, modifier ou retirer le son ?",
            delegate { ajouterModifierSon(); }, "Ajouter/ modifier",
            delegate { retirerSon(); }, "Retirer",
            delegate { }, "Annuler"
            );
    }

    void ajouterModifierSon()
    {
        // Tags the pending pick with this block. Update compares the tag with pointerBloc after
        // the library scene returns.
        BibliothequeSon.numDataBlocSurTotal = pointerBloc;

        // Preloads the sound viewer with the block's current sound id and extract, read from the
        // display list.
        VisualisationSon.idSonChoisi = AfficheurBlocImageSon.listToutAfficheurBlocImageSon[pointerBloc].recupDataBloc().idDonneeSon;
        VisualisationSon.idExtraitChoisi = AfficheurBlocImageSon.listToutAfficheurBlocImageSon[pointerBloc].recupDataBloc().pointeurExtraitSon;

        // Switches scene. The result arrives through BibliothequeSon's static fields, which Update
        // polls.
        SceneControllerLauncher.loadByName("OM_BibliothequeSons");
    }

    /// <summary>
    /// Stores the chosen sound id and extract on the matching question or answer and empties
    /// cheminSon.
    /// </summary>
    void modifSonAvecChoixBibliotheque()
    {
        if (pointerBloc == 0)
        {
            QuestionEnLigne.questionActuel.question[0].cheminSon = "";
            QuestionEnLigne.questionActuel.question[0].idDonneeSon = BibliothequeSon.idSonChoisi;
            QuestionEnLigne.questionActuel.question[0].pointeurExtraitSon = BibliothequeSon.idExtraitChoisi;
            FonctionDebug.Log("Change image bloc question " + pointerBloc);
        }
        else
        {
            QuestionEnLigne.questionActuel.reponses[pointerBloc - 1].cheminSon = "";
            QuestionEnLigne.questionActuel.reponses[pointerBloc - 1].idDonneeSon = BibliothequeSon.idSonChoisi;
            QuestionEnLigne.questionActuel.reponses[pointerBloc - 1].pointeurExtraitSon = BibliothequeSon.idExtraitChoisi;
            FonctionDebug.Log("Change image bloc reponse " + pointerBloc);
        }

        // Resetting all three statics to -1 makes the pick apply once and stops any block from
        // matching it again.
        BibliothequeSon.idSonChoisi = -1; BibliothequeSon.idExtraitChoisi = -1; BibliothequeSon.numDataBlocSurTotal = -1;
        BibliothequeSon.musiqueAttenteAnimation = false;

        StartCoroutine(afficheurBlocImageSon.majAffichage());
    }

    /// <summary>
    /// Only the path and the id are cleared; pointeurExtraitSon keeps its value.
    /// </summary>
    void retirerSon()
    {
        if (pointerBloc == 0)
        {
            QuestionEnLigne.questionActuel.question[0].cheminSon = "";
            QuestionEnLigne.questionActuel.question[0].idDonneeSon = -1;
        }
        else
        {
            QuestionEnLigne.questionActuel.reponses[pointerBloc - 1].cheminSon = "";
            QuestionEnLigne.questionActuel.reponses[pointerBloc - 1].idDonneeSon = -1;
        }

        StartCoroutine(afficheurBlocImageSon.majAffichage());
    }

    public void clicModifierPictoSon()
    {
        // Cycles the sound pictogram. A null result sets -1, so the next click restarts at 0.
        localExtensionGraphiqueDataBlock.pointerPictosSon++;
        if (afficheurBlocImageSon.affichagePictosSonEG(localExtensionGraphiqueDataBlock.pointerPictosSon) == null)
        {
            localExtensionGraphiqueDataBlock.pointerPictosSon = -1;
        }
    }

    /// <summary>
    /// Opens the chooser only when no block editor holds the shared flag, then takes the flag
    /// itself.
    /// </summary>
    public void clicEditer()
    {
        if (!blocEnCoursEdition)
        {
            ensembleChoixElementAediter.SetActive(true);
            blocEnCoursEdition = true;
        }
    }

    /// <summary>
    /// Hides the chooser, every element panel and every modifier. It changes neither modeEdition
    /// nor the highlight.
    /// </summary>
    void stopEdition()
    {
        ensembleChoixElementAediter.SetActive(false);

        ensembleEditionPositionTailleRotation.SetActive(false);
        ensembleModifTEXTE.SetActive(false);
        ensembleModifBLOCENTIER.SetActive(false);
        ensembleModifIMAGE.SetActive(false);
        ensembleModifSON.SetActive(false);

        retirerTousLesModificateur();
    }

    /// <summary>
    /// Returns from a modifier to the panel of the current mode. In MODE_DESACTIVE only the shared
    /// position, size and rotation panel comes back.
    /// </summary>
    public void clicStopModication()
    {
        ensembleEditionPositionTailleRotation.SetActive(true);
        switch (modeEdition)
        {
            case MODE_TEXTE:
                ensembleModifTEXTE.SetActive(true);
                break;
            case MODE_BLOC_ENTIER:
                ensembleModifBLOCENTIER.SetActive(true);
                break;
            case MODE_IMAGE:
                ensembleModifIMAGE.SetActive(true);
                break;
            case MODE_SON:
                ensembleModifSON.SetActive(true);
                break;
        }

        retirerTousLesModificateur();
    }

    void retirerTousLesModificateur()
    {
        modificateurChaineCaratere.SetActive(false);
        modificateurTailleMaxTexte.SetActive(false);

        modificateurPosition.SetActive(false);
        modificateurTaille.SetActive(false);
        modificateurRotation.SetActive(false);
    }

    /// <summary>
    /// stopEdition hides the mode panel while the modifier is open; clicStopModication brings it
    /// back.
    /// </summary>
    public void clicChoixModifPosition()
    {
        stopEdition();
        modificateurPosition.SetActive(true);
    }

    public void clicChangerPositionHorizontale(float inOffestX)
    {
        clicChangerPosition(inOffestX, 0);
    }

    public void clicChangerPositionVerticale(float inOffsetY)
    {
        clicChangerPosition(0, inOffsetY);
    }

    /// <summary>
    /// Each element's layout record is created on first use. Text edits go to whichever text
    /// variant is active. In sound mode, sonDisponible and sonSelectionne get the same offset and
    /// write into one shared record.
    /// </summary>
    void clicChangerPosition(float inOffestX, float inOffsetY)
    {
        switch (modeEdition)
        {
            case MODE_TEXTE:
                if (localExtensionGraphiqueDataBlock.miseEnPageTexte == null)
                {
                    FonctionDebug.Log("creation objet mise en page TEXTE");
                    localExtensionGraphiqueDataBlock.miseEnPageTexte = new MiseEnPageElement();
                }
                if (afficheurBlocImageSon.textAvecImage.gameObject.activeSelf)
                {
                    modifierPosition(inOffestX, inOffsetY, afficheurBlocImageSon.textAvecImage.rectTransform, localExtensionGraphiqueDataBlock.miseEnPageTexte);
                }
                else
                {
                    modifierPosition(inOffestX, inOffsetY, afficheurBlocImageSon.textSansImage.rectTransform, localExtensionGraphiqueDataBlock.miseEnPageTexte);
                }
                break;
            case MODE_IMAGE:
                if (localExtensionGraphiqueDataBlock.miseEnPageImage == null)
                {
                    FonctionDebug.Log("creation objet mise en page IMAGE");
                    localExtensionGraphiqueDataBlock.miseEnPageImage = new MiseEnPageElement();
                }
                modifierPosition(inOffestX, inOffsetY, objetImage.gameObject.GetComponent<RectTransform>(), localExtensionGraphiqueDataBlock.miseEnPageImage);
                break;
            case MODE_SON:
                if (localExtensionGraphiqueDataBlock.miseEnPagePictoSon == null)
                {
                    FonctionDebug.Log("creation objet mise en page SON");
                    localExtensionGraphiqueDataBlock.miseEnPagePictoSon = new MiseEnPageElement();
                }
                modifierPosition(inOffestX, inOffsetY, afficheurBlocImageSon.sonDisponible.GetComponent<RectTransform>(), localExtensionGraphiqueDataBlock.miseEnPagePictoSon);
                modifierPosition(inOffestX, inOffsetY, afficheurBlocImageSon.sonSelectionne.GetComponent<RectTransform>(), localExtensionGraphiqueDataBlock.miseEnPagePictoSon);
                break;
            case MODE_BLOC_ENTIER:
                if (localExtensionGraphiqueDataBlock.miseEnPageBlocEntier == null)
                {
                    FonctionDebug.Log("creation objet mise en page BLOC ENTIER");
                    localExtensionGraphiqueDataBlock.miseEnPageBlocEntier = new MiseEnPageElement();
                }
                modifierPosition(inOffestX, inOffsetY, afficheurBlocImageSon.gameObject.GetComponent<RectTransform>(), localExtensionGraphiqueDataBlock.miseEnPageBlocEntier);
                break;
        }
    }

    /// <summary>
    /// On the first edit of an element, its current position, rotation and size are copied into the
    /// record and it is marked active. Fields this edit does not change then hold the displayed
    /// values, not those of a fresh MiseEnPageElement.
    /// </summary>
    void modifierPosition(float inOffsetX, float inOffsetY, RectTransform inRectTransformObjet, MiseEnPageElement inMiseEnPageElement)
    {
        if (!inMiseEnPageElement.active)
        {
            memoriseMiseEnPageAffichee(inRectTransformObjet, inMiseEnPageElement);
            inMiseEnPageElement.active = true;
        }

        // Moves by the offset in parent space and keeps z. For example, localPosition (10, 20, 0)
        // with an X offset of 5 becomes (15, 20, 0), and that is the value saved.
        inRectTransformObjet.localPosition = new Vector3(
            inRectTransformObjet.localPosition.x + inOffsetX,
            inRectTransformObjet.localPosition.y + inOffsetY,
            inRectTransformObjet.localPosition.z
            );

        inMiseEnPageElement.position = inRectTransformObjet.localPosition;
    }

    /// <summary>
    /// Copies the whole displayed layout of one RectTransform: position, Euler rotation and
    /// sizeDelta.
    /// </summary>
    void memoriseMiseEnPageAffichee(RectTransform inRectTransformObjet, MiseEnPageElement inMiseEnPageElement)
    {
        inMiseEnPageElement.position = inRectTransformObjet.localPosition;
        inMiseEnPageElement.rotation = inRectTransformObjet.localRotation.eulerAngles;
        inMiseEnPageElement.taille = inRectTransformObjet.sizeDelta;
    }

    public void clicChoixModifTaille()
    {
        stopEdition();
        modificateurTaille.SetActive(true);
    }

    public void clicChangerTailleHorizontale(float inOffestX)
    {
        clicChangerTaille(inOffestX, 0);
    }

    public void clicChangerTailleVerticale(float inOffsetY)
    {
        clicChangerTaille(0, inOffsetY);
    }

    /// <summary>
    /// Same dispatch as clicChangerPosition, but it changes sizeDelta.
    /// </summary>
    void clicChangerTaille(float inOffestX, float inOffsetY)
    {
        switch (modeEdition)
        {
            case MODE_TEXTE:
                if (localExtensionGraphiqueDataBlock.miseEnPageTexte == null)
                {
                    FonctionDebug.Log("creation objet mise en page TEXTE");
                    localExtensionGraphiqueDataBlock.miseEnPageTexte = new MiseEnPageElement();
                }
                if (afficheurBlocImageSon.textAvecImage.gameObject.activeSelf)
                {
                    modifierTaille(inOffestX, inOffsetY, afficheurBlocImageSon.textAvecImage.rectTransform, localExtensionGraphiqueDataBlock.miseEnPageTexte);
                }
                else
                {
                    modifierTaille(inOffestX, inOffsetY, afficheurBlocImageSon.textSansImage.rectTransform, localExtensionGraphiqueDataBlock.miseEnPageTexte);
                }
                break;
            case MODE_IMAGE:
                if (localExtensionGraphiqueDataBlock.miseEnPageImage == null)
                {
                    FonctionDebug.Log("creation objet mise en page IMAGE");
                    localExtensionGraphiqueDataBlock.miseEnPageImage = new MiseEnPageElement();
                }
                modifierTaille(inOffestX, inOffsetY, objetImage.gameObject.GetComponent<RectTransform>(), localExtensionGraphiqueDataBlock.miseEnPageImage);
                break;
            case MODE_SON:
                if (localExtensionGraphiqueDataBlock.miseEnPagePictoSon == null)
                {
                    FonctionDebug.Log("creation objet mise en page SON");
                    localExtensionGraphiqueDataBlock.miseEnPagePictoSon = new MiseEnPageElement();
                }
                modifierTaille(inOffestX, inOffsetY, afficheurBlocImageSon.sonDisponible.GetComponent<RectTransform>(), localExtensionGraphiqueDataBlock.miseEnPagePictoSon);
                modifierTaille(inOffestX, inOffsetY, afficheurBlocImageSon.sonSelectionne.GetComponent<RectTransform>(), localExtensionGraphiqueDataBlock.miseEnPagePictoSon);
                break;
            case MODE_BLOC_ENTIER:
                if (localExtensionGraphiqueDataBlock.miseEnPageBlocEntier == null)
                {
                    FonctionDebug.Log("creation objet mise en page BLOC ENTIER");
                    localExtensionGraphiqueDataBlock.miseEnPageBlocEntier = new MiseEnPageElement();
                }
                modifierTaille(inOffestX, inOffsetY, afficheurBlocImageSon.gameObject.GetComponent<RectTransform>(), localExtensionGraphiqueDataBlock.miseEnPageBlocEntier);
                break;
        }
    }

    void modifierTaille(float inOffsetX, float inOffsetY, RectTransform inRectTransformObjet, MiseEnPageElement inMiseEnPageElement)
    {
        if (!inMiseEnPageElement.active)
        {
            memoriseMiseEnPageAffichee(inRectTransformObjet, inMiseEnPageElement);
            inMiseEnPageElement.active = true;
        }

        // Adds the offset to sizeDelta with no lower bound. For example, (100, 50) with a Y offset
        // of -10 becomes (100, 40).
        inRectTransformObjet.sizeDelta = new Vector2(
            inRectTransformObjet.sizeDelta.x + inOffsetX,
            inRectTransformObjet.sizeDelta.y + inOffsetY
            );

        inMiseEnPageElement.taille = inRectTransformObjet.sizeDelta;
    }

    public void clicChoixModifRotation()
    {
        stopEdition();
        modificateurRotation.SetActive(true);
    }

    /// <summary>
    /// Same dispatch again, turning the element about its z axis.
    /// </summary>
    public void clicChangerRotation(float inOffest)
    {
        switch (modeEdition)
        {
            case MODE_TEXTE:
                if (localExtensionGraphiqueDataBlock.miseEnPageTexte == null)
                {
                    FonctionDebug.Log("creation objet mise en page TEXTE");
                    localExtensionGraphiqueDataBlock.miseEnPageTexte = new MiseEnPageElement();
                }
                if (afficheurBlocImageSon.textAvecImage.gameObject.activeSelf)
                {
                    modifierRotation(inOffest, afficheurBlocImageSon.textAvecImage.rectTransform, localExtensionGraphiqueDataBlock.miseEnPageTexte);
                }
                else
                {
                    modifierRotation(inOffest, afficheurBlocImageSon.textSansImage.rectTransform, localExtensionGraphiqueDataBlock.miseEnPageTexte);
                }
                break;
            case MODE_IMAGE:
                if (localExtensionGraphiqueDataBlock.miseEnPageImage == null)
                {
                    FonctionDebug.Log("creation objet mise en page IMAGE");
                    localExtensionGraphiqueDataBlock.miseEnPageImage = new MiseEnPageElement();
                }
                modifierRotation(inOffest, objetImage.gameObject.GetComponent<RectTransform>(), localExtensionGraphiqueDataBlock.miseEnPageImage);
                break;
            case MODE_SON:
                if (localExtensionGraphiqueDataBlock.miseEnPagePictoSon == null)
                {
                    FonctionDebug.Log("creation objet mise en page SON");
                    localExtensionGraphiqueDataBlock.miseEnPagePictoSon = new MiseEnPageElement();
                }
                modifierRotation(inOffest, afficheurBlocImageSon.sonDisponible.GetComponent<RectTransform>(), localExtensionGraphiqueDataBlock.miseEnPagePictoSon);
                modifierRotation(inOffest, afficheurBlocImageSon.sonSelectionne.GetComponent<RectTransform>(), localExtensionGraphiqueDataBlock.miseEnPagePictoSon);
                break;
            case MODE_BLOC_ENTIER:
                if (localExtensionGraphiqueDataBlock.miseEnPageBlocEntier == null)
                {
                    FonctionDebug.Log("creation objet mise en page BLOC ENTIER");
                    localExtensionGraphiqueDataBlock.miseEnPageBlocEntier = new MiseEnPageElement();
                }
                modifierRotation(inOffest, afficheurBlocImageSon.gameObject.GetComponent<RectTransform>(), localExtensionGraphiqueDataBlock.miseEnPageBlocEntier);
                break;
        }
    }

    void modifierRotation(float inOffset, RectTransform inRectTransformObjet, MiseEnPageElement inMiseEnPageElement)
    {
        if (!inMiseEnPageElement.active)
        {
            memoriseMiseEnPageAffichee(inRectTransformObjet, inMiseEnPageElement);
            inMiseEnPageElement.active = true;
        }

        // Only z changes. The saved value is read back from localEulerAngles, so it is Unity's
        // 0–360 form. For example, 350 plus 15 is stored as about 5.
        inRectTransformObjet.localEulerAngles = new Vector3(
                inRectTransformObjet.localEulerAngles.x,
                inRectTransformObjet.localEulerAngles.y,
                inRectTransformObjet.localEulerAngles.z + inOffset
                );

        inMiseEnPageElement.rotation = inRectTransformObjet.localEulerAngles;
    }
}
