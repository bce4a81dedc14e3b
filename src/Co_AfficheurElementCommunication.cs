/*
 * Fills one list row for an ElementCommunication with its name, its appearance and disappearance
 * dates, and a status worked out from the active flag and today's date. Clicking the row stores
 * the element in the static ElementCommunication.elementCommEnEdition and opens the edit scene,
 * which reads it back from there.
 */
using UnityEngine;
using UnityEngine.UI;

public class Co_AfficheurElementCommunication : MonoBehaviour
{
    public Text nomElementComm;
    public Text dateApparition;
    public Text dateDisparition;
    public Text status;
    public GameObject flagPlanning3mois;

    // local données :
    ElementCommunication localElementCommunication;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(ElementCommunication inElementCommunication) {
        // Hidden first, so only elements flagged planning3mois show the flag.
        flagPlanning3mois.SetActive(false);
        localElementCommunication = inElementCommunication;
        nomElementComm.text = inElementCommunication.nom;
        // A date that verifDateChoisi rejects is shown as "-".
        if (DateFiltre.verifDateChoisi(inElementCommunication.dateApparation))
        {
            dateApparition.text = inElementCommunication.dateApparation.recupDateTexte();
        }
        else
        {
            dateApparition.text = "-";
        }
        if (DateFiltre.verifDateChoisi(inElementCommunication.dateDisparition))
        {
            dateDisparition.text = inElementCommunication.dateDisparition.recupDateTexte();
        }
        else
        {
            dateDisparition.text = "-";
        }
        // An inactive element reads "Inactif" whatever its dates. Take an active one appearing on
        // the 10th and disappearing on the 20th: today the 5th gives "Sera actif", today the 25th
        // gives "N'est plus actif", and today the 10th or the 20th gives "Actif", because both
        // date tests are strict.
        if (inElementCommunication.actif) {
            // on regarde si l'élément est actuellement visible selon la date.
            if ( DateFiltre.date1StrictementPlusAncienne(DateFiltre.dateAujourdhui, inElementCommunication.dateApparation))
            {
                status.text = "Sera actif\nle "+ inElementCommunication.dateApparation.recupDateTexte();
            }
            else if (  DateFiltre.date1StrictementPlusAncienne(inElementCommunication.dateDisparition, DateFiltre.dateAujourdhui))
            {
                status.text = "N'est plus actif\ndepuis le " + inElementCommunication.dateDisparition.recupDateTexte();
            }
            else
            {
                status.text = "Actif\njusqu'au " + inElementCommunication.dateDisparition.recupDateTexte();
            }
            if (inElementCommunication.planning3mois)
            {
                status.text += " (planning 3 mois)";
                flagPlanning3mois.SetActive(true);
            }
        }
        else
        {
             status.text = "Inactif";
        }
    }

    public void clicEditionElementCommuncation()
    {
        ElementCommunication.elementCommEnEdition = localElementCommunication;
        SceneControllerLauncher.loadByName("Co_EditionElementCommunication");
    }
}
