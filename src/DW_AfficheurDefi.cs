/*
 * List row for one challenge on the admin chooser: it shows the name, the participant and
 * animation counts, and a status text. A click makes this challenge current and opens the editor
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class DW_AfficheurDefi : MonoBehaviour
{
    private DefiPelradex localDefi;
    public Text nomDefi;
    public Text nbParticipants;
    public Text nbAnimations;
    public Text status;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(DefiPelradex inDefi)
    {
        localDefi = inDefi;
        nomDefi.text = inDefi.nom;
        nbParticipants.text = inDefi.listParticipant.Count.ToString();
        nbAnimations.text = inDefi.listIdAnimation.Count.ToString();

        // Tests run in order and the first match wins: inactive, being edited, finished flag, end
        // date passed, appearance date ahead, start date ahead, else running. Example: an active
        // challenge whose end date was yesterday shows "Terminé depuis", whatever its other dates.
        if (!inDefi.actif)
        {
            status.text = "Inactif";
            return;
        }
        else if (inDefi.enCoursDedition)
        {
            status.text = "En cours d'edition";
            return;
        }
        else if (inDefi.termine)
        {
            status.text = "Terminé et derrouillé";
            return;
        }
        else if ( DateFiltre.date1StrictementPlusAncienne(inDefi.dateFin, DateFiltre.dateAujourdhui))
        {
            status.text = "Terminé depuis " + inDefi.dateFin.recupDateTexte() ;
            return;
        }
        else if (DateFiltre.date1StrictementPlusAncienne(DateFiltre.dateAujourdhui, inDefi.dateApparition))
        {
            status.text = "Caché. Apparait le " + inDefi.dateApparition.recupDateTexte();
            return;
        }
        else if (DateFiltre.date1StrictementPlusAncienne(DateFiltre.dateAujourdhui, inDefi.dateDebut))
        {
            status.text = "Apparut. Commence le "+ inDefi.dateDebut.recupDateTexte();
            return;
        }

        
        status.text = "En cours. Termine le " + inDefi.dateFin.recupDateTexte();

    }

    public void clicEditionDuDefi()
    {
        // The editor scene reads the challenge through the static defiEnCours.
        DefiPelradex.defiEnCours = localDefi;
        SceneControllerLauncher.loadByName("DW_EditionDefi");
    }

}
