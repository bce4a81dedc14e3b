using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class BV_afficheurVideo : MonoBehaviour
{
    // UI
    public Text affichageNomVideo;
    public Text affichageAuteur;
    public GameObject flagNonSelectionne;


    // Pour gestion LISTE COMPLETE
    private DonneeVideo localDonneeVideo;

    private DialogueModaleLauncher dialog;


    private BV_BibliothequeVideo scriptBibliothequeVideo; // pour informé lorsque l'on quittet la scene

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }


    // _________________________________________________________________PUBLIC FONCTION ___________________________________________________________________________

    /// <summary>
    /// initialisation affichage video avec les info server
    /// </summary>
    /// <param name="inDonneeVideo"></param> donnée video
    /// <param name="inBibliothequeVideo"></param> informationp pcour reveneir à la bibli video
    public void init(DonneeVideo inDonneeVideo, BV_BibliothequeVideo inBibliothequeVideo, DialogueModaleLauncher inDialog)
    {
        scriptBibliothequeVideo = inBibliothequeVideo;
        localDonneeVideo = inDonneeVideo;
        dialog = inDialog;

        affichageNomVideo.text = localDonneeVideo.legende;
        affichageAuteur.text = localDonneeVideo.auteur;

        // Hidden on creation; marquerTousLesVideosNonSelectionnees turns it on for every entry
        // afterwards.
        flagNonSelectionne.SetActive(false);
    }

    /// <summary>
    /// Quand le joueur clic sur l'objet on ouvre l'editeur de la video avec les infos 
    /// </summary>
    public void clicSurLaVideo()
    {
        // Opening another video goes through the unsaved-change prompt first.
        BV_BibliothequeVideo.verificationSiDoitEnregistrerAvant(lanceEditionDelaVideo, dialog);
        
    }

    private void lanceEditionDelaVideo()
    {
        StartCoroutine(scriptBibliothequeVideo.editeurVideo.init(localDonneeVideo, scriptBibliothequeVideo));
        // All entries are marked unselected, then this one's flag is cleared, leaving only it
        // shown as selected.
        scriptBibliothequeVideo.marquerTousLesVideosNonSelectionnees();
        flagNonSelectionne.SetActive(false);
    }
}
