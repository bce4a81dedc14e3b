/*
 * One clickable entry in the sound library list, showing a sound's name and artist. A click first
 * goes through BibliothequeSon.verificationSiDoitEnregistrerAvant, so unsaved changes must be
 * confirmed. The editor is then started for this sound, and this entry is shown as the selected
 * one.
 */
using UnityEngine;
using UnityEngine.UI;




public class BS_afficheurSon : MonoBehaviour
{
    public Text affichageNomSon;
    public Text affichageArtisteSon;
    public GameObject flagNonSelectionne;


    private DonneeSon localDonneeSon;
    private DialogueModaleLauncher dialog;
    private BibliothequeSon scriptBibliothequeSon;


    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void init(DonneeSon inDonneeSon, BibliothequeSon inBibliothequeSon, DialogueModaleLauncher inDialog)
    {
        scriptBibliothequeSon = inBibliothequeSon;
        localDonneeSon = inDonneeSon;
        dialog = inDialog;

        affichageNomSon.text = localDonneeSon.nom;
        affichageArtisteSon.text = localDonneeSon.artiste;
        flagNonSelectionne.SetActive(false);
    }


    public void clicSurLeSon()
    {
        BibliothequeSon.verificationSiDoitEnregistrerAvant(lanceEditionDuSon, dialog);
    }


    private void lanceEditionDuSon()
    {
        StartCoroutine(scriptBibliothequeSon.editeurSon.init(localDonneeSon, scriptBibliothequeSon));
        // Order matters: every entry's non-selected flag is switched on first, then this entry's
        // flag is cleared, marking it as selected.
        scriptBibliothequeSon.marquerTousLesSonsNonSelectionnees();
        flagNonSelectionne.SetActive(false);
    }
}
