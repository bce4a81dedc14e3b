// Stand-in for the remote server's ticket scripts (scriptOutilModeration/lireTicketBDD.php,
// ajoutModifTicketBDD.php) that LectureListTicketBDD and AjoutModifierTicketBDD post to: tickets are
// rows of Table(nomBdd, nomTable) holding the Ticket object (see Json.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Serveur {
    public class Tickets : IRoutes {
        // Posted filter -> the Ticket field it compares; -1 means no filter.
        private static readonly (string poste, string champ)[] filtres = {
            ("IdUtilisateur", "idUtilisateur"),
            ("IdEtablissement", "idEtablissement"),
            ("IdGroupement", "idGroupement"),
            ("IdContactPelradex", "idContactPelradex"),
            ("idTypeTicket", "idTypeTicket"),
            ("Ferme", "ferme"),
            ("PrivePelradex", "privePelradex"),
        };

        public void Map(WebApplication app, Base b) {
            // The tickets matching every given filter, joined by the posted separator.
            Json.MapperScript(app, b, "/scriptOutilModeration/lireTicketBDD.php", form => {
                IEnumerable<Dictionary<string, object>> lignes = b.Table(Json.Poste(form, "nomBdd"), Json.Poste(form, "nomTable"));
                foreach (var (poste, champ) in filtres) {
                    long valeur = Json.Entier(Json.Poste(form, poste, "-1"));
                    if (valeur == -1) continue;
                    lignes = lignes.Where(l => Json.Entier(Json.Champ(l, champ)) == valeur).ToList();
                }
                return Json.Objets(lignes.ToList(), Json.Separateur(form));
            });

            // Insert (ID -1) or update of a ticket; NB_JOUR_ECHEANCE > 0 sets its due date that many
            // days from today. Answers the ticket's ID.
            Json.MapperScript(app, b, "/scriptOutilModeration/ajoutModifTicketBDD.php", form => {
                string bdd = Json.Poste(form, "nomBdd"), nomTable = Json.Poste(form, "nomTable");
                var table = b.Table(bdd, nomTable);
                string objet = Json.Poste(form, Json.OBJET, "{}");
                long jours = Json.Entier(Json.Poste(form, "NB_JOUR_ECHEANCE", "0"));
                if (jours > 0) {
                    DateTime echeance = DateTime.Now.Date.AddDays(jours);
                    objet = Json.ModifierChamp(objet, "dateEcheance.jour", (long)echeance.Day);
                    objet = Json.ModifierChamp(objet, "dateEcheance.mois", (long)echeance.Month);
                    objet = Json.ModifierChamp(objet, "dateEcheance.annee", (long)echeance.Year);
                }
                long id = Json.Entier(Json.Poste(form, "ID", "-1"));
                var ligne = id > 0 ? table.FirstOrDefault(l => Json.IdDe(l) == id) : null;
                if (ligne != null) {
                    ligne[Json.OBJET] = Json.ObjetAvecId(objet, id);
                    return id.ToString();
                }
                if (id <= 0) id = b.ProchainId(bdd, nomTable);
                table.Add(Json.LigneObjet(id, Json.ObjetAvecId(objet, id)));
                return id.ToString();
            });
        }
    }
}
