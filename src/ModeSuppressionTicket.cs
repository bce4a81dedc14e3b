/// <summary>
/// Dernier filtre de LectureListTicketBDD.lancerLecture (PrivePelradex) : 0 pour les tickets que le
/// client voit, -1 pour tous (comme dans Ti_VoirTicketCompte).
/// </summary>
public class ModeSuppressionTicket
{
    public const int NonSupprime = 0;
}
