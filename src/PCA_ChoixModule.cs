/*
 * Builds the module choice screen from the preloaded forms. Each form is filtered by activity,
 * visibility, establishment type and user level into an available or an unavailable list.
 * Available forms are instantiated first, and each tile is told which group it belongs to. The
 * grid cell size is then fitted to the scroll view, the loading popup opened in Awake is closed,
 * and the explanation popup is launched.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;

public class PCA_ChoixModule : MonoBehaviour
{
    List<FormulaireJeu> listFormulaireDispo = new List<FormulaireJeu>();
    List<FormulaireJeu> listFormulaireNonDispo = new List<FormulaireJeu>();
    List<FormulaireJeu> listFormulaireAafficher = new List<FormulaireJeu>();
    List<PCA_AfficheurFormulaireChoixModule> listAfficheurFormulaire = new List<PCA_AfficheurFormulaireChoixModule>();
    public GameObject afficheurFormulaire;
    public GameObject supportAfficheurFormulaire;
    public RectTransform rectTransformScroll;
    public GridLayoutGroup gridLayoutGroup;
    public DialogueModaleLauncher Dialog;
    public PopupChargement popupChargementInit;
    public PopUpExplication popUpExplication;

    private void Awake()
    {
        afficheurFormulaire.SetActive(false);
        popupChargementInit.Open();
        // Resets the shared form choice to null on entering this screen.
        InfoPCA.formulaireChoisi = null;
    }

    void Start()
    {
        traiterToutFormulaire();
        for (int i = 0; i < listFormulaireDispo.Count; i ++)
        {
            listFormulaireAafficher.Add(listFormulaireDispo[i]);
        }
        for (int i = 0; i < listFormulaireNonDispo.Count; i++)
        {
            listFormulaireAafficher.Add(listFormulaireNonDispo[i]);
        }

        for (int i = 0; i < listFormulaireAafficher.Count; i++)
        {
            GameObject tempGO = Instantiate(afficheurFormulaire, supportAfficheurFormulaire.transform);
            tempGO.SetActive(true);
            listAfficheurFormulaire.Add(tempGO.GetComponent<PCA_AfficheurFormulaireChoixModule>());
            // The index test works because available forms were added first; with 3 available
            // forms, tiles 0 to 2 get true.
            listAfficheurFormulaire[listAfficheurFormulaire.Count - 1].init(listFormulaireAafficher[i], i < listFormulaireDispo.Count);
        }

        gridLayoutGroup.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbLigneEtNbColonne(rectTransformScroll, gridLayoutGroup, 1, 5, true);

        popupChargementInit.ClosePanel();
        popUpExplication.lancerExplication();
    }

    void Update()
    {
    }

    void traiterToutFormulaire ()
    {
        for (int i = 0; i < FormulaireJeu.listPreCharge.Count; i ++)
        {
            afficherFormulaire(FormulaireJeu.listPreCharge[i]);
        }
    }

    /// <summary>
    /// A form must be active, public unless the user is an admin, not ID 29, and must match the
    /// establishment type unless the user is an admin. pourEhpad matches type 0 and
    /// pourResidenceService matches type 1.
    /// </summary>
    void afficherFormulaire (FormulaireJeu inFormulaire)
    {
        //CONDITION
        if (inFormulaire.actif)
        {
            if (inFormulaire.formulairePublic || AccesAppli.estAdminPelradex())
            {
                if (inFormulaire.ID != 29)
                {
                    if (AccesAppli.estAdminPelradex() || (inFormulaire.pourEhpad && Etablissement.etablissementActuel.typeEtablissement == 0) ||
                        (inFormulaire.pourResidenceService && Etablissement.etablissementActuel.typeEtablissement == 1))
                    {
                        // Form 35 is also available to any user when its required level is at most
                        // 10001.
                        if (InfoEU.espaceUtilisateur.niveauUtilisateur >= inFormulaire.niveauUtilisateur || (inFormulaire.ID == 35 && inFormulaire.niveauUtilisateur <= 10001))
                        {
                            listFormulaireDispo.Add(inFormulaire);
                        }
                        else
                        {
                            // Forms above the user's level are listed as unavailable only when
                            // their required level is at most 1000. Example: with a user level of
                            // 200, a required level of 500 gives an unavailable tile and a
                            // required level of 2000 gives no tile at all.
                            if (inFormulaire.niveauUtilisateur <= 1000)
                            {
                                listFormulaireNonDispo.Add(inFormulaire);
                            }
                        }
                    }
                }
            }
        }
    }

    //***********************************************
    //*******************  CLIC  *******************
    //***********************************************

    public void clicSurLeBoutonAnnuler()
    {
        SceneControllerLauncher.loadByName("PCA_EspaceProjet");
    }
}
