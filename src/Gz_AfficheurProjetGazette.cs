/*
 * Shows one customised gazette project of the current establishment and offers two actions on it.
 * init stores the project and the owning project space. It labels the tile from the matching
 * gazette in the preloaded Gazette list, which the catalogue fills beforehand. Editing hands the
 * project back to the project space. Viewing asks the server to build the PDF, then opens its URL
 * in the browser.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;



public class Gz_AfficheurProjetGazette : MonoBehaviour
{
    public Text nomProjet;

    private Gz_EspaceProjetGazetteEtablissement scriptEspaceProjet;

    private GazetteEtablissement localGazetteEtablissement;

    public PopupChargement popupChargement;
    public DialogueModaleLauncher dialog;
    private CreationPDFGazetteBDD scriptCreationPDF;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    #region initialisation



    public void init(GazetteEtablissement inGazetteEtablissement, Gz_EspaceProjetGazetteEtablissement inScriptEspaceProjet)
    {
        scriptEspaceProjet = inScriptEspaceProjet;

        localGazetteEtablissement = inGazetteEtablissement;


        // A project whose gazette is missing from the preloaded list gets an error label instead
        // of a name.
        Gazette gazetteCorrespondante = Gazette.recupDansListePreCharge(inGazetteEtablissement.IDgazettePelradex);

        if (gazetteCorrespondante != null)
        {
            nomProjet.text = "Personnalisation : " + gazetteCorrespondante.nom;

            if (!gazetteCorrespondante.estActif)
            {
                nomProjet.text += "\n(désactivée)";
            }
        }
        else
        {
            nomProjet.text = "---ERREUR---";
        }



    }


    #endregion


    #region lancement scene
    public void clicEditerProjetGazette()
    {
        scriptEspaceProjet.clicLancerPeronnalisationGazette(localGazetteEtablissement);
    }

    public void clicVoirPDF()
    {
        StartCoroutine(enregistrementPDFetVoir(localGazetteEtablissement));

    }

    private IEnumerator enregistrementPDFetVoir(GazetteEtablissement inGazetteEtablissement)
    {

        Gazette localGazette = Gazette.recupDansListePreCharge(inGazetteEtablissement.IDgazettePelradex);

        if (localGazette != null)
        {
            popupChargement.Open("Création de la gazette en cours...");
            // Waiting one frame lets the loading popup draw before the request starts.
            yield return null;
            // The creation component is added once and reused on later clicks.
            if (scriptCreationPDF == null)
            {
                scriptCreationPDF = gameObject.AddComponent<CreationPDFGazetteBDD>();
            }

            yield return StartCoroutine(scriptCreationPDF.envoyerCreationGazette(JsonUtility.ToJson(inGazetteEtablissement), JsonUtility.ToJson(Etablissement.etablissementActuel), JsonUtility.ToJson(localGazette), "gazette_etablissement"));

            popupChargement.ClosePanel();
            // Only the exact reply "ok" counts as success, and the loading popup is closed either
            // way before a dialog appears.
            if (scriptCreationPDF.retourServeur == "ok")
            {
                dialog.Open("Ouverture du document en cours...", delegate { return; } , "OK");
                // Random.Range with integers excludes its upper bound, so a value from 0 to 9999
                // is appended as a query string. This makes the URL differ between opens.
                Application.OpenURL(InfoGeneral.adresseServer + inGazetteEtablissement.recupRepertoireEnregistrementGazetteActuel() + "gazetteEtablissement.pdf?" + Random.Range(0, 10000));
            }
            else
            {
                dialog.Open("Problème dans la création de la gazette...", delegate { return; });
            }
        }
        else
        {
            dialog.Open("Problème dans la récupération de la gazette pelradex...", delegate { return; });
        }
    }

    #endregion

}
