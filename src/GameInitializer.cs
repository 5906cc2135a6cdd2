/*
 * Drives scene start as one coroutine, with input paused throughout. It sets up the camera,
 * controller balance, ads, statistics and UI, then builds the grid, spawns the first figures and
 * runs any tutorials before unpausing. GameController.Init must come before the spawn, because
 * spawning reads the tutorial and the single-block chance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameInitializer : MonoBehaviour {

    [SerializeField] private GameName GameName;

    [SerializeField] private CameraController m_cameraController;

    [SerializeField] private GameTutorialAbstract m_gameTutorial;

    IEnumerator Start()
    {
        GameController.instance.SetPause(true);

        m_cameraController.CalculateCamera();

        GameController.instance.Init(SingletonGameObject<Balance>.Instance.GamesDictionary[GameName.ToString()]);

        ADSManager.RequestInterstitial();

        // The enum's integer value serves as the game id for records and statistics.
        SingletonGameObject<GameStatistics>.Instance.Init((int)GameName);

        GameUIController.instance.Init();

        yield return StartCoroutine(Grid.instance.InstantiateGrid());

        yield return StartCoroutine(FigureSpawner.instance.FirstSpawn());

        yield return StartCoroutine(TryStartMainTutorial());

        m_gameTutorial.StartOrDestroyTutorial();

        GameController.instance.SetPause(false);
    }

    IEnumerator TryStartMainTutorial()
    {
        // With no tutorial controller this step is skipped; when a tutorial does start, setup
        // waits until its scenario ends.
        if (TutorialController.Instance == null) yield break;

        if (TutorialController.Instance.TryInitTutorialOnTabsScreen())
        {
            while (!TutorialController.Instance.CurrScenario.IsEnd)
            {
                yield return null;
            }
        }
    }
}
