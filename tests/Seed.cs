/// The seeded account of stubs/Serveur/donnees.json.
static class Seed
{
    public const string email = "demo@exemple.fr";
    public const string motDePasse = "Demo-2026!";
    public const string nomBdd = "dbmain";
}
