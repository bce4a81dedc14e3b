// Stands in for DropDownController, a small Unity component that greys out some options of the
// Dropdown on its object when its list opens. src (EGE_ChoixLogoEtNomEtablissement) only gives it
// the indexes to disable; no dropdown list is drawn here, so it only keeps them.
using System.Collections.Generic;
using UnityEngine;

public class DropDownController : MonoBehaviour
{
    public List<int> indexesToDisable = new List<int>();
}
