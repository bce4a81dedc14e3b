/*
 * Runs the back office and the client-side billing, support and report screens end to end against
 * the local server. Each test seeds rows with Partie.Inserer, or edits a stored row's JSON in
 * place, then reaches a screen by logging in and clicking, or by loading the scene directly. It
 * fills fields and calls handlers by name through Partie.Set and Partie.Call. Results are checked
 * in the server's tables through Table and Texte and on the current controller through Ecran.
 * Partie.Attendre waits for saves and loads that end on a later frame; Lecteur.Frames runs a fixed
 * number of frames when that suffices.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Serveur;
using UnityEngine;
using UnityStandIn;
using Xunit;
using static Partie;

/// Administration, support, billing and report jobs (K9-K17, L1, L2, M1, N1-N4, O1-O3), played through
/// their scenes' controllers as the player drives them.
public class AdministrationTests
{
    /// <summary>
    /// Casts the current controller to the expected screen. Another screen being up throws
    /// InvalidCastException, so a wrong navigation fails at once.
    /// </summary>
    static T Ecran<T>() where T : MonoBehaviour => (T)Lecteur.Controleur;

    /// <summary>
    /// Loads a scene directly instead of clicking to it, for screens whose way in is not what the
    /// test checks.
    /// </summary>
    static void Scene(string nom) => Lecteur.ChargerScene(nom);

    /// <summary>
    /// Returns one table of a server database: the seeded one unless nomBdd is given.
    /// </summary>
    static List<Dictionary<string, object>> Table(Partie partie, string nomTable, string nomBdd = Seed.nomBdd) => partie.serveur.Base.Table(nomBdd, nomTable);

    /// <summary>
    /// Reads a dotted path, such as facturation.nouveauNiveauUtilisateur, from the row's stored
    /// object and returns it as text.
    /// </summary>
    static string Texte(Dictionary<string, object> ligne, string chemin) => Json.Texte(Json.Champ(ligne, chemin));

    /// <summary>
    /// Reads an instance field by name, public or not, through reflection; used for private flags
    /// such as chargementEnCours. For a name that does not exist, GetField returns null and the
    /// call throws NullReferenceException.
    /// </summary>
    static object Prive(object objet, string champ) =>
        objet.GetType().GetField(champ, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(objet);

    /// <summary>
    /// Returns a date jours days from today (negative for the past), so the test dates follow the
    /// day the test runs.
    /// </summary>
    static DateFiltre Dans(int jours)
    {
        DateFiltre date = new DateFiltre();
        date.mettreAaujourdhui(jours);
        return date;
    }

    /// Presses a dialog's first (0) or second (1) button.
    static void Repondre(DialogueModaleLauncher dialogue, int bouton = 0) => (bouton == 0 ? dialogue.yesButton : dialogue.noButton).onClick.Invoke();

    /// A second account, of a second establishment (not a client unless niveau is given); returns the user's ID.
    static long AutreCompte(Partie partie, string email, int niveau = 0)
    {
        // Builds the second establishment with the given level in its billing; level 0 unless the
        // caller passes one.
        Etablissement etablissement = new Etablissement { raisonSocial = "Les Tilleuls", ville = "Lyon" };
        etablissement.facturation.nouveauNiveauUtilisateur = niveau;
        long idEtablissement = partie.Inserer("etablissement", etablissement);
        Utilisateur utilisateur = new Utilisateur { idEtablissement = (int)idEtablissement };
        utilisateur.contact.nom = "Martin";
        utilisateur.contact.prenom = "Louise";
        utilisateur.contact.email = email;
        long id = partie.Inserer("utilisateur", utilisateur);
        // The establishment was inserted before the user's ID existed, so its stored object is
        // edited in place to list that user. The last row of the table is taken to be the one just
        // inserted.
        Dictionary<string, object> ligne = Table(partie, "etablissement").Last();
        ligne[Json.OBJET] = Json.ModifierChamp(Json.Texte(ligne[Json.OBJET]), "listIdUtilisateur", new List<long> { id });
        return id;
    }

    /// <summary>
    /// Deserializes every row of a table into T with JsonUtility, in table order.
    /// </summary>
    static List<T> Liste<T>(Partie partie, string nomTable) => Table(partie, nomTable).Select(l => JsonUtility.FromJson<T>(Json.Objet(l))).ToList();

    /// The establishment list, a scene whose controller the project lacks: it holds every establishment and
    /// shows each as a row; the row of idEtablissement is clicked.
    static void ChoisirEtablissement(Partie partie, long idEtablissement)
    {
        // Once the choice scene is up, the establishment cache is filled from the table. One row
        // copy is set up for the wanted establishment and clicked, as the list would do for that
        // row.
        partie.Attendre(() => partie.Scene == "OM_ChoixEtablissement");
        Etablissement.listPreCharge = Liste<Etablissement>(partie, "etablissement");
        OM_AfficheurEtablissement ligne = Copie<OM_AfficheurEtablissement>();
        ligne.init(Etablissement.recupEtablissementPrecharge((int)idEtablissement), null);
        ligne.clicModererEtablissement();
    }

    /// The seeded account made staff (its establishment at a staff level), logged in, then taken into the
    /// back office by the catalogue's moderation button; waits until the back office has loaded.
    static void Moderation(Partie partie, int niveau = AccesAppli.adminPelradex)
    {
        CommeAuDemarrage();
        Dictionary<string, object> etablissement = Table(partie, "etablissement")[0];
        // The seeded establishment's stored level is overwritten before login, so the session
        // starts at the given staff level: admin by default, dev when a test passes it.
        etablissement[Json.OBJET] = Json.ModifierChamp(Json.Texte(etablissement[Json.OBJET]), "facturation.nouveauNiveauUtilisateur", (long)niveau);
        partie.Inserer("type_usage", new TypeUsage());
        partie.Inserer("anim_automate", new AnimationAutomate());
        partie.SeConnecter();
        // The back office is reached through the catalogue's moderation button, with the catalogue
        // loaded directly.
        Scene("Ca_Catalogue");
        partie.Call("clicModeration");
        // The back office is ready once the admin home is up, its private loading flag is cleared
        // and moderation mode is on.
        partie.Attendre(() => partie.Scene == "AccueilAdmin" && !(bool)Prive(Lecteur.Controleur, "chargementEnCours") && InfoGeneral.enModeration);
    }

    // ------------------------------------------------------------------ K10, L1: users

    [Fact]
    public void K10_UnUtilisateurTrouveEstExporteEtSonMotDePasseReinitialise()
    {
        using (Partie partie = new Partie())
        {
            // The other account is at the paying level; its user ID is kept to find its row later.
            long id = AutreCompte(partie, "louise@exemple.fr", AccesAppli.payant);
            Moderation(partie);
            partie.Call("clicModererUtilisateur");
            // The user choice screen loads establishments first, and its private
            // etablissementCharge flag marks the end of that load.
            partie.Attendre(() => partie.Scene == "OM_ChoixUtilisateur" && (bool)Prive(Lecteur.Controleur, "etablissementCharge"));
            OM_ChoixUtilisateur choix = Ecran<OM_ChoixUtilisateur>();
            // The search uses part of the name in lower case and the start of the email; one user,
            // the other account, is expected.
            partie.Set("entreeNom.text", "martin");
            partie.Set("entreeMail.text", "louise@");
            partie.Call("clicRechercherUtilisateur");
            Assert.Equal("1", choix.afficheNbrUtilisateurFiltre.text);

            // The file browser's chosen path is set to the test folder, so the export writes
            // rapport_activite.csv there after one frame.
            FileBrowser.cheminChoisi = Partie.dossier;
            partie.Call("clicGenererExcelUtilisateur", "false");
            Lecteur.Frames(1);
            // The expected CSV row holds the last name, the first name, an empty field and the
            // email, separated by commas.
            Assert.Contains("Martin,Louise,,louise@exemple.fr", File.ReadAllText(Path.Combine(Partie.dossier, "rapport_activite.csv")));

            // The first result row opens that user's personal space under moderation.
            choix.supportUtilisateur.transform.GetChild(0).GetComponent<OM_AfficheurChoixUtilisateur>().clicModererUtilisateur();
            partie.Attendre(() => partie.Scene == "Mc_espacepersonnel");
            Lecteur.Frames(1);
            partie.Call("clicModifierMotDePasse");
            Mc_espacepersonnel espace = Ecran<Mc_espacepersonnel>();
            // Confirming the dialog resets the password, and the wait is on the mail text showing
            // it.
            Repondre(espace.dialog);
            partie.Attendre(() => espace.emailDeReinitMDP.text.Contains("mdp : "));
            // The new password is read back from the user's row: 6 characters, and the same value
            // as in the mail text.
            string motDePasse = Texte(Table(partie, "utilisateur").Single(l => Json.IdDe(l) == id), "contact.motDePasse");
            Assert.Equal(6, motDePasse.Length);
            Assert.Contains("mdp : " + motDePasse, espace.emailDeReinitMDP.text);
        }
    }

    [Fact]
    public void K10_UnAdministrateurNeReinitialisePasLeMotDePasseDuneEquipePelradex()
    {
        using (Partie partie = new Partie())
        {
            // The colleague's establishment is at the moderator level, and the password reset
            // below is expected to be refused for it.
            AutreCompte(partie, "collegue@exemple.fr", AccesAppli.NV_UTILISATEUR_MODERATEUR);
            Moderation(partie);
            partie.Call("clicModererUtilisateur");
            partie.Attendre(() => partie.Scene == "OM_ChoixUtilisateur" && (bool)Prive(Lecteur.Controleur, "etablissementCharge"));
            // An empty name and the start of the email narrow the search down to the colleague.
            partie.Set("entreeNom.text", "");
            partie.Set("entreeMail.text", "collegue@");
            partie.Call("clicRechercherUtilisateur");
            Ecran<OM_ChoixUtilisateur>().supportUtilisateur.transform.GetChild(0).GetComponent<OM_AfficheurChoixUtilisateur>().clicModererUtilisateur();
            partie.Attendre(() => partie.Scene == "Mc_espacepersonnel");
            Lecteur.Frames(1);
            partie.Call("clicModifierMotDePasse");
            Assert.Equal("Vous n'avez pas le droit de modifier le compte d'un administrateur de Pelradex", Ecran<Mc_espacepersonnel>().dialog.texte.text);
        }
    }

    [Fact]
    public void L1_LAdministrateurDeLEtablissementInviteUnCompteExistant()
    {
        using (Partie partie = new Partie())
        {
            CommeAuDemarrage();
            // A user of a second establishment at level 0, who is to be invited into the seeded
            // establishment.
            long id = AutreCompte(partie, "invite@exemple.fr");
            partie.SeConnecter();
            Scene("Mc_espacepersonnel");
            partie.Call("clicAdminetablissement");
            // The establishment admin screen opens from the personal space; the wait expects one
            // user row, the seeded user.
            partie.Attendre(() => partie.Scene == "Mc_AdminEtablissement" && Ecran<Mc_AdminEtablissement>().supportUtilisateur.transform.childCount == 1);
            Mc_AdminEtablissement admin = Ecran<Mc_AdminEtablissement>();
            partie.Call("clicCommencerInvitation");
            partie.Set("entrerEmail.text", "invite@exemple.fr");
            partie.Call("clicInviterEmail");
            // A confirmation naming the invited email is shown before anything is saved.
            partie.Attendre(() => admin.dialog.texte.text == "invite@exemple.fr va être ajouté dans votre établissement");
            Repondre(admin.dialog);
            // Confirming reloads the admin screen; the wait needs a new controller showing two
            // user rows.
            partie.Attendre(() => Lecteur.Controleur is Mc_AdminEtablissement e && e != admin && e.supportUtilisateur.transform.childCount == 2);
            // The invited user now points at establishment 1, and the establishment lists both
            // users, the seeded one first.
            Assert.Equal("1", Texte(Table(partie, "utilisateur").Single(l => Json.IdDe(l) == id), "idEtablissement"));
            Assert.Equal("[1," + id + "]", Texte(Table(partie, "etablissement")[0], "listIdUtilisateur"));
        }
    }

    // ------------------------------------------------------------------ N1, N4: quote and promo codes

    [Fact]
    public void N1_LeDevisChiffreLesLitsAvecLeCodePromoEtDemandeUnDevisDetaille()
    {
        using (Partie partie = new Partie())
        {
            CommeAuDemarrage();
            partie.SeConnecter();
            // A promo code valid for 30 more days, inserted after login and before the quote
            // screen loads its codes.
            partie.Inserer("code_promo", new CodePromo { nom = "AUTOMNE", description = "10 % offerts", reductionOffertePct = 10, dateEcheance = Dans(30) });
            List<Dictionary<string, object>> tickets = Table(partie, "tickets");
            Scene("De_Devis");
            // Opening the quote screen writes a 'consult quote' ticket and loads the promo codes;
            // the wait covers both.
            partie.Attendre(() => tickets.Count == 1 && CodePromo.listPreCharge.Count == 1);
            Assert.Equal(Ticket.idTicketConsulterDevis, long.Parse(Texte(tickets[0], "idTypeTicket")));

            partie.Set("entreNbLits.text", "300");
            // The code is typed in lower case and is still matched, as the description shown below
            // proves.
            partie.Set("entreCodePromo.text", "automne");
            partie.Call("clicChangementCodePromo");
            De_Devis devis = Ecran<De_Devis>();
            Assert.Equal("10 % offerts", devis.texteCodePromo.text);
            // The expected total is 90 % of 216. It is formatted with "0.00" in the current
            // culture so the decimal separator matches the screen's text.
            Assert.Equal(194.4f.ToString("0.00"), devis.tarifTotalMensuel.text);

            // A detailed quote request adds a second ticket, of its own type.
            partie.Call("clicDemandeDevisDetaille");
            partie.Attendre(() => devis.dialog.texte.text.StartsWith("Votre demande de devis a été envoyée"));
            Assert.Equal(Ticket.idTicketDemandeDevisDetaille, long.Parse(Texte(tickets[1], "idTypeTicket")));
        }
    }

    [Fact]
    public void N1_UnCodePromoExpireNeReduitPasLePrix()
    {
        using (Partie partie = new Partie())
        {
            CommeAuDemarrage();
            partie.SeConnecter();
            // A 50 % code whose due date was yesterday.
            partie.Inserer("code_promo", new CodePromo { nom = "ETE", reductionOffertePct = 50, dateEcheance = Dans(-1) });
            Scene("De_Devis");
            partie.Attendre(() => CodePromo.listPreCharge.Count == 1);
            partie.Set("entreNbLits.text", "10");
            partie.Set("entreCodePromo.text", "ETE");
            partie.Call("clicChangementCodePromo");
            De_Devis devis = Ecran<De_Devis>();
            // For an expired code the screen shows the expiry message in place of the description.
            Assert.StartsWith("Le code promo 'ETE' a expiré le", devis.texteCodePromo.text);
            Assert.Equal(23.2f.ToString("0.00"), devis.tarifTotalMensuel.text); // 10 beds are billed as 29
        }
    }

    [Fact]
    public void N4_UnCodePromoCreeEnModerationEstAppliqueParLeDevis()
    {
        using (Partie partie = new Partie())
        {
            Moderation(partie);
            partie.Call("clicEditerCodePromo");
            partie.Attendre(() => partie.Scene == "OM_ChoixCodePromo");
            // A new code is created from the choice screen and then filled in its editor.
            partie.Call("clicNouveauCodePromo");
            partie.Attendre(() => partie.Scene == "OM_EditerCodePromo");
            partie.Set("nomCodePromo.text", "HIVER");
            partie.Set("descriptionCodePromo.text", "20 % offerts");
            partie.Set("ifReductionOffertePct.text", "20");
            // The due date, 30 days ahead, is typed into the picker's day, month and year fields,
            // followed by its three update calls.
            ChoixDate echeance = Ecran<OM_EditerCodePromo>().choixDateEcheance;
            DateFiltre dans30 = Dans(30);
            echeance.entreeJour.text = dans30.jour.ToString();
            echeance.entreeMois.text = dans30.mois.ToString();
            echeance.entreeAnnee.text = dans30.annee.ToString();
            echeance.updateJour();
            echeance.updateMois();
            echeance.updateAnnee();
            partie.Call("envoyerCodePromo");
            partie.Attendre(() => partie.Scene == "OM_ChoixCodePromo");
            // Sending saves one row and returns to the choice screen; the reduction is stored as
            // 20.
            Dictionary<string, object> code = Assert.Single(Table(partie, "code_promo"));
            Assert.Equal("20", Texte(code, "reductionOffertePct"));

            Scene("De_Devis");
            partie.Attendre(() => CodePromo.listPreCharge.Count == 1);
            partie.Set("entreNbLits.text", "100");
            partie.Set("entreCodePromo.text", "HIVER");
            partie.Call("clicChangementCodePromo");
            // 64 is 80 % of 80, the expected price for 100 beds once the 20 % code is applied.
            Assert.Equal(64f.ToString("0.00"), Ecran<De_Devis>().tarifTotalMensuel.text);
        }
    }

    // ------------------------------------------------------------------ M1: support tickets

    [Fact]
    public void M1_LeClientCreeUnTicketLeVoitEtYAjouteUneNote()
    {
        using (Partie partie = new Partie())
        {
            CommeAuDemarrage();
            partie.SeConnecter();
            List<Dictionary<string, object>> tickets = Table(partie, "tickets");
            // The scene's nine ticket-type filters, and the due-date picker of its note form.
            Disposer<Ti_VoirTicketCompte>(t =>
            {
                t.tg_types_ticket = Enumerable.Range(0, 9).Select(i => new GameObject("type" + i).AddComponent<UnityEngine.UI.Toggle>()).ToArray();
                t.afficheurToutesNoteTicket.ajouterNoteTicket.choixDate = Copie<ChoixDate>();
            });
            Scene("Ti_VoirTicketCompte");
            Ti_VoirTicketCompte ecran = Ecran<Ti_VoirTicketCompte>();
            Ti_CreationTicketClient creation = ecran.creationTicketSAV;
            Lecteur.Frames(1);

            partie.Call("clicSignalerProbleme");
            Lecteur.Frames(1);
            // Sending with an empty subject and detail is refused with a dialog.
            creation.clicEnvoyerTicket();
            Assert.Equal("Veuillez entrer le sujet et le détail.", creation.dialog.texte.text);

            creation.entreSujet.text = "Le loto ne démarre pas";
            creation.entreNoteTicket.text = "Écran noir au lancement.";
            creation.clicEnvoyerTicket();
            // A full send writes the ticket and shows a thank-you message; the ticket belongs to
            // establishment 1, the logged-in one.
            partie.Attendre(() => tickets.Count == 1 && creation.dialog.texte.text.StartsWith("Merci"));
            Assert.Equal("1", Texte(tickets[0], "idEtablissement"));
            Assert.Equal("Le loto ne démarre pas", Texte(tickets[0], "sujet"));
            // Closing the thank-you reloads the ticket list; the wait needs a new controller with
            // one ticket row.
            Repondre(creation.dialog);
            partie.Attendre(() => Lecteur.Controleur is Ti_VoirTicketCompte e && e != ecran && e.supportTickets.transform.childCount == 1);
            ecran = Ecran<Ti_VoirTicketCompte>();
            Assert.Equal("nb ticket: 1", ecran.afficheNombreDeTicket.text);

            // Opening the ticket shows its notes; a note is then typed and sent from the add-note
            // panel.
            ecran.supportTickets.transform.GetChild(0).GetComponent<Ti_AfficheurTicket>().clicAfficherTicket();
            Ti_AjouterNoteTicket note = ecran.afficheurToutesNoteTicket.ajouterNoteTicket;
            Lecteur.Frames(1);
            note.entreNoteTicket.text = "Résolu après redémarrage.";
            note.clicEnvoyerNote();
            // The note field is emptied once the note is sent, which ends the wait; the note then
            // appears in the ticket's stored object.
            partie.Attendre(() => note.entreNoteTicket.text == "");
            Assert.Contains("Résolu après redémarrage.", Json.Texte(tickets[0][Json.OBJET]));
        }
    }

    // ------------------------------------------------------------------ K16: update notices and terms

    [Fact]
    public void K16_LaMiseAJourEtUneNouvelleVersionDesCGSSontEnregistrees()
    {
        using (Partie partie = new Partie())
        {
            // Publishing an update and editing the terms are run at the dev staff level.
            Moderation(partie, AccesAppli.devPelradex);
            // An archive is written into the server's Appli folder so the link typed below points
            // at an existing file.
            string zip = Path.Combine(partie.serveur.Base.DossierFichiers, "Appli", "version101.zip");
            Directory.CreateDirectory(Path.GetDirectoryName(zip));
            File.WriteAllText(zip, "zip");

            partie.Call("clicNouvelleMAJ");
            // The dialog's first button leads to the update editor; the second, used further down,
            // leads to the terms list.
            Repondre(Ecran<AccueilAdmin>().dialog);
            partie.Attendre(() => partie.Scene == "MAJ_EditeurMiseAJour");
            MAJ_EditeurMiseAJour maj = Ecran<MAJ_EditeurMiseAJour>();
            partie.Attendre(() => maj.saisiVersion.text == "100");
            partie.Set("saisiLienServeur.text", "upload/Appli/version101.zip");
            partie.Set("saisiVersion.text", "101");
            partie.Set("saisiDescription.text", "Nouveaux jeux");
            partie.Call("clicEditerVlogicielDansBDD");
            partie.Attendre(() => partie.Scene == "AccueilAdmin");
            // Saving writes one mise_a_jour row whose object and version column both hold 101.
            Dictionary<string, object> ligne = Assert.Single(Table(partie, "mise_a_jour"));
            Assert.Equal("101", Texte(ligne, "version"));
            Assert.Equal("101", Json.Texte(ligne[Json.VERSION]));

            // The admin home must finish loading before the button is clicked again.
            partie.Attendre(() => !(bool)Prive(Lecteur.Controleur, "chargementEnCours"));
            partie.Call("clicNouvelleMAJ");
            Repondre(Ecran<AccueilAdmin>().dialog, 1);
            partie.Attendre(() => partie.Scene == "CGS_ChoixCGS");
            partie.Call("clicCreationNouveauCGS");
            partie.Attendre(() => partie.Scene == "ECGS_EditeurCGS");
            partie.Set("affichNom.text", "Conditions 2027");
            partie.Set("affichVersion.text", "2");
            partie.Set("affichLienPDF.text", "upload/CGS/cgs_v2.pdf");
            // A new terms version is saved from its editor; the table then holds two rows, the new
            // one second, with version 2.
            partie.Call("clicEnregistrerModification");
            partie.Attendre(() => partie.Scene == "CGS_ChoixCGS");
            List<Dictionary<string, object>> cgs = Table(partie, "cgs_pelradex");
            Assert.Equal(2, cgs.Count);
            Assert.Equal("Conditions 2027", Texte(cgs[1], "nom"));
            Assert.Equal("2", Json.Texte(cgs[1][Json.VERSION]));
        }
    }
    // ------------------------------------------------------------------ K17: communication banners

    [Fact]
    public void K17_UnBandeauEstEnregistreAvecSonEtablissementCible()
    {
        using (Partie partie = new Partie())
        {
            Moderation(partie);
            partie.Call("clicCommunicationInApp");
            partie.Attendre(() => partie.Scene == "Co_ChoixBandeauCommunication");
            partie.Call("clicCreationNouvelleCommunication");
            partie.Attendre(() => partie.Scene == "Co_EditionElementCommunication");
            partie.Set("entreeNom.text", "Nouveautés");
            partie.Set("description.text", "Trois nouveaux jeux ce mois-ci");
            partie.Set("versionLogicielMin.text", "-1");
            partie.Set("versionLogicielMax.text", "-1");
            // Adding participants leaves the editor for the establishment list, and the typed name
            // is expected again on return.
            partie.Call("clicAjouterParticipants");

            // Establishment 1, the seeded one, is picked.
            ChoisirEtablissement(partie, 1);
            partie.Attendre(() => partie.Scene == "Co_EditionElementCommunication");
            Co_EditionElementCommunication edition = Ecran<Co_EditionElementCommunication>();
            // The target row template gets a Co_AfficheurEtablissement and a Text for its name,
            // both added to the template object itself.
            edition.afficheurEtablissementCible.AddComponent<Co_AfficheurEtablissement>().nomEtablissement = edition.afficheurEtablissementCible.AddComponent<UnityEngine.UI.Text>();
            partie.Attendre(() => edition.supportAfficheurEtablissementCible.transform.childCount == 1);
            Assert.Equal("Nouveautés", edition.entreeNom.text);

            // Appearance is set for tomorrow through the date picker.
            ChoixDate apparition = edition.choixDateApparition;
            DateFiltre demain = Dans(1);
            apparition.entreeJour.text = demain.jour.ToString();
            apparition.entreeMois.text = demain.mois.ToString();
            apparition.entreeAnnee.text = demain.annee.ToString();
            apparition.updateJour();
            apparition.updateMois();
            apparition.updateAnnee();
            partie.Set("choixActif.isOn", "true");
            partie.Call("clicValiderCreationElementCommunication");
            // Validating an active item first warns that it will become visible; confirming saves
            // it and returns to the banner list.
            Assert.StartsWith("Attention ! Cette communication sera visible", edition.dialog.texte.text);
            Repondre(edition.dialog);
            partie.Attendre(() => partie.Scene == "Co_ChoixBandeauCommunication");
            Dictionary<string, object> bandeau = Assert.Single(Table(partie, "element_communication"));
            Assert.Equal("Nouveautés", Texte(bandeau, "nom"));
            // The saved item targets only establishment 1.
            Assert.Equal("[1]", Texte(bandeau, "listIdEtablissementCible"));
        }
    }
    // ------------------------------------------------------------------ K13: sign-up and quote requests

    [Fact]
    public void K13_LesDemandesDInscriptionEtDeDevisSontTraiteesEtExportees()
    {
        using (Partie partie = new Partie())
        {
            // A sign-up request asking for a free gazette goes to the sign-up database, and a
            // quote request goes to the quote database; neither is in the seeded database.
            DemandeInscription demande = new DemandeInscription { nomEtablissement = "Les Lilas", dateDemande = "2026/11/02", demandeGazetteGratuite = true };
            demande.contact.nom = "Petit";
            demande.contact.email = "jeanne@leslilas.fr";
            partie.Inserer("demande_inscription", demande, InfoGeneral.nomBddInscription);
            partie.Inserer("demande_devis", new Devis { nom = "Durand", etablissement = "Les Pins", nbMoisAnimation = 12 }, InfoGeneral.nomBddDevis);
            Moderation(partie);
            partie.Call("clicGestionInscription");
            partie.Attendre(() => partie.Scene == "OM_GestionInscription");
            OM_GestionInscription gestion = Ecran<OM_GestionInscription>();
            // The row templates are set after the screen loads; the wait is on two rows, the
            // sign-up request being the second.
            gestion.objetDemandeDinscription = Modele("OM_AfficheurDemandeInscription");
            gestion.objetDemandeDevis = Modele("OM_AfficheurDemandeDevis");
            partie.Attendre(() => gestion.supportSignalerProbleme.transform.childCount == 2);

            OM_AfficheurDemandeInscription ligne = gestion.supportSignalerProbleme.transform.GetChild(1).GetComponent<OM_AfficheurDemandeInscription>();
            // Opening the sign-up request, marking it handled and saving sets dejaTraite in its
            // stored row.
            ligne.clicSurLaDemandeInscription();
            ligne.affichageCompletDemandeInscription.choixDemandeDejaTraite.isOn = true;
            ligne.affichageCompletDemandeInscription.clicModifierLaDemande();
            List<Dictionary<string, object>> inscriptions = Table(partie, "demande_inscription", InfoGeneral.nomBddInscription);
            partie.Attendre(() => Texte(inscriptions[0], "dejaTraite") == "1");

            // With gazette requests shown, the export writes the request's contact, email
            // included, to the CSV.
            partie.Set("choixVoirDemandeDeGazette.isOn", "true");
            FileBrowser.cheminChoisi = Partie.dossier;
            partie.Call("clicGenererExcelGazetteHorsSerie");
            Lecteur.Frames(1);
            Assert.Contains(",Petit,,jeanne@leslilas.fr,", File.ReadAllText(Path.Combine(Partie.dossier, "rapport_activite.csv")));

            // Back on the admin home, the test waits for it to finish loading before opening the
            // quote requests.
            partie.Call("clicAnnuler");
            partie.Attendre(() => partie.Scene == "AccueilAdmin" && !(bool)Prive(Lecteur.Controleur, "chargementEnCours"));
            partie.Call("clicDemandeDevis");
            partie.Attendre(() => partie.Scene == "OM_GestionDevis");
            OM_GestionDevis devis = Ecran<OM_GestionDevis>();
            devis.objetDemandeDevis = Modele("OM_AfficheurDevis");
            partie.Attendre(() => devis.supportDemandeDevis.transform.childCount == 1);
            OM_AfficheurDevis ligneDevis = devis.supportDemandeDevis.transform.GetChild(0).GetComponent<OM_AfficheurDevis>();
            Assert.Equal("570 € HT", ligneDevis.afficheurSommeTotal.text);
            // Closing the quote through its moderation panel and confirming sets ferme in its
            // stored row.
            ligneDevis.clicModererDevis();
            ligneDevis.modererDevis.choixFerme.isOn = true;
            ligneDevis.modererDevis.clicModererDevis();
            Repondre(devis.dialog);
            List<Dictionary<string, object>> demandesDevis = Table(partie, "demande_devis", InfoGeneral.nomBddDevis);
            partie.Attendre(() => Texte(demandesDevis[0], "ferme") == "1");
        }
    }
    // ------------------------------------------------------------------ K14: reported problems and fraud

    static UtilisationAnimation Utilisation(int idUtilisateur, DateFiltre date, int heureDebut, int heureFin, int idAnimation = 7) => new UtilisationAnimation
    {
        idAnimation = idAnimation, idUtilisateur = idUtilisateur, idEtablissement = 1, dateAnimation = date,
        heureDebutAnimation = new HeureFiltre(heureDebut, 0, 0), heureFinAnimation = new HeureFiltre(heureFin, 0, 0),
    };

    [Fact]
    public void K14_UnProblemeSignaleEstCorrigeEtUnPartageDeCompteDetecte()
    {
        using (Partie partie = new Partie())
        {
            // A problem report from user 1 on animation 7, dated today.
            partie.Inserer("probleme_animation", new SignalerProblemeEnJeu { idUtilisateur = 1, idAnimation = 7, dateProbleme = Dans(0), heureProbleme = new HeureFiltre(10, 0, 0), descriptionDuProbleme = "Le son coupe" });
            // Two uses by user 1 today, 10 to 11 on animation 7 and 10 to 12 on animation 8, whose
            // hours overlap; the fraud list is expected to show one entry.
            partie.Inserer("utilisations", Utilisation(1, Dans(0), 10, 11));
            partie.Inserer("utilisations", Utilisation(1, Dans(0), 10, 12, 8));
            Moderation(partie);
            partie.Call("clicAnimationHL");
            partie.Attendre(() => partie.Scene == "OM_StatAnimHL");
            OM_StatAnimHL stat = Ecran<OM_StatAnimHL>();
            // The row templates for problems and frauds are set once the screen is up.
            stat.objetSignalerProbleme = Modele("OM_AfficheurProblemeHorsLigne");
            stat.afficheurFraude = Modele("OM_afficheurFraude");
            partie.Attendre(() => stat.supportSignalerProbleme.transform.childCount == 1);

            partie.Call("clicAfficherLesFraudes");
            // The fraud rows are checked straight after the click, with no wait.
            Assert.Equal(1, stat.supportAfficheurFraude.transform.childCount);

            OM_AfficheurProblemeHorsLigne ligne = stat.supportSignalerProbleme.transform.GetChild(0).GetComponent<OM_AfficheurProblemeHorsLigne>();
            ligne.clicSurLeProbleme();
            OM_EditerSignalerProbleme edition = ligne.editerProbleme;
            Assert.Equal("Le son coupe", edition.descriptionProbleme.text);
            // The description is changed and the problem marked handled; confirming saves both to
            // the stored row.
            edition.descriptionProbleme.text = "Le son coupe : fichier remplacé";
            edition.problemeTraite.isOn = true;
            edition.clicEnvoyerModification();
            Repondre(edition.dialog);
            Dictionary<string, object> probleme = Table(partie, "probleme_animation")[0];
            partie.Attendre(() => Texte(probleme, "problemeTraite") == "1");
            Assert.Equal("Le son coupe : fichier remplacé", Texte(probleme, "descriptionDuProbleme"));
        }
    }
    // ------------------------------------------------------------------ K15: usage archive

    [Fact]
    public void K15_LesUtilisationsSontResumeesPuisLesEssaisArchives()
    {
        using (Partie partie = new Partie())
        {
            // A test run that starts and ends at 10:00 with no content played, and a real one-hour
            // use that plays three contents.
            UtilisationAnimation essai = Utilisation(1, new DateFiltre(10, 3, 2024), 10, 10, 5);
            UtilisationAnimation vraie = Utilisation(1, new DateFiltre(11, 3, 2024), 10, 11, 6);
            vraie.listContenuJoue = new List<int> { 1, 2, 3 };
            long idEssai = partie.Inserer("utilisations", essai);
            partie.Inserer("utilisations", vraie);
            // The establishment's old archive holds a use of animation 4; the light summary and
            // the recent list start empty.
            ListAncienneUtilisation archive = new ListAncienneUtilisation { idEtablissement = 1 };
            archive.listAncienneUtilisationAnimation.Add(new AncienneUtilisation { idAnimation = 4, dateAnimation = new DateFiltre(2, 1, 2023), nbMinuteAnimation = 40 });
            partie.Inserer("list_utilisations_anciennes", archive);
            partie.Inserer("list_utilisations_anciennes_new_legere", new ListAncienneUtilisation { idEtablissement = 1 });
            partie.Inserer("list_utilisations_recentes", new ListDerniereUtilisation(1));
            Moderation(partie, AccesAppli.devPelradex);
            Scene("OM_ArchivageUtilisations");
            OM_ArchivageUtilisations archivage = Ecran<OM_ArchivageUtilisations>();
            // The archiving screen is loaded directly at dev level, and its dialog reports how
            // many establishments have a use list.
            partie.Attendre(() => archivage.dialog.texte.text == "Recuperation 1 etablissements avec liste utilisation");

            // Updating the summary is expected to add animation 6 next to the archived 4, and to
            // leave out animation 5, the empty test run.
            partie.Call("clicMAJancienneUtilisationsArchivees");
            partie.Attendre(() => archivage.boutonDeplacerNouvelleUtilisationVersArchive.activeSelf);
            string resume = Json.Texte(Table(partie, "list_utilisations_anciennes_new_legere").Single()[Json.OBJET]);
            Assert.Contains("\"idAnimation\":4", resume);
            Assert.Contains("\"idAnimation\":6", resume);
            Assert.DoesNotContain("\"idAnimation\":5", resume);

            // Moving uses to the archive leaves one row in utilisations and puts the test run into
            // the year table for 2024.
            partie.Call("clicSuppressionEtArchivageUtilisation");
            List<Dictionary<string, object>> utilisations = Table(partie, "utilisations");
            partie.Attendre(() => utilisations.Count == 1);
            Assert.Equal(idEssai, Json.IdDe(Assert.Single(Table(partie, "archive-utilisation-2024"))));
        }
    }
    // ------------------------------------------------------------------ K11, K9, N3: establishments

    static long Etablissement2(Partie partie) => partie.Inserer("etablissement", new Etablissement { raisonSocial = "Les Acacias", ville = "Nantes", codePostal = 44000 });

    /// <summary>
    /// Opens establishment moderation from the admin home for one ID, waits until its level list
    /// has options, and checks that the screen shows that ID.
    /// </summary>
    static OM_ModerationEtablissment ModererEtablissement(Partie partie, long id)
    {
        partie.Call("clicModererEtablissement");
        ChoisirEtablissement(partie, id);
        partie.Attendre(() => partie.Scene == "OM_ModerationEtablissment" && Ecran<OM_ModerationEtablissment>().choixNiveauUtilisateur.options.Count > 0);
        Assert.Equal(id.ToString(), Ecran<OM_ModerationEtablissment>().afficheIdBdd.text);
        return Ecran<OM_ModerationEtablissment>();
    }

    [Fact]
    public void K11_LesDroitsEtLeForfaitHeuresSontEnregistresPuisLEtablissementSupprime()
    {
        using (Partie partie = new Partie())
        {
            long id = Etablissement2(partie);
            Moderation(partie);
            OM_ModerationEtablissment moderation = ModererEtablissement(partie, id);
            // Ticking the animation product for an establishment that is not a client is refused.
            partie.Set("clientAnimation.isOn", "true");
            partie.Call("clicEnregistrer");
            Assert.StartsWith("Vous avez coché un produit mais l'établissement est non client.", moderation.dialog.texte.text);

            // Level option 2 is chosen; the level stored below is expected as 1000.
            partie.Set("choixNiveauUtilisateur.value", "2");
            // The hours package is turned on, its start date typed, and 40 paid hours entered.
            partie.Set("choixForfaitHeure.isOn", "true");
            partie.Call("clicChoixForfaitHeure");
            ChoixDate debut = moderation.dateDebutContratForfaitHeure;
            debut.entreeJour.text = "1";
            debut.entreeMois.text = "9";
            debut.entreeAnnee.text = "2026";
            debut.updateJour();
            debut.updateMois();
            debut.updateAnnee();
            partie.Set("nbHeureTotalPaye.text", "40");
            partie.Call("clicEnregistrer");
            // A successful save ends on a dialog asking whether to leave moderation.
            partie.Attendre(() => moderation.dialog.texte.text == "Voulez vous quitter la moderation de cet établissement ?");
            Dictionary<string, object> ligne = Table(partie, "etablissement").Single(l => Json.IdDe(l) == id);
            Assert.Equal("1000", Texte(ligne, "facturation.nouveauNiveauUtilisateur"));
            Assert.Equal("1", Texte(ligne, "facturation.accesAnimation"));
            Assert.Equal("40", Texte(ligne, "facturation.nbHeureTotalPayee"));
            Assert.Equal("2026", Texte(ligne, "facturation.dateDebutContratForfaitHeure.annee"));

            // The second button stays on the screen, and the establishment is then deleted after a
            // confirmation.
            Repondre(moderation.dialog, 1);
            partie.Call("clicSupprimerEtablissement");
            Repondre(moderation.dialog);
            partie.Attendre(() => partie.Scene == "OM_ChoixEtablissement");
            Assert.DoesNotContain(Table(partie, "etablissement"), l => Json.IdDe(l) == id);
        }
    }

    [Fact]
    public void K11_UnAdministrateurNeModifiePasUnEtablissementDeLEquipe()
    {
        using (Partie partie = new Partie())
        {
            // Establishment 1 is the one Moderation raised to staff level, and its save is
            // refused.
            Moderation(partie);
            OM_ModerationEtablissment moderation = ModererEtablissement(partie, 1);
            partie.Call("clicEnregistrer");
            Assert.Equal("Vous n'avez pas le droit de modifier des etablissements administrateurs de Pelradex", moderation.dialog.texte.text);
        }
    }

    [Fact]
    public void K9_LeModeFamilleDeLEtablissementEstEnregistreSurLEspaceParents()
    {
        using (Partie partie = new Partie())
        {
            long id = Etablissement2(partie);
            Moderation(partie);
            OM_ModerationEtablissment moderation = ModererEtablissement(partie, id);
            partie.Call("clicModifierModeFamille");
            OM_ModificationPelradexFamilleEtablissement famille = moderation.scriptModifPelradexFamille;
            // The family panel shows the parents' space address followed by ?e= and the
            // establishment ID.
            Assert.Equal(InfoPelradexFamille.adresseEspaceParents + "?e=" + id, famille.urlModeFamilleEtablissement.text);
            famille.clicModifier();
            Lecteur.Frames(2);
            Assert.Equal("Vous devez choisir la latitude et la longitude de l'établissement.", moderation.dialog.texte.text);

            famille.choixActivationAccesFamille.isOn = true;
            // The coordinates are typed with a comma as the decimal separator; the latitude is
            // expected in the parents base with a dot, as 47.21.
            famille.choixLatitude.text = "47,21";
            famille.choixLongitude.text = "-1,55";
            famille.clicModifier();
            // The establishment's row must show family access; the parents base then holds one
            // copy of the establishment.
            partie.Attendre(() => Table(partie, "etablissement").Single(l => Json.IdDe(l) == id) is var e && Texte(e, "facturation.accesPelradexFamille") == "1");
            Dictionary<string, object> parents = Assert.Single(Table(partie, "etablissement", "base_parents"));
            Assert.Equal("47.21", Texte(parents, "latitude"));
            Assert.Equal("1", Texte(parents, "facturation.accesPelradexFamille"));
        }
    }
    [Fact]
    public void N3_UneFactureEnvoyeeEstListeeEnregistreePuisRetiree()
    {
        using (Partie partie = new Partie())
        {
            long id = Etablissement2(partie);
            Moderation(partie);
            OM_ModerationEtablissment moderation = ModererEtablissement(partie, id);
            // The invoice panel is a copy given its row template.
            AG_AffichageFactureEtDevis factures = Copie<AG_AffichageFactureEtDevis>();
            factures.afficheurFacture = Modele("AG_AfficheurFacture");
            string pdf = Path.Combine(Partie.dossier, "facture-2026.pdf");
            File.WriteAllText(pdf, "%PDF-1.4");
            // The chosen file is a small PDF in the test folder. Adding it uploads it under
            // FactureDevis, in a folder named etab followed by the establishment ID, and adds one
            // row.
            FileBrowser.cheminChoisi = pdf;
            factures.clicAjouterNouvelleFacture();
            partie.Attendre(() => factures.contentAfficheurFacture.transform.childCount == 1);
            Assert.True(File.Exists(Path.Combine(partie.serveur.Base.DossierFichiers, "_racine", "FactureDevis", "etab" + id, "facture-2026.pdf")));

            Dictionary<string, object> ligne = Table(partie, "etablissement").Single(l => Json.IdDe(l) == id);
            // Saving the establishment stores the list of invoice file names.
            partie.Call("clicEnregistrer");
            partie.Attendre(() => Texte(ligne, "listFactureDevis") == "[\"facture-2026.pdf\"]");

            factures.contentAfficheurFacture.transform.GetChild(0).GetComponent<AG_AfficheurFacture>().clicSupprimerFactureDevis();
            // Confirming the removal takes the row away after one frame; the next save stores an
            // empty list.
            Repondre(factures.dialog);
            Lecteur.Frames(1);
            Assert.Equal(0, factures.contentAfficheurFacture.transform.childCount);
            partie.Call("clicEnregistrer");
            partie.Attendre(() => Texte(ligne, "listFactureDevis") == "[]");
        }
    }
    // ------------------------------------------------------------------ N2: renewal

    [Fact]
    public void N2_LaFinDEngagementProcheAfficheLeBandeauEtOuvreLeDevisDeRenouvellement()
    {
        using (Partie partie = new Partie())
        {
            CommeAuDemarrage();
            // An engagement end 10 days ahead and a renewal quote name are written into the seeded
            // establishment's stored object before login.
            DateFiltre fin = Dans(10);
            Dictionary<string, object> etablissement = Table(partie, "etablissement")[0];
            string objet = Json.Texte(etablissement[Json.OBJET]);
            objet = Json.ModifierChamp(objet, "facturation.dateFinEngagementPrecis.jour", (long)fin.jour);
            objet = Json.ModifierChamp(objet, "facturation.dateFinEngagementPrecis.mois", (long)fin.mois);
            objet = Json.ModifierChamp(objet, "facturation.dateFinEngagementPrecis.annee", (long)fin.annee);
            etablissement[Json.OBJET] = Json.ModifierChamp(objet, "nomDevisRenouvellement", "devis-2027.pdf");
            Disposer<ABO_AccueilBoiteOutil>(a => a.afficheurOutil = Enumerable.Range(0, 5).Select(i => Copie<ABO_AfficheurOutil>().gameObject).ToArray());
            partie.SeConnecter();
            ABO_Renouvellement renouvellement = Ecran<ABO_AccueilBoiteOutil>().renouvellement;
            // The renewal button appears when the end is near; both the banner and a dialog give
            // the date.
            partie.Attendre(() => renouvellement.boutonRenouvellementAbonnement.activeSelf);
            Assert.Equal("Votre abonnement s'arrêtera le " + fin.recupDateTexte(), renouvellement.texteBandeauRenouvellement.text);
            Assert.StartsWith("Votre abonnement à l'application Pelradex s'arrêtera le", renouvellement.dialog.texte.text);
            List<string> journal = new List<string>();
            // The log is listened to only while the dialog is answered, so the check sees the URL
            // that this answer opened.
            Lecteur.Journal += journal.Add;
            Repondre(renouvellement.dialog);
            Lecteur.Journal -= journal.Add;
            Assert.Equal("Le lien est en cours d'ouverture dans votre navigateur internet.", renouvellement.dialog.texte.text);
            // The opened URL is the server address followed by FactureDevis/etab1/ and the quote
            // file name.
            Assert.Contains("[Application.OpenURL] " + InfoGeneral.adresseServer + "FactureDevis/etab1/devis-2027.pdf", journal);
        }
    }
    // ------------------------------------------------------------------ K12: groups

    [Fact]
    public void K12_LeGroupementEnregistreRattacheSesEtablissements()
    {
        using (Partie partie = new Partie())
        {
            long idEtablissement = Etablissement2(partie);
            Groupement groupement = new Groupement { nom = "Groupe Horizon" };
            // The group lists the second establishment.
            groupement.listIdEtablissement.Add((int)idEtablissement);
            long id = partie.Inserer("groupement", groupement);
            Moderation(partie);
            partie.Call("clicModererGroupement");

            // The group list, a scene whose controller the project lacks: every group and establishment, a row per group.
            partie.Attendre(() => partie.Scene == "OM_ChoixGroupement");
            // Groups and establishments are loaded from their tables, then one row is set up for
            // the group and clicked.
            Groupement.listPreCharge = Liste<Groupement>(partie, "groupement");
            Etablissement.listPreCharge = Liste<Etablissement>(partie, "etablissement");
            OM_AfficheurGroupement ligne = Copie<OM_AfficheurGroupement>();
            ligne.init(Groupement.listPreCharge[0], null);
            ligne.clicModererGroupement();
            partie.Attendre(() => partie.Scene == "OM_ModerationGroupement" && Ecran<OM_ModerationGroupement>().raisonSocial.text == "Groupe Horizon");

            // Level option 2, the animation product and content exclusivity are chosen; saving
            // returns to the group list.
            partie.Set("choixNiveauUtilisateur.value", "2");
            partie.Set("clientAnimation.isOn", "true");
            partie.Set("exclusiviteContenus.isOn", "true");
            partie.Call("clicEnregistrer");
            partie.Attendre(() => partie.Scene == "OM_ChoixGroupement");
            Dictionary<string, object> ligneGroupement = Assert.Single(Table(partie, "groupement"));
            Assert.Equal("1000", Texte(ligneGroupement, "facturation.nouveauNiveauUtilisateur"));
            Assert.Equal("1", Texte(ligneGroupement, "exclusiviteContenus"));
            // The save also links the listed establishment to the group through its
            // idGroupementJuridique.
            Assert.Equal(id.ToString(), Texte(Table(partie, "etablissement").Single(l => Json.IdDe(l) == idEtablissement), "idGroupementJuridique"));
        }
    }
    /// The legacy legal-group form (no screen loads it) opened by staff in add mode, its type list filled; the
    /// thread's culture, that the form's Start switches to fr-FR, is put back after the test.
    static void FormulaireGroupement(Action<Partie, Mc_AjoutModifGroupementJuridique, long> test)
    {
        // The culture in force before the test is kept and restored in the finally block, whether
        // the test passes or throws.
        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
        try
        {
            using (Partie partie = new Partie())
            {
                long idType = partie.Inserer("type_etablissement", new TypEtablissement { typeEtablissement = "EHPAD" });
                Moderation(partie);
                // The form opens in add mode, with no group set.
                InfoMC.ajouterGroupeJuridique = true;
                InfoMC.GROUPEMENT = null;
                Scene("Mc_AjoutModifGroupementJuridique");
                Mc_AjoutModifGroupementJuridique formulaire = Ecran<Mc_AjoutModifGroupementJuridique>();
                // The type combo counts as loaded once it has two options, after the inserted type
                // is added.
                partie.Attendre(() => formulaire.typetablissement.comboBox.options.Count == 2);
                // An Image is added to the combo so the form has something to colour when no type
                // is chosen.
                formulaire.typetablissement.comboBox.image = formulaire.typetablissement.comboBox.gameObject.AddComponent<UnityEngine.UI.Image>();
                test(partie, formulaire, idType);
            }
        }
        finally
        {
            System.Globalization.CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void K12_LeFormulaireDeGroupementJuridiqueEnregistreUnNouveauGroupement() => FormulaireGroupement((partie, formulaire, idType) =>
    {
        // Combo option 1 picks the inserted type, whose ID is checked as idStatut below.
        partie.Set("typetablissement.comboBox.value", "1");
        formulaire.groupeJuridique.textSaisie.text = "Groupe Horizon";
        formulaire.codePostal.textSaisie.text = "44000";
        foreach (ControleSaisie nombre in new[] { formulaire.longitude, formulaire.latitude, formulaire.numeroSiren, formulaire.nombreDetablissement })
            nombre.textSaisie.text = "12";
        formulaire.niveauUtilisateur.textSaisie.text = AccesAppli.payant.ToString();
        // The sum is typed in French form, with a space for thousands, a decimal comma and the
        // euro sign; it is expected stored as 1234.5.
        formulaire.sommeVersee.textSaisie.text = "1 234,50 €";
        partie.Call("btnEnregistrer_OnClick");
        // Saving first asks for confirmation; confirming saves the group and shows the success
        // message.
        Assert.Equal("Voulez-vous enregistrer ?", formulaire.dialog.texte.text);
        Repondre(formulaire.dialog);
        partie.Attendre(() => formulaire.dialog.texte.text == "Ce groupement a été ajouter avec succèes.");
        Dictionary<string, object> ligne = Assert.Single(Table(partie, "groupement"));
        // The name is stored in upper case.
        Assert.Equal("GROUPE HORIZON", Texte(ligne, "nom"));
        Assert.Equal(idType.ToString(), Texte(ligne, "idStatut"));
        Assert.Equal("1234.5", Texte(ligne, "facturation.sommeVersee"));
        // The sign-up date is expected as today, formatted yyyy/MM/dd.
        Assert.Equal(DateTime.Now.ToString("yyyy/MM/dd"), Texte(ligne, "facturation.dateInscription"));
    });

    [Fact]
    public void K12_LeFormulaireDeGroupementSansTypeDEtablissementEstRefuse() => FormulaireGroupement((partie, formulaire, idType) =>
    {
        // Only the name is filled and no type is chosen.
        formulaire.groupeJuridique.textSaisie.text = "Groupe Horizon";
        partie.Call("btnEnregistrer_OnClick");
        Assert.Equal("Votre formulaire est mal rempli.", formulaire.labelTousLesErreurs.text);
        // The type combo is expected to turn cyan, and the save confirmation is not shown.
        Assert.Equal(Color.cyan, formulaire.typetablissement.comboBox.image.color);
        Assert.NotEqual("Voulez-vous enregistrer ?", formulaire.dialog.texte.text);
    });

    [Fact]
    public void N3_UneFactureDuGroupementEstListeeEnregistreePuisRetiree()
    {
        using (Partie partie = new Partie())
        {
            long id = partie.Inserer("groupement", new Groupement { nom = "Groupe Horizon", numSiren = 12 });
            Moderation(partie);
            // The group moderation's invoice panel gets its row template before the screen loads.
            Disposer<OM_ModerationGroupement>(m => m.affichageFactureEtDevis.afficheurFacture = Modele("AG_AfficheurFactureGroupement"));
            // Goes from the group list to this group's moderation screen and returns its invoice
            // panel. It is used twice, because saving returns to the list.
            Func<AG_AffichageFactureEtDevisGroupement> ModererGroupement = () =>
            {
                partie.Attendre(() => partie.Scene == "OM_ChoixGroupement");
                Groupement.listPreCharge = Liste<Groupement>(partie, "groupement");
                Etablissement.listPreCharge = Liste<Etablissement>(partie, "etablissement");
                OM_AfficheurGroupement ligneChoix = Copie<OM_AfficheurGroupement>();
                ligneChoix.init(Groupement.listPreCharge[0], null);
                ligneChoix.clicModererGroupement();
                partie.Attendre(() => partie.Scene == "OM_ModerationGroupement" && Ecran<OM_ModerationGroupement>().raisonSocial.text == "Groupe Horizon");
                return Ecran<OM_ModerationGroupement>().affichageFactureEtDevis;
            };
            partie.Call("clicModererGroupement");
            AG_AffichageFactureEtDevisGroupement factures = ModererGroupement();
            string pdf = Path.Combine(Partie.dossier, "facture-groupe.pdf");
            File.WriteAllText(pdf, "%PDF-1.4");
            FileBrowser.cheminChoisi = pdf;
            factures.clicAjouterNouvelleFacture();
            partie.Attendre(() => factures.contentAfficheurFacture.transform.childCount == 1);
            // The upload lands under FactureDevis, in a folder named groupement followed by the
            // group ID.
            Assert.True(File.Exists(Path.Combine(partie.serveur.Base.DossierFichiers, "_racine", "FactureDevis", "groupement" + id, "facture-groupe.pdf")));
            Dictionary<string, object> ligne = Table(partie, "groupement").Single();
            partie.Call("clicEnregistrer");
            partie.Attendre(() => Texte(ligne, "listFactureDevis") == "[\"facture-groupe.pdf\"]");

            // Reopening the group shows the saved invoice as one row with its file name; that row
            // is then removed and the group saved again.
            factures = ModererGroupement();
            Lecteur.Frames(1);
            AG_AfficheurFactureGroupement facture = factures.contentAfficheurFacture.transform.GetChild(0).GetComponent<AG_AfficheurFactureGroupement>();
            Assert.Equal("facture-groupe.pdf", facture.afficheurNomPdf.text);
            facture.clicSupprimerFactureDevis();
            Repondre(factures.dialog);
            Lecteur.Frames(1);
            Assert.Equal(0, factures.contentAfficheurFacture.transform.childCount);
            partie.Call("clicEnregistrer");
            partie.Attendre(() => Texte(ligne, "listFactureDevis") == "[]");
        }
    }
    // ------------------------------------------------------------------ O2: dashboards

    static void Choisir(ChoixDate choix, DateFiltre date)
    {
        // Types the date into the picker's three fields, then calls the three update methods.
        choix.entreeJour.text = date.jour.ToString();
        choix.entreeMois.text = date.mois.ToString();
        choix.entreeAnnee.text = date.annee.ToString();
        choix.updateJour();
        choix.updateMois();
        choix.updateAnnee();
    }

    [Fact]
    public void O2_LesNotesLesGazettesEtLesNouveauxClientsSontComptes()
    {
        using (Partie partie = new Partie())
        {
            // Three ratings of animation 7: two in the last week (4 and 5, only one with a
            // comment) and one 40 days ago.
            partie.Inserer("note_commentaire", new NoteCommentaire { note = 4, commentaire = "Très bien", dateCreation = Dans(-2), idAnimation = 7 });
            partie.Inserer("note_commentaire", new NoteCommentaire { note = 5, commentaire = "", dateCreation = Dans(-1), idAnimation = 7 });
            partie.Inserer("note_commentaire", new NoteCommentaire { note = 1, commentaire = "", dateCreation = Dans(-40), idAnimation = 7 });
            partie.Inserer("gazette_etablissement", new GazetteEtablissement { IDetablissement = 1 });
            partie.Inserer("utilisation_gazette", new StatGazettePelradex { idGazette = 3, listIdEtablissement = new List<int> { 1, 2 } });
            partie.Inserer("tickets", new Ticket { idEtablissement = 1, idTypeTicket = Ticket.idTicketInscription, sujet = "Inscription: Camille Demo", datePremiereEmission = Dans(-5) });
            Moderation(partie);
            partie.Call("clicStatNoteAnimation");
            // The board loads every rating; the wait reads its private list until all three are
            // there.
            partie.Attendre(() => partie.Scene == "BoardStatNoteAnimation" && ((List<NoteCommentaire>)Prive(Lecteur.Controleur, "listToutesNotesBDD")).Count == 3);
            BoardStatNoteAnimation notes = Ecran<BoardStatNoteAnimation>();
            // Searching the last 7 days keeps the two recent ratings: an average of 4.5, two
            // notes, one comment.
            Choisir(notes.choixDateDebut, Dans(-7));
            Choisir(notes.choixDateFin, Dans(0));
            partie.Call("clicRechercher");
            Assert.Equal("Note moyenne : " + FonctionTexte.recupFloat2ChiffresApresVirgule(4.5f) + "\nNombre notes : 2\nNombre commentaires : 1", notes.texteBilan.text);

            // The gazette panel of the statistics board, for the establishments of the report.
            Mc_GenererRapportDactivite.listEtablissementPourRapport = Liste<Etablissement>(partie, "etablissement");
            // The gazette panel is a copy that reads the report's establishment list and the
            // gazette tables seeded above.
            OM_VoirStatGazette gazettes = Copie<OM_VoirStatGazette>();
            gazettes.clicVoirLesStatGazette();
            partie.Attendre(() => gazettes.textStatGazetteGeneral.text != "");
            Assert.Equal("Nb client gazette = 1\n\nNb client gazette éditable = 1\n\nNb utilisation gazette pelradex = 1\n\nNb gazettes éditées = 1", gazettes.textStatGazetteGeneral.text);

            // The new-client panel of the same board, over the last month.
            Etablissement.listPreCharge = Mc_GenererRapportDactivite.listEtablissementPourRapport;
            OM_StatNouveauClient clients = Copie<OM_StatNouveauClient>();
            clients.clicVoirLesStats();
            Choisir(clients.choixDateDebutStat, Dans(-30));
            Choisir(clients.choixDateFinStat, Dans(0));
            clients.clicValiderChoixDatesStats();
            partie.Attendre(() => clients.texteAfficheStatInscription.text.Contains("Autres"));
            Assert.EndsWith("\n\nNouveau clients : 1\n\nGroupe : 0\n\nSalon : 0\n\nDéfi : 0\n\nAutres : 1", clients.texteAfficheStatInscription.text);
        }
    }
    [Fact]
    public void K9_UneQuestionQCMEstTransfereeVersLePortailFamille()
    {
        using (Partie partie = new Partie())
        {
            const string portail = "<DB_NAME>";
            // A question row with the fixed ID 50 is written straight into the portal's
            // questions_qcm table, beside one image row and one video row.
            partie.serveur.Base.Inserer(portail, "questions_qcm", Json.LigneObjet(50, JsonUtility.ToJson(new QuestionEnLigne())));
            partie.Inserer("bibliotheque_image", new DonneeImage(), portail);
            partie.Inserer("bibliotheque_video", new DonneeVideo(), portail);
            QuestionEnLigne question = new QuestionEnLigne();
            question.question.Add(new DataBlock("Quelle est la capitale de la France ?"));
            question.reponses.Add(new DataBlock("Paris"));
            // A quiz question with one answer, in the seeded database, to be transferred by its
            // ID.
            question.listTypeUsage.Add((int)InfoTypeUsageQuestion.QUIZ);
            long id = partie.Inserer("questions", question);

            Moderation(partie, AccesAppli.devPelradex);
            partie.Call("clicGererModeFamille");
            // The dialog's second button leads to family-mode management.
            Repondre(Ecran<AccueilAdmin>().dialog, 1);
            partie.Attendre(() => partie.Scene == "OM_GererPelradexFamille");
            partie.Call("clicTransfertDesQuestions");
            partie.Attendre(() => partie.Scene == "OM_TransfertQuestionsPelradexFamille");
            OM_TransfertQuestionsPelradexFamille transfert = Ecran<OM_TransfertQuestionsPelradexFamille>();
            partie.Set("ifEntreeIdQuestion.text", id.ToString());
            partie.Call("clicTransfertUneQuestion");
            // The transfer warns that the question is not in the portal yet; confirming saves it
            // there under the same ID.
            partie.Attendre(() => transfert.dialog.texte.text.StartsWith("Cette question n'est pas enore dans la BDD de pelradex famille."));
            Repondre(transfert.dialog);
            partie.Attendre(() => transfert.dialog.texte.text == "Enregistrement question OK");
            Dictionary<string, object> transferee = Table(partie, "questions_qcm", portail).Single(l => Json.IdDe(l) == id);
            Assert.Contains("Quelle est la capitale de la France ?", Json.Texte(transferee[Json.OBJET]));
        }
    }
    // ------------------------------------------------------------------ L2: group administration

    [Fact]
    public void L2_LAdministrateurDuGroupementVoitSesEtablissementsEtLeursDemandes()
    {
        using (Partie partie = new Partie())
        {
            CommeAuDemarrage();
            AutreCompte(partie, "louise@exemple.fr", AccesAppli.payant);
            // The group holds both establishments, and its admin is user 1, the seeded user.
            Groupement groupement = new Groupement { nom = "Groupe Horizon", idAdmin = 1 };
            groupement.listIdEtablissement.AddRange(new[] { 1, 2 });
            long id = partie.Inserer("groupement", groupement);
            Dictionary<string, object> etablissement = Table(partie, "etablissement")[0];
            // The seeded establishment is linked to the group in its stored object.
            etablissement[Json.OBJET] = Json.ModifierChamp(Json.Texte(etablissement[Json.OBJET]), "idGroupementJuridique", id);
            // A detailed-quote ticket for the second establishment, which the group's board is
            // expected to list.
            partie.Inserer("tickets", new Ticket { idEtablissement = 2, idTypeTicket = Ticket.idTicketDemandeDevisDetaille, sujet = "Demande de devis: Les Tilleuls", datePremiereEmission = Dans(0) });

            partie.SeConnecter();
            // The group moderation button appears on the home for the group's admin.
            partie.Attendre(() => Ecran<ABO_AccueilBoiteOutil>().boutonModerationGroupement.activeSelf);
            partie.Call("clicModerationGroupement");
            partie.Attendre(() => partie.Scene == "AG_AccueilAdminGroupement" && Ecran<AG_AccueilAdminGroupement>().nombreEtablissement.text != "");
            Assert.Equal("2", Ecran<AG_AccueilAdminGroupement>().nombreEtablissement.text);
            // The group home loads both establishments, the seeded one first.
            Assert.Equal(new[] { "Residence de demonstration", "Les Tilleuls" }, Etablissement.listPreCharge.Select(e => e.raisonSocial));

            partie.Call("clicVoirBoardStat");
            partie.Attendre(() => partie.Scene == "AG_BoardStat" && Ecran<AG_BoardStat>().supportTicketsDemande.transform.childCount == 1);
            Ti_AfficheurTicket demande = Ecran<AG_BoardStat>().supportTicketsDemande.transform.GetChild(0).GetComponent<Ti_AfficheurTicket>();
            Assert.Equal("Demande de devis: Les Tilleuls", demande.afficheSujet.text);
        }
    }
    // ------------------------------------------------------------------ O3: music-rights report

    [Fact]
    public void O3_LeBilanSACEMCompteLesEcoutesDuJukeboxEtLesExtraitsMusicaux()
    {
        using (Partie partie = new Partie())
        {
            // The jukebox animation; its ID goes into both the archived and the recent uses.
            long idJukebox = partie.Inserer("anim_automate", new AnimationAutomate { nom = "Jukebox des années 60", idFormulaire = 29, animPublic = true, estModeree = true, actif = true });
            ListAncienneUtilisation archive = new ListAncienneUtilisation { idEtablissement = 1 };
            // The archive holds 45 minutes of the jukebox and 30 minutes of animation 7, both 60
            // days ago.
            archive.listAncienneUtilisationAnimation.Add(new AncienneUtilisation { idAnimation = (int)idJukebox, dateAnimation = Dans(-60), nbMinuteAnimation = 45 });
            archive.listAncienneUtilisationAnimation.Add(new AncienneUtilisation { idAnimation = 7, dateAnimation = Dans(-60), nbMinuteAnimation = 30 });
            partie.Inserer("list_utilisations_anciennes_new_legere", archive);
            ListDerniereUtilisation recentes = new ListDerniereUtilisation(1);
            // The recent list holds one hour of the jukebox and one hour of animation 7, the
            // latter with three contents played.
            recentes.list50derniereUtilisation.Add(Utilisation(1, Dans(-1), 10, 11, (int)idJukebox));
            recentes.list50derniereUtilisation.Add(Utilisation(1, Dans(-1), 14, 15));
            recentes.list50derniereUtilisation[1].listContenuJoue = new List<int> { 3, 4, 4 };
            partie.Inserer("list_utilisations_recentes", recentes);
            List<int> titres = new List<int>();
            // Two title questions with temps 180 and 240, then two other questions, one of which
            // has a sound file in its question block.
            foreach (int temps in new[] { 180, 240 })
            {
                QuestionEnLigne titre = new QuestionEnLigne { temps = temps };
                titre.question.Add(new DataBlock("Titre " + temps));
                titres.Add((int)partie.Inserer("questions", titre));
            }
            QuestionEnLigne extrait = new QuestionEnLigne();
            extrait.question.Add(new DataBlock("Qui chante ?") { cheminSon = "upload/Sons/Question/extrait.mp3" });
            partie.Inserer("questions", extrait);
            partie.Inserer("questions", new QuestionEnLigne());
            // The type_usage row with the fixed ID 19 links the two titles; it is written directly
            // rather than through Inserer.
            partie.serveur.Base.Inserer(Seed.nomBdd, "type_usage", Json.LigneObjet(19, JsonUtility.ToJson(new TypeUsage { lienQuestion = titres })));
            Moderation(partie);
            partie.Call("clicSacem");
            partie.Attendre(() => partie.Scene == "OM_BoardSACEM" && Ecran<OM_BoardSACEM>().afficherNBEcouteExtrait.text != "");
            OM_BoardSACEM bilan = Ecran<OM_BoardSACEM>();
            Assert.Equal("2", bilan.afficherNbTitreJukeBox.text);
            Assert.Equal("2", bilan.afficherNbEcoutePlaylistJukeBox.text); // the archived use and the recent one
            // 45 archived minutes plus the 60-minute recent use give 105.
            Assert.Equal("105", bilan.afficherTempsEcouteJukeBox.text);
            Assert.Equal("30", bilan.afficherNbEcouteTitreJukeBox.text); // 105 minutes / 3.5 minutes a title
            Assert.Equal("1", bilan.afficherNBquestionAvecExtrait.text);
            Assert.Equal("50%", bilan.afficherProportionQuestionMusical.text);
            Assert.Equal("1", bilan.afficherNBEcouteExtrait.text); // 2 other uses x 1 content a use x 1/2 musical
        }
    }

    // ------------------------------------------------------------------ O1: activity report

    /// The report screen's title texts, figure buttons (a label child "Text") and row templates, as its scene holds them.
    static void DisposerRapport() => Disposer<Mc_GenererRapportDactivite>(r =>
    {
        // Three title texts, and three figure buttons that each have a child named Text, which the
        // test reads through transform.Find.
        r.titreRapportActivite = Enumerable.Range(0, 3).Select(i => new GameObject("titre" + i).AddComponent<UnityEngine.UI.Text>()).ToArray();
        r.boutonPourFiltrerStat = Enumerable.Range(0, 3).Select(i =>
        {
            UnityEngine.UI.Button bouton = new GameObject("filtre" + i).AddComponent<UnityEngine.UI.Button>();
            new GameObject("Text").AddComponent<UnityEngine.UI.Text>().transform.SetParent(bouton.transform);
            return bouton;
        }).ToArray();
        // The month row template has date, Jauge and JaugeWE children, with the usage counters
        // under JaugeWE; it starts inactive.
        GameObject mois = new GameObject("mois");
        foreach (string enfant in new[] { "date", "Jauge", "JaugeWE" }) new GameObject(enfant).transform.SetParent(mois.transform);
        mois.transform.Find("date").gameObject.AddComponent<UnityEngine.UI.Text>();
        foreach (string enfant in new[] { "nbUtilisation", "nbUtilisationWE" }) new GameObject(enfant).AddComponent<UnityEngine.UI.Text>().transform.SetParent(mois.transform.Find("JaugeWE"));
        mois.SetActive(false);
        r.affichageHeureUtilisationParMois = mois;
        r.afficheurJeu = Modele("Mc_afficheurJeuRapport");
        new GameObject("fondCreation").transform.SetParent(r.afficheurJeu.transform);
        r.afficheurModule = Modele("Mc_afficheurModuleRapport");
        r.afficheurEtablissement = Modele("Mc_afficheurEtablissementRapport");
        r.afficheurSecteur = Modele("Mc_afficheurSecteurRapport");
        r.afficheurUtilisationHistorique = Modele("Mc_afficheurUtilisationHistorique");
        // The menu's own report object is destroyed, and the menu is pointed at this controller
        // and given two date pickers.
        UnityEngine.Object.Destroy(r.menuRapportActivite.genererRapport.gameObject);
        r.menuRapportActivite.genererRapport = r;
        r.menuRapportActivite.choixDateDebut = Copie<ChoixDate>();
        r.menuRapportActivite.choixDateFin = Copie<ChoixDate>();
    });

    [Fact]
    public void O1_LeRapportDActiviteCompteLesHeuresDesEtablissementsEtLesExporte()
    {
        using (Partie partie = new Partie())
        {
            CommeAuDemarrage();
            AutreCompte(partie, "louise@exemple.fr", AccesAppli.payant);
            Groupement groupement = new Groupement { nom = "Groupe Horizon", idAdmin = 1 };
            groupement.listIdEtablissement.AddRange(new[] { 1, 2 });
            long id = partie.Inserer("groupement", groupement);
            Dictionary<string, object> etablissement = Table(partie, "etablissement")[0];
            etablissement[Json.OBJET] = Json.ModifierChamp(Json.Texte(etablissement[Json.OBJET]), "idGroupementJuridique", id);
            // An animation on form 3, which the module below lists.
            long idAnimation = partie.Inserer("anim_automate", new AnimationAutomate { nom = "Loto des saisons", idFormulaire = 3 });
            partie.Inserer("questions", new QuestionEnLigne());
            ModuleJeu module = new ModuleJeu { nom = "Jeux de salle" };
            module.listFormulaire.Add(3);
            partie.Inserer("module_jeu", module);
            partie.Inserer("formulaire_jeu", new FormulaireJeu { nomModule = "Jeux de salle" });
            partie.Inserer("remue_meninge", new RemueMeninge());
            partie.Inserer("tickets", new Ticket { idEtablissement = 2, sujet = "Question", datePremiereEmission = Dans(-1) });
            ListDerniereUtilisation recentes = new ListDerniereUtilisation(1);
            // One recent use three days ago from 10:00; setting its end minute to 30 makes it run
            // to 11:30, 1.5 hours.
            recentes.list50derniereUtilisation.Add(Utilisation(1, Dans(-3), 10, 11, (int)idAnimation));
            recentes.list50derniereUtilisation[0].heureFinAnimation.minute = 30;
            partie.Inserer("list_utilisations_recentes", recentes);
            // An empty light summary for establishment 2.
            partie.Inserer("list_utilisations_anciennes_new_legere", new ListAncienneUtilisation { idEtablissement = 2 });

            Disposer<ABO_AccueilBoiteOutil>(a => a.afficheurOutil = Enumerable.Range(0, 5).Select(i => Copie<ABO_AfficheurOutil>().gameObject).ToArray());
            DisposerRapport();
            partie.SeConnecter();
            partie.Attendre(() => Ecran<ABO_AccueilBoiteOutil>().boutonModerationGroupement.activeSelf);
            partie.Call("clicModerationGroupement");
            partie.Attendre(() => partie.Scene == "AG_AccueilAdminGroupement" && Ecran<AG_AccueilAdminGroupement>().nombreEtablissement.text != "");
            partie.Call("clicStatUtilisation");
            partie.Attendre(() => partie.Scene == "Mc_GenererRapportDactivite");
            Lecteur.Frames(1);
            Mc_GenererRapportDactivite rapport = Ecran<Mc_GenererRapportDactivite>();
            // Launching the search fills the titles; the wait is on the first title.
            rapport.menuRapportActivite.clicLancerRecherche();
            partie.Attendre(() => rapport.titreRapportActivite[0].text.StartsWith("Statistiques d'utilisation"));
            Assert.Equal("Nombre d'établissements : 2", rapport.nombreEtablissementRapport.text);
            // The first figure button shows 1.5 hours with two decimals, from the 10:00 to 11:30
            // use.
            Assert.StartsWith("Nombre d'heures d'utilisation : " + 1.5f.ToString("F2"), rapport.boutonPourFiltrerStat[0].transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text);

            rapport.ensembleAffichageStatEtablissement.SetActive(true);
            // The platform is switched to Windows for the export and put back after it.
            int plateforme = PlateformeUtilise.actuelle;
            PlateformeUtilise.actuelle = PlateformeUtilise.plateformWindows;
            FileBrowser.cheminChoisi = Partie.dossier;
            partie.Call("clicExportCVS");
            Lecteur.Frames(1);
            PlateformeUtilise.actuelle = plateforme;
            string csv = File.ReadAllText(Path.Combine(Partie.dossier, "rapport_activite.csv"));
            Assert.Contains("RESIDENCE DE DEMONSTRATION,0,1,," + 1.5f.ToString("F1") + ",", csv); // one question written by its user
        }
    }
}
