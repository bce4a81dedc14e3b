/*
 * Shows one team's name in an editable input field and returns whatever text the user has typed
 * there.
 */
using UnityEngine;
using UnityEngine.UI;

public class AJ_AfficheurEquipe : MonoBehaviour
{
    public InputField entreeNomEquipe;

    void Start()
    {

    }

    void Update()
    {

    }
    public void init(Equipe inEquipe)
    {
        entreeNomEquipe.text = inEquipe.nom;
    }
    public string recupNomEquipe()
    {
        return entreeNomEquipe.text;
    }
}
