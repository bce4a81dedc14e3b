/*
 * Shows an enlarged, full-screen copy of a tile. The panel is hidden in Awake and appears only
 * when affiche is called. affiche copies the sprite and both text variants from the given
 * AfficheurBlocImageSon and keeps visible only the variant that matches whether a sprite exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class AffichageTuileAvantApresPleinEcran : MonoBehaviour
{
    public GameObject ensembleVisible;
    public Text texteSansImage;
    public Text texteAvecImage;
    public Image image;
    public Text date;
    public GA_AffichageImageAvecBoutArrondi affichageBoutArrondiImage;

    void Awake()
    {
        ensembleVisible.SetActive(false);
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void affiche(AfficheurBlocImageSon inAfficheurBloc, string inTexteDate)
    {
        // The click is recorded before anything is shown, including when the source block has no
        // sprite.
        ReponseDonnee.memoCliqueImage();

        ensembleVisible.SetActive(true);
        image.sprite = inAfficheurBloc.image.sprite;
        texteSansImage.text = FonctionTexte.recupTexteAvecEspaceInsecable(inAfficheurBloc.textSansImage.text);
        texteAvecImage.text = FonctionTexte.recupTexteAvecEspaceInsecable(inAfficheurBloc.textAvecImage.text);

        // With no sprite, the text-only label is used. Otherwise the label laid out beside the
        // image is used, and the rounded mask, if assigned, is rescaled to the new sprite.
        if (image.sprite == null)
        {
            texteSansImage.gameObject.SetActive(true);
            texteAvecImage.gameObject.SetActive(false);
        }
        else
        {
            texteSansImage.gameObject.SetActive(false);
            texteAvecImage.gameObject.SetActive(true);
            if (affichageBoutArrondiImage != null)
            {
                affichageBoutArrondiImage.scaleMaskToSprite();
            }
        }

        date.text = inTexteDate;
    }
}
