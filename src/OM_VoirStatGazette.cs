/*
 * Shows gazette statistics for the establishments currently in
 * Mc_GenererRapportDactivite.listEtablissementPourRapport. clicVoirLesStatGazette opens the panel
 * and a loading popup and starts a coroutine. That coroutine reads the gazette_etablissement and
 * utilisation_gazette tables through a LectureBDD component and loads each result into its static
 * preload list. It then counts gazette clients, editable-gazette clients, gazette uses and edited
 * gazettes for those establishments, writes the four figures to one Text and closes the popup.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class OM_VoirStatGazette : MonoBehaviour
{
    [Tooltip("permet d'activer ou désactiver le panneau")]
    public GameObject ensembleVisible;

    public Text textStatGazetteGeneral;

    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    private void Awake()
    {
        // Hidden at Awake, so the panel stays closed until clicVoirLesStatGazette is called.
        ensembleVisible.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    

    public void clicVoirLesStatGazette()
    {
        ensembleVisible.SetActive(true);
        popupChargement.Open();
        StartCoroutine(chargementEtAffichageStatGazette());
    }

    private IEnumerator chargementEtAffichageStatGazette()
    {
        // A new LectureBDD is added to this GameObject on each call and reused for both table
        // reads, one after the other.
        LectureBDD listLecture = gameObject.AddComponent<LectureBDD>();

        yield return null;

        yield return StartCoroutine(listLecture.lancerLecture("gazette_etablissement", false, ""));




        // When the JSON cannot be loaded, the preload list is emptied, so the counts below treat
        // that table as having no rows rather than keeping older rows.
        if (!FonctionGeneral.tentativeEnregistrementJSONDansList<GazetteEtablissement>("gazette editable", listLecture.recupTableauJson(), GazetteEtablissement.listPreCharge, dialog, popupChargement))
        {
            GazetteEtablissement.listPreCharge.Clear();
        }


        // Runs after the first table has been copied out of listLecture, which is reused for this
        // read.
        yield return StartCoroutine(listLecture.lancerLecture("utilisation_gazette", false, ""));


        if (!FonctionGeneral.tentativeEnregistrementJSONDansList<StatGazettePelradex>("gazette editable", listLecture.recupTableauJson(), StatGazettePelradex.listPreCharge, dialog, popupChargement))
        {
            StatGazettePelradex.listPreCharge.Clear();
        }

        List<int> listIdEtablissement = new List<int>();
        int nbEtablissementEditables = 0;
        int nbEtablissementGazettes = 0;

        for(int n=0;n< Mc_GenererRapportDactivite.listEtablissementPourRapport.Count;n++)
        {
            listIdEtablissement.Add(Mc_GenererRapportDactivite.listEtablissementPourRapport[n].ID);

            if (Mc_GenererRapportDactivite.listEtablissementPourRapport[n].estClientGazetteEditable())
            {
                nbEtablissementEditables++;
            }
            if (Mc_GenererRapportDactivite.listEtablissementPourRapport[n].estClientGazette())
            {
                nbEtablissementGazettes++;
            }
        }


        int nbGazetteEditeeSurRapport = 0;
        // An edited gazette counts when its IDetablissement is one of the report's establishments;
        // several entries for the same establishment each count.
        for(int n=0;n< GazetteEtablissement.listPreCharge.Count;n++)
        {
            if(listIdEtablissement.Contains(GazetteEtablissement.listPreCharge[n].IDetablissement))
            {
                nbGazetteEditeeSurRapport++;
            }
        }

        int nbGazetteRegardee = 0;
        for(int n=0;n< StatGazettePelradex.listPreCharge.Count;n++)
        {
            // A usage record can list several establishments, and each listed one that is in the
            // report adds 1, so a record naming three of them adds 3.
            for (int p=0;p< StatGazettePelradex.listPreCharge[n].listIdEtablissement.Count;p++)
            {
                if(listIdEtablissement.Contains(StatGazettePelradex.listPreCharge[n].listIdEtablissement[p]))
                {
                    nbGazetteRegardee++;
                }
            }
            
        }

        textStatGazetteGeneral.text = "Nb client gazette = "+ nbEtablissementGazettes.ToString();
        textStatGazetteGeneral.text += "\n\nNb client gazette éditable = "+ nbEtablissementEditables.ToString();
        textStatGazetteGeneral.text += "\n\nNb utilisation gazette pelradex = " + nbGazetteRegardee.ToString();
        textStatGazetteGeneral.text += "\n\nNb gazettes éditées = " + nbGazetteEditeeSurRapport.ToString();


        popupChargement.ClosePanel();
    }
}
