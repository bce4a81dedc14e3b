/*
 * Coroutine loader that reads nine dictionary category assets, cat10 down to cat2, from Resources.
 * Each is appended to InfoMotPLong.dico with a parallel list of its normalised words in
 * listMotMaj, so index k of both lists refers to the same category. It reports progress after each
 * file and yields a frame between files.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LectureAnimationHorsLigneMotPlusLong
{
    private string nomRepertoirePJ;
    private ChargementInitialMotPlusLongMotPLong CI;
    private int nbWord;
    private int nbWordLoaded;
    Vector2 size = new Vector2(256f, 256f);

    public IEnumerator remplirListQuestionAvecFichier(ChargementInitialMotPlusLongMotPLong chargementInitial)
    {
        CI = chargementInitial;
        this.nbWord = 9;
        // k runs from 10 down to 2, giving nine files to match nbWord; this order is what lets
        // definitionDuMotLePlusLong stop at the first category with a match.
        for (int k = 10; k > 1; --k)
        {
            CatMotPLong asset = this.loadCatFromResource("cat" + k + ".json");
            InfoMotPLong.dico.Add(asset);
            InfoMotPLong.listMotMaj.Add(new List<string>());
            for (int i = 0; i < asset.entries.Count; ++i)
            {
                InfoMotPLong.listMotMaj[InfoMotPLong.listMotMaj.Count - 1].Add(fonctionGeneral.majusculeSansAccents(asset.entries[i].word));
            }
            ++this.nbWordLoaded;
            CI.updateLoadingProgress(this.nbWordLoaded, this.nbWord);
            yield return 0;
        }
    }
    private CatMotPLong loadCatFromResource(string path)
    {
        // Resources.Load takes asset names without extension, hence the ".json" removal.
        TextAsset theAsset = Resources.Load("DicoAvecConjug/" + path.Replace(".json", "")) as TextAsset;
        return JsonUtility.FromJson<CatMotPLong>(theAsset.text);
    }
}
