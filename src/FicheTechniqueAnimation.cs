/*
 * Serializable record that groups an AnimationAutomate, a list of ThemeEnLigne, an editor name and
 * a list of NoteCommentaire, built through one of two constructors.
 */
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class FicheTechniqueAnimation
{
    public AnimationAutomate animationAutomate;
    public List<ThemeEnLigne> listThemeAnimation;
    public string nomEditeur;
    public List<NoteCommentaire> listAfficheurCommentaire = new List<NoteCommentaire>();
    /// <summary>
    /// Stores the passed list references as they are, replacing the field initializer's empty list,
    /// including with null.
    /// </summary>
    public FicheTechniqueAnimation(AnimationAutomate inAnimationAutomate,List<ThemeEnLigne> inListThemeAnimation,string inNomEditeur,List<NoteCommentaire> inListAfficheurCommentaire)
    {
        this.animationAutomate = inAnimationAutomate;
        this.listThemeAnimation = inListThemeAnimation;
        this.nomEditeur = inNomEditeur;
        this.listAfficheurCommentaire = inListAfficheurCommentaire;
    }
    /// <summary>
    /// Leaves the editor name empty and gives the instance its own new, empty comment list.
    /// </summary>
    public FicheTechniqueAnimation(AnimationAutomate inAnimationAutomate, List<ThemeEnLigne> inListThemeAnimation)
    {
        this.animationAutomate = inAnimationAutomate;
        this.listThemeAnimation = inListThemeAnimation;
        this.nomEditeur = "";
        this.listAfficheurCommentaire = new List<NoteCommentaire>();
    }
}
