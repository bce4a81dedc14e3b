/*
 * Counts registration requests over a chosen date range and writes the totals into four text
 * panels, split by acquisition channel. A caller first hands the requests to init. The button
 * handlers then show the date pickers and, on validation, run a coroutine that fills the static
 * establishment cache if it is empty before compiling. Compilation removes duplicate requests by
 * email and filters them by date. It then looks up the matching user and establishment and
 * increments counters for both the overall total and the channel bucket. The dialog stays open
 * during loading and is closed once the texts are written.
 */
using OpenAI;
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using System;
using UnityEngine.UI;

public class OM_StatInscription : MonoBehaviour
{
    /// <summary>
    /// Private copy of the requests supplied by init; compilation reads from it and also rewrites
    /// the email of each entry it visits.
    /// </summary>
    private List<DemandeInscription> listDemandeInscription = new List<DemandeInscription>();
    public GameObject ensembleChoixDateStat;
    public ChoixDate choixDateDebutStat;
    public ChoixDate choixDateFinStat;

    public GameObject ensembleVoirStat;
    public Text texteAfficheStatInscription;
    public Text texteAfficheStatInscriptionQUALITE;
    public Text texteAfficheStatCompteTestApresInscription;
    public Text texteAfficheStatClientApresInscription;

    public DialogueModaleLauncher dialog;

    // Start is called before the first frame update

    void Awake()
    {
        // The date pickers stay hidden until clicVoirLesStats is called.
        ensembleChoixDateStat.SetActive(false);
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Replaces the stored requests with the caller's. Only references are copied, so the space
    /// stripping of emails done during compilation also changes the caller's objects. An empty
    /// input leaves nothing to count.
    /// </summary>
    public void init(List<DemandeInscription> inListDemandeInscription)
    {
        listDemandeInscription.Clear();
        for (int i = 0; i < inListDemandeInscription.Count; i++)
        {
            listDemandeInscription.Add(inListDemandeInscription[i]);
        }
    }

    public void clicVoirLesStats()
    {
        // Show the date pickers and hide any earlier results until the dates are validated.
        ensembleChoixDateStat.SetActive(true);
        ensembleVoirStat.SetActive(false);
    }
    public void clicValiderChoixDatesStats()
    {
        StartCoroutine(chargementPuisAffichageStat());
    }

    /// <summary>
    /// Loads establishments when needed, then compiles. The static cache is filled only when empty,
    /// so later runs reuse it, and OM_StatNouveauClient reads the same list without loading it.
    /// </summary>
    IEnumerator chargementPuisAffichageStat()
    {
        dialog.Open("Lancement des stats...");

        if (Etablissement.listPreCharge.Count == 0)
        {
            dialog.Open("Chargement des etablissements en cours...");
            LectureBDD lectureEtablissement = gameObject.AddComponent<LectureBDD>();
            // Let one frame pass after adding the reader, then wait for the whole read before
            // parsing its JSON array into the cache.
            yield return null;
            yield return StartCoroutine(lectureEtablissement.lancerLecture(
                    "etablissement",
                    true,
                    ""));
            Etablissement.listPreCharge = FonctionGeneral.recupListObjetApartirJson<Etablissement>(lectureEtablissement.recupTableauJson());
        }

        compilationEtAffichageStat();
    }

    /// <summary>
    /// Builds the five counter families below, each split into Salon, social networks, SEO and
    /// other, and writes them to the panels. Within a family the four channel counters always add
    /// up to its total, because every counted request enters exactly one channel branch under the
    /// same conditions as the total.
    /// </summary>
    void compilationEtAffichageStat()
    {
        ensembleVoirStat.SetActive(true);

        DateFiltre dateDebutVoule = choixDateDebutStat.recupDate();
        DateFiltre dateFinVoule = choixDateFinStat.recupDate();

        int nbInscription = 0;
        int nbInscriptionSalon = 0;
        int nbInscriptionReseauSocieux = 0;
        int nbInscriptionSEO = 0;
        int nbInscriptionAutre = 0;

        // Requests for which estDeQualite is true.
        int nbInscriptionQUALITE = 0;
        int nbInscriptionSalonQUALITE = 0;
        int nbInscriptionReseauSocieuxQUALITE = 0;
        int nbInscriptionSEOQUALITE = 0;
        int nbInscriptionAutreQUALITE = 0;

        // Requests whose email matches an existing user; displayed as trial accounts.
        int nbInscriptionCourt = 0;
        int nbInscriptionSalonCourt = 0;
        int nbInscriptionReseauSocieuxCourt = 0;
        int nbInscriptionSEOCourt = 0;
        int nbInscriptionAutreCourt = 0;

        // Requests whose user's establishment estClient reports as a client.
        int nbInscriptionClient = 0;
        int nbInscriptionSalonClient = 0;
        int nbInscriptionReseauSocieuxClient = 0;
        int nbInscriptionSEOClient = 0;
        int nbInscriptionAutreClient = 0;

        // Requests whose establishment is not a client but estAncienClient reports as a former
        // one.
        int nbInscriptionAncienClient = 0;
        int nbInscriptionSalonAncienClient = 0;
        int nbInscriptionReseauSocieuxAncienClient = 0;
        int nbInscriptionSEOAncienClient = 0;
        int nbInscriptionAutreAncienClient = 0;

        // Emails already seen, so each address is counted at most once.
        List<string> listEmailAjoute = new List<string>();

        for (int i = 0; i < listDemandeInscription.Count; i++)
        {
            // Strip spaces so the duplicate check and the user lookup see the same form of the
            // address; this writes back into the shared request object.
            listDemandeInscription[i].contact.email = listDemandeInscription[i].contact.email.Replace(" ", "");

        // Skip free newsletter requests, repeated addresses, strings without '@' and internal or
        // test addresses. The email is recorded before the date checks below, so only the first
        // request per address in list order is considered. If that one is outside the range, later
        // ones with the same address are not counted either.
        if (!listDemandeInscription[i].demandeGazetteGratuite &&
            !listEmailAjoute.Contains(listDemandeInscription[i].contact.email) &&
            listDemandeInscription[i].contact.email.Contains("@") &&
            !listDemandeInscription[i].contact.email.Contains("@pelradex") &&
            !listDemandeInscription[i].contact.email.Contains("test@"))
            {
                listEmailAjoute.Add(listDemandeInscription[i].contact.email);

                // A null user leaves the establishment null too, so such requests count only in
                // the overall and quality families.
                Utilisateur utilisateurCree = Utilisateur.recupUtilisateurAvecEmail(listDemandeInscription[i].contact.email);

                Etablissement etablissementCree = null;

                if (utilisateurCree != null)
                {
                    etablissementCree = Etablissement.recupEtablissementPrecharge(utilisateurCree.idEtablissement);
                }

                DateFiltre dateDemande = new DateFiltre(listDemandeInscription[i].dateDemande);
                // Inclusive range: a request is kept when start <= date <= end. Example with start
                // 1 March and end 31 March: 28 February fails here, 31 March passes the next check
                // through the equality test, and 1 April fails it.
                if (DateFiltre.date1StrictementPlusAncienne(dateDemande, dateDebutVoule))
                {
                    continue;
                }

                if (!(DateFiltre.date1StrictementPlusAncienne(dateDemande, dateFinVoule) ||
                    DateFiltre.verifDateEgale(dateFinVoule, dateDemande)))
                {
                    continue;
                }

                // A request dated on or after the user's free-account expiry date is excluded.
                // Only users with no expiry date, or requests made before it, are counted.
                if (utilisateurCree != null &&
                    utilisateurCree.dateEcheanceCompteGratuit != null &&
                    !DateFiltre.date1StrictementPlusAncienne(dateDemande, utilisateurCree.dateEcheanceCompteGratuit))
                {
                    continue;
                }

                nbInscription++;
                if (listDemandeInscription[i].estDeQualite())
                {
                    nbInscriptionQUALITE++;
                }

                if (utilisateurCree != null)
                {
                    nbInscriptionCourt++;
                    // Client is tested first, so an establishment that also reports as a former
                    // client is counted only as a client.
                    if (etablissementCree != null && etablissementCree.estClient())
                    {
                        nbInscriptionClient++;
                    }
                    else if (etablissementCree != null && etablissementCree.estAncienClient())
                    {
                        nbInscriptionAncienClient++;
                    }
                }


                //compilation par type d'acquisition
                if (listDemandeInscription[i].typeAcquisition == 1)
                {
                    // typeAcquisition 1 is the Salon channel. 2, 3 and 7 are grouped as social
                    // networks and 5 as SEO. Any other value falls into Autres.
                    nbInscriptionSalon++;
                    if (listDemandeInscription[i].estDeQualite())
                    {
                        nbInscriptionSalonQUALITE++;
                    }

                    if (utilisateurCree != null)
                    {
                        nbInscriptionSalonCourt++;
                        if (etablissementCree != null && etablissementCree.estClient())
                        {
                            nbInscriptionSalonClient++;
                        }
                        else if (etablissementCree != null && etablissementCree.estAncienClient())
                        {
                            nbInscriptionSalonAncienClient++;
                        }
                    }
                }
                else if (listDemandeInscription[i].typeAcquisition == 2 ||
                        listDemandeInscription[i].typeAcquisition == 3 ||
                        listDemandeInscription[i].typeAcquisition == 7)
                {
                    nbInscriptionReseauSocieux++;
                    if (listDemandeInscription[i].estDeQualite())
                    {
                        nbInscriptionReseauSocieuxQUALITE++;
                    }

                    if (utilisateurCree != null)
                    {
                        nbInscriptionReseauSocieuxCourt++;
                        if (etablissementCree != null && etablissementCree.estClient())
                        {
                            nbInscriptionReseauSocieuxClient++;
                        }
                        else if (etablissementCree != null && etablissementCree.estAncienClient())
                        {
                            nbInscriptionReseauSocieuxAncienClient++;
                        }
                    }
                }
                else if (listDemandeInscription[i].typeAcquisition == 5)
                {
                    nbInscriptionSEO++;
                    if (listDemandeInscription[i].estDeQualite())
                    {
                        nbInscriptionSEOQUALITE++;
                    }

                    if (utilisateurCree != null)
                    {
                        nbInscriptionSEOCourt++;
                        if (etablissementCree != null && etablissementCree.estClient())
                        {
                            nbInscriptionSEOClient++;
                        }
                        else if (etablissementCree != null && etablissementCree.estAncienClient())
                        {
                            nbInscriptionSEOAncienClient++;
                        }
                    }
                }
                else
                {
                    // Reached for any typeAcquisition other than 1, 2, 3, 5 or 7.
                    nbInscriptionAutre++;
                    if (listDemandeInscription[i].estDeQualite())
                    {
                        nbInscriptionAutreQUALITE++;
                    }

                    if (utilisateurCree != null)
                    {
                        nbInscriptionAutreCourt++;
                        if (etablissementCree != null && etablissementCree.estClient())
                        {
                            nbInscriptionAutreClient++;
                        }
                        else if (etablissementCree != null && etablissementCree.estAncienClient())
                        {
                            nbInscriptionAutreAncienClient++;
                        }
                    }
                }
            }
        }

        // Texts are rebuilt on each run; the first assignment replaces the previous result.
        texteAfficheStatInscription.text = "Nb inscription : " + nbInscription.ToString();
        texteAfficheStatInscription.text += "\n\nSalon : " + nbInscriptionSalon.ToString();
        texteAfficheStatInscription.text += "\n\nRéseaux sociaux : " + nbInscriptionReseauSocieux.ToString();
        texteAfficheStatInscription.text += "\n\nSEO : " + nbInscriptionSEO.ToString();
        texteAfficheStatInscription.text += "\n\nAutres : " + nbInscriptionAutre.ToString();

        texteAfficheStatInscriptionQUALITE.text = "Nb inscription qualité : " + nbInscriptionQUALITE.ToString();
        texteAfficheStatInscriptionQUALITE.text += "\n\nSalon : " + nbInscriptionSalonQUALITE.ToString();
        texteAfficheStatInscriptionQUALITE.text += "\n\nRéseaux sociaux : " + nbInscriptionReseauSocieuxQUALITE.ToString();
        texteAfficheStatInscriptionQUALITE.text += "\n\nSEO : " + nbInscriptionSEOQUALITE.ToString();
        texteAfficheStatInscriptionQUALITE.text += "\n\nAutres : " + nbInscriptionAutreQUALITE.ToString();

        texteAfficheStatCompteTestApresInscription.text = "Nb compte essai : " + nbInscriptionCourt.ToString();
        texteAfficheStatCompteTestApresInscription.text += "\n\nSalon : " + nbInscriptionSalonCourt.ToString();
        texteAfficheStatCompteTestApresInscription.text += "\n\nRéseaux sociaux : " + nbInscriptionReseauSocieuxCourt.ToString();
        texteAfficheStatCompteTestApresInscription.text += "\n\nSEO : " + nbInscriptionSEOCourt.ToString();
        texteAfficheStatCompteTestApresInscription.text += "\n\nAutres : " + nbInscriptionAutreCourt.ToString();

        // The client line shows current plus former clients, then the former count in parentheses.
        // Example: 3 clients and 1 former client give "Nb client : 4 (-1)".
        texteAfficheStatClientApresInscription.text = "Nb client : " + (nbInscriptionClient + nbInscriptionAncienClient).ToString() + " (-" + (nbInscriptionAncienClient).ToString() + ")";

        
        texteAfficheStatClientApresInscription.text += "\n\nSalon : " + (nbInscriptionSalonClient + nbInscriptionSalonAncienClient).ToString() + " (-" + (nbInscriptionSalonAncienClient).ToString() + ")";
        
        texteAfficheStatClientApresInscription.text += "\n\nRéseaux sociaux : " + (nbInscriptionReseauSocieuxClient + nbInscriptionReseauSocieuxAncienClient).ToString() + " (-" + (nbInscriptionReseauSocieuxAncienClient).ToString() + ")";
        
        texteAfficheStatClientApresInscription.text += "\n\nSEO : " + (nbInscriptionSEOClient + nbInscriptionSEOAncienClient).ToString() + " (-" + (nbInscriptionSEOAncienClient).ToString() + ")";
        
        texteAfficheStatClientApresInscription.text += "\n\nAutres : " + (nbInscriptionAutreClient + nbInscriptionAutreAncienClient).ToString() + " (-" + (nbInscriptionAutreAncienClient).ToString() + ")";

        // Close the dialog opened by the coroutine now that every panel is filled.
        dialog.ClosePanel();

    }
}
