using System.IO;
using UnityStandIn;
using Xunit;

/// A1: log in from Mc_Login, as the player drives it.
public class LoginTests
{
    const string email = Seed.email;

    /// <summary>
    /// Valid only while the login screen is the current controller.
    /// </summary>
    static Mc_Login Login => (Mc_Login)Lecteur.Controleur;

    static void Connecter(Partie partie, string adresse, string motDePasse)
    {
        // Fields are set by their member path on the current controller.
        partie.Set("email.text", adresse);
        partie.Set("mdp.text", motDePasse);
        partie.Call("btnSeConnecter_Click");
    }

    [Fact]
    public void LeCompteSemeArriveALAccueil()
    {
        using (Partie partie = new Partie())
        {
            Assert.Equal("Mc_Login", partie.Scene);
            Connecter(partie, email, Seed.motDePasse);
            partie.Attendre(() => partie.Scene == "ABO_AccueilBoiteOutil");
            Assert.Equal(email, Utilisateur.utilisateurActuel.contact.email);
            Assert.NotNull(Etablissement.etablissementActuel);
            Assert.Equal(Utilisateur.utilisateurActuel.idEtablissement, Etablissement.etablissementActuel.ID);
            // A successful login leaves a user-space file somewhere under the test's data folder.
            Assert.NotEmpty(Directory.GetFiles(Partie.dossier, "espaceUtilisateur.txt", SearchOption.AllDirectories));
        }
    }

    [Fact]
    public void LesErreursSAffichentSousLeurChamp()
    {
        using (Partie partie = new Partie())
        {
            // The empty-field check shows its message at once, without a server round trip, so no
            // wait is needed.
            Connecter(partie, "", "");
            Assert.Equal("Veuillez entrer votre email et mot de passe", Login.labAutresErreur.text);

            Connecter(partie, "inconnu@exemple.fr", "x");
            // The server's reply arrives asynchronously, so the test waits for the email label to
            // fill.
            partie.Attendre(() => Login.labErrEmail.text != "");
            Assert.Equal("Email non reconnu.", Login.labErrEmail.text);

            Connecter(partie, email, "mauvais");
            partie.Attendre(() => Login.labErrPwd.text != "");
            Assert.Equal("Mot de passe incorrect.", Login.labErrPwd.text);
            Assert.Equal("Mc_Login", partie.Scene);
        }
    }
}
