// Stands in for DropDownController, a small Unity component that keeps some options of the
// Dropdown on its object from being chosen. src (EGE_ChoixLogoEtNomEtablissement) only gives it
// the indexes to disable; with no dropdown list drawn here, a choice of one of them is put back to
// the previous value.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DropDownController : MonoBehaviour
{
    public List<int> indexesToDisable = new List<int>();
}
