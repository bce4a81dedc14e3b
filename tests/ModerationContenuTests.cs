using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Serveur;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// Media libraries and content moderation jobs (J1-J3, K1-K8), run by a staff account through their
/// scenes' controllers as the player drives them.
public class ModerationContenuTests
{
    static T Ecran<T>() where T : MonoBehaviour => (T)Lecteur.Controleur;

    static List<Dictionary<string, object>> Table(Partie partie, string nomTable) => partie.serveur.Base.Table(Seed.nomBdd, nomTable);

    static string Texte(Dictionary<string, object> ligne, string chemin) => Json.Texte(Json.Champ(ligne, chemin));

    static object Prive(object objet, string champ) =>
        objet.GetType().GetField(champ, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(objet);

    /// Waits until the scene is active and has started.
    static void Sur(Partie partie, string scene)
    {
        partie.Attendre(() => partie.Scene == scene);
        Lecteur.Frames(2);
    }

    /// The seeded account's establishment set at a staff level, the account logged in, the catalogue opened
    /// with its theme loader (as its scene holds one) and its moderation button pressed.
    static void Connecter(Partie partie, int niveau)
    {
        InfoGeneral.enModeration = false;
        Utilisateur.listPreCharge.Clear();
        FiltrerTheme.ListToutThemeBDD.Clear();
        QuestionEnLigne.listToutesLesQuestionsBDD.Clear();
        Dictionary<string, object> etablissement = Table(partie, "etablissement")[0];
        etablissement[Json.OBJET] = Json.ModifierChamp(Json.Texte(etablissement[Json.OBJET]), "facturation.nouveauNiveauUtilisateur", (long)niveau);
        partie.Inserer("type_usage", new TypeUsage { nom = "QCM" });
        partie.Inserer("anim_automate", new AnimationAutomate());
        partie.SeConnecter();
        Lecteur.ChargerScene("Ca_Catalogue");
        UnityEngine.Object.Instantiate(Resources.Load("FiltrerTheme"));
        partie.Attendre(() => ThemeManager.filtreThemeOK);
        partie.Call("clicModeration");
    }

    /// Staff in the back office, once it has loaded.
    static void Moderation(Partie partie)
    {
        Connecter(partie, AccesAppli.adminPelradex);
        partie.Attendre(() => partie.Scene == "AccueilAdmin" && !(bool)Prive(Lecteur.Controleur, "chargementEnCours") && InfoGeneral.enModeration);
    }

    // ------------------------------------------------------------------ K1: back office

    [Fact]
    public void K1_UnAdministrateurEntreEnModerationQuiChargeUtilisateursEtTypesUsage()
    {
        using (Partie partie = new Partie())
        {
            Moderation(partie);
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
            Assert.Equal("Troubles de la memoire", Texte(Table(partie, "pathologie").Single(), "description"));

            Lecteur.ChargerScene("OM_ChoixTypeAnimation");
            partie.Attendre(() => Ecran<OM_ChoixTypeAnimation>().dropdownTypeAnimation.options.Count == 1);
            partie.Call("clicEditerTypeAnimation");
            Sur(partie, "OM_EditerTypeAnimation");
            partie.Set("nomTypeAnimation.text", "Mémoire");
            partie.Call("envoyerTypeAnimation");
            partie.Attendre(() => partie.Scene == "OM_ChoixTypeAnimation");
            Dictionary<string, object> ligne = Table(partie, "type_animation").Single();
            Assert.Equal(idType, Json.IdDe(ligne));
            Assert.Equal("Mémoire", Texte(ligne, "nom"));
        }
    }

    // ------------------------------------------------------------------ K4: themes

    /// Presses a dialog's first (0) or second (1) button.
    static void Repondre(DialogueModaleLauncher dialogue, int bouton = 0) => (bouton == 0 ? dialogue.yesButton : dialogue.noButton).onClick.Invoke();

    /// On OM_ChoixTheme, searches a theme by name and clicks its row.
    static void ChoisirTheme(Partie partie, string nom)
    {
        Sur(partie, "OM_ChoixTheme");
        partie.Set("choixTheme.text", nom);
        partie.Call("afficherThemeAModerer");
        Ecran<OM_ChoixTheme>().supportTheme.transform.GetChild(0).GetComponent<OM_AfficheurThemeAmoderer>().clicModererTheme();
        Sur(partie, "OM_ModerationTheme");
    }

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
            ChoisirTheme(partie, "chats");
            partie.Call("clicAjouterParent");
            ChoisirTheme(partie, "animaux");
            partie.Call("clicAjouterEnfant");
            ChoisirTheme(partie, "lions");
            partie.Call("clicValider");
            Repondre(Ecran<OM_ModerationTheme>().dialog);
            Sur(partie, "OM_ChoixTheme");
            Assert.Equal("[" + chats + "]", Texte(Theme(partie, animaux), "lienThemesEnfants"));
            Assert.Equal("[" + lions + "]", Texte(Theme(partie, chats), "lienThemesEnfants"));
            Assert.Equal(InfoOM.moderateurActuel.ID.ToString(), Texte(Theme(partie, chats), "ID_Moderateur"));

            ChoisirTheme(partie, "chats");
            partie.Set("entreeNouveauNomTheme.text", "felins");
            partie.Call("clicModificationNomTheme");
            Repondre(Ecran<OM_ModerationTheme>().dialog);
            partie.Attendre(() => Texte(Theme(partie, chats), "nom") == "felins");

            partie.Call("clicFondreDansAutreTheme");
            Repondre(Ecran<OM_ModerationTheme>().dialog);
            ChoisirTheme(partie, "fauves");
            Repondre(Ecran<OM_ChoixTheme>().dialog);
            partie.Attendre(() => Theme(partie, chats) == null);
            Assert.Equal("[" + fauves + "]", Texte(Theme(partie, animaux), "lienThemesEnfants"));
            Assert.Equal("[" + lions + "]", Texte(Theme(partie, fauves), "lienThemesEnfants"));
        }
    }
}
