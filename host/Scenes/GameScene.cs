/*
 * What every game scene holds, built from a Mode that names the game's own parts: the
 * start object (GameInitializer), the camera fitted to the board (CameraController), the
 * controller, the board with its cell prefab, the figure spawner with its prefabs and its three
 * zones above the board, the "Inputs" object (the game's input, and its tutorial variant switched
 * on and off by the tutorial's steps), the tutorial with its hand, the area under the board where
 * cleared blocks fall out, and the UI: the header (score and record, hold zone, next-figure zone,
 * exit button), the footer (task bar with its info button, skip and undo), the timer, the pop-ups,
 * the achievement banner, the one-time tip and the dialogs (exit, task info, task complete, task
 * failed, game over). Also the undo feature's copy of the board (RollBack) and, in the games drawn
 * cell by cell, the placement hint (Hint).
 * World layout: cell (x, y) of the board lies at world (x, y), as the game's code has it; the
 * zones are two units above the board's top row: hold on the left, current in the middle, next on
 * the right.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host.Scenes
{
    public static class GameScene
    {
        /// <summary>What one game brings to the shared scene.</summary>
        public class Mode
        {
            public GameName Game;
            public int Columns, Rows;
            /// <summary>Concrete classes: GameController, Grid, FigureSpawner and GameTutorialAbstract subclasses.</summary>
            public Type Controller, Grid, Spawner, Tutorial;
            public GameObject Cell;
            public GameObject[] Figures;
            public GameObject SingleBlock;
            /// <summary>The figures the tutorial hands out, in the order of its steps (prefab names).</summary>
            public string[] TutorialFigures = new string[0];
            /// <summary>The input and its tutorial variant (enabled from step 1 to the step that ends it).</summary>
            public Type Input, TutorialInput;
            public TutorialScenario Scenario;
            public int TutorialEndStep;
            /// <summary>Sets the game's own fields of the input (its layer mask), or null.</summary>
            public Action<MonoBehaviour> SetInput;
            /// <summary>Sets the board's own fields (the hex board's spacing), or null.</summary>
            public Action<Grid> SetGrid;
            /// <summary>Sets the spawner's own fields (Monix's multi-colour block), or null.</summary>
            public Action<FigureSpawner> SetSpawner;
            /// <summary>The undo feature's RollBack subclass, which keeps the board's copy.</summary>
            public Type RollBack;
        }

        /// <summary>The tip shows once, at the start of this game (by the count of games played before).</summary>
        const int TipGameNumber = 1;

        /// <summary>The seconds of idling before the placement hint shows.</summary>
        const float HintDelay = 3f;

        public static void Build(Mode mode)
        {
            var camera = Scenes.Build.MainCamera();
            var eventSystem = Scenes.Build.Object<EventSystem>("EventSystem");

            var cameraController = Scenes.Build.Object<CameraController>("CameraController");
            Scenes.Build.Set(cameraController, "m_gridRows", mode.Rows);
            Scenes.Build.Set(cameraController, "m_gridColumns", mode.Columns);
            Scenes.Build.Set(cameraController, "m_xDeltaSize", 1f);
            Scenes.Build.Set(cameraController, "m_yDeltaSize", 1f);
            // The top quarter of the view holds the figures' zones.
            Scenes.Build.Set(cameraController, "m_topPadding", 0.25f);
            Scenes.Build.Set(cameraController, "m_bottomPadding", 0.1f);
            Scenes.Build.Set(cameraController, "m_sidePadding", 1f);

            // First, so that its start pauses the game (turning "Inputs" off) before anything under "Inputs" starts.
            var initializer = Scenes.Build.Object<GameInitializer>("GameInitializer");
            Scenes.Build.Set(initializer, "GameName", mode.Game);
            Scenes.Build.Set(initializer, "m_cameraController", cameraController);

            var controller = Scenes.Build.Object("GameController").AddComponent(mode.Controller);
            var grid = (Grid)Scenes.Build.Object("Grid").AddComponent(mode.Grid);
            grid.m_rows = mode.Rows;
            grid.m_columns = mode.Columns;
            Scenes.Build.Set(grid, "m_cellPrefab", mode.Cell);
            if (mode.SetGrid != null)
            {
                mode.SetGrid(grid);
            }
            var spawner = Spawner(mode);
            var tutorial = Tutorial(mode);
            var inputs = Inputs(mode, tutorial);
            Scenes.Build.Object("RollBack").AddComponent(mode.RollBack);
            // The placement hint, in the games drawn cell by cell: it reads their DrawFigure.
            if (typeof(DrawFigure).IsAssignableFrom(mode.Input))
            {
                Scenes.Build.Set(Scenes.Build.Object<Hint>("Hint"), "m_hintDelay", HintDelay);
            }

            // Cleared blocks fall out of the board on to this trigger, which destroys them.
            var deathArea = Scenes.Build.Object<DeathBlocksArea>("DeathBlocksArea");
            deathArea.transform.position = new Vector3((mode.Columns - 1) * 0.5f, -4f, 0f);
            var deathCollider = deathArea.gameObject.AddComponent<BoxCollider2D>();
            deathCollider.size = new Vector2(mode.Columns + 20f, 2f);
            deathCollider.isTrigger = true;

            Scenes.Build.Set(initializer, "m_gameTutorial", tutorial);

            var canvas = Scenes.Build.Object<Canvas>("Canvas").transform;
            Header(canvas);
            Footer(canvas);
            Timer(canvas);
            GameUI(canvas);
            AchievementPanel(canvas);
            Tip(canvas, inputs.transform);
            MainMenuScene.Effects(canvas);

            SceneFiller.Fill(camera.gameObject, eventSystem.gameObject, cameraController.gameObject, controller.gameObject,
                grid.gameObject, spawner.gameObject, tutorial.gameObject, inputs, deathArea.gameObject,
                initializer.gameObject, canvas.gameObject);
        }

        #region Board, figures, inputs and tutorial
        static FigureSpawner Spawner(Mode mode)
        {
            var spawner = (FigureSpawner)Scenes.Build.Object("FigureSpawner").AddComponent(mode.Spawner);
            Scenes.Build.Set(spawner, "m_Figures", mode.Figures);
            Scenes.Build.Set(spawner, "m_singleBlock", mode.SingleBlock);
            Scenes.Build.Set(spawner, "m_tutorialFigures",
                mode.TutorialFigures.Select(name => mode.Figures.First(f => f.name == name)).ToList());

            float zonesY = mode.Rows + 2f;
            Scenes.Build.Set(spawner, "m_holdFigureZone", Zone("HoldFigureZone", spawner, 0.5f, zonesY));
            Scenes.Build.Set(spawner, "m_currentFigureZone", Zone("CurrentFigureZone", spawner, (mode.Columns - 1) * 0.5f, zonesY));
            Scenes.Build.Set(spawner, "m_nextFigureZone", Zone("NextFigureZone", spawner, mode.Columns - 1.5f, zonesY));
            if (mode.SetSpawner != null)
            {
                mode.SetSpawner(spawner);
            }
            return spawner;
        }

        static Transform Zone(string name, FigureSpawner spawner, float x, float y)
        {
            var zone = Scenes.Build.Object(name, spawner.transform).transform;
            zone.position = new Vector3(x, y, 0f);
            return zone;
        }

        static GameTutorialAbstract Tutorial(Mode mode)
        {
            var tutorial = (GameTutorialAbstract)Scenes.Build.Object("Tutorial").AddComponent(mode.Tutorial);
            var hand = Scenes.Build.Object<HandTutorial>("Hand", tutorial.transform);
            Scenes.Build.Set(hand, "m_moveSpeed", 5f);
            Scenes.Build.Set(hand, "m_handRenderer", hand.gameObject.AddComponent<SpriteRenderer>());
            Scenes.Build.Set(hand, "m_animator", hand.gameObject.AddComponent<Animator>());
            Scenes.Build.Set(tutorial, "m_hand", hand);
            return tutorial;
        }

        /// <summary>"Inputs": the game's input, enabled; its tutorial variant takes over from the tutorial's
        /// first step to its last, as SetEnableOnStepTutorial on the tutorial switches them.</summary>
        static GameObject Inputs(Mode mode, GameTutorialAbstract tutorial)
        {
            var inputs = Scenes.Build.Object("Inputs");
            var input = (MonoBehaviour)inputs.AddComponent(mode.Input);
            var tutorialInput = (MonoBehaviour)inputs.AddComponent(mode.TutorialInput);
            tutorialInput.enabled = false;
            if (mode.SetInput != null)
            {
                mode.SetInput(input);
                mode.SetInput(tutorialInput);
            }

            // Beside the tutorial, which lives as long as it runs: "Inputs" is off while the game is paused.
            var switcher = tutorial.gameObject.AddComponent<SetEnableOnStepTutorial>();
            Scenes.Build.Set(switcher, "m_scenario", mode.Scenario);
            var stepType = typeof(SetEnableOnStepTutorial).GetNestedType("TutorialStep", BindingFlags.NonPublic);
            var steps = Array.CreateInstance(stepType, 4);
            steps.SetValue(Step(stepType, 1, false, input), 0);
            steps.SetValue(Step(stepType, 1, true, tutorialInput), 1);
            steps.SetValue(Step(stepType, mode.TutorialEndStep, false, tutorialInput), 2);
            steps.SetValue(Step(stepType, mode.TutorialEndStep, true, input), 3);
            Scenes.Build.Set(switcher, "m_steps", steps);
            return inputs;
        }

        static object Step(Type stepType, int step, bool enable, MonoBehaviour component)
        {
            object made = Activator.CreateInstance(stepType, true);
            stepType.GetField("m_setOnStep").SetValue(made, step);
            stepType.GetField("m_enableState").SetValue(made, enable);
            stepType.GetField("m_components").SetValue(made, new[] { component });
            return made;
        }

        /// <summary>DragFigure and its tutorial variant: they grab what lies on the figures' layer.</summary>
        public static void SetDragInput(MonoBehaviour input)
        {
            ((DragFigure)input).figureLayer = 1 << GamePrefabs.FigureLayer;
        }

        /// <summary>DrawFigure and its variants: they draw on what lies on the cells' layer.</summary>
        public static void SetDrawInput(MonoBehaviour input)
        {
            Scenes.Build.Set(input, "m_layer", (LayerMask)(1 << GamePrefabs.CellLayer));
        }
        #endregion

        #region UI
        /// <summary>Score and record, the hold and next zones (each with the cover shown while it is locked),
        /// and the exit button.</summary>
        static void Header(Transform canvas)
        {
            var header = Scenes.Build.Object<GameHeader>("Header", canvas);

            var score = Scenes.Build.Object<ScoreImage>("Score", header.transform);
            score.gameObject.AddComponent<Animator>();
            Scenes.Build.Set(score, "m_scoreText", Scenes.Build.Label("Value", Scenes.Build.Label("Score", score.transform, "Score").transform));
            Scenes.Build.Set(score, "m_hightScoreText", Scenes.Build.Label("Value", Scenes.Build.Label("Record", score.transform, "Record").transform));
            Scenes.Build.Set(header, "m_score", score);

            var hold = Scenes.Build.Label("HoldZone", header.transform, "Hold zone").gameObject.AddComponent<HoldZone>();
            hold.gameObject.AddComponent<Animator>();
            Scenes.Build.Button("Hold", hold.transform, hold, "OnHoldZoneClick");
            hold.m_blockLayer = Locked(hold.transform, hold);
            Scenes.Build.Set(header, "m_holdzone", hold);

            var next = Scenes.Build.Label("NextZone", header.transform, "Next figure").gameObject.AddComponent<NextFigureZone>();
            next.m_blockLayer = Locked(next.transform, next);
            Scenes.Build.Set(header, "m_nextFigureZone", next);

            var exit = Scenes.Build.Button("Exit", header.transform);
            PersistentCall.Add(exit, exit.gameObject.AddComponent<ExitGame_btn>(), "OnBthDown");

            // The vibration switch: cleared rows vibrate once it is on (the controller lives in this scene only).
            Scenes.Build.Object<VibrationController>("VibrationController");
            var vibration = Scenes.Build.Object<UISwitcher>("VibrationSwitch", header.transform);
            vibration.isVibrationController = true;
            vibration.mySwitcher = Scenes.Build.Object<Toggle>("VibrationToggle", vibration.transform);
            vibration.mySwitcher.gameObject.AddComponent<Animator>();
            Scenes.Build.Button("Vibration", vibration.transform, vibration, "ChangeSwitcherState");
        }

        static GameObject Locked(Transform zone, MonoBehaviour handler)
        {
            return Scenes.Build.Button("Locked", zone, handler, "OnBlockLayerClick", "locked").gameObject;
        }

        /// <summary>The task bar (shown with a task) with its info button, then skip and undo.</summary>
        static void Footer(Transform canvas)
        {
            var footer = Scenes.Build.Object<GameFooter>("Footer", canvas);

            var bar = Scenes.Build.Object<TaskProgressbar>("TaskBar", footer.transform);
            // The Slider the bar requires came with it.
            var slider = bar.GetComponent<Slider>() ?? bar.gameObject.AddComponent<Slider>();
            var task = Scenes.Build.Label("Task", bar.transform);
            Scenes.Build.Set(bar, "m_taskText", task);
            Scenes.Build.Set(bar, "m_progressText", Scenes.Build.Label("Progress", task.transform));
            Scenes.Build.Set(bar, "m_slider", slider);
            // The slider's On Value Changed, as set in the editor.
            slider.onValueChanged.AddListener(value => bar.RefreshProgressText());
            Scenes.Build.Set(footer, "m_progressBar", bar);
            Scenes.Build.Set(footer, "m_helpBtn", Scenes.Build.Button("TaskInfo", footer.transform, bar, "OnTaskInfoBtnDown").gameObject);

            Scenes.Build.Set(footer, "m_featureButtons", new UseFeatureBtnAbstract[]
            {
                FeatureButton<UseSkipFigureBtn>("Skip", footer.transform),
                FeatureButton<UseRollbackBtn>("Undo", footer.transform),
            });
        }

        /// <summary>A feature button: its charges shown under a label that is on while the feature is open.</summary>
        static T FeatureButton<T>(string name, Transform footer) where T : UseFeatureBtnAbstract
        {
            var button = Scenes.Build.Button(name, footer);
            var feature = button.gameObject.AddComponent<T>();
            PersistentCall.Add(button, feature, "UseFeature");
            var label = Scenes.Build.Object("Charges", button.transform);
            Scenes.Build.Set(feature, "m_label", label);
            Scenes.Build.Set(feature, "m_featureCounterText", Scenes.Build.Label("Count", label.transform));
            return feature;
        }

        static void Timer(Transform canvas)
        {
            var timer = Scenes.Build.Object<GameTimer>("Timer", canvas);
            var text = Scenes.Build.Label("TimeLeft", timer.transform);
            Scenes.Build.Set(timer, "m_timerText", text);
            Scenes.Build.Set(timer, "m_animatorText", text.gameObject.AddComponent<Animator>());
            var clock = Scenes.Build.Object("Clock", timer.transform);
            Scenes.Build.Set(timer, "m_clock", clock);
            Scenes.Build.Set(timer, "m_animatorClock", clock.AddComponent<Animator>());
        }

        /// <summary>The pop-up over the board and the dialogs. The end-of-game dialogs start their opening
        /// on themselves, so they stay active (shown only while open, as their animation would have it).</summary>
        static void GameUI(Transform canvas)
        {
            var ui = Scenes.Build.Object<GameUIController>("GameUI", canvas);
            ui.gameObject.AddComponent<Animator>();
            Scenes.Build.Set(ui, "m_AddedScoreText", Scenes.Build.Label("AddedScore", ui.transform));

            var exit = Dialog<DlgExitGame>("DlgExitGame", ui.transform, false);
            Scenes.Build.Button("ExitGame", exit.transform, exit, "ExitGame");
            Scenes.Build.Button("Restart", exit.transform, exit, "RestartGame");
            Scenes.Build.Set(ui, "m_exitGameDlg", exit);

            var info = Dialog<DlgTaskInfomation>("DlgTaskInfomation", ui.transform, false);
            var name = Scenes.Build.Label("TaskName", info.transform);
            Scenes.Build.Set(info, "m_taskName", name);
            Scenes.Build.Set(info, "m_taskDescText", Scenes.Build.Label("Description", name.transform));
            Scenes.Build.Set(info, "m_timerDescText", Scenes.Build.Label("Timer", name.transform));
            Scenes.Build.Set(info, "m_totalDescText", Scenes.Build.Label("Total", name.transform));
            Scenes.Build.Set(ui, "m_taskInfoDlg", info);

            var complete = Dialog<DlgCompleteTask>("DlgCompleteTask", ui.transform, true);
            Scenes.Build.Set(complete, "m_addGoldText", Prefabs.Award("Gold", complete.transform));
            Scenes.Build.Set(complete, "m_expValueText", Prefabs.Award("XP", complete.transform));
            Scenes.Build.Set(complete, "m_delay", 1f);
            Scenes.Build.Button("Ok", complete.transform, complete, "LoadMainMenu");
            Scenes.Build.Set(ui, "m_dlgCompleteTask", complete);

            var failure = Dialog<DlgTaskFailure>("DlgTaskFailure", ui.transform, true);
            var title = Scenes.Build.Label("Title", failure.transform);
            Scenes.Build.Set(failure, "m_title", title);
            Scenes.Build.Set(failure, "m_message", Scenes.Build.Label("Message", title.transform));
            Scenes.Build.Button("ExitToMenu", failure.transform, failure, "ExitToMenu");
            Scenes.Build.Button("Restart", failure.transform, failure, "RestartGame");
            Scenes.Build.Set(ui, "m_dlgTaskFailure", failure);

            var gameOver = Dialog<DlgGameOver>("DlgGameOver", ui.transform, true);
            Scenes.Build.Set(gameOver, "m_expCountText", Prefabs.Award("XP", gameOver.transform));
            Scenes.Build.Set(gameOver, "m_delay", 1f);
            Scenes.Build.Button("ExitToMenu", gameOver.transform, gameOver, "ExitToMenu");
            Scenes.Build.Button("Restart", gameOver.transform, gameOver, "RestartGame");
            Scenes.Build.Set(ui, "m_dlgGameOver", gameOver);

            var popUp = Scenes.Build.Object<PopUpText>("PopUpText", canvas);
            Scenes.Build.Set(popUp, "m_text", Scenes.Build.Label("Text", popUp.transform));
            Scenes.Build.Set(popUp, "m_animator", popUp.gameObject.AddComponent<Animator>());
        }

        /// <summary>A dialog captioned with its name; its Animator comes with it.</summary>
        static T Dialog<T>(string name, Transform parent, bool active) where T : DlgAbstract
        {
            var go = Scenes.Build.Label(name, parent, name).gameObject;
            go.SetActive(active);
            var dialog = go.AddComponent<T>();
            if (!(dialog is DlgCompleteTask || dialog is DlgGameOver || dialog is DlgTaskFailure))
            {
                Scenes.Build.Button("Close", go.transform, dialog, "CloseDlg");
            }
            return dialog;
        }

        static void AchievementPanel(Transform canvas)
        {
            var panel = Scenes.Build.Object<AchievementCompletedPanel>("AchievementPanel", canvas);
            panel.gameObject.AddComponent<Animator>();
            var name = Scenes.Build.Label("Name", panel.transform);
            Scenes.Build.Set(panel, "m_achievementName", name);
            Scenes.Build.Set(panel, "m_achievementComplete", Scenes.Build.Label("Complete", name.transform));
            Scenes.Build.Set(panel, "m_stars", Enumerable.Range(1, 3).Select(s => Scenes.Build.Object<Image>("Star" + s, name.transform)).ToArray());
        }

        /// <summary>The tip: what it shows is under its shadow (on the canvas), which it turns on and off
        /// itself. The tip itself is under "Inputs", so that it starts when play does: started with the
        /// scene, its pause would be lifted by the set-up that ends with play.</summary>
        static void Tip(Transform canvas, Transform inputs)
        {
            var tip = Scenes.Build.Object<TipScreen>("TipScreen", inputs);
            tip.gameObject.AddComponent<Animator>();
            tip.gameNubmer = TipGameNumber;
            tip.shadowScreen = Scenes.Build.Label("Tip", canvas, "Tip").gameObject;
            Scenes.Build.Button("Close", tip.shadowScreen.transform, tip, "CloseScreen");
            tip.shadowScreen.SetActive(false);
        }
        #endregion
    }
}
