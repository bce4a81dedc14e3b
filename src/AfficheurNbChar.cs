using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a character count for one field, coloured by how near it is to the limit. Each instance
/// registers in a static list so all counters can be hidden at once.
/// </summary>
public class AfficheurNbChar : MonoBehaviour
{
    // listAfficheurNbChar : contient l'ensemble des afficheurs d'un article
    public static List<AfficheurNbChar> listAfficheurNbChar = new List<AfficheurNbChar>();

    // affichage
    public GameObject ensembleVisible;
    public Text affichageNbChar;

    // lien
    public EGE_AfficheurArticle scriptAfficheurArticle;

    // aspect technique
    public int nbCharParSautDeLigne;

    // Awake is called when the script instance is being loaded
    void Awake()
    {
        ensembleVisible.SetActive(false);
        // Instances are never removed from the list, so destroyed ones stay in it.
        // retirerToutAfficheurChar skips them through Unity's null check.
        listAfficheurNbChar.Add(this);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // un afficheur de nombre de char à été cliqué
    public void clicSelectMaj(InputField inInputField)
    {
        ensembleVisible.SetActive(true);
        afficherNbChar(inInputField);
    }

    private void afficherNbChar(InputField inInputField)
    {
        int nbCharText = FonctionTexte.calculNbCharAvecSautLigne(inInputField.text, nbCharParSautDeLigne);
        // Without a linked article, the field's own characterLimit is the maximum and the text
        // stays white.
        if(scriptAfficheurArticle != null)
        {
            affichageNbChar.text = nbCharText + "\n/ " + scriptAfficheurArticle.limitTexte[2];
        }
        else
        {
            affichageNbChar.text = nbCharText + "\n/ " + inInputField.characterLimit;
        }
        affichageNbChar.color = Color.white;

        if (scriptAfficheurArticle != null)
        {
            // Above limitTexte[2] is red, from [1] orange, from [0] yellow, otherwise white. With
            // limits {800, 900, 1000}: 850 is yellow, 950 orange, 1001 red.
            if (nbCharText > scriptAfficheurArticle.limitTexte[2])
            {
                affichageNbChar.color = Color.red;
            }
            else
            {
                // proche de la limite on met le texte en orange
                if (nbCharText >= scriptAfficheurArticle.limitTexte[1])
                {
                    Color orange = new Color(1f, 0.65f, 0.019f, 1f);
                    affichageNbChar.color = orange;
                }
                else
                {
                    if (nbCharText >= scriptAfficheurArticle.limitTexte[0])
                    {
                        affichageNbChar.color = Color.yellow;
                    }
                }
            }
        }

    }

    public void clicFinEdition()
    {
        ensembleVisible.SetActive(false);
    }

    // retire tous les afficheurs de nombre de char actif
    public static void retirerToutAfficheurChar()
    {
        for(int i = 0; i < listAfficheurNbChar.Count; i++)
        {
            if(listAfficheurNbChar[i] != null)
            {
                listAfficheurNbChar[i].ensembleVisible.SetActive(false);
            }
        }
    }
}
