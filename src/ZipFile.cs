using ICSharpCode.SharpZipLib.Zip;
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Classe static permettant de dezipper un fichier donée dans un fichier passé en parametre
/// </summary>
public class ZipFile
{
    /// <summary>
    /// Dezip un fichier donnée dans un fichier
    /// </summary>
    /// <param name="filePath">fichier pour mettre le fichier dezippé</param>
    /// <param name="data">Donnée du fichier zippé</param>
    public static void UnZip(string filePath, byte[] data)
    {
        ZipConstants.DefaultCodePage = 0;
        using (ZipInputStream s = new ZipInputStream(new MemoryStream(data)))
        {
            ZipEntry theEntry;
            while ((theEntry = s.GetNextEntry()) != null)
            {
                string directoryName = Path.GetDirectoryName(theEntry.Name);
                string fileName = Path.GetFileName(theEntry.Name);
                // create directory

                if (directoryName.Length > 0)
                {
                    Directory.CreateDirectory(cheminDansDossier(filePath, directoryName));
                }
                if (fileName != String.Empty)
                {
                    using (FileStream streamWriter = File.Create(cheminDansDossier(filePath, theEntry.Name)))
                    {
                        int size = 2048;
                        byte[] data2 = new byte[size];
                        while (true)
                        {
                            size = s.Read(data2, 0, data2.Length);
                            
                            if (size > 0)
                            {
                                streamWriter.Write(data2, 0, size);
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Construit le chemin complet d'une entrée et vérifie qu'il reste dans le dossier de destination
    /// </summary>
    /// <param name="dossier">dossier de destination</param>
    /// <param name="nomEntree">nom de l'entrée dans l'archive</param>
    /// <returns>chemin complet de l'entrée</returns>
    private static string cheminDansDossier(string dossier, string nomEntree)
    {
        string baseComplete = Path.GetFullPath(string.IsNullOrEmpty(dossier) ? "." : dossier);
        if (!baseComplete.EndsWith(Path.DirectorySeparatorChar.ToString()))
            baseComplete += Path.DirectorySeparatorChar;
        string cheminComplet = Path.GetFullPath(Path.Combine(baseComplete, nomEntree));
        if (!cheminComplet.StartsWith(baseComplete, StringComparison.Ordinal))
            throw new IOException("Entrée d'archive hors du dossier de destination : " + nomEntree);
        return cheminComplet;
    }
}
