/*
 * Shows one sequence's name, question count, time proportion, difficulty choice and re-edit count
 * in child text objects. It also lets the user open the sequence for editing, or add or remove its
 * ID in the form being edited. majSequence must run first, since the other methods read the
 * sequence it stores.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Ef_AfficheurSequence : MonoBehaviour
{
    private Sequence sequence;
    public InputField nom, nbQuestion, proportion, difficulte, nbReedition;
    void Awake()
    {

    }
    // Start is called before the first frame update
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {

    }
    public void majSequence(Sequence inSequence)
    {
        sequence = inSequence;
        // Each child must exist under this object with exactly this name.
        Affichage.texteSurObjet(transform.Find("Nom").gameObject, inSequence.nomDefaut);
        Affichage.texteSurObjet(transform.Find("NbQuestion").gameObject, inSequence.nbQuestion.ToString());
        Affichage.texteSurObjet(transform.Find("Proportion").gameObject, inSequence.proportionTempsJeu.ToString());
        Affichage.texteSurObjet(transform.Find("Difficulte").gameObject, inSequence.choixDifficulte.ToString());
        Affichage.texteSurObjet(transform.Find("NbReedition").gameObject, inSequence.nbReedition.ToString());
    }
    public void editerLaSequence()
    {
        // Both clones are stored before the scene loads, so the editor scene can read them from
        // InfoEF.
        InfoEF.sequenceBase = FonctionGeneral.Clone(sequence);
        InfoEF.sequenceEnEdition = FonctionGeneral.Clone(sequence);
        SceneControllerLauncher.loadByName("Ef_EditeurSequenceDebut");
    }
    public void ajouterSequenceFormulaire()
    {
        // List.Add does not check for an existing entry, so repeated clicks add the same ID again.
        InfoEF.formulaireEnEdition.listSequence.Add(sequence.ID);
        FonctionDebug.Log("Séquence ajoutée.");
    }
    public void supprimerSequenceFormulaire()
    {
        // List.Remove deletes only the first matching ID, and this display is then destroyed.
        InfoEF.formulaireEnEdition.listSequence.Remove(sequence.ID);
        Destroy(gameObject);
    }
}
