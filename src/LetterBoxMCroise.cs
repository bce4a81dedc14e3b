/*
 * Sets up one cell of the on-screen crossword as a word-number index, a letter or an empty cell by
 * switching its child objects on and off. setType sets the role, setNumber and setDirection dress
 * an index cell, and setText fills a letter cell; the list view calls these while building the
 * grid and reads type afterward.
 */
using UnityEngine;
using UnityEngine.UI;

public class LetterBoxMCroise : MonoBehaviour
{
    public GameObject Fond;
    public Image imageFond;
    public Text Letter;
    public GameObject Index;
    public Image Bot;
    public Image Right;
    public Text Number;
    public letterType type;
    public Button boutonClicIndex;


    public enum letterType
    {
        INDEX,
        LETTER,
        VOID
    }

    public enum indexDir
    {
        RIGHT,
        BOT
    }

    /// <summary>
    /// Each branch only hides objects. A cell first set to INDEX and then to LETTER therefore ends
    /// with Fond, Index and Letter all hidden.
    /// </summary>
    public void setType(letterType type)
    {
        this.type = type;
        if (type == letterType.VOID)
        {
            Fond.gameObject.SetActive(false);
            Index.gameObject.SetActive(false);

        }
        else if (type == letterType.INDEX)
        {
            Fond.gameObject.SetActive(false);

        }
        else
        {
            Index.gameObject.SetActive(false);
            Letter.gameObject.SetActive(false);

        }
    }

    /// <summary>
    /// When the number has no entry in wordsInGrid, mot becomes null and the index stays clickable.
    /// Once the word is in listMotsDejaDecouverts, the index is hidden and its button disabled.
    /// </summary>
    public void setNumber(string number)
    {
        Number.text = number;
        //Si le mot existe deja, il faut bloquer la proposition de mot dans cette case
        string mot = "";
        LetterListViewMCroise.wordsInGrid.TryGetValue(number, out mot);
        if (LetterListViewMCroise.listMotsDejaDecouverts.Contains(mot))
        {
            Index.gameObject.SetActive(false);
            boutonClicIndex.interactable = false;
        }
        else
        {
            Index.gameObject.SetActive(true);
            boutonClicIndex.interactable = true;
        }
    }

    public void setDirection(indexDir direction)
    {
        if (direction == indexDir.BOT)
        {
            Right.gameObject.SetActive(false);
        }
        else
        {
            Bot.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A single space hides the background and the letter's parent. An uppercase letter stays
    /// hidden until discovered, and any other character stays visible.
    /// </summary>
    public void setText(string text)
    {
        Letter.text = text;

        if(text != " ") //Case vide
        {
            //On est pas oblige de redonner un coup de neuf au sprite si les lettres ne sont pas a decouvrir
            if ("ABCDEFGHIJKLMNOPQRSTUVWXYZ".Contains(text))
            {
                Letter.gameObject.SetActive(false);
            }
        }
        else
        {
            imageFond.gameObject.SetActive(false);
            Letter.gameObject.transform.parent.gameObject.SetActive(false);
        }       
    }
}
