/*
 * Tests the toolbox home and the catalogue the way a player drives them. Each test opens a Partie,
 * seeds server rows, and lays out through Disposer the controllers the scene would hold. It then
 * logs in, clicks handlers, and waits with Partie.Attendre for a scene change, a server row or an
 * on-screen text. The catalogue helpers chain together: SemerCatalogue seeds the data, Catalogue
 * opens the scene with the single sheet built by Fiche, and LancerADeuxEquipes goes on from a tile
 * into the game. Static preloaded lists and selections outlive one test in the process, so the
 * helpers clear them first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using static Partie;

/// B1-B3 (toolbox home, news, referral) and C1-C6 (catalogue, sheet, download, rating, launch, game flow),
/// as the player drives them.
public class AccueilCatalogueTests
{
    /// <summary>
    /// Takes row index (the first by default) of a table in the seeded database and turns its
    /// stored object back into T with JsonUtility; a table with fewer rows throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    static T Ligne<T>(Serveur.ServeurLocal serveur, string table, int index = 0) =>
        JsonUtility.FromJson<T>(Serveur.Json.Objet(serveur.Base.Table(Seed.nomBdd, table)[index]));

    /// Logs in and waits until the home has loaded; its five tool tiles laid out as in the scene.
    static ABO_AccueilBoiteOutil Accueil(Partie partie)
    {
        // Five tile copies are parented under the home before logging in, because the login ends
        // on this home and B1 reads tiles 0, 3 and 4 of this array.
        Disposer<ABO_AccueilBoiteOutil>(a => a.afficheurOutil = Enumerable.Range(0, 5).Select(i => Object.Instantiate(Modele<ABO_AfficheurOutil>(), a.transform)).ToArray());
        partie.SeConnecter();
        // The controller after login is cast straight to the home, so a login that lands anywhere
        // else fails here with InvalidCastException.
        var accueil = (ABO_AccueilBoiteOutil)Lecteur.Controleur;
        // The home counts as loaded only when the loading popup shows the version-check message
        // and has also been hidden; checking the text alone could return while the popup is still
        // up.
        partie.Attendre(() => accueil.popupChargement.texte.text == "Version logiciel ok !" && !accueil.popupChargement.popUp.activeSelf);
        return accueil;
    }

    [Fact]
    public void B1_LAccueilMontreLesOutilsPermisEtOuvreLeCatalogue()
    {
        using (Partie partie = new Partie())
        {
            // These rows are inserted before login, and the assertions below expect the home's
            // preloading to hold exactly one of each.
            partie.Inserer("type_usage", new TypeUsage { nom = "QCM", sceneAppliALancer = "QuestionQCM" });
            partie.Inserer("nouvelle_version_graphique", new VersionGraphique { nom = "Classique" });
            var accueil = Accueil(partie);

            Assert.Equal("QCM", TypeUsage.listPrecharge.Single().nom);
            Assert.Equal("Classique", VersionGraphique.listPreCharge.Single().nom);
            var tuiles = accueil.afficheurOutil.Select(o => o.GetComponent<ABO_AfficheurOutil>()).ToArray();
            Assert.StartsWith("Les animations", tuiles[0].nomDeLoutil.text);
            Assert.StartsWith("Les gazettes", tuiles[3].nomDeLoutil.text);
            Assert.False(accueil.afficheurOutil[4].activeSelf); // mode résident : ni équipe, ni iOS

            // Clicking the first tile, the animations tool, leaves the home for the catalogue
            // scene.
            tuiles[0].clicSurOutil();
            partie.Attendre(() => partie.Scene == "Ca_Catalogue");
        }
    }

    /// <summary>
    /// Builds an active item with an external link and an appearance date in 2020, so it is already
    /// due. versionMin stays at -1 unless a test passes one; only 'Version future' does.
    /// </summary>
    static ElementCommunication Communication(string nom, int versionMin = -1)
    {
        var e = new ElementCommunication { nom = nom, actif = true, urlExterne = "https://exemple.fr", nomURL = "Voir", versionLogicielMinimumInclus = versionMin };
        e.dateApparation = new DateFiltre(1, 1, 2020);
        return e;
    }

    [Fact]
    public void B2_LeBandeauMontreLesCommunicationsQuiConcernentLEtablissement()
    {
        using (Partie partie = new Partie())
        {
            // The preloaded list is static, so it is emptied before seeding to keep items of
            // another test out of the count.
            ElementCommunication.listPreCharge.Clear();
            partie.Inserer("element_communication", Communication("Nouveautés"));
            // This item asks for one version above the running one, so the banner is expected to
            // leave it out.
            partie.Inserer("element_communication", Communication("Version future", InfoMC.versionLogiciel + 1));
            var autre = Communication("Autre établissement");
            // This item targets only establishment 99, which is not the logged-in one, so it is
            // expected to be left out as well.
            autre.listIdEtablissementCible.Add(99);
            partie.Inserer("element_communication", autre);
            partie.Inserer("element_communication", Communication("Agenda"));
            var bandeau = Accueil(partie).bandeauCommunication;

            // Of the four items, only the two with no target and no higher version remain, in
            // insertion order.
            Assert.Equal(new[] { "Nouveautés", "Agenda" }, ElementCommunication.listElementCommunicationActif.Select(e => e.nom));
            Assert.Equal("Nouveautés", bandeau.titreElementCommunication.text);
            Assert.Equal("1 / 2", bandeau.numeroElement.text);
            bandeau.clicElementSuivant();
            Assert.Equal("Agenda", bandeau.titreElementCommunication.text);

            // The link click on the second item records a usage row. The wait is on the row count
            // because the write can finish after the click returns.
            bandeau.clicURL();
            partie.Attendre(() => partie.serveur.Base.Table(Seed.nomBdd, "utilisation_comm_pelradex").Count == 1);
            var stat = Ligne<StatCommunicationPelradex>(partie.serveur, "utilisation_comm_pelradex");
            // The stat names the item on display, Agenda, and lists the current establishment as
            // the one that clicked.
            Assert.Equal(ElementCommunication.listElementCommunicationActif[1].ID, stat.idCommPelradex);
            Assert.Equal(new[] { Etablissement.etablissementActuel.ID }, stat.listIdEtablissementClicUrl);
        }
    }

    [Fact]
    public void B3_LeParrainageEnvoieLeMailEtRefuseUnChampVide()
    {
        using (Partie partie = new Partie())
        {
            var parrainage = Accueil(partie).scriptParrainage;
            parrainage.clicBoutonParrainage();
            parrainage.emailDuFilleul.text = "filleul@exemple.fr";
            parrainage.conditionEnvoiMail.isOn = true;
            parrainage.nomPrenomFilleul.text = "Alex Martin";
            parrainage.etablissementFilleul.text = "Les Tilleuls";
            // The town is still empty, so the send is refused with a dialog and no mail is
            // written.
            parrainage.clicEnvoyerParrainage();
            Assert.Equal("Veuillez remplir tous les champs.", parrainage.dialog.texte.text);

            // Once the town is filled, every field is set and the consent box is ticked, so the
            // send goes through.
            parrainage.villeFilleul.text = "Lyon";
            parrainage.clicEnvoyerParrainage();
            // Sent mails land in the mail_envoye table of the "serveur" database, not in the
            // seeded one.
            var mails = partie.serveur.Base.Table("serveur", "mail_envoye");
            partie.Attendre(() => mails.Count == 1);
            Assert.Equal("filleul@exemple.fr", mails[0]["destinataire"]);
            // The body carries the referral code: E followed by the current establishment's ID.
            Assert.Contains("Code de parrainage : E" + Etablissement.etablissementActuel.ID, (string)mails[0]["corps"]);
        }
    }

    /// Catalogue data: one module, its form, one theme, and the animations given.
    static void SemerCatalogue(Partie partie, params AnimationAutomate[] animations)
    {
        // The preloaded lists, the chosen tags and the catalogue lists are static. Clearing them
        // first keeps the rows or filters of earlier tests out of this catalogue.
        AnimationAutomate.listPreCharge.Clear();
        Ca_RechercheAnimationParTheme.tagActuellementChoisi.Clear();
        AnimationAvecTheme.listAnimationCatalogue.Clear();
        FiltrerTheme.ListToutThemeBDD.Clear();
        ModuleJeu.listPreCharge.Clear();
        FormulaireJeu.listPreCharge.Clear();
        var module = new ModuleJeu { nom = "Quiz" };
        // The module lists form 1, which Animation sets on every animation, tying the seeded
        // animations to this module.
        module.listFormulaire.Add(1);
        partie.Inserer("module_jeu", module);
        partie.Inserer("formulaire_jeu", new FormulaireJeu { nomModule = "Quiz", nomJeuDefaut = "Quiz" });
        partie.Inserer("themes", new ThemeEnLigne { nom = "histoire", nomAvecMajEtAccent = "Histoire", est_actif = true });
        foreach (var a in animations) partie.Inserer("anim_automate", a);
    }

    /// <summary>
    /// Builds an animation on form 1 at the given difficulty and moderation state, which defaults
    /// to in-catalogue. It has one sequence holding the given question IDs; with no IDs that
    /// sequence is empty.
    /// </summary>
    static AnimationAutomate Animation(string nom, int difficulte, int etat = AnimationAutomate.ETAT_MOD_DANS_CATALOGUE, params int[] questions)
    {
        var a = new AnimationAutomate { nom = nom, idFormulaire = 1, difficulte = difficulte };
        a.setEtatModeration(etat);
        var sequence = new SequenceAutomate();
        sequence.listQuestions.AddRange(questions);
        a.listSequences.Add(sequence);
        return a;
    }

    /// Logs in and opens the catalogue as its scene holds it: its tile template showing the one detail sheet,
    /// the theme loader, its panels pointing at each other; waits until its tiles show.
    static Ca_Catalogue Catalogue(Partie partie, bool seConnecter = true)
    {
        // The layout is registered before the login and the scene load, so the catalogue
        // controller is wired the way its scene holds it.
        Disposer<Ca_Catalogue>(c =>
        {
            Object.Instantiate(Modele<FiltrerTheme>());
            var tuile = Modele<Ca_AfficheurJeu>().GetComponent<Ca_AfficheurJeu>();
            // If the tile template holds its own detail sheet as a direct child, that sheet is
            // destroyed. Every tile then points at the single sheet built by Fiche, which C2 to C4
            // reach through tile 0.
            if (tuile.afficheurFicheTechnique != null && tuile.afficheurFicheTechnique.transform.parent == tuile.transform) Object.DestroyImmediate(tuile.afficheurFicheTechnique.gameObject);
            tuile.afficheurFicheTechnique = Fiche(c);
            // Three empty sprite slots for the difficulty icon; the animations here use
            // difficulties 0 to 2.
            tuile.iconeFacileAdifficile = new Sprite[3];
            c.afficheurAnimation = tuile.gameObject;
            // The filter and search panels are pointed back at the catalogue and at each other.
            c.filtreCatalogue.catalogue = c;
            c.rechercheAnimationTheme = c.rechercheAnimationParTheme;
            c.rechercheAnimationParTheme.scriptCatalogue = c;
            c.rechercheAnimationParTheme.afficheurTagSelectionne = Modele<Ca_AfficheurTagSelectionne>();
        });
        if (seConnecter) partie.SeConnecter();
        // The controller before loading is kept so the wait ends only on a new catalogue. In C3 an
        // earlier catalogue is still the controller when this is called again.
        var avant = Lecteur.Controleur;
        SceneManager.LoadScene("Ca_Catalogue");
        // The wait needs a new Ca_Catalogue that has built at least one tile. With no animation to
        // show, this condition is never met.
        partie.Attendre(() => Lecteur.Controleur != avant && Lecteur.Controleur is Ca_Catalogue c && c.listAfficheurCatalogue.Count > 0);
        return (Ca_Catalogue)Lecteur.Controleur;
    }

    /// The catalogue's detail sheet, with one download panel, its comment editor, and its question list's row template.
    static Ca_AfficheurDetailAnimation Fiche(Ca_Catalogue catalogue)
    {
        // Works on the sheet template first. The objects its references point to in other screens
        // (catalogue, jukebox, home, challenge space) are destroyed, skipping null entries, so the
        // copy made next does not carry them.
        var modele = Modele<Ca_AfficheurDetailAnimation>().GetComponent<Ca_AfficheurDetailAnimation>();
        var panneau = modele.telechargementAnimation.afficheurTelechargement;
        foreach (Component c in new Component[] { modele.scriptCatalogueJukeboxEnLigne, modele.scriptCatalogueEnLigne, modele.rechercheAnimationParTheme,
            panneau.telechargementAnimation, panneau.scriptCatalogueAnimation, panneau.scriptCatalogueJukeBox, panneau.scriptRMAccueil, panneau.scriptDefiEspaceAnimation,
            modele.scriptEditerNoteCommentaire.afficheurFicheTechnique })
            if (c != null) Object.DestroyImmediate(c.gameObject);
        // The copy is then wired to this catalogue, its own download panel and its own comment
        // editor. The download panel and the question list also get their row templates.
        var fiche = Object.Instantiate(modele.gameObject).GetComponent<Ca_AfficheurDetailAnimation>();
        fiche.scriptCatalogueEnLigne = catalogue;
        fiche.rechercheAnimationParTheme = catalogue.rechercheAnimationParTheme;
        fiche.telechargementAnimation.afficheurTelechargement.telechargementAnimation = fiche.telechargementAnimation;
        fiche.telechargementAnimation.afficheurTelechargement.scriptCatalogueAnimation = catalogue;
        fiche.telechargementAnimation.afficheurTelechargement.afficheurAnimation = Modele<AfficheurAnimationListTelechargement>();
        fiche.scriptEditerNoteCommentaire.afficheurFicheTechnique = fiche;
        fiche.iconeFacileAdifficile = new Sprite[3];
        fiche.afficheurListeQuestion.afficheurQuestion = Modele<Ca_AfficheurQuestionListeQuestion>();
        return fiche;
    }

    [Fact]
    public void C1_LeCatalogueListeLesAnimationsDuServeurEtLesFiltres()
    {
        using (Partie partie = new Partie())
        {
            // Two animations in the catalogue and one private draft, which the catalogue is
            // expected not to list.
            SemerCatalogue(partie, Animation("Printemps", 0), Animation("Grands peintres", 2), Animation("Brouillon", 0, AnimationAutomate.ETAT_MOD_PRIVE_NON_PARTAGEE));
            var catalogue = Catalogue(partie);
            // Both sides are sorted, so the check ignores the order in which the tiles are built.
            Assert.Equal(new[] { "Printemps", "Grands peintres" }.OrderBy(n => n), catalogue.listAnimationsAffichees.Select(a => a.nom).OrderBy(n => n));

            // Choosing the 'Difficile' tag keeps only the animation of difficulty 2; the wait is
            // on the tile count dropping to one.
            catalogue.rechercheAnimationParTheme.clicChoixTag("Difficile");
            partie.Attendre(() => catalogue.listAfficheurCatalogue.Count == 1);
            Assert.Equal("Grands peintres", catalogue.listAnimationsAffichees.Single().nom);
            // A tile with no image shows the animation's name in texteSansImage.
            Assert.Equal("Grands peintres", catalogue.listAfficheurCatalogue[0].texteSansImage.text);
        }
    }

    /// Questions of the animation: a type_usage whose scene is sceneQuestion, and n questions of it.
    static int[] Questions(Partie partie, int n, string sceneQuestion = "QuestionQCM")
    {
        // Each call inserts a new type_usage whose scene is sceneQuestion, then n questions linked
        // only to that type. The returned array holds the question IDs in insertion order.
        long typeUsage = partie.Inserer("type_usage", new TypeUsage { nom = "QCM", sceneAppliALancer = sceneQuestion });
        return Enumerable.Range(0, n).Select(i =>
        {
            var q = new QuestionEnLigne();
            q.listTypeUsage = new List<int> { (int)typeUsage };
            q.question.Add(new DataBlock("Question " + i));
            // The first answer is marked right and the second is wrong; C6 relies on this when it
            // answers 0 or 1.
            q.reponses.Add(new DataBlock("Bonne") { selectionne = true });
            q.reponses.Add(new DataBlock("Fausse"));
            return (int)partie.Inserer("questions", q);
        }).ToArray();
    }

    /// <summary>
    /// Builds a review of one animation by one editor, with a note and a comment text.
    /// </summary>
    static NoteCommentaire Avis(int idAnimation, int idEditeur, int note, string texte) =>
        new NoteCommentaire { idAnimation = idAnimation, idEditeur = idEditeur, note = note, commentaire = texte };

    [Fact]
    public void C2_LaFicheMontreLAnimationSesAvisEtSesQuestions()
    {
        using (Partie partie = new Partie())
        {
            var questions = Questions(partie, 3);
            SemerCatalogue(partie, Animation("Printemps", 1, AnimationAutomate.ETAT_MOD_DANS_CATALOGUE, questions));
            // Two reviews are on animation 1, the ID the single seeded animation is taken to get.
            // The third is on animation 2, which the sheet is expected to leave out of its count.
            partie.Inserer("note_commentaire", Avis(1, 1, 4, "Très bien"));
            partie.Inserer("note_commentaire", Avis(1, 7, 2, "Trop long"));
            partie.Inserer("note_commentaire", Avis(2, 7, 5, "Autre animation"));
            var catalogue = Catalogue(partie);
            var fiche = catalogue.listAfficheurCatalogue[0].afficheurFicheTechnique;

            // Opening the detail sheet loads its comments; the wait is on the comment-loading
            // popup being hidden.
            catalogue.listAfficheurCatalogue[0].clicVoirDetail();
            partie.Attendre(() => !fiche.afficheurCommentaires.popupChargementCommentaire.activeSelf);
            Assert.Equal("Printemps", fiche.affichageNomJeu.text);
            // An animation of difficulty 1 is expected to show as 'Moyen'.
            Assert.Equal("Moyen", fiche.texteDifficulte.text);
            Assert.Equal("2 AVIS", fiche.afficheurCommentaires.affichageResumeNote.labelAvis.text);

            fiche.clicVoirLaListeDesQuestions();
            // The label starts empty and is read only once it has been filled.
            partie.Attendre(() => fiche.afficheurListeQuestion.labelNbQuestion.text != "");
            Assert.Equal("Printemps (3 contenus)", fiche.afficheurListeQuestion.labelNbQuestion.text);
        }
    }

    [Fact]
    public void C3_LeTelechargementRemplitLEspaceHorsLigneEtLaSuppressionLeVide()
    {
        using (Partie partie = new Partie())
        {
            // Two questions, so two files whose names start with Question are expected in the
            // download folder.
            var animation = Animation("Printemps", 0, AnimationAutomate.ETAT_MOD_DANS_CATALOGUE, Questions(partie, 2));
            // The icon name is looked up in the server's Image/AnimationAuto folder, where the
            // next lines write three known bytes.
            animation.lienIcone = "printemps.png";
            SemerCatalogue(partie, animation);
            string icone = System.IO.Path.Combine(partie.serveur.Base.DossierFichiers, "Image", "AnimationAuto", "printemps.png");
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(icone));
            System.IO.File.WriteAllBytes(icone, new byte[] { 1, 2, 3 });
            var catalogue = Catalogue(partie);
            var fiche = catalogue.listAfficheurCatalogue[0].afficheurFicheTechnique;
            int id = catalogue.listAnimationsAffichees[0].ID;
            catalogue.listAfficheurCatalogue[0].clicVoirDetail();

            fiche.clicTelechargerAnimation();
            // The download counts as done once the animation is listed as already downloaded.
            partie.Attendre(() => EspaceAnimationHorsLigne.isAnimationDejaTelechargee(id));
            string dossier = TelechargementAnimation.recupNomDossierEnregistrement(catalogue.listAnimationsAffichees[0]);
            Assert.Equal(new byte[] { 1, 2, 3 }, System.IO.File.ReadAllBytes(dossier + "/printemps.png"));
            Assert.Equal(2, System.IO.Directory.GetFiles(dossier).Count(f => System.IO.Path.GetFileName(f).StartsWith("Question")));

            // The static list of downloaded animations and Lecteur.Disposition are cleared, then
            // the catalogue is reopened without a new login. The list is expected to be rebuilt
            // with the one animation on disk.
            EspaceAnimationHorsLigne.listAnimationDejaTelechargee.Clear();
            Lecteur.Disposition = null;
            catalogue = Catalogue(partie, false);
            Assert.Equal("Printemps", EspaceAnimationHorsLigne.listAnimationDejaTelechargee.Single().nom);

            // Deleting from the tile removes both the local folder and the list entry with no
            // wait.
            catalogue.listAfficheurCatalogue[0].clicSupprimerAnimation();
            Assert.False(System.IO.Directory.Exists(dossier));
            Assert.Empty(EspaceAnimationHorsLigne.listAnimationDejaTelechargee);
        }
    }

    /// From the catalogue's sheet to the game's lobby, then two teams chosen: waits for the first team's announcement.
    static void LancerADeuxEquipes(Partie partie, int[] questions)
    {
        SemerCatalogue(partie, Animation("Printemps", 0, AnimationAutomate.ETAT_MOD_DANS_CATALOGUE, questions));
        // The game lobby's team configuration gets its team row template before the lobby loads.
        Disposer<AccueilJeu>(a => a.configEquipe.afficheurEquipe = Modele<AJ_AfficheurEquipe>());
        var tuile = Catalogue(partie).listAfficheurCatalogue[0];
        tuile.clicVoirDetail();
        // Playing online from the sheet leads to the AccueilJeu lobby.
        tuile.afficheurFicheTechnique.clicJouerAnimationEnLigne();
        partie.Attendre(() => partie.Scene == "AccueilJeu");
        partie.Call("clicLancerAnimation");
        var config = ((AccueilJeu)Lecteur.Controleur).configEquipe;
        // Dropdown value 1 gives two teams; after validation the announcement shows the first
        // team's name.
        config.choixNbEquipe.value = 1;
        config.clicChoixNombreEquipe();
        var equipes = config.supportAfficheurEquipe.GetComponentsInChildren<AJ_AfficheurEquipe>();
        equipes[^2].entreeNomEquipe.text = "Rouges"; // the last two: the lobby's first ones are being destroyed
        equipes[^1].entreeNomEquipe.text = "Bleus";
        config.clicValiderChoixEquipe();
        partie.Attendre(() => Lecteur.Controleur is AnnonceEquipe annonce && annonce.affichageNomEquipe.text != "");
    }

    [Fact]
    public void C5_LeLancementADeuxEquipesOuvreLaPremiereQuestion()
    {
        using (Partie partie = new Partie())
        {
            LancerADeuxEquipes(partie, Questions(partie, 2));
            Assert.Equal("Rouges", ((AnnonceEquipe)Lecteur.Controleur).affichageNomEquipe.text);
            partie.Call("clicSurSuivant");
            partie.Attendre(() => partie.Scene == "QuestionQCM");
            Assert.Contains(QuestionEnLigne.questionActuel.ID, AnimationAutomate.animationActuellementUtilisee.listSequences[0].listQuestions);
        }
    }

    [Fact]
    public void C6_LesEquipesJouentChacuneLeurTourJusquALaFinEtUnProblemeEstSignale()
    {
        using (Partie partie = new Partie())
        {
            // Three questions shared by two teams, so the turns go Rouges, Bleus, Rouges and then
            // the game ends.
            LancerADeuxEquipes(partie, Questions(partie, 3));
            var equipesAnnoncees = new List<string>();
            foreach (int reponse in new[] { 0, 1, 0 }) // Rouges juste, Bleus faux, Rouges juste
            {
                equipesAnnoncees.Add(((AnnonceEquipe)Lecteur.Controleur).affichageNomEquipe.text);
                partie.Call("clicSurSuivant");
                partie.Attendre(() => Lecteur.Controleur is QuestionQCM);
                // Answer index 0 is 'Bonne' and index 1 is 'Fausse', in the order Questions builds
                // them.
                partie.Call("clicReponse", reponse.ToString());
                partie.Call("clicBoutonValider");
                partie.Call("clicPasserAanecdote");
                partie.Attendre(() => Lecteur.Controleur is Anecdote);
                partie.Call("clicQuestionSuivante");
                // After each question the wait ends either on the end scene or on the next
                // announcement with a name.
                partie.Attendre(() => partie.Scene == "FinDuJeu" || Lecteur.Controleur is AnnonceEquipe annonce && annonce.affichageNomEquipe.text != "");
            }
            Assert.Equal(new[] { "Rouges", "Bleus", "Rouges" }, equipesAnnoncees);
            Assert.Equal("FinDuJeu", partie.Scene);
            // Rouges answered right twice and score twice the maximum per question; Bleus answered
            // wrong and keep 0.
            Assert.Equal(new[] { 2 * Score.maxPointParQuestion, 0 }, Equipe.listEquipe.Select(e => e.score));

            // The in-game menu is created from its template to send a problem report at the end of
            // the game.
            var menu = Object.Instantiate(Modele<MenuGeneralJeuAppli>()).GetComponent<MenuGeneralJeuAppli>();
            menu.clicOuvrirFenetreEnvoiProbleme();
            menu.entreeDescriptionProbleme.text = "Le son ne marche pas";
            menu.clicEnvoyerUnProbleme();
            partie.Attendre(() => partie.serveur.Base.Table(Seed.nomBdd, "probleme_animation").Count == 1);
            var probleme = Ligne<SignalerProblemeEnJeu>(partie.serveur, "probleme_animation");
            // The saved row carries the typed description and the ID of the animation just played.
            Assert.Equal(("Le son ne marche pas", AnimationAutomate.animationActuellementUtilisee.ID), (probleme.descriptionDuProbleme, probleme.idAnimation));
        }
    }

    [Fact]
    public void C4_LaNoteEtLeCommentaireSontEnregistresPuisAffichesSurLaFiche()
    {
        using (Partie partie = new Partie())
        {
            SemerCatalogue(partie, Animation("Printemps", 0));
            var catalogue = Catalogue(partie);
            var fiche = catalogue.listAfficheurCatalogue[0].afficheurFicheTechnique;
            var editeur = fiche.scriptEditerNoteCommentaire;
            // Five plain Toggle components stand in the rating's star slots.
            editeur.note.ensembleEtoile = Enumerable.Range(0, 5).Select(i => new GameObject().AddComponent<Toggle>()).ToArray();
            catalogue.listAfficheurCatalogue[0].clicVoirDetail();
            fiche.clicCommenterNoter();
            partie.Attendre(() => editeur.ensembleVisible.activeSelf);

            // Star 2 gives a note of 2, as the saved row shows below.
            editeur.note.clicEtoile(2);
            // A note with no comment is refused with a dialog asking for one.
            editeur.clicEnvoyerCommentaireNote();
            Assert.StartsWith("Veuillez ajouter un commentaire", editeur.dialog.texte.text);

            editeur.entreeCommentaire.text = "Un peu court";
            editeur.clicEnvoyerCommentaireNote();
            partie.Attendre(() => editeur.dialog.texte.text == "Merci d'avoir donné votre avis !");
            var avis = Ligne<NoteCommentaire>(partie.serveur, "note_commentaire");
            Assert.Equal((2, "Un peu court", Utilisateur.utilisateurActuel.ID), (avis.note, avis.commentaire, avis.idEditeur));
            // As the only review, its note of 2 becomes the animation's global note.
            Assert.Equal(2f, Ligne<AnimationAutomate>(partie.serveur, "anim_automate").noteGlobale);
            // The sheet's summary then counts one review.
            partie.Attendre(() => fiche.afficheurCommentaires.affichageResumeNote.labelAvis.text == "1 AVIS");
        }
    }
}
