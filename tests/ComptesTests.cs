/*
 * Drives the player through account scenes by calling its button handlers and setting its fields,
 * then checks the server's tables, the mails it logged and the local folders. Each test opens a
 * Partie in a using block and calls Disposer before the first scene that needs extra objects.
 * Helpers read rows through partie.serveur.Base and reach nested JSON values by dotted paths.
 * Static player state that a test changes, such as InfoMC flags or the navigation mode, is reset
 * in finally blocks so later tests start clean.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityPlayer;
using UnityStandIn;
using Xunit;
using Ligne = System.Collections.Generic.Dictionary<string, object>;

/// A2–A6, P1, P2: software update, sign-up, terms of service, password, profile, offline login and
/// upload of offline usage, as the player drives them.
public class ComptesTests
{
    /// <summary>
    /// The cast throws InvalidCastException when the current controller is another screen type, so
    /// a wrong scene fails the assertion that uses it.
    /// </summary>
    static T Ecran<T>() where T : UnityEngine.MonoBehaviour => (T)Lecteur.Controleur;

    /// <summary>
    /// Rows come from the seed database unless another is named; Mails reads the "serveur" database
    /// instead.
    /// </summary>
    static List<Ligne> Table(Partie partie, string nomTable, string nomBdd = Seed.nomBdd) => partie.serveur.Base.Table(nomBdd, nomTable);

    /// <summary>
    /// Paths such as "contact.email" step into nested objects of a row.
    /// </summary>
    static object Champ(Ligne ligne, string chemin) => Serveur.Json.Champ(ligne, chemin);

    /// <summary>
    /// Converts the field to long, so asserts compare against numbers whatever numeric type the
    /// JSON parser produced.
    /// </summary>
    static long Entier(Ligne ligne, string chemin) => Serveur.Json.Entier(Champ(ligne, chemin));

    /// What the scenes hold beyond their controller's fields: the home's five tool tiles, the terms' page template.
    static void Disposer() => Lecteur.Disposition = controleur =>
    {
        // Five tiles, each instantiated from a resource named after ABO_AfficheurOutil.
        if (controleur is ABO_AccueilBoiteOutil accueil)
            accueil.afficheurOutil = Enumerable.Range(0, 5).Select(i => UnityEngine.Object.Instantiate((UnityEngine.GameObject)UnityEngine.Resources.Load(nameof(ABO_AfficheurOutil)))).ToArray();
        // Gives the page template a Text component so the terms screen has somewhere to write its
        // page text.
        if (controleur is Mc_SignerCGS cgs)
            cgs.afficheurTextePage.AddComponent<UnityEngine.UI.Text>();
    };

    /// <summary>
    /// Single throws on zero or several matches, so any lookup through this helper also checks that
    /// the email is unique.
    /// </summary>
    static Ligne Compte(Partie partie, string email) =>
        Table(partie, "utilisateur").Single(l => (string)Champ(l, "contact.email") == email);

    static List<Ligne> Mails(Partie partie) => Table(partie, "mail_envoye", "serveur");

    /// <summary>
    /// The command's output is sent to TextWriter.Null and discarded.
    /// </summary>
    static void Scene(string nom) => Commandes.Executer("scene " + nom, TextWriter.Null);

    /// Waits for the scene, then for its Start (run before the scene's first frame, as a person sees it).
    static void Ouverte(Partie partie, string nom)
    {
        partie.Attendre(() => partie.Scene == nom);
        // Waiting on the scene name alone can return before Start has run.
        Lecteur.Frames(2);
    }

    static string Connecter(Partie partie, string email = Seed.email, string motDePasse = Seed.motDePasse)
    {
        string scene = partie.SeConnecter(email, motDePasse);
        // Two frames give the scene that SeConnecter reports time to run its Start before the
        // caller reads its fields.
        Lecteur.Frames(2);
        return scene;
    }

    [Fact]
    public void UneMiseAJourPlusRecenteEstTelechargee()
    {
        // Built by string concatenation onto the parent of the player's folder, not with
        // Path.Combine.
        string dossierMaj = Path.GetDirectoryName(Partie.dossier) + InfoMC.nomRepertoireMAJ;
        try
        {
            using (Partie partie = new Partie(false))
            {
                Ligne miseAJour = Table(partie, "mise_a_jour").Single();
                // Rewrites the update record's JSON with version 101. The test expects that value
                // to send the login to MC_GestionMaj.
                miseAJour[Serveur.Json.OBJET] = Serveur.Json.ModifierChamp(Serveur.Json.Texte(miseAJour[Serveur.Json.OBJET]), "version", 101L);
                // Its five-byte length is also the completion check while waiting for the download
                // below.
                byte[] installeur = { 0x4d, 0x5a, 1, 2, 3 };
                // The installer is served from the "_racine" folder under the server's file store.
                string surServeur = Path.Combine(partie.serveur.Base.DossierFichiers, "_racine", "installeurPelradex_BornePELRADEX.exe");
                Directory.CreateDirectory(Path.GetDirectoryName(surServeur));
                File.WriteAllBytes(surServeur, installeur);
                Scene("Mc_Login");

                Assert.Equal("MC_GestionMaj", Connecter(partie));
                partie.Call("clicInstallerMAJ");
                string telecharge = Path.Combine(dossierMaj, "installeurPelradex_BornePELRADEX.exe");
                // Waits for the full length as well as existence, because the file can appear
                // before all bytes are written.
                partie.Attendre(() => File.Exists(telecharge) && new FileInfo(telecharge).Length == installeur.Length);
                Assert.Equal(installeur, File.ReadAllBytes(telecharge));
            }
        }
        finally
        {
            // Clears the static record of the downloaded update and deletes the folder, so later
            // tests see no pending update.
            InfoMC.miseAjourTelechargee = new MiseAJour();
            if (Directory.Exists(dossierMaj)) Directory.Delete(dossierMaj, true);
        }
    }

    static void RemplirInscription(Partie partie, string email)
    {
        // Each named form field is filled through its textSaisie input. The confirmation email
        // matches the email so the form's comparison passes.
        foreach (var (champ, valeur) in new[] { ("prenom", "Alex"), ("nom", "Martin"), ("email", email), ("confirmerEmail", email),
                     ("telephone", "0102030405"), ("profession", "Animateur"), ("codePostal", "69001"), ("ville", "Lyon") })
            partie.Set(champ + ".textSaisie.text", valeur);
        // The establishment name is a plain text field, not a textSaisie wrapper like the others.
        partie.Set("nomEtablissement.text", "Residence des Tilleuls");
    }

    [Fact]
    public void LInscriptionCreeLeCompteLeTicketEtLeMailDuPremierMotDePasse()
    {
        using (Partie partie = new Partie())
        {
            Disposer();
            partie.Call("btnInscription_Click");
            Ouverte(partie, "Mc_frmInscription");
            RemplirInscription(partie, "alex.martin@exemple.fr");
            partie.Call("btnTrouverEtabliss_Click");
            Ouverte(partie, "Mc_SignerCGS");
            // Values are passed as strings, so the toggle is set with "True".
            partie.Set("tgAccepteCGS.isOn", "True");
            partie.Call("clicValider");
            // The sent mail is what the test waits on before checking the records.
            partie.Attendre(() => Mails(partie).Count == 1);

            Ligne compte = Compte(partie, "alex.martin@exemple.fr");
            Assert.Equal("Martin", Champ(compte, "contact.nom"));
            // A new account starts at signed terms version 0.
            Assert.Equal(0, Entier(compte, "versionCgsSigne"));
            Assert.Equal("Inscription: Alex Martin", Champ(Table(partie, "tickets").Single(), "sujet"));
            Ligne mail = Mails(partie).Single();
            Assert.Equal("alex.martin@exemple.fr", mail["destinataire"]);
            // The mailed body ends with the value stored as the account's password field.
            Assert.EndsWith((string)Champ(compte, "contact.motDePasse"), (string)mail["corps"]);
            partie.Attendre(() => Ecran<Mc_SignerCGS>().dialog.texte.text.StartsWith("Votre compte a été créé"));
        }
    }

    [Fact]
    public void UnEmailDejaInscritEstRefuse()
    {
        using (Partie partie = new Partie())
        {
            Disposer();
            partie.Call("btnInscription_Click");
            Ouverte(partie, "Mc_frmInscription");
            // Seed.email already belongs to the seeded account.
            RemplirInscription(partie, Seed.email);
            partie.Call("btnTrouverEtabliss_Click");
            partie.Attendre(() => Ecran<Mc_frmInscription>().dialog.texte.text.StartsWith("Votre email est déjà utilisé."));
            Assert.Equal("Mc_frmInscription", partie.Scene);
            // The table still holds only the seeded account, so the refused sign-up created
            // nothing.
            Assert.Single(Table(partie, "utilisateur"));
        }
    }

    [Fact]
    public void DeNouvellesCgsSontSigneesApresLeLogin()
    {
        using (Partie partie = new Partie())
        {
            Disposer();
            // An active terms version 2, newer than the seeded account's, makes the login stop at
            // the terms screen.
            partie.Inserer("cgs_pelradex", new CGS { nom = "CGS 2", actif = true, version = 2, listPages = new List<string> { "Version 2." } });
            Assert.Equal("Mc_SignerCGS", Connecter(partie));

            // Validating before ticking the toggle must show the refusal synchronously, without
            // waiting.
            partie.Call("clicValider");
            Assert.Equal("Vous devez d'abord accepter les conditions générales de services.", Ecran<Mc_SignerCGS>().dialog.texte.text);
            partie.Set("tgAccepteCGS.isOn", "True");
            partie.Call("clicValider");
            Ouverte(partie, "ABO_AccueilBoiteOutil");

            Assert.Equal(2, Entier(Compte(partie, Seed.email), "versionCgsSigne"));
            Ligne ticket = Table(partie, "tickets").Single();
            Assert.Equal("Signature CGS: Camille Demo", Champ(ticket, "sujet"));
            // The signature ticket is created already closed.
            Assert.Equal(true, Champ(ticket, "ferme"));
        }
    }

    [Fact]
    public void UnMotDePasseOublieEstRemplaceParCeluiQueLUtilisateurChoisit()
    {
        using (Partie partie = new Partie())
        {
            Disposer();
            partie.Call("btnPwdOublier_Click");
            Ouverte(partie, "Mc_MdpUtilisateurOublier");
            partie.Set("txtEmailRecup.text", "inconnu@exemple.fr");
            partie.Call("btnReinitMdp_Click");
            // Waits for any error text, because the check answers asynchronously.
            partie.Attendre(() => Ecran<Mc_MdpUtilisateurOublier>().labEmailErr.text != "");
            Assert.StartsWith("Aucun compte n'est associé à cette adresse e-mail.", Ecran<Mc_MdpUtilisateurOublier>().labEmailErr.text);

            partie.Set("txtEmailRecup.text", Seed.email);
            partie.Call("btnReinitMdp_Click");
            partie.Attendre(() => Ecran<Mc_MdpUtilisateurOublier>().dialog.texte.text.StartsWith("Un email comportant votre nouveau mot de passe"));
            // The temporary password is the last space-separated word of the only mail. Single
            // also shows that the unknown address produced no mail.
            string provisoire = ((string)Mails(partie).Single()["corps"]).Split(' ').Last();
            // Confirming the dialog is what returns to the login scene.
            Ecran<Mc_MdpUtilisateurOublier>().dialog.yesButton.onClick.Invoke();
            Ouverte(partie, "Mc_Login");

            // Logging in with the temporary password lands on the change-password screen instead
            // of the home.
            Assert.Equal("Mc_ModifierMDP", Connecter(partie, Seed.email, provisoire));
            partie.Set("txtNouveauMdp.text", "Nouveau-2027");
            partie.Set("txtConfNouveauMdp.text", "Autre-2027");
            partie.Call("btnModifMdp_Click");
            // Mismatched confirmation is rejected at once with a label message, with no server
            // call awaited.
            Assert.Equal("Répétez le même mot de passe que celui du champ précédent", Ecran<Mc_ModifierMDP>().labConfNouveauMdp.text);
            partie.Set("txtConfNouveauMdp.text", "Nouveau-2027");
            partie.Call("btnModifMdp_Click");
            partie.Attendre(() => Ecran<Mc_ModifierMDP>().labMdpchange.text == "Modification effectuée avec succès.");
            // The account stores Cryptage.hashMDP of the new password, not the plain text.
            Assert.Equal(Cryptage.hashMDP("Nouveau-2027"), Champ(Compte(partie, Seed.email), "contact.motDePasse"));
        }
    }

    [Fact]
    public void LEspacePersonnelModifieLeCompteEtEffaceLesDonneesLocales()
    {
        using (Partie partie = new Partie())
        {
            Disposer();
            Connecter(partie);
            partie.Call("clicParametre");
            Ouverte(partie, "Mc_espacepersonnel");
            partie.Set("telephone.textSaisie.text", "0611223344");
            partie.Set("profession.textSaisie.text", "Directrice");
            partie.Call("btnModifier_Click");
            partie.Attendre(() => Ecran<Mc_espacepersonnel>().dialog.texte.text == "Votre compte a été modifié avec succès.");
            Ligne compte = Compte(partie, Seed.email);
            Assert.Equal("0611223344", Champ(compte, "contact.telephone"));
            // The profession input is saved under contact.fonction.
            Assert.Equal("Directrice", Champ(compte, "contact.fonction"));

            // Each reset button is paired with the local folder it deletes. Each folder is checked
            // before and after, so the test proves the deletion and not just its absence.
            foreach (var (bouton, dossier) in new[] { ("clicReinitPartieAnimation", "repertoireAnimation"), ("clicReinitPartieJukebox", "repertoireJukeBox"),
                         ("clicReinitPartieRemueMeninge", "repertoireRemueMenigne"), ("clicReinitPartieDefi", "repertoireDefi") })
            {
                Assert.True(Directory.Exists(Path.Combine(Partie.dossier, dossier)), dossier);
                partie.Call(bouton);
                // The deletion happens only after the confirmation dialog's yes button.
                Ecran<Mc_espacepersonnel>().dialog.yesButton.onClick.Invoke();
                Assert.False(Directory.Exists(Path.Combine(Partie.dossier, dossier)), dossier);
            }

            partie.Call("clicDeconnexion");
            Ouverte(partie, "Mc_Login");
        }
    }

    [Fact]
    public void LaConnexionHorsLigneSuitUneConnexionDeMoinsDe31Jours()
    {
        using (Partie partie = new Partie())
        {
            Disposer();
            // An online login first writes the local account record that offline login relies on.
            Connecter(partie);
            Scene("Mc_Login");
            // Disposing the server leaves the player with no server to reach for the rest of the
            // test.
            partie.serveur.Dispose();
            try
            {
                partie.Call("clicConnexionHorsLigne");
                Ouverte(partie, "ABO_AccueilBoiteOutil");
                Assert.True(InfoMC.sessionHorsLigne);
                // The establishment name comes from data kept locally by the earlier online login.
                Assert.Equal("Residence de demonstration", Etablissement.etablissementActuel.raisonSocial);

                string fichier = Partie.dossier + "/repertoireGeneral/espaceUtilisateur.txt";
                EspaceUtilisateurHorsLigne espace = fonctionGeneral.lireObjetFichierTexte<EspaceUtilisateurHorsLigne>(fichier);
                // Backdating the last connection by 32 days goes past the 31-day limit in the test
                // name.
                espace.dateDerniereConnexion = DateFiltre.definirDateVsDeltaJour(-32);
                saveOnDisk.saveJson(fichier, UnityEngine.JsonUtility.ToJson(espace));
                Scene("Mc_Login");
                partie.Call("clicConnexionHorsLigne");
                Assert.Equal("Vous ne vous êtes pas connecté depuis plus d'un mois. Merci de vous reconnecter avec votre email et mot de passe.", Ecran<Mc_Login>().dialog.texte.text);
                // The refused offline login keeps the player on Mc_Login.
                Assert.Equal("Mc_Login", partie.Scene);
            }
            finally
            {
                InfoMC.sessionHorsLigne = false;
                // Both static flags are cleared so later tests do not start in an offline session.
                EspaceAnimationHorsLigne.afficherAnimationDejaTelechargee = false;
            }
        }
    }

    [Fact]
    public void LesUtilisationsHorsLigneSontRemonteesALaConnexion()
    {
        using (Partie partie = new Partie())
        {
            Disposer();
            Connecter(partie);
            // The first usage is recorded under the current navigation mode, and the test expects
            // it in the utilisations table.
            var animation = new AnimationAutomate { ID = 7, nom = "Quiz du jardin" };
            UtilisationAnimation.initUtilisationActuelle(animation);
            ChargementEnJeu.majHeureEtEnregistrementStat();
            try
            {
                // Under challenge navigation, a second usage of the same animation is expected in
                // the challenge's own table.
                ModeApplication.setNavigation(ModeApplication.NAV_PARTIE_DEFI);
                UtilisationAnimation.initUtilisationActuelle(animation);
                ChargementEnJeu.majHeureEtEnregistrementStat();
            }
            finally
            {
                ModeApplication.setNavigation(ModeApplication.NAV_AUCUN);
                // Navigation and the current usage are static, so both are cleared even when
                // recording throws.
                ChargementEnJeu.utilisationAnimation = null;
            }
            // The challenge is open from yesterday to 30 days ahead and stores its data in table
            // defi_hiver. It has one participant, 1.
            var defi = new DefiPelradex { nom = "Defi d'hiver", nomTableBDD = "defi_hiver", enCoursDedition = false,
                dateApparition = DateFiltre.definirDateVsDeltaJour(-1), dateDebut = DateFiltre.definirDateVsDeltaJour(-1), dateFin = DateFiltre.definirDateVsDeltaJour(30) };
            defi.listParticipant.Add(new ParticipantDefi(1));
            partie.Inserer("defi_pelradex", defi);

            Scene("Mc_Login");
            // Logging in again is what uploads the usages recorded locally.
            Connecter(partie);
            partie.Attendre(() => Table(partie, "defi_hiver").Count == 1);
            Assert.Equal(7, Entier(Table(partie, "utilisations").Single(), "idAnimation"));
            // The challenge row keeps its recent usages as JSON text, so the check is a substring
            // match on the animation id.
            Assert.Contains("\"idAnimation\":7", (string)Champ(Table(partie, "defi_hiver").Single(), "list50derniereUtilisation"));
            // Upload is complete once no file matching DHL* is left anywhere under the player's
            // folder.
            partie.Attendre(() => !Directory.EnumerateFiles(Partie.dossier, "DHL*", SearchOption.AllDirectories).Any());
        }
    }
}
