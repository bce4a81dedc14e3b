/*
 * Registers each bundled sprite with PieceJointeLocal under the icon link of the first preloaded
 * game module whose link contains the sprite's name. Sprites that match no module are skipped, so
 * ModuleJeu.listPreCharge must be loaded first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ABO_ensembleImageModule : MonoBehaviour
{
    public List<Sprite> listImageModule;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void recuperationImageModule()
    {
        for (int i=0; i < listImageModule.Count; i++)
        {
            for(int a=0; a < ModuleJeu.listPreCharge.Count; a++)
            {
                if (ModuleJeu.listPreCharge[a].lienIcone.Contains(listImageModule[i].name))
                {
                    PieceJointeLocal.ajouterPieceJointe(ModuleJeu.listPreCharge[a].lienIcone, listImageModule[i], true);
                    // Only the first matching module per sprite is registered.
                    break;
                }
            }
        }
    }
}
