/*
 * Shows the three-month planning button for the first communication marked planning3mois that
 * concerns the current establishment and software version, taken from the static communication
 * list loaded by the home screen. A badge marks it as new until its ID is in the user's read list.
 * A click opens its external link, marks it read on disk and records the click.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ABO_AffichagePlanning3mois : MonoBehaviour
{
    public GameObject boutonPlanning3mois;
    public GameObject bandeauNouveaute;
    private ElementCommunication notificationPlanning3mois;
    public DialogueModaleLauncher dialog;
    private EnregistrementStatCommPelradex enregistrementStatCommPelradex;

    /// <summary>
    /// Button and badge start hidden until init decides; the stat recorder is added once, so every
    /// click reuses it.
    /// </summary>
    void Awake()
    {
        boutonPlanning3mois.SetActive(false);
        bandeauNouveaute.SetActive(false);
        enregistrementStatCommPelradex = this.gameObject.AddComponent<EnregistrementStatCommPelradex>();
    }


    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void init()
    {
        notificationPlanning3mois = null;

        //selection du planning3mois
        for (int cpt=0; cpt < ElementCommunication.listPreCharge.Count; cpt++)
        {
            if (ElementCommunication.listPreCharge[cpt].planning3mois && ElementCommunication.listPreCharge[cpt].concerneEtablissementActuel() && ElementCommunication.listPreCharge[cpt].concerneVersionLogiciel() )
            {
                notificationPlanning3mois = ElementCommunication.listPreCharge[cpt];
                break;
            }
        }

        if (notificationPlanning3mois == null)
        {            
            boutonPlanning3mois.SetActive(false);
        }
        else
        {
            boutonPlanning3mois.SetActive(true);
            // The badge follows the read list saved to disk, so once the link has been clicked the
            // badge stays off on later visits.
            if (!InfoEU.espaceUtilisateur.listIdCommunicationDejaLu.Contains(notificationPlanning3mois.ID) )
            {
                bandeauNouveaute.SetActive(true);
            }
            else
            {
                bandeauNouveaute.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Usable only after init has found a communication, since the button is shown only then. The
    /// read mark is saved once, while the click is recorded every time.
    /// </summary>
    public void clicAfficherPlanning3mois()
    {
        Application.OpenURL( notificationPlanning3mois.urlExterne );
        dialog.OpenMessageOuvertureNavigateur();
        if (!InfoEU.espaceUtilisateur.listIdCommunicationDejaLu.Contains(notificationPlanning3mois.ID) )
        {
            InfoEU.espaceUtilisateur.listIdCommunicationDejaLu.Add(notificationPlanning3mois.ID);
            saveOnDisk.saveJson(InfoGeneral.repertoireLauncher + "/repertoireGeneral/espaceUtilisateur.txt", JsonUtility.ToJson(InfoEU.espaceUtilisateur));
            bandeauNouveaute.SetActive(false);
        }

        //Enregistrement consultation de la communication,
        StartCoroutine(enregistrementStatCommPelradex.enregistrementClicUrlCommunication( notificationPlanning3mois ) );
    }
}
