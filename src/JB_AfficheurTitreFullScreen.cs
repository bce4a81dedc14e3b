/*
 * Fills a full-screen panel with a jukebox track's name, artists, year and image. init shows the
 * panel at once, writes the texts and puts the playlist image in place. If the track has its own
 * image, init loads it through a temporary ChargementImage component and falls back to the
 * playlist image when loading leaves no sprite.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Titre du jukebox en plein ecran : nom, artistes, annee et image (celle du titre, sinon celle de
/// la playlist). Le son est joue par l'ecran qui l'ouvre.
/// </summary>
public class JB_AfficheurTitreFullScreen : MonoBehaviour
{
    public GameObject ensembleVisible;
    public Text affichageNom;
    public Text affichageArtiste;
    public Image affichageImage;
    public Text affichageAnnee;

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

    public IEnumerator init(QuestionEnLigne inTitre, Sprite inImagePlaylist)
    {
        ensembleVisible.SetActive(true);
        affichageNom.text = "Titre :\n" + inTitre.question[0].texte;
        affichageArtiste.text = "Artiste :\n" + inTitre.recupArtisteTitre();
        // The year line stays empty when the track's date is not a chosen date.
        if (DateFiltre.verifDateChoisi(inTitre.date))
        {
            affichageAnnee.text = "Année: " + inTitre.date.annee.ToString();
        }
        else
        {
            affichageAnnee.text = "";
        }

        // Set before loading, so the playlist image shows while the track image is still loading.
        affichageImage.sprite = inImagePlaylist;
        if (inTitre.question[0].imageDispo())
        {
            ChargementImage scriptChargementImage = gameObject.AddComponent<ChargementImage>();
            yield return StartCoroutine(scriptChargementImage.chargementImageQuestion(inTitre.question[0], affichageImage));
            Destroy(scriptChargementImage);
            if (affichageImage.sprite == null)
            {
                affichageImage.sprite = inImagePlaylist;
            }
        }
    }

    public void clicFermer()
    {
        ensembleVisible.SetActive(false);
    }
}
