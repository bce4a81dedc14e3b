/*
 * Scene that lists RemueMeninge entries read as "remue_meninge" through a LectureBDD component
 * added at runtime. A toggle selects either the deactivated and archived entries or all the
 * others. Loading clears the shared preload list, parses the returned JSON into it and
 * instantiates one row per entry that passes the filter. Switching the filter destroys the rows
 * and reruns the whole load. Creating a new entry puts a fresh RemueMeninge in the static working
 * copy before opening the editor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RMM_choixRemueMeninge : MonoBehaviour
{
    public GameObject supportAfficheurRemueMeninge;
    public GameObject afficheurRemueMeninge;
    public Toggle choixAfficherInactif;

    public DialogueModaleLauncher          dialog;
    public PopupChargement                 popupChargement;

    List<GameObject> listAfficheurRemueMeninge = new List<GameObject>();

    // Use this for initialization
    void Start()
    {
        // The template stays hidden; the rows are active clones of it.
        this.afficheurRemueMeninge.SetActive(false);
        StartCoroutine(this.afficherToutLesRemuesMeninges());
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator afficherToutLesRemuesMeninges()
    {
        RemueMeninge.listPreCharge.Clear();

        LectureBDD lireEnsembleRemueMeninge = this.gameObject.AddComponent<LectureBDD>();

        yield return 0;

        yield return StartCoroutine(lireEnsembleRemueMeninge.lancerLecture("remue_meninge", false, ""));

        // On parse failure the list is emptied so no partly read data is shown; the helper also
        // receives the dialog and loading popup.
        if (!FonctionGeneral.tentativeEnregistrementJSONDansList<RemueMeninge>("Remue Méninge", lireEnsembleRemueMeninge.recupTableauJson(), RemueMeninge.listPreCharge,
                this.dialog, this.popupChargement))
        {
            RemueMeninge.listPreCharge.Clear();
            FonctionDebug.Log("erreur chargement des remues meninge");
        }
        else
        {
            for(int k = 0; k < RemueMeninge.listPreCharge.Count; k++)
            {
                this.afficherRemueMeninge(RemueMeninge.listPreCharge[k]);
            }
        }
    }

    void afficherRemueMeninge(RemueMeninge inRemueMeninge)
    {
        // With the toggle on, only states 6 and 7 pass; with it off, every other state passes, for
        // example a project (1) or an active (5) entry. The two branches exclude each other, so
        // each entry shows under exactly one toggle setting.
        if (  (this.choixAfficherInactif.isOn && (inRemueMeninge.etat_moderation == RemueMeninge.ETAT_MOD_DESACTIVE || inRemueMeninge.etat_moderation == RemueMeninge.ETAT_MOD_ARCHIVE))
            ||(!this.choixAfficherInactif.isOn && (inRemueMeninge.etat_moderation != RemueMeninge.ETAT_MOD_DESACTIVE && inRemueMeninge.etat_moderation != RemueMeninge.ETAT_MOD_ARCHIVE))
            )
        { 
            GameObject loc = Instantiate(this.afficheurRemueMeninge, this.supportAfficheurRemueMeninge.transform);

            loc.SetActive(true);

            RMM_AfficheurRemueMeninge locAffiche = loc.GetComponent<RMM_AfficheurRemueMeninge>();
            locAffiche.init(inRemueMeninge);

            this.listAfficheurRemueMeninge.Add(loc);
        }
    }

    public void clicRetour()
    {
        // Back only acts in moderation mode; otherwise the click does nothing.
        if (InfoGeneral.enModeration)
        {
            SceneControllerLauncher.loadByName("AccueilAdmin");
        }
    }

    public void clicCreationNouveauRemueMeninge()
    {
        RemueMeninge.remueMeningeHorsLigne = new RemueMeninge();
        SceneControllerLauncher.loadByName("RMM_EditionRemueMeninge");
    }

    /// <summary>
    /// Rebuilds from scratch: old rows are destroyed first so entries are not shown twice, then the
    /// data is read again.
    /// </summary>
    public void clicAfficherRemueMeningeDesative()
    {
        this.destructionRemueMeningeAffiches();
        StartCoroutine(this.afficherToutLesRemuesMeninges());
    }

    void destructionRemueMeningeAffiches()
    {
        for(int k = 0; k <  this.listAfficheurRemueMeninge.Count; k++)
        {
            Destroy(this.listAfficheurRemueMeninge[k].gameObject);
        }

        this.listAfficheurRemueMeninge.Clear();
    }
}
