/// The seeded account of stubs/Serveur/donnees.json.
static class Seed
{
    public const string motDePasse = "Demo-2026!";
}
