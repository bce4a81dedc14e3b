/*
 * Shows one row of the group's invoice and quote list, displaying the server file name. The delete
 * button appears only in moderation mode. Clicking the row opens the PDF from the group's server
 * folder. A confirmed delete removes the name from InfoOM.groupementEnModeration.listFactureDevis
 * and destroys the row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AG_AfficheurFactureGroupement : MonoBehaviour
{
    #region variable

    public Text afficheurNomPdf;
    public GameObject boutonSupprimerFacture;


    //LOCAL
    private string nomPDFServeur;
    private DialogueModaleLauncher dialog;

    #endregion

    #region FONCTION UNITY
    // Start is called before the first frame update
    void Start()
    {
    }


    // Update is called once per frame
    void Update()
    {

    }

    #endregion
    #region FONCTION METIER

    /// <summary>
    /// Called once after the row is cloned by the group list screen.
    /// </summary>
    public void init(string inNomFature, DialogueModaleLauncher inDialog)
    {
        dialog = inDialog;
        nomPDFServeur = inNomFature;

        afficheurNomPdf.text = inNomFature;

        if (InfoGeneral.enModeration)
        {
            boutonSupprimerFacture.SetActive(true);
        }
        else
        {
            boutonSupprimerFacture.SetActive(false);
        }
    }

    public void clicSurFacture()
    {
        // The path matches the group screen's constant, so ID 5 and "f.pdf" give adresseServer +
        // "FactureDevis/groupement5/f.pdf".
        Application.OpenURL(InfoGeneral.adresseServer + "FactureDevis/groupement" + InfoOM.groupementEnModeration.ID.ToString() + "/" + nomPDFServeur);
        FonctionDebug.Log("Ouverture : " + "FactureDevis/groupement" + InfoOM.groupementEnModeration.ID.ToString() + "/" + nomPDFServeur);
        dialog.OpenMessageOuvertureNavigateur();
    }

    public void clicSupprimerFactureDevis()
    {
        dialog.Open("Etes-vous sûr de vouloir supprimer " + nomPDFServeur + " ?", () =>
        {
            destructionFacture();


        }, () =>
        {
            // cancel
        });
    }


    /// <summary>
    /// Methode qui supprime la facture de la liste du groupement et detruit le GameObject.
    /// </summary>
    private void destructionFacture()
    {

        // Only the first matching name is removed, in memory; nothing is sent to the server here.
        InfoOM.groupementEnModeration.listFactureDevis.Remove(nomPDFServeur);


        Destroy(gameObject);
    }

    #endregion
}
