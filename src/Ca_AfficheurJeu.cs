/*
 * Fills one catalogue tile for an AnimationAutomate. initAnimationTexte must run first: it stores
 * the animation that every other method reads, shows the name as text only, and sets the module
 * icon, form name, banner, time estimate, difficulty and downloaded flag. The game image is
 * applied later, either from the local attachment cache through afficheImagePrecharge or through
 * the coroutine litEtAfficheImageAnim, which loads it from the device or the server and then
 * caches it. Both paths end in afficheImageAnim, which swaps the text-only name for the name shown
 * over the image. Click handlers open the detail sheet or the expiry dialog, or delete the offline
 * copy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Ca_AfficheurJeu : MonoBehaviour
{
    public AnimationAutomate animationAutomate;
    public GameObject panelAnimationDejaTelechargee;
    public GameObject boutonSupprimerAnimation;
    public Image imageJeu;
    public Text texteAvecImage;
    public Text texteSansImage;
    public Image imageModule;
    public Text nomFormulaire;
    public Text afficheNbrMinutes;
    public Text afficheDifficulte;
    public Image affichageIconeDifficulte;
    public Sprite[] iconeFacileAdifficile;
    public GameObject bandeauNouveaute;
    public GameObject bandeauEssai;
    public GameObject bandeauDejaJoue;
    public Text textEssai;
    public Text textNouveaute;
    public Text textDejaJoue;
    public Image imageGroupement;
    public Ca_AfficheurDetailAnimation afficheurFicheTechnique;

    FormulaireJeu formulaire;
    ModuleJeu module;
    public DialogueModaleLauncher Dialog;

    void Awake()
    {
        // Hidden from the start so that only afficherFlagDejaTelecharge can turn them on once an
        // animation is known.
        panelAnimationDejaTelechargee.SetActive(false);
        boutonSupprimerAnimation.SetActive(false);
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void initAnimationTexte(AnimationAutomate inAnimation)
    {
        animationAutomate = inAnimation;
        texteAvecImage.enabled = false;
        imageModule.gameObject.SetActive(false);
        // A clear colour keeps the empty image invisible until afficheImageAnim sets it to white,
        // so the text-only label stands alone meanwhile.
        imageJeu.color = Color.clear;

        texteSansImage.text = inAnimation.nom;

        afficheModuleDeJeu();

        // The preloaded form for idFormulaire is expected to exist, because its nomModule is read
        // with no null check.
        formulaire = FormulaireJeu.recupFormulairePrecharge(animationAutomate.idFormulaire);
        nomFormulaire.text = formulaire.nomModule;

        afficherBandeauNouveaute();

        afficheNbrMinutes.text = animationAutomate.recupHestimationTemps();

        // One bounds test guards two arrays, so iconeFacileAdifficile needs at least as many
        // sprites as difficultePossible has labels. For example, difficulte 1 shows label 1 and
        // icon 1, while -1 or any value past the end shows "-" with no icon.
        if (animationAutomate.difficulte >= 0 && animationAutomate.difficulte < AnimationAutomate.difficultePossible.Length)
        {
            afficheDifficulte.text = AnimationAutomate.difficultePossible[animationAutomate.difficulte];
            affichageIconeDifficulte.sprite = iconeFacileAdifficile[animationAutomate.difficulte];
        }
        else
        {
            afficheDifficulte.text = "-";
            affichageIconeDifficulte.sprite = null;
        }

        afficherFlagDejaTelecharge();

    }

    public void afficherFlagDejaTelecharge()
    {
        // The tile counts as downloaded when its ID is found in the offline list, and the delete
        // button follows the same state.
        if (AnimationAutomate.recupAnimationDansListeAnimationVsId(animationAutomate.ID, EspaceAnimationHorsLigne.listAnimationDejaTelechargee) != null)
        {
            panelAnimationDejaTelechargee.SetActive(true);
            boutonSupprimerAnimation.SetActive(true);
        }
        else
        {
            panelAnimationDejaTelechargee.SetActive(false);
            boutonSupprimerAnimation.SetActive(false);
        }
    }

    /// <summary>
    /// The else-if chain turns on at most one banner: already played, group trial, not accessible,
    /// then recent creation. Culture générale mode then hides them all.
    /// </summary>
    void afficherBandeauNouveaute()
    {
        DateFiltre aujourdhui = new DateFiltre();
        aujourdhui.mettreAaujourdhui(0);
        string dateDerniereUtilisation = "";
        // In states 12 and 13 the history is not read, so the date stays empty and the "already
        // played" banner cannot appear.
        if (!animationAutomate.isEtat(12) && !animationAutomate.isEtat(13))
        {
            dateDerniereUtilisation = HistoriqueUtilisation.recupereDateDerniereUtilisation(animationAutomate.ID, true);
        }

        // Every banner is reset first so that only the branch chosen below can turn one on.
        bandeauNouveaute.SetActive(false);
        bandeauEssai.SetActive(false);
        if (bandeauDejaJoue != null)
        {
            bandeauDejaJoue.SetActive(false);
        }

        // The "already played" banner needs both a last-use date and isAccessible(1000).
        if (dateDerniereUtilisation != "" && animationAutomate.isAccessible(1000))
        {
            if (bandeauDejaJoue != null)
            {
                bandeauDejaJoue.SetActive(true);
            }
            textDejaJoue.text = dateDerniereUtilisation;
        }
        else if (animationAutomate.idGroupement != -1 && (Groupement.groupementActuel != null))
        {
                // The group banner shows the group image when one is loaded, otherwise the group
                // name. An animation that is not accessible overrides both with "TEST GROUPE" and
                // no image.
                bandeauEssai.SetActive(true);
                if (InfoMC.imageGroupementActuel != null)
                {
                    imageGroupement.gameObject.SetActive(true);
                    imageGroupement.sprite = InfoMC.imageGroupementActuel;
                    textEssai.text = "";
                }
                else
                {
                    textEssai.text = Groupement.groupementActuel.nom;
                    imageGroupement.gameObject.SetActive(false);
                }
                if (!animationAutomate.isAccessible(1000))
                {
                    imageGroupement.gameObject.SetActive(false);
                    textEssai.text = "TEST GROUPE";
                }
        }
        else if (!animationAutomate.isAccessible(1000))
        {
            // An inaccessible animation outside a group shows its state text in the trial banner.
            bandeauEssai.SetActive(true);
            textEssai.text = animationAutomate.recupEtatTexte();
            imageGroupement.gameObject.SetActive(false);
        }
        else if ((System.Math.Abs(aujourdhui.mois - animationAutomate.dateCreation.mois) <= 1 && aujourdhui.annee - animationAutomate.dateCreation.annee == 0)
        || (aujourdhui.mois == 1 && animationAutomate.dateCreation.mois == 12 && aujourdhui.annee - animationAutomate.dateCreation.annee == 1))
        {
            // The outer test keeps dates in the same year within one month, or December to
            // January. The inner test requires either the same month within 15 days or the next
            // month with jour+31-creation.jour ≤ 15. For example, created 25 March and viewed 5
            // April gives 5+31-25=11, so the banner shows. Created 10 March and viewed 28 March
            // gives 18, so it does not. A creation date one month later passes the outer test but
            // fails the inner one.
            if ((aujourdhui.mois - animationAutomate.dateCreation.mois == 0 && System.Math.Abs(aujourdhui.jour - animationAutomate.dateCreation.jour) <= 15)
            || ((aujourdhui.mois == animationAutomate.dateCreation.mois + 1 || (aujourdhui.mois == 1 && animationAutomate.dateCreation.mois == 12)) && aujourdhui.jour + 31 - animationAutomate.dateCreation.jour <= 15))
            {
                bandeauNouveaute.SetActive(true);
            }
        }

        // Culture générale mode overrides whatever the chain above chose.
        if (AffichageEspaceCultureGenerale.afficherAnimationCultureGenerale == true)
        {
            bandeauNouveaute.SetActive(false);
            bandeauEssai.SetActive(false);
            if (bandeauDejaJoue != null)
            {
                bandeauDejaJoue.SetActive(false);
            }
        }
    }

    void afficheModuleDeJeu()
    {
        // The icon comes from the local attachment cache under module.lienIcone. When no module
        // matches the form, the icon is hidden.
        module = ModuleJeu.recupModulePrechargeVsIdFormulaire(animationAutomate.idFormulaire);

        if (module != null)
        {
            imageModule.sprite = PieceJointeLocal.recupImageAvecNom(module.lienIcone);
            imageModule.gameObject.SetActive(true);
        }
        else
        {
            imageModule.gameObject.SetActive(false);
        }

    }

    public IEnumerator litEtAfficheImageAnim()
    {
        // Nothing is done when a sprite is already set or there is no icon link, so repeated calls
        // add no further ChargementImage component.
        if (imageJeu.sprite == null && animationAutomate.lienIcone != "")
        {
            // Mise en place script coroutine chargement image
            ChargementImage scriptChargementImage = gameObject.AddComponent<ChargementImage>() as ChargementImage;

            // HORS LIGNE
            if (InfoMC.sessionHorsLigne)
            {
                // Offline, the icon is read from the animation's save folder on the device.
                scriptChargementImage.chargementImageSurDevice(TelechargementAnimation.recupNomDossierEnregistrement(animationAutomate), animationAutomate.lienIcone, null, null);
            }

            // EN LIGNE
            else
            {
                // Online, the coroutine is awaited so that spriteRecuperee is filled before it is
                // displayed and cached.
                yield return StartCoroutine(scriptChargementImage.chargementImageEnLigne("upload/Image/AnimationAuto/", animationAutomate.lienIcone, null, null));
            }

            // affichage
            afficheImageAnim(scriptChargementImage.spriteRecuperee);

            // enregistrement en local
            PieceJointeLocal.ajouterPieceJointe(animationAutomate.lienIcone, imageJeu.sprite, false);
        }
    }

    public void afficheImagePrecharge()
    {
        // Reads the sprite under the same lienIcone key that litEtAfficheImageAnim stores it
        // under.
        afficheImageAnim(PieceJointeLocal.recupImageAvecNom(animationAutomate.lienIcone));
    }

    /// <summary>
    /// Setting the colour to white makes the image visible. The name moves from the text-only label
    /// to the label over the image.
    /// </summary>
    void afficheImageAnim(Sprite inSprite)
    {
        imageJeu.sprite = inSprite;
        imageJeu.color = Color.white;
        texteSansImage.enabled = false;
        texteAvecImage.text = animationAutomate.nom;
        texteAvecImage.enabled = true;
    }

    public void clicVoirDetail()
    {
        // The module sprite is passed along so the detail sheet reuses the icon already loaded.
        afficheurFicheTechnique.init(animationAutomate, imageModule.sprite);
    }

    public void clicVerrou()
    {
        Dialog.ouvrirMessageDexpiration();
    }

    /// <summary>
    /// Removes the offline copy. Online, the pending downloads are resumed and the user is offered
    /// a rating. In the "already downloaded" view the tile is destroyed because it no longer
    /// belongs there; otherwise the flag is refreshed, which hides the panel and the button.
    /// </summary>
    public void clicSupprimerAnimation()
    {
        FonctionDebug.Log("Suppression animation : " + animationAutomate.ID.ToString());
        EspaceAnimationHorsLigne.supprimerAnimationDejaTelechargee(animationAutomate.ID);

        if (!InfoMC.sessionHorsLigne)
        {
            afficheurFicheTechnique.telechargementAnimation.lancerTelechargementAnimationEnAttente();
            StartCoroutine(afficheurFicheTechnique.scriptEditerNoteCommentaire.proposerDeMettreNoteSurSuppressionJeu(animationAutomate));
        }

        if (EspaceAnimationHorsLigne.afficherAnimationDejaTelechargee)
        {
            Destroy(gameObject);
        }
        else
        {
            afficherFlagDejaTelecharge();
        }
    }

}
