using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//----------------------------------------------------------------------
// Affichage d'un tag selectionnable par recherche avancé dans le menu catalogue
//----------------------------------------------------------------------
public class Ca_AfficheurTagRecherchesAvances : MonoBehaviour
{
    public GameObject flagDesactive;
    public Text afficheurNomTag;
    public Image afficheurImageTag;
    // script de liaison
    string localTag;        // le tag actuel a affiché
    string localTagDejaSelectionne; // le tag déjà selectionné
    public Ca_TagRecherchesAvances scriptRechercheAvance;

    //---------------------------------------------------
    // Start is called before the first frame update
    //---------------------------------------------------
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //----------------------------------------------------------------------
    // Permet de désactiver le bouton
    //----------------------------------------------------------------------
    public void desactiverBouton()
    {
        // Hides flagDesactive, the same state afficherTag uses for a tag that has matching
        // animations.
        flagDesactive.SetActive(false);
    }

    public void init(string inTag, string inTagDejaSelectionne)
    {
        // With no sprite given, the image is hidden.
        init(inTag, inTagDejaSelectionne, null);
    }

    public void init(string inTag, string inTagDejaSelectionne, Sprite inSprite)
    {
        localTag = inTag;
        localTagDejaSelectionne = inTagDejaSelectionne;
        // mise à jour du tag 
        flagDesactive.SetActive(false);

        // mise a jour de l'image si possible
        if (afficheurImageTag != null)
        {
            if (inSprite == null)
            {
                afficheurImageTag.gameObject.SetActive(false);
            }
            else
            {
                afficheurImageTag.sprite = inSprite;
            }            
        }

        afficheurNomTag.text = localTag;
        // -------------------------------------------------
        // Si le tag actuel est déjà sélectionné on l'affiche et on met l'affichage actif
        if (inTagDejaSelectionne == inTag)
        {
            // The tag already chosen for this slot is shown active, without a count.
            afficherTag(inTag, null);
            return;
        }

        // ------------------------------------------------
        // Si aucun tag n'est déjà sélectionnée (liste des tags dispo selectionnables), on affiche le tag actuel avec son nb d'animation
        // on met l'affichage actif
        if (inTagDejaSelectionne == "")
        {
            // With nothing chosen for this slot, the count comes from the global list of
            // selectable tags; a tag missing from that list is shown greyed.
            TagRechercheCatalogue tagARechercher = TagRechercheCatalogue.recupTagRechercheVsNom(inTag, TagRechercheCatalogue.listTagDispoSelectionnable);
            afficherTag(inTag, tagARechercher);
            return;
        }

        // -------------------------------------------------
        // Si on a déjà un tag selectionné, on recalcul la liste des tags
        // selectionnables pour éviter d'afficher des tags dont le nb d'animation est 0
        List<string> listTagTemp = new List<string>();
        // Counts are worked out as if this tag replaced the one already chosen. For chosen tags
        // {A, B} and a slot holding B, they are computed against {A} alone.
        for (int i = 0; i < Ca_RechercheAnimationParTheme.tagActuellementChoisi.Count; i++)
        {
            if (Ca_RechercheAnimationParTheme.tagActuellementChoisi[i] != inTagDejaSelectionne)
            {
                listTagTemp.Add(Ca_RechercheAnimationParTheme.tagActuellementChoisi[i]);
            }
        }

        List<TagRechercheCatalogue> listTagDispoSelectionnableTemp = new List<TagRechercheCatalogue>();
        // Filled into a local list, so the static listTagDispoSelectionnable is not used for this
        // slot.
        TagRechercheCatalogue.majListTagCliquableVsTagChoisi(listTagTemp, listTagDispoSelectionnableTemp);

        TagRechercheCatalogue tagARechercher2 = TagRechercheCatalogue.recupTagRechercheVsNom(inTag, listTagDispoSelectionnableTemp);
        afficherTag(inTag, tagARechercher2);
    }

    //----------------------------------------------------------------------
    // Fonction qui permet d'afficher le tag en paramètre selon si il existe ou non
    //----------------------------------------------------------------------
    private void afficherTag(string inNomTag, TagRechercheCatalogue inTag)
    {
        // Si le tag existe 
        if (inTag != null)
        {
            // on l'affiche avec son nb d'animation et on met l'affichage actif
            afficheurNomTag.text = inTag.nomTag + "<i> (" + inTag.nombreAnimation.ToString() + ")</i>";
            // The flag is shown only for tags absent from the list, that is, tags that would give
            // no animation.
            flagDesactive.SetActive(false);
        }
        else
        {
            // on affiche juste le nomTag sans le nb d'animation associé et on met l'affichage inactif
            afficheurNomTag.text = inNomTag;
            flagDesactive.SetActive(true);
        }       
    }

    //----------------------------------------------------------------------
    // Fonction de clic du tag
    //----------------------------------------------------------------------
    public void clicTag()
    {        
        // Both names are passed so the search can replace the previously chosen tag.
        scriptRechercheAvance.clicTag(localTag, localTagDejaSelectionne);
    }
}
