/*
 * Panel that keeps a TabMotPLong's word list in step with its displayed rows, and copies the words
 * into InfoMotPLong's shared lists when saving.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TabContentsMotPLong : MonoBehaviour
{
    public TabMotPLong tab;
    public int selected;
    public InputField wordToAdd;
    public Color activeTabColor;
    public Color inactiveTabColor;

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

    /// <summary>
    /// Removes the first list entry whose text equals the clicked word, breaking at once because
    /// changing a list during foreach throws. The clicked object is then destroyed even if no entry
    /// matched.
    /// </summary>
    public void onRemove(WordMotPLong toRemove)
    {
        foreach (WordMotPLong current in tab.words)
        {
            if (current.word.text == toRemove.word.text)
            {
                tab.words.Remove(current);
                break;
            }
        }

        Destroy(toRemove.gameObject);
    }

    public void onAdd()
    {
        if (wordToAdd.text != "")
        {
            wordToAdd.text = "";
        }
    }

    /// <summary>
    /// Clears entered and right, then writes every word of the tab into one new inner list of
    /// entered and returns how many it wrote. For example, three words give [[a, b, c]] and 3; an
    /// empty tab still leaves one empty inner list.
    /// </summary>
    public int saveWords()
    {
        int added = 0;
        
        InfoMotPLong.entered.Clear();
        InfoMotPLong.right.Clear();
        InfoMotPLong.entered.Add(new List<string>());

        foreach (WordMotPLong current in tab.words)
        {
            InfoMotPLong.entered.Last().Add(current.word.text);
            added++;
        }

        return added;
    }
}
