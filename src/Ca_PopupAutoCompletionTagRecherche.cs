using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

//----------------------------------------------------------------------
// Popup d'autocompletion du champs de saisi des tags de recherche dans le menu catalogue
//----------------------------------------------------------------------
public class Ca_PopupAutoCompletionTagRecherche : MonoBehaviour
{
    public InputField entreeNouveauTag;                     // champs de texte d'entrée utilisateur
    public GameObject afficheurTagAutocompletion;               // Prefab d'affichage d'un tag
    public GameObject supportAfficheurTagAutocompletion;        // Ensemble contenant l'affichage des tags d'autocompletion
    public GameObject boutonSuggererThemeAnimation;     // Bouton Suggerer une animation sur un theme
    public Ca_RechercheAnimationParTheme scriptRechercheAnimationParTag;    // script de recherche d'animation par tag
    public Ti_CreationTicketClient creationTicketSuggestionAnimation;       // Script de creation d'un ticket de suggestion d'animation
    public DialogueModaleLauncher dialog;

    private List<GameObject> listAfficheurTagAutocompletion = new List<GameObject>();    
    /// <summary>
    /// Upper bound on suggestions while typing; the default list shown for an empty field allows
    /// two more.
    /// </summary>
    private const int nbMaxTagDansAutocompletion = 7;

    //---------------------------------------------------
    // Au réveil
    //---------------------------------------------------
    void Awake()
    {
        // On cache ce qui n'a pas a être affiché
        afficheurTagAutocompletion.SetActive(false);
        // The suggestion form stays hidden until a suggestion is launched.
        creationTicketSuggestionAnimation.gameObject.SetActive(false);
    }

    //---------------------------------------------------
    // Start is called before the first frame update
    //---------------------------------------------------
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // appui sur entree est équivalent a selectionner le premier tag de la liste de tag
        if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return))
        {
            // Enter is read every frame but ignored while the field is empty.
            if (entreeNouveauTag.text != "")
            {
                TagRechercheCatalogue tagEntre = null;
                // Unity's == null is also true for a destroyed object. The first item is the best
                // generic match, since generic tags are sorted by decreasing animation count and
                // shown first.
                if (listAfficheurTagAutocompletion.Count > 0 && listAfficheurTagAutocompletion[0]!=null)
                {
                    tagEntre = listAfficheurTagAutocompletion[0].GetComponent<Ca_AfficheurTagAutocompletion>().recupTag();
                }
                
                if (tagEntre != null )
                {                    
                    clicSurTag(tagEntre);
                }
                else
                {
                    // With no suggestion shown, Enter opens the theme suggestion dialog instead.
                    clicSuggererAnimation();
                }
            }
        }
    }//Fin de Update

    //----------------------------------------------------------------------
    // Clic sur le bouton de suggestion d'animation
    //----------------------------------------------------------------------
    public void clicSuggererAnimation()
    {
        // "Non" closes the dialog with no other effect.
        dialog.Open("Vous ne trouvez pas ce que vous voulez dans le catalogue d'animation ? Voulez-vous suggérer une thématique d'animation à l'équipe Pelradex ?", () => { lancerLaSuggestionDeThemeDanimation(); }, "Oui", () => { }, "Non");        
    }

    //----------------------------------------------------------------------
    //  Lancement de la suggestion d'une animation (création d'un ticket avec le bon type)
    //----------------------------------------------------------------------
    private void lancerLaSuggestionDeThemeDanimation()
    {
        Ticket currentTicket=new Ticket();
        currentTicket.idContactPelradex = 8; // destinataire de la suggestion : BDD OUTIL
        currentTicket.idTypeTicket= 9;    // Type = suggestion d'animation
        currentTicket.sujet = "Suggestion d'animation";                      // Sujet juste suggestion d'animation. le reste du sujet est juste renseigne dans le ticket.

        // The form is activated before init so it is live when init runs.
        creationTicketSuggestionAnimation.gameObject.SetActive(true);
        creationTicketSuggestionAnimation.init(currentTicket,1);
    }

    //----------------------------------------------------------------------
    // Fonction appelé lorsque l'utilisateur confirme avoir finit le tag (entrée ou popupAutocompletion)
    //----------------------------------------------------------------------
    public void clicStopEditTag()
    {
        // On détruit l'ancienne autocompletion
        detruireAutocompletionActuel();        

    }

    //----------------------------------------------------------------------
    // Fonction lancée à chaque nouvelle valeur du tag
    //----------------------------------------------------------------------
    public void updateEntreeTag()
    {
        // Called on every change of the field; old suggestions are destroyed before new ones are
        // built.
        FonctionDebug.Log("Auto compeletion en cours...");

        // On détruit l'ancienne autocompletion
        detruireAutocompletionActuel();
        // On cache le bouton suggérer anim
        boutonSuggererThemeAnimation.SetActive(false);

        // Si l'entree n'est pas vide
        if (entreeNouveauTag.text != "" || Ca_RechercheAnimationParTheme.tagActuellementChoisi.Count > 0)
        {
            // Recupération des infos nécessaires
            string entreeString = fonctionGeneral.majusculeSansAccents(entreeNouveauTag.text);
            // The typed text is normalized with majusculeSansAccents before matching
            // nomTagSansMajusculeSansAccent, so both sides must follow the same normalization.
            // When the field is empty but tags are already chosen, the empty string matches every
            // selectable tag.
            List<string> listTagDifficulte = new List<string>();
            for (int i = 0; i < AnimationAutomate.difficultePossible.Length; i++)
            {
                listTagDifficulte.Add(AnimationAutomate.difficultePossible[i]);
            }

            List<string> listTagLeJeu = new List<string>();
            for (int i = 0; i < ModuleJeu.listPreCharge.Count; i++)
            {
                // Null or empty game names are left out, so no tag is classed as a game through an
                // empty name.
                if (ModuleJeu.listPreCharge[i] != null && ModuleJeu.listPreCharge[i].nom != "")
                {
                    listTagLeJeu.Add(ModuleJeu.listPreCharge[i].nom);
                }
            }

            // Initialisation des listes d'affichage
            List<TagRechercheCatalogue> listAfficherTagGenerique = new List<TagRechercheCatalogue>();
            List<TagRechercheCatalogue> listAfficherTagDifficulte = new List<TagRechercheCatalogue>();
            List<TagRechercheCatalogue> listAfficherTagNomDuJeu = new List<TagRechercheCatalogue>();

            // Recherche dans les tags cliquables
            for (int i = 0; i < TagRechercheCatalogue.listTagDispoSelectionnable.Count; i++)
            {
                // 1) On prend en compte que ceux qui contiennent l'entree de l'utilisateur
                if (TagRechercheCatalogue.listTagDispoSelectionnable[i].nomTagSansMajusculeSansAccent.Contains(entreeString))
                {
                    // 2) On classe le résultats dans les differentes listes
                    if (listTagDifficulte.Contains(TagRechercheCatalogue.listTagDispoSelectionnable[i].nomTag)) // 2.1) -> Si name is egal a l'une des difficulté, on l'ajoute à la liste listAfficherTagDifficulte
                    {
                        // Each tag goes into one list only, checked in this order: difficulty,
                        // then game name, then generic.
                        listAfficherTagDifficulte.Add(TagRechercheCatalogue.listTagDispoSelectionnable[i]);
                    }                    
                    else if (listTagLeJeu.Contains(TagRechercheCatalogue.listTagDispoSelectionnable[i].nomTag)) // 2.2) -> Si name is egal a l'une des TagLeJeu, on l'ajoute à la liste listAfficherTagNomDuJeu
                    {
                        listAfficherTagNomDuJeu.Add(TagRechercheCatalogue.listTagDispoSelectionnable[i]);
                    }
                    else // 2.3) On ajoute le tag à la bonne place dans la liste generique
                    {
                        // ajout du tag à la bonne place dans la liste (trié en fonction du nb d'anim du tag - ordre décroissant)
                        TagRechercheCatalogue.addTagDansListeTagVsNbAnimation(TagRechercheCatalogue.listTagDispoSelectionnable[i], listAfficherTagGenerique);
                    }
                }

            }//Fin du For :Parcourt de la liste des tag cliquable

            FonctionDebug.Log("Auto compeletion : "+listAfficherTagGenerique.Count.ToString()+" / " + TagRechercheCatalogue.listTagDispoSelectionnable.Count.ToString() +" tag selectionnable.");
            //-------------------------------------------------
            // Affichage des tags de recherches en fonctions des listes:

            // Affichage du premier tag restant de la liste des tags generique.(donc en ordre décroissant du nombre d'animation)
            while (listAfficherTagGenerique.Count > 0 && listAfficheurTagAutocompletion.Count < nbMaxTagDansAutocompletion)
            {
                // Generic tags are shown first, then difficulties, then game names, until seven
                // items exist. For example, 5 generic, 3 difficulty and 2 game matches show the 5
                // generic tags and 2 of the difficulty tags.
                afficherTag(listAfficherTagGenerique[0]);
                listAfficherTagGenerique.RemoveAt(0);
            }
                        
            // Affichage des tags de difficulté
            while (listAfficherTagDifficulte.Count > 0 && listAfficheurTagAutocompletion.Count < nbMaxTagDansAutocompletion)
            {
                afficherTag(listAfficherTagDifficulte[0]);
                listAfficherTagDifficulte.RemoveAt(0);
            }

            // Affichage des tags du jeux
            while (listAfficherTagNomDuJeu.Count > 0 && listAfficheurTagAutocompletion.Count < nbMaxTagDansAutocompletion)
            {
                afficherTag(listAfficherTagNomDuJeu[0]);
                listAfficherTagNomDuJeu.RemoveAt(0);
            }

            // Affichage du bouton si il reste de la place
            if (listAfficheurTagAutocompletion.Count < nbMaxTagDansAutocompletion)
            {
                // The button is moved after its siblings so it appears at the end of the list.
                boutonSuggererThemeAnimation.SetActive(true);
                boutonSuggererThemeAnimation.transform.SetAsLastSibling();
            }

        }
        else // Cas où l'entree est vide et aucun tag selectionné
        {
            // Cas où on affiche les tags par defaut
            TagRechercheCatalogue tagJeuxDuMoment = TagRechercheCatalogue.recupTagRechercheVsNom("Jeux du moment", TagRechercheCatalogue.listTagDispoSelectionnable);

            // Affichage du tag Jeux du moment si il est present
            if (tagJeuxDuMoment != null)
            {
                // Without a "Jeux du moment" tag, nothing is shown for an empty field.
                afficherTag(tagJeuxDuMoment);
                
                // Affichage des tags du moment si il reste de la place
                for (int i = 0; i < TagRechercheCatalogue.listTagDispoSelectionnable.Count && listAfficheurTagAutocompletion.Count < nbMaxTagDansAutocompletion+2; i++)
                {
                    // Tags of the moment are matched by name against the list filled when the
                    // catalogue is built. The limit of nbMaxTagDansAutocompletion + 2, that is 9,
                    // includes the "Jeux du moment" item.
                    if (TagRechercheCatalogue.listTagsDuMomment.Contains(TagRechercheCatalogue.listTagDispoSelectionnable[i].nomTag))
                    {
                        afficherTag(TagRechercheCatalogue.listTagDispoSelectionnable[i]);
                    }
                }                
            }
        }
    }

    //----------------------------------------------------------------------------
    // Fonction qui permet l'affichage d'un tag dans l'autocompletion
    //---------------------------------------------------------------------------
    private void afficherTag(TagRechercheCatalogue inTag)
    {
        // instanciation du prefab de tag
        GameObject instanceAfficheurTag = Instantiate(afficheurTagAutocompletion, supportAfficheurTagAutocompletion.transform);
        // The template is hidden in Awake, so each copy is activated here.
        instanceAfficheurTag.SetActive(true);

        // Init d'affichage du tag                
        instanceAfficheurTag.GetComponent<Ca_AfficheurTagAutocompletion>().init(inTag, this);

        // ajout dans la liste des prefabs de tag
        listAfficheurTagAutocompletion.Add(instanceAfficheurTag.gameObject);
    }

    //----------------------------------------------------------------------
    // fonction de destruction de l'ancienne autocompletion
    //----------------------------------------------------------------------
    private void detruireAutocompletionActuel()
    {
        for (int i = 0; i < listAfficheurTagAutocompletion.Count; i++)
        {
            // destruction de l'ancien objet.
            Destroy(listAfficheurTagAutocompletion[i]);
        }
        // Cleared right away so the Enter handler never reads an item that is waiting to be
        // destroyed.
        listAfficheurTagAutocompletion.Clear();
    }


    //----------------------------------------------------------------------
    // fonction de clic sur un tag d'autocompletion
    //----------------------------------------------------------------------
    public void clicSurTag(TagRechercheCatalogue inTag)
    {
        // On arrete l'edition
        clicStopEditTag();

        // On lance la fonction de choix du tag
        scriptRechercheAnimationParTag.clicChoixTag(inTag);
    }

}
