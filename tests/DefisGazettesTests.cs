/*
 * End-to-end tests that drive the challenge, brain-teaser and gazette screens through their
 * controllers as a player would, against an in-process server whose database the tests seed and
 * then read back. Each test opens a Partie in a using block, inserts rows, hands Disposer
 * callbacks that fill each screen's template fields with prefabs, then navigates by calling click
 * methods and waiting on scene names and displayed texts. Results are checked by decoding stored
 * rows with JsonUtility, by files on disk, or by URLs caught from the log. Static lists and flags
 * are cleared first because they outlive a single test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Serveur;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using static Partie;

/// Challenges (F1, F2), gazettes (G1-G3) and brain-teaser sets (E2), played through their scenes'
/// controllers as the player drives them.
public class DefisGazettesTests
{
    /// <summary>
    /// Casts the current controller, so it throws InvalidCastException when another scene's
    /// controller is loaded; wait conditions therefore test the scene name first and let &amp;&amp;
    /// skip this call until it matches.
    /// </summary>
    static T Ecran<T>() where T : MonoBehaviour => (T)Lecteur.Controleur;

    /// <summary>
    /// Every row of the named table in the seeded database, each a dictionary of column name to
    /// value.
    /// </summary>
    static List<Dictionary<string, object>> Table(Partie partie, string nomTable) => partie.serveur.Base.Table(Seed.nomBdd, nomTable);

    /// <summary>
    /// Rebuilds a row's JSON text with Json.Objet and lets JsonUtility fill a new T, so only fields
    /// JsonUtility serializes are compared by the tests.
    /// </summary>
    static T Objet<T>(Dictionary<string, object> ligne) => JsonUtility.FromJson<T>(Json.Objet(ligne));

    /// <summary>
    /// Reads an instance field by name whether public or not; a name with no such field makes
    /// GetField return null and the GetValue call throw.
    /// </summary>
    static object Prive(object objet, string champ) =>
        objet.GetType().GetField(champ, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(objet);

    /// A prefab named like its component class, as the scene's template fields reference it.
    static GameObject Modele(string composant) => (GameObject)Resources.Load(composant);

    /// <summary>
    /// Invokes every listener on the yes button, the same path a real click takes.
    /// </summary>
    static void Oui(DialogueModaleLauncher dialogue) => dialogue.yesButton.onClick.Invoke();

    /// <summary>
    /// Fills the three date entries as text before any update call, so each update sees the whole
    /// date; 1 October 2026 gives "1", "10" and "2026".
    /// </summary>
    static void Date(ChoixDate choix, DateTime date)
    {
        choix.entreeJour.text = date.Day.ToString();
        choix.entreeMois.text = date.Month.ToString();
        choix.entreeAnnee.text = date.Year.ToString();
        choix.updateJour();
        choix.updateMois();
        choix.updateAnnee();
    }

    /// The seeded account's establishment at a staff level (the level the code checks), logged in, then taken
    /// into the back office by the catalogue's moderation button.
    static void Moderation(Partie partie)
    {
        // These statics persist between tests in the same process, so moderation mode and
        // preloaded lists are reset before logging in.
        InfoGeneral.enModeration = false;
        AG_AccueilAdminGroupement.adminGroupementEnCours = false;
        Etablissement.listPreCharge.Clear();
        AnimationAutomate.listPreCharge.Clear();
        // The first establishment row is the seeded account's; its JSON object has the staff level
        // written into facturation.nouveauNiveauUtilisateur.
        Dictionary<string, object> etablissement = Table(partie, "etablissement")[0];
        etablissement[Json.OBJET] = Json.ModifierChamp(Json.Texte(etablissement[Json.OBJET]), "facturation.nouveauNiveauUtilisateur", (long)AccesAppli.adminPelradex);
        partie.Inserer("type_usage", new TypeUsage());
        partie.SeConnecter();
        Lecteur.ChargerScene("Ca_Catalogue");
        partie.Call("clicModeration");
        // The wait needs all three: the admin scene loaded, its private loading flag cleared, and
        // moderation mode switched on.
        partie.Attendre(() => partie.Scene == "AccueilAdmin" && !(bool)Prive(Lecteur.Controleur, "chargementEnCours") && InfoGeneral.enModeration);
    }

    /// <summary>
    /// Catalogue moderation state by default; E2 passes the awaiting-first-moderation state
    /// instead.
    /// </summary>
    static AnimationAutomate Animation(string nom, int etat = AnimationAutomate.ETAT_MOD_DANS_CATALOGUE)
    {
        var a = new AnimationAutomate { nom = nom, idFormulaire = 1 };
        a.setEtatModeration(etat);
        return a;
    }

    // ------------------------------------------------------------------ F: challenges

    /// Waits until the challenge editor has loaded and shown the challenge (its last step hides the referral panel).
    static DW_EditionDefi Edition(Partie partie)
    {
        // Scene is tested first so Ecran is not called on another screen's controller.
        partie.Attendre(() => partie.Scene == "DW_EditionDefi" && !Ecran<DW_EditionDefi>().ensembleParrainage.activeSelf && !Ecran<DW_EditionDefi>().popupChargement.popUp.activeSelf);
        return Ecran<DW_EditionDefi>();
    }

    [Fact]
    public void F2_UnDefiCreeAvecSonJeuEtSonParticipantEtSaTableDUtilisations()
    {
        using (Partie partie = new Partie())
        {
            // The one catalogued animation the editor will later pick by name.
            partie.Inserer("anim_automate", Animation("Printemps"));
            Table(partie, "list_utilisations_recentes");
            Moderation(partie);
            // The editor's animation and establishment lists need instantiated templates to fill.
            Disposer<DW_EditionDefi>(e =>
            {
                e.afficheurAnimation = UnityEngine.Object.Instantiate(Modele("DW_AfficheurAnimation"));
                e.afficheurEtablissement = UnityEngine.Object.Instantiate(Modele("DW_AfficheurEtablissement"));
            });
            partie.Call("clicModerationDefi");
            partie.Attendre(() => partie.Scene == "DW_ChoixDefiPelradex");
            partie.Call("clicCreationNouveauDefi");
            Edition(partie);
            partie.Set("entreeTitre.text", "Défi d'été");

            // Choosing an animation leaves for the catalogue; the test builds a detail sheet for
            // the preloaded "Printemps" and clicks download on it, which brings the editor back.
            partie.Call("clicChoisirUneAnimation");
            partie.Attendre(() => partie.Scene == "Ca_Catalogue");
            var fiche = UnityEngine.Object.Instantiate(Modele("Ca_AfficheurDetailAnimation")).GetComponent<Ca_AfficheurDetailAnimation>();
            // Single throws unless exactly one preloaded animation has this name.
            fiche.init(AnimationAutomate.listPreCharge.Single(a => a.nom == "Printemps"), null);
            fiche.clicTelechargerAnimation();
            Edition(partie);

            // Same round trip for participants: the chooser's row is initialised with the
            // logged-in establishment and its moderate button is clicked.
            partie.Call("clicAjouterParticipants");
            partie.Attendre(() => partie.Scene == "OM_ChoixEtablissement");
            var ligne = UnityEngine.Object.Instantiate(Modele("OM_AfficheurEtablissement")).GetComponent<OM_AfficheurEtablissement>();
            ligne.init(Etablissement.etablissementActuel, null);
            ligne.clicModererEtablissement();
            Edition(partie);

            var edition = Ecran<DW_EditionDefi>();
            // The title typed before both round trips must still be in the editor.
            Assert.Equal("Défi d'été", edition.entreeTitre.text);
            // A 30-day window starting today.
            Date(edition.choixDateDebut, DateTime.Today);
            Date(edition.choixDateFin, DateTime.Today.AddDays(30));
            // Validation asks for confirmation; only the yes answer saves and returns to the
            // chooser.
            edition.clicValiderCreationDefi();
            Oui(edition.dialog);
            partie.Attendre(() => partie.Scene == "DW_ChoixDefiPelradex");

            // Single fails if the save wrote no challenge or more than one.
            var defi = Objet<DefiPelradex>(Table(partie, "defi_pelradex").Single());
            Assert.Equal(("Défi d'été", false), (defi.nom, defi.enCoursDedition));
            Assert.Equal(new[] { AnimationAutomate.listPreCharge.Single(a => a.nom == "Printemps").ID }, defi.listIdAnimation);
            Assert.Equal(Etablissement.etablissementActuel.ID, defi.listParticipant.Single().idEtablissement);
            // The prefix is the title with accents, apostrophe and space dropped and letters
            // upper-cased ("Défi d'été" → "DEFIDETE"); StartsWith allows a suffix after it.
            Assert.StartsWith("DEFIDETE", defi.nomTableBDD);
            // The challenge's own usage table must have been created alongside its row.
            Assert.True(partie.serveur.Base.TableExiste(Seed.nomBdd, defi.nomTableBDD));
        }
    }

    /// A running challenge of the seeded establishment and a second one, on one game of one question (a QCM),
    /// with its usage table holding the second establishment's score; returns the game's ID.
    static int Defi(Partie partie, int scoreAutre)
    {
        // Clears the running challenge, its history and every preloaded or downloaded list so the
        // home and game screens read the rows inserted below.
        DefiPelradex.defiEnCours = null;
        HistoriqueUtilisation.historiqueDefi = new HistoriqueUtilisation();
        EspaceAnimationHorsLigne.listAnimationDejaTelechargee.Clear();
        AnimationAutomate.listPreCharge.Clear();
        ModuleJeu.listPreCharge.Clear();
        FormulaireJeu.listPreCharge.Clear();
        // A "Quiz" module with form 1 and a form naming it as default game, which the game screens
        // look up when the animation is played.
        var module = new ModuleJeu { nom = "Quiz" };
        module.listFormulaire.Add(1);
        partie.Inserer("module_jeu", module);
        partie.Inserer("formulaire_jeu", new FormulaireJeu { nomModule = "Quiz", nomJeuDefaut = "Quiz" });
        VersionGraphique.listPreCharge.Clear();
        partie.Inserer("nouvelle_version_graphique", new VersionGraphique { nom = "Classique" });
        // Inserer returns the new row's ID as a long; it is narrowed to int where the models hold
        // int IDs.
        long typeUsage = partie.Inserer("type_usage", new TypeUsage { nom = "QCM", sceneAppliALancer = "QuestionQCM" });
        var question = new QuestionEnLigne { ID_editeur = 1 };
        question.question.Add(new DataBlock("Capitale de la France ?"));
        question.reponses.Add(new DataBlock("Lyon"));
        // The second answer is the correct one, which F1 picks with clicReponse(1).
        question.reponses.Add(new DataBlock("Paris") { selectionne = true });
        question.listTypeUsage.Add((int)typeUsage);
        var animation = Animation("Printemps");
        // One sequence holding the single question, so the animation is one QCM question.
        animation.listSequences.Add(new SequenceAutomate { listQuestions = new List<int> { (int)partie.Inserer("questions", question) } });
        int idAnimation = (int)partie.Inserer("anim_automate", animation);
        long autre = partie.Inserer("etablissement", new Etablissement { raisonSocial = "Les Tilleuls" });
        var defi = new DefiPelradex { nom = "Défi d'été", nomTableBDD = "DEFIETE", enCoursDedition = false };
        // Visible since 1 January of last year, started today and ending 31 December of next year;
        // in 2026 that is 1/1/2025 to 31/12/2027, so the challenge is running.
        defi.dateApparition = new DateFiltre(1, 1, DateTime.Today.Year - 1);
        defi.dateDebut = new DateFiltre(DateTime.Today.Day, DateTime.Today.Month, DateTime.Today.Year);
        defi.dateFin = new DateFiltre(31, 12, DateTime.Today.Year + 1);
        defi.listIdAnimation.Add(idAnimation);
        // Participant 1 is the seeded establishment, the row F1 reads back with Json.IdDe(l) == 1.
        defi.listParticipant.Add(new ParticipantDefi(1) { nomParticipant = "Residence de demonstration" });
        defi.listParticipant.Add(new ParticipantDefi((int)autre) { nomParticipant = "Les Tilleuls" });
        partie.Inserer("defi_pelradex", defi);
        // A past play by the second establishment with score scoreAutre, stored in the challenge's
        // table "DEFIETE" under that establishment's ID.
        var utilisation = new UtilisationAnimation { idAnimation = idAnimation, idEtablissement = (int)autre, listContenuJoue = new List<int> { 1 }, listEquipe = new List<Equipe> { new Equipe("Les Tilleuls") { score = scoreAutre } } };
        var historique = new ListDerniereUtilisation { idEtablissement = (int)autre, list50derniereUtilisation = new List<UtilisationAnimation> { utilisation } };
        partie.serveur.Base.Inserer(Seed.nomBdd, "DEFIETE", Json.LigneObjet(autre, JsonUtility.ToJson(historique)));
        return idAnimation;
    }

    /// A prefab without the other screens' controllers that filling its fields put under it (the game sheet's
    /// catalogue and download panels), which the challenge scene does not hold.
    static GameObject SansAutresEcrans(GameObject modele)
    {
        // The true argument includes inactive children; destroying a GameObject also removes its
        // children, and the null test skips components already gone with a parent.
        foreach (var c in modele.GetComponentsInChildren<MonoBehaviour>(true))
            if (c != null && (c is Ca_Catalogue || c is JB_Catalogue || c is JB_NewCatalogue || c is RM_Accueil || c is DW_EspaceAnimation))
                UnityEngine.Object.DestroyImmediate(c.gameObject);
        return modele;
    }

    /// Logs in and waits until the home has loaded, its tool tiles laid out as in the scene.
    static ABO_AccueilBoiteOutil Accueil(Partie partie)
    {
        // Five tool tiles instantiated under the home controller's transform.
        Disposer<ABO_AccueilBoiteOutil>(a => a.afficheurOutil = Enumerable.Range(0, 5).Select(i => UnityEngine.Object.Instantiate(Modele("ABO_AfficheurOutil"), a.transform)).ToArray());
        partie.SeConnecter();
        var accueil = Ecran<ABO_AccueilBoiteOutil>();
        // Home is ready once the loading popup has shown the version check message and then
        // hidden.
        partie.Attendre(() => accueil.popupChargement.texte.text == "Version logiciel ok !" && !accueil.popupChargement.popUp.activeSelf);
        return accueil;
    }

    [Fact]
    public void F1_LeJeuDuDefiJoueEstEnvoyeEtClasse()
    {
        using (Partie partie = new Partie())
        {
            // The other establishment scores 1, so one correct answer ranks the seeded
            // establishment first.
            int idAnimation = Defi(partie, 1);
            // The game sheet's download panel normally links to four screens; the first three
            // links are destroyed and cleared and only the challenge-space link points at this
            // controller.
            Disposer<DW_EspaceAnimation>(e =>
            {
                e.afficheurAnimation = UnityEngine.Object.Instantiate(SansAutresEcrans(Modele("DW_AfficheurJeu")));
                var afficheur = e.telechargementAnimation.afficheurTelechargement;
                foreach (MonoBehaviour autreEcran in new MonoBehaviour[] { afficheur.scriptCatalogueAnimation, afficheur.scriptCatalogueJukeBox, afficheur.scriptRMAccueil, afficheur.scriptDefiEspaceAnimation })
                    if (autreEcran != null) UnityEngine.Object.DestroyImmediate(autreEcran.gameObject);
                (afficheur.scriptCatalogueAnimation, afficheur.scriptCatalogueJukeBox, afficheur.scriptRMAccueil, afficheur.scriptDefiEspaceAnimation) = (null, null, null, e);
                // The download list's template is the prefab asset itself, not an instance.
                e.telechargementAnimation.afficheurTelechargement.afficheurAnimation = Modele("AfficheurAnimationListTelechargement");
            });
            Disposer<DW_ClassementDefi>(c => c.afficherClassement.affichageurEtablissementScore = UnityEngine.Object.Instantiate(Modele("DW_AfficheurParticipantScore")));
            var accueil = Accueil(partie);
            Assert.Equal("Défi d'été", accueil.afficheurDefi.nomDefi.text);
            accueil.afficheurDefi.clicSurLeDefi();
            // The title starts empty, so waiting for any text means the challenge has been read.
            partie.Attendre(() => partie.Scene == "DW_AccueilDefi" && Ecran<DW_AccueilDefi>().titreDeLaScene.text != "");
            // Not played yet, hence the invitation.
            Assert.Equal("Vous êtes invité à participer à ce défi !", Ecran<DW_AccueilDefi>().titreDeLaScene.text);

            partie.Call("clicLancerDefi");
            // With the downloaded list cleared, the space asks whether to download the game; yes
            // is answered next.
            partie.Attendre(() => partie.Scene == "DW_EspaceAnimation" && Ecran<DW_EspaceAnimation>().Dialog.texte.text.StartsWith("Vous n'avez pas téléchargé"));
            var espace = Ecran<DW_EspaceAnimation>();
            Oui(espace.Dialog);
            DW_AfficheurJeu jeu = null;
            // The assignment inside the lambda keeps the displayer found on the final check.
            partie.Attendre(() => (jeu = espace.supportAnimations.GetComponentInChildren<DW_AfficheurJeu>()) != null);
            Assert.Equal(("Printemps", "Commencer l'animation"), (jeu.afficheNomAnimation.text, jeu.affichageBoutonLancerAnimation.text));

            Disposer<QuestionQCM>(q => q.afficheurReponse = UnityEngine.Object.Instantiate(Modele("AfficheurReponseQCM")));
            jeu.clicUtiliserAnimation();
            jeu.affichageFicheTechnique.clicJouerAnimationEnLigne();
            partie.Attendre(() => partie.Scene == "AccueilJeu");
            Lecteur.Frames(2);
            partie.Call("clicLancerAnimation");
            // Two answer displayers, one for each of the question's answers.
            partie.Attendre(() => partie.Scene == "QuestionQCM" && AfficheurReponseQCM.listAfficheurReponseQCM.Count == 2);
            var qcm = Ecran<QuestionQCM>();
            // Index 1 is "Paris", the answer marked correct.
            qcm.clicReponse(1);
            qcm.clicBoutonValider();
            Assert.Equal("Félicitations ! C'est la bonne réponse\u00a0!", qcm.texteApresReponse.text);
            // Playing writes exactly one local participation file starting with "DHL".
            Assert.Single(Directory.GetFiles(ChargementEnJeu.repertoireEnregistrementParticipationDefi, "DHL*"));

            // Logging in again makes home send the stored participation, confirmed by its dialog.
            Lecteur.ChargerScene("Mc_Login");
            accueil = Accueil(partie);
            partie.Attendre(() => accueil.dialog.texte.text == "Votre participation au défi a été enregistrée !");
            // The seeded establishment's entry in the challenge table now holds the play of the
            // game.
            var envoi = Objet<ListDerniereUtilisation>(Table(partie, "DEFIETE").Single(l => Json.IdDe(l) == 1));
            Assert.Equal(idAnimation, envoi.list50derniereUtilisation.Single().idAnimation);

            accueil.afficheurDefi.clicSurLeDefi();
            partie.Attendre(() => partie.Scene == "DW_AccueilDefi" && Ecran<DW_AccueilDefi>().titreDeLaScene.text != "");
            // After sending, home reports the challenge as finished and its launch button leads to
            // the ranking.
            Assert.Equal("Vous avez terminé ce défi !", Ecran<DW_AccueilDefi>().titreDeLaScene.text);
            partie.Call("clicLancerDefi");
            partie.Attendre(() => partie.Scene == "DW_ClassementDefi" && Ecran<DW_ClassementDefi>().afficheClassementDelEtablissement.text != "");
            var classement = Ecran<DW_ClassementDefi>();
            var rangs = classement.afficherClassement.listParticipantDecroissant;
            // Sorted by decreasing score: the seeded establishment first, the other with its score
            // of 1 second.
            Assert.Equal(new[] { "Residence de demonstration", "Les Tilleuls" }, rangs.Select(p => p.nomParticipant));
            Assert.True(rangs[0].scoreTotal > rangs[1].scoreTotal && rangs[1].scoreTotal == 1);
            // "1 / 2" is rank 1 of 2 participants; the double spaces are part of the expected
            // text.
            Assert.Equal("Classement  :  1 / 2", classement.afficheClassementDelEtablissement.text);
            Assert.Equal("Score de votre établissement : " + rangs[0].scoreTotal + " points", classement.afficheScoreEtablissement.text);
        }
    }

    [Fact]
    public void F2_SansTableModeleLeDefiNEstPasEnregistre()
    {
        using (Partie partie = new Partie())
        {
            Moderation(partie);
            partie.Call("clicModerationDefi");
            partie.Attendre(() => partie.Scene == "DW_ChoixDefiPelradex");
            partie.Call("clicCreationNouveauDefi");
            var edition = Edition(partie);
            partie.Set("entreeTitre.text", "Défi d'hiver");
            // Saving a draft with no template table in the database fails before any challenge row
            // is written.
            partie.Call("clicSauvegarderProjetDeDefi");
            partie.Attendre(() => edition.dialog.texte.text.StartsWith("Impossible de créer l'espace de stockage pour ce défi."));
            Assert.Empty(Table(partie, "defi_pelradex"));
            // The failure leaves the player in the editor.
            Assert.Equal("DW_EditionDefi", partie.Scene);
        }
    }

    // ------------------------------------------------------------------ E2: brain-teaser sets

    [Fact]
    public void E2_UnRemueMeningeEnregistreAvecSesVersionsEtLAnimationChoisie()
    {
        using (Partie partie = new Partie())
        {
            // An animation awaiting first moderation, the state shown in the chooser's first list.
            partie.Inserer("anim_automate", Animation("Automne", AnimationAutomate.ETAT_MOD_ATTENTE_PREM_MODERATION));
            Moderation(partie);
            Disposer<RMM_EditionRemueMeninge>(e => e.afficheurAnimation = UnityEngine.Object.Instantiate(Modele("RMM_AfficheurAnimation")));
            // Each of the three lists needs a displayer template and a link back to the chooser.
            Disposer<OM_ChoixAnimation>(c =>
            {
                foreach (var liste in new[] { c.affichageListAnimation1, c.affichageListAnimation2, c.affichageListAnimation3 })
                {
                    liste.afficheurAnimation = UnityEngine.Object.Instantiate(Modele("OM_AfficheurAnimationAmoderer"));
                    liste.scriptChoixAnimation = c;
                }
            });
            partie.Call("clicRemueMeninge");
            partie.Attendre(() => partie.Scene == "RMM_choixRemueMeninge");
            partie.Call("clicCreationNouveauRemueMeninge");
            // The edition screen is ready once its moderation-state dropdown has options and the
            // loading popup is hidden.
            partie.Attendre(() => partie.Scene == "RMM_EditionRemueMeninge" && Ecran<RMM_EditionRemueMeninge>().choixEtatModeration.options.Count > 0 && !Ecran<RMM_EditionRemueMeninge>().popupChargement.popUp.activeSelf);
            partie.Set("entreeVersionActuel.nomVersion.text", "Hiver");

            partie.Call("clicChoisirUneAnimation");
            // The private initTermine flag marks that the chooser has filled its lists.
            partie.Attendre(() => partie.Scene == "OM_ChoixAnimation" && (bool)Prive(Lecteur.Controleur, "initTermine"));
            // Single fails unless the first list shows exactly the one animation inserted.
            Ecran<OM_ChoixAnimation>().affichageListAnimation1.supportAnimation.GetComponentsInChildren<OM_AfficheurAnimationAmoderer>().Single().clicModererAnimation();
            partie.Attendre(() => partie.Scene == "RMM_EditionRemueMeninge" && Ecran<RMM_EditionRemueMeninge>().choixEtatModeration.options.Count > 0 && !Ecran<RMM_EditionRemueMeninge>().popupChargement.popUp.activeSelf);

            var edition = Ecran<RMM_EditionRemueMeninge>();
            // The current version name must survive the trip through the chooser.
            Assert.Equal("Hiver", edition.entreeVersionActuel.nomVersion.text);
            edition.entreeVersionSuivante.nomVersion.text = "Printemps";
            edition.clicValiderCreationRemueMeninge();
            // Saving is asynchronous; the success dialog marks its end.
            partie.Attendre(() => edition.dialog.texte.text == "Enregistrement réussi !");

            var remue = Objet<RemueMeninge>(Table(partie, "remue_meninge").Single());
            Assert.Equal(("Hiver", "Printemps"), (remue.versionActuel.nom, remue.prochaineVersion.nom));
            Assert.Equal(new[] { AnimationAutomate.listPreCharge.Single(a => a.nom == "Automne").ID }, remue.listIdAnimation);
            // Saving also makes the new set the one held in RemueMeninge.remueMeningeHorsLigne.
            Assert.Equal(remue.ID, RemueMeninge.remueMeningeHorsLigne.ID);
        }
    }

    // ------------------------------------------------------------------ G: gazettes

    static Gazette NouvelleGazette(string nom, string numero, int annee, bool actif = true, bool estPublic = true)
    {
        // The document name is built from the number: "12" gives "gazette12.pdf", the file G1
        // expects under DocumentGazette/.
        var g = new Gazette { nom = nom, numero = numero, estActif = actif, estPublic = estPublic, document = "gazette" + numero + ".pdf" };
        // Published on 1 March of the given year.
        g.dateParution = new DateFiltre(1, 3, annee);
        return g;
    }

    /// The URLs that Application.OpenURL is asked to open from now on.
    static List<string> Ouvertures()
    {
        var urls = new List<string>();
        // The handler keeps adding to the returned list after this method returns, so callers
        // subscribe before the action that opens a URL.
        Lecteur.Journal += l => { if (l.StartsWith("[Application.OpenURL] ")) urls.Add(l.Substring("[Application.OpenURL] ".Length)); };
        return urls;
    }

    [Fact]
    public void G1_LeCatalogueMontreLesGazettesPubliquesEtLaLectureEstComptee()
    {
        using (Partie partie = new Partie())
        {
            partie.Inserer("gazette", NouvelleGazette("Hiver", "11", 2025));
            partie.Inserer("gazette", NouvelleGazette("Printemps", "12", 2026));
            // Inactive, so not shown in the catalogue.
            partie.Inserer("gazette", NouvelleGazette("Retirée", "10", 2024, actif: false));
            // Not public, so not shown in the catalogue either.
            partie.Inserer("gazette", NouvelleGazette("Été", "13", 2026, estPublic: false));
            Disposer<Gz_Catalogue>(c => c.afficheurTuileGazette = UnityEngine.Object.Instantiate(Modele("Gz_AfficheurGazetteCatalogue")));
            partie.SeConnecter();
            var urls = Ouvertures();
            Lecteur.ChargerScene("Gz_Catalogue");
            var catalogue = Ecran<Gz_Catalogue>();
            Gz_AfficheurGazetteCatalogue[] tuiles = null;
            // Only the two active public gazettes get tiles.
            partie.Attendre(() => (tuiles = catalogue.supportTuilesGazette.GetComponentsInChildren<Gz_AfficheurGazetteCatalogue>()).Length == 2);
            // Newest first: the 2026 issue before the 2025 one.
            Assert.Equal(new[] { "Printemps", "Hiver" }, tuiles.Select(t => t.nomGazette.text));
            tuiles[0].clicGazette();
            // Opening asks for confirmation; yes opens the document and records the reading.
            Oui(tuiles[0].dialog);
            partie.Attendre(() => urls.Count == 1 && Table(partie, "utilisation_gazette").Count == 1);
            // The server address followed by DocumentGazette/ and the document name of issue 12.
            Assert.Equal(InfoGeneral.adresseServer + "DocumentGazette/gazette12.pdf", urls[0]);
            var stat = Objet<StatGazettePelradex>(Table(partie, "utilisation_gazette")[0]);
            // The reading is counted against the first preloaded gazette, listing the reader's
            // establishment.
            Assert.Equal(Gazette.listPreCharge[0].ID, stat.idGazette);
            Assert.Equal(new[] { Etablissement.etablissementActuel.ID }, stat.listIdEtablissement);
        }
    }

    [Fact]
    public void G3_UneGazettePublieeAvecSonDocumentEtRefuseeSansNom()
    {
        using (Partie partie = new Partie())
        {
            Moderation(partie);
            partie.Call("clicEditerGazette");
            partie.Attendre(() => partie.Scene == "Ef_ChoixGazette");
            partie.Call("clicCreerGazette");
            // "-1" is shown while the gazette has not yet been saved.
            partie.Attendre(() => partie.Scene == "Ef_EditerGazette" && Ecran<Ef_EditerGazette>().affichageIdGazette.text == "-1");
            var edition = Ecran<Ef_EditerGazette>();
            edition.saisiNomGazette.text = "";
            edition.clicCreerMettreAJour();
            // An empty name is refused at once, without waiting for the server.
            Assert.Equal("ERREUR: Veillez saisi un nom de Gazette", edition.dialog.texte.text);

            var documents = UnityEngine.Object.Instantiate(Modele("AffichageDocumentSurGazette")).GetComponent<AffichageDocumentSurGazette>();
            documents.afficheurDocument = UnityEngine.Object.Instantiate(Modele("AfficheurGazetteEdition"));
            // The file browser is given this path as the chosen file; the file's text is compared
            // after upload.
            FileBrowser.cheminChoisi = Path.Combine(Partie.dossier, "numero14.pdf");
            File.WriteAllText(FileBrowser.cheminChoisi, "%PDF-1.4 gazette");
            documents.clicAjouterNouveauDocument();
            // The upload has finished once the gazette being edited has a document name.
            partie.Attendre(() => Ef_EditerGazette.gazetteEnEdition.document != "");

            edition.saisiNomGazette.text = "Automne";
            edition.saisiNumeroGazette.text = "14";
            // Year 2026 is checked on the saved row.
            Date(edition.choixDate, new DateTime(2026, 10, 1));
            edition.clicCreerMettreAJour();
            partie.Attendre(() => partie.Scene == "Ef_ChoixGazette");

            var gazette = Objet<Gazette>(Table(partie, "gazette").Single());
            Assert.Equal(("Automne", "14", 2026), (gazette.nom, gazette.numero, gazette.dateParution.annee));
            // The uploaded file is stored under the server's file folder at
            // _racine/DocumentGazette with the gazette's document name.
            Assert.Equal("%PDF-1.4 gazette", File.ReadAllText(Path.Combine(partie.serveur.Base.DossierFichiers, "_racine", "DocumentGazette", gazette.document)));
        }
    }

    /// The page editor's article displayers as its scene holds them: each with its text limits (no image / with images).
    static void Articles(EGE_PersonnalisationPage personnalisation)
    {
        // Two half-page article displayers, one full-page one, and two buttons for choosing the
        // article count.
        personnalisation.afficheurArticleDemiPage = Enumerable.Range(0, 2).Select(i => UnityEngine.Object.Instantiate(Modele("EGE_AfficheurArticle")).GetComponent<EGE_AfficheurArticle>()).ToArray();
        personnalisation.afficheurArticlePleinePage = UnityEngine.Object.Instantiate(Modele("EGE_AfficheurArticle")).GetComponent<EGE_AfficheurArticle>();
        personnalisation.boutonChoixNbArticle = Enumerable.Range(0, 2).Select(i => new GameObject().AddComponent<Button>()).ToArray();
        foreach (var article in personnalisation.afficheurArticleDemiPage.Append(personnalisation.afficheurArticlePleinePage))
        {
            article.limitTexteSansImage = new[] { 600, 900, 1200 };
            // Each limit with images is half the one without: 300, 450 and 600 against 600, 900
            // and 1200.
            article.limitTexteAvecImage = new[] { 300, 450, 600 };
            // Chained assignment: both line widths are 60 characters.
            article.nbCharParSautDeLigneSansImage = article.nbCharParSautDeLigneAvecImage = 60;
            article.listAfficheurImage = new List<EGE_AfficheurImageArticle>();
        }
    }

    [Fact]
    public void G2_LaGazetteDeLEtablissementPersonnaliseeDonneSonPDF()
    {
        using (Partie partie = new Partie())
        {
            var gazette = NouvelleGazette("Printemps", "12", 2026);
            gazette.gazetteEditable = new GazetteEditable();
            // An editable element placed after the pages; its name must appear in the final PDF.
            gazette.gazetteEditable.listApres.Add(new ElementGazetteEditable { nom = "Mots fléchés" });
            partie.Inserer("gazette", gazette);
            // The catalogue's tiles and its project space's project list both need templates.
            Disposer<Gz_Catalogue>(c =>
            {
                c.afficheurTuileGazette = UnityEngine.Object.Instantiate(Modele("Gz_AfficheurGazetteCatalogue"));
                c.scriptEspaceProjetGE.afficheurProjetGazette = UnityEngine.Object.Instantiate(Modele("Gz_AfficheurProjetGazette"));
            });
            Disposer<EGE_VueEnsemble>(v =>
            {
                v.afficheurDoublePage = UnityEngine.Object.Instantiate(Modele("EGE_AfficheurDoublePage"));
                v.boutonAjouterArticle = UnityEngine.Object.Instantiate(Modele("EGE_BoutonAjouterArticle"));
                v.afficheurPagePelradex = UnityEngine.Object.Instantiate(Modele("EGE_AfficheurPagePelradex"));
                Articles(v.scriptPersonnalisationPage);
            });
            partie.SeConnecter();
            var urls = Ouvertures();
            Lecteur.ChargerScene("Gz_Catalogue");
            partie.Attendre(() => Ecran<Gz_Catalogue>().supportTuilesGazette.GetComponentsInChildren<Gz_AfficheurGazetteCatalogue>().Length == 1);
            partie.Call("clicPersonnaliseGazette");
            Ecran<Gz_Catalogue>().scriptEspaceProjetGE.clicNouvelleGazetteEtablissement();
            // The chooser is ready once its dropdown lists the single gazette inserted.
            partie.Attendre(() => partie.Scene == "EGE_ChoixLogoEtNomEtablissement" && Ecran<EGE_ChoixLogoEtNomEtablissement>().choixGazettePelradex.options.Count == 1);
            partie.Set("choixNomResidence.text", "Résidence Les Lilas");
            partie.Call("clicValider");
            partie.Attendre(() => partie.Scene == "EGE_VueEnsemble");

            var vue = Ecran<EGE_VueEnsemble>();
            vue.clicAjouterPageArticle();
            EGE_AfficheurDoublePage doublePage = null;
            // Adding an article page produces a double page in the overview.
            partie.Attendre(() => (doublePage = vue.supportDoublePage.GetComponentInChildren<EGE_AfficheurDoublePage>()) != null);
            doublePage.page1.clicPersonnaliserPage();
            // The full-page article displayer is the one filled here.
            var article = vue.scriptPersonnalisationPage.afficheurArticlePleinePage;
            article.afficheurTitre.affichageTitre.text = "Le carnaval";
            article.afficheurTexte.text = "Les résidents ont défilé en costumes.";
            // Validation asks for confirmation before the establishment's gazette is saved.
            vue.scriptPersonnalisationPage.clicValider();
            Oui(vue.scriptPersonnalisationPage.dialog);
            var lignes = Table(partie, "gazette_etablissement");
            // lignes is fetched once before the wait, so the condition relies on that list showing
            // the later save.
            partie.Attendre(() => lignes.Count == 1 && Json.Texte(lignes[0][Json.OBJET]).Contains("Le carnaval"));

            Lecteur.ChargerScene("Gz_Catalogue");
            partie.Attendre(() => Ecran<Gz_Catalogue>().supportTuilesGazette.GetComponentsInChildren<Gz_AfficheurGazetteCatalogue>().Length == 1);
            partie.Call("clicPersonnaliseGazette");
            // Reloading the catalogue lists the saved project in the personalisation space.
            var projet = Ecran<Gz_Catalogue>().scriptEspaceProjetGE.supportAfficheurProjet.GetComponentInChildren<Gz_AfficheurProjetGazette>();
            Assert.Equal("Personnalisation : Printemps", projet.nomProjet.text);
            projet.clicVoirPDF();
            partie.Attendre(() => urls.Count == 1);
            // Latin-1 maps each byte to one character, so the accented texts below only match if
            // the PDF writes them one byte per letter.
            string pdf = System.Text.Encoding.Latin1.GetString(new System.Net.Http.HttpClient().GetByteArrayAsync(urls[0]).Result);
            Assert.StartsWith("%PDF-", pdf);
            // PDF literal strings are enclosed in parentheses, so each text is looked for as
            // written into the page content.
            Assert.Contains("(Résidence Les Lilas)", pdf);
            Assert.Contains("(Les résidents ont défilé en costumes.)", pdf);
            Assert.Contains("(Mots fléchés)", pdf);
        }
    }
}
