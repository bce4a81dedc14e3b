using System;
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

    static Partie() => Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dossier);

    public Partie(bool chargerPremiereScene = true)
    {
        Lecteur.Reinitialiser();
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

    /// Runs frames until the condition holds (the server answers over real HTTP).
    public void Attendre(Func<bool> condition) => Assert.True(Lecteur.Until(condition, 20), "délai dépassé");

    public void Dispose()
    {
        Lecteur.Reinitialiser();
        serveur.Dispose();
    }
}
