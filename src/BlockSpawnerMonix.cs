/*
 * Spawns figures for the Monix mode and mixes a special multi-colour block into the random choice,
 * with a percentage chance taken from GameControllerMonix.MultiColorBlock. Start caches the
 * controller and publishes the multi block's sprite through the static MultiBlockSprite, which
 * GridMonix compares against when matching. FirstSpawn waits until the grid has finished building,
 * then creates the next figure and after that the current one. Each spawn path also fires the born
 * animation triggers.
 */
using System.Collections;
using UnityEngine;

public class BlockSpawnerMonix : FigureSpawner {

    [SerializeField]
    private GameObject m_blockMulti;

	private GameControllerMonix m_gameContoller;
	
	/// <summary>
	/// Set in Start and null before then; shared by every instance.
	/// </summary>
	public static Sprite MultiBlockSprite { get; private set; }

	private void Start() {
		m_gameContoller = GameController.instance as GameControllerMonix;
		MultiBlockSprite = m_blockMulti.GetComponent<SpriteRenderer>().sprite;
	}

    protected override GameObject GetRandomFigurePrefab() {
		// Random.Range with ints returns 0 to 99. A MultiColorBlock of 15 picks the multi block on
		// rolls 0 to 14, a 15% chance, and a value of 0 never picks it.
		if (Random.Range(0,100) < m_gameContoller.MultiColorBlock)
            return m_blockMulti;
        return base.GetRandomFigurePrefab();
    }

    protected override GameObject GetFigureByName(string name) {
        // A name equal to the multi block prefab's name resolves here, before the base lookup.
        if (name == m_blockMulti.name)
            return m_blockMulti;
        return base.GetFigureByName(name);
    }
    
    public override IEnumerator FirstSpawn() {
        yield return StartCoroutine(FirstSpawnCoroutine());
    }

    protected IEnumerator FirstSpawnCoroutine() {
        // Polls once per frame until the grid coroutine sets IsInstantiatedGrid.
        while (!Grid.instance.IsInstantiatedGrid) {
            yield return null;
		}
		
		GameController.NextFigure = InstantiateFigure(GetCurrFigureToSpawn (), NextFigurePosition);
        GameController.NextFigure.GetComponent<Animator>().SetTrigger("BornNext");
        GameController.NextFigure.enabled = false;
        yield return new WaitForSeconds(0.1f);
		GameController.CurrentFigure = InstantiateFigure(GetCurrFigureToSpawn (), m_currentFigureZone.position);
        GameController.CurrentFigure.GetComponent<Animator>().SetTrigger("BornCurrent");
        // Both figures stay disabled while their types are set, and then they are enabled
        // together.
        GameController.CurrentFigure.enabled = false; 
		GameController.CurrentFigure.SetFigureType(FigureType.Current); 
        GameController.NextFigure.SetFigureType(FigureType.Next);
		GameController.CurrentFigure.enabled = true; 
		GameController.NextFigure.enabled = true; 
    }
    
    protected override void Spawn() {
        base.Spawn();
        GameController.NextFigure.GetComponent<Animator>().SetTrigger("BornNext");
    }

    private GameObject GetCurrFigureToSpawn() {
		// Uses random figures once there is no tutorial or the tutorial has ended; otherwise uses
		// the tutorial's scripted figure.
		return 
        (GameController.instance.Tutorial == null 
		       || GameController.instance.Tutorial.IsEnd) ? GetRandomFigurePrefab () : GetCurrTutorialFigurePrefab ();
    }

    public override void SetFigureLine(string nextFigureName, string currentFigureName, string holdFigureName) {
        base.SetFigureLine(nextFigureName, currentFigureName, holdFigureName);

        GameController.CurrentFigure.GetComponent<Animator>().SetTrigger("BornCurrent");
        GameController.NextFigure.GetComponent<Animator>().SetTrigger("BornNext");
    }
}
