/*
 * Runs one tile in the new-entries row. initTexte fills the title and artist text from the
 * QuestionEnLigne and clears the sprite. afficherImage loads the picture once, through a
 * ChargementImage component added at runtime. clicSurTitre starts lecturePlaylist.init with the
 * entry and whatever sprite is currently shown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class JB_AfficheurTitreNouveauTitre : MonoBehaviour
{
    public Text textTitre;
    public Text texteArtiste;
    public Image imageTitre;
    public QuestionEnLigne localTitre;
    public ModeProJukeBox lecturePlaylist;
    /// <summary>
    /// Set at the start of the first afficherImage call and never reset, so later calls do nothing
    /// even if that load produced no sprite.
    /// </summary>
    public bool imageAfficherOuEnCoursAffichage = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void initTexte(QuestionEnLigne inTitre)
    {
        localTitre = inTitre;
        textTitre.text = inTitre.question[0].texte;
        texteArtiste.text = inTitre.recupArtisteTitre();
        // Until afficherImage has filled it, a click passes a null sprite to lecturePlaylist.init.
        imageTitre.sprite = null;
    }

    public IEnumerator afficherImage()
    {
        if (!imageAfficherOuEnCoursAffichage)
        {
            imageAfficherOuEnCoursAffichage = true;
            // A new ChargementImage component is added on each load; the flag above keeps this to
            // one per tile.
            ChargementImage chargementImageToThis = gameObject.AddComponent<ChargementImage>();
            yield return StartCoroutine(chargementImageToThis.chargementImageQuestion(localTitre.question[0], imageTitre));
        }
    }

    public void clicSurTitre()
    {
        StartCoroutine(lecturePlaylist.init(localTitre,true, imageTitre.sprite));
    }
}
