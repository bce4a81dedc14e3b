/// <summary>
/// État de modération donné à une animation (AnimationAutomate.setEtatModeration) : un jeu
/// aléatoire de culture générale est modéré d'office.
/// </summary>
public class ModeModeration
{
    public const int ModeAuto = AnimationAutomate.ETAT_MOD_CULTURE_GENERALE_ALEATOIRE;
}
