// Stand-in for the remote server's history script of the catalogues (scriptCatalogue/obtenirAnimationHistoriqueBDD.php:
// LectureAnimationHistoriqueBDD, read by the jukebox catalogue for "Mes créations" and by the catalogue's history):
// the animations of the table that the posted user edited. Rows hold the client's objects (Json.cs).
using System.Linq;
using Microsoft.AspNetCore.Builder;

namespace Serveur {
    public class Jukebox : IRoutes {
        public void Map(WebApplication app, Base b) {
            // The animations whose idEditeur is IdUser.
            Json.MapperScript(app, b, "/scriptCatalogue/obtenirAnimationHistoriqueBDD.php", form => {
                long utilisateur = Json.Entier(Json.Poste(form, "IdUser", "-1"));
                var lignes = b.Table(Json.Poste(form, "nomBdd"), Json.Poste(form, "nomTable"))
                    .Where(l => Json.Entier(Json.Champ(l, "idEditeur")) == utilisateur);
                return Json.Objets(lignes, Json.Separateur(form));
            });
        }
    }
}
