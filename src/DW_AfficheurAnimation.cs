/*
 * Row in the challenge editor for one animation. The label is the matching preloaded module's name
 * followed by the animation name, and the row keeps the animation ID for reading back. The delete
 * button only destroys the row.
 */
using UnityEngine;
using UnityEngine.UI;

public class DW_AfficheurAnimation : MonoBehaviour
{
    /// <summary>
    /// Stays -1 until init is called.
    /// </summary>
    private int idAnimation = -1;
    public Text nomAnimation;
    private DW_EditionDefi editionDefi;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(AnimationAutomate inAnimation, DW_EditionDefi inEditionDefi)
    {
        idAnimation = inAnimation.ID;
        editionDefi = inEditionDefi;
        nomAnimation.text = "";
        ModuleJeu localModuleJeu = ModuleJeu.recupModulePrechargeVsIdFormulaire(inAnimation.idFormulaire);
        if (localModuleJeu != null)
        {
            nomAnimation.text = localModuleJeu.nom + " : ";

        }
        // Example: module "Quiz" and animation "Printemps" give "Quiz : Printemps"; without a
        // module only "Printemps".
        nomAnimation.text += inAnimation.nom;
    }

    public void clicSupprimerAnimation()
    {
        Destroy(this.gameObject);
    }

    public int recupIdAnimation()
    {
        return idAnimation;
    }
}
