using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TabMotPLong : MonoBehaviour
{
    public Image back;
    public Text labelTab;
    public List<WordMotPLong> words;
    public GameObject content;
    public GameObject template;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void Awake()
    {
    }

    bool checkExist(string toCheck)
    {
        foreach (WordMotPLong current in words)
        {
            if (current.word.text == toCheck)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Duplicate words are ignored, so each word is shown and recorded in the team's motDonne only
    /// once.
    /// </summary>
    public void updateList(string toAdd, Equipe equipe)
    {
        if (!checkExist(toAdd))
        {
            GameObject loc  = Instantiate(this.template);
            WordMotPLong loc2 = loc.GetComponent<WordMotPLong>();
            loc2.init(toAdd, equipe);

            words.Add(loc2); 
            loc.transform.SetParent(content.transform);
            // The scale is reset after SetParent because reparenting under a scaled canvas can
            // change localScale.
            loc.transform.localScale = new Vector3(1, 1, 1);

            loc.SetActive(true); //cree nouveau objet cliquable en display;
            equipe.motDonne.Add(toAdd); //sert uniquement à vérifier mot non repeter et mot le plus long equipe
        }
    }

    /// <summary>
    /// Rebuilds the display from words. SetAsFirstSibling puts the most recent entries at the top.
    /// </summary>
    public void displayList()
    {
        //remove all child in the content
        foreach (Transform child in content.transform)
        {
            Destroy(child.gameObject);
        }

        foreach (WordMotPLong current in words)
        {
            GameObject loc = Instantiate(this.template);
            loc.GetComponent<WordMotPLong>().word.text = current.word.text;
            loc.transform.SetParent(content.transform);
            // Each new item is placed first, so the list appears in reverse order of words.
            loc.transform.SetAsFirstSibling();
            loc.transform.localScale = new Vector3(1, 1, 1);
            loc.SetActive(true); //cree nouveau objet cliquable en display;

        }
    }
}
