using System;
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// D1-D4: jukebox catalogue, play modes, playlist editor and resident mode, as the player drives them.
public class JukeboxTests
{
    static GameObject Modele<T>() where T : Component => (GameObject)Resources.Load(typeof(T).Name);

    /// Lays out a scene whose controller is a T, as its scene file would; the scene holds no other
    /// screen's controller (the stand-in's filling gives nested fields of such types objects of their own).
    static void Disposer<T>(Action<T> disposition) where T : MonoBehaviour =>
        Lecteur.Disposition += c => {
            if (c is not T t) return;
            foreach (var autre in c.GetComponentsInChildren<MonoBehaviour>(true).Where(m => m != c && (m is JB_NewCatalogue || m is Ca_Catalogue || m is RM_Accueil || m is DW_EspaceAnimation)).ToList())
                UnityEngine.Object.DestroyImmediate(autre.gameObject);
            disposition(t);
        };

    static T Ligne<T>(Partie partie, string table, int index = 0) =>
        JsonUtility.FromJson<T>(Serveur.Json.Objet(partie.serveur.Base.Table(Seed.nomBdd, table)[index]));

    /// A playlist (form 29) of the given titles, public and moderated.
    static AnimationAutomate Playlist(string nom, int niveau, params int[] titres)
    {
        var p = new AnimationAutomate { nom = nom, idFormulaire = 29, actif = true, animPublic = true, estModeree = true, niveauUtilisateur = niveau };
        p.listSequences.Add(new SequenceAutomate { listQuestions = titres.ToList() });
        return p;
    }

    /// A jukebox title: its name, and its artist as the answer.
    static long Titre(Partie partie, string nom) => partie.Inserer("questions", new QuestionEnLigne {
        question = new() { new DataBlock { texte = nom } }, reponses = new() { new DataBlock { texte = "Charles Trenet" } } });

    /// The jukebox usage type (ID 19, as the code looks it up) and its titles.
    static void TypeUsageJukebox(Partie partie, params long[] titres) =>
        partie.serveur.Base.Inserer(Seed.nomBdd, "type_usage", Serveur.Json.LigneObjet(19,
            JsonUtility.ToJson(new TypeUsage { nom = "Jukebox", lienQuestion = titres.Select(t => (int)t).ToList() })));

    /// The jukebox catalogue laid out as its scene: section and tile templates carrying their components.
    static JB_NewCatalogue Catalogue(Partie partie)
    {
        Disposer<JB_NewCatalogue>(c => {
            var section = Modele<JB_AffichageListPlaylist>();
            var tuile = Modele<JB_AfficheurMommentCatalogue>();
            tuile.GetComponent<JB_AfficheurMommentCatalogue>().scriptLecturePlayList = c.scriptLecturePlaylistModePro;
            section.GetComponent<JB_AffichageListPlaylist>().afficheurPlaylist = tuile;
            c.scriptLecturePlaylistModePro.afficheurSon = Modele<AfficheurSonModeProJukeBox>();
            c.scriptLecturePlaylistModePro.scriptCataloguePlaylist = c;
            c.afficheurListPlaylist = section;
            c.scriptAffichageDerniersTitres.afficheurTitre = Modele<JB_AfficheurTitreNouveauTitre>();
        });
        FiltrerTheme.ListToutThemeBDD.Clear();
        partie.Inserer("themes", new ThemeEnLigne { nom = "Chanson" });
        partie.SeConnecter();
        SceneControllerLauncher.loadByName("JB_NewCatalogue"); // la tuile du jukebox
        partie.Attendre(() => partie.Scene == "JB_NewCatalogue");
        var catalogue = (JB_NewCatalogue)Lecteur.Controleur;
        partie.Attendre(() => JB_NewCatalogue.affichageTermine);
        return catalogue;
    }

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

            var section = catalogue.listAfficheurListPlaylist.Last();
            Assert.Equal("Chansons françaises", section.labelListPlaylist.text);
            Assert.Equal(new[] { "Années 60" }, section.listAfficheurPlaylist.Select(a => a.localPlaylist.nom));

            catalogue.clicCreationPlaylist();
            var creation = catalogue.scriptCreationPlaylist;
            creation.clicEnregistrer();
            Assert.Equal("Veuillez entrer le nom de votre playlist.", creation.dialog.texte.text);
            creation.choixNomPlaylist.text = "Mes refrains";
            creation.clicEnregistrer();
            partie.Attendre(() => catalogue.listPlaylistPrive.Count == 1);
            var enregistree = Ligne<AnimationAutomate>(partie, "anim_automate", 2);
            Assert.Equal(("Mes refrains", 29, Utilisateur.utilisateurActuel.ID), (enregistree.nom, enregistree.idFormulaire, enregistree.idEditeur));
            Assert.Equal("Mes refrains", catalogue.listAfficheurListPlaylist[1].listAfficheurPlaylist.Single().localPlaylist.nom);
        }
    }

    [Fact]
    public void D2_LeModeProEnchaineLesTitresEtCompteLesEcoutes()
    {
        using (Partie partie = new Partie())
        {
            long t1 = Titre(partie, "La mer"), t2 = Titre(partie, "Douce France");
            TypeUsageJukebox(partie, t1, t2);
            long annees = partie.Inserer("anim_automate", Playlist("Années 60", 0, (int)t1, (int)t2));
            partie.Inserer("structure_jukebox", new JB_StructureCatalogueJukebox { listListPlaylist = new() {
                new JB_StructureListPlaylist { labelList = "Chansons françaises", listIdPlaylist = new() { (int)annees } } } });
            var catalogue = Catalogue(partie);
            var modePro = catalogue.scriptLecturePlaylistModePro;

            catalogue.listAfficheurListPlaylist.Last().listAfficheurPlaylist.Single().clicVignetteJukeBox();
            partie.Attendre(() => modePro.numeroTitre.text == "1 / 2");
            Assert.Equal("Années 60", modePro.nomPlaylist.text);
            modePro.clicPasserChansonSuivante();
            partie.Attendre(() => modePro.numeroTitre.text == "2 / 2");
            var ecoutes = partie.serveur.Base.Table(Seed.nomBdd, "nb_ecoute_jukebox");
            partie.Attendre(() => ecoutes.Count == 2);
            Assert.Equal(new[] { t1, t2 }, ecoutes.Select(e => (long)e["ID"]));
        }
    }
}
