// Stand-in for the remote server's content-creation scripts: the user's projects
// (scriptCatalogue/obtenirListAnimationUser.php: LectureListAnimationUser), the user's questions
// (scriptOutilModeration/obtenirQuestionsUtilisateurBDD.php: LectureQuestionUtilisateurBDD), the saving of
// questions, themes and animations (scriptEditeurContenu/envoieQuestionGroupementBDD.php: AjoutModifQuestionBDD;
// envoieThemeBDD.php: PCA_EnvoyerQuestionBDD.UploadTheme; scriptAutomate/ajoutAnimationAutomateGroupementBDD.php:
// PCA_EnregistrementAnimation) and the links between them (ajouterRetirerQuestionDansThemeBDD.php:
// AjouterRetirerQuestionDeTheme, on a theme's or usage type's lienQuestion; ajouterRetirerAnimDansTypeAnimBDD.php:
// AjouterRetirerAnimDeTypeAnim, on a type's or pathology's liensAnimation). Rows hold the client's objects (Json.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Serveur {
    public class Creation : IRoutes {
        public void Map(WebApplication app, Base b) {
            // The animations edited by IdUser whose actif / animPublic / estModeree are the posted flags.
            Json.MapperScript(app, b, "/scriptCatalogue/obtenirListAnimationUser.php", form => {
                long utilisateur = Json.Entier(Json.Poste(form, "IdUser", "-1"));
                var lignes = Table(b, form).Where(l => Json.Entier(Json.Champ(l, "idEditeur")) == utilisateur
                    && Vrai(l, "actif") == (Json.Entier(Json.Poste(form, "isactif")) != 0)
                    && Vrai(l, "animPublic") == (Json.Entier(Json.Poste(form, "ispublic")) != 0)
                    && Vrai(l, "estModeree") == (Json.Entier(Json.Poste(form, "isModeree")) != 0));
                return Json.Objets(lignes, Json.Separateur(form));
            });

            // The questions written by idUtilisateur.
            Json.MapperScript(app, b, "/scriptOutilModeration/obtenirQuestionsUtilisateurBDD.php", form => {
                long utilisateur = Json.Entier(Json.Poste(form, "idUtilisateur", "-1"));
                var lignes = Table(b, form).Where(l => Json.Entier(Json.Champ(l, "ID_editeur")) == utilisateur);
                return Json.Objets(lignes, Json.Separateur(form));
            });

            // A question (UnityObject): inserted when ID is -1, else the row ID replaced; answers its ID.
            Json.MapperScript(app, b, "/scriptEditeurContenu/envoieQuestionGroupementBDD.php", form => {
                var colonnes = new Dictionary<string, string> {
                    [Json.ACTIF] = "Actif", [Json.PUBLIC] = "Public", [Json.VERSION] = "Version", ["ID_USER"] = "ID_USER",
                    ["ESTMODEREE"] = "estModeree", ["ID_MODERATEUR"] = "id_moderateur", ["ID_GROUPEMENT"] = "ID_GROUPEMENT",
                    ["DIFFICULTE"] = "Difficulte", ["TYPE_QUESTION"] = "TypeQuestion", ["NB_UTILISATION"] = "nbUtilisation"
                };
                return Enregistrer(b, form, Json.Entier(Json.Poste(form, "ID", "-1")), Json.Poste(form, "UnityObject", "{}"), colonnes);
            });

            // A new theme (UnityObject); answers its ID.
            Json.MapperScript(app, b, "/scriptEditeurContenu/envoieThemeBDD.php", form => {
                var colonnes = new Dictionary<string, string> { ["ID_EDITEUR"] = "ID_EDITEUR" };
                return Enregistrer(b, form, -1, Json.Poste(form, "UnityObject", "{}"), colonnes);
            });

            // An animation (OBJET_UNITY): inserted when ID is -1, else the row ID replaced; answers its ID.
            Json.MapperScript(app, b, "/scriptAutomate/ajoutAnimationAutomateGroupementBDD.php", form => {
                var colonnes = new Dictionary<string, string>();
                foreach (string c in new[] { Json.ACTIF, Json.PUBLIC, Json.VERSION, Json.NIVEAU_UTILISATEUR, Json.NIVEAU_EXPERIENCE, "ID_EDITEUR",
                             "STATUS_MODERATION", "ID_FORMULAIRE", "ID_MODERATEUR", "ID_GROUPEMENT", "DIFFICULTE", "DUREE_MIN", "DUREE_MAX" }) {
                    colonnes[c] = c;
                }
                return Enregistrer(b, form, Json.Entier(Json.Poste(form, "ID", "-1")), Json.Poste(form, Json.OBJET, "{}"), colonnes);
            });

            // IDquestion added to (ajouter 1) or removed from the lienQuestion of the row IDtheme; answers IDtheme.
            Json.MapperScript(app, b, "/scriptEditeurContenu/ajouterRetirerQuestionDansThemeBDD.php", form => {
                return Lier(b, form, "IDtheme", "lienQuestion", "IDquestion");
            });

            // IDanimation added to or removed from the liensAnimation of the row IDtypeAnimation; answers that ID.
            Json.MapperScript(app, b, "/scriptEditeurContenu/ajouterRetirerAnimDansTypeAnimBDD.php", form => {
                return Lier(b, form, "IDtypeAnimation", "liensAnimation", "IDanimation");
            });
        }

        private static List<Dictionary<string, object>> Table(Base b, IFormCollection form) {
            return b.Table(Json.Poste(form, "nomBdd"), Json.Poste(form, "nomTable"));
        }

        private static bool Vrai(Dictionary<string, object> ligne, string champ) {
            return Json.Entier(Json.Champ(ligne, champ)) != 0;
        }

        // Inserts (id <= 0, AUTO_INCREMENT) or replaces the row id with the object and the posted columns
        // (column -> posted field); answers the row's ID.
        private static string Enregistrer(Base b, IFormCollection form, long id, string objet, Dictionary<string, string> colonnes) {
            string bdd = Json.Poste(form, "nomBdd"), nomTable = Json.Poste(form, "nomTable");
            var table = b.Table(bdd, nomTable);
            var ligne = id > 0 ? table.FirstOrDefault(l => Json.IdDe(l) == id) : null;
            if (ligne == null) {
                if (id <= 0) id = b.ProchainId(bdd, nomTable);
                ligne = Json.LigneObjet(id, objet);
                table.Add(ligne);
            }
            ligne[Json.OBJET] = Json.ObjetAvecId(objet, id);
            foreach (var c in colonnes) {
                if (form.ContainsKey(c.Value)) ligne[c.Key] = Json.Entier(Json.Poste(form, c.Value));
            }
            return id.ToString();
        }

        private static string Lier(Base b, IFormCollection form, string champId, string liste, string champElement) {
            long id = Json.Entier(Json.Poste(form, champId, "-1"));
            long element = Json.Entier(Json.Poste(form, champElement, "-1"));
            var ligne = Table(b, form).FirstOrDefault(l => Json.IdDe(l) == id);
            if (ligne == null) return "Erreur: aucun element d'ID " + id + " dans " + Json.Poste(form, "nomTable");
            string objet = Json.Objet(ligne);
            var elements = new List<long>();
            string actuels = Json.Texte(Json.ChampJson(objet, liste));
            if (actuels.StartsWith("[")) elements = JsonSerializer.Deserialize<List<long>>(actuels);
            elements.Remove(element);
            if (Json.Entier(Json.Poste(form, "ajouter")) != 0) elements.Add(element);
            ligne[Json.OBJET] = Json.ModifierChamp(objet, liste, elements);
            return id.ToString();
        }
    }
}
