// Stand-in for the remote server's theme moderation scripts (scriptOutilModeration/modererThemeBDD.php:
// ModererTheme; ajouterRetirerThemeEnfantBDD.php: AjouterRetirerThemeEnfant). Themes are rows holding a
// ThemeEnLigne (Json.cs): a theme keeps its children's IDs in lienThemesEnfants, and a moderated theme has
// a_ete_modere set and ID_Moderateur naming the moderator.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Serveur {
    public class ModerationContenu : IRoutes {
        public void Map(WebApplication app, Base b) {
            // The theme IDthemeAmoderer marked moderated by IDmoderateur; answers its ID.
            Json.MapperScript(app, b, "/scriptOutilModeration/modererThemeBDD.php", form => {
                long id = Json.Entier(Json.Poste(form, "IDthemeAmoderer", "-1"));
                var ligne = Theme(b, form, id);
                if (ligne == null) return "Erreur: aucun theme d'ID " + id;
                Moderer(ligne, form);
                return id.ToString();
            });

            // IDthemeEnfant added to (ajouter 1) or removed from the children of IDthemeAmodifier, which is
            // then moderated by IDmoderateur; answers IDthemeAmodifier.
            Json.MapperScript(app, b, "/scriptOutilModeration/ajouterRetirerThemeEnfantBDD.php", form => {
                long id = Json.Entier(Json.Poste(form, "IDthemeAmodifier", "-1"));
                long enfant = Json.Entier(Json.Poste(form, "IDthemeEnfant", "-1"));
                var ligne = Theme(b, form, id);
                if (ligne == null) return "Erreur: aucun theme d'ID " + id;
                string objet = Json.Objet(ligne);
                var enfants = new List<long>();
                string actuels = Json.Texte(Json.ChampJson(objet, "lienThemesEnfants"));
                if (actuels.StartsWith("[")) enfants = JsonSerializer.Deserialize<List<long>>(actuels);
                enfants.Remove(enfant);
                if (Json.Entier(Json.Poste(form, "ajouter")) != 0) enfants.Add(enfant);
                ligne[Json.OBJET] = Json.ModifierChamp(objet, "lienThemesEnfants", enfants);
                Moderer(ligne, form);
                return id.ToString();
            });
        }

        private static Dictionary<string, object> Theme(Base b, IFormCollection form, long id) {
            return b.Table(Json.Poste(form, "nomBdd"), Json.Poste(form, "nomTable")).FirstOrDefault(l => Json.IdDe(l) == id);
        }

        private static void Moderer(Dictionary<string, object> ligne, IFormCollection form) {
            string objet = Json.ModifierChamp(Json.Objet(ligne), "a_ete_modere", true);
            ligne[Json.OBJET] = Json.ModifierChamp(objet, "ID_Moderateur", Json.Entier(Json.Poste(form, "IDmoderateur")));
        }
    }
}
