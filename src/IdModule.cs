/// <summary>
/// Identifiants des formulaires (FormulaireJeu.ID, AnimationAutomate.idFormulaire) des jeux du
/// remue-méninges. Les valeurs doivent suivre la table des formulaires du serveur.
/// </summary>
public enum IdModule
{
    choixlettre = 1,
    tripy,
    memory,
    syllabe,
    cazhou,
    boiteason,
    timgrimp,
    sudoko,
    logimo,
    mutaverb
}
