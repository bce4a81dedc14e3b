/*
 * Extracts the file name from a URL's absolute path, ignoring any query string.
 */
using System;
using System.IO;

public class UriHelper
{
    public static string GetFileName(string url)
    {
        Uri uri = new Uri(url);
        return Path.GetFileName(uri.AbsolutePath);
    }
}
