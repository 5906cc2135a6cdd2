/*
 * The prefabs the main menu and the services instantiate, made once and kept (prefabs are assets:
 * they outlive scene loads). Their buttons are wired to the prefab's own handlers, as the editor
 * would, and each clone gets them pointing at itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    public static class Prefabs
    {
        static GameObject s_audioController, s_gameItem, s_tasksBox, s_taskCard, s_coin, s_gem, s_exp;

        /// <summary>"prefabs/AudioController": the controller and one AudioSource a sound.</summary>
        public static GameObject AudioController()
        {
            return Once(ref s_audioController, () =>
            {
                var prefab = Build.Prefab("AudioController");
                prefab.AddComponent<AudioController>();
                SceneFiller.Fill(prefab);
                return prefab;
            });
        }

        /// <summary>A game card of the Games tab: one child per state, only one of them shown.</summary>
        public static GameObject GameItem()
        {
            return Once(ref s_gameItem, () =>
            {
                var prefab = Build.Prefab("GameItem");
                var item = prefab.AddComponent<GameUIElement>();

                // Each state carries its game's title, so that the rest of the card shows under it.
                var play = State<GameUI_canPlayState>("PlayState", prefab.transform, "m_gameTitle");
                var playButton = Build.Button("Play", play.transform, play, "OnPlayBtnDown");
                var features = Build.Button("Features", play.transform, play, "OnOpenFeatureDlgBtnDown");
                var records = Build.Button("Records", play.transform, play, "OnOpenRecordsDlgBtnDown");
                var help = Build.Button("Help", play.transform, play, "OnOpenHelpDlgBtnDown");
                var achievements = Build.Button("Achievements_btn", play.transform, play, "OnOpenAchievementDlgBtnDown");
                // Index 1 is the features button (the features tutorial presses PlayStateButtons[1]).
                Build.Set(play, "m_btns", new[] { playButton, features, records, help, achievements });
                Build.Set(play, "m_featuresCount", Badge("NewFeatures", features.transform));
                Build.Set(play, "m_achievemntsCount", Badge("NewAchievements", achievements.transform));
                var newRecord = Build.Object<Image>("NewRecord", records.transform);
                Build.Label("Text", newRecord.transform, "new record");
                Build.Set(play, "m_recordNewLabel", newRecord);

                var buy = State<GameUI_canBuyState>("BuyState", prefab.transform, "m_gameName");
                Build.Set(buy, "m_gameDescription", Build.Label("Description", buy.transform));
                Build.Set(buy, "m_gamePriceTxt", Build.LabelOf(Build.Button("Buy", buy.transform, buy, "OnBuyGameBtnDown", "")));

                var locked = State<GameUI_UnavailableState>("LvlReqState", prefab.transform, "m_gameName");
                Build.Set(locked, "m_gameDescription", Build.Label("Description", locked.transform));
                Build.Set(locked, "m_onLvlText", Build.LabelOf(Build.Button("LvlReq", locked.transform, locked, "OnLvlReqBtnDown", "")));

                var coming = State<GameUI_ComingState>("ComingState", prefab.transform, "m_gameName");
                Build.Set(coming, "m_coming", Build.Label("Coming", coming.transform));

                Build.Set(item, "m_playState", play);
                Build.Set(item, "m_buyState", buy);
                Build.Set(item, "m_unavailableState", locked);
                Build.Set(item, "m_comingState", coming);
                SceneFiller.Fill(prefab);
                return prefab;
            });
        }

        /// <summary>The box that drops in when new tasks come: it falls on the ground and opens.</summary>
        public static GameObject TasksBox()
        {
            return Once(ref s_tasksBox, () =>
            {
                var prefab = Build.Prefab("TasksBox");
                prefab.AddComponent<SpriteRenderer>();
                prefab.AddComponent<Rigidbody2D>();
                prefab.AddComponent<BoxCollider2D>();
                var box = prefab.AddComponent<TasksBox>();
                Build.Set(box, "m_animator", prefab.AddComponent<Animator>());
                Build.Set(box, "m_openBox", Build.Object<SpriteRenderer>("OpenBox", prefab.transform, false));
                Build.Set(box, "m_closeBox", Build.Object<SpriteRenderer>("CloseBox", prefab.transform));
                SceneFiller.Fill(prefab);
                return prefab;
            });
        }

        /// <summary>The card of one new task that flies out of the box.</summary>
        public static GameObject TaskCard()
        {
            return Once(ref s_taskCard, () =>
            {
                var prefab = Build.Prefab("TaskCard");
                var card = prefab.AddComponent<TaskFromBox>();
                Build.Set(card, "m_animator", prefab.AddComponent<Animator>());
                var title = Build.Label("Game", prefab.transform);
                Build.Set(card, "m_gameName", title);
                Build.Set(card, "m_taskDescription", Build.Label("Description", title.transform));
                Build.Set(card, "m_awardGold", Award("Gold", title.transform));
                Build.Set(card, "m_awardXp", Award("XP", title.transform));
                Build.Set(card, "m_progressBar", Build.Slider("Progress", title.transform));
                Build.Set(card, "m_hardLvlObjects", Stars(title.transform));
                SceneFiller.Fill(prefab);
                return prefab;
            });
        }

        public static FlyableObject Coin() { return Flyable(ref s_coin, "Coin"); }
        public static FlyableObject Gem() { return Flyable(ref s_gem, "Gem"); }
        public static FlyableObject Exp() { return Flyable(ref s_exp, "Exp"); }

        static FlyableObject Flyable(ref GameObject cache, string name)
        {
            return Once(ref cache, () =>
            {
                var prefab = Build.Prefab(name);
                prefab.AddComponent<SpriteRenderer>();
                prefab.AddComponent<FlyableObject>();
                SceneFiller.Fill(prefab);
                return prefab;
            }).GetComponent<FlyableObject>();
        }

        static T State<T>(string name, Transform card, string titleField) where T : MonoBehaviour
        {
            var state = Build.Object<T>(name, card);
            Build.Set(state, titleField, state.gameObject.AddComponent<Text>());
            return state;
        }

        /// <summary>A counter badge: an Image with the number as its Text child.</summary>
        public static Image Badge(string name, Transform parent)
        {
            var badge = Build.Object<Image>(name, parent);
            Build.Label("Count", badge.transform);
            return badge;
        }

        /// <summary>A reward: its caption ("Gold", "XP") with the amount under it.</summary>
        public static Text Award(string caption, Transform parent)
        {
            return Build.Label("Amount", Build.Label(caption, parent, caption).transform);
        }

        /// <summary>Five difficulty stars; each one's first child is the filled star.</summary>
        public static Image[] Stars(Transform parent)
        {
            var holder = Build.Object("Stars", parent);
            var stars = new Image[5];
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i] = Build.Object<Image>("Star" + (i + 1), holder.transform);
                Build.Object<Image>("Fill", stars[i].transform);
            }
            return stars;
        }

        static GameObject Once(ref GameObject cache, Func<GameObject> make)
        {
            if (cache == null)
            {
                cache = make();
            }
            return cache;
        }
    }
}
