/*
 * Admin screen listing challenges. It reads the "defi_pelradex" table into the shared
 * DefiPelradex.listPreCharge and keeps the challenges compatible with the user's status. It
 * creates a DW_AfficheurDefi row for each, skipping inactive ones unless the toggle is on.
 * Toggling destroys the rows and reloads from the database. Creating a challenge sets a fresh
 * current challenge before opening the editor, and return picks the moderation or group admin
 * home.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DW_ChoixDefiPelradex : MonoBehaviour
{
    public GameObject supportAfficheurDefi;
    public GameObject afficheurDefi;
    public Toggle choixAfficherInactif;
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;
    private List<GameObject> listAfficheurDefi = new List<GameObject>();
    // Start is called before the first frame update
    void Start()
    {
        // The template stays hidden; only clones are shown.
        afficheurDefi.SetActive(false);
        StartCoroutine(afficherToutLesDefis());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private IEnumerator afficherToutLesDefis()
    {
        // The shared list is emptied first, so a reload after toggling does not duplicate
        // challenges.
        DefiPelradex.listPreCharge.Clear();
        LectureBDD lireEnsembleDefi = this.gameObject.AddComponent<LectureBDD>();
        yield return 0;
        yield return StartCoroutine(lireEnsembleDefi.lancerLecture("defi_pelradex"));
        // On failure the helper gets the dialog and popup; the loop below still runs over whatever
        // the list holds.
        if (!FonctionGeneral.tentativeEnregistrementJSONDansList<DefiPelradex>("Défis Pelradex", lireEnsembleDefi.recupTableauJson(), DefiPelradex.listPreCharge, dialog, popupChargement))
        {
            FonctionDebug.Log("erreur chargement des défis Pelradex");
        }
        for (int i = 0; i < DefiPelradex.listPreCharge.Count; i++)
        {
            if (DefiPelradex.listPreCharge[i].estCompatibleAvecMonStatus())
            {
                afficherDefi(DefiPelradex.listPreCharge[i]);
            }
        }
    }

    private void afficherDefi(DefiPelradex inDefiPelradex)
    {
        // Inactive challenges are shown only when the toggle is on.
        if (choixAfficherInactif.isOn || inDefiPelradex.actif)
        {
            GameObject localAfficheurDefi = Instantiate(afficheurDefi, supportAfficheurDefi.transform);
            localAfficheurDefi.SetActive(true);
            localAfficheurDefi.GetComponent<DW_AfficheurDefi>().init(inDefiPelradex);
            listAfficheurDefi.Add(localAfficheurDefi);
        }
        
    }

    public void clicRetour()
    {
        // When neither moderation nor group admin applies, the click does nothing.
        if (InfoGeneral.enModeration)
        {
            SceneControllerLauncher.loadByName("AccueilAdmin");
        } else if(AG_AccueilAdminGroupement.adminGroupementEnCours)
        {
            SceneControllerLauncher.loadByName("AG_AccueilAdminGroupement");
        }
    }

    public void clicCreationNouveauDefi()
    {
        DefiPelradex.defiEnCours = new DefiPelradex();
        SceneControllerLauncher.loadByName("DW_EditionDefi");
    }

    public void clicAfficherDefiDesative()
    {
        destructionDesDevisAffiches();
        StartCoroutine(afficherToutLesDefis());
    }

    private void destructionDesDevisAffiches()
    {
        for(int a = 0; a < listAfficheurDefi.Count; a++)
        {
            Destroy(listAfficheurDefi[a].gameObject);
            
        }
        // Emptied so the next reload starts with no tracked rows.
        listAfficheurDefi.Clear();
    }

    
}
