/*
 * Drives the back-office moderation screens end to end. Each test builds a Partie, which gives a
 * fresh data folder and a local server. It seeds rows straight into the server's tables, logs a
 * staff account in, and then calls the screens' handlers, fills their input fields and presses
 * their dialog buttons. Finally it reads the stored rows back as JSON and asserts what the screens
 * wrote. The helpers share state through Lecteur.Controleur, the active scene's controller.
 * Disposer only affects scenes loaded after it is called, so each test registers it before
 * reaching the screen it lays out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Serveur;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using static Partie;

/// Media libraries and content moderation jobs (J1-J3, K1-K8), run by a staff account through their
/// scenes' controllers as the player drives them.
public class ModerationContenuTests
{
    /// <summary>
    /// Casts whatever controller is active. Calling it before the expected scene has taken over
    /// throws InvalidCastException, so tests reach it only after Sur, Scene or a wait on the
    /// controller's type.
    /// </summary>
    static T Ecran<T>() where T : MonoBehaviour => (T)Lecteur.Controleur;

    /// <summary>
    /// Reads every row of a table in the seeded database. Each row is a dictionary that the Json
    /// helpers take apart.
    /// </summary>
    static List<Dictionary<string, object>> Table(Partie partie, string nomTable) => partie.serveur.Base.Table(Seed.nomBdd, nomTable);

    /// <summary>
    /// Follows a field path inside a row's JSON and returns the value as text. Numbers and booleans
    /// therefore compare as strings such as "1" or "[5]".
    /// </summary>
    static string Texte(Dictionary<string, object> ligne, string chemin) => Json.Texte(Json.Champ(ligne, chemin));

    /// <summary>
    /// Reads an instance field by reflection, whether public or not. If no field has that name,
    /// GetField returns null and the call ends in a NullReferenceException instead of a clean
    /// assertion.
    /// </summary>
    static object Prive(object objet, string champ) =>
        objet.GetType().GetField(champ, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(objet);

    /// Waits until the scene is active and has started.
    static void Sur(Partie partie, string scene)
    {
        partie.Attendre(() => partie.Scene == scene);
        // Matching the scene name only proves the load switched. The two extra frames let the new
        // controller run its start-up before the test touches its fields.
        Lecteur.Frames(2);
    }

    /// The seeded account's establishment set at a staff level, the account logged in, the catalogue opened
    /// with its theme loader (as its scene holds one) when themes are seeded and its moderation button pressed.
    static void Connecter(Partie partie, int niveau)
    {
        // The flag is forced false so that Moderation can wait for it to turn true again. That
        // proves the transition came from this login and not from a flag left set.
        InfoGeneral.enModeration = false;
        Utilisateur.listPreCharge.Clear();
        FiltrerTheme.ListToutThemeBDD.Clear();
        QuestionEnLigne.listToutesLesQuestionsBDD.Clear();
        // Only the first establishment row is used. Its JSON text is rewritten with the requested
        // staff level and stored back into the same dictionary the table returned.
        Dictionary<string, object> etablissement = Table(partie, "etablissement")[0];
        etablissement[Json.OBJET] = Json.ModifierChamp(Json.Texte(etablissement[Json.OBJET]), "facturation.nouveauNiveauUtilisateur", (long)niveau);
        // Exactly one QCM usage type is added for every login. K1 expects it in
        // InfoPCA.listTypeUsage, and K7 relies on it being the single row of type_usage.
        partie.Inserer("type_usage", new TypeUsage { nom = "QCM" });
        partie.Inserer("anim_automate", new AnimationAutomate());
        partie.SeConnecter();
        Lecteur.ChargerScene("Ca_Catalogue");
        // The theme loader is only created when at least one theme row exists. Tests without
        // themes therefore skip the wait on ThemeManager.filtreThemeOK.
        if (Table(partie, "themes").Count > 0)
        {
            // Cleared first so the wait below only ends once this loader has finished. A true left
            // from an earlier load would not count.
            ThemeManager.filtreThemeOK = false;
            UnityEngine.Object.Instantiate(Resources.Load("FiltrerTheme"));
            partie.Attendre(() => ThemeManager.filtreThemeOK);
        }
        partie.Call("clicModeration");
    }

    /// Staff in the back office, once it has loaded.
    static void Moderation(Partie partie)
    {
        Connecter(partie, AccesAppli.adminPelradex);
        // Waits on three things: the back-office scene, its private chargementEnCours turning
        // false, and the moderation flag. After this, the lists the back office loads can be
        // asserted without further waits.
        partie.Attendre(() => partie.Scene == "AccueilAdmin" && !(bool)Prive(Lecteur.Controleur, "chargementEnCours") && InfoGeneral.enModeration);
    }

    // ------------------------------------------------------------------ K1: back office

    [Fact]
    public void K1_UnAdministrateurEntreEnModerationQuiChargeUtilisateursEtTypesUsage()
    {
        using (Partie partie = new Partie())
        {
            Moderation(partie);
            // The logged-in seed account becomes the current moderator. Later tests compare stored
            // moderator IDs against it.
            Assert.Equal(Seed.email, InfoOM.moderateurActuel.contact.email);
            Assert.Contains(Utilisateur.listPreCharge, u => u.contact.email == Seed.email);
            Assert.Contains(InfoPCA.listTypeUsage, t => t.nom == "QCM");
        }
    }

    [Fact]
    public void K1_UnCompteNonAdministrateurEstRefuse()
    {
        using (Partie partie = new Partie())
        {
            // A moderator-level account is below the admin level Moderation uses. The moderation
            // button therefore leaves the catalogue in place and shows the refusal text instead.
            Connecter(partie, AccesAppli.NV_UTILISATEUR_MODERATEUR);
            Assert.Equal("Ca_Catalogue", partie.Scene);
            Assert.Equal("Cette version de Pelradex ne permet pas d'accéder à la moderation.", Ecran<Ca_Catalogue>().dialog.texte.text);
        }
    }

    // ------------------------------------------------------------------ K6: reference data

    [Fact]
    public void K6_UnePathologieEstCreeeEtUnTypeAnimationRenomme()
    {
        using (Partie partie = new Partie())
        {
            // Seeded before login so the type-animation screen lists exactly this one entry. Its
            // ID is kept to prove the rename edits the row instead of adding one.
            long idType = partie.Inserer("type_animation", new TypeAnimation { nom = "Memoire" });
            Moderation(partie);
            partie.Call("clicEditerPathologie");
            Sur(partie, "OM_ChoixPathologie");
            partie.Call("clicNouveauPathologie");
            Sur(partie, "OM_EditerPathologie");
            partie.Set("nomPathologie.text", "Alzheimer");
            partie.Set("descriptionPathologie.text", "Troubles de la memoire");
            partie.Call("envoyerPathologie");
            partie.Attendre(() => partie.Scene == "OM_ChoixPathologie");
            // Single fails if the save wrote zero or several pathology rows.
            Assert.Equal("Troubles de la memoire", Texte(Table(partie, "pathologie").Single(), "description"));

            // Loaded directly rather than through a back-office button. The wait below then
            // watches the dropdown fill from the server.
            Lecteur.ChargerScene("OM_ChoixTypeAnimation");
            // One option means the seeded type has arrived. The edit button then works on it.
            partie.Attendre(() => Ecran<OM_ChoixTypeAnimation>().dropdownTypeAnimation.options.Count == 1);
            partie.Call("clicEditerTypeAnimation");
            Sur(partie, "OM_EditerTypeAnimation");
            partie.Set("nomTypeAnimation.text", "Mémoire");
            partie.Call("envoyerTypeAnimation");
            partie.Attendre(() => partie.Scene == "OM_ChoixTypeAnimation");
            Dictionary<string, object> ligne = Table(partie, "type_animation").Single();
            // Same ID and a single row: the rename updated the stored type in place.
            Assert.Equal(idType, Json.IdDe(ligne));
            Assert.Equal("Mémoire", Texte(ligne, "nom"));
        }
    }

    // ------------------------------------------------------------------ K4: themes

    /// Presses a dialog's first (0) or second (1) button.
    static void Repondre(DialogueModaleLauncher dialogue, int bouton = 0) => (bouton == 0 ? dialogue.yesButton : dialogue.noButton).onClick.Invoke();

    /// On OM_ChoixTheme, searches a theme by name and clicks its row.
    static void ChoisirTheme(Partie partie, string nom, bool fusion = false)
    {
        Sur(partie, "OM_ChoixTheme");
        partie.Set("choixTheme.text", nom);
        partie.Call("afficherThemeAModerer");
        // Clicks the first result row, so the search text must be specific enough to put the
        // wanted theme first.
        Ecran<OM_ChoixTheme>().supportTheme.transform.GetChild(0).GetComponent<OM_AfficheurThemeAmoderer>().clicModererTheme();
        // In merge mode the row click does not open the moderation screen. It raises a dialog on
        // OM_ChoixTheme instead, which the caller answers.
        if (!fusion) Sur(partie, "OM_ModerationTheme");
    }

    /// <summary>
    /// Returns null once the theme's row is gone. The merge check waits on exactly that.
    /// </summary>
    static Dictionary<string, object> Theme(Partie partie, long id) => Table(partie, "themes").SingleOrDefault(l => Json.IdDe(l) == id);

    [Fact]
    public void K4_UnThemeRecoitParentEtEnfantPuisEstRenommeFonduEtSupprime()
    {
        using (Partie partie = new Partie())
        {
            long animaux = partie.Inserer("themes", new ThemeEnLigne { nom = "animaux" });
            long chats = partie.Inserer("themes", new ThemeEnLigne { nom = "chats" });
            long lions = partie.Inserer("themes", new ThemeEnLigne { nom = "lions" });
            long fauves = partie.Inserer("themes", new ThemeEnLigne { nom = "fauves" });
            partie.Inserer("questions", new QuestionEnLigne());
            Moderation(partie);
            partie.Call("clicModererTheme");
            // Chats becomes the theme under edit. The two choices that follow attach animaux as
            // its parent and lions as its child before everything is validated in one go.
            ChoisirTheme(partie, "chats");
            partie.Call("clicAjouterParent");
            ChoisirTheme(partie, "animaux");
            partie.Call("clicAjouterEnfant");
            ChoisirTheme(partie, "lions");
            partie.Call("clicValider");
            Repondre(Ecran<OM_ModerationTheme>().dialog);
            Sur(partie, "OM_ChoixTheme");
            // Links are stored on the parent side only. Animaux lists chats, and chats lists
            // lions, each as a one-element JSON array.
            Assert.Equal("[" + chats + "]", Texte(Theme(partie, animaux), "lienThemesEnfants"));
            Assert.Equal("[" + lions + "]", Texte(Theme(partie, chats), "lienThemesEnfants"));
            // Validation stamps the theme with the moderator loaded at login.
            Assert.Equal(InfoOM.moderateurActuel.ID.ToString(), Texte(Theme(partie, chats), "ID_Moderateur"));

            ChoisirTheme(partie, "chats");
            partie.Set("entreeNouveauNomTheme.text", "felins");
            partie.Call("clicModificationNomTheme");
            Repondre(Ecran<OM_ModerationTheme>().dialog);
            // The rename is confirmed through a dialog and saved asynchronously. The test
            // therefore polls the stored name instead of asserting at once.
            partie.Attendre(() => Texte(Theme(partie, chats), "nom") == "felins");

            // Merging asks for confirmation twice: once on the moderation screen before choosing
            // the target, and once on the choice screen after picking fauves.
            partie.Call("clicFondreDansAutreTheme");
            Repondre(Ecran<OM_ModerationTheme>().dialog);
            ChoisirTheme(partie, "fauves", true);
            Repondre(Ecran<OM_ChoixTheme>().dialog);
            partie.Attendre(() => Theme(partie, chats) == null);
            // The merge deletes chats and moves its links onto fauves. Fauves takes chats' place
            // as animaux's child and inherits lions as its own child.
            Assert.Equal("[" + fauves + "]", Texte(Theme(partie, animaux), "lienThemesEnfants"));
            Assert.Equal("[" + lions + "]", Texte(Theme(partie, fauves), "lienThemesEnfants"));
        }
    }

    [Fact]
    public void K4_UnThemeQuiADesEnfantsNEstPasSupprime()
    {
        using (Partie partie = new Partie())
        {
            long lions = partie.Inserer("themes", new ThemeEnLigne { nom = "lions" });
            ThemeEnLigne felins = new ThemeEnLigne { nom = "felins" };
            // Felins gets lions as a child before being stored, so deletion meets a theme that has
            // links.
            felins.lienThemesEnfants.Add((int)lions);
            partie.Inserer("themes", felins);
            Moderation(partie);
            partie.Call("clicModererTheme");
            ChoisirTheme(partie, "felins");
            partie.Call("clicSupprimer");
            Assert.Equal("Vous ne pouvez pas supprimer le theme car il contient des themes enfant ou parent", Ecran<OM_ModerationTheme>().dialog.texte.text);
            // Both rows remain: the refusal dialog stops the delete before anything is sent.
            Assert.Equal(2, Table(partie, "themes").Count);
        }
    }

    // ------------------------------------------------------------------ K8: jukebox structure

    [Fact]
    public void K8_LaStructureDuJukeboxEstEnregistreeDansLOrdreChoisi()
    {
        using (Partie partie = new Partie())
        {
            // Both playlists are stored as moderated automatons with the same form ID. The
            // structure screen can then show them inside the seeded list.
            int annees80 = (int)partie.Inserer("anim_automate", new AnimationAutomate { nom = "Annees 80", idFormulaire = 29, estModeree = true });
            int crooners = (int)partie.Inserer("anim_automate", new AnimationAutomate { nom = "Crooners", idFormulaire = 29, estModeree = true });
            JB_StructureCatalogueJukebox structure = new JB_StructureCatalogueJukebox();
            structure.listListPlaylist.Add(new JB_StructureListPlaylist { labelList = "Retro", listIdPlaylist = { annees80, crooners } });
            long id = partie.Inserer("structure_jukebox", structure);
            // The list and playlist row templates are inactive prefab copies. The playlist
            // template is nested inside the list template, as the screen builds one inside the
            // other.
            Disposer<OM_ModifStructureCatalogueJukebox>(c =>
            {
                c.afficheurListPlaylist = Modele("OM_AfficheurListPlaylistStructureJukebox");
                c.afficheurListPlaylist.GetComponent<OM_AfficheurListPlaylistStructureJukebox>().afficheurPlaylist = Modele("OM_AfficheurPlaylistStructureJukebox");
            });
            Moderation(partie);
            partie.Call("clicStructureCatalogueJukebox");
            // The type test comes first so the wait does not throw while the back office is still
            // the active controller.
            partie.Attendre(() => Lecteur.Controleur is OM_ModifStructureCatalogueJukebox c && c.supportAfficheurListPlaylist.transform.childCount == 1);
            Transform listes = Ecran<OM_ModifStructureCatalogueJukebox>().supportAfficheurListPlaylist.transform;
            OM_AfficheurListPlaylistStructureJukebox retro = listes.GetChild(0).GetComponent<OM_AfficheurListPlaylistStructureJukebox>();
            partie.Attendre(() => retro.supportAfficheurPlaylist.transform.childCount == 2);
            // Moving the second playlist (crooners) left swaps the pair to crooners, annees80.
            retro.supportAfficheurPlaylist.transform.GetChild(1).GetComponent<OM_AfficheurPlaylistStructureJukebox>().clicDeplacerGauche();
            // The new list is appended after Retro. Moving it up then puts it first, giving the
            // order the assertion checks: "nouvelle liste", then Retro.
            partie.Call("clicAjouterUnListePlaylist");
            listes.GetChild(1).GetComponent<OM_AfficheurListPlaylistStructureJukebox>().clicDeplacerHaut();
            partie.Call("clicEnregister");
            Sur(partie, "AccueilAdmin");
            JB_StructureCatalogueJukebox enregistree = JsonUtility.FromJson<JB_StructureCatalogueJukebox>(Json.Objet(Table(partie, "structure_jukebox").Single()));
            // The saved structure keeps the seeded ID, so the save replaced the existing row
            // instead of inserting one.
            Assert.Equal(id, enregistree.ID);
            Assert.Equal(new[] { "nouvelle liste", "Retro" }, enregistree.listListPlaylist.Select(l => l.labelList));
            Assert.Equal(new[] { crooners, annees80 }, enregistree.listListPlaylist[1].listIdPlaylist);
        }
    }

    // ------------------------------------------------------------------ K5: animations of the moment

    static AnimationAutomate Animation(string nom, int etat, params int[] themes)
    {
        AnimationAutomate animation = new AnimationAutomate { nom = nom };
        animation.setEtatModeration(etat);
        animation.listThemes.AddRange(themes);
        return animation;
    }

    [Fact]
    public void K5_UnThemeDuMomentAjouteSesAnimationsAuxAnimationsDuMoment()
    {
        using (Partie partie = new Partie())
        {
            int noel = (int)partie.Inserer("themes", new ThemeEnLigne { nom = "noel" });
            // Only an animation already in the catalogue and tagged with noel should be picked up
            // when noel becomes a theme of the moment.
            long idAnimation = partie.Inserer("anim_automate", Animation("Chants de Noel", AnimationAutomate.ETAT_MOD_DANS_CATALOGUE, noel));
            // Inserted through the server base with a fixed ID of 23 rather than through
            // Partie.Inserer, which would take the next free ID.
            partie.serveur.Base.Inserer(Seed.nomBdd, "type_animation", Json.LigneObjet(23, JsonUtility.ToJson(new TypeAnimation { nom = "Du moment" })));
            Disposer<OM_ChoixThemeAnimation>(c =>
            {
                c.afficheurAnimation = Modele("OM_AfficheurAnimationDuMoment");
                c.afficheurTheme = Modele("OM_afficheurThemeDuMomment");
                // The search script is pointed back at its controller. Clicking a theme row can
                // then reach the choice screen.
                c.scriptRechercheTheme.scriptChoixThemeAnimation = c;
                c.scriptRechercheTheme.afficheurTheme = Modele("OM_AfficheurChoixThemeAnimationMoment");
                // The letter display gets a child Text, which the search script uses when it lays
                // out its letters.
                new GameObject("Text").AddComponent<Text>().transform.SetParent(c.scriptRechercheTheme.afficheurLettre.transform);
            });
            Moderation(partie);
            partie.Call("clicModererThemeAnimationMoment");
            partie.Attendre(() => Lecteur.Controleur is OM_ChoixThemeAnimation c && c.scriptRechercheTheme.supportAfficheurTheme.GetComponentInChildren<OM_AfficheurChoixThemeAnimationMoment>() != null);
            OM_ChoixThemeAnimation choix = Ecran<OM_ChoixThemeAnimation>();
            choix.scriptRechercheTheme.supportAfficheurTheme.GetComponentInChildren<OM_AfficheurChoixThemeAnimationMoment>().clicSurTheme();
            // Only the start of the recap is checked. It must report one animation of the moment
            // and one added by the click.
            partie.Attendre(() => choix.texteRecapAnimation.text.StartsWith("1 animations du moment\n1 animations ajoutées"));
            partie.Call("clicEnregistrer");
            Repondre(choix.dialog);
            // Saving reloads the same scene, so the test waits for a different controller instance
            // rather than a different scene name.
            partie.Attendre(() => Lecteur.Controleur is OM_ChoixThemeAnimation c && c != choix);
            Assert.Equal("[" + idAnimation + "]", Texte(Table(partie, "type_animation").Single(), "liensAnimation"));
            // The chosen theme is flagged as a theme of the moment, stored as "1".
            Assert.Equal("1", Texte(Theme(partie, noel), "themeDuMoment"));
        }
    }

    // ------------------------------------------------------------------ K2: questions

    static QuestionEnLigne Question(string texte, bool moderee)
    {
        QuestionEnLigne question = new QuestionEnLigne { a_ete_moderee = moderee };
        question.question.Add(new DataBlock(texte));
        question.listTypeUsage.Add(1);
        return question;
    }

    [Fact]
    public void K2_LesQuestionsEnAttenteSontFiltreesLaisseesPriveesOuOuvertesEnModeration()
    {
        using (Partie partie = new Partie())
        {
            long capitale = partie.Inserer("questions", Question("Quelle est la capitale de la France ?", false));
            long fleuve = partie.Inserer("questions", Question("Quel fleuve traverse Paris ?", false));
            partie.Inserer("questions", Question("Qui a peint la Joconde ?", true));
            Disposer<OM_ChoixQuestion>(c =>
            {
                c.afficheurQuestion = Modele("OM_AfficheurQuestionAmoderer");
                // The dialog is tagged so the screen can find it by tag.
                c.dialog.tag = "DialogModale";
                // The filter options are added in this order, so index 2 is "En attente".
                c.statusModerationQuestion.AddOptions(new List<string> { "Tous", "Publiques", "En attente", "Desactivees", "Privees" });
            });
            Moderation(partie);
            partie.Call("clicModererQuestion");
            Sur(partie, "OM_ChoixQuestion");
            OM_ChoixQuestion choix = Ecran<OM_ChoixQuestion>();
            // The screen first loads all three questions into the shared static list. The extra
            // frames let it finish its set-up before the filter changes.
            partie.Attendre(() => QuestionEnLigne.listToutesLesQuestionsBDD.Count == 3);
            Lecteur.Frames(3);
            choix.statusModerationQuestion.value = 2;
            partie.Call("clicRechercherQuestion");
            // Two rows: the two unmoderated questions match "En attente", and the moderated one is
            // filtered out.
            partie.Attendre(() => choix.listAfficheurQuestion.Count == 2);
            Assert.Equal("2 questions correspondent aux filtres.", choix.dialog.texte.text);

            // The test assumes the first row is the capitale question. Leaving it private marks it
            // moderated and keeps est_publique at "0".
            choix.listAfficheurQuestion[0].GetComponent<OM_AfficheurQuestionAmoderer>().clicLaisserPrive();
            partie.Attendre(() => Texte(Table(partie, "questions").Single(l => Json.IdDe(l) == capitale), "a_ete_moderee") == "1");
            Assert.Equal("0", Texte(Table(partie, "questions").Single(l => Json.IdDe(l) == capitale), "est_publique"));

            // Opening the second row for moderation sends the player to the question editor with
            // that question loaded, shown by its ID.
            choix.listAfficheurQuestion[1].GetComponent<OM_AfficheurQuestionAmoderer>().clicModererQuestion();
            partie.Attendre(() => partie.Scene == "PCA_CreationQuestion");
            Assert.Equal(fleuve, InfoPCA.questionEnCreation.ID);
        }
    }

    // ------------------------------------------------------------------ K3: animations

    [Fact]
    public void K3_UneAnimationEnAttenteEstListeePuisLaisseePrivee()
    {
        using (Partie partie = new Partie())
        {
            // Only this animation waits for first moderation. It gets an editor ID, while the
            // winter quiz is already in the catalogue.
            AnimationAutomate printemps = Animation("Quiz de printemps", AnimationAutomate.ETAT_MOD_ATTENTE_PREM_MODERATION);
            printemps.idEditeur = 1;
            long id = partie.Inserer("anim_automate", printemps);
            partie.Inserer("anim_automate", Animation("Quiz d'hiver", AnimationAutomate.ETAT_MOD_DANS_CATALOGUE));
            // These statics survive between scenes. Reset here, they make the screen load its
            // animations again and show no group selected.
            OM_ChoixAnimation.animationDejaChargee = false;
            OM_ChoixAnimation.dejaAffiche = false;
            OM_ChoixAnimation.idGroupementSelectionne = -1;
            Disposer<OM_ChoixAnimation>(c =>
            {
                // All three list displays share one row template and get a link back to the
                // controller that owns them.
                foreach (OM_AffichageListAnimation liste in new[] { c.affichageListAnimation1, c.affichageListAnimation2, c.affichageListAnimation3 })
                {
                    liste.afficheurAnimation = Modele("OM_AfficheurAnimationAmoderer");
                    liste.scriptChoixAnimation = c;
                }
            });
            Moderation(partie);
            partie.Call("clicModererAnimation");
            // Waits for the private initTermine flag. The list counters are only final once
            // initialisation ends.
            partie.Attendre(() => Lecteur.Controleur is OM_ChoixAnimation c && (bool)Prive(c, "initTermine"));
            OM_AffichageListAnimation enAttente = Ecran<OM_ChoixAnimation>().affichageListAnimation1;
            // The first list counts animations awaiting moderation, so only the spring quiz is
            // counted.
            Assert.Equal("Nombre d'animation : 1", enAttente.affichageNbAnimation.text);
            enAttente.supportAnimation.GetComponentInChildren<OM_AfficheurAnimationAmoderer>().clicLaisserPrive();
            // The stored JSON is parsed back into an automaton. The state then comes from
            // recupEtat instead of from a raw field.
            partie.Attendre(() => JsonUtility.FromJson<AnimationAutomate>(Json.Objet(Table(partie, "anim_automate").Single(l => Json.IdDe(l) == id))).recupEtat()
                == AnimationAutomate.ETAT_MOD_PRIVE_PAR_PELRADEX);
        }
    }

    // ------------------------------------------------------------------ J1: sound library

    [Fact]
    public void J1_UnNouveauSonEstEnregistreAvecSonFichierEtSonExtrait()
    {
        using (Partie partie = new Partie())
        {
            string fichier = System.IO.Path.Combine(Partie.dossier, "lamer.mp3");
            // A file of 2048 zero bytes is enough for the editor to copy. Its name decides the
            // server name checked below.
            System.IO.File.WriteAllBytes(fichier, new byte[2048]);
            // An existing sound gives the library one row before and after the new sound is added.
            partie.Inserer("bibliotheque_son", new DonneeSon { nom = "Douce France", artiste = "Charles Trenet" });
            partie.Inserer("questions", Question("Qui chante La Mer ?", true));
            Disposer<OM_BibliothequeSons>(c =>
            {
                c.bibliothequeSon.afficheurSon = Modele("BS_afficheurSon");
                BS_editeurSon editeur = c.bibliothequeSon.editeurSon;
                editeur.afficheurExtrait = Modele("BS_afficheurExtrait");
                // Each helper the editor uses is a live copy of its prefab. The dialog and loading
                // popup copies are shared between the library and its editor.
                editeur.diffuseurSons = Copie<DiffuseurSonAppli>();
                editeur.scriptAffichageQuestion = Copie<BS_AffichageToutesLesQuestions>();
                editeur.scriptLienAvecJukebox = Copie<BS_lienAvecJukebox>();
                editeur.choixDateTitre = Copie<ChoixDate>();
                editeur.dialog = c.bibliothequeSon.dialog = Copie<DialogueModaleLauncher>();
                editeur.popupChargement = c.bibliothequeSon.popupChargement = Copie<PopupChargement>();
            });
            Moderation(partie);
            partie.Call("clicBibliothequeSon");
            Sur(partie, "OM_BibliothequeSons");
            BibliothequeSon bibliotheque = Ecran<OM_BibliothequeSons>().bibliothequeSon;
            BS_editeurSon editeur = bibliotheque.editeurSon;
            // With an empty search the library shows every stored sound, which here is the single
            // seeded one.
            bibliotheque.clicChangementEntreeSon();
            Assert.Single(bibliotheque.supportAfficheurSon.GetComponentsInChildren<BS_afficheurSon>());
            bibliotheque.clicSurAjouterUnNouveauSon();
            editeur.choixNomNouveauSon.text = "La Mer";
            editeur.clicValiderNomNouveauSon();
            // The file picker takes this static path instead of asking, so the device search loads
            // the temporary mp3.
            FileBrowser.cheminChoisi = fichier;
            editeur.clicRechercherSurDevice();
            Lecteur.Frames(2);
            editeur.entreeNomArtisteAffiche.text = "Charles Trenet";
            // The new excerpt lands at index 1. Index 0 is the "Son complet" excerpt that every
            // sound gets, as the saved names confirm.
            editeur.clicAjouterUnExtrait();
            BS_afficheurExtrait extrait = editeur.listAfficheurExtrait[1];
            extrait.affichageNomExtrait.text = "Refrain";
            extrait.affichageSecondeDebut.text = "30";
            extrait.affichageSecondFin.text = "45";
            editeur.clicEnregistrer();
            partie.Attendre(() => editeur.dialog.texte.text.StartsWith("La donnée son est bien enregistrée"));
            // Last is the newly inserted row, since the seeded sound came first.
            DonneeSon son = JsonUtility.FromJson<DonneeSon>(Json.Objet(Table(partie, "bibliotheque_son").Last()));
            Assert.Equal(new[] { "Son complet", "Refrain" }, son.listExtraitSon.Select(e => e.nom));
            Assert.Equal(45f, son.listExtraitSon[1].nbSecondFin);
            Assert.StartsWith("lamer", son.nomServeur);
            // The upload is stored under the server's file folder. Its stored name begins with the
            // original file's base name.
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(partie.serveur.Base.DossierFichiers, "Sons/BibliothequeSon", son.nomServeur)));
            // Still one row after saving, so the list was not rebuilt with the new sound in view.
            Assert.Single(bibliotheque.supportAfficheurSon.GetComponentsInChildren<BS_afficheurSon>());
        }
    }

    // ------------------------------------------------------------------ J2: video library

    [Fact]
    public void J2_UneNouvelleVideoEstEnregistreeAvecSonFichierEtSonExtrait()
    {
        using (Partie partie = new Partie())
        {
            string fichier = System.IO.Path.Combine(Partie.dossier, "vagues.mp4");
            System.IO.File.WriteAllBytes(fichier, new byte[4096]);
            partie.Inserer("bibliotheque_video", new DonneeVideo { legende = "Le port de Marseille" });
            partie.Inserer("questions", Question("Quelle est cette ville ?", true));
            Disposer<OM_BibliothequeVideo>(c =>
            {
                BV_editeurVideo editeur = c.bibliothequeVideo.editeurVideo;
                c.bibliothequeVideo.afficheurVideo = Modele("BV_afficheurVideo");
                editeur.diffuseurVideo = Copie<DiffuseurVideo>();
                editeur.choixDateVideo = Copie<ChoixDate>();
                editeur.choixTheme = Copie<OM_ChoixThemeUniversel>();
                editeur.affichageContenusAvecDonneeVideo = Copie<BV_AffichageToutesLesQuestions>();
                editeur.afficheurDeLuniqueExtrait = Copie<BV_afficheurExtrait>();
                // The single-excerpt display shares the editor's video player and gets its own
                // image search.
                editeur.afficheurDeLuniqueExtrait.diffuseurVideo = editeur.diffuseurVideo;
                editeur.afficheurDeLuniqueExtrait.rechercheImage = Copie<RechercherImagePC>();
                editeur.dialog = c.bibliothequeVideo.dialog = Copie<DialogueModaleLauncher>();
                editeur.popupChargement = c.bibliothequeVideo.popupChargement = Copie<PopupChargement>();
            });
            Moderation(partie);
            partie.Call("clicBibliothequeVideo");
            Sur(partie, "OM_BibliothequeVideo");
            BV_BibliothequeVideo bibliotheque = Ecran<OM_BibliothequeVideo>().bibliothequeVideo;
            BV_editeurVideo editeur = bibliotheque.editeurVideo;
            bibliotheque.clicSurAjouterUneNouvelleVideo();
            // A filled editor-name field shows the editor has finished preparing the new video.
            partie.Attendre(() => editeur.entreeNomEditeur.text != "");
            editeur.entreeLegendeVideo.text = "Les vagues";
            FileBrowser.cheminChoisi = fichier;
            editeur.afficheurDeLuniqueExtrait.clicRechercherSurDevice();
            Lecteur.Frames(2);
            editeur.afficheurDeLuniqueExtrait.entreeNumeroIdentification.text = "V001";
            editeur.clicEnregistrer();
            // Saving asks for confirmation first. The yes button leads to the upload and the
            // success text below.
            Repondre(editeur.dialog);
            partie.Attendre(() => editeur.dialog.texte.text == "La vidéo et les extraits ont bien été enregistrés ! ");
            DonneeVideo video = JsonUtility.FromJson<DonneeVideo>(Json.Objet(Table(partie, "bibliotheque_video").Last()));
            Assert.Equal("Les vagues", video.legende);
            // Single: a new video holds exactly one excerpt, carrying the identification typed in.
            Assert.Equal("V001", video.listExtrait.Single().numeroIdentification);
            Assert.StartsWith("vagues", video.listExtrait[0].lienServeurVideo);
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(partie.serveur.Base.DossierFichiers, "Video/BibliothequeVideo", video.listExtrait[0].lienServeurVideo)));
        }
    }

    // ------------------------------------------------------------------ J3: image library

    [Fact]
    public void J3_UneLegendeModifieeEnregistreSonVecteurQuiRetrouveLImage()
    {
        using (Partie partie = new Partie())
        {
            partie.Inserer("bibliotheque_image", new DonneeImage { legende = "Un chat noir sur un toit", nomServeur = "chat.png" });
            long tour = partie.Inserer("bibliotheque_image", new DonneeImage { legende = "La tour Eiffel", nomServeur = "tour.png" });
            partie.Inserer("questions", Question("Quel est ce monument ?", true));
            // The static list of image IDs already indexed is cleared, so the edited image gets a
            // new vector.
            EmbeddingAvecId.listIdDonneeImageDejaDansPinecone.Clear();
            Disposer<OM_BibliothequeImage>(c =>
            {
                BA_editeurImage editeur = c.bibliothequeImage.editeurImage;
                c.bibliothequeImage.afficheurImage = Modele("BA_afficheurImage");
                editeur.choixTheme = Copie<OM_ChoixThemeUniversel>();
                editeur.scriptChoixCompressionImage = Copie<BA_ChoixCompressionImage>();
                editeur.scriptAffichageQuestionLies = Copie<BA_AffichageToutesLesQuestions>();
                editeur.dialog = c.bibliothequeImage.dialog = Copie<DialogueModaleLauncher>();
                editeur.popupChargement = c.bibliothequeImage.popupChargement = Copie<PopupChargement>();
            });
            Moderation(partie);
            partie.Call("clicBibliothequeImage");
            Sur(partie, "OM_BibliothequeImage");
            BibliothequeImage bibliotheque = Ecran<OM_BibliothequeImage>().bibliothequeImage;
            BA_editeurImage editeur = bibliotheque.editeurImage;
            // "tour" matches only the Eiffel Tower caption. The first row found is therefore the
            // one to edit.
            bibliotheque.inputRechercheImage.text = "tour";
            bibliotheque.clicChangementEntreeImage();
            bibliotheque.supportAfficheurImage.GetComponentInChildren<BA_afficheurImage>().clicSurLeImage();
            partie.Attendre(() => editeur.entreeLegendeImage.text == "La tour Eiffel");
            editeur.entreeLegendeImage.text = "La tour Eiffel illuminee de nuit";
            editeur.clicEnregistrer();
            partie.Attendre(() => editeur.dialog.texte.text == "L'image a bien été enregistrée ! ");
            Assert.Equal("La tour Eiffel illuminee de nuit", Texte(Table(partie, "bibliotheque_image").Single(l => Json.IdDe(l) == tour), "legende"));
            // Saving writes exactly one vector, keyed by the edited image's ID, into the index
            // table of the separate "pinecone" database.
            Assert.Equal(tour.ToString(), Json.Texte(partie.serveur.Base.Table("pinecone", "image-captions-index").Single()["id"]));

            // With AI search on, the query is matched against the stored vector. One row shows the
            // edited caption finds its image.
            bibliotheque.rechercheAvecIA.isOn = true;
            bibliotheque.inputRechercheImage.text = "tour illuminee";
            bibliotheque.clicChangementEntreeImage();
            partie.Attendre(() => bibliotheque.supportAfficheurImage.GetComponentsInChildren<BA_afficheurImage>().Length == 1);
        }
    }

    // ------------------------------------------------------------------ K7: templates and sequences

    /// A scene loaded under a name that no class has: its controller added once it is active, as the scene file holds it.
    static T Scene<T>(Partie partie, string scene, Action disposition = null) where T : Component
    {
        Sur(partie, scene);
        disposition?.Invoke();
        // The controller comes from a live copy of the prefab named after its class, then two
        // frames let it start.
        T controleur = Copie<T>();
        Lecteur.Frames(2);
        return controleur;
    }

    [Fact]
    public void K7_UnNouveauFormulaireEstEnregistreAvecSaNouvelleSequence()
    {
        using (Partie partie = new Partie())
        {
            Moderation(partie);
            partie.Call("clicEditerFormulaire");
            // Scene names and controller classes differ. The Ef_Etape1 scene, for instance, is
            // driven by an Ef_Etape2 controller.
            Scene<Ef_AccueilEditeurJeu>(partie, "Ef_AccueilEditeurFormulaire").editerNouveauModule();
            Ef_Etape2 etape2 = Scene<Ef_Etape2>(partie, "Ef_Etape1");
            etape2.saisiNomJeuDefaut.text = "Quiz du matin";
            etape2.saisiTempsDeJeuDefaut.text = "20";
            etape2.clicPasserEtapeSuivante();
            Sur(partie, "Ef_Etape3");
            partie.Call("clicAjouterSequence");
            Sur(partie, "Ef_ChoixSequences");
            partie.Call("clicCreerNouvelleSequence");
            Ef_EditerSequenceDebut debut = Scene<Ef_EditerSequenceDebut>(partie, "Ef_EditeurSequenceDebut", () =>
            {
                // The usage-type checkbox prefab is a toggle with a Label text child. It is
                // registered under the name the sequence editor loads.
                GameObject caseUsage = new GameObject("Ef_CheckBoxTypeUsage");
                caseUsage.AddComponent<Toggle>();
                new GameObject("Label").AddComponent<Text>().transform.SetParent(caseUsage.transform);
                Lecteur.AjouterPrefab("Ef_CheckBoxTypeUsage", caseUsage);
            });
            // One checkbox appears because Connecter seeded a single usage type.
            partie.Attendre(() => debut.selectionTypesUsage.supportTypeUsage.transform.childCount == 1);
            debut.selectionTypesUsage.supportTypeUsage.GetComponentInChildren<Toggle>().isOn = true;
            debut.saisiNomSequence.text = "Echauffement";
            debut.saisiNbQuestions.text = "5";
            debut.clicPasserEtapeSuivante();
            Ef_EditerSequenceFin fin = Scene<Ef_EditerSequenceFin>(partie, "Ef_EditeurSequenceFin");
            fin.saisiVersion.text = "2";
            fin.clicEditerSequenceDansBDD();
            // Saving returns to the sequence list. The new sequence is its only entry.
            partie.Attendre(() => Lecteur.Controleur is Ef_ChoixSequences c && c.supportSequences.transform.childCount == 1);
            // Adding a graphic version to the new sequence puts it into the form being built.
            // Cancelling then leaves the list without adding it a second time.
            Ecran<Ef_ChoixSequences>().supportSequences.GetComponentInChildren<Ef_AfficheurSequenceEdition>().clicAjouterVersionGraphique();
            partie.Call("clicAnnulerAjoutSequence");
            Sur(partie, "Ef_Etape3");
            partie.Call("clicPasserEtapeSuivante");
            Sur(partie, "Ef_EtapeFinal");
            partie.Set("saisiVersion.text", "3");
            partie.Call("clicEditerFormulaireDansBDD");
            partie.Attendre(() => partie.Scene == "AccueilAdmin");
            Dictionary<string, object> ligne = Table(partie, "sequences").Single();
            Sequence sequence = JsonUtility.FromJson<Sequence>(Json.Objet(ligne));
            // The sequence keeps the name, question count and version typed in its two editor
            // steps.
            Assert.Equal(("Echauffement", 5, 2), (sequence.nomDefaut, sequence.nbQuestion, sequence.version));
            Assert.Equal(new[] { (int)Json.IdDe(Table(partie, "type_usage").Single()) }, sequence.typesUsages);
            FormulaireJeu formulaire = JsonUtility.FromJson<FormulaireJeu>(Json.Objet(Table(partie, "formulaire_jeu").Single()));
            Assert.Equal(("Quiz du matin", 20, 3), (formulaire.nomJeuDefaut, formulaire.tempsDefaut, formulaire.version));
            // The form references the single saved sequence by that row's ID, and it carries the
            // version set on the final step.
            Assert.Equal(new[] { (int)Json.IdDe(ligne) }, formulaire.listSequence);
        }
    }
}
