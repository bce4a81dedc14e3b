/*
 * Shows one form as an entry in a form-choice list and, when an unlocked entry is clicked, starts
 * a new animation built from that form. init fills the title, icon and lock state, and must run
 * before any click, because the click handler reads the stored form and the lock object's active
 * state. A click writes the chosen form and a newly built AnimationAutomate into static InfoPCA
 * fields. It then adds a PCA_InitPostCreationAnimation component and runs its coroutine with this
 * entry's dialog and loading popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class PCA_AfficheurFormulaireChoixModule : MonoBehaviour
{
    public Image                  imageModule;
    public Text                   titreFormulaire;
    public GameObject             verrou;
    private FormulaireJeu         localFormulaire;
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    void Start()
    {
    }

    void Update()
    {
    }

    public void init(FormulaireJeu inFormulaire, bool inAccessible)
    {
        this.titreFormulaire.text = inFormulaire.afficherNomFormulaire();
        localFormulaire              = inFormulaire;
        // The icon comes from a preloaded module looked up by the form ID; when no module is
        // found, or its icon name is empty, the sprite is left unchanged.
        ModuleJeu localModulePrecharge = ModuleJeu.recupModulePrechargeVsIdFormulaire(inFormulaire.ID);
        if (localModulePrecharge != null && localModulePrecharge.lienIcone != "")
        {
            this.imageModule.sprite = PieceJointeLocal.recupImageAvecNom(localModulePrecharge.lienIcone);
        }

        // The image is hidden when no sprite is set, whether none was assigned or the lookup by
        // name returned null.
        if (this.imageModule.sprite == null)
        {
            this.imageModule.gameObject.SetActive(false);
        }

        // The lock shows for inaccessible forms, and its active state is what clicSurFormulaire
        // checks to accept or ignore a click.
        this.verrou.SetActive(!inAccessible);
    }

    public void clicSurFormulaire()
    {
        if (!this.verrou.activeSelf)
        {
            InfoPCA.formulaireChoisi = localFormulaire;
            this.creationAnimation();
        }
    }

    private void creationAnimation()
    {
        //créer une animation de fonction de l'id du formulaire
        InfoPCA.animationEnCoursDeCreation               = new AnimationAutomate();
        InfoPCA.animationEnCoursDeCreation.nom           = InfoPCA.formulaireChoisi.nomJeuDefaut;
        InfoPCA.animationEnCoursDeCreation.idEditeur     = Utilisateur.utilisateurActuel.ID;
        // The animation is tied to the current group only when that group has exclusive content;
        // otherwise -1 is stored as the group ID.
        if (Groupement.groupementActuel != null && Groupement.groupementActuel.exclusiviteContenus){
            InfoPCA.animationEnCoursDeCreation.idGroupement  = Groupement.groupementActuel.ID;
        } else {
            InfoPCA.animationEnCoursDeCreation.idGroupement = -1;
        }
        
        InfoPCA.animationEnCoursDeCreation.idFormulaire  = InfoPCA.formulaireChoisi.ID;
        // Minimum and maximum duration both start at the form's default time.
        InfoPCA.animationEnCoursDeCreation.dureeMin      = InfoPCA.formulaireChoisi.tempsDefaut;
        InfoPCA.animationEnCoursDeCreation.dureeMax      = InfoPCA.formulaireChoisi.tempsDefaut;
        InfoPCA.animationEnCoursDeCreation.difficulte    = InfoPCA.formulaireChoisi.difficulteDefaut;

        //on recupère les données du formulaire utilisé puis on launch
        PCA_InitPostCreationAnimation recupDonneesFormulaire = gameObject.AddComponent<PCA_InitPostCreationAnimation>();
        // The coroutine is started by this MonoBehaviour, so Unity stops it if this entry is
        // destroyed or deactivated.
        StartCoroutine(recupDonneesFormulaire.recupDonnesFormulaireAdataptionAutomate(this.dialog, this.popupChargement));
    }
}
