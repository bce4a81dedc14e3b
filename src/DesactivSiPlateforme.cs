/*
 * Switches its own GameObject off once, at Start, when PlateformeUtilise.actuelle matches a
 * platform whose flag is ticked in the Inspector; the WebGL flag is tested through
 * PlateformeUtilise.isWebGL() instead of a direct code comparison.
 */
using UnityEngine;

public class DesactivSiPlateforme : MonoBehaviour
{
    public bool desactivSiWindows;
    public bool desactivSiAndroid;
    public bool desactivSiMac;
    public bool desactivSiIOS;
    public bool desactivSiWebGl;
    void Start()
    {
        if ((desactivSiWindows && PlateformeUtilise.actuelle == PlateformeUtilise.plateformWindows) ||
            (desactivSiAndroid && PlateformeUtilise.actuelle == PlateformeUtilise.plateformAndroid) ||
           (desactivSiMac && PlateformeUtilise.actuelle == PlateformeUtilise.plateformMac) ||
           (desactivSiIOS && PlateformeUtilise.actuelle == PlateformeUtilise.plateformIOS) ||
           (desactivSiWebGl && PlateformeUtilise.isWebGL()))
        {
            // The check runs only in Start, so later changes to the current platform code do not
            // re-enable or disable the object.
            gameObject.SetActive(false);
        }
    }
}
