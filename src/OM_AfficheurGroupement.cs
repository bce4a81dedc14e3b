/*
 * Displays one group in a list and reacts to a click on it. init fills the labels from the group's
 * name, establishment count, user level and any hour package, and sets the "paid" and "used"
 * flags. A click either moves the establishment under moderation into this group after
 * confirmation, or opens the group moderation scene for this group. The move saves the
 * establishment, then its previous group, then this group, and finally loads the establishment
 * moderation scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class OM_AfficheurGroupement : MonoBehaviour {
    public Text
        afficherNomGroupement,
        afficheurNbEtablissement,
        afficheurNiveauUtilisateur,
        afficheurDetail;
    public GameObject
        flagGroupementPayant,
        flagGroupementUtilise;

    Groupement localGroupement;
    DialogueModaleLauncher dialog;
    Mc_AjoutModifEtablissementBDD ajoutModifEtablissementBDD;
    Mc_AjoutModifGroupementBDD ajoutModifGroupementBDD;
    void Awake() {

    }
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Must run before any click, because it stores the dialog and the group that the click
    /// handlers use.
    /// </summary>
    public void init(Groupement inGroupement, DialogueModaleLauncher inDialog) {
        dialog = inDialog;
        localGroupement = inGroupement;
        afficherNomGroupement.text = inGroupement.nom;
        afficheurNiveauUtilisateur.text = "Nv utilisateur : " + inGroupement.facturation.nouveauNiveauUtilisateur.ToString();
        afficheurNbEtablissement.text = inGroupement.listIdEtablissement.Count.ToString() + " établissements";
        afficheurDetail.text = "-";
        afficheurDetail.color = Color.black;
        // A negative remaining balance is shown as an overrun with the sign flipped, so -2.5
        // appears as a 2.5-hour overrun. Anything below 30 hours, including every overrun, turns
        // the text red.
        if (inGroupement.facturation.forfaitHeure) {
            float localHeureRestante = OM_LectureNBHeureUilisation.recupNbHeureRestanteGroupement(localGroupement);
            if (localHeureRestante >= 0) {
                afficheurDetail.text = "Forfait : " + FonctionTexte.recupFloat2ChiffresApresVirgule(localHeureRestante) + " heures restantes";
            } else {
                afficheurDetail.text = "Forfait : dépassement " + FonctionTexte.recupFloat2ChiffresApresVirgule(-localHeureRestante) + " heures !!!";
            }
            if (localHeureRestante < 30) {
                afficheurDetail.color = Color.red;
            }
        }

        // A positive user level shows only the paid flag; otherwise the used flag shows when the
        // user lookup for the group's ID returns at least one user.
        if (inGroupement.facturation.nouveauNiveauUtilisateur > 0) {
            flagGroupementPayant.SetActive(true);
            flagGroupementUtilise.SetActive(false);
        } else {
            flagGroupementPayant.SetActive(false);
            if (Utilisateur.recupListUtilisateurEtablissement(inGroupement.ID).Count > 0) {
                flagGroupementUtilise.SetActive(true);
            } else {
                flagGroupementUtilise.SetActive(false);
            }
        }
    }

    public void clicModererGroupement() {
        // The confirmation path is taken only when an establishment is being moderated, the group
        // is not, and that establishment is set; every other case opens group moderation.
        if (!InfoOM.moderationGroupement && InfoOM.moderationEtablissement && InfoOM.etablissementEnModeration != null) {
            dialog.Open(InfoOM.etablissementEnModeration.raisonSocial + " va faire partie du groupement " + localGroupement.nom,
                () => {
                    StartCoroutine(modifierLeGroupementDeEtablissement());
                }, "Confirmer", () => { }, "Annuler");
        } else {
            InfoOM.groupementEnModeration = localGroupement;
            SceneControllerLauncher.loadByName("OM_ModerationGroupement");
        }
    }

    /// <summary>
    /// A frame is yielded before and after opening the dialog so the message is drawn before the
    /// writes. When the establishment is already in this group, nothing is written and only the
    /// scene changes.
    /// </summary>
    IEnumerator modifierLeGroupementDeEtablissement() {
        yield return 0;
        dialog.Open("Changement de groupement en cours...");
        yield return 0;
        if (localGroupement.ID != InfoOM.etablissementEnModeration.idGroupementJuridique) {
            ajoutModifEtablissementBDD = gameObject.AddComponent<Mc_AjoutModifEtablissementBDD>();
            ajoutModifGroupementBDD = gameObject.AddComponent<Mc_AjoutModifGroupementBDD>();
            // The previous group must be looked up before the establishment's group ID is
            // overwritten on the next line.
            Groupement localAncienGroupement = Groupement.recupGroupementPrecharge(InfoOM.etablissementEnModeration.idGroupementJuridique);
            InfoOM.etablissementEnModeration.idGroupementJuridique = localGroupement.ID;
            yield return StartCoroutine(ajoutModifEtablissementBDD.envoyerAjoutModifEtablissementBDD(InfoOM.etablissementEnModeration, "etablissement"));

            // When the previous group was not preloaded, the lookup returns null and removing the
            // establishment from it is skipped.
            if (localAncienGroupement != null) {
                localAncienGroupement.listIdEtablissement.Remove(InfoOM.etablissementEnModeration.ID);
                yield return StartCoroutine(ajoutModifGroupementBDD.envoyerAjoutModifEtablissementBDD(localAncienGroupement, "groupement"));
            }
            // The Contains check stops the ID from being added twice and skips a needless write of
            // this group.
            if (!localGroupement.listIdEtablissement.Contains(InfoOM.etablissementEnModeration.ID)) {
                localGroupement.listIdEtablissement.Add(InfoOM.etablissementEnModeration.ID);
                yield return StartCoroutine(ajoutModifGroupementBDD.envoyerAjoutModifEtablissementBDD(localGroupement, "groupement"));
            }
        }
        SceneControllerLauncher.loadByName("OM_ModerationEtablissment");
    }
}
