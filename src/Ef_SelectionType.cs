/*
 * Maps a group of toggles to the list of indexes that are on, and back. For example, toggles on,
 * off, on read as [0, 2].
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Ef_SelectionType : MonoBehaviour
{
    public Toggle[] tableauSelectionType;

    void Start()
    {

    }

    void Update()
    {

    }

    public List<int> lireType()
    {
        List<int> inti = new List<int>();
        for (int i = 0; i < tableauSelectionType.Length; i++)
        {
            if (tableauSelectionType[i].isOn)
            {
                inti.Add(i);
            }
        }
        return inti;
    }
    /// <summary>
    /// Only switches toggles on and skips indexes past the end. With three toggles, [2, 5] turns on
    /// toggle 2 and ignores 5.
    /// </summary>
    public void ecrireType(List<int> inListType)
    {
        for (int i = 0; i < inListType.Count; i++)
        {
            if (inListType[i] < tableauSelectionType.Length)
            {
                tableauSelectionType[inListType[i]].isOn = true;
            }
        }
    }
}
