/*
 * Serializable holder for one corrected text, which starts as an empty string.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TexteSansFauteOrthographe
{
    public string texteCorrige;

    public TexteSansFauteOrthographe()
    {
        texteCorrige = "";
    }
}
