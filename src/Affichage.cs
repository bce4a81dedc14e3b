/*
 * Writes text into the object's own UI Text or, when it has none, into the Text of its direct
 * child named "Text".
 */
using UnityEngine;
using UnityEngine.UI;

public class Affichage : MonoBehaviour
{

    public static void texteSurObjet(GameObject inGameObject, string inText)
    {
        if (inGameObject.GetComponent<Text>() != null)
        {
            inGameObject.GetComponent<Text>().text = inText;
        }
        else
        {
            if (inGameObject.transform.Find("Text").GetComponent<Text>() != null)
            {
                inGameObject.transform.Find("Text").GetComponent<Text>().text = inText;
            }
        }
    }
}
