/// <summary>
/// Identifiants de types d'usage (TypeUsage.ID) pour la refonte des questions (OM_RefonteQuestion) :
/// chaque type à refondre a son type d'exclusion au même rang. La culture générale est le quiz
/// (type 1) ; les autres valeurs doivent suivre la table des types d'usage du serveur.
/// </summary>
public class TypeUsageLaunchScene
{
    public const int CULTURE_GENERALE = 1;
    public const int LIENS = 41;
    public const int ANNIVERSAIRE_JOAN = 42;
    public const int PARTENAIRE_AS = 43;
    public const int THEME_FG = 44;
    public const int SONDAGE_FLASH = 45;
}
