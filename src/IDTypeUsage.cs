/// <summary>
/// Identifiant du type d'usage (TypeUsage.ID) des questions astuce ; la valeur doit suivre la table
/// des types d'usage du serveur.
/// </summary>
public enum IDTypeUsage
{
    astuce = 46
}
