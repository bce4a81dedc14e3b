/*
 * Puts a given title into the article's title input field; the optional article type is ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class EGE_AfficheurTitreArticle : MonoBehaviour
{
    public InputField affichageTitre;

    public Image affichageFondTitre;

    void Start()
    {

    }

    void Update()
    {

    }

    public void init(string inTitre, int inTypeArticle = -1)
    {
        affichageTitre.text = inTitre;
    }
}
