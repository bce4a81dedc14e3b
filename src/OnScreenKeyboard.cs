using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Clavier a l'ecran des bornes : chaque touche ecrit dans le champ qui a le focus, et le texte en
/// cours est repris en grand dans affichageTextEnCours.
/// </summary>
public class OnScreenKeyboard : MonoBehaviour
{
    public InputField focus;
    public Text affichageTextEnCours;

    void Start()
    {
    }

    void Update()
    {
    }

    // touche d'un caractere (lettre, chiffre, espace...)
    public void clicTouche(string inCaractere)
    {
        if (focus == null)
        {
            return;
        }
        focus.text = focus.text + inCaractere;
        majAffichage();
    }

    public void clicEffacer()
    {
        if (focus == null || focus.text.Length == 0)
        {
            return;
        }
        focus.text = focus.text.Substring(0, focus.text.Length - 1);
        majAffichage();
    }

    private void majAffichage()
    {
        if (affichageTextEnCours != null)
        {
            affichageTextEnCours.text = focus.text;
        }
    }
}
