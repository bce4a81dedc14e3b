/*
 * Fills one row of a list of animations. init copies the animation's name, the name of its
 * preloaded module found by form ID, and the names of its known themes into three Text widgets,
 * then sets the two flag objects. retirerAnimationDuMoment reads the added flag to choose between
 * destroying the row at once and only marking it as removed.
 */
using UnityEngine;
using UnityEngine.UI;

public class OM_AfficheurAnimationDuMoment : MonoBehaviour
{
    // texte affichage
    public Text texteNomAnimation;
    public Text texteNomModule;
    public Text texteThemeAssocie;

    // flag visule
    public GameObject flagAnimationAjoute;
    public GameObject flagAnimationRetire;

    public AnimationAutomate localAnimation;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(AnimationAutomate inAnimation, bool inAnimationAjoutee)
    {
        localAnimation = inAnimation;

        texteNomAnimation.text = localAnimation.nom;

        ModuleJeu localModule = ModuleJeu.recupModulePrechargeVsIdFormulaire(localAnimation.idFormulaire);
        // Cleared first so the module text is empty when no preloaded module matches the form ID.
        texteNomModule.text = "";
        if (localModule != null)
        {
            texteNomModule.text = localModule.nom;
        }


        texteThemeAssocie.text = "";
        // Each theme ID is looked up in the full theme list and unknown IDs are skipped; every
        // found name is followed by " / ", so themes A and B give "A / B / ".
        for (int j = 0; j < localAnimation.listThemes.Count; j++)
        {
            ThemeEnLigne localTheme = ThemeEnLigne.recupThemeAvecId(localAnimation.listThemes[j], FiltrerTheme.ListToutThemeBDD);
            if (localTheme != null)
            {
                texteThemeAssocie.text += localTheme.nom + " / ";
            }
        }

        // The removed flag always starts hidden, while the added flag mirrors the caller's
        // argument.
        flagAnimationRetire.SetActive(false);
        flagAnimationAjoute.SetActive(inAnimationAjoutee);

    }
    

    public void retirerAnimationDuMoment()
    {
        // The added flag set by init is the only state read here: a row flagged as added is
        // removed outright, and any other row stays in the scene with the removed flag shown.
        if (flagAnimationAjoute.activeSelf)
        {
            // animation déjà ajoutée manuellement, on la suprime sans confirmation
            Destroy(this.gameObject);
        }
        else
        {
            // reconfiguration des flags visuel
            flagAnimationRetire.SetActive(true);
        }
    }
}
