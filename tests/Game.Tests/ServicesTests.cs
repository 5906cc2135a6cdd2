// The services through their stand-ins: the store, the ads, notifications, analytics, audio,
// vibration, share and the support mail. What the stand-ins do shows in the log, as for a player.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Host;
using Host.Scenes;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static StartTests;

/// <summary>
/// Each test boots the game with StartTests.Boot, drives it with Do commands and then checks two
/// things: the text written to m_log, which comes from GameTest, and the user's saved values.
/// </summary>
public class ServicesTests : GameTest
{
    /// <summary>
    /// Rebuilds the string from the whole writer on each read, so a check sees every line since the
    /// writer was last cleared, boot lines included.
    /// </summary>
    string Log { get { return m_log.ToString(); } }

    /// <summary>
    /// Reads the named AudioSource field off the audio controller's instance through Build.Get. The
    /// name has to match that controller's field, such as "m_backgroundMusic".
    /// </summary>
    static AudioSource Source(string field)
    {
        return Build.Get<AudioSource>(AudioController.GetInstance(), field);
    }

    #region Purchases
    [Fact]
    public void BuyingGemsShowsTheStorePriceAndIsAnsweredUnpaid()
    {
        Boot();
        // The shop tab's printout has to carry the price that the store reports for the gem pack.
        Assert.Contains("$0.01", Do("click ShopTab"));

        Do("click GemPack1");

        Assert.Contains("not paid", Log);
        // 30 gems is what a fresh boot gives, so an unpaid purchase leaves the balance unchanged.
        Assert.Equal(30, User.Gems);
    }

    [Fact]
    public void BuyingATimerBoxIsAnsweredUnpaid()
    {
        Boot();
        Do("click ShopTab");

        Do("click SuperGold");

        Assert.Contains("Store: purchase of box_super_gold not paid", Log);
        // An unpaid box purchase must not add its timer task.
        Assert.DoesNotContain("SuperGold", User.Instance.TimersTasks);
    }

    [Fact]
    public void APaidPurchaseIsRefusedByTheValidatorAndGrantsNothing()
    {
        Boot();
        // What the store would hand back for a paid purchase: the product with a receipt.
        foreach (Product product in new[] { IAPManager.Products.First(p => p.definition.type == ProductType.Consumable), IAPManager.Products.First(p => p.definition.id == "box_super_gold") })
        {
            // Sets the product's receipt through reflection to a GooglePlay JSON whose Payload is
            // the store-specific id.
            typeof(Product).GetProperty("receipt").SetValue(product, "{\"Store\":\"GooglePlay\",\"Payload\":\"" + product.definition.storeSpecificId + "\"}");
            // PurchaseEventArgs has no public constructor, so it is built through its non-public
            // one that takes the product.
            var args = (PurchaseEventArgs)Activator.CreateInstance(typeof(PurchaseEventArgs), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { product }, null);
            // Hands the purchase straight to ProcessPurchase without going through the store's own
            // buying flow.
            SingletonGameObject<IAPManager>.Instance.ProcessPurchase(args);
        }

        Assert.Contains("Invalid receipt, not unlocking content", Log);
        Assert.Equal(30, User.Gems);
        Assert.DoesNotContain("SuperGold", User.Instance.TimersTasks);
        // A refused receipt must not mark the user as a payer either.
        Assert.False(User.IsPayer);
    }

    [Fact]
    public void RestorePurchasesSaysAndroidHasNone()
    {
        Boot();
        Do("click Settings");

        Do("press DlgSettings.OnRestorePurchaseBtnDown");

        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android", Log);
    }
    #endregion

    #region Rewarded video
    [Fact]
    public void AWatchedVideoAddsThePacksTasks()
    {
        Boot();
        // Counted before the video so the later check measures only what the reward adds.
        int before = User.Instance.ActiveTasks.Count;
        Do("click ShopTab");
        Do("click VideoPack");

        Do("click Watch");

        Assert.Contains("Video completed. User rewarded", Log);
        // The count must grow by exactly the tasksCount that the balance gives the VideoPack.
        Assert.Equal(before + Balance.Instance.TaskPackDictionary["VideoPack"].tasksCount, User.Instance.ActiveTasks.Count);
    }
    #endregion

    #region Notifications
    [Fact]
    public void PauseSchedulesANotificationForACountingBoxAndResumeCancelsIt()
    {
        // The game server lives for the using block and is disposed at its end.
        using (ServerTests.GameServer.Start())
        {
            BootConnected();
            Do("click TasksTab");
            // Opens the ready Wooden box, which starts its cooldown timer.
            Do("click Box_Wooden/speedUp_btn");

            Do("pause");
            // Assert.Single with a predicate demands exactly one scheduling line, not merely at
            // least one.
            string line = Assert.Single(Log.Split('\n'), l => l.Contains(" scheduled in "));
            // Takes the 8 characters after " in " as hh:mm:ss. For example, "00:29:58" parses to
            // 1798 seconds.
            var delay = TimeSpan.Parse(line.Substring(line.IndexOf(" in ") + 4, 8));
            // The delay must lie between one second and the Wooden pack's cooldown.
            Assert.InRange(delay.TotalSeconds, 1, Balance.Instance.TaskPackDictionary["Wooden"].cooldown);

            Do("resume");
            // Resuming must cancel exactly the one notification that was scheduled.
            Assert.Contains("Notifications cancelled: 1", Log);
        }
    }

    [Fact]
    public void NoNotificationWhenNoBoxCountsOrTheSettingIsOff()
    {
        using (ServerTests.GameServer.Start())
        {
            BootConnected();
            Do("pause");
            // A pause and resume with no box counting must schedule nothing. The final
            // DoesNotContain covers this pause too, because the log is never cleared.
            Do("resume");

            Do("click TasksTab");
            Do("click Box_Wooden/speedUp_btn");
            // Lets the box reveal finish so the Settings button can be reached.
            ShopTasksTests.Reveal();
            Do("click Settings");
            Do("click Notifications");
            // The box is still counting here, so the setting alone is what stops the notification.
            Assert.False(Balance.Instance.TaskPackDictionary["Wooden"].IsTimerEnded);
            Assert.False(Settings.NotificationsOn);
            Do("pause");
            Assert.DoesNotContain(" scheduled in ", Log);
        }
    }

    static void BootConnected()
    {
        Boot();
        // At most 20 runs of half a second, which is ten seconds of game time, before the
        // assertion fails.
        for (int i = 0; i < 20 && !AppTimer.IsConnectedToServer; i++)
        {
            Player.Run(0.5f);
        }
        Assert.True(AppTimer.IsConnectedToServer);
    }

    #endregion

    #region Analytics
    [Fact]
    public void AnalyticsLogsNoEventTwiceAfterTheBootSceneRanAgain()
    {
        Boot();
        Do("click ShopTab");
        Do("click GemPack1");
        // start_purchase events after one purchase. This must be non-zero, or the doubling check
        // below would pass trivially.
        int once = StartPurchaseLines();
        Assert.NotEqual(0, once);

        Do("click Settings");
        // UpdateJson runs the boot scene again, and the two seconds that follow bring the game
        // back to the menu.
        Do("press DlgSettings.UpdateJson");
        Player.Run(2f);
        Do("click ShopTab");
        Do("click GemPack1");

        // After the second boot, exactly one root object carries an AnalyticsMonitor.
        Assert.Single(Player.RootObjects, go => go.GetComponent<AnalyticsMonitor>() != null);
        // Each purchase must add the same number of lines. With once = 1 the total must be 2, not
        // 3 as a second monitor would make it.
        Assert.Equal(2 * once, StartPurchaseLines());
    }

    int StartPurchaseLines()
    {
        // A line counts only if it is both a GoogleAnalyticsV3 event and in the start_purchase
        // category.
        return Log.Split('\n').Count(l => l.Contains("GoogleAnalyticsV3 event") && l.Contains("category=start_purchase"));
    }
    #endregion

    #region Music and sounds
    [Fact]
    public void MenuMusicPlaysAndStopsWithTheSetting()
    {
        Boot();
        Assert.True(Source("m_backgroundMusic").isPlaying);
        Assert.False(Source("m_gameMusic").isPlaying);
        Do("click Settings");

        // The Music switch toggles, so one click stops the menu music and a second click restarts
        // it.
        Do("click Music");
        Assert.False(Source("m_backgroundMusic").isPlaying);

        Do("click Music");
        Assert.True(Source("m_backgroundMusic").isPlaying);
    }

    [Fact]
    public void AnySceneButTheMenuPlaysTheGameMusic()
    {
        Boot();
        Do("click Settings");

        // Uses Program.Execute and a single frame instead of Do. This checks while the boot scene
        // is still active, before Do's half second could leave it.
        Program.Execute("press DlgSettings.UpdateJson");
        Player.Frame();
        Assert.Equal(BootScene.Name, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.True(Source("m_gameMusic").isPlaying);
        Assert.False(Source("m_backgroundMusic").isPlaying);

        // Two seconds later the menu is back, and so is its music.
        Player.Run(2f);
        Assert.True(Source("m_backgroundMusic").isPlaying);
        Assert.False(Source("m_gameMusic").isPlaying);
    }

    [Fact]
    public void ClicksSoundOnlyWhileSoundsAreOn()
    {
        Boot();
        Do("click Settings");
        Do("click Sounds");
        // Clears the log so that only the click made with sounds off is checked.
        m_log.GetStringBuilder().Clear();

        Do("click DlgSettings/Close");
        Assert.DoesNotContain("[AudioSource.Play]", Log);

        Do("click Settings");
        Do("click Sounds");
        Assert.Contains("[AudioSource.Play] btnClick", Log);
    }
    #endregion

    #region Vibration
    [Fact]
    public void TheGamesVibrationSwitchMakesAClearedRowVibrate()
    {
        Boot();
        Do("click Quadris/Play");
        // Drags from (3.5, 12) to the board targets that the tutorial expects.
        Do("drag 3.5 12 0.5 2");   // the tutorial's placements: the third one clears a row
        Do("drag 3.5 12 3.5 3");
        Do("click Vibration");
        // No row has been cleared yet, so no vibration can have been logged.
        Assert.DoesNotContain("[Handheld.Vibrate]", Log);

        // This third placement clears a row, which must vibrate now that the switch was clicked.
        Do("drag 3.5 12 6.5 2");
        Assert.Contains("[Handheld.Vibrate]", Log);
    }
    #endregion

    #region Share and support mail
    [Fact]
    public void ShareStartsAnAndroidChooserWithTheShareText()
    {
        Boot();
        Do("click Settings");

        Do("click Share");

        // Single fails unless exactly one AndroidJava line was logged.
        string line = Log.Split('\n').Single(l => l.StartsWith("[AndroidJava]"));
        Assert.Contains("startActivity(android.content.Intent.createChooser(", line);
        Assert.Contains("ACTION_SEND", line);
        // The chooser must carry the localized share text, whatever the current language gives.
        Assert.Contains(Localization.Get("dlg_settings_shareText"), line);
    }

    [Fact]
    public void SupportOpensAMailToSupportWithTheUserId()
    {
        Boot();
        Do("click Settings");

        Do("click AndroidButtons/Help");

        // Exactly one OpenURL line must be logged.
        string line = Log.Split('\n').Single(l => l.StartsWith("[Application.OpenURL]"));
        Assert.Contains("mailto:support@", line);
        // The mail link must include this user's ID.
        Assert.Contains(User.ID, line);
    }
    #endregion
}
