/*
 * Runs the team setup panel. lancer fills the team-count dropdown, adds a solo team to the shared
 * Equipe.listEquipe when it is empty, and clones one name row per saved team from a template row.
 * After a dropdown change, rows are added or destroyed until there are value + 1 of them.
 * Validation refuses any blank name, then rebuilds Equipe.listEquipe from the row texts, sets the
 * team pointer to 0 and runs the callback stored by lancer. Resetting scores clears each team's
 * score and calls lancer again with the stored limit and callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AJ_ConfigurationEquipe : MonoBehaviour
{
    public GameObject ensembleVisible;
    public Dropdown choixNbEquipe;
    public GameObject afficheurEquipe;
    public GameObject supportAfficheurEquipe;
    public GameObject boutonResetScore;
    public DialogueModaleLauncher dialog;


    /// <summary>
    /// The rows currently shown, in team order. Row 0 is the first team, and its text is swapped
    /// with the solo label when the dropdown changes.
    /// </summary>
    private List<AJ_AfficheurEquipe> listAfficheurEquipe = new List<AJ_AfficheurEquipe>();
    /// <summary>
    /// Upper bound on the number of rows and teams. lancer overwrites it, and resetScoreEquipe
    /// passes it back into lancer.
    /// </summary>
    private int nombreEquipeMax = 6;
    /// <summary>
    /// Stored by lancer and run once the names are valid. resetScoreEquipe also hands it back to
    /// lancer.
    /// </summary>
    private System.Action actionApresChoixEquipe;
    /// <summary>
    /// The name given to the default single team. clicChoixNombreEquipe compares row 0 against it
    /// to decide whether to blank the field or refill it.
    /// </summary>
    private const string nomEquipeSolo = "Sans équipe";

    // Use this for initialization
    void Awake()
    {
        // The template row stays inactive. Only its clones made in afficherUneEquipe are
        // activated.
        ensembleVisible.SetActive(false);
        afficheurEquipe.SetActive(false);
    }

    void Start()
    {

    }
    void Update()
    {
    }
    public void lancer(int inNombreMaxEquipe, System.Action inActionApresChoixEquipe, bool inSupprimerAncienneEquipe = false)
    {
        FonctionDebug.Log("config equipe lance !");
        // Rows from any earlier call are destroyed first, so calling lancer again does not stack
        // duplicates.
        supprimeAfficheursEquipes();
        nombreEquipeMax = inNombreMaxEquipe;
        actionApresChoixEquipe = inActionApresChoixEquipe;
        choixNbEquipe.ClearOptions();
        List<Dropdown.OptionData> listOption = new List<Dropdown.OptionData>();
        // Option index i means i + 1 teams, so "Aucune" is a single team. With a max of 6, the
        // options are Aucune, 2, 3, 4, 5, 6.
        listOption.Add(new Dropdown.OptionData("Aucune"));
        for (int i = 1; i < inNombreMaxEquipe; i++)
        {
            listOption.Add(new Dropdown.OptionData((i + 1).ToString()));
        }
        choixNbEquipe.AddOptions(listOption);
        if (inSupprimerAncienneEquipe)
        {
            Equipe.listEquipe = new List<Equipe>();
        }
        if(Equipe.listEquipe.Count == 0)
        {
            Equipe.listEquipe.Add(new Equipe(nomEquipeSolo));
            FonctionDebug.Log("creation equipe solo");
        }
        // Selects the option that matches the saved team count. For example, three saved teams
        // select index 2, labelled "3".
        choixNbEquipe.value = Equipe.listEquipe.Count - 1;
        // No more than nombreEquipeMax rows are created. Any saved teams beyond that are removed
        // from the shared list just below.
        for (int e = 0; e < Equipe.listEquipe.Count && e < nombreEquipeMax; e++)
        {
            afficherUneEquipe(Equipe.listEquipe[e]);
            int valeurUtileAPartirDuMoment = Equipe.listEquipe[e].score;
        }
        if(Equipe.listEquipe.Count > nombreEquipeMax)
        {
            // For example, 8 saved teams with a max of 6 remove 2 entries starting at index 6.
            Equipe.listEquipe.RemoveRange(nombreEquipeMax, Equipe.listEquipe.Count - nombreEquipeMax);
        }
        ensembleVisible.SetActive(true);

    }
    private void afficherUneEquipe(Equipe inEquipe)
    {
        // Clones the inactive template under the container, activates the clone, registers it,
        // then writes the team name into it.
        GameObject nouvelAfficheur = Instantiate(afficheurEquipe, supportAfficheurEquipe.transform);
        nouvelAfficheur.SetActive(true);
        listAfficheurEquipe.Add(nouvelAfficheur.GetComponent<AJ_AfficheurEquipe>());
        listAfficheurEquipe[listAfficheurEquipe.Count - 1].init(inEquipe);
    }
    private void supprimeAfficheursEquipes()
    {
        for (int i = 0; i < listAfficheurEquipe.Count; i++)
        {
            Destroy(listAfficheurEquipe[i].gameObject);
        }
        listAfficheurEquipe.Clear();
    }
    public void recuperationChoixEquipe()
    {
        // The shared list is replaced by new Equipe objects built only from the typed names, so
        // the earlier instances are no longer in it.
        Equipe.listEquipe = new List<Equipe>();
        for (int i = 0; i < listAfficheurEquipe.Count; i++)
        {
            Equipe.listEquipe.Add(new Equipe(listAfficheurEquipe[i].recupNomEquipe()));
        }
        ensembleVisible.SetActive(false);
    }
    public void clicChoixNombreEquipe()
    {
        // Calls made while the panel is hidden do nothing. This covers the time during lancer
        // before the panel is shown at its end.
        if (ensembleVisible.activeSelf)
        {
            // Going from one team to several clears the solo label so a real name must be typed.
            // Returning to one team with an empty first field puts the label back. Both checks
            // rely on row 0 existing.
            if (choixNbEquipe.value > 0 && listAfficheurEquipe[0].entreeNomEquipe.text == nomEquipeSolo)
            {
                listAfficheurEquipe[0].entreeNomEquipe.text = "";
            }
            else if (choixNbEquipe.value == 0 && listAfficheurEquipe[0].entreeNomEquipe.text == "")
            {
                listAfficheurEquipe[0].entreeNomEquipe.text = nomEquipeSolo;
            }
            // Removes rows from the end until the count is value + 1. For example, value 1 with 4
            // rows destroys the last 2.
            while (choixNbEquipe.value < listAfficheurEquipe.Count - 1)
            {
                Destroy(listAfficheurEquipe[listAfficheurEquipe.Count - 1].gameObject);
                listAfficheurEquipe.RemoveAt(listAfficheurEquipe.Count - 1);
            }
            // Adds blank rows until the count is value + 1. For example, value 3 with 2 rows adds
            // 2.
            while (choixNbEquipe.value > listAfficheurEquipe.Count - 1)
            {
                afficherUneEquipe(new Equipe(""));
            }
            FonctionDebug.Log("DropDown choix equipe : " + choixNbEquipe.value + "\nAfficheur equipe : " + listAfficheurEquipe.Count);
        }
    }
    public void clicValiderChoixEquipe()
    {
        if (verifEntreeEquipe())
        {
            recuperationChoixEquipe();
            // After validation, the first team in the list plays first.
            Equipe.pointeurEquipe = 0;
            actionApresChoixEquipe();
        }
        else
        {
            // The callback is empty, so the dialog only closes and the panel stays open for
            // editing.
            dialog.Open("Vous devez choisir les noms des équipes.", delegate ()
            {

            });
        }
    }
    private bool verifEntreeEquipe()
    {
        for (int i = 0; i < listAfficheurEquipe.Count; i++)
        {
            // Only an exactly empty string fails. A name made only of spaces passes.
            if (listAfficheurEquipe[i].recupNomEquipe() == "")
            {
                return false;
            }
        }
        return true;
    }
    public void clicResetScoreEquipe()
    {
        // Only the confirm callback resets. The second, empty callback just closes the dialog.
        dialog.Open("Êtes-vous sûr de vouloir effacer les scores actuelles ?", delegate ()
        {
            resetScoreEquipe();
        }, delegate ()
        {

        });
    }
    public void resetScoreEquipe()
    {
        // lancer, called below, makes the panel visible again once the rows are rebuilt.
        ensembleVisible.SetActive(false);
        for (int i = 0; i < Equipe.listEquipe.Count; i++)
        {
            Equipe.listEquipe[i].resetScore();
        }
        // No third argument is passed, so the saved teams and their names are kept.
        lancer(nombreEquipeMax, actionApresChoixEquipe);
    }
}
