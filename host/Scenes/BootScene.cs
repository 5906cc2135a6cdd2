/*
 * The boot scene, DownloadBalance (build index 0): the camera, the EventSystem, the start object
 * with the game's DownloadBalance class, and the two dialogs it may open, both hidden at first:
 * the update prompt and the bad-profile notice (which opens itself when shown).
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host.Scenes
{
    public static class BootScene
    {
        public const string Name = "DownloadBalance";

        public static void Build()
        {
            var camera = Scenes.Build.MainCamera();
            var eventSystem = Scenes.Build.Object<EventSystem>("EventSystem");
            var start = Scenes.Build.Object<DownloadBalance>("DownloadBalance");

            var canvas = Scenes.Build.Object<Canvas>("Canvas");
            var update = Scenes.Build.Object<DlgUpdateGame>("DlgUpdateGame", canvas.transform, false);
            Scenes.Build.Set(update, "m_title", Scenes.Build.Label("Title", update.transform));
            Scenes.Build.Set(update, "m_message", Scenes.Build.Label("Message", update.transform));
            var updateBtn = Scenes.Build.Button("Update", update.transform, update, "OnUpdateBtnDown", "");
            Scenes.Build.Set(update, "m_updateBtnText", Scenes.Build.LabelOf(updateBtn));

            var badProfile = Scenes.Build.Object<DldBadProfile>("DlgBadProfile", canvas.transform, false);
            Scenes.Build.Set(badProfile, "m_title", Scenes.Build.Label("Title", badProfile.transform));
            Scenes.Build.Set(badProfile, "m_message", Scenes.Build.Label("Message", badProfile.transform));
            var okBtn = Scenes.Build.Button("Ok", badProfile.transform, badProfile, "OnBtnOkDown", "");
            Scenes.Build.Set(badProfile, "m_updateBtnText", Scenes.Build.LabelOf(okBtn));

            SceneFiller.Fill(camera.gameObject, eventSystem.gameObject, start.gameObject, canvas.gameObject);
        }
    }
}
