using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tag search bar of the catalogue. It holds the chosen tags, draws one display per tag and
/// refilters the catalogue after every change.
/// </summary>
public class Ca_RechercheAnimationParTheme : MonoBehaviour
{

    #region variable gameObject unity

    public GameObject boutonRetourCatalogue;

    public GameObject ensembleEntreeTag;

    public GameObject messageAvantEntreTag;

    public InputField entreeRechercheTags;
    public Ca_PopupAutoCompletionTagRecherche scriptPopupAutoCompletion;

    public GameObject afficheurTagSelectionne;
    public GameObject supportAfficheurTagSelectionne;
    public List<GameObject> listAfficheurTagsSelectionne;

    public GameObject boutonRechercheAvancee;
    public Ca_TagRecherchesAvances scriptRechercheAvance;


    #endregion

    // la liste des tag actuellement selectionné
    public static List<string> tagActuellementChoisi = new List<string>();

    // référence au script du catalogue
    public Ca_Catalogue scriptCatalogue;

    // référence au script du nuage d'animation
    public Ca_NuageDeTheme scriptNuageTheme;

    /// <summary>
    /// Start state: only the prompt shows. afficheurTagSelectionne is a template for the chosen-tag
    /// displays.
    /// </summary>
    void Awake()
    {
        messageAvantEntreTag.SetActive(true);
        entreeRechercheTags.gameObject.SetActive(false);
        scriptPopupAutoCompletion.gameObject.SetActive(false);
        scriptRechercheAvance.gameObject.SetActive(false);
        afficheurTagSelectionne.SetActive(false);
    } // fin de la fonction Awake()

    void Start()
    {
        
    } // fin de la fonction Start()

    // Update is called once per frame
    void Update()
    {
        
    } // fin de la fonction Update()

    #region single player

    // on ajuste le mode en tant que single player sans recherche avance
    public void modeSansRecherche()
    {
        // tagActuellementChoisi is static and survives scene loads, so this mode clears it
        // explicitly.
        tagActuellementChoisi.Clear();

        ensembleEntreeTag.SetActive(false);
        scriptPopupAutoCompletion.gameObject.SetActive(false);
        scriptRechercheAvance.gameObject.SetActive(false);
        boutonRechercheAvancee.SetActive(false);
        // The back button only shows when the screen was opened from the creations view.
        if (InfoCA.dansHistorique)
        {
            boutonRetourCatalogue.SetActive(true);
        }
        else
        {
            boutonRetourCatalogue.SetActive(false);
        }
    } // fin de la fonction modeSansRecherche()

    // ajuste le mode en tant que recherche localisee
    public void modeAvecRecherche()
    {
        // on active l'ensemble pour l'utilisation de l'entree de tag
        ensembleEntreeTag.SetActive(true);

        boutonRechercheAvancee.SetActive(true);

        // pas de retour catalogue
        boutonRetourCatalogue.SetActive(false);

    } // fin de la fonction modeAvecRecherche()


    public void clicRetourCatalogueDansMesCreations()
    {
        // The flag is reset before reloading so the catalogue opens in search mode. The two false
        // flags force its lists to refresh.
        InfoCA.dansHistorique = false;

        // permet de forcer le refresh pour les creations
        EspaceAnimationHorsLigne.afficherAnimationDejaTelechargee = false;
        AffichageEspaceCultureGenerale.afficherAnimationCultureGenerale = false;
        SceneControllerLauncher.loadByName("Ca_Catalogue");

    } // fin de la fonction clicMesCreationSansRecherche

    #endregion

    #region recherche par tags

    // fonction appeler si on clique sur la zone de l'entree de tag
    public void clicEntreeTag()
    {
        entreeRechercheTags.gameObject.SetActive(true);
        entreeRechercheTags.text = "";

        // A large index puts the field last among its siblings, so it draws above them.
        entreeRechercheTags.gameObject.transform.SetSiblingIndex(1000);
        entreeRechercheTags.Select();

        // on cache le message d'entre tag
        messageAvantEntreTag.SetActive(false);

        // on affiche aussi l'aide a l'entre de tag
        scriptPopupAutoCompletion.gameObject.SetActive(true);
        scriptPopupAutoCompletion.updateEntreeTag();

    } // fin de la fonction clicEntreeTag

    // on met à jour les tags selectionnables
    public void majTagSelectionnable()
    {
        
        TagRechercheCatalogue.majListTagCliquableVsTagChoisi(tagActuellementChoisi, TagRechercheCatalogue.listTagDispoSelectionnable);
        FonctionDebug.Log("Nb tag dispo apres maj : " + TagRechercheCatalogue.listTagDispoSelectionnable.Count.ToString());
    } // fin de la fonction majDernierTagChoisi

    // fonction de maj de la suite du tag choisi
    public void majSuiteChoixTag()
    {
        // The old displays are destroyed before new ones are drawn, so each chosen tag shows once.
        destructionAncienAfficheur();

        scriptRechercheAvance.gameObject.SetActive(false);

        // on affiche les nouveau
        for (int i = 0; i < tagActuellementChoisi.Count; i++)
        {
            TagRechercheCatalogue tagRechercheTempo = TagRechercheCatalogue.recupTagRechercheVsNom(tagActuellementChoisi[i], TagRechercheCatalogue.listTagDispoSelectionnable);
            if (tagRechercheTempo != null)
            {
                afficherTagChoisi(tagRechercheTempo);
            }
            else
            {
                // A chosen tag missing from the selectable list gets a new entry with count 1. The
                // list built by majListTagCliquableVsTagChoisi excludes chosen tags.
                tagRechercheTempo = new TagRechercheCatalogue();
                tagRechercheTempo.nomTag = tagActuellementChoisi[i];
                tagRechercheTempo.nombreAnimation = 1;
                afficherTagChoisi(tagRechercheTempo);
            }
        } // fin de la boucle pour chaque tag choisi

        // on verifie si on doit reafficher le message d'invitation à faire le choix des tags
        if (tagActuellementChoisi.Count == 0)
        {
            //on reaffiche le message
            messageAvantEntreTag.SetActive(true);
        }
        else
        {
            // on cache le message
            messageAvantEntreTag.SetActive(false);
        }

        // on indique de virer l'entre de tag
        entreeRechercheTags.gameObject.SetActive(false);
        // on cache l'aide a la redaction
        scriptPopupAutoCompletion.gameObject.SetActive(false);
        //fin du  mode edition de tag
        entreeRechercheTags.text = "";

        // on avance le catalogue à la premiere page
        scriptCatalogue.numPageActuelle = 0;
        // on indique au catalogue d'afficher un/plusieurs animation correspondant au choix du tag
        scriptCatalogue.filtreAfficheAnimation();

    } // fin de la fonction majSuiteChoixTag

    // fonction d'affichage des tags deja choisi
    private void afficherTagChoisi(TagRechercheCatalogue inTag)
    {
        GameObject tagAfficherTempo = Instantiate(afficheurTagSelectionne, supportAfficheurTagSelectionne.transform);
        tagAfficherTempo.SetActive(true);

        tagAfficherTempo.GetComponent<Ca_AfficheurTagSelectionne>().init(inTag);

        listAfficheurTagsSelectionne.Add(tagAfficherTempo);

    } // fin de la fonction afficherTagChoisi

    // fonction de fin de destruction d'ancien afficheur de tag choisi
    private void destructionAncienAfficheur()
    {
        for (int i = 0; i < listAfficheurTagsSelectionne.Count; i++)
        {
            // Entries already destroyed, or left empty in the inspector, are skipped.
            if (listAfficheurTagsSelectionne[i] != null)
            {
                Destroy(listAfficheurTagsSelectionne[i]);
            }

        }
        listAfficheurTagsSelectionne.Clear();
    } // fonction destructionAncienAfficheur

    // fonction de gestion du clique sur un afficheur de choix de tag
    public void clicChoixTag(TagRechercheCatalogue inTag)
    {
        // A null tag is ignored.
        if (inTag != null)
        {
            clicChoixTag(inTag.nomTag);
        }
    } // fin de la fonction clicChoixTag

    // fonction de gestion du clique sur un afficheur de choix de tag
    public void clicChoixTag(string inString)
    {
        // on test si le tag n'est pas deja selectionner avant 
        //  (impossible normalement mais dans le cas ou on fasse que redessiner l'aftereffet)
        if (!tagActuellementChoisi.Contains(inString))
        {
            // on ajoute le tag dans la liste
            tagActuellementChoisi.Add(inString);


            majSuiteChoixTag();
        }
    } // fin de la fonction clicChoixTag
     
    // fonction pour gerer le clique sur le bouton de recherche avance
    public void clicBoutonRechercheAvance()
    {
        // on active le gameObject
        scriptRechercheAvance.gameObject.SetActive(true);
        // et on lance la maj des tags a afficher dedans
        scriptRechercheAvance.initMaj();
    } // fin de la fonction clicBoutonRechercheAvance

    // fonction pour gerer le clique sur le bouton des themes à l'affichage dans le catalogue (recherche par theme)
    public void clicVoirTousLesThemes()
    {
        // The cloud is built from the animations currently shown, so it only offers themes within
        // the active filter.
        scriptNuageTheme.init(scriptCatalogue.listAnimationsAffichees, this);
        scriptRechercheAvance.gameObject.SetActive(false);
    } // fin de la fonction clicVoirTousLesThemes

    #endregion

} // fin de la class Ca_RechercheAnimationParTheme
