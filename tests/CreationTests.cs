using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Serveur;
using UnityEngine;
using UnityEngine.UI;
using UnityPlayer;
using UnityStandIn;
using Xunit;

/// Content creation and ChatGPT tools (H1-H8, I1), played through their scenes' controllers as the player
/// drives them.
public class CreationTests
{
    static T Ecran<T>() where T : MonoBehaviour => (T)Lecteur.Controleur;

    static void Scene(string nom) => Commandes.Executer("scene " + nom, Console.Out);

    static List<Dictionary<string, object>> Table(Partie partie, string nomTable) => partie.serveur.Base.Table(Seed.nomBdd, nomTable);

    static T Objet<T>(Dictionary<string, object> ligne) => JsonUtility.FromJson<T>(Json.Objet(ligne));

    static object Prive(object objet, string champ) =>
        objet.GetType().GetField(champ, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(objet);

    /// Presses a dialog's first (0), second (1) or third (2) button.
    static void Repondre(DialogueModaleLauncher dialogue, int bouton = 0) =>
        (bouton == 0 ? dialogue.yesButton : bouton == 1 ? dialogue.noButton : dialogue.cancelButton).onClick.Invoke();

    /// The state a fresh start of the application has, for the statics these jobs read.
    static void CommeAuDemarrage()
    {
        InfoGeneral.enModeration = false;
        AG_AccueilAdminGroupement.adminGroupementEnCours = false;
        InfoPCA.animationEnCoursDeCreation = new AnimationAutomate();
        InfoPCA.listQuestionPrivee.Clear();
        InfoPCA.listIDQuestionsPrivees.Clear();
        InfoPCA.listQuestionGroupement.Clear();
        InfoPCA.listSequenceFormChoisi.Clear();
        InfoPCA.listTypeUsage.Clear();
        InfoPCA.pointerSequenceEnEdition = 0;
        InfoPCA.enregistrementProjet = false;
        TypeUsage.listPrecharge.Clear();
        VersionGraphique.listPreCharge.Clear();
        FormulaireJeu.listPreCharge.Clear();
        QuestionEnLigne.listToutesLesQuestionsBDD.Clear();
        Etablissement.listPreCharge.Clear();
        Utilisateur.listPreCharge.Clear();
    }

    /// The seeded account's establishment at a staff level (the level the code checks), before login.
    static void Equipe(Partie partie, int niveau = AccesAppli.adminPelradex)
    {
        Dictionary<string, object> etablissement = Table(partie, "etablissement")[0];
        etablissement[Json.OBJET] = Json.ModifierChamp(Json.Texte(etablissement[Json.OBJET]), "facturation.nouveauNiveauUtilisateur", (long)niveau);
    }

    static QuestionEnLigne Question(string texte, string reponse, string anecdote, int typeUsage)
    {
        QuestionEnLigne q = new QuestionEnLigne { ID_editeur = 1 };
        q.question.Add(new DataBlock(texte));
        q.reponses.Add(new DataBlock(reponse) { selectionne = true });
        q.astuce.Add(new DataBlock(anecdote));
        q.listTypeUsage.Add(typeUsage);
        return q;
    }

    /// What creation reads: a graphic version, a usage type holding three private questions, a one-usage-type
    /// sequence and a template (the catalogue preloads templates) made of it. Returns the template.
    static FormulaireJeu Contenus(Partie partie, int idFormulaire = 1)
    {
        CommeAuDemarrage();
        partie.Inserer("nouvelle_version_graphique", new VersionGraphique { nom = "Classique", estPublic = true });
        var questions = new List<int> {
            (int)partie.Inserer("questions", Question("Quelle est la capitale de la France ?", "Paris", "Paris est traversée par la Seine.", 1)),
            (int)partie.Inserer("questions", Question("Quel fleuve traverse Lyon ?", "Le Rhône", "Lyon est au confluent du Rhône et de la Saône.", 1)),
            (int)partie.Inserer("questions", Question("Combien de pattes a une araignée ?", "Huit", "Les araignées tissent des toiles de soie.", 1)),
        };
        long typeUsage = partie.Inserer("type_usage", new TypeUsage { nom = "QCM", lienQuestion = questions });
        long sequence = partie.Inserer("sequences", new Sequence {
            nomDefaut = "Quiz", typesUsages = new List<int> { (int)typeUsage }, nbQuestion = 2, proportionTempsJeu = 1, ratioMinuteQuestion = 10 });
        FormulaireJeu formulaire = new FormulaireJeu { ID = idFormulaire, nomModule = "Quiz", nomJeuDefaut = "Mon quiz", tempsDefaut = 30, listSequence = new List<int> { (int)sequence } };
        FormulaireJeu.listPreCharge.Add(formulaire);
        return formulaire;
    }

    // ------------------------------------------------------------------ H1: project space

    [Fact]
    public void H1_LEspaceProjetListeLesProjetsEtGenereUnJeuToutPret()
    {
        using (Partie partie = new Partie())
        {
            FormulaireJeu formulaire = Contenus(partie);
            AnimationAutomate projet = new AnimationAutomate { nom = "Mon projet", idEditeur = 1, idFormulaire = 1 };
            projet.setEtatModeration(AnimationAutomate.ETAT_MOD_PROJET_NOUVEAU);
            partie.Inserer("anim_automate", projet);
            AnimationAutomate publiee = new AnimationAutomate { nom = "Déjà partagée", idEditeur = 1, idFormulaire = 1 };
            publiee.setEtatModeration(AnimationAutomate.ETAT_MOD_PRIVE_PARTAGEE);
            partie.Inserer("anim_automate", publiee);
            partie.SeConnecter();

            Scene("PCA_EspaceProjet");
            PCA_EspaceProjet espace = Ecran<PCA_EspaceProjet>();
            partie.Attendre(() => InfoPCA.listAnimationEnCreation.Count == 1 && !espace.popupChargement.gameObject.activeSelf);
            Assert.Equal("Mon projet", InfoPCA.listAnimationEnCreation[0].nom);
            Assert.Equal(3, InfoPCA.listQuestionPrivee.Count);

            // The ready-made game tile of the scene, for the template.
            GameObject tuile = new GameObject("JeuToutPret");
            tuile.SetActive(false);
            PCA_AfficheurJeuPermanent jeuToutPret = tuile.AddComponent<PCA_AfficheurJeuPermanent>();
            jeuToutPret.idFormulaireJeu = formulaire.ID;
            jeuToutPret.dialog = espace.dialog;
            jeuToutPret.popupChargement = espace.popupChargement;
            tuile.SetActive(true);
            jeuToutPret.clicGenererJeu();
            partie.Attendre(() => Table(partie, "anim_automate").Count == 3);

            AnimationAutomate jeu = Objet<AnimationAutomate>(Table(partie, "anim_automate")[2]);
            Assert.StartsWith("Mon quiz du ", jeu.nom);
            Assert.Equal(ModeModeration.ModeAuto, jeu.recupEtat());
            Assert.Equal(2, jeu.listSequences.Single().listQuestions.Count);
            Assert.Subset(new HashSet<int>(InfoPCA.listIDQuestionsPrivees), new HashSet<int>(jeu.listSequences[0].listQuestions));
        }
    }
}
