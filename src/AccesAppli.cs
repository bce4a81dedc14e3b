using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AccesAppli : MonoBehaviour
{
    public const int libre = 0; // utilise l'application sans preoccupation d'expiration
    public const int explorateur = 300; // a utilisé gratuitement l'application pendant 1 semaine
    public const int payant = 1000; // peut utilisé l'application sans besoin de verifier si son compte est expiré
    public const int payantPartenaire = 1500;
    public const int NV_UTILISATEUR_MODERATEUR = 10001; // niveau si utiliateur est du cote de PELRADEX
    public const int adminPelradex = 12000; // niveau si utiliateur est du cote de PELRADEX
    public const int devPelradex = 15000; // niveau si utiliateur est du cote de PELRADEX

    public static int[] tableauNiveauUtilisateur = new int[] { libre, explorateur, payant, payantPartenaire, NV_UTILISATEUR_MODERATEUR, adminPelradex, devPelradex };
    public static string[] tableauNomNiveauUtilisateur = new string[] { "Non client", "Explorateur", "Payant", "Partenaire", "Moderateur", "Administrateur", "Développeur" };

    // variables interne

    Mc_ModifierUtilisateurBDD modifierUtilisateur;
    AjoutModifierTicketBDD ajouterTicketExpirationCompteEssai;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    ////////////////////////////////////////////////////
    /////            gestion des DROITS            /////
    ////////////////////////////////////////////////////

    // récupération des droits
    public IEnumerator setupDroitAcces(DateFiltre inDateDebutCompteGratuit, DateFiltre inDateEcheanceCompteGratuit, DialogueModaleLauncher inDialog)
    {
        if (InfoEU.espaceUtilisateur.niveauUtilisateur <= libre)
        {
            // COMPTE EDUCATIF

            // verif que la data est bonne
            if (DateFiltre.verifDateChoisi(inDateEcheanceCompteGratuit))
            {
                // il y a une date d'expiration du compte

                // verif si le compte n'est pas encore expiré
                if (DateFiltre.date1StrictementPlusAncienne(DateFiltre.dateAujourdhui, inDateEcheanceCompteGratuit) // date d'aujourd'hui est plus ancienne que la date d'expiration
                    || !DateFiltre.differenceDate(DateFiltre.dateAujourdhui, inDateEcheanceCompteGratuit)) // test si les dates sont egales
                {
                    // le compte n'est pas expiré
                    // verif que le debut est bonne
                    if (!DateFiltre.verifDateChoisi(inDateDebutCompteGratuit)
                        || DateFiltre.date1StrictementPlusAncienne(inDateDebutCompteGratuit, DateFiltre.dateAujourdhui) // test si la date de début est déjà passé 
                        || !DateFiltre.differenceDate(DateFiltre.dateAujourdhui, inDateDebutCompteGratuit))// test si les dates sont egales 
                    {
                        // le compte a deja commencé
                        // ajout d'experience
                        InfoEU.espaceUtilisateur.niveauUtilisateur = payant;// niveau utilisateur
                        InfoEU.espaceUtilisateur.accesAnimation = true;
                        InfoEU.espaceUtilisateur.accesJukeBox = true;
                        InfoEU.espaceUtilisateur.accesRemueMeninge = true;
                        InfoEU.espaceUtilisateur.accesGazette = true;
                        InfoEU.espaceUtilisateur.accesGazetteEditable = true;
                        InfoEU.espaceUtilisateur.compteEssaiActif = true;
                        FonctionDebug.Log("Compte d'essai actif");
                        yield break;
                    }
                }
                // si le code dépasse cette endroit, cela veut dire que le compte test n'est pas actif
                InfoEU.espaceUtilisateur.compteEssaiActif = false;
                InfoEU.espaceUtilisateur.niveauUtilisateur = libre;
                InfoEU.espaceUtilisateur.accesAnimation = false;
                InfoEU.espaceUtilisateur.accesJukeBox = false;
                InfoEU.espaceUtilisateur.accesRemueMeninge = false;
                InfoEU.espaceUtilisateur.accesGazette = false;
                InfoEU.espaceUtilisateur.accesGazetteEditable = false;
                FonctionDebug.Log("Compte d'essai expire");
            }
            else
            {
                // pas de date d'écheance, on en crée une, et on génère un ticket pour que Pelradex appelle ce client
                Utilisateur.utilisateurActuel.dateDebutCompteGratuit = DateFiltre.dateAujourdhui;
                Utilisateur.utilisateurActuel.dateEcheanceCompteGratuit  = DateFiltre.definirDate1SemainePlusTard();
                modifierUtilisateur = gameObject.AddComponent<Mc_ModifierUtilisateurBDD>();
                yield return StartCoroutine(modifierUtilisateur.envoyerModifUtilisateurBDD(Utilisateur.utilisateurActuel, "utilisateur"));
                // créer ticket pour signaler que le compte est expiré;
                yield return StartCoroutine(genererTicketCompteTest());
                // ajouter des droits à l'utilisateur
                InfoEU.espaceUtilisateur.niveauUtilisateur = payant;
                InfoEU.espaceUtilisateur.accesAnimation = true;
                InfoEU.espaceUtilisateur.accesJukeBox = true;
                InfoEU.espaceUtilisateur.accesRemueMeninge = true;
                InfoEU.espaceUtilisateur.accesGazette = true;
                InfoEU.espaceUtilisateur.accesGazetteEditable = true;
                InfoEU.espaceUtilisateur.compteEssaiActif = true;
            }
        }
        else
        {
            // pas gratuit, donc, il a un statut spécifique
            FonctionDebug.Log("niveau utilisateur : " + InfoEU.espaceUtilisateur.niveauUtilisateur);
        }
    }

    // test si la periode d'essai est en cours
    public static bool periodeDessaiEnCours()
    {
        return (InfoEU.espaceUtilisateur.compteEssaiActif);
    }

    private IEnumerator genererTicketCompteTest()
    {
        Ticket leTicket = new Ticket();
        NoteTicket note = new NoteTicket();
        note.date.mettreAaujourdhui();
        if (ModeApplication.isNavigation(2))
        {
            note.note = "Le compte d'essai jukebox";
        }
        else
        {
            note.note = "Le compte d'essai animation";
        }
        note.note += " de '" + Utilisateur.utilisateurActuel.contact.prenom + " " + Utilisateur.utilisateurActuel.contact.nom + " (" + Utilisateur.utilisateurActuel.contact.email + ") ' expire le ";
        note.note += Utilisateur.utilisateurActuel.dateEcheanceCompteGratuit.recupDateTexte();
        note.idEmmetteur = Utilisateur.utilisateurActuel.ID;
        note.modeDeContact = "Appli Pelradex";
        note.privePelradex = true;
        leTicket.listNotes.Add(note);
        if(Etablissement.etablissementActuel != null)
        {
            leTicket.idEtablissement = Etablissement.etablissementActuel.ID;
        }
        else
        {
            leTicket.idEtablissement = -1;
        }
        leTicket.sujet = "Expiration compte essai : " + Utilisateur.utilisateurActuel.contact.prenom + " " + Utilisateur.utilisateurActuel.contact.nom;
        leTicket.ferme = false;
        leTicket.idUtilisateur = Utilisateur.utilisateurActuel.ID;
        leTicket.privePelradex = true;
        leTicket.idTypeTicket = 3;
        leTicket.idContactPelradex = 8;
        leTicket.datePremiereEmission.mettreAaujourdhui();
        leTicket.dateDerniereEmission.mettreAaujourdhui();
        leTicket.dateEcheance = DateFiltre.copierDate(Utilisateur.utilisateurActuel.dateEcheanceCompteGratuit);
        ajouterTicketExpirationCompteEssai = gameObject.AddComponent<AjoutModifierTicketBDD>();
        yield return StartCoroutine (ajouterTicketExpirationCompteEssai.ecrireDansBDD("tickets", leTicket, 0) );
    }



    public static bool estAdminPelradex()
    {
        if (InfoEU.espaceUtilisateur == null || InfoEU.espaceUtilisateur.niveauUtilisateur < adminPelradex)
        {
            return false;
        }
        return true;
    }

    public static bool estDevPelradex()
    {
        if (InfoEU.espaceUtilisateur == null || InfoEU.espaceUtilisateur.niveauUtilisateur < devPelradex)
        {
            return false;
        }
        return true;
    }

    public static bool estModerateurPelradex()
    {
        if (InfoEU.espaceUtilisateur == null || InfoEU.espaceUtilisateur.niveauUtilisateur < NV_UTILISATEUR_MODERATEUR)
        {
            return false;
        }
        return true;
    }

    public static bool estEnModerationOuAdminGroupement()
    {
        return (InfoGeneral.enModeration == true || AG_AccueilAdminGroupement.adminGroupementEnCours == true);
    }

    public static bool membreEquipePelradex()
    {
        if(InfoEU.espaceUtilisateur == null || InfoEU.espaceUtilisateur.niveauUtilisateur < NV_UTILISATEUR_MODERATEUR)
        {
            return false;
        }
        return true;
    }

    public static bool moderationOuMembreEquipePelradex()
    {
        return (InfoGeneral.enModeration == true || membreEquipePelradex());
    }

    public static bool estClientJukeBox()
    {
        if(InfoEU.espaceUtilisateur == null || InfoEU.espaceUtilisateur.accesJukeBox == false || InfoEU.espaceUtilisateur.niveauUtilisateur < payant)
        {
            return false;
        }
        return true;
    }

    public static bool estClientGazetteEditable()
    {
        if (InfoEU.espaceUtilisateur == null || InfoEU.espaceUtilisateur.accesGazetteEditable == false || InfoEU.espaceUtilisateur.niveauUtilisateur < payant)
        {
            return false;
        }
        return true;
    }

    public static bool estClientAnimation()
    {
        if (InfoEU.espaceUtilisateur == null || InfoEU.espaceUtilisateur.accesAnimation == false || InfoEU.espaceUtilisateur.niveauUtilisateur < payant)
        {
            return false;
        }
        return true;
    }

    public static bool estClientFullPackage()
    {
        if (InfoEU.espaceUtilisateur == null || InfoEU.espaceUtilisateur.niveauUtilisateur < payant || InfoEU.espaceUtilisateur.accesAnimation == false || InfoEU.espaceUtilisateur.accesJukeBox == false || InfoEU.espaceUtilisateur.accesRemueMeninge == false || InfoEU.espaceUtilisateur.accesGazette == false)
        {
            return false;
        }
        return true;
    }

    public static bool estClient()
    {
        if (InfoEU.espaceUtilisateur == null || InfoEU.espaceUtilisateur.niveauUtilisateur < payant || (InfoEU.espaceUtilisateur.accesAnimation == false && InfoEU.espaceUtilisateur.accesJukeBox == false && InfoEU.espaceUtilisateur.accesRemueMeninge == false && InfoEU.espaceUtilisateur.accesGazette == false) )
        {
            return false;
        }
        return true;
    }
}

public class AccesProduit
{
    public bool compteEssaiActif;  // indique si le compte est en essai
    public bool compteEssaiExpire;// indique si est dans la période d'expiration

    public int niveauUtilisateur; // les niveaux utilisateur définisse les accès

    public AccesProduit()
    {
        compteEssaiActif = false;
        compteEssaiExpire = false;
        niveauUtilisateur = AccesAppli.libre;
    }

    public void reset() 
    {
        compteEssaiActif = false;
        compteEssaiExpire = false;
        niveauUtilisateur = AccesAppli.libre;
    }
}
