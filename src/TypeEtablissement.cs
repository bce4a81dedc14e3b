/// <summary>
/// Valeurs de Etablissement.typeEtablissement.
/// </summary>
public class TypeEtablissement
{
    public const int EHPAD = Etablissement.TYPE_ETABLISSEMENT_EHPAD;
    public const int RESIDENCE_SERVICE = Etablissement.TYPE_ETABLISSEMENT_RESIDENCE_SERVICE;
}
