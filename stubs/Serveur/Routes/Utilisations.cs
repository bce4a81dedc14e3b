// Stand-in for the remote server's usage-statistics scripts that the home screen and the games post to:
// scriptUtilisationAnimation/ajoutUtilisationBDD.php (AjouterUtilisationBDD), .../obtenirListUtilisationVsIdEtablissementBDD.php
// (LectureListUtilisationBDD) and scriptCommun/ajoutUtilisationBDDnew.php (RemonterUtilisationAnimationServeur.ecrireDansBDD).
// Rows hold objects as described at the top of Json.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Serveur {
    public class Utilisations : IRoutes {
        private const int tailleHistorique = 50;

        public void Map(WebApplication app, Base b) {
            // One usage (UtilisationAnimation) added to the table, with its establishment as a column.
            Json.MapperScript(app, b, "/scriptUtilisationAnimation/ajoutUtilisationBDD.php", form => {
                string bdd = Json.Poste(form, "nomBdd"), nomTable = Json.Poste(form, "nomTable");
                long id = b.ProchainId(bdd, nomTable);
                var ligne = Json.LigneObjet(id, null, form);
                ligne["ID_ETABLISSEMENT"] = Json.Entier(Json.Poste(form, "ID_ETABLISSEMENT"));
                b.Table(bdd, nomTable).Add(ligne);
                return "Ajout reussi";
            });

            // The usages of one establishment.
            Json.MapperScript(app, b, "/scriptUtilisationAnimation/obtenirListUtilisationVsIdEtablissementBDD.php", form => {
                long idEtablissement = Json.Entier(Json.Poste(form, "idEtablissement"));
                var lignes = b.Table(Json.Poste(form, "nomBdd"), Json.Poste(form, "nomTable"))
                    .Where(l => Json.Entier(l.TryGetValue("ID_ETABLISSEMENT", out var v) ? v : Json.Champ(l, "idEtablissement")) == idEtablissement)
                    .ToList();
                return Json.Objets(lignes, Json.Separateur(form));
            });

            // The establishment's row (ID = the establishment) holds its last usages (ListDerniereUtilisation):
            // the posted usage replaces the one of the same session (animation, user, date, start time) or is
            // added; with LIMITE_HISTORIQUE only the last 50 are kept.
            Json.MapperScript(app, b, "/scriptCommun/ajoutUtilisationBDDnew.php", form => {
                string bdd = Json.Poste(form, "nomBdd"), nomTable = Json.Poste(form, "nomTable");
                long idEtablissement = Json.Entier(Json.Poste(form, "ID"));
                JsonObject utilisation = JsonNode.Parse(Json.Poste(form, Json.OBJET, "{}")) as JsonObject;
                if (utilisation == null) return "Erreur: utilisation illisible";
                var table = b.Table(bdd, nomTable);
                var ligne = table.FirstOrDefault(l => Json.IdDe(l) == idEtablissement);
                JsonObject liste = ligne == null ? null : JsonNode.Parse(Json.Texte(ligne[Json.OBJET])) as JsonObject;
                if (liste == null) {
                    liste = new JsonObject { ["idEtablissement"] = idEtablissement, ["list50derniereUtilisation"] = new JsonArray() };
                }
                if (!(liste["list50derniereUtilisation"] is JsonArray dernieres)) {
                    dernieres = new JsonArray();
                    liste["list50derniereUtilisation"] = dernieres;
                }
                var meme = dernieres.OfType<JsonObject>().FirstOrDefault(u => MemeSession(u, utilisation));
                if (meme != null) {
                    dernieres[dernieres.IndexOf(meme)] = utilisation;
                } else {
                    dernieres.Add(utilisation);
                }
                if (Json.Entier(Json.Poste(form, "LIMITE_HISTORIQUE", "0")) == 1) {
                    while (dernieres.Count > tailleHistorique) dernieres.RemoveAt(0);
                }
                string objet = Json.ObjetAvecId(Json.EcrireValeurs(liste), idEtablissement);
                if (ligne == null) {
                    table.Add(Json.LigneObjet(idEtablissement, objet));
                } else {
                    ligne[Json.OBJET] = objet;
                }
                return "Ajout reussi";
            });
        }

        private static bool MemeSession(JsonObject a, JsonObject b) {
            foreach (var champ in new[] { "idAnimation", "idUtilisateur", "dateAnimation", "heureDebutAnimation" }) {
                if (!JsonNode.DeepEquals(a[champ], b[champ])) return false;
            }
            return true;
        }
    }
}
