// Stand-in for the remote server's account-creation and password-mail scripts (ModuleDeConnexion/scriptPhp/*.php):
// ajoutUtilisateurBDD (Mc_CreerNouvelUtilisateurBDD), premierMdpBienvenueBDD and reinitMdpUtilisateurBDD
// (Mc_MdpUtilisateurOublierBDD). Users are rows of Table(nomBdd, "utilisateur") holding the Utilisateur
// object (see Json.cs). A provisional password is 6 characters, kept as typed (the client asks for a change
// of any password of 20 characters or less); the mails are recorded with Base.EnregistrerMail, not sent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Serveur {
    public class Comptes : IRoutes {
        private const string dossier = "/ModuleDeConnexion/scriptPhp/";
        private const string caracteres = "abcdefghjkmnpqrstuvwxyz23456789";

        public void Map(WebApplication app, Base b) {
            // New user: "mail existe" when its e-mail has an account, else the stored object with its new ID
            // and a provisional password.
            Json.MapperScript(app, b, dossier + "ajoutUtilisateurBDD.php", form => {
                string bdd = Json.Poste(form, "nomBdd");
                string nomTable = NomTable(form);
                string email = Json.Texte(Json.ChampJson(Json.Poste(form, Json.OBJET, "{}"), "contact.email")).Trim();
                if (email == "") return "Erreur: email vide";
                if (ParEmail(b.Table(bdd, nomTable), email) != null) return "mail existe";
                long id = b.ProchainId(bdd, nomTable);
                var ligne = Json.LigneObjet(id, null, form);
                ligne[Json.OBJET] = Json.ModifierChamp(Json.Texte(ligne[Json.OBJET]), "contact.motDePasse", MotDePasseProvisoire());
                b.Table(bdd, nomTable).Add(ligne);
                return Json.Objet(ligne);
            });

            // Welcome mail of a new account with its first password.
            Json.MapperScript(app, b, dossier + "premierMdpBienvenueBDD.php", form => {
                var utilisateur = Utilisateur(b, form);
                if (utilisateur == null) return "mail non trouvé";
                string motDePasse = Json.Texte(Json.Champ(utilisateur, "contact.motDePasse"));
                if (motDePasse == "" || motDePasse.Length > 20) motDePasse = NouveauMotDePasse(utilisateur);
                b.EnregistrerMail(Json.Texte(Json.Champ(utilisateur, "contact.email")), "Bienvenue",
                    "Votre compte a été créé. Votre mot de passe provisoire : " + motDePasse);
                return "mail envoyé";
            });

            // Forgotten password: a new provisional password, to be changed at next login, sent by mail.
            Json.MapperScript(app, b, dossier + "reinitMdpUtilisateurBDD.php", form => {
                var utilisateur = Utilisateur(b, form);
                if (utilisateur == null) return "mail non trouvé";
                string motDePasse = NouveauMotDePasse(utilisateur);
                b.EnregistrerMail(Json.Texte(Json.Champ(utilisateur, "contact.email")), "Nouveau mot de passe",
                    "Votre nouveau mot de passe provisoire : " + motDePasse);
                return "mail envoyé";
            });
        }

        private static string NomTable(IFormCollection form) {
            string nomTable = Json.Poste(form, "nomTable");
            return nomTable == "" ? "utilisateur" : nomTable;
        }

        // The user of the posted OBJET_LOGIN's e-mail, or null.
        private static Dictionary<string, object> Utilisateur(Base b, IFormCollection form) {
            var login = Json.Ligne(Json.Poste(form, "OBJET_LOGIN", "{}"));
            return ParEmail(b.Table(Json.Poste(form, "nomBdd"), NomTable(form)), Json.Texte(login.GetValueOrDefault("adresEmail")));
        }

        private static Dictionary<string, object> ParEmail(List<Dictionary<string, object>> table, string email) {
            if (string.IsNullOrWhiteSpace(email)) return null;
            return table.FirstOrDefault(l => Json.Egal(Json.Champ(l, "contact.email"), email.Trim()));
        }

        // Stores a new provisional password on the user, who must change it at next login.
        internal static string NouveauMotDePasse(Dictionary<string, object> utilisateur) {
            string motDePasse = MotDePasseProvisoire();
            string objet = Json.ModifierChamp(Json.Texte(utilisateur[Json.OBJET]), "contact.motDePasse", motDePasse);
            utilisateur[Json.OBJET] = Json.ModifierChamp(objet, "motsDePasseAmodifier", true);
            return motDePasse;
        }

        private static string MotDePasseProvisoire() {
            return new string(Enumerable.Range(0, 6).Select(_ => caracteres[RandomNumberGenerator.GetInt32(caracteres.Length)]).ToArray());
        }
    }
}
