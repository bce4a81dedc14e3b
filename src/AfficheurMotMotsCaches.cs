/*
 * Shows one word of the hidden-words list; init writes the word and hides the found-word cover, so
 * every word starts out unfound.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;


public class AfficheurMotMotsCaches : MonoBehaviour
{

    public Text texteMot;
    public GameObject cacheMotDejaTrouve;


    void Start()
    {
       
    }

    void Update()
    {
       
    }

    public void init(string inMot)
    {
        cacheMotDejaTrouve.SetActive(false);
        texteMot.text = inMot;
    }

}
