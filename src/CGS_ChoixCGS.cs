// CGS_balafon
// Script de la scene choix des CGS


using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class CGS_ChoixCGS : MonoBehaviour
{

    #region variable gameobject Unity

    public GameObject supportAfficheurCGS;
    public GameObject afficheurCGS; // par defaut on prendra le gameobject ici

    public Toggle choixAfficherInactif;

    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    #endregion

    private List<GameObject> listAfficheurCGS = new List<GameObject>();

    
    void Start()
    {
        // Template only. Each CGS gets an activated clone.
        afficheurCGS.SetActive(false);

        // on affiche tous les CGS si besoin
        StartCoroutine(afficherToutLesCGS());
    } // fin de la fonction Start

    // Update is called once per frame
    void Update()
    {
        
    } // fin de la fonction Update

    /// <summary>
    /// Clears the preloaded list, reads the table, fills the list, then draws it.
    /// </summary>
    private IEnumerator afficherToutLesCGS()
    {

        // on vide le cgs du liast
        CGS.listPreCharge.Clear();

        // on cree un lecteur de bdd
        LectureBDD lireEnsembleCGS = gameObject.AddComponent<LectureBDD>();

        // on laisse passer une frame au cas ou
        yield return null;

        // on lance la lecture en bdd des CGS
        yield return StartCoroutine(lireEnsembleCGS.lancerLecture("cgs_pelradex", false, ""));

        // A failed load is only logged. The list is still drawn with whatever it holds, possibly
        // nothing.
        if (!FonctionGeneral.tentativeEnregistrementJSONDansList<CGS>("CGS Pelradex", lireEnsembleCGS.recupTableauJson(), CGS.listPreCharge, dialog, popupChargement))
        {
            FonctionDebug.Log("erreur chargement des CGS Pelradex");
        }


        // on affiche l'ensemble des CGS
        afficherEnsembleCGS();

    } // fin de la coroutine afficherToutLesCGS

    // fonction d'affichage de l'ensemble des CGS
    private void afficherEnsembleCGS()
    {
        // on detruit les anciens afficheur
        destructionDesCGSAffiches();


        for(int i = 0; i < CGS.listPreCharge.Count; i++)
        {
            // Null entries are skipped.
            if (CGS.listPreCharge[i] != null)
            {
                afficherCGS(CGS.listPreCharge[i]);
            }
        } // fin de la boucle qui fait le tour des CGS

    } // fin de la fonction afficherEnsembleCGS

    // fonction d'affichage d'un CGS dans le scroll
    private void afficherCGS(CGS inCGSPelradex)
    {
        // on test si on doit afficher le CGS
        if (choixAfficherInactif.isOn || inCGSPelradex.actif)
        {
            GameObject tempoCGs = Instantiate(afficheurCGS, supportAfficheurCGS.transform);
            tempoCGs.SetActive(true);

            // on l'initialise avec l'afficheur de CGS
            tempoCGs.GetComponent<CGS_AfficheurCGS>().init(inCGSPelradex);

            // on l'ajoute dans la liste des aficheur de CGS
            listAfficheurCGS.Add(tempoCGs);
        }

    } // fin de la fonction afficherCGS

    #region fonction de gestion du clique

    // fonction de gestion du clique pour le boutton retour
    public void clicRetour()
    {
        // Moderation takes precedence. If neither flag is set, the click does nothing.
        if (InfoGeneral.enModeration)
        {
            SceneControllerLauncher.loadByName("AccueilAdmin");
            return;
        }
        if (AG_AccueilAdminGroupement.adminGroupementEnCours)
        {
            SceneControllerLauncher.loadByName("AG_AccueilAdminGroupement");
        }

    } // fin de la fonction clicRetour

    // fonction de gestion du clique pour le boutton de creationd un nouveau CGS
    public void clicCreationNouveauCGS()
    {
        // on prépare la création d'un nouveau
        ECGS_EditeurCGS.cgsEnCoursEdition = new CGS();
        SceneControllerLauncher.loadByName("ECGS_EditeurCGS");
    } // fin de la fonction clicCreationNouveauCGS

    // fonction de gestion du clique sur le boutton pour afficher les CGS désactivé
    public void clicAfficherCGSDesative()
    {
        // Redraws from listPreCharge without reading the database again, so the toggle only
        // filters.
        afficherEnsembleCGS();
    } // fin de la fonction = clicAfficherCGSDesactives

    #endregion

    #region fonction diverse

    // fonction de destruction de l'ensemble des CGS affiché
    private void destructionDesCGSAffiches()
    {
        for(int i=0; i<listAfficheurCGS.Count; i++)
        {
            Destroy(listAfficheurCGS[i].gameObject);
        }
        // Cleared so the next draw starts from an empty list.
        listAfficheurCGS.Clear();
    }

    #endregion

} // fin du script CGS_ChoixCGS
