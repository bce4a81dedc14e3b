/*
 * Picks the current scene's visual theme and applies it from a downloaded asset bundle. A
 * coroutine started in Start tries sources in order until one gives a preloaded version with a
 * bundle name. The order is the question's graphic extension, then the current animation's
 * version, then its form's version, then the preloaded version with ID 2. Colours, backgrounds and
 * fonts are then applied one frame apart, and the loading popup fades. Colours and fonts are kept
 * in static lists, so SousDispacheurVersionGraphique components can recolour or change fonts
 * later. Other scripts can wait on attendreAffichageVersionGraphiqueTermine.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DispacheurVersionGraphique : MonoBehaviour
{
    /// <summary>
    /// Filled from the bundle's ensemble_couleur object in a fixed order. Indices 0 to 4 are
    /// couleur_image_0 to couleur_image_4, and 5 and 6 are couleur_texte_1 and couleur_texte_2.
    /// SousDispacheurVersionGraphique.pointerCouleur indexes into it.
    /// </summary>
    public static List<Color> listCouleurVersionGraphique = new List<Color>();
    /// <summary>
    /// Fonts read from typo_0, typo_1 and onward on the bundle's ensemble_typo object, stopping at
    /// the first missing name; cleared at each theme load.
    /// </summary>
    public static List<Font> listTypo = new List<Font>();

    // config
    public GameObject supportFondScene;
    /// <summary>
    /// Both flags are read only when there is no graphic extension; with one, the extension's
    /// pointerFond decides the background.
    /// </summary>
    public bool afficherFondSimple = true;
    public bool afficherFondComplexe = true;
    public List<SousDispacheurVersionGraphique> listSousDispacheur;
    /// <summary>
    /// Parent for the instantiated palette objects; their named children are looked up to read
    /// colours and fonts.
    /// </summary>
    public GameObject supportObjetAssetBundleNonVisible;
    /// <summary>
    /// Awake activates its GameObject; retirerPopupChargement enables the component to play the
    /// fade.
    /// </summary>
    public Animator fadeInOut;
    public SousDispacheurVersionGraphique popupChargement;

    //internal
    private VersionGraphique versionGraphiqueAafficher;

    private GameObject objetPaletteCouleurAssetBundleNonVisible;
    private GameObject objetPaletteTyposAssetBundleNonVisible;

    /// <summary>
    /// Set by affichageVersionGraphique. Every bundle lookup below reads it, so none may run before
    /// the download has started.
    /// </summary>
    private RecuperationAssetBundle recuperationAssetBundleVersionGraphique;
    /// <summary>
    /// Polled by attendreAffichageVersionGraphiqueTermine. It must become true on every path, or
    /// waiting coroutines never end.
    /// </summary>
    private bool affichageTermine = false;
    private bool attendreFinDeChargementAvantFadeOutPopup = false;
    /// <summary>
    /// Ensures the fade animator is enabled only once, however often retirerPopupChargement is
    /// called.
    /// </summary>
    bool popupChargementEncoreActive = true;

    private void Awake()
    {
        fadeInOut.gameObject.SetActive(true);
        popupChargementEncoreActive = true;
    }

    void Start()
    {
        StartCoroutine(chargementAssetBundleVersionGraphique());
    }

    void Update()
    {

    }

    IEnumerator chargementAssetBundleVersionGraphique()
    {
        // Starts empty so each later source is tried only while no version has been chosen.
        versionGraphiqueAafficher = null;

        //#######################################EXTENSION GRAPHIQUE
        if (ExtensionGraphiqueQuestion.extensionActuellementAffiche == null && QuestionEnLigne.questionActuel != null && QuestionEnLigne.questionActuel.ID != -1 && QuestionEnLigne.questionActuel.ID_extensionGraphique != -1)
        {
            FonctionDebug.Log("Chargement extension graphique " + QuestionEnLigne.questionActuel.ID_extensionGraphique.ToString());
            // The preload cache is tried first. Only on a miss is the extension read through
            // LectureListBDD, with "extension_graphique" and the extension ID, and the coroutine
            // waits for it.
            ExtensionGraphiqueQuestion.extensionActuellementAffiche = ExtensionGraphiqueQuestion.recupinExtensionGraphiqueQuestionPrecharge(QuestionEnLigne.questionActuel.ID_extensionGraphique);

            if (ExtensionGraphiqueQuestion.extensionActuellementAffiche == null)
            {
                LectureListBDD lectureExtensionGraphique = gameObject.AddComponent<LectureListBDD>();
                yield return StartCoroutine(lectureExtensionGraphique.lancerLecture("extension_graphique", QuestionEnLigne.questionActuel.ID_extensionGraphique.ToString(), false));
                try
                {
                    // Takes the first parsed element. Any exception while parsing or indexing
                    // lands in the catch, which leaves no extension so the later sources decide.
                    ExtensionGraphiqueQuestion.extensionActuellementAffiche = FonctionGeneral.recupListObjetApartirJson<ExtensionGraphiqueQuestion>(lectureExtensionGraphique.recupTableauJson())[0];
                    FonctionDebug.Log("Version graphique " + ExtensionGraphiqueQuestion.extensionActuellementAffiche.idVersionGraphique.ToString() + " sur extension : " + ExtensionGraphiqueQuestion.extensionActuellementAffiche.ID.ToString());
                }
                catch (System.Exception)
                {
                    FonctionDebug.Log("Erreur recup JSON extension graphique...");
                    ExtensionGraphiqueQuestion.extensionActuellementAffiche = null; // erreur affichage par defaut
                }
            }
        }
        
        // A version is accepted only if it is preloaded and its bundle name is not empty;
        // otherwise the next source is tried.
        if(ExtensionGraphiqueQuestion.extensionActuellementAffiche != null)
        {
            VersionGraphique versionGraphiqueExtensionGraphique = VersionGraphique.recupVersionGraphiquePrecharge(ExtensionGraphiqueQuestion.extensionActuellementAffiche.idVersionGraphique);
            
            if(versionGraphiqueExtensionGraphique != null)
            {
                if(versionGraphiqueExtensionGraphique.nomAssetBundleAcharge != "")
                {
                    versionGraphiqueAafficher = versionGraphiqueExtensionGraphique;
                }
            }
        }

        //########################################ANIMATION AUTOMATE OU FORMULAIRE : version graphique
        if (versionGraphiqueAafficher == null && AnimationAutomate.animationActuellementUtilisee != null && AnimationAutomate.animationActuellementUtilisee.ID != -1)
        {
            // The animation's own version, when its ID is not -1, takes priority over the version
            // of the animation's form.
            VersionGraphique versionGraphiqueAnimationAutomate = null;
            if (AnimationAutomate.animationActuellementUtilisee.idNouvelleVersionGraphique != -1)
            {
                versionGraphiqueAnimationAutomate = VersionGraphique.recupVersionGraphiquePrecharge(AnimationAutomate.animationActuellementUtilisee.idNouvelleVersionGraphique);
                if (versionGraphiqueAnimationAutomate != null)
                {
                    if (versionGraphiqueAnimationAutomate.nomAssetBundleAcharge != "")
                    {
                        versionGraphiqueAafficher = versionGraphiqueAnimationAutomate;
                    }
                }
            }
            
            // Falls back to the version set on the form named by the animation's idFormulaire.
            if(versionGraphiqueAafficher == null)
            {
                FormulaireJeu formulaireAnimationAutomate = FormulaireJeu.recupFormulairePrecharge(AnimationAutomate.animationActuellementUtilisee.idFormulaire);
                if(formulaireAnimationAutomate != null)
                {
                    FonctionDebug.Log("recup version graphique sur formulaire : " + formulaireAnimationAutomate.idNouvelleVersionGraphique.ToString());
                    versionGraphiqueAnimationAutomate = VersionGraphique.recupVersionGraphiquePrecharge(formulaireAnimationAutomate.idNouvelleVersionGraphique);
                    if (versionGraphiqueAnimationAutomate != null)
                    {
                        if (versionGraphiqueAnimationAutomate.nomAssetBundleAcharge != "")
                        {
                            versionGraphiqueAafficher = versionGraphiqueAnimationAutomate;
                        }
                    }
                }
                else
                {
                    FonctionDebug.Log("Impossible de recuperer la version graphique sur formulaire " + AnimationAutomate.animationActuellementUtilisee.idFormulaire.ToString());
                }
            }
        }

        //########################### VERSION GRAPHIQUE EN DUR
        if(versionGraphiqueAafficher == null) // version graphique par defaut
        {
            // Last source: the preloaded version with ID 2, taken without checking its bundle
            // name. If that ID was never preloaded, the else branch ends with no theme.
            versionGraphiqueAafficher = VersionGraphique.recupVersionGraphiquePrecharge(2);
        }

        if (versionGraphiqueAafficher != null)
        {
            yield return StartCoroutine(affichageVersionGraphique(versionGraphiqueAafficher));

            // The extra five seconds apply only if demandeAttendreFinDeChargementAvantFadeOutPopup
            // was called before this check runs.
            if (attendreFinDeChargementAvantFadeOutPopup == true)
            {
                yield return new WaitForSeconds(5);
            }

            retirerPopupChargement();
        }
        else// pas de version graphique, on attend juste le chargement de la question pour l'afficahge
        {
            // Still marks the display as done so waiters are released, then fades the popup out.
            affichageTermine = true;
            retirerPopupChargement();
            yield break;

        }
    }

    /// <summary>
    /// Downloads the bundle named by the version. If it loaded, this applies colours, then
    /// backgrounds, then fonts, yielding one frame between steps. affichageTermine is set even when
    /// the bundle failed to load, so waiters are released and the scene keeps its current look.
    /// </summary>
    public IEnumerator affichageVersionGraphique(VersionGraphique inVersionGraphique)
    {
        // Each call adds a new RecuperationAssetBundle component, and the field then refers to the
        // newest one.
        recuperationAssetBundleVersionGraphique = gameObject.AddComponent<RecuperationAssetBundle>();

        yield return StartCoroutine(recuperationAssetBundleVersionGraphique.telechargementVersionGraphique(inVersionGraphique.nomAssetBundleAcharge));

        if (recuperationAssetBundleVersionGraphique.verifAssetBundleCharge() == true)
        {
            affichageDesNouvellesCouleursElementDansScene();

            yield return null;

            affichageFondsDansLaScene();

            yield return null;

            chargementDesTyposDeLaVersionGraphique();

            yield return null;
        }
        affichageTermine = true;
    }

    /// <summary>
    /// Makes chargementAssetBundleVersionGraphique wait five more seconds before fading the popup;
    /// it has no effect once that check has passed.
    /// </summary>
    public void demandeAttendreFinDeChargementAvantFadeOutPopup()
    {
        attendreFinDeChargementAvantFadeOutPopup = true;
    }

    public void retirerPopupChargement()
    {
        if(popupChargementEncoreActive == true)
        {
            fadeInOut.enabled = true;
            popupChargementEncoreActive = false;
        }
    }

    /// <summary>
    /// Yields one frame at a time until a theme is applied or known to be absent; run it with yield
    /// return StartCoroutine.
    /// </summary>
    public IEnumerator attendreAffichageVersionGraphiqueTermine()
    {
        while (affichageTermine == false)
        {
            yield return null;
        }   
    }

    /// <summary>
    /// Without an extension, the default FondSimple and FondComplexe are added per the two flags,
    /// on top of the support's current children. With one, a single background picked by
    /// pointerFond replaces those children.
    /// </summary>
    private void affichageFondsDansLaScene()
    {
        if (ExtensionGraphiqueQuestion.extensionActuellementAffiche == null)
        {
            if (afficherFondSimple == true)
            {
                affichageObjetSurSupport("FondSimple", supportFondScene.transform);
            }
            if (afficherFondComplexe == true)
            {
                affichageObjetSurSupport("FondComplexe", supportFondScene.transform);
            }
        }
        else
        {
            affichageFondSceneExtensionGraphique(ExtensionGraphiqueQuestion.extensionActuellementAffiche.pointerFond);
        }
    }

    /// <summary>
    /// Destroys every child of the background support, then loads a background by index: 0 gives
    /// FondSimple, 1 gives FondComplexe, and n above 1 gives FondComplexe plus n, so 3 gives
    /// FondComplexe3. Returns true only if the bundle has that object; a negative index just clears
    /// and returns false. Unity's Destroy acts at frame end, so the old children remain until then.
    /// </summary>
    public bool affichageFondSceneExtensionGraphique(int inIdFond) 
    {
        foreach(Transform childEnCours in supportFondScene.transform)
        {
            Destroy(childEnCours.gameObject);
        }

        if (inIdFond == 0)
        {
            return affichageObjetSurSupport("FondSimple", supportFondScene.transform) != null;
        }
        else if(inIdFond == 1)
        {
            return affichageObjetSurSupport("FondComplexe", supportFondScene.transform) != null;
        }
        else if (inIdFond > 1)
        {
            return affichageObjetSurSupport("FondComplexe" + inIdFond.ToString(), supportFondScene.transform) != null;
        } 
        return false;
    }

    /// <summary>
    /// Destroys each child whose name contains inNomObjet, which also matches other ids and the
    /// "(Clone)" names of earlier copies. It then loads inNomObjet followed by the id, so name X
    /// with id 2 loads X2. A negative id only clears and returns null.
    /// </summary>
    public GameObject affichageObjetSurSupportAvecSuppressionAncienObjet(string inNomObjet, int inIdObjet,Transform inTransform)
    {
        foreach (Transform objetEnCours in inTransform.transform)
        {
            if (objetEnCours.gameObject.name.Contains(inNomObjet))
            {
                Destroy(objetEnCours.gameObject);
            }
        }

        if (inIdObjet >= 0)
        {
            return affichageObjetSurSupport(inNomObjet + inIdObjet.ToString(), inTransform);
        }

        return null;
    }

    /// <summary>
    /// Fetches the named prefab from the current bundle and instantiates it under inSupport;
    /// returns null and logs if the bundle lacks it.
    /// </summary>
    private GameObject affichageObjetSurSupport(string inObjet, Transform inSupport)
    {
        GameObject nouvelObjetAafficher = recuperationAssetBundleVersionGraphique.recupGameObjectFromAssetBundle(inObjet);
        GameObject objetCreer;

        if (nouvelObjetAafficher != null)
        {
            objetCreer = Instantiate(nouvelObjetAafficher, inSupport);
            return objetCreer;
        }
        else
        {
            FonctionDebug.Log("Impossible de recuperer l'objet " + inObjet + " dans assetbundle graphique");
        }
        return null;
    }

    /// <summary>
    /// Instantiates ensemble_couleur under the hidden support and reads seven colours into the
    /// static list. It then pushes them to the popup and to each non-null sub-dispatcher. Without
    /// that object, the previous static list stays as it was.
    /// </summary>
    private void affichageDesNouvellesCouleursElementDansScene()
    {
        GameObject palette = recuperationAssetBundleVersionGraphique.recupGameObjectFromAssetBundle("ensemble_couleur");
        if (palette != null)
        {
            objetPaletteCouleurAssetBundleNonVisible = Instantiate(palette, supportObjetAssetBundleNonVisible.transform);
        }
        else
        {
            FonctionDebug.Log("Pas de couleur specifique dans assetbundle");
            objetPaletteCouleurAssetBundleNonVisible = null;
        }

        if (objetPaletteCouleurAssetBundleNonVisible != null)
        {
            // A new list replaces the old one, so clicChangerCouleur, which reads the static
            // field, sees this palette.
            listCouleurVersionGraphique = new List<Color>();

            // A missing child gives white (see recupCouleurSurPalette), so the list always holds
            // seven entries and the indices stay fixed.
            listCouleurVersionGraphique.Add(recupCouleurSurPalette("couleur_image_0"));
            listCouleurVersionGraphique.Add(recupCouleurSurPalette("couleur_image_1"));
            listCouleurVersionGraphique.Add(recupCouleurSurPalette("couleur_image_2"));
            listCouleurVersionGraphique.Add(recupCouleurSurPalette("couleur_image_3"));
            listCouleurVersionGraphique.Add(recupCouleurSurPalette("couleur_image_4"));
            listCouleurVersionGraphique.Add(recupCouleurSurPalette("couleur_texte_1"));
            listCouleurVersionGraphique.Add(recupCouleurSurPalette("couleur_texte_2"));

            popupChargement.appliquerCouleur(listCouleurVersionGraphique);

            for (int i = 0; i < listSousDispacheur.Count; i ++)
            {
                if (listSousDispacheur[i] != null)
                {
                    listSousDispacheur[i].appliquerCouleur(listCouleurVersionGraphique);
                }
            }
        }
    }

    /// <summary>
    /// Cleared first, so a bundle without ensemble_typo leaves no fonts, and clicChangerTypo then
    /// restores each text's default font.
    /// </summary>
    private void chargementDesTyposDeLaVersionGraphique()
    {
        listTypo.Clear();

        GameObject palette = recuperationAssetBundleVersionGraphique.recupGameObjectFromAssetBundle("ensemble_typo");
        if (palette != null)
        {
            objetPaletteTyposAssetBundleNonVisible = Instantiate(palette, supportObjetAssetBundleNonVisible.transform);
        }
        else
        {
            FonctionDebug.Log("Pas de typo specifique dans assetbundle");
            objetPaletteTyposAssetBundleNonVisible = null;
        }

        if (objetPaletteTyposAssetBundleNonVisible != null)
        {
            // Reads typo_0, typo_1 and onward, and stops at the first name with no Text font. With
            // typo_0 and typo_2 but no typo_1, only typo_0 is kept.
            Font typoRecuperesSurPalette = recupTypoSurPalette("typo_0");
            int indexTypoSurPalette = 1;
            while (typoRecuperesSurPalette != null)
            {
                listTypo.Add(typoRecuperesSurPalette);
                typoRecuperesSurPalette = recupTypoSurPalette("typo_" + indexTypoSurPalette.ToString());
                indexTypoSurPalette++;
            }
        }
    }

    /// <summary>
    /// Sets the named bundle sprite on the image; if it is missing, the current sprite stays and a
    /// log is written.
    /// </summary>
    private void recupSpriteEtAffiche(string inNomSprite, Image inImage)    
    {
        Sprite nouveauSprite = null;

        nouveauSprite = recuperationAssetBundleVersionGraphique.recupSpriteFromAssetBundle(inNomSprite);

        if (nouveauSprite != null)
        {
            inImage.sprite = nouveauSprite;
        }
        else
        {
            FonctionDebug.Log("impossible de recuperer sprite " + inNomSprite + "...");
        }        
    }

    /// <summary>
    /// Assigns the named bundle clip and plays it; if it is missing, the source keeps its clip and
    /// does not play.
    /// </summary>
    private void recupAudioClipEtLance(string inNomAudioClip, AudioSource inAudioSourceImage)
    {
        AudioClip audioClipRecup = null;

        audioClipRecup = recuperationAssetBundleVersionGraphique.recupAudioClipFromAssetBundle(inNomAudioClip);

        if (audioClipRecup != null)
        {
            inAudioSourceImage.clip = audioClipRecup;
            inAudioSourceImage.Play();
        }
        else
            FonctionDebug.Log("impossible de recuperer audio clip " + inNomAudioClip + "...");

    }

    /// <summary>
    /// Applies the named palette colour to each image in turn, keeping each image's alpha.
    /// </summary>
    private void afficheurCouleurSurListeImage(string inNomCouleur, List<Image> inlistImage)
    {
        if(inlistImage.Count > 0)
        {
            for (int i = 0; i < inlistImage.Count; i++)
            {
                recupCouleurSurPaletteEtAffiche(inNomCouleur, inlistImage[i]);
            }
        }
    }

    /// <summary>
    /// Applies the named palette colour to each text in turn, keeping each text's alpha.
    /// </summary>
    private void afficheurCouleurSurListeTextes(string inNomCouleur, List<Text> inlistTextes)
    {
        if (inlistTextes.Count > 0)
        {
            for (int i = 0; i < inlistTextes.Count; i++)
            {
                recupCouleurSurPaletteEtAffiche(inNomCouleur, inlistTextes[i]);
            }
        }
    }

    /// <summary>
    /// Copies the RGB of the named palette Image onto inImage but keeps inImage's alpha. The
    /// palette object must already be instantiated.
    /// </summary>
    private void recupCouleurSurPaletteEtAffiche(string inNomCouleur, Image inImage)
    {
        if (inImage != null)
        {
            GameObject imageAvecCouleur = objetPaletteCouleurAssetBundleNonVisible.transform.Find(inNomCouleur).gameObject;
            if (imageAvecCouleur != null)
            {
                Image imageRecup = imageAvecCouleur.GetComponent<Image>();
                if (imageRecup != null)
                {
                    inImage.color = new Color(imageRecup.color.r, imageRecup.color.g, imageRecup.color.b, inImage.color.a);
                }
            }
        }
    }

    /// <summary>
    /// Returns the named palette Image's colour, alpha included, or white if the child or its Image
    /// is missing. The palette object must exist, which the caller checks first.
    /// </summary>
    private Color recupCouleurSurPalette(string inNomCouleur)
    {
        Color couleurRecup = Color.white;
        Transform transformCouleur = objetPaletteCouleurAssetBundleNonVisible.transform.Find(inNomCouleur);
        GameObject imageAvecCouleur = transformCouleur != null ? transformCouleur.gameObject : null;
        if (imageAvecCouleur != null)
        {
            Image imageRecup = imageAvecCouleur.GetComponent<Image>();
            if (imageRecup != null)
            {
                couleurRecup = new Color(imageRecup.color.r, imageRecup.color.g, imageRecup.color.b, imageRecup.color.a);
            }
        }

        return couleurRecup;
    }

    /// <summary>
    /// Returns the font of the named palette child's Text, or null if there is none; null is the
    /// stop signal for the font loop.
    /// </summary>
    private Font recupTypoSurPalette(string inNomTypo)
    {
        Font typoRecup = null;
        Transform transformTypo = objetPaletteTyposAssetBundleNonVisible.transform.Find(inNomTypo);
        if (transformTypo != null)
        {
            Text textAvecTypo = transformTypo.gameObject.GetComponent<Text>();
            if (textAvecTypo != null)
            {
                typoRecup = textAvecTypo.font;
            }
        }
        return typoRecup;
    }

    /// <summary>
    /// Same as the Image overload, but recolours a Text and keeps the text's alpha.
    /// </summary>
    private void recupCouleurSurPaletteEtAffiche(string inNomCouleur, Text inText)
    {
        if (inText != null)
        {
            GameObject imageAvecCouleur = objetPaletteCouleurAssetBundleNonVisible.transform.Find(inNomCouleur).gameObject;
            if (imageAvecCouleur != null)
            {
                Image imageRecup = imageAvecCouleur.GetComponent<Image>();
                if (imageRecup != null)
                {
                    inText.color = new Color(imageRecup.color.r, imageRecup.color.g, imageRecup.color.b, inText.color.a);
                }
            }
        }
    }   
}

/// <summary>
/// Colours a Text and/or Image from one palette slot and passes the palette on to nested
/// sub-dispatchers; it also switches the text's font among the shared fonts.
/// </summary>
public class SousDispacheurVersionGraphique : MonoBehaviour
{
    public Text texteAffiche;
    public Image imageAffiche;
    /// <summary>
    /// Palette slot; values at or past the palette length leave colours unchanged.
    /// </summary>
    public int pointerCouleur;

    public List<SousDispacheurVersionGraphique> listSousDispacheur;

    /// <summary>
    /// Set by recupCouleur and read by clicChangerCouleur to report whether this object's text or
    /// image got a colour.
    /// </summary>
    bool couleurModifiee;

    /// <summary>
    /// Font captured in Awake and restored when a requested font index has no font.
    /// </summary>
    private Font typoParDefaut;

    private void Awake()
    {
        if(texteAffiche != null)
        {
            typoParDefaut = texteAffiche.font;
        }
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    /// <summary>
    /// A pointer other than -1 replaces pointerCouleur for good. Children are called without one,
    /// so each keeps its own slot. The text and image take the slot's RGB; the alpha comes from
    /// recupCouleur.
    /// </summary>
    public void appliquerCouleur(List<Color> inTableauCouleur, int inPointerCouleur = -1)
    {
        if(inPointerCouleur != -1)
        {
            pointerCouleur = inPointerCouleur;
        }

        if (texteAffiche != null)
        {
            if(pointerCouleur < inTableauCouleur.Count)
            {
                Color couleurAmettre = inTableauCouleur[pointerCouleur];
                texteAffiche.color = recupCouleur(inTableauCouleur, pointerCouleur);
            }
        }

        if (imageAffiche != null)
        {
            if (pointerCouleur < inTableauCouleur.Count)
            {
                Color couleurAmettre = inTableauCouleur[pointerCouleur];
                imageAffiche.color = recupCouleur(inTableauCouleur, pointerCouleur);
            }
        }

        if(listSousDispacheur != null)
        {
            for (int i = 0; i < listSousDispacheur.Count; i++)
            {
                if (listSousDispacheur[i] != null)
                {
                    listSousDispacheur[i].appliquerCouleur(inTableauCouleur);
                }
            }
        }
    }

    /// <summary>
    /// Clears the flag, applies the new slot and returns true only if this object's text or image
    /// was recoloured. It returns false, for example, when the slot is past the palette end or
    /// neither target is set.
    /// </summary>
    public bool clicChangerCouleur(int inPointerCouleur)
    {
        couleurModifiee = false;
        appliquerCouleur(DispacheurVersionGraphique.listCouleurVersionGraphique, inPointerCouleur);

        return couleurModifiee;
    }

    /// <summary>
    /// Uses the shared font at that index, or restores the Awake font and returns false when the
    /// index is past the list end, as with an empty list. texteAffiche must be set.
    /// </summary>
    public bool clicChangerTypo(int inPointerTypo)
    {
        if(inPointerTypo < DispacheurVersionGraphique.listTypo.Count)
        {
            texteAffiche.font = DispacheurVersionGraphique.listTypo[inPointerTypo];
            FonctionDebug.Log("Affichage Font " + inPointerTypo.ToString());
            return true;
        }
        else
        {
            texteAffiche.font = typoParDefaut;
            return false;
        }
    }

    /// <summary>
    /// Gives the slot's RGB with the text's alpha, or the image's alpha when there is no text, and
    /// white only when neither exists. It also marks couleurModifiee.
    /// </summary>
    private Color recupCouleur(List<Color> inTableauCouleur, int inPointerCouleur)
    {
        couleurModifiee = true;
        if (texteAffiche != null)
        {
            return new Color(inTableauCouleur[inPointerCouleur].r, inTableauCouleur[inPointerCouleur].g, inTableauCouleur[inPointerCouleur].b, texteAffiche.color.a);
        }
        else if (imageAffiche != null)
        {
            return new Color(inTableauCouleur[inPointerCouleur].r, inTableauCouleur[inPointerCouleur].g, inTableauCouleur[inPointerCouleur].b, imageAffiche.color.a);
        }

        return Color.white;
    }

}
