// Stand-in for the remote server's generic table scripts (scriptCommun/*.php): each reads or writes
// Base.Table(nomBdd, nomTable) as the posted fields say and answers the text its client class parses
// (LectureBDD, LectureListBDD, LectureListVsVersionBDD, LectureListVsNiveauUtilisateurBDD,
// LectureListIdTableBDD / LectureGrosseTableBDD, AjouterCaseBDD, AjouterCaseBDDretourObjet,
// AjoutModifCaseBDDgeneric, ModifierCaseBDD, ModifierCaseDansBDDSpecific, SupprimerElementBDD,
// ModifierNomElementBDD, AjouterTableBDD, RemonterNombreEcouteTitreJukebox). Rows hold objects as described at the top of Json.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Serveur {
    public class ScriptCommun : IRoutes {
        public void Map(WebApplication app, Base b) {
            // Whole table: every row's object, in table order.
            Mapper(app, b, new[] { "lectureTableBDD.php", "lectureTableBDDutf8.php" }, form => {
                return Json.Objets(Table(b, form), Json.Separateur(form));
            });

            // Rows whose ID is in listID.
            Mapper(app, b, new[] { "obtenirListObjetBDD.php", "obtenirListObjetBDDutf8.php", "obtenirListObjetBDDAvecFiltreDoublon.php" }, form => {
                return Json.Objets(Filtrer(Table(b, form), Json.ID, form), Json.Separateur(form));
            });

            // Rows whose VERSION column is in listID.
            Mapper(app, b, new[] { "obtenirListObjetVsVersionBDD.php" }, form => {
                return Json.Objets(Filtrer(Table(b, form), Json.VERSION, form), Json.Separateur(form));
            });

            // Rows whose NIVEAU_UTILISATEUR column is in listID.
            Mapper(app, b, new[] { "obtenirListObjetVsNiveauUtilisateurBDD.php" }, form => {
                return Json.Objets(Filtrer(Table(b, form), Json.NIVEAU_UTILISATEUR, form), Json.Separateur(form));
            });

            // The table's IDs, each once.
            Mapper(app, b, new[] { "lectureListIDTableBDDAvecFiltreDoublon.php" }, form => {
                var ids = Table(b, form).Select(l => Json.Entier(l.TryGetValue(Json.ID, out var v) ? v : null)).Distinct();
                return Json.Joindre(ids.Select(i => i.ToString()), Json.Separateur(form));
            });

            // Insert (AUTO_INCREMENT ID).
            Mapper(app, b, new[] { "ajoutCaseBDD.php" }, form => {
                Inserer(b, form, 0);
                return "Ajout reussi";
            });

            // Insert, answering the stored object with its new ID.
            Mapper(app, b, new[] { "ajoutCaseBDDretourObjet.php" }, form => {
                return Json.Objet(Inserer(b, form, 0));
            });

            // Update of the row ID with the posted object and index columns.
            Mapper(app, b, new[] { "modifierCaseBDD.php", "modifierCaseBDDutf8.php" }, form => {
                long id = Json.Entier(Json.Poste(form, "ID"));
                var ligne = Trouver(Table(b, form), id);
                if (ligne == null) return "Erreur: aucun element d'ID " + id + " dans " + Json.Poste(form, "nomTable");
                Modifier(ligne, form, id);
                return "MAJ reussi!";
            });

            // Insert when ID is -1 (AUTO_INCREMENT), else update, or insert under that ID; answers the ID.
            Mapper(app, b, new[] { "ajoutModifierCaseBDDgeneric.php" }, form => {
                long id = Json.Entier(Json.Poste(form, "ID", "-1"));
                var ligne = id > 0 ? Trouver(Table(b, form), id) : null;
                if (ligne != null) {
                    Modifier(ligne, form, id);
                    return id.ToString();
                }
                return Json.Entier(Inserer(b, form, id)[Json.ID]).ToString();
            });

            // Same, the ID being chosen by the client (no AUTO_INCREMENT): insert or replace; answers the ID.
            Mapper(app, b, new[] { "ajoutModifierCaseGenericSansAIid.php" }, form => {
                long id = Json.Entier(Json.Poste(form, "ID", "-1"));
                var ligne = Trouver(Table(b, form), id);
                if (ligne != null) {
                    Modifier(ligne, form, id);
                    return id.ToString();
                }
                if (id < 0) return "Erreur: ID " + id + " invalide";
                var table = Table(b, form);
                table.Add(Json.LigneObjet(id, null, form));
                return id.ToString();
            });

            // Delete the row IDaSupprimer; answers its ID.
            Mapper(app, b, new[] { "scriptSupprimerElementBDD.php" }, form => {
                long id = Json.Entier(Json.Poste(form, "IDaSupprimer"));
                var table = Table(b, form);
                int n = table.RemoveAll(l => Json.Entier(l.TryGetValue(Json.ID, out var v) ? v : null) == id);
                return n > 0 ? id.ToString() : "Erreur: aucun element d'ID " + id;
            });

            // Rename: the object's "nom" becomes NouveauNom; answers the ID.
            Mapper(app, b, new[] { "scriptModifierNomElementBDD.php" }, form => {
                long id = Json.Entier(Json.Poste(form, "IDaModifier"));
                var ligne = Trouver(Table(b, form), id);
                if (ligne == null) return "Erreur: aucun element d'ID " + id;
                if (ligne.TryGetValue(Json.OBJET, out var objet) && objet != null) {
                    ligne[Json.OBJET] = Json.ModifierChamp(Json.Texte(objet), "nom", Json.Poste(form, "NouveauNom"));
                } else {
                    ligne["nom"] = Json.Poste(form, "NouveauNom");
                }
                return id.ToString();
            });

            // One more play of a jukebox title (RemonterNombreEcouteTitreJukebox): the row ID = the title
            // counts its plays in NB_ECOUTE.
            Mapper(app, b, new[] { "enregistrementNbLectureTitreJukebox.php" }, form => {
                long id = Json.Entier(Json.Poste(form, "IDtitreJukebox"));
                var table = Table(b, form);
                var ligne = Trouver(table, id);
                if (ligne == null) {
                    ligne = Json.NouvelleLigne();
                    ligne[Json.ID] = id;
                    ligne["NB_ECOUTE"] = 1L;
                    table.Add(ligne);
                    return "Ajout reussi";
                }
                ligne["NB_ECOUTE"] = Json.Entier(ligne.TryGetValue("NB_ECOUTE", out var n) ? n : null) + 1;
                return "MAJ reussi!";
            });

            // CREATE TABLE NOM_NEW_TABLE LIKE NOM_TABLE_EXEMPLE: a new empty table.
            Mapper(app, b, new[] { "ajoutTableBDD.php" }, form => {
                string bdd = Json.Poste(form, "nomBdd");
                string nouvelle = Json.Poste(form, "NOM_NEW_TABLE").Trim();
                string exemple = Json.Poste(form, "NOM_TABLE_EXEMPLE").Trim();
                if (nouvelle == "") return "Erreur: nom de table vide";
                if (b.TableExiste(bdd, nouvelle)) return "Erreur: la table " + nouvelle + " existe deja";
                if (!b.TableExiste(bdd, exemple)) return "Erreur: la table " + exemple + " n'existe pas";
                b.Table(bdd, nouvelle);
                return "Ajout reussi";
            });
        }

        private static void Mapper(WebApplication app, Base b, string[] noms, Func<IFormCollection, string> traitement) {
            foreach (var nom in noms) Json.MapperScript(app, b, "/scriptCommun/" + nom, traitement);
        }

        private static List<Dictionary<string, object>> Table(Base b, IFormCollection form) {
            return b.Table(Json.Poste(form, "nomBdd"), Json.Poste(form, "nomTable"));
        }

        // Rows whose column is one of the values of the posted listID, in table order.
        private static List<Dictionary<string, object>> Filtrer(List<Dictionary<string, object>> table, string colonne, IFormCollection form) {
            var valeurs = Json.Liste(Json.Poste(form, "listID"), Json.Separateur(form));
            return table.Where(l => l.TryGetValue(colonne, out var v) && valeurs.Any(x => Json.Egal(v, x))).ToList();
        }

        private static Dictionary<string, object> Trouver(List<Dictionary<string, object>> table, long id) {
            return table.FirstOrDefault(l => Json.Entier(l.TryGetValue(Json.ID, out var v) ? v : null) == id);
        }

        private static Dictionary<string, object> Inserer(Base b, IFormCollection form, long id) {
            string bdd = Json.Poste(form, "nomBdd"), nomTable = Json.Poste(form, "nomTable");
            if (id <= 0) id = b.ProchainId(bdd, nomTable);
            var ligne = Json.LigneObjet(id, null, form);
            b.Table(bdd, nomTable).Add(ligne);
            return ligne;
        }

        private static void Modifier(Dictionary<string, object> ligne, IFormCollection form, long id) {
            Json.MettreAJour(ligne, form);
            if (ligne.TryGetValue(Json.OBJET, out var objet) && objet != null) {
                ligne[Json.OBJET] = Json.ObjetAvecId(Json.Texte(objet), id);
            }
        }
    }
}
