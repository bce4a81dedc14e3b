using UnityEngine;

/// <summary>
/// Static state shared by the game-editor screens (Ef_): the form, sequence and graphic version
/// being edited, and their copies as they were when the edit began; values persist across scene
/// loads until overwritten.
/// </summary>
public class InfoEF : MonoBehaviour
{
    public static FormulaireJeu formulaireEnEdition;
    public static FormulaireJeu formulaireBase;

    public static Sequence sequenceEnEdition;
    public static Sequence sequenceBase;

    public static VersionGraphique vgraphiqueEnEdition;
    public static VersionGraphique vgraphiqueBase;
}
