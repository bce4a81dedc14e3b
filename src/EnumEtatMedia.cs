/// <summary>
/// État de modération d'une animation enregistrée en projet, comme MenuGeneral.saveProjetAnimation.
/// </summary>
public enum EnumEtatMedia
{
    quand_je_quitte_l_appli = AnimationAutomate.ETAT_MOD_PROJET_NOUVEAU
}
