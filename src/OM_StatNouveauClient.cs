/*
 * Counts client establishments whose first qualifying ticket was issued in a chosen date range,
 * placing each one in exactly one category: Groupe, Salon, Défi or Autres. The ticket cache is
 * loaded on demand, while the establishment cache is read as it stands, so it must already be
 * filled, for example by OM_StatInscription. When that cache is empty every count stays zero.
 * Results go to a single text panel.
 */
using OpenAI;
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using System;
using UnityEngine.UI;

public class OM_StatNouveauClient : MonoBehaviour
{
    private List<DemandeInscription> listDemandeInscription = new List<DemandeInscription>();
    public GameObject ensembleChoixDateStat;
    public ChoixDate choixDateDebutStat;
    public ChoixDate choixDateFinStat;

    public GameObject ensembleVoirStat;
    public Text texteAfficheStatInscription;

    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    // Start is called before the first frame update

    void Awake()
    {
        ensembleChoixDateStat.SetActive(false);
        ensembleVoirStat.SetActive(false);
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void clicVoirLesStats()
    {
        ensembleChoixDateStat.SetActive(true);
        ensembleVoirStat.SetActive(false);
    }
    public void clicValiderChoixDatesStats()
    {
        // The results panel is shown before loading, so if the ticket load fails it keeps its
        // previous text.
        ensembleVoirStat.SetActive(true);
        StartCoroutine(voirLesStat());
    }

    IEnumerator voirLesStat()
    {
        // Wait one frame before reading the dates and loading.
        yield return null;

        DateFiltre dateDebutVoule = choixDateDebutStat.recupDate();
        DateFiltre dateFinVoule = choixDateFinStat.recupDate();

        int nbNouveauClientTotal = 0;
        int nbNouveauClientDefi = 0;
        int nbNouveauClientGroupe = 0;
        int nbNouveauClientSalon = 0;
        int nbNouveauClientAutre = 0;


        if (Ticket.listPreCharge.Count == 0)
        {            
            LectureBDD lireEnsembleTicket = gameObject.AddComponent<LectureBDD>();

            dialog.Open("Chargement ticket");
            yield return 0;



            yield return StartCoroutine(lireEnsembleTicket.lancerLecture(
                    "tickets",
                false,
                ""));

            // On failure an error dialog replaces the progress one and the coroutine stops without
            // computing stats.
            if (!FonctionGeneral.tentativeEnregistrementJSONDansList<Ticket>(
                "Ticket", 
                lireEnsembleTicket.recupTableauJson(), 
                Ticket.listPreCharge, 
                dialog, 
                popupChargement))
            {
                dialog.Open("erreur chargement des tickets", () => { });
                yield break;
            }
        }

        dialog.Open("affichage stats");

        // Only establishments that estClient reports as clients are examined.
        for (int i = 0; i < Etablissement.listPreCharge.Count; i++)
        {
            if (Etablissement.listPreCharge[i].estClient())
            {
                FonctionDebug.Log("verif ticket : "+Ticket.listPreCharge.Count.ToString());

                for (int j = 0; j < Ticket.listPreCharge.Count; j++)
                {
                    // A ticket qualifies when its type id is 3, it belongs to this establishment
                    // and its subject does not contain "CGS". Every path below ends in break, so
                    // only the first qualifying ticket in list order is used for each
                    // establishment.
                    if (Ticket.listPreCharge[j].idTypeTicket == 3 &&
                        Ticket.listPreCharge[j].idEtablissement == Etablissement.listPreCharge[i].ID &&
                        !(Ticket.listPreCharge[j].sujet.Contains("CGS")))
                    {
                        DateFiltre dateEmission = Ticket.listPreCharge[j].datePremiereEmission;

                        // Inclusive range: the ticket counts when start <= emission date <= end.
                        // Otherwise the establishment is dropped even if a later ticket would fit.
                        if (DateFiltre.date1StrictementPlusAncienne(dateEmission, dateDebutVoule) ||
                            DateFiltre.date1StrictementPlusAncienne(dateFinVoule, dateEmission))
                        {
                            break;
                        }

                        nbNouveauClientTotal++;

                        Groupement groupeLocal = null;
                        groupeLocal = Groupement.recupGroupementPrecharge(Etablissement.listPreCharge[i].idGroupementJuridique);

                        // Categories are tested in order and the first match wins: client group,
                        // then salon sector markers, then "DEF", then other. Example: sector "AGE3
                        // DEF" without a client group counts as Salon, not Défi. The four
                        // categories therefore add up to the total.
                        if (groupeLocal != null)
                        {
                            if (groupeLocal.facturation.estClient())
                            {
                                nbNouveauClientGroupe++;
                                break;
                            }
                        }

                        if(Etablissement.listPreCharge[i].secteur.Contains("AGE3") ||
                            Etablissement.listPreCharge[i].secteur.Contains("CNAAG") ||
                            Etablissement.listPreCharge[i].secteur.Contains("age3") ||
                            Etablissement.listPreCharge[i].secteur.Contains("Age3") ||
                            Etablissement.listPreCharge[i].secteur.Contains("FNADEPA") ||
                            Etablissement.listPreCharge[i].secteur.Contains("ANM"))
                        {
                            nbNouveauClientSalon++;
                            break;
                        }

                        if (Etablissement.listPreCharge[i].secteur.Contains("DEF"))
                        {
                            nbNouveauClientDefi++;
                            break;
                        }

                        
                        nbNouveauClientAutre++;
                        break;
                        
                    }

                }
            }
        }


        // The header repeats the chosen range before the counts.
        texteAfficheStatInscription.text = "Stat entre le " + dateDebutVoule.recupDateTexte() + " et le " + dateFinVoule.recupDateTexte();

        texteAfficheStatInscription.text += "\n\nNouveau clients : " + nbNouveauClientTotal.ToString();
        texteAfficheStatInscription.text += "\n\nGroupe : " + nbNouveauClientGroupe.ToString();
        texteAfficheStatInscription.text += "\n\nSalon : " + nbNouveauClientSalon.ToString();
        texteAfficheStatInscription.text += "\n\nDéfi : " + nbNouveauClientDefi.ToString();
        texteAfficheStatInscription.text += "\n\nAutres : " + nbNouveauClientAutre.ToString();

        dialog.ClosePanel();
    }
}
