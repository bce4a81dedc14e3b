/*
 * Shows a clue: Awake hides the container, then mettreAlecran reveals it and starts the block
 * loader coroutine with the given data and sound player.
 */
using UnityEngine;

public class AfficheurIndice : MonoBehaviour
{
    public AfficheurBlocImageSon afficheurBloc;
    public GameObject ensembleVisible;

    public DiffuseurSonAppli diffuseurSons;

    private void Awake()
    {
        ensembleVisible.SetActive(false);
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void mettreAlecran(DataBlock inDataBlock)
    {
        ensembleVisible.SetActive(true);
        StartCoroutine(afficheurBloc.chargeBlocCoroutine(inDataBlock, diffuseurSons, true));
    }
}
