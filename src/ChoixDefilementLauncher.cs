/*
 * A carousel that shows a list of choices around the selected one, with its name, its description
 * and a greyed cover for choices the user's level does not reach. Each init overload turns its
 * source objects (forms, graphic versions, game modules or animation types) into
 * ObjetDefilementLauncher entries, sets the selected index and redraws. clicSuivant and
 * clicPrecedant move the index within the list and redraw. recupModuleJeu and recupTypeAnimation
 * return the source object of the selected entry, and nettoyageMemoire destroys the sprites held
 * by the entries and the image slots.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChoixDefilementLauncher : MonoBehaviour
{
    /// <summary>
    /// Built by init from the source list; choix indexes into it.
    /// </summary>
    private List<ObjetDefilementLauncher> listObjetDefilement = new List<ObjetDefilementLauncher>(); // contient la liste des boites d'accueil du jukeBox

    public Text textAvecImage; // texte À SÉLECTIONNER : qui s'affiche quand il y a une image
    public Text textSansImage; // texte À SÉLECTIONNER : qui s'affiche quand il n'y a PAS d'image
    public Text textDescription; // texte du groupe : description de ce qu'il y a dessus

    /// <summary>
    /// Slot i shows entry choix - 2 + i, so with five slots the middle one (index 2) holds the
    /// selected entry.
    /// </summary>
    public Image[] imageAffichees; // les 5 images qui défilent
    public GameObject boutonSuivant; // bouton pour aller vers la droite
    public GameObject boutonPrecedant; // bouton pour aller vers la gauche
    public Sprite imageDefaut;
    public GameObject choixGrise;

    public bool afficherImage; // indique si on doit vraiment afficher l'image
    public bool afficherNom; // indique si on doit vraiment afficher le nom
    public bool afficherDescription; // indique si on doit vraiment afficher la description du choix

    /// <summary>
    /// Index of the selected entry in listObjetDefilement; the click handlers keep it between 0 and
    /// Count - 1.
    /// </summary>
    private int choix; // position du capteur actuellement


    // Start is called before the first frame update
    private void Awake()
    {
        // Arrow buttons start hidden; afficherDefilement shows them once a list has been given.
        boutonSuivant.SetActive(false);
        boutonPrecedant.SetActive(false);
    }
    void Start()
    {
        
    }
    // Update is called once per frame
    void Update()
    {}

    /// <summary>
    /// Builds one entry per form, in list order, then draws the carousel around inChoix.
    /// </summary>
    public void init(List<FormulaireJeu> inListFormulaire, int inChoix)
    {
        choix = inChoix;
        for (int i = 0; i < inListFormulaire.Count; i++)
        {
            listObjetDefilement.Add(obtenirObjetDefilement(inListFormulaire[i]));
        }
        afficherDefilement();
    }

    public void init(List<VersionGraphique> inListVgraphique, int inChoix)
    {
        choix = inChoix;
        listObjetDefilement.Clear();
        for (int i = 0; i < inListVgraphique.Count; i++)
        {
            listObjetDefilement.Add(obtenirObjetDefilement(inListVgraphique[i]));
        }
        afficherDefilement();
    }

    /// <summary>
    /// With a single graphic version the selection is forced to 0, so it sits in the middle slot.
    /// </summary>
    public void init(VersionGraphique inVgraphique)
    {
        choix = 0;
        listObjetDefilement.Clear();
        listObjetDefilement.Add(obtenirObjetDefilement(inVgraphique));
        afficherDefilement();
    }

    public void init(List<ModuleJeu> inListModule, int inChoix)
    {
        choix = inChoix;
        listObjetDefilement.Clear();
        for (int i = 0; i < inListModule.Count; i++)
        {
            listObjetDefilement.Add(obtenirObjetDefilement(inListModule[i]));
        }
        afficherDefilement();
    }

    public void init(List<TypeAnimation> inListTypeAnimation, int inChoix)
    {
        choix = inChoix;
        listObjetDefilement.Clear();
        for (int i = 0; i < inListTypeAnimation.Count; i++)
        {
            listObjetDefilement.Add(obtenirObjetDefilement(inListTypeAnimation[i]));
        }
        afficherDefilement();
    }

    public int recupChoix() { return choix; }

    /// <summary>
    /// Returns null on an empty list. Otherwise it returns the module of the selected entry, which
    /// is null unless the list came from the ModuleJeu overload.
    /// </summary>
    public ModuleJeu recupModuleJeu()
    {
        if (listObjetDefilement.Count == 0)
        {
            return null;
        }
        return listObjetDefilement[choix].moduleJeu;
    }

    /// <summary>
    /// Returns null on an empty list. Otherwise it returns the animation type of the selected
    /// entry, which is set only by the TypeAnimation overload.
    /// </summary>
    public TypeAnimation recupTypeAnimation()
    {
        if (listObjetDefilement.Count == 0)
        {
            return null;
        }
        return listObjetDefilement[choix].typeAnimation;
    }

    /// <summary>
    /// Destroys the sprites of every entry and every display slot, then asks Unity to unload unused
    /// assets and run a garbage collection. A new init is needed before the carousel can be drawn
    /// again with images.
    /// </summary>
    public void nettoyageMemoire()
    {
        for (int i = 0; i < listObjetDefilement.Count; i++)
        {
            if (listObjetDefilement[i].image != null)
            {
                DestroyImmediate(listObjetDefilement[i].image);
            }
        }
        for (int i = 0; i < imageAffichees.Length; i++)
        {
            if (imageAffichees[i].sprite != null)
            {
                DestroyImmediate(imageAffichees[i].sprite);
            }
        }
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }


    private ObjetDefilementLauncher obtenirObjetDefilement(FormulaireJeu inFormulaire)
    {
        ObjetDefilementLauncher nouvObj = new ObjetDefilementLauncher();
        // The icon comes from the preloaded module linked to this form's ID. With no module or an
        // empty icon link, the entry keeps a null image and the default sprite is drawn.
        ModuleJeu leModule = ModuleJeu.recupModulePrechargeVsIdFormulaire(inFormulaire.ID);
        if (leModule != null && leModule.lienIcone != "")
        {
            nouvObj.image = PieceJointeLocal.recupImageAvecNom(leModule.lienIcone);
        }
        nouvObj.nom = inFormulaire.afficherNomFormulaire();
        nouvObj.description = inFormulaire.description;
        // An entry is accessible when the user's level is at least the form's required level. For
        // example, a payant user (1000) can open a form at level 300 but not one at 12000.
        if(InfoEU.espaceUtilisateur.niveauUtilisateur >= inFormulaire.niveauUtilisateur)
        {
            nouvObj.accessible = true;
        }
        else
        {
            nouvObj.accessible = false;
        }
        return nouvObj;
    }

    private ObjetDefilementLauncher obtenirObjetDefilement(VersionGraphique inVgraphique)
    {
        ObjetDefilementLauncher nouvObj = new ObjetDefilementLauncher();
        nouvObj = new ObjetDefilementLauncher();
        nouvObj.nom = inVgraphique.nom;
        // Graphic versions carry no level and no image, so they are always accessible and drawn
        // with the default sprite.
        nouvObj.accessible = true;
        return nouvObj;
    }

    private ObjetDefilementLauncher obtenirObjetDefilement(ModuleJeu inModule)
    {
        ObjetDefilementLauncher nouvObj = new ObjetDefilementLauncher();
        // Keeps the module so that recupModuleJeu can return it while this entry is selected.
        nouvObj.moduleJeu = inModule;
        nouvObj.image = PieceJointeLocal.recupImageAvecNom(inModule.lienIcone);
        nouvObj.nom = inModule.nom;
        nouvObj.description = inModule.description;
        if (InfoEU.espaceUtilisateur.niveauUtilisateur >= inModule.niveauUtilisateur)
        {
            nouvObj.accessible = true;
        }
        else
        {
            nouvObj.accessible = false;
        }
        return nouvObj;
    }

    private ObjetDefilementLauncher obtenirObjetDefilement(TypeAnimation inTypeAnimation)
    {
        ObjetDefilementLauncher nouvObj = new ObjetDefilementLauncher();
        // Keeps the animation type for recupTypeAnimation; entries of this kind carry no image.
        nouvObj.typeAnimation = inTypeAnimation;
        nouvObj.nom = inTypeAnimation.nom;
        nouvObj.description = inTypeAnimation.description;
        if (InfoEU.espaceUtilisateur.niveauUtilisateur >= inTypeAnimation.niveauUtilisateur)
        {
            nouvObj.accessible = true;
        }
        else
        {
            nouvObj.accessible = false;
        }
        return nouvObj;
    }


    // affiche 5 objet à l'écran, celui du milieu est forcément èelui actuellement sélectionné
    private void afficherDefilement()
    {
        // Example: with choix = 0, debut is -2, so slots 0 and 1 fall before the list and are
        // hidden, and the selected entry lands in slot 2.
        int debut = choix - 2;

        // affichage des images
        for (int i = 0; i < imageAffichees.Length; i++)
        {
            // Slots past either end of the list hide their parent object instead of showing an
            // empty frame.
            if (debut + i >= 0 && debut + i < listObjetDefilement.Count)
            {
                if (afficherImage && listObjetDefilement[debut + i].image != null)
                {
                    imageAffichees[i].sprite = listObjetDefilement[debut + i].image;
                }
                else
                {
                    imageAffichees[i].sprite = imageDefaut;
                }
                imageAffichees[i].transform.parent.gameObject.SetActive(true);
            }
            else
            {
                imageAffichees[i].transform.parent.gameObject.SetActive(false);
            }

        }

        if (afficherNom)
        {
            // The name goes in the text laid out for an image only when an image is really shown
            // for the selected entry. Otherwise the image-less text is used, so exactly one of the
            // two is visible.
            if (afficherImage && listObjetDefilement[choix].image != null)
            {
                textAvecImage.text = listObjetDefilement[choix].nom;
                textAvecImage.gameObject.SetActive(true);
                textSansImage.gameObject.SetActive(false);
            }
            else
            {
                textSansImage.text = listObjetDefilement[choix].nom;
                textSansImage.gameObject.SetActive(true);
                textAvecImage.gameObject.SetActive(false);
            }
        }
        else
        {
            textSansImage.gameObject.SetActive(false);
            textAvecImage.gameObject.SetActive(false);
        }

        
        if (afficherDescription)
        {
            textDescription.text = listObjetDefilement[choix].description;
            textDescription.gameObject.SetActive(true);
        }
        else
        {
            textDescription.gameObject.SetActive(false);
        }


        // Previous is hidden on the first entry and next on the last; with a single entry both are
        // hidden.
        if (choix <= 0)
        {
            boutonPrecedant.SetActive(false);
        }
        else
        {
            boutonPrecedant.SetActive(true);
        }
        if (choix >= listObjetDefilement.Count - 1)
        {
            boutonSuivant.SetActive(false);
        }
        else
        {
            boutonSuivant.SetActive(true);
        }
        // choixGrise is optional; when set, it covers the selection whenever the user's level is
        // too low for it.
        if (choixGrise != null )
        {
            if(listObjetDefilement[choix].accessible == true)
            {
                choixGrise.SetActive(false);
            }
            else
            {
                choixGrise.SetActive(true);
            }
        }
    }

    public void clicSuivant()
    {
        // Moves stop at the ends of the list; the carousel is redrawn even when the index did not
        // change.
        if (choix < listObjetDefilement.Count - 1)
        {
            choix += 1;
        }
        afficherDefilement();
    }

    public void clicPrecedant()
    {
        if (choix > 0)
        {
            choix -= 1;
        }
        afficherDefilement();
    }
}

/// <summary>
/// Display data for one carousel entry. At most one of moduleJeu or typeAnimation is set, depending
/// on the init overload that built it, and accessible defaults to false.
/// </summary>
public class ObjetDefilementLauncher {
    public Sprite image;
    public string nom;
    public string description;
    public ModuleJeu moduleJeu; // informations lors d'un switch vers un module de jeu
    public TypeAnimation typeAnimation; // informations lors d'un switch vers une animation
    public bool accessible;

    public ObjetDefilementLauncher()
    {
        image = null;
        nom = "";
        description = "";
    }

}
