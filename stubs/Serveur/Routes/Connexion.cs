// Stand-in for the remote server's account scripts used at login (ModuleDeConnexion/scriptPhp/*.php):
// connectUtilisateurBDD (Mc_ConnecterUtilisateurBDD), recupDateServeur (RecupDateServeur),
// modifierUtilisateurBDD (Mc_ModifierUtilisateurBDD), modifierMdpUtilisateurBDD (Mc_ModifierMdpUtilisateurBDD).
// Users are rows of Table(nomBdd, "utilisateur") holding the Utilisateur object (see Json.cs); the
// password is compared as stored (contact.motDePasse), the client sending it plain first, then hashed.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Serveur {
    public class Connexion : IRoutes {
        private const string dossier = "/ModuleDeConnexion/scriptPhp/";

        public void Map(WebApplication app, Base b) {
            // Login: "Email non reconnu.", "Mot de passe incorrect." or the user's object.
            Json.MapperScript(app, b, dossier + "connectUtilisateurBDD.php", form => {
                var login = Json.Ligne(Json.Poste(form, "OBJET_LOGIN", "{}"));
                var utilisateur = ParEmail(Table(b, form), Json.Texte(login.GetValueOrDefault("adresEmail")));
                if (utilisateur == null) return "Email non reconnu.";
                if (Json.Texte(Json.Champ(utilisateur, "contact.motDePasse")) != Json.Texte(login.GetValueOrDefault("motDepasse"))) {
                    return "Mot de passe incorrect.";
                }
                return Json.Objet(utilisateur);
            });

            // The server's date: day, month, year joined by the posted separator.
            Json.MapperScript(app, b, dossier + "recupDateServeur.php", form => {
                DateTime maintenant = DateTime.Now;
                return Json.Joindre(new[] { maintenant.Day.ToString(), maintenant.Month.ToString(), maintenant.Year.ToString() }, Json.Separateur(form));
            });

            // The user's object replaced by the posted one, unless another user has its e-mail.
            Json.MapperScript(app, b, dossier + "modifierUtilisateurBDD.php", form => {
                string objet = Json.Poste(form, Json.OBJET, "{}");
                long id = Json.Entier(Json.ChampJson(objet, "ID"));
                var table = Table(b, form);
                var utilisateur = table.FirstOrDefault(l => Json.IdDe(l) == id);
                if (utilisateur == null) return "Erreur: aucun utilisateur d'ID " + id;
                var autre = ParEmail(table, Json.Texte(Json.ChampJson(objet, "contact.email")));
                if (autre != null && autre != utilisateur) return "mail existe";
                utilisateur[Json.OBJET] = Json.ObjetAvecId(objet, id);
                return "modification réussie";
            });

            // Password change: checks e-mail and current password, stores the new (hashed) one.
            Json.MapperScript(app, b, dossier + "modifierMdpUtilisateurBDD.php", form => {
                var login = Json.Ligne(Json.Poste(form, "OBJET_LOGIN", "{}"));
                var utilisateur = ParEmail(Table(b, form), Json.Texte(login.GetValueOrDefault("adresEmail")));
                if (utilisateur == null) return "Email non reconnu.";
                if (Json.Texte(Json.Champ(utilisateur, "contact.motDePasse")) != Json.Texte(login.GetValueOrDefault("motDepasse"))) {
                    return "Mot de passe incorrect.";
                }
                string nouveau = Json.Texte(login.GetValueOrDefault("nouveauMotDePasse"));
                if (nouveau == "") return "Erreur: nouveau mot de passe vide";
                string objet = Json.ModifierChamp(Json.Texte(utilisateur[Json.OBJET]), "contact.motDePasse", nouveau);
                utilisateur[Json.OBJET] = Json.ModifierChamp(objet, "motsDePasseAmodifier", false);
                return "Modification effectuée avec succès.";
            });
        }

        private static List<Dictionary<string, object>> Table(Base b, IFormCollection form) {
            string nomTable = Json.Poste(form, "nomTable");
            return b.Table(Json.Poste(form, "nomBdd"), nomTable == "" ? "utilisateur" : nomTable);
        }

        // The user whose contact.email is the given one (compared as MySQL does: no case, no trailing spaces).
        private static Dictionary<string, object> ParEmail(List<Dictionary<string, object>> table, string email) {
            if (string.IsNullOrWhiteSpace(email)) return null;
            return table.FirstOrDefault(l => Json.Egal(Json.Champ(l, "contact.email"), email.Trim()));
        }
    }
}
