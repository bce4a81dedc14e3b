/*
 * List row for one animation, labelled with its module name when the animation's form id maps to a
 * preloaded module. It keeps the animation id for later lookup.
 */
using UnityEngine;
using UnityEngine.UI;

public class RMM_AfficheurAnimation : MonoBehaviour
{
    public Text nomAnimation;

    int idAnimation = -1;
    RMM_EditionRemueMeninge editionRemueMeninge;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The label becomes "module : name" when the module is found, otherwise just the name.
    /// </summary>
    public void init(AnimationAutomate inAnimation, RMM_EditionRemueMeninge inEditionRemueMeninge)
    {
        this.idAnimation = inAnimation.ID;
        this.editionRemueMeninge = inEditionRemueMeninge;

        this.nomAnimation.text = "";
        ModuleJeu locModule = ModuleJeu.recupModulePrechargeVsIdFormulaire(inAnimation.idFormulaire);
        if(locModule != null)
        {
            this.nomAnimation.text = locModule.nom + " : ";
        }
        this.nomAnimation.text += inAnimation.nom;
    }

    public void clicSupprimerAnimation()
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Returns -1 until init has run.
    /// </summary>
    public int recupIdAnimation()
    {
        return this.idAnimation;
    }
}
