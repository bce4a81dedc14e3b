/*
 * Fills one challenge tile from the shared current challenge, DefiPelradex.defiEnCours, and turns
 * a click into a scene load. init must run before clicSurLeDefi, because it stores the dialog that
 * the click uses. init compares today with the challenge's appearance, start and end dates. From
 * that it hides the tile, or shows it as upcoming with a countdown, as active with its end date,
 * or as finished. It also moves the tile to the first or last place among its siblings.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ABO_AfficheurDefi : MonoBehaviour
{

    public GameObject fondDefiActif;
    public GameObject fondDefiEnAttente;


    public Text nomDefi;
    public Text detail;
    public Text jmoins;

    /// <summary>
    /// Dialog passed in by init; clicSurLeDefi uses it only for the offline message on a finished
    /// challenge.
    /// </summary>
    DialogueModaleLauncher localDialog;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {


    
    }



    public void init(DialogueModaleLauncher inDialog)
    {

        localDialog = inDialog;

        nomDefi.text = DefiPelradex.defiEnCours.nom;
       

        fondDefiActif.SetActive(true);
        fondDefiEnAttente.SetActive(false);

        jmoins.text = "";
        detail.text = "";

        
        // The tile shows only once today is not strictly before the appearance date; before that
        // the else branch hides the whole object.
        if ( !DateFiltre.date1StrictementPlusAncienne(DateFiltre.dateAujourdhui, DefiPelradex.defiEnCours.dateApparition))
        {
            // Visible tiles move to the front of the sibling order; finished ones are moved to the
            // end just below, so running or upcoming challenges are listed first.
            gameObject.GetComponent<RectTransform>().SetAsFirstSibling();


            if (DefiPelradex.defiEnCours.termine)
            {
                detail.text = "Terminé";
                gameObject.GetComponent<RectTransform>().SetAsLastSibling();
            }
            else
            {
                // The challenge is not flagged finished, but its end date is already past, so it
                // is shown as finished with that end date.
                if (DateFiltre.date1StrictementPlusAncienne(DefiPelradex.defiEnCours.dateFin, DateFiltre.dateAujourdhui))
                {
                    detail.text = "Terminé depuis " + DefiPelradex.defiEnCours.dateFin.recupDateTexte();
                    gameObject.GetComponent<RectTransform>().SetAsLastSibling();
                }
                else
                {
                    // Today is on or after dateDebut, so the challenge is running. Otherwise it
                    // has not started yet: the waiting background is shown with J- followed by the
                    // day count from jourDate1MoinDate2(dateDebut, today).
                    if (!DateFiltre.date1StrictementPlusAncienne(DateFiltre.dateAujourdhui, DefiPelradex.defiEnCours.dateDebut))
                    {
                        detail.text = "Terminera le " + DefiPelradex.defiEnCours.dateFin.recupDateTexte();
                    }
                    else
                    {
                        fondDefiActif.SetActive(false);
                        fondDefiEnAttente.SetActive(true);

                        jmoins.text = "J-" + DateFiltre.jourDate1MoinDate2(DefiPelradex.defiEnCours.dateDebut, DateFiltre.dateAujourdhui).ToString();
                    }
                }
            }

            // A non-empty messageVignette replaces whatever detail text the date checks set, in
            // every visible state.
            if(DefiPelradex.defiEnCours.messageVignette != "")
            {
                detail.text = DefiPelradex.defiEnCours.messageVignette;
            }

        }
        else
        {
            detail.text = "";
            gameObject.SetActive(false);
        }
    }



    public void clicSurLeDefi()
    {
        // A finished challenge opens the ranking scene, which needs a connection. A running or
        // upcoming one opens the challenge home scene.
        if (DefiPelradex.defiEnCours.termine)
        {

            if (InfoMC.sessionHorsLigne)
            {
                localDialog.Open("Vous devez être connecté pour consulter le classement du défi.", () => { return; });
            }
            else
            {
                SceneControllerLauncher.loadByName("DW_ClassementDefi");
            }
        }
        else
        {
            SceneControllerLauncher.loadByName("DW_AccueilDefi");


        }

    }

}
