// Stand-in of the Unity player: `dotnet run --project stubs/UnityPlayer` starts the program as the
// built player would (Mc_Login first), then reads one command a line on standard input.
using System;
using UnityStandIn;

namespace UnityPlayer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            using (Serveur.ServeurLocal serveur = Demarrage.Lancer(args.Length > 0 ? args[0] : null))
            {
                Console.WriteLine("serveur : " + serveur.Adresse);
                Commandes.Afficher(Console.Out);
                string ligne;
                while ((ligne = Console.ReadLine()) != null && Commandes.Executer(ligne, Console.Out))
                    Lecteur.Frames(1);
            }
            return 0;
        }
    }
}
