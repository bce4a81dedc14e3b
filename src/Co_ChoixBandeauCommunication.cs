/*
 * Lists communication elements read from the element_communication table, showing only the active
 * ones or only the inactive ones depending on a toggle, and routes the back, create and edit
 * buttons. Each load clears the shared ElementCommunication.listPreCharge and fills it from the
 * server JSON. It then clones one Co_AfficheurElementCommunication row per element that passes the
 * filter. Switching the filter destroys every row and reloads everything from the server.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Co_ChoixBandeauCommunication : MonoBehaviour
{
    public GameObject supportAfficheurCommunication;
    public GameObject afficheurCommunication;

    public Toggle choixAfficherInactif;
    /// <summary>
    /// Every cloned row is kept here so a reload can destroy them all before rebuilding.
    /// </summary>
    List<GameObject> listAfficheurCommunication = new List<GameObject>();
    // dialog 
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;
    

    // Start is called before the first frame update
    void Start()
    {
        afficheurCommunication.SetActive(false);
        StartCoroutine(afficherToutLesCommunication());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator afficherToutLesCommunication()
    {
        ElementCommunication.listPreCharge.Clear();
        LectureBDD lireEnsembleCommunication = gameObject.AddComponent<LectureBDD>();
        // Gives the newly added LectureBDD component a frame before the read starts.
        yield return 0;
        yield return StartCoroutine(lireEnsembleCommunication.lancerLecture("element_communication", false, ""));
        // On a failed parse only a log line is written, and the loop below shows whatever the list
        // holds, possibly nothing.
        if (!FonctionGeneral.tentativeEnregistrementJSONDansList<ElementCommunication>("Element Communication", lireEnsembleCommunication.recupTableauJson(), ElementCommunication.listPreCharge, dialog, popupChargement))
        {
            FonctionDebug.Log("erreur chargement des communications Pelradex");
        }
        for (int i = 0; i < ElementCommunication.listPreCharge.Count; i++)
        {
            afficherCommunication(ElementCommunication.listPreCharge[i]);
        }
    }

    void afficherCommunication(ElementCommunication inCommunicaitonPelradex) {
        // Equivalent to actif differing from the toggle. Toggle on with actif false, or toggle off
        // with actif true, shows the row; the other two cases skip it.
        if ((choixAfficherInactif.isOn && !inCommunicaitonPelradex.actif) || (inCommunicaitonPelradex.actif && !choixAfficherInactif.isOn))
        {
            // on affiche les communications inactives si l'utilisateur l'a choisi
            // sinon on affiche les communications actives.
            GameObject newDynScoreScoreGo = Instantiate(afficheurCommunication, supportAfficheurCommunication.transform);
            newDynScoreScoreGo.SetActive(true);
            // on affiche la communication :
            newDynScoreScoreGo.GetComponent<Co_AfficheurElementCommunication>().init(inCommunicaitonPelradex);
            // on le memorise pour pouvoir recharger la liste
            listAfficheurCommunication.Add(newDynScoreScoreGo);
        }
    }

    public void clicRetour()
    {
        // Moderation mode takes priority over group administration; if neither holds, the button
        // does nothing.
        if (InfoGeneral.enModeration)
        {
            SceneControllerLauncher.loadByName("AccueilAdmin");
        }
        else if (AG_AccueilAdminGroupement.adminGroupementEnCours)
        {
            SceneControllerLauncher.loadByName("AG_AccueilAdminGroupement");
        }
    }

    public void clicCreationNouvelleCommunication()
    {
        // A fresh element in the static slot makes the edit scene open with empty fields.
        ElementCommunication.elementCommEnEdition = new ElementCommunication();
        SceneControllerLauncher.loadByName("Co_EditionElementCommunication");
    }

    public void clicAfficherCommunicationDesative()
    {
        destructionDesCommunicationsAffiches();
        StartCoroutine(afficherToutLesCommunication());
    }

    void destructionDesCommunicationsAffiches()
    {
        for (int i = 0; i < listAfficheurCommunication.Count; i++)
        {
            Destroy(listAfficheurCommunication[i].gameObject);
        }
        listAfficheurCommunication.Clear();
    }
}
