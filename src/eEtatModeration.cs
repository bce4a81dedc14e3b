/// <summary>
/// États de modération d'un remue-méninges (RemueMeninge.etat_moderation) : validé pour tous,
/// validé pour les clients premium (prêt à publier), en cours de modération.
/// </summary>
public class eEtatModeration
{
    public const int Valide = RemueMeninge.ETAT_MOD_ACTIF;
    public const int PremiumValide = RemueMeninge.ETAT_MOD_PRET_A_PUBLIER;
    public const int EnModeration = RemueMeninge.ETAT_MOD_ATTENTE_SECND_MODERATION;
}
