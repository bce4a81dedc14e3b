/*
 * Builds the usage history for the current user and establishment, saves it on the device, and
 * sends stored usage files to the server. The first coroutine replaces the shared
 * HistoriqueUtilisation.dernierHistorique with a new object. Only for a known establishment does
 * it fill that object from server reads: current usage records and, optionally, a lighter list of
 * older records converted to the same type. The result is written to historiqueUtilisation.txt
 * except on WebGL. The second coroutine passes every file in the repertoireAnimation folder to the
 * upload component created in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ABO_OperationHistorique : MonoBehaviour
{
    /// <summary>
    /// Upload component added in Awake and used by remonterToutesLesDonneesDutilisation.
    /// </summary>
    RemonterUtilisationAnimationServeur remonterUtilisation;

    void Awake()
    {
        remonterUtilisation = gameObject.AddComponent<RemonterUtilisationAnimationServeur>();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public IEnumerator lireListUtilisationAnimationEtablissementEtEnregistrerSurDevice(bool inAvecAncienneUtilisation = true)
    {

        // The previous history is dropped before any read. If the establishment check below fails,
        // the shared history holds only these ids and the date, and nothing is saved.
        HistoriqueUtilisation.dernierHistorique = new HistoriqueUtilisation();
        HistoriqueUtilisation.dernierHistorique.idUtilisateur = Utilisateur.utilisateurActuel.ID;

        if (Etablissement.etablissementActuel != null)
        {
            HistoriqueUtilisation.dernierHistorique.idEtablissement = Etablissement.etablissementActuel.ID;
        }

        if (Groupement.groupementActuel != null)
        {
            HistoriqueUtilisation.dernierHistorique.idGroupement = Groupement.groupementActuel.ID;
        }

        HistoriqueUtilisation.dernierHistorique.dateDerniereMaj.mettreAaujourdhui(0);

        // An ID of -1 counts as no establishment: no server read and no save.
        if (Etablissement.etablissementActuel != null && Etablissement.etablissementActuel.ID != -1 )
        {
            LectureListUtilisationBDD scriptLectureUtilisation = gameObject.AddComponent<LectureListUtilisationBDD>();
            yield return null;
            yield return StartCoroutine(scriptLectureUtilisation.lancerLecture("utilisations", Etablissement.etablissementActuel.ID));

            List<UtilisationAnimation> localListUtilisationAnimation = new List<UtilisationAnimation>();

            // A null JSON array or a failed conversion adds no current records. Null entries in
            // the converted list are skipped.
            if(scriptLectureUtilisation.recupTableauJson() != null)
            {
                if (FonctionGeneral.tentativeEnregistrementJSONDansList("Utilisation animation", scriptLectureUtilisation.recupTableauJson(), localListUtilisationAnimation))
                {
                    for(int i=0; i< localListUtilisationAnimation.Count; i++)
                    {
                        if(localListUtilisationAnimation[i] != null)
                        {
                            HistoriqueUtilisation.dernierHistorique.listUtilisations.Add(localListUtilisationAnimation[i]);
                        }
                    }
                }
            }

            if (inAvecAncienneUtilisation)
            {
                ListAncienneUtilisation listTemporaireUtilisation = new ListAncienneUtilisation();
                LectureListBDD lireListUtilisationEtablissement = gameObject.AddComponent<LectureListBDD>();
                yield return StartCoroutine(lireListUtilisationEtablissement.lancerLecture("list_utilisations_anciennes_new_legere", Etablissement.etablissementActuel.ID.ToString(), false, ""));
                try{
                    // Reading the first older record's idAnimation throws when the parsed list or
                    // its record list is missing or empty. The catch then falls back to a new
                    // ListAncienneUtilisation.
                    listTemporaireUtilisation = FonctionGeneral.recupListObjetApartirJson<ListAncienneUtilisation>(lireListUtilisationEtablissement.recupTableauJson())[0];
                    listTemporaireUtilisation.listAncienneUtilisationAnimation[0].idAnimation.ToString();
                }
                catch(System.Exception)
                {
                    listTemporaireUtilisation = new ListAncienneUtilisation();
                }


                for (int i = 0; i < listTemporaireUtilisation.listAncienneUtilisationAnimation.Count; i++)
                {
                    
                    // Older records hold only a duration. Each becomes an UtilisationAnimation
                    // with default start and end HeureFiltre values, and the duration is added to
                    // the end's minute field, e.g. 45 minutes adds 45 to it. The establishment id
                    // comes from the list, not from each record.
                    UtilisationAnimation newListUtilisationAnimation = new UtilisationAnimation();
                    newListUtilisationAnimation.idAnimation = listTemporaireUtilisation.listAncienneUtilisationAnimation[i].idAnimation;
                    newListUtilisationAnimation.idUtilisateur = listTemporaireUtilisation.listAncienneUtilisationAnimation[i].idUtilisateur;
                    newListUtilisationAnimation.dateAnimation = DateFiltre.copierDate(listTemporaireUtilisation.listAncienneUtilisationAnimation[i].dateAnimation);
                    newListUtilisationAnimation.idEtablissement = listTemporaireUtilisation.idEtablissement;
                    newListUtilisationAnimation.heureDebutAnimation = new HeureFiltre();
                    newListUtilisationAnimation.heureFinAnimation = new HeureFiltre();
                    newListUtilisationAnimation.heureFinAnimation.minute += listTemporaireUtilisation.listAncienneUtilisationAnimation[i].nbMinuteAnimation;

                    HistoriqueUtilisation.dernierHistorique.listUtilisations.Add(newListUtilisationAnimation);

                }
            }

            // On WebGL the disk write is skipped, so the history exists only in the static field.
            if (!PlateformeUtilise.isWebGL())
            {
                saveOnDisk.saveJson(InfoGeneral.repertoireLauncher + "/repertoireGeneral/historiqueUtilisation.txt", JsonUtility.ToJson(HistoriqueUtilisation.dernierHistorique));
            }

        }
    }

    public IEnumerator remonterToutesLesDonneesDutilisation()
    {
        // Directory.GetFiles lists only the files directly in this folder and throws if the folder
        // does not exist. Nothing is sent when it is empty.
        string[] listFichierEnregistrement = Directory.GetFiles(InfoGeneral.repertoireLauncher + "/repertoireAnimation");
        
        if (listFichierEnregistrement.Length > 0 )
        {
            // lancer la remontée de toutes les animations 
            yield return StartCoroutine(remonterUtilisation.envoiDeToutLesFichiersDeDonneeHorsLigne(listFichierEnregistrement));

        }
    }


}
