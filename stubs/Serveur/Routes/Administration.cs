// Stand-in for the remote server's administration scripts (establishments, groups, users, tickets, usage
// archives) and for the family portal's scripts:
//   ModuleDeConnexion/scriptPhp/ ajoutModifEtablissementBDD (Mc_AjoutModifEtablissementBDD),
//     ajoutModifGroupementBDD (Mc_AjoutModifGroupementBDD), recupObjetUnitBDD (Mc_RecupObjetUnitBDD),
//     recupListObjetUnitBDD (Mc_RecupListObjetUnitBDD), recupererListVsIdEtablissement (LectureListVsIdEtablissementBDD),
//     recupererUtilisateurVsEmail (Mc_RecupUtilisateurVsEmail), recupererListUtilisateur (LectureListUtilisateurBDD);
//   scriptOutilModeration/ resetMdpUtilisateurBDD (OM_reinitMPDutilisateurBDD), ajoutModifObjetBDD (ModifierObjetBDD),
//     lireTicketVsListIdEtablissementBDD (LectureListTicketVsListIdEtablissementBDD),
//     retirerUtilisateurTicketPasLuBDD (RetirerUtilisateurTicketPasLu);
//   scriptUtilisationAnimation/ archivageUtilisationBDD (AjouterObjetJsonBDD from OM_ArchivageUtilisations),
//     AjoutModifListAnciennesUtilisations (UpdateArchiveBDD);
//   the family portal's scriptPhp/ lectureTableBDD, enregistrementObjetUnityBDD, scriptSupprimerElementBDD and
//     transfertFichierServeur (OM_TransfertQuestionsPelradexFamille, OM_ModificationPelradexFamilleEtablissement),
//     the portal's databases being further nomBdd of the same Base and its files kept under famille/.
// Rows hold objects as described at the top of Json.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Serveur {
    public class Administration : IRoutes {
        private const string connexion = "/ModuleDeConnexion/scriptPhp/";
        private const string moderation = "/scriptOutilModeration/";
        private const string utilisation = "/scriptUtilisationAnimation/";
        private const string famille = "/scriptPhp/";

        public void Map(WebApplication app, Base b) {
            // An establishment: updated when its ID exists ("modifie"), else added (the stored object).
            Json.MapperScript(app, b, connexion + "ajoutModifEtablissementBDD.php", form => {
                var (ligne, ajout) = AjouterOuModifier(b, form);
                return ajout ? Json.Objet(ligne) : "modifie";
            });

            // A group: "modifie" when its ID exists, else added ("ajouter").
            Json.MapperScript(app, b, connexion + "ajoutModifGroupementBDD.php", form => {
                var (_, ajout) = AjouterOuModifier(b, form);
                return ajout ? "ajouter" : "modifie";
            });

            // The object of row trouverCetID, or a message when there is none.
            Json.MapperScript(app, b, connexion + "recupObjetUnitBDD.php", form => {
                long id = Json.Entier(Json.Poste(form, "trouverCetID"));
                var ligne = Table(b, form).FirstOrDefault(l => Json.IdDe(l) == id);
                return ligne == null ? "aucun resultat" : Json.Objet(ligne);
            });

            // Every object of the table, joined by '|'.
            Json.MapperScript(app, b, connexion + "recupListObjetUnitBDD.php", form => {
                var lignes = Table(b, form);
                return lignes.Count == 0 ? "aucun resultat" : Json.Objets(lignes, "|");
            });

            // The rows (users) whose idEtablissement is the posted one.
            Json.MapperScript(app, b, connexion + "recupererListVsIdEtablissement.php", form => {
                long id = Json.Entier(Json.Poste(form, "idEtablissement"));
                return Json.Objets(Table(b, form).Where(l => Json.Entier(Json.Champ(l, "idEtablissement")) == id).ToList(), Json.Separateur(form));
            });

            // The user of an e-mail, or "Email non reconnu.".
            Json.MapperScript(app, b, connexion + "recupererUtilisateurVsEmail.php", form => {
                string email = Json.Poste(form, "email").Trim();
                var ligne = email == "" ? null : Table(b, form).FirstOrDefault(l => Json.Egal(Json.Champ(l, "contact.email"), email));
                return ligne == null ? "Email non reconnu." : Json.Objet(ligne);
            });

            // The rows whose ID is in listID.
            Json.MapperScript(app, b, connexion + "recupererListUtilisateur.php", form => {
                var ids = Json.Liste(Json.Poste(form, "listID"), Json.Separateur(form));
                return Json.Objets(Table(b, form).Where(l => ids.Any(i => Json.Egal(Json.IdDe(l), i))).ToList(), Json.Separateur(form));
            });

            // Moderation: a new provisional password for the user of OBJET_LOGIN's e-mail, answered as is.
            Json.MapperScript(app, b, moderation + "resetMdpUtilisateurBDD.php", form => {
                var login = Json.Ligne(Json.Poste(form, "OBJET_LOGIN", "{}"));
                string email = Json.Texte(login.GetValueOrDefault("adresEmail")).Trim();
                var utilisateur = email == "" ? null : Table(b, form).FirstOrDefault(l => Json.Egal(Json.Champ(l, "contact.email"), email));
                return utilisateur == null ? "mail non trouvé" : Comptes.NouveauMotDePasse(utilisateur);
            });

            // The posted object stored under ID (replaced or added); answers the ID.
            Json.MapperScript(app, b, moderation + "ajoutModifObjetBDD.php", form => {
                long id = Json.Entier(Json.Poste(form, "ID", "-1"));
                var table = Table(b, form);
                var ligne = id > 0 ? table.FirstOrDefault(l => Json.IdDe(l) == id) : null;
                if (ligne != null) {
                    ligne[Json.OBJET] = Json.ObjetAvecId(Json.Poste(form, Json.OBJET, "{}"), id);
                } else {
                    if (id <= 0) id = b.ProchainId(Json.Poste(form, "nomBdd"), Json.Poste(form, "nomTable"));
                    table.Add(Json.LigneObjet(id, Json.Poste(form, Json.OBJET, "{}")));
                }
                return id.ToString();
            });

            // The tickets of the establishments of listIDEtablissement.
            Json.MapperScript(app, b, moderation + "lireTicketVsListIdEtablissementBDD.php", form => {
                var ids = Json.Liste(Json.Poste(form, "listIDEtablissement"), Json.Separateur(form));
                return Json.Objets(Table(b, form).Where(l => ids.Any(i => Json.Egal(Json.Champ(l, "idEtablissement"), i))).ToList(), Json.Separateur(form));
            });

            // The user IDutilisateur has read ticket IDticket; answers the ticket's ID.
            Json.MapperScript(app, b, moderation + "retirerUtilisateurTicketPasLuBDD.php", form => {
                long idTicket = Json.Entier(Json.Poste(form, "IDticket"));
                long idUtilisateur = Json.Entier(Json.Poste(form, "IDutilisateur"));
                var ticket = Table(b, form).FirstOrDefault(l => Json.IdDe(l) == idTicket);
                if (ticket == null) return "Erreur: aucun ticket d'ID " + idTicket;
                string objet = Json.Texte(ticket[Json.OBJET]);
                var pasLu = Json.ChampJson(objet, "listUtilisateurPasLu") is string liste
                    ? System.Text.Json.JsonSerializer.Deserialize<List<long>>(liste) : new List<long>();
                pasLu.RemoveAll(i => i == idUtilisateur);
                ticket[Json.OBJET] = Json.ModifierChamp(objet, "listUtilisateurPasLu", pasLu);
                return idTicket.ToString();
            });

            // A usage copied into its year's archive table, under its own ID.
            Json.MapperScript(app, b, utilisation + "archivageUtilisationBDD.php", form => {
                string objet = Json.Poste(form, Json.OBJET, "{}");
                long id = Json.Entier(Json.ChampJson(objet, "ID"));
                var table = Table(b, form);
                table.RemoveAll(l => Json.IdDe(l) == id);
                table.Add(Json.LigneObjet(id, objet));
                return "Ajout reussi";
            });

            // An establishment's list of old usages (ListAncienneUtilisation) replaced or added, its row ID being
            // the establishment's.
            Json.MapperScript(app, b, utilisation + "AjoutModifListAnciennesUtilisations.php", form => {
                string objet = Json.Poste(form, Json.OBJET, "{}");
                long id = Json.Entier(Json.ChampJson(objet, "idEtablissement"));
                if (id <= 0) return "Erreur: idEtablissement " + id;
                var table = b.Table(Json.Poste(form, "nomBdd"), "list_utilisations_anciennes_new_legere");
                table.RemoveAll(l => Json.IdDe(l) == id);
                table.Add(Json.LigneObjet(id, objet));
                return "ajout reussi";
            });

            // Family portal: a whole table.
            Json.MapperScript(app, b, famille + "lectureTableBDD.php", form => {
                return Json.Objets(Table(b, form), Json.Separateur(form));
            });

            // Family portal: the object stored under its own ID (replaced or added); "OK".
            Json.MapperScript(app, b, famille + "enregistrementObjetUnityBDD.php", form => {
                string objet = Json.Poste(form, Json.OBJET, "");
                long id = Json.Entier(Json.ChampJson(objet, "ID"));
                if (id <= 0) return "Erreur: objet sans ID";
                var table = Table(b, form);
                table.RemoveAll(l => Json.IdDe(l) == id);
                table.Add(Json.LigneObjet(id, objet));
                return "OK";
            });

            // Family portal: row IDaSupprimer deleted; answers its ID.
            Json.MapperScript(app, b, famille + "scriptSupprimerElementBDD.php", form => {
                long id = Json.Entier(Json.Poste(form, "IDaSupprimer"));
                return Table(b, form).RemoveAll(l => Json.IdDe(l) == id) > 0 ? id.ToString() : "Erreur: aucun element d'ID " + id;
            });

            // Family portal: copies a file of this server (urlFichierSurPelradex) to the portal's path
            // urlFichierSurPelradexFamille ("../launcher/ImageBibliotheque/x.png" -> famille/launcher/ImageBibliotheque/x.png); "OK".
            Json.MapperScript(app, b, famille + "transfertFichierServeur.php", form => {
                string url = Json.Poste(form, "urlFichierSurPelradex");
                string source = Uri.TryCreate(url, UriKind.Absolute, out Uri uri) ? Fichiers.CheminLocal(b, uri.AbsolutePath) : null;
                if (source == null || !File.Exists(source)) return "Erreur: fichier " + url + " introuvable";
                var segments = Json.Poste(form, "urlFichierSurPelradexFamille").Replace('\\', '/')
                    .Split('/', StringSplitOptions.RemoveEmptyEntries).Where(s => s != "." && s != "..").ToList();
                if (segments.Count == 0) return "Erreur: destination vide";
                string destination = Path.Combine(new[] { b.DossierFichiers, "famille" }.Concat(segments).ToArray());
                Directory.CreateDirectory(Path.GetDirectoryName(destination));
                File.Copy(source, destination, true);
                return "OK";
            });
        }

        private static List<Dictionary<string, object>> Table(Base b, IFormCollection form) {
            return b.Table(Json.Poste(form, "nomBdd"), Json.Poste(form, "nomTable"));
        }

        // The posted object replaces the row of its ID, or is added (AUTO_INCREMENT when its ID is -1 or absent).
        private static (Dictionary<string, object> ligne, bool ajout) AjouterOuModifier(Base b, IFormCollection form) {
            string bdd = Json.Poste(form, "nomBdd"), nomTable = Json.Poste(form, "nomTable");
            string objet = Json.Poste(form, Json.OBJET, "{}");
            long id = Json.Entier(Json.ChampJson(objet, "ID"));
            var table = b.Table(bdd, nomTable);
            var ligne = id > 0 ? table.FirstOrDefault(l => Json.IdDe(l) == id) : null;
            if (ligne != null) {
                ligne[Json.OBJET] = Json.ObjetAvecId(objet, id);
                return (ligne, false);
            }
            if (id <= 0) id = b.ProchainId(bdd, nomTable);
            ligne = Json.LigneObjet(id, objet);
            table.Add(ligne);
            return (ligne, true);
        }
    }
}
