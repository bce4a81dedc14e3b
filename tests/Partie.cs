using System;
using System.Globalization;
using System.IO;
using UnityEngine.SceneManagement;
using UnityPlayer;
using UnityStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// One run of the program for a test: the engine reset, a fresh persistent data folder,
/// Serveur started from the shipped seed, and the first scene loaded, as the player starts.
public sealed class Partie : IDisposable
{
    /// One persistent data folder for the run (InfoGeneral keeps the first path it reads), emptied for each test.
    public static readonly string dossier = Path.Combine(Path.GetTempPath(), "unity-tests-" + Environment.ProcessId);

    public readonly Serveur.ServeurLocal serveur;

    static readonly CultureInfo culture = CultureInfo.CurrentCulture;

    static Partie() => Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dossier);

    /// The app's statics that the jobs read and an earlier test of the run left set (the app keeps them
    /// until it quits), and the thread's culture (a screen's Start sets it), put back as a fresh start has them.
    public static void CommeAuDemarrage()
    {
        CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = culture;
        InfoGeneral.enModeration = InfoOM.moderationAnimation = InfoOM.moderationEtablissement = InfoOM.moderationGroupement = false;
        InfoOM.moderationQuestion = InfoOM.moderationTheme = false;
        OM_ChoixTheme.themeAchercher = OM_ChoixTheme.THEME_A_MODERER;
        FiltrerTheme.ListToutThemeBDD.Clear();
        AG_AccueilAdminGroupement.adminGroupementEnCours = false;
        AG_AccueilAdminGroupement.idAdmin = -1;
        ModeApplication.setNavigation(ModeApplication.NAV_AUCUN);
        InfoMC.sessionHorsLigne = InfoRM.remueMeningeEnCours = false;
        InfoMC.miseAjourTelechargee = new MiseAJour();
        ChargementEnJeu.resetDesDonneesJeux();
        ChargementEnJeu.resetDonneesPrecedantePartieOuSequence();
        InfoPCA.animationEnCoursDeCreation = new AnimationAutomate();
        InfoPCA.listQuestionPrivee.Clear();
        InfoPCA.listIDQuestionsPrivees.Clear();
        InfoPCA.listQuestionGroupement.Clear();
        InfoPCA.listSequenceFormChoisi.Clear();
        InfoPCA.listTypeUsage.Clear();
        InfoPCA.pointerSequenceEnEdition = 0;
        InfoPCA.enregistrementProjet = false;
        ThemeManager.themesUtilises.Clear();
        DW_EditionDefi.enCoursDeditionDeDefi = RMM_EditionRemueMeninge.enCoursEditionRemueMeninge = false;
        RemonterUtilisationAnimationServeur.donneeDefiAremonter = false;
        DefiPelradex.defiEnCours = null;
        HistoriqueUtilisation.historiqueDefi = new HistoriqueUtilisation();
        RemueMeninge.remueMeningeHorsLigne = new RemueMeninge();
        TelechargementAnimation.effacerToutesDemandesDeTelechargement();
        EspaceAnimationHorsLigne.listAnimationDejaTelechargee.Clear();
        QuestionEnLigne.listToutesLesQuestionsBDD.Clear();
        QuestionEnLigne.listQuestionPreCharge.Clear();
        AnimationAutomate.listPreCharge.Clear();
        ModuleJeu.listPreCharge.Clear();
        FormulaireJeu.listPreCharge.Clear();
        VersionGraphique.listPreCharge.Clear();
        TypeUsage.listPrecharge.Clear();
        Etablissement.listPreCharge.Clear();
        Groupement.listPreCharge.Clear();
        Utilisateur.listPreCharge.Clear();
        CodePromo.listPreCharge.Clear();
        Ticket.listPreCharge.Clear();
        DefiPelradex.listPreCharge.Clear();
        RemueMeninge.listPreCharge.Clear();
        Gazette.listPreCharge.Clear();
        GazetteEtablissement.listPreCharge.Clear();
        CGS.listPreCharge.Clear();
        Devis.listPreCharge.Clear();
        DonneeImage.listPreCharge.Clear();
        DonneeSon.listPreCharge.Clear();
        DonneeVideo.listPreCharge.Clear();
        ElementCommunication.listPreCharge.Clear();
        ExtensionGraphiqueQuestion.listPreCharge.Clear();
        Pathologie.listPreCharge.Clear();
        StatGazettePelradex.listPreCharge.Clear();
        TypeAnimation.listPreCharge.Clear();
        UtilisationAnimation.listPreCharge.Clear();
        PCA_CreationAnimation.listAfficheurQuestion.Clear();
        Mc_GenererRapportDactivite.listObjetAreset.Clear();
        AfficheurBlocImageSon.listToutAfficheurBlocImageSon.Clear();
        QuestionConference.listAfficheurDiapoConference.Clear();
        AfficheurReponseQCM.listAfficheurReponseQCM.Clear();
        AfficheurNbChar.listAfficheurNbChar.Clear();
        EGE_AfficheurArticle.listeAfficheursArticleActuelle.Clear();
        ChoixCartonLotoClas.listAfficheurCarton.Clear();
        ECGS_EditeurCGS.listAfficheurMiniPage.Clear();
        FileBrowser.cheminChoisi = Environment.GetEnvironmentVariable("FILEBROWSER_CHEMIN");
    }

    public Partie(bool chargerPremiereScene = true)
    {
        Lecteur.Reinitialiser();
        CommeAuDemarrage();
        if (Directory.Exists(dossier))
            Directory.Delete(dossier, true);
        Directory.CreateDirectory(dossier);
        serveur = Demarrage.Lancer(null, chargerPremiereScene);
    }

    public string Scene => SceneManager.GetActiveScene().name;

    public void Set(string chemin, string valeur) => Commandes.Affecter(chemin, valeur);

    public void Call(string methode, params string[] arguments) => Commandes.Appeler(methode, arguments);

    /// Logs in from Mc_Login as a person would, and waits until login has moved on to the next scene.
    public string SeConnecter(string email = Seed.email, string motDePasse = Seed.motDePasse)
    {
        Set("email.text", email);
        Set("mdp.text", motDePasse);
        Call("btnSeConnecter_Click");
        Attendre(() => Scene != Demarrage.premiereScene);
        return Scene;
    }

    /// Seeds a row holding one of the application's objects, as the generic table scripts store it; returns its ID.
    public long Inserer(string nomTable, object objet, string nomBdd = Seed.nomBdd)
    {
        long id = serveur.Base.ProchainId(nomBdd, nomTable);
        return serveur.Base.Inserer(nomBdd, nomTable, Serveur.Json.LigneObjet(id, UnityEngine.JsonUtility.ToJson(objet)));
    }

    /// Lays out, as its scene file would, every scene loaded from now on whose controller is a T.
    public static void Disposer<T>(Action<T> disposition) where T : UnityEngine.MonoBehaviour =>
        Lecteur.Disposition += c => { if (c is T t) disposition(t); };

    /// The prefab named like a component class, as the scene's template fields reference it.
    public static UnityEngine.GameObject Modele<T>() where T : UnityEngine.Component => (UnityEngine.GameObject)UnityEngine.Resources.Load(typeof(T).Name);

    /// An inactive copy of the prefab named like a row component, as a scene holds its row template.
    public static UnityEngine.GameObject Modele(string composant)
    {
        UnityEngine.GameObject modele = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(composant));
        modele.SetActive(false);
        return modele;
    }

    /// A copy of the prefab named like a component, the component returned.
    public static T Copie<T>() where T : UnityEngine.Component => ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(typeof(T).Name))).GetComponent<T>();

    /// Runs frames until the condition holds (the server answers over real HTTP).
    public void Attendre(Func<bool> condition) => Assert.True(Lecteur.Until(condition, 20), "délai dépassé");

    public void Dispose()
    {
        Lecteur.Reinitialiser();
        serveur.Dispose();
        foreach (string d in new[] { serveur.Base.DossierFichiers, dossier })
            if (Directory.Exists(d))
                Directory.Delete(d, true);
    }
}
