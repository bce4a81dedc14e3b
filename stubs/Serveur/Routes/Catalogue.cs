// Stand-in for the remote server's catalogue scripts (scriptCatalogue/*.php: LectureAnimationCatalogueBDD,
// LectureListCommentaireNoteBDD, AjoutModifierCommentaireNoteBDD, ModifierNoteAnimationBDD), the users' comment
// read (scriptOutilModeration/lireCommentaireVsListIdUserBDD.php: LectureListCommentaireVsListIdUserBDD) and the
// referral mails (scriptEnvoiMail/EnvoiDemandeParrainage*.php: envoyerEmailBDD), recorded with Base.EnregistrerMail.
// Animations are rows of anim_automate and comments rows of note_commentaire holding the client's objects (Json.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Serveur {
    public class Catalogue : IRoutes {
        public void Map(WebApplication app, Base b) {
            // The animations whose public / active / moderated flags are the posted ones; with a group
            // (IdGroupement > 0), also that group's active animations with the posted moderation flag.
            Json.MapperScript(app, b, "/scriptCatalogue/obtenirAnimationCatalogueGroupementBDD.php", form => {
                bool animPublic = Json.Entier(Json.Poste(form, "public")) != 0;
                bool actif = Json.Entier(Json.Poste(form, "active")) != 0;
                bool moderee = Json.Entier(Json.Poste(form, "moderee")) != 0;
                long groupement = Json.Entier(Json.Poste(form, "IdGroupement", "-1"));
                var lignes = Table(b, form).Where(l => Vrai(l, "actif") == actif && Vrai(l, "estModeree") == moderee
                    && (Vrai(l, "animPublic") == animPublic || (groupement > 0 && Json.Entier(Json.Champ(l, "idGroupement")) == groupement)));
                return Json.Objets(lignes, Json.Separateur(form));
            });

            // The comments of an animation (IdAnimation), of one author too when IdEditeur is not -1.
            Json.MapperScript(app, b, "/scriptCatalogue/lireCommentaireNoteVsId.php", form => {
                long animation = Json.Entier(Json.Poste(form, "IdAnimation", "-1"));
                long editeur = Json.Entier(Json.Poste(form, "IdEditeur", "-1"));
                var lignes = Table(b, form).Where(l => (animation == -1 || Json.Entier(Json.Champ(l, "idAnimation")) == animation)
                    && (editeur == -1 || Json.Entier(Json.Champ(l, "idEditeur")) == editeur));
                return Json.Objets(lignes, Json.Separateur(form));
            });

            // The comments written by the users of listIDUser.
            Json.MapperScript(app, b, "/scriptOutilModeration/lireCommentaireVsListIdUserBDD.php", form => {
                var utilisateurs = Json.Liste(Json.Poste(form, "listIDUser"), Json.Separateur(form));
                var lignes = Table(b, form).Where(l => utilisateurs.Any(u => Json.Egal(Json.Champ(l, "idEditeur"), u)));
                return Json.Objets(lignes, Json.Separateur(form));
            });

            // A comment and note: inserted when ID is -1, else the row ID replaced; answers its ID.
            Json.MapperScript(app, b, "/scriptCatalogue/ajoutmodifCommentaireNote.php", form => {
                string bdd = Json.Poste(form, "nomBdd"), nomTable = Json.Poste(form, "nomTable");
                long id = Json.Entier(Json.Poste(form, "ID", "-1"));
                var table = b.Table(bdd, nomTable);
                var ligne = id > 0 ? table.FirstOrDefault(l => Json.IdDe(l) == id) : null;
                if (ligne == null) {
                    if (id <= 0) id = b.ProchainId(bdd, nomTable);
                    ligne = Json.LigneObjet(id, null, form);
                    table.Add(ligne);
                }
                Json.MettreAJour(ligne, form);
                ligne[Json.OBJET] = Json.ObjetAvecId(Json.Texte(ligne[Json.OBJET]), id);
                ligne["ID_EDITEUR"] = Json.Entier(Json.Poste(form, "ID_EDITEUR"));
                ligne["ID_ANIMATION"] = Json.Entier(Json.Poste(form, "ID_ANIMATION"));
                ligne["NOTE"] = Json.Entier(Json.Poste(form, "NOTE", "-1"));
                return id.ToString();
            });

            // An animation's global note after one note changed from PREV_NOTE to NOUVELLE_NOTE (-1: none):
            // the row keeps the count and sum of its notes, noteGlobale is their mean (-1 without notes).
            Json.MapperScript(app, b, "/scriptCatalogue/modifNoteAnimation.php", form => {
                long id = Json.Entier(Json.Poste(form, "ID"));
                var ligne = Table(b, form).FirstOrDefault(l => Json.IdDe(l) == id);
                if (ligne == null) return "Erreur: aucune animation d'ID " + id;
                long avant = Json.Entier(Json.Poste(form, "PREV_NOTE", "-1")), apres = Json.Entier(Json.Poste(form, "NOUVELLE_NOTE", "-1"));
                long nb = Json.Entier(ligne.GetValueOrDefault("NB_NOTE")), somme = Json.Entier(ligne.GetValueOrDefault("SOMME_NOTE"));
                if (avant != -1) { nb--; somme -= avant; }
                if (apres != -1) { nb++; somme += apres; }
                ligne["NB_NOTE"] = nb;
                ligne["SOMME_NOTE"] = somme;
                double note = nb > 0 ? (double)somme / nb : -1;
                ligne[Json.OBJET] = Json.ModifierChamp(Json.Objet(ligne), "noteGlobale", note);
                return "MAJ reussi!";
            });

            // Referral mails to the referred person, naming the sponsor, the establishments and the code.
            Parrainage(app, b, "/scriptEnvoiMail/EnvoiDemandeParrainageParMailBDD.php", "l'application");
            Parrainage(app, b, "/scriptEnvoiMail/EnvoiDemandeParrainageDefiParMailBDD.php", "les défis");
        }

        private static void Parrainage(WebApplication app, Base b, string chemin, string objet) {
            Json.MapperScript(app, b, chemin, form => {
                string email = Json.Poste(form, "EMAIL_FILLEUL").Trim();
                if (!email.Contains("@")) return "Erreur: email du filleul invalide";
                string corps = "Bonjour " + Json.Poste(form, "NOM_PRENOM_FILLEUL") + " (" + Json.Poste(form, "ETABLISSEMENT_FILLEUL") + ", "
                    + Json.Poste(form, "VILLE_ETABLISSEMENT_FILLEUL") + "),\n" + Json.Poste(form, "NOM_PARRAIN") + " (" + Json.Poste(form, "ETABLISSEMENT_PARRAIN")
                    + ", " + Json.Poste(form, "EMAIL_PARRAIN") + ") vous recommande " + objet + ".\nCode de parrainage : " + Json.Poste(form, "CODE_PARRAINAGE");
                b.EnregistrerMail(email, "Parrainage : " + objet, corps);
                return "Email envoye";
            });
        }

        private static List<Dictionary<string, object>> Table(Base b, IFormCollection form) {
            return b.Table(Json.Poste(form, "nomBdd"), Json.Poste(form, "nomTable"));
        }

        // A boolean field of the row's object (true / 1).
        private static bool Vrai(Dictionary<string, object> ligne, string champ) {
            return Json.Entier(Json.Champ(ligne, champ)) != 0;
        }
    }
}
