/*
 * Shows one column of animations filtered by moderation state, group and module, newest first,
 * with a dropdown to switch the state. initAffichageAnimation stores the dialog and loading popup,
 * chooses the allowed states for the current role, fills the dropdown, selects the requested state
 * and then calls afficherToutesAnimation. That method reads the state back from the dropdown and
 * saves all three column states through OM_ChoixAnimation. It then destroys the previous rows and
 * rebuilds listAnimationAafficher from AnimationAutomate.listPreCharge, sorted by creation date.
 * Each kept animation gets a clone of the hidden template afficheurAnimation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OM_AffichageListAnimation : MonoBehaviour
{
    /// <summary>
    /// Rows created for the current display, destroyed and cleared on every refresh.
    /// </summary>
    List<GameObject> listAfficheurAnimation = new List<GameObject>();
    /// <summary>
    /// Animations that passed the filter, kept oldest first by the insertion in
    /// afficherToutesAnimation.
    /// </summary>
    List<AnimationAutomate> listAnimationAafficher = new List<AnimationAutomate>();
    
    public GameObject afficheurAnimation;
    public GameObject supportAnimation;
    public OM_ChoixAnimation scriptChoixAnimation;
    public Text affichageNbAnimation;
    DialogueModaleLauncher dialog;
    PopupChargement popupChargement;
    /// <summary>
    /// State currently shown. It is set by initAffichageAnimation, overwritten from the dropdown on
    /// each refresh and copied into OM_ChoixAnimation's static preferences.
    /// </summary>
    public int localEtatAnimationSouhaite = 0;

    public Dropdown dDEtatModeration;
    /// <summary>
    /// Each array maps dropdown index to state value, so option i shows state etatPossible[i]. For
    /// group views, the six fixed labels below are paired by position with these six values.
    /// </summary>
    int[] etatPossibleAdminGroupement = new int[] { 6, 8, 9, 3, 7, 0 };
    int[] etatPossibleModerateur = new int[] { 6, 4, 5 };
    int[] etatPossibleEquipePelradex = new int[] { 0, 4, 5, 7, 10, 11, 8, 6, 2, 3, 9, 1, 12, 13, 14 };

    /// <summary>
    /// Points at one of the three arrays above. initAffichageAnimation must run before
    /// afficherToutesAnimation, because that method indexes this array.
    /// </summary>
    private int[] etatPossible;

    void Awake( )
    {
        // Hides the template row so only the clones made in afficherToutesLesAnimationsAafficher
        // are visible.
        afficheurAnimation.SetActive(false);
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    public void initAffichageAnimation( int inEtatAnimationSouhaite, DialogueModaleLauncher inDialog, PopupChargement inPopChargement)
    {
        dialog = inDialog;
        popupChargement = inPopChargement;
        
        localEtatAnimationSouhaite = inEtatAnimationSouhaite;

        // The group state list and fixed labels apply both in group-admin mode and when a group
        // toggle in OM_ChoixAnimation has set idGroupementSelectionne.
        if (AG_AccueilAdminGroupement.adminGroupementEnCours || OM_ChoixAnimation.idGroupementSelectionne != -1)
        {
            dDEtatModeration.gameObject.SetActive(true);

            dDEtatModeration.ClearOptions();
            List<Dropdown.OptionData> dropOptions = new List<Dropdown.OptionData>
                {
                    new Dropdown.OptionData( "En test" ),
                    new Dropdown.OptionData("Dans le catalogue" ),
                    new Dropdown.OptionData("Laisser en privé" ),
                    new Dropdown.OptionData("En attente moderation"),
                    new Dropdown.OptionData("Dans le catalogue payant" ),
                    new Dropdown.OptionData("Non défini" )
                };
            dDEtatModeration.AddOptions(dropOptions);

            etatPossible = etatPossibleAdminGroupement;

        }
        else
        {
            // Otherwise the role picks the array: the admin check on AccesAppli gives the
            // fifteen-state list, and anyone else gets the three-state moderator list, with labels
            // from AnimationAutomate.recupEtatTexteAvecEtat.
            if(AccesAppli.estAdminPelradex())
            {
                etatPossible = etatPossibleEquipePelradex;
            }
            else
            { 
                etatPossible = etatPossibleModerateur;
            }

            dDEtatModeration.gameObject.SetActive(true);

            dDEtatModeration.ClearOptions();
            List<Dropdown.OptionData> dropOptions = new List<Dropdown.OptionData>();

            for (int posEtat = 0; posEtat < etatPossible.Length; posEtat++)
            {
                dropOptions.Add(new Dropdown.OptionData(AnimationAutomate.recupEtatTexteAvecEtat(etatPossible[posEtat])));
            }
            
            dDEtatModeration.AddOptions(dropOptions);
        }



        // Finds the dropdown index of the requested state, falling back to index 0 if the state is
        // not allowed. Example: with the moderator list {6,4,5}, a requested 5 gives index 2, and
        // a requested 3 gives index 0.
        int indexEtat = 0;
        for (int etatPos = 0; etatPos < etatPossible.Length; etatPos ++)
        {
            if (etatPossible[etatPos] == localEtatAnimationSouhaite)
            {
                indexEtat = etatPos;
            }
        }
        dDEtatModeration.value = indexEtat;

        afficherToutesAnimation();
    }

    public void afficherToutesAnimation()
    {
        // Reading the state from the dropdown rather than from the stored field means a user
        // change of the dropdown takes effect here.
        localEtatAnimationSouhaite = etatPossible[dDEtatModeration.value];
        // Saves all three columns' states into OM_ChoixAnimation statics, so the next load with
        // dejaAffiche set reopens on them.
        scriptChoixAnimation.miseAjourDesPreferences();
        nettoyageAnimationActuellement();

        // With an empty preloaded list, the old rows have already been removed above, so the
        // column stays empty and only a message appears.
        if (AnimationAutomate.listPreCharge.Count > 0)
        {
            for (int animationPos = 0; animationPos < AnimationAutomate.listPreCharge.Count; animationPos++)
            {
                // State filter: the animation's state must equal the chosen one. In addition, a
                // group admin viewing state 0 also sees animations whose niveauUtilisateur is
                // above 1500, whatever their state.
                if (AnimationAutomate.listPreCharge[animationPos].recupEtat() == localEtatAnimationSouhaite ||
                    (AG_AccueilAdminGroupement.adminGroupementEnCours && AnimationAutomate.listPreCharge[animationPos].niveauUtilisateur > 1500 && localEtatAnimationSouhaite == 0))
                {
                    // Group filter, passed by any of three cases. In group-admin mode, the
                    // animation must belong to Groupement.groupementActuel. In moderation mode, it
                    // must match the toggled group, which is -1 with no toggle. With neither admin
                    // mode nor a selected group, it must have no group (-1).
                    if ((AG_AccueilAdminGroupement.adminGroupementEnCours && AnimationAutomate.listPreCharge[animationPos].idGroupement == Groupement.groupementActuel.ID) ||
                         (InfoGeneral.enModeration && AnimationAutomate.listPreCharge[animationPos].idGroupement == OM_ChoixAnimation.idGroupementSelectionne) ||
                        (!AG_AccueilAdminGroupement.adminGroupementEnCours && OM_ChoixAnimation.idGroupementSelectionne == -1 && AnimationAutomate.listPreCharge[animationPos].idGroupement == -1))
                    {
                        // Module filter: with no module chosen, everything except form 29 passes.
                        // With a module chosen, idFormulaire must be in its listFormulaire, which
                        // for the JUKEBOX entry built in OM_ChoixAnimation holds only 29.
                        if ((OM_ChoixAnimation.moduleSelectionne == null && AnimationAutomate.listPreCharge[animationPos].idFormulaire != 29) || (OM_ChoixAnimation.moduleSelectionne != null && OM_ChoixAnimation.moduleSelectionne.listFormulaire.Contains(AnimationAutomate.listPreCharge[animationPos].idFormulaire)))
                        {
                            // Insertion sort on dateCreation: the animation goes before the first
                            // entry it is strictly older than, otherwise at the end. Example:
                            // entries from day 1 and day 3, then a new one from day 2, is older
                            // than day 3, so it lands at index 1. Equal dates keep their arrival
                            // order.
                            int posNewAnimation = listAnimationAafficher.Count;
                            for (int listAnimationAafficherPos = 0; listAnimationAafficherPos < listAnimationAafficher.Count; listAnimationAafficherPos++)
                            {
                                if(DateFiltre.date1StrictementPlusAncienne(AnimationAutomate.listPreCharge[animationPos].dateCreation, listAnimationAafficher[listAnimationAafficherPos].dateCreation))
                                {
                                    posNewAnimation = listAnimationAafficherPos;
                                    break;
                                }
                            }
                            if(posNewAnimation >= listAnimationAafficher.Count)
                            {
                                listAnimationAafficher.Add(AnimationAutomate.listPreCharge[animationPos]);
                            }
                            else
                            {
                                listAnimationAafficher.Insert(posNewAnimation, AnimationAutomate.listPreCharge[animationPos]);
                            }
                        }
                    }
                }
            }

            afficherToutesLesAnimationsAafficher();

        }
        else
        {
            dialog.Open("Pas d'animation trouvee...", () => { return;});
        }

    }

    void nettoyageAnimationActuellement()
    {
        // Destroy takes effect later in the frame, but the rows leave the list at once, so the
        // count shown afterwards covers only the new rows.
        for (int afficheurPos = 0; afficheurPos < listAfficheurAnimation.Count; afficheurPos++)
        {
            Destroy(listAfficheurAnimation[afficheurPos]);
        }

        listAfficheurAnimation.Clear();
        listAnimationAafficher.Clear();
    }

    void afficherToutesLesAnimationsAafficher()
    {
        // on affiche dans le membe sens que les creation pour que les plus rescentes soient le plus proche du haut
        for (int animationPos = listAnimationAafficher.Count - 1; animationPos >= 0; animationPos--)
        {
            // Clones become children of supportAnimation in creation order, and each one receives
            // the shared dialog and loading popup.
            GameObject newImg = Instantiate(afficheurAnimation, supportAnimation.transform);
            newImg.SetActive(true);
            newImg.GetComponent<OM_AfficheurAnimationAmoderer>().maj(listAnimationAafficher[animationPos], dialog, popupChargement);
            listAfficheurAnimation.Add(newImg);
        }

        affichageNbAnimation.text = "Nombre d'animation : " + listAfficheurAnimation.Count.ToString();
    }
    


}
