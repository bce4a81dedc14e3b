using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Advanced-search panel. It rebuilds the difficulty and module buttons from the chosen tags, and
/// each click adds one tag and may swap out another.
/// </summary>
public class Ca_TagRecherchesAvances : MonoBehaviour
{

    public GameObject boutonVosCreation;

    public Ca_AfficheurTagRecherchesAvances boutonJeuxDuMoment;
    public Ca_AfficheurTagRecherchesAvances boutonJeuxMusicaux;
    public List<Ca_AfficheurTagRecherchesAvances> boutonsDifficulte;

    public Ca_AfficheurTagRecherchesAvances boutonModule;

    #region module

    public GameObject supportBoutonModule;
    public RectTransform rectTransformScrollModule;
    public GridLayoutGroup gridLayoutGroupModule;
    private List<GameObject> listAfficheurBoutonModule = new List<GameObject>();

    #endregion

    // reference au script de recherche par tag pour le refresh des tag selectionnable
    public Ca_RechercheAnimationParTheme scriptRechecheParTheme;

    void Awake()
    {
        // The module button is only a template for the clones made in
        // afficherUnNouveauBoutonModule. Each clone is switched on, so the template stays hidden
        // and out of the grid.
        boutonModule.gameObject.SetActive(false);
    }

    void Start()
    {
        
    } // fin de la fonction Start()

    // Update is called once per frame
    void Update()
    {
        
    } // fin de la fonction Update

    public void clicVoirMesCreations()
    {
        // on indique qu'on viens des creations
        InfoCA.dansHistorique = true;

        // permet de forcer le refresh pour les creations
        EspaceAnimationHorsLigne.afficherAnimationDejaTelechargee = false;
        SceneControllerLauncher.loadByName("Ca_Catalogue");

    } // fin de la fonction clicVoirMesCreations

    public void initMaj()
    {
        // vu qu'on a que deux tag du moment il faut retirer un tag et pas les autres
        boutonJeuxDuMoment.init("Jeux du moment", "");
        boutonJeuxMusicaux.init("Jeux musicaux", "");

        // Only the first difficulty found among the chosen tags is kept. Every difficulty button
        // gets it as the tag to remove, so picking a difficulty replaces the current one instead
        // of stacking.
        string enleverTag = "";
        for (int i=0; i<AnimationAutomate.difficultePossible.Length; i++)
        {
            if (Ca_RechercheAnimationParTheme.tagActuellementChoisi.Contains(AnimationAutomate.difficultePossible[i]))
            {
                enleverTag = AnimationAutomate.difficultePossible[i];
                break;
            }
        } // fin de la boucle sur les difficulte

        // pour les niveau de difficulte on affiche tous et on retire celui en cours s'il existe
        for (int i=0; i<AnimationAutomate.difficultePossible.Length && i<boutonsDifficulte.Count; i++)
        {
            boutonsDifficulte[i].init(AnimationAutomate.difficultePossible[i], enleverTag);
        } // fin de la boucle sur les tags de difficulte

        #region module

        // Stays empty when no module is chosen. Clicking a module button then only adds its tag.
        string enleverModule = "";
        // on regarde si on a un module choisi
        for(int i = 0; i< ModuleJeu.listPreCharge.Count; i++)
        {
            if (Ca_RechercheAnimationParTheme.tagActuellementChoisi.Contains(ModuleJeu.listPreCharge[i].nom))
            {
                enleverModule = ModuleJeu.listPreCharge[i].nom;
                break;
            }
        } // fin de la boucle si sur chaque module precharge

        // on detruit les boutons des anciens modules pour les refresh
        detruireTousLesBoutonsModule();

        // on affiche chaque module
        for(int i = 0; i< ModuleJeu.listPreCharge.Count; i++)
        {
            // Only modules that are both active and public get a button. enleverModule may still
            // name a chosen module that is not shown.
            if (ModuleJeu.listPreCharge[i].actif && ModuleJeu.listPreCharge[i].isPublic)
            {
                afficherUnNouveauBoutonModule(ModuleJeu.listPreCharge[i].nom, enleverModule, PieceJointeLocal.recupImageAvecNom(ModuleJeu.listPreCharge[i].lienIcone));
            }
        } // fin de la boucle sur chaque module


        //on redimensionne
        gridLayoutGroupModule.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollModule, gridLayoutGroupModule, listAfficheurBoutonModule.Count, true);

        #endregion

    } // fin de la fonction initMaj

    #region fonction de gestion bouton module

    // fonction utilisee lorsqu'on doit refresh les module
    private void detruireTousLesBoutonsModule()
    {
        for(int i=0; i < listAfficheurBoutonModule.Count; i++)
        {
            Destroy(listAfficheurBoutonModule[i]);
        }
        // Destroy only takes effect at the end of the frame. Clearing the list now keeps the count
        // used for sizing limited to the new buttons.
        listAfficheurBoutonModule.Clear();
    } // fin de la fonction detruireTousBoutonModule

    private void afficherUnNouveauBoutonModule(string inTagAajouter, string inTagAretirer, Sprite inSprite)
    {
        GameObject tempoModule = Instantiate(boutonModule.gameObject, supportBoutonModule.transform);
        tempoModule.SetActive(true);
        tempoModule.GetComponent<Ca_AfficheurTagRecherchesAvances>().init(inTagAajouter, inTagAretirer, inSprite);
        listAfficheurBoutonModule.Add(tempoModule);
    } // fin de la fonction afficherUnNouveauBoutonModule

    #endregion

    // on veut le clique sur le bouton mois qu'on desire ajouter a un tag du moment
    public void clicTag(string inTagAajouter, string inTagAretirer)
    {
        // An empty inTagAretirer means nothing is swapped out, and the selectable tags are not
        // recomputed.
        Ca_RechercheAnimationParTheme.tagActuellementChoisi.Add (inTagAajouter);
        //laisser ajouter tous les tag mais retirer seulement un
        if (inTagAretirer != "")
        {
            Ca_RechercheAnimationParTheme.tagActuellementChoisi.Remove(inTagAretirer);
            // on fait un refresh sur les tag selectionnable
            scriptRechecheParTheme.majTagSelectionnable();
        }
        scriptRechecheParTheme.majSuiteChoixTag();
    } // fin de la fonction clicTag

} // fin de la class Ca_TagRecherchesAvances
