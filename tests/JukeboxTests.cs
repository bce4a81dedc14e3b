using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// D1-D4: jukebox catalogue, play modes, playlist editor and resident mode, as the player drives them.
public class JukeboxTests
{
    /// A prefab named like its component class, holding no other screen's controller.
    static GameObject Modele<T>() where T : Component => SansAutreEcran(((GameObject)Resources.Load(typeof(T).Name)).GetComponent<T>()).gameObject;

    /// A scene or prefab holds no other screen's controller: the stand-in's filling gives nested fields of such
    /// types objects of their own, whose Awake would reset the game state.
    static T SansAutreEcran<T>(T racine) where T : Component
    {
        // The matches are copied with ToList before any is destroyed, so the hierarchy is not
        // changed while it is being walked. The root itself is excluded, so the returned component
        // survives. Each match takes its whole GameObject with it, children included.
        foreach (var autre in racine.GetComponentsInChildren<MonoBehaviour>(true).Where(m => m != (Component)racine
                     && (m is JB_NewCatalogue || m is Ca_Catalogue || m is RM_Accueil || m is DW_EspaceAnimation)).ToList())
            UnityEngine.Object.DestroyImmediate(autre.gameObject);
        // Returning the root lets callers chain the call, as Modele and Disposer do.
        return racine;
    }

    /// Lays out a scene whose controller is a T, as its scene file would.
    static void Disposer<T>(Action<T> disposition) where T : MonoBehaviour =>
        Lecteur.Disposition += c => { if (c is T t) disposition(SansAutreEcran(t)); };

    /// <summary>
    /// Reads the zero-based index-th row of the table in the seeded database and deserialises its
    /// JSON object into T. For example, index 2 of "anim_automate" in D1 is the third row, the one
    /// saved after the two seeded playlists.
    /// </summary>
    static T Ligne<T>(Partie partie, string table, int index = 0) =>
        JsonUtility.FromJson<T>(Serveur.Json.Objet(partie.serveur.Base.Table(Seed.nomBdd, table)[index]));

    /// A playlist (form 29) of the given titles, public and moderated.
    static AnimationAutomate Playlist(string nom, int niveau, params int[] titres)
    {
        // In D1 a level of 0 keeps a playlist visible in the catalogue, while 20000 keeps it out.
        // D1 and D3 assert form 29 on the playlists the player saves as well.
        var p = new AnimationAutomate { nom = nom, idFormulaire = 29, actif = true, animPublic = true, estModeree = true, niveauUtilisateur = niveau };
        // All titles go into a single sequence, in the order given. The editor test reads them
        // back from listSequences[0] in the same way.
        p.listSequences.Add(new SequenceAutomate { listQuestions = titres.ToList() });
        return p;
    }

    /// A jukebox title: its name and sound, its artist as the answer, its lyrics as the hint.
    static long Titre(Partie partie, string nom) => partie.Inserer("questions", new QuestionEnLigne {
        question = new() { new DataBlock { texte = nom, cheminSon = nom + ".mp3" } }, reponses = new() { new DataBlock { texte = "Charles Trenet" } },
        astuce = new() { new DataBlock { texte = "Paroles de " + nom } } });

    /// The jukebox usage type (ID 19, as the code looks it up) and its titles.
    static void TypeUsageJukebox(Partie partie, params long[] titres) =>
        partie.serveur.Base.Inserer(Seed.nomBdd, "type_usage", Serveur.Json.LigneObjet(19,
            JsonUtility.ToJson(new TypeUsage { nom = "Jukebox", lienQuestion = titres.Select(t => (int)t).ToList() })));

    /// The jukebox catalogue laid out as its scene: section and tile templates carrying their components.
    static JB_NewCatalogue Catalogue(Partie partie)
    {
        // The layout runs once the catalogue controller exists. It wires the templates that the
        // scene file would otherwise supply before the catalogue builds its sections.
        Disposer<JB_NewCatalogue>(c => {
            var section = Modele<JB_AffichageListPlaylist>();
            var tuile = Modele<JB_AfficheurMommentCatalogue>();
            // The tile template is pointed at the catalogue's pro player, so a click on a tile
            // (clicVignetteJukeBox in OuvrirPlaylist) opens that player.
            tuile.GetComponent<JB_AfficheurMommentCatalogue>().scriptLecturePlayList = c.scriptLecturePlaylistModePro;
            section.GetComponent<JB_AffichageListPlaylist>().afficheurPlaylist = tuile;
            c.scriptLecturePlaylistModePro.afficheurSon = Modele<AfficheurSonModeProJukeBox>();
            // This back-reference from the player to the catalogue completes the two-way link
            // between them.
            c.scriptLecturePlaylistModePro.scriptCataloguePlaylist = c;
            c.afficheurListPlaylist = section;
            c.scriptAffichageDerniersTitres.afficheurTitre = Modele<JB_AfficheurTitreNouveauTitre>();
        });
        // Clears the static theme list so it carries no themes from an earlier test before
        // "Chanson" is seeded.
        FiltrerTheme.ListToutThemeBDD.Clear();
        partie.Inserer("themes", new ThemeEnLigne { nom = "Chanson" });
        // Logging in comes before loading the scene, and all seeding has been done before this
        // point.
        partie.SeConnecter();
        SceneControllerLauncher.loadByName("JB_NewCatalogue"); // la tuile du jukebox
        partie.Attendre(() => partie.Scene == "JB_NewCatalogue");
        var catalogue = (JB_NewCatalogue)Lecteur.Controleur;
        // Waits for the static affichageTermine flag, so callers see every section already built
        // rather than a partial catalogue.
        partie.Attendre(() => JB_NewCatalogue.affichageTermine);
        return catalogue;
    }

    /// <summary>
    /// Only t1 is in the jukebox usage type. One section lists a level-0 playlist and a level-20000
    /// playlist.
    /// </summary>
    [Fact]
    public void D1_LeCatalogueListeLesPlaylistsPermisesEtEnregistreUnePlaylistPersonnelle()
    {
        using (Partie partie = new Partie())
        {
            long t1 = Titre(partie, "La mer"), t2 = Titre(partie, "Douce France");
            TypeUsageJukebox(partie, t1);
            long annees = partie.Inserer("anim_automate", Playlist("Années 60", 0, (int)t1, (int)t2));
            long reserve = partie.Inserer("anim_automate", Playlist("Réservée", 20000, (int)t1));
            partie.Inserer("structure_jukebox", new JB_StructureCatalogueJukebox { listListPlaylist = new() {
                new JB_StructureListPlaylist { labelList = "Chansons françaises", listIdPlaylist = new() { (int)annees, (int)reserve } } } });
            var catalogue = Catalogue(partie);

            // The seeded section is the last one. Index 1 holds the player's own playlists, as the
            // final assertion shows.
            var section = catalogue.listAfficheurListPlaylist.Last();
            Assert.Equal("Chansons françaises", section.labelListPlaylist.text);
            // Only the level-0 playlist is shown; the level-20000 one is filtered out for this
            // user.
            Assert.Equal(new[] { "Années 60" }, section.listAfficheurPlaylist.Select(a => a.localPlaylist.nom));

            catalogue.clicCreationPlaylist();
            var creation = catalogue.scriptCreationPlaylist;
            // Saving with an empty name only shows the dialog: no row is written and no private
            // playlist appears.
            creation.clicEnregistrer();
            Assert.Equal("Veuillez entrer le nom de votre playlist.", creation.dialog.texte.text);
            creation.choixNomPlaylist.text = "Mes refrains";
            creation.clicEnregistrer();
            // Saving goes through the server, so the test waits for the private list to fill
            // before reading the row.
            partie.Attendre(() => catalogue.listPlaylistPrive.Count == 1);
            // Row 2 is the third anim_automate row, after the two seeded playlists.
            var enregistree = Ligne<AnimationAutomate>(partie, "anim_automate", 2);
            Assert.Equal(("Mes refrains", 29, Utilisateur.utilisateurActuel.ID), (enregistree.nom, enregistree.idFormulaire, enregistree.idEditeur));
            Assert.Equal("Mes refrains", catalogue.listAfficheurListPlaylist[1].listAfficheurPlaylist.Single().localPlaylist.nom);
        }
    }

    /// The catalogue with one playlist of two titles, opened by its tile in the pro player.
    static ModeProJukeBox OuvrirPlaylist(Partie partie, out long[] titres)
    {
        // Both titles go into the usage type and into the playlist, so the player has two titles
        // to step through.
        titres = new[] { Titre(partie, "La mer"), Titre(partie, "Douce France") };
        TypeUsageJukebox(partie, titres);
        long annees = partie.Inserer("anim_automate", Playlist("Années 60", 0, titres.Select(t => (int)t).ToArray()));
        partie.Inserer("structure_jukebox", new JB_StructureCatalogueJukebox { listListPlaylist = new() {
            new JB_StructureListPlaylist { labelList = "Chansons françaises", listIdPlaylist = new() { (int)annees } } } });
        var catalogue = Catalogue(partie);
        // The seeded section holds exactly one visible tile. Single fails if the catalogue shows
        // any other number.
        catalogue.listAfficheurListPlaylist.Last().listAfficheurPlaylist.Single().clicVignetteJukeBox();
        return catalogue.scriptLecturePlaylistModePro;
    }

    [Fact]
    public void D2_LeModeProEnchaineLesTitresEtCompteLesEcoutes()
    {
        using (Partie partie = new Partie())
        {
            var modePro = OuvrirPlaylist(partie, out long[] titres);
            // The counter reads "current / total". The first title is 1 of 2.
            partie.Attendre(() => modePro.numeroTitre.text == "1 / 2");
            Assert.Equal("Années 60", modePro.nomPlaylist.text);
            // Skipping moves to the second title, which the next wait confirms.
            modePro.clicPasserChansonSuivante();
            partie.Attendre(() => modePro.numeroTitre.text == "2 / 2");
            var ecoutes = partie.serveur.Base.Table(Seed.nomBdd, "nb_ecoute_jukebox");
            // The server records one listen row per title played, whose ID is the title's ID.
            partie.Attendre(() => ecoutes.Count == 2);
            // The order is checked as well: first title, then second.
            Assert.Equal(titres, ecoutes.Select(e => (long)e["ID"]));
        }
    }

    [Fact]
    public void D2_UnEtablissementSansJukeboxNePeutPasLire()
    {
        using (Partie partie = new Partie())
        {
            var etablissement = partie.serveur.Base.Table(Seed.nomBdd, "etablissement")[0];
            // Sets facturation.accesJukeBox to false in the establishment's stored JSON before
            // login, so the logged-in session sees no jukebox access.
            etablissement[Serveur.Json.OBJET] = Serveur.Json.ModifierChamp(Serveur.Json.Texte(etablissement[Serveur.Json.OBJET]), "facturation.accesJukeBox", false);
            var modePro = OuvrirPlaylist(partie, out _);
            // The refusal appears as a dialog once the player tries to read the playlist.
            partie.Attendre(() => modePro.dialog.popUp.activeSelf);
            Assert.Equal("Cette fonctionnalité est uniquement accessible aux clients du JukeBox de Pelradex.", modePro.dialog.texte.text);
            // No listen is recorded when access is refused.
            Assert.Empty(partie.serveur.Base.Table(Seed.nomBdd, "nb_ecoute_jukebox"));
        }
    }

    /// Logged in, then what the game launcher prepares for a jukebox animation: the playlist, its titles
    /// preloaded with their lyrics (and sound files on the server), the first title current.
    static void PreparerJeu(Partie partie, params string[] noms)
    {
        // Login comes first; the titles are then inserted as questions.
        partie.SeConnecter();
        // Ce que le lanceur de jeu a préparé : la playlist, ses titres chargés, le premier titre.
        var titres = noms.Select(t => Titre(partie, t)).ToArray();
        // Clears the static preload list so only this test's titles are in it.
        QuestionEnLigne.listQuestionPreCharge.Clear();
        foreach (long t in titres)
        {
            // Relies on row t-1 of "questions" holding title t, which holds when IDs start at 1
            // and follow insertion order. For example, the first title, ID 1, is read from row 0.
            var q = Ligne<QuestionEnLigne>(partie, "questions", (int)t - 1);
            // Phrase i spans seconds i to i+1. At 2.5 s, for example, phrase 2 is the one playing.
            for (int i = 0; i < 6; i++)
                q.paroleKaraoke.listPhraseKaraoke.Add(new PhraseKaraoke { phrase = "Phrase " + i, nbSecondeDebutPhrase = i, nbSecondeFinPhrase = i + 1 });
            string son = Path.Combine(partie.serveur.Base.DossierFichiers, "Sons", "Question", q.question[0].cheminSon);
            Directory.CreateDirectory(Path.GetDirectoryName(son));
            // The 64 bytes are written at Sons/Question/<title>.mp3 under the server's file
            // folder, where the player fetches the sound.
            File.WriteAllBytes(son, new byte[64]); // un extrait de la durée par défaut
            QuestionEnLigne.listQuestionPreCharge.Add(q);
        }
        var playlist = Playlist("Années 60", 0, titres.Select(t => (int)t).ToArray());
        // These static fields stand in for what the launcher sets: the current use, the current
        // animation, the first title as current question, and the mode.
        UtilisationAnimation.initUtilisationActuelle(playlist);
        AnimationAutomate.animationActuellementUtilisee = playlist;
        QuestionEnLigne.questionActuel = QuestionEnLigne.listQuestionPreCharge[0];
        ChoixModeJukeBox.modeJeuActuel = -1;
    }

    [Fact]
    public void D2_LeChoixDeTroisChansonsLanceLeKaraokeDuTitreChoisi()
    {
        using (Partie partie = new Partie())
        {
            // Three titles, so the three-song choice has exactly three to offer.
            PreparerJeu(partie, "La mer", "Douce France", "Boum");
            Disposer<Choix3ChansonJukeBox>(c => c.afficheursBlocChanson = Modele<Afficheur3ChansonJukeBox>());
            Disposer<SceneKaraoke>(k => k.defileKaraoke.listPhraseAffichee = Enumerable.Range(0, 4)
                .Select(i => new GameObject("phrase" + i).AddComponent<UnityEngine.UI.Text>()).ToArray());
            SceneControllerLauncher.loadByName("ChoixModeJukeBox");
            partie.Attendre(() => partie.Scene == "ChoixModeJukeBox");

            // Presses the resident-mode button of the mode choice screen by its handler name.
            partie.Call("clicChoixModeJeuResident");
            partie.Attendre(() => partie.Scene == "Choix3ChansonJukeBox");
            var choix = (Choix3ChansonJukeBox)Lecteur.Controleur;
            Func<Afficheur3ChansonJukeBox[]> proposes = () => choix.supportAfficheursBlocChanson.GetComponentsInChildren<Afficheur3ChansonJukeBox>();
            // The offered songs appear asynchronously, so the test waits for all three tiles.
            partie.Attendre(() => proposes().Length == 3);
            proposes()[0].clicSurAfficheur();
            partie.Attendre(() => partie.Scene == "SceneKaraoke");
            // The chosen title becomes the current question, and the karaoke scene plays that same
            // object.
            Assert.Same(QuestionEnLigne.questionActuel, SceneKaraoke.questionPisteKaraoke);
            // The chosen title is also recorded as played in the current use.
            Assert.Contains(QuestionEnLigne.questionActuel.ID, ChargementEnJeu.utilisationAnimation.listContenuJoue);

            // Les paroles suivent le temps de l'extrait : la phrase courante est celle de la seconde jouée.
            var karaoke = ((SceneKaraoke)Lecteur.Controleur).defileKaraoke;
            // Waits until the extract has played past 2.5 s, inside the span of phrase 2.
            partie.Attendre(() => karaoke.diffuseurSon.audioSource.isPlaying && karaoke.diffuseurSon.audioSource.time > 2.5f);
            // Slot 1 of the four display lines holds the current phrase. At 2.5 s that is "Phrase
            // 2", which spans seconds 2 to 3.
            Assert.Equal("Phrase 2", karaoke.listPhraseAffichee[1].text);
        }
    }

    [Fact]
    public void D2_DevinezLesParolesMarqueLaBonneReponse()
    {
        using (Partie partie = new Partie())
        {
            PreparerJeu(partie, "La mer", "Boum");
            // The line to guess ends the extract at second 2, which is where seeded phrase 1 ends.
            QuestionEnLigne.questionActuel.paroleKaraoke.listNiveauDevinezParole.Add(new NiveauDevinezParoles { phraseAdevinez = "Qu'on voit danser", nbSecondeFinExtrait = 2 });
            // Marks the prepared title as the content in progress.
            ChargementEnJeu.utilisationAnimation.dernierContenu = QuestionEnLigne.questionActuel.ID; // la question en cours
            // Plays without teams, and clears remembered answers so earlier tests add no score.
            Equipe.initModeSansEquipe();
            Score.resetMemoReponse();
            Disposer<QuestionDLP>(q => q.reponseOuverte3Ligne.afficheurLettre = Modele<AffichageLettreQuestionOuverte>());
            SceneControllerLauncher.loadByName("ChoixModeJukeBox");
            partie.Attendre(() => partie.Scene == "ChoixModeJukeBox");

            // Presses the guess-the-lyrics button by its handler name.
            partie.Call("clicChoixModeJeuDLP");
            partie.Attendre(() => partie.Scene == "QuestionDLP");
            var dlp = (QuestionDLP)Lecteur.Controleur;
            var saisie = dlp.reponseOuverte3Ligne;
            // The letter boxes are built asynchronously, so the test waits for them before typing.
            partie.Attendre(() => saisie.listLettresAffichees.Count > 0);
            // The expected line is phrase 1, the phrase ending at second 2, shown in upper case.
            Assert.Equal("PHRASE 1", dlp.phraseAvantReponse.text);
            // The answer is typed as bare letters: "Qu'on voit danser" without apostrophe or
            // spaces gives QUONVOITDANSER.
            foreach (char c in "QUONVOITDANSER")
                saisie.receptionCommandeLettre(c.ToString());
            saisie.clicValider();
            Assert.Equal("Félicitations ! C'est la bonne réponse\u00A0!", dlp.texteApresReponse.text);
            // A right answer adds one to the current team's count of correct answers.
            Assert.Equal(1, Equipe.listEquipe[Equipe.pointeurEquipe].nombreBonneReponse);
        }
    }

    /// The playlist editor reached as the menu bar's "Créer" button does from the jukebox home (navigation mode 2),
    /// with two titles listed; the editor and its finalisation laid out as their scenes.
    static JB_CreationPlayList OuvrirEditeur(Partie partie)
    {
        // Two titles in usage type 19 give the editor two rows to list.
        TypeUsageJukebox(partie, Titre(partie, "La mer"), Titre(partie, "Douce France"));
        // A sequence drawing on usage type 19, which form 29 below lists as its only sequence.
        long sequence = partie.Inserer("sequences", new Sequence { typesUsages = new() { 19 }, proportionTempsJeu = 1, ratioMinuteQuestion = 30 });
        partie.serveur.Base.Inserer(Seed.nomBdd, "formulaire_jeu", Serveur.Json.LigneObjet(29,
            JsonUtility.ToJson(new FormulaireJeu { nomJeuDefaut = "Playlist", listSequence = new() { (int)sequence } })));
        (FormulaireJeu.listPreCharge, InfoPCA.listTypeUsage) = (new(), new());
        Disposer<JB_CreationPlayList>(c => {
            foreach (var autre in c.GetComponentsInChildren<JB_CreationPlayList>(true).Where(a => a != c).ToList())
                UnityEngine.Object.DestroyImmediate(autre.gameObject);
            (c.afficheurQuestion, c.afficheurLettre) = (Modele<JB_AfficheurMusiqueFiltre>(), Modele<JB_AfficheurLettreFiltre>());
            c.affichageJukeBoxCreation.afficheurQuestionSelectionnee = Modele<JB_AfficheurMusiqueSelectionnee>();
            // A chained assignment: the display and the artist/title/year selection both point
            // back to this editor.
            c.affichageJukeBoxCreation.scriptCreationPlayList = c.selectionArtisteTitreAnnee.creationPLaylist = c;
        });
        Disposer<JB_Finalisation>(f => f.afficheurQuestionSelectionnee = Modele<JB_AfficheurMusiqueFinalisation>());
        var catalogue = Catalogue(partie);
        // Instantiates the menu bar under the catalogue and presses "Créer", as a player would
        // from the jukebox home.
        UnityEngine.Object.Instantiate(Modele<Ca_BarreMenuHaut>(), catalogue.transform).GetComponent<Ca_BarreMenuHaut>().clicCreer();
        partie.Attendre(() => partie.Scene == "JB_CreationPlayList");
        var creation = (JB_CreationPlayList)Lecteur.Controleur;
        // Waits until both titles are listed before the editor is handed back.
        partie.Attendre(() => creation.listAfficheurQuestion.Count == 2);
        return creation;
    }

    [Fact]
    public void D3_LEditeurOrdonneLesTitresEtEnregistreLaPlaylist()
    {
        using (Partie partie = new Partie())
        {
            var creation = OuvrirEditeur(partie);
            // Listés par ordre alphabétique : Douce France (2), La mer (1).
            foreach (var ligne in creation.listAfficheurQuestion.ToList())
                ligne.GetComponent<JB_AfficheurMusiqueFiltre>().clicAjouterQuestion();
            // Titles are added in listing order, so the selection holds ID 2 then ID 1.
            Assert.Equal(new[] { 2, 1 }, InfoPCA.animationEnCoursDeCreation.listSequences[0].listQuestions);
            var choisis = creation.affichageJukeBoxCreation.supportQuestionsSelectionnees.GetComponentsInChildren<JB_AfficheurMusiqueSelectionnee>();
            // Removing the first selected title, ID 2, returns it to the listing.
            choisis[0].retirerQuestion(); // Douce France repasse après La mer
            // Single holds because added titles leave the listing, and only the removed one has
            // come back. Adding it again puts it last.
            creation.listAfficheurQuestion.Single().GetComponent<JB_AfficheurMusiqueFiltre>().clicAjouterQuestion();
            creation.clicFinaliserAnimation();
            partie.Attendre(() => partie.Scene == "JB_Finalisation");
            var finalisation = (JB_Finalisation)Lecteur.Controleur;
            finalisation.entreeNomJeu.text = "Mes refrains";
            finalisation.clicEnregistrerAnimation();
            // Saving asks for confirmation; the yes button is pressed directly.
            finalisation.Dialog.yesButton.onClick.Invoke();
            var lignes = partie.serveur.Base.Table(Seed.nomBdd, "anim_automate");
            // No playlists were seeded here, so one row means the save reached the server.
            partie.Attendre(() => lignes.Count == 1);
            var playlist = Ligne<AnimationAutomate>(partie, "anim_automate");
            Assert.Equal(("Mes refrains", 29, Utilisateur.utilisateurActuel.ID), (playlist.nom, playlist.idFormulaire, playlist.idEditeur));
            // The saved order is 1 then 2, the result of the removal and re-adding.
            Assert.Equal(new[] { 1, 2 }, playlist.listSequences.Single().listQuestions);
        }
    }

    [Fact]
    public void D3_UnePlaylistSansTitreNePeutPasEtreFinalisee()
    {
        using (Partie partie = new Partie())
        {
            var creation = OuvrirEditeur(partie);
            creation.clicFinaliserAnimation();
            // With no title selected, finalising only shows the minimum-content message and stays
            // in the editor.
            Assert.Equal("Vous n'avez pas assez de contenus  (min 1)", creation.dialog.texte.text);
            Assert.Equal("JB_CreationPlayList", partie.Scene);
        }
    }

    [Fact]
    public void D4_LeModeResidentOuvreLeJukeboxATroisTitres()
    {
        using (Partie partie = new Partie())
        {
            // Four titles, so the resident jukebox has more titles than the three it offers.
            var titres = new[] { "La mer", "Douce France", "Y'a d'la joie", "Boum" }.Select(t => Titre(partie, t)).ToArray();
            TypeUsageJukebox(partie, titres);
            var etablissement = partie.serveur.Base.Table(Seed.nomBdd, "etablissement")[0]; // un membre de l'équipe
            // Sets the establishment's user level to the moderator level before login.
            etablissement[Serveur.Json.OBJET] = Serveur.Json.ModifierChamp(Serveur.Json.Texte(etablissement[Serveur.Json.OBJET]),
                "facturation.nouveauNiveauUtilisateur", (long)AccesAppli.NV_UTILISATEUR_MODERATEUR);
            // Clears the static usage-type and title lists so the resident jukebox loads this
            // test's titles.
            InfoPCA.listTypeUsage.Clear();
            ChargementModeResident.listTitreJukebox.Clear();
            // The toolbox gets five tool tiles. The resident-mode tile is the fifth, index 4.
            Disposer<ABO_AccueilBoiteOutil>(a => a.afficheurOutil = Enumerable.Range(0, 5).Select(i => UnityEngine.Object.Instantiate(Modele<ABO_AfficheurOutil>(), a.transform)).ToArray());
            Disposer<MR_JukeBoxResident>(j => j.afficheursBlocChanson = Modele<MR_AfficheurTitreJukebox>());
            partie.SeConnecter();
            var accueil = (ABO_AccueilBoiteOutil)Lecteur.Controleur;
            var tuile = accueil.afficheurOutil[4].GetComponent<ABO_AfficheurOutil>();
            // Tile names fill asynchronously, so the test waits for the resident-mode name before
            // clicking.
            partie.Attendre(() => tuile.nomDeLoutil.text == "Le mode résident de Pelradex");
            tuile.clicSurOutil();
            partie.Attendre(() => partie.Scene == "MR_AccueilJeu");

            partie.Call("clicModuleJukebox");
            partie.Attendre(() => partie.Scene == "MR_JukeBoxResident");
            var jukebox = (MR_JukeBoxResident)Lecteur.Controleur;
            Func<string[]> proposes = () => jukebox.supportAfficheursBlocChanson.GetComponentsInChildren<MR_AfficheurTitreJukebox>().Select(a => a.localTitre.question[0].texte).ToArray();
            // The test waits for three offered titles and a closed popup, since the screen is not
            // settled until both hold.
            partie.Attendre(() => proposes().Length == 3 && !jukebox.popup.popUp.activeSelf);
            // The three offered titles are all different, drawn from the four seeded ones.
            Assert.Equal(3, proposes().Distinct().Count());
            Assert.Equal(-13, ChargementEnJeu.utilisationAnimation.idAnimation);
        }
    }
}
