// Stand-in of the Unity player's input: one command a line (scene, set, call, frames, show, quit),
// played on the active scene's controller as a person would through the scene's widgets.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;

namespace UnityPlayer
{
    public static class Commandes
    {
        const BindingFlags membres = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// Runs one command line; false when the player must stop.
        public static bool Executer(string ligne, TextWriter sortie)
        {
            string[] mots = ligne.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (mots.Length == 0) return true;
            try
            {
                switch (mots[0])
                {
                    case "quit": return false;
                    case "scene": SceneManager.LoadScene(mots[1]); Lecteur.Frames(2); break;
                    case "set": Affecter(mots[1], mots.Length > 2 ? mots[2] : ""); break;
                    case "call": Appeler(mots[1], mots.Length > 2 ? mots[2].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0]); break;
                    case "frames": Frames(int.Parse(mots[1])); break;
                    case "show": Afficher(sortie); break;
                    default: sortie.WriteLine("commandes : scene NOM | set CHAMP.CHEMIN VALEUR | call METHODE [ARGS] | frames N | show | quit"); break;
                }
            }
            catch (Exception e)
            {
                sortie.WriteLine("erreur : " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).Message);
            }
            return !Lecteur.QuitDemande;
        }

        /// Frames at the player's pace, so that the server's answers arrive as on a device.
        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Lecteur.Frames(1);
                System.Threading.Thread.Sleep(5);
            }
        }

        /// set email.text a@b.c : the path starts at a field of the active scene's controller.
        public static void Affecter(string chemin, string valeur)
        {
            string[] noms = chemin.Split('.');
            object cible = Lecteur.Controleur;
            for (int i = 0; i < noms.Length - 1; i++)
                cible = Lire(cible, noms[i]);
            string dernier = noms[noms.Length - 1];
            PropertyInfo propriete = cible.GetType().GetProperty(dernier, membres);
            if (propriete != null)
                propriete.SetValue(cible, Convertir(valeur, propriete.PropertyType));
            else
            {
                FieldInfo champ = Champ(cible.GetType(), dernier);
                champ.SetValue(cible, Convertir(valeur, champ.FieldType));
            }
        }

        /// call METHODE ARGS : the handler a button of the active scene would call.
        public static object Appeler(string nom, params string[] arguments)
        {
            MonoBehaviour controleur = Lecteur.Controleur;
            MethodInfo methode = controleur.GetType().GetMethods(membres)
                .FirstOrDefault(m => m.Name == nom && m.GetParameters().Length == arguments.Length)
                ?? throw new MissingMethodException(controleur.GetType().Name, nom);
            ParameterInfo[] parametres = methode.GetParameters();
            object[] valeurs = parametres.Select((p, i) => Convertir(arguments[i], p.ParameterType)).ToArray();
            object retour = methode.Invoke(methode.IsStatic ? null : controleur, valeurs);
            if (retour is IEnumerator routine)
                controleur.StartCoroutine(routine);
            return retour;
        }

        /// The active scene, the texts its controller shows, and the open dialog.
        public static void Afficher(TextWriter sortie)
        {
            sortie.WriteLine("scene : " + SceneManager.GetActiveScene().name);
            MonoBehaviour controleur = Lecteur.Controleur;
            if (controleur != null)
            {
                for (Type t = controleur.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (FieldInfo champ in t.GetFields(membres | BindingFlags.DeclaredOnly))
                    {
                        string texte = Texte(champ.IsStatic ? null : champ.GetValue(controleur));
                        if (!string.IsNullOrEmpty(texte))
                            sortie.WriteLine("  " + champ.Name + " : " + texte);
                    }
            }
            foreach (DialogueModaleLauncher dialogue in Resources.FindObjectsOfTypeAll<DialogueModaleLauncher>())
                if (dialogue != null && dialogue.popUp != null && dialogue.popUp.activeInHierarchy && dialogue.texte != null)
                    sortie.WriteLine("dialogue : " + dialogue.texte.text);
        }

        static string Texte(object valeur)
        {
            switch (valeur)
            {
                case UnityEngine.UI.Text t: return t.text;
                case UnityEngine.UI.InputField f: return f.text;
                case TMPro.TMP_Text t: return t.text;
                case TMPro.TMP_InputField f: return f.text;
                case UnityEngine.UI.Toggle b: return b.isOn ? "[x]" : "[ ]";
                default: return null;
            }
        }

        static object Lire(object cible, string nom)
        {
            PropertyInfo propriete = cible.GetType().GetProperty(nom, membres);
            return propriete != null ? propriete.GetValue(cible) : Champ(cible.GetType(), nom).GetValue(cible);
        }

        static FieldInfo Champ(Type type, string nom)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo champ = t.GetField(nom, membres | BindingFlags.DeclaredOnly);
                if (champ != null) return champ;
            }
            throw new MissingFieldException(type.Name, nom);
        }

        static object Convertir(string valeur, Type type)
        {
            if (type == typeof(string)) return valeur;
            if (type.IsEnum) return Enum.Parse(type, valeur, true);
            return Convert.ChangeType(valeur, type, CultureInfo.InvariantCulture);
        }
    }
}
