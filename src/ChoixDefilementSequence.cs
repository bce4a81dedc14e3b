/*
 * A carousel of the sequences of an animation under construction. It shows the selected sequence
 * and its neighbours as text, with buttons to step through, duplicate, delete or rename a
 * sequence. init keeps the caller's list by reference, so inserts and removals made here change
 * that list. InfoPCA.pointerSequenceEnEdition is the shared index of the sequence being edited;
 * duplication and deletion work from it and then set choix to it. After each change of selection
 * or of the list, animationEnCreation.changementSequence is called so the rest of the editor
 * follows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;

public class ChoixDefilementSequence : MonoBehaviour
{
    private List<SequenceAutomate> listObjetDefilement = new List<SequenceAutomate>(); // contient la liste des boites d'accueil du jukeBox

    public Text textDescription; // texte du groupe : description de ce qu'il y a dessus

    /// <summary>
    /// Slot i shows sequence choix - 1 + i, so the selected sequence sits in the second slot, after
    /// its predecessor.
    /// </summary>
    public AfficheTextImage[] textImageAffichees; // les 5 textes  qui défilent
    public GameObject boutonSuivant; // bouton pour aller vers la droite
    public GameObject boutonPrecedant; // bouton pour aller vers la gauche
    public GameObject boutonDupliquer; // bouton pour dupliquer une séquence
    public GameObject boutonSupprimerSequence; // bouton pour supprimer une séquence
    public PCA_EditerSequence editeurSequence; // script pour modifier une séquence faite à partir d'un formulaire
    public RechercherImagePC rechercheImage;
    private int choix; // position du capteur actuellement
    private PCA_AffichageAnimationEnCreation animationEnCreation;


    // Start is called before the first frame update
    private void Awake()
    {
        boutonSuivant.SetActive(false);
        boutonPrecedant.SetActive(false);
        boutonDupliquer.SetActive(false);
    }
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    { }

    public void init(PCA_AffichageAnimationEnCreation inAnimationEnCreation, List<SequenceAutomate> inListSequence, int inChoix)
    {
        choix = inChoix;
        animationEnCreation = inAnimationEnCreation;
        listObjetDefilement.Clear();
        // The caller's list is kept by reference, so duplicates and deletions made here show up in
        // it too.
        listObjetDefilement = inListSequence;
        afficherDefilement();
    }

    private void dupliquerSequence()
    {
        // The copy goes right after the sequence being edited. With pointer 2 and five sequences,
        // the pointer becomes 3 and a sequence built from InfoPCA.recupSequenceFormulaire(3) is
        // inserted there; at the end of the list it is appended instead.
        InfoPCA.pointerSequenceEnEdition++;
        if (InfoPCA.pointerSequenceEnEdition < listObjetDefilement.Count)
        {
            listObjetDefilement.Insert(InfoPCA.pointerSequenceEnEdition, new SequenceAutomate(InfoPCA.recupSequenceFormulaire(InfoPCA.pointerSequenceEnEdition)));
        }
        else
        {
            listObjetDefilement.Add(new SequenceAutomate(InfoPCA.recupSequenceFormulaire(InfoPCA.pointerSequenceEnEdition)));
        }
        // The copy is tagged with the shared duplicate description, which afficherDefilement
        // checks to offer its deletion.
        listObjetDefilement[InfoPCA.pointerSequenceEnEdition].description = InfoPCA.descriptionSequenceDupliquee;
        choix = InfoPCA.pointerSequenceEnEdition;
        afficherDefilement();
        animationEnCreation.changementSequence();
    }

    private void supprimerSequence()
    {
        // The form's sequence list loses its entry only when that entry is optional. The pointer
        // then steps back if it fell past the end; deleting the last of four sequences moves it
        // from 3 to 2.
        listObjetDefilement.RemoveAt(InfoPCA.pointerSequenceEnEdition);
        if(InfoPCA.pointerSequenceEnEdition < InfoPCA.listSequenceFormChoisi.Count && InfoPCA.listSequenceFormChoisi[InfoPCA.pointerSequenceEnEdition].facultatif == true)
        {
            InfoPCA.listSequenceFormChoisi.RemoveAt(InfoPCA.pointerSequenceEnEdition);
        }
        if (InfoPCA.pointerSequenceEnEdition >= listObjetDefilement.Count)
        {
            InfoPCA.pointerSequenceEnEdition--;
        }
        choix = InfoPCA.pointerSequenceEnEdition;
        afficherDefilement();
        animationEnCreation.changementSequence();
    }

    public int recupChoix() { return choix; }

    // affiche 5 objet à l'écran, celui du milieu est forcément èelui actuellement sélectionné
    private void afficherDefilement()
    {
        // Example: with choix = 0, debut is -1, so the first slot is hidden and the selected
        // sequence shows in the second.
        int debut = choix - 1;

        for (int i = 0; i < textImageAffichees.Length; i++)
        {
            if (debut + i >= 0 && debut + i < listObjetDefilement.Count)
            {
                textImageAffichees[i].afficher(listObjetDefilement[debut + i].nom);
                textImageAffichees[i].gameObject.SetActive(true);
            }
            else
            {
                textImageAffichees[i].gameObject.SetActive(false);
            }
        }

        textDescription.gameObject.SetActive(false);

        if (choix <= 0)
        {
            boutonPrecedant.SetActive(false);
        }
        else
        {
            boutonPrecedant.SetActive(true);
        }
        if (choix >= listObjetDefilement.Count - 1)
        {
            boutonSuivant.SetActive(false);
        }
        else
        {
            boutonSuivant.SetActive(true);
        }

        // affiche le bouton de duplication si la séquence est ré-editable
        if (InfoPCA.recupSequenceFormulaire(choix).nbReedition > 0)
        {
            boutonDupliquer.SetActive(true);
        }
        else
        {
            boutonDupliquer.SetActive(false);
        }

        // Deletion is offered for a duplicate (its description equals
        // InfoPCA.descriptionSequenceDupliquee) or for a sequence whose form entry is optional.
        // The && binds before the ||, so the index check guards only the duplicate test.
        if (choix < InfoPCA.animationEnCoursDeCreation.listSequences.Count && InfoPCA.animationEnCoursDeCreation.listSequences[choix].description == InfoPCA.descriptionSequenceDupliquee ||
            InfoPCA.recupSequenceFormulaire(choix).facultatif == true)
        {
            boutonSupprimerSequence.SetActive(true);
        }
        else
        {
            boutonSupprimerSequence.SetActive(false);
        }
    }

    public void clicSuivant()
    {
        if (choix < listObjetDefilement.Count - 1)
        {
            choix += 1;
        }
        afficherDefilement();
        afficherDescription();
        animationEnCreation.changementSequence();
    }

    public void clicPrecedant()
    {
        if (choix > 0)
        {
            choix -= 1;
        }
        afficherDefilement();
        afficherDescription();
        animationEnCreation.changementSequence();
    }

    /// <summary>
    /// The editor opens only when the form sequence at the shared edit pointer allows choosing a
    /// name; the sequence handed over is the one at choix.
    /// </summary>
    public void clicSequence()
    {
        // modifier le nom de la séquence grâce à l'écran d'édition
        if (InfoPCA.recupSequenceFormulaire(InfoPCA.pointerSequenceEnEdition).choixDuNom == true)
        {
            editeurSequence.init(listObjetDefilement[choix]);
        }
    }

    public void afficherDescription()
    {
        // Skips an index past the end of the list before reading the description.
        if (choix < listObjetDefilement.Count)
        {
            textDescription.text = listObjetDefilement[choix].description;
            textDescription.gameObject.SetActive(false);
        }
    }

    public void retirerDescription()
    {
        textDescription.gameObject.SetActive(false);
    }

    public void clicDupliquerSequence()
    {
        dupliquerSequence();
    }

    public void clicSupprimerSequence()
    {
        supprimerSequence();
    }
}
