// The main menu's games tab, profile tab, settings, level-up, rate-us and back key, played through
// the host's commands as a player does.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static StartTests;

public class MenuTests : GameTest
{
    static float ShopScroll()
    {
        return TabShop.instance.GetComponent<ScrollRect>().normalizedPosition.y;
    }

    /// <summary>What the named dialog shows, from its caption on.</summary>
    static string Dialog(string screen, string name)
    {
        // The name has to be followed by a newline, which is how a dialog's caption line ends in
        // the printed screen, so the same name elsewhere in a line is not taken for the caption.
        int at = screen.IndexOf(name + "\n", StringComparison.Ordinal);
        // A closed dialog fails the test here, and the message names that dialog.
        Assert.True(at >= 0, name + " is not open");
        // Everything from the caption to the end of the screen is returned, so anything printed
        // below this dialog is also searched by the asserts on the result.
        return screen.Substring(at);
    }

    /// <summary>Back from a game with this much experience earned: the menu loads again.</summary>
    static string ReturnToMenuWith(int experience)
    {
        // The experience is added before the menu reloads, so the menu's start-up finds it and
        // grants the level; 50 is enough to reach level 2.
        User.Instance.ChangeExperience(experience);
        SceneLoader.LoadMainMenu(1);
        // Two seconds let the scene load finish and the level-up dialog open before the screen is
        // printed.
        Player.Run(2f);
        return Host.Screen.Print();
    }

    #region Games tab
    [Fact]
    public void BuyAGameWithGold()
    {
        // A fresh boot starts with 500 gold and two owned games, the amounts the delete-data test
        // checks after a restart.
        Boot();
        Assert.Contains("300", Dialog(Do("click Hexus/Buy"), "DlgBuyGame"));
        Do("click DlgBuyGame/Buy");

        // 500 start gold less Hexus's price of 300 leaves 200.
        Assert.Equal(200, User.Gold);
        Assert.Contains(User.ActiveGames, g => g.id == 3);
        // Once the game is owned, its card shows Play in place of Buy.
        Assert.Contains("Hexus\n  [Play]", Do("show"));
    }

    [Fact]
    public void NotEnoughGoldForAGameOrAFeatureLeadsToTheGoldShop()
    {
        Boot();
        // 500 less 450 leaves 50, below both Hexus's 300 and the 100 for the first Quadris
        // feature.
        User.Instance.ChangeGold(-450);
        Do("click Hexus/Buy");
        string screen = Do("click DlgBuyGame/Buy");
        Assert.Contains("Not enough gold", Dialog(screen, "DlgGoToShop"));
        Assert.DoesNotContain(User.ActiveGames, g => g.id == 3);
        // The prompt's button switches to the shop, so the Games tab is clicked again to reach the
        // features.
        Do("click goToShopBtn");

        Do("click GamesTab");
        Do("click Quadris/Features");
        Do("click FeatureID_1");
        Assert.Contains("Not enough gold", Dialog(Do("click buyButton"), "DlgGoToShop"));
        // A refused buy leaves the feature at level 0.
        Assert.Equal(0, Balance.Instance.GetFeature(1, 1).CurrentLevel);
        screen = Do("click goToShopBtn");

        // The gold is still 50 because neither refused buy spent anything.
        Assert.Equal(50, User.Gold);
        Assert.DoesNotContain("DlgGoToShop", screen);
        Assert.Contains("[GoldPack1]", screen);
        Assert.Equal(0.5f, ShopScroll(), 2);   // the gold section, second of three
    }

    [Fact]
    public void ALockedGameTellsTheLevelItNeeds()
    {
        Boot();
        string screen = Do("click Monix/LvlReq");
        // The card's own label and the pop-up over it.
        Assert.Equal(2, screen.Split("Level 2 required").Length - 1);
        Assert.Contains("Coming soon", screen);
    }

    [Fact]
    public void HelpExplainsTheGame()
    {
        Boot();
        Assert.Contains("How to play Pentas\n  Draw a figure", Dialog(Do("click Pentas/Help"), "DlgHelp"));
    }

    [Fact]
    public void BuyAFeatureSavesItsLevelAndSpendsGold()
    {
        Boot();
        Do("click Quadris/Features");
        Assert.Contains("Next figure", Dialog(Do("click FeatureID_1"), "DlgFeatureDescription"));
        string screen = Do("click buyButton");

        // The first level of feature 1 costs 100, so 500 becomes 400.
        Assert.Equal(400, User.Gold);
        Assert.Equal(1, Balance.Instance.GetFeature(1, 1).CurrentLevel);
        // The tile shows current level over maximum level, so feature 1 has a single level.
        Assert.Contains("[FeatureID_1]\n    1 / 1", screen);
    }

    [Fact]
    public void TheFeaturePanelBuysTheNextLevelOfTheFeatureJustBought()
    {
        Boot();
        User.Instance.LevelUp();   // the undo needs level 2
        Assert.DoesNotContain("[buyFeatureBtn]", Do("click Quadris/Features"));   // no Buy until a buy
        Do("click FeatureID_1");
        Do("click buyButton");
        Do("click FeatureID_5");
        Do("click buyButton");     // 500 - 100 - 150 left
        // 500 less 100 less 150 leaves 250, which is short of the next level; adding 50 below
        // makes it affordable and leaves exactly 0, so that level costs 300.
        Assert.Contains("Not enough gold", Dialog(Do("click buyFeatureBtn"), "DlgGoToShop"));

        // Closing the shop prompt keeps the feature panel open, so its buy button can be pressed
        // again.
        Do("click DlgGoToShop/Close");
        User.Instance.ChangeGold(50);
        Do("click buyFeatureBtn");
        Assert.Equal(2, Balance.Instance.GetFeature(1, 5).CurrentLevel);
        Assert.Equal(0, User.Gold);
    }

    [Fact]
    public void AFeatureWithoutItsParentOrLevelSaysSoAndOffersNoBuy()
    {
        Boot();
        Do("click Quadris/Features");
        string dialog = Dialog(Do("click FeatureID_2"), "DlgFeatureDescription");
        Assert.Contains("Buy the previous upgrade first", dialog);
        // Both missing conditions are listed together, and the dialog offers no buy while either
        // one holds.
        Assert.Contains("Requires level 2", dialog);
        Assert.DoesNotContain("[buyButton]", dialog);

        Do("click okButton");
        Do("click FeatureID_1");
        Do("click buyButton");
        // After feature 1 is bought, only the level requirement is left.
        dialog = Dialog(Do("click FeatureID_2"), "DlgFeatureDescription");
        Assert.DoesNotContain("Buy the previous upgrade first", dialog);
        Assert.Contains("Requires level 2", dialog);
    }

    [Fact]
    public void ClaimAnAchievementsGems()
    {
        Boot();
        Balance.Instance.AchievementsDictionary["Quadris"][0].SetProgress(1000);   // as played
        Do("click Quadris/Achievements_btn");
        string screen = Do("click GetAward_b");

        Assert.Equal(35, User.Gems);
        // After the claim, the row shows the 5000-point goal with the same 1000 progress.
        Assert.Contains("Score 5000 points\n  1000 / 5000", Dialog(screen, "DlgAchievements"));
    }

    [Fact]
    public void ThePreviewListsTheGamesNotOwned()
    {
        Boot();
        string dialog = Dialog(Do("click MoreGames"), "DlgPreviewGames");

        Assert.Contains("Hexus", dialog);
        Assert.DoesNotContain("Quadris", dialog);   // owned
        Assert.DoesNotContain("Monix", dialog);     // a placeholder until level 2
    }

    [Fact]
    public void ThePreviewHidesTheTilesLeftWithoutAGame()
    {
        // The file goes in the test's own data folder and is deleted with it in Dispose.
        string file = Path.Combine(DataDir, "server-balance.json");
        // The bundled local balance copied to the build output is the starting point.
        var balance = LitJson.JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "BalanceLocalCopy.json")));
        ((System.Collections.IDictionary)balance["Games"]).Remove("Quadromino");   // five playable games for six tiles
        File.WriteAllText(file, balance.ToJson());
        // Start points GAME_SERVER_URL at this process before Boot, so the boot loads the edited
        // balance; leaving the using block kills the server.
        using (ServerTests.GameServer.Start("--balance", file))
        {
            Boot();
            string dialog = Dialog(Do("click MoreGames"), "DlgPreviewGames");

            Assert.Contains("Hexus", dialog);
            Assert.Equal(3, dialog.Split("[Add]").Length - 1);   // Hexus, Monix, Pentamino
        }
    }

    [Fact]
    public void AddInThePreviewOffersAnOpenGameAtTheNextGamesPrice()
    {
        Boot();
        Do("click MoreGames");
        Assert.DoesNotContain("DlgBuyGame", Do("click Monix/Add"));   // locked
        // Add on an open game opens the buy dialog with the game's description and its price of
        // 300.
        Assert.Contains("Hexus\n  Place figures on a field of hexagons and fill lines to clear them.\n  300", Do("click Hexus/Add"));
    }
    #endregion

    #region Profile
    [Fact]
    public void SetTheNameOnce()
    {
        Boot();
        Do("click ProfileTab");
        Do("click EditName");
        Do("type NameInput Ann");
        string screen = Do("click DlgInputName/Ok");

        Assert.Equal("Ann", User.UserName);
        Assert.Contains("Name\n  Ann", screen);
        // Once a name is saved, the edit button is gone, so the name can be set only once.
        Assert.DoesNotContain("[EditName]", screen);
    }

    [Fact]
    public void AnEmptyNameIsRefused()
    {
        Boot();
        Do("click ProfileTab");
        Do("click EditName");
        // With the input empty, the dialog hides its Ok button.
        Assert.DoesNotContain("[Ok]", Dialog(Do("type NameInput"), "DlgInputName"));
        // The Ok handler is invoked directly because its button is hidden, to check that the
        // handler itself refuses an empty name.
        Do("press DlgInputName.OnOkBtnDown");
        Assert.Contains("<NameInput: >", Do("show"));   // still open

        string screen = Do("click DlgInputName/Close");
        // Closing without a name leaves the stored name empty, and the profile asks for one
        // instead.
        Assert.Equal("", User.UserName);
        Assert.Contains("Enter a name to take part in the records", screen);
    }
    #endregion

    #region Settings
    /// <summary>
    /// The button name and the saved key are the same except for the assistant, whose button is
    /// AssistantOn and whose key is Assistant.
    /// </summary>
    [Theory]
    [InlineData("Music", "Music")]
    [InlineData("Sounds", "Sounds")]
    [InlineData("Hint", "Hint")]
    [InlineData("Notifications", "Notifications")]
    [InlineData("AssistantOn", "Assistant")]
    public void ASettingsToggleSavesItsFlagAndShowsItsOverlay(string button, string key)
    {
        Boot();
        Do("click Settings");
        string screen = Do("click " + button);

        // On a fresh data folder every flag starts on, so the first click turns it off and saves
        // false.
        Assert.False(Data.GetBool(key));
        Assert.Contains("[" + button + "]\n    off", Dialog(screen, "DlgSettings"));
        Do("click " + button);
        Assert.True(Data.GetBool(key));
    }

    [Fact]
    public void PrivacyAndTermsOpenTheirPages()
    {
        Boot();
        Do("click Settings");
        Do("click Privacy");
        Do("click TermsOfService");
        // Application.OpenURL leaves a line on standard error, which the base class captures in
        // m_log.
        Assert.Contains("[Application.OpenURL] http://priratro.example/?page_id=583", m_log.ToString());
        Assert.Contains("[Application.OpenURL] http://priratro.example/?page_id=991", m_log.ToString());
    }

    [Fact]
    public void RateFromTheSettingsOpensTheStoreOnce()
    {
        Boot();
        Do("click Settings");
        Do("click RateUs");
        // Rating from the settings sets the static already-rated flag, so the prompt is not
        // offered again.
        Assert.True(DlgRateUs.IsAlreadyRated);
        Assert.Contains("[Application.OpenURL] market://", m_log.ToString());
    }

    [Fact]
    public void DeleteDataRestartsFromTheBootSceneWithNothingSaved()
    {
        Boot();
        Do("click Hexus/Buy");
        Do("click DlgBuyGame/Buy");
        ShopTasksTests.Reveal();
        Do("click Settings");
        Do("press DlgSettings.DeleteSaveData");   // the debug group's button
        // Two seconds let the reset go back through the boot scene and reach the main menu.
        Player.Run(2f);

        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        // Start gold and the two starting games are back, so the bought Hexus and the spent gold
        // are gone.
        Assert.Equal(500, User.Gold);
        Assert.Equal(2, User.ActiveGames.Count);
    }
    #endregion

    #region Frame
    [Theory]
    [InlineData("click Add", 0f)]                          // on the Games tab: the bottom of the shop
    [InlineData("press MainMenuHeader.GoToShop Gems", 1f)]
    public void APlusButtonJumpsToItsShopSection(string command, float scroll)
    {
        Boot();
        string screen = Do(command);
        // The jump to the section is animated, so a second runs before the scroll position is
        // read.
        Player.Run(1f);

        Assert.Contains("[GemPack1]", screen);
        Assert.Equal(scroll, ShopScroll(), 2);
    }

    [Fact]
    public void AddLevelRaisesTheLevelAndOpensTheLevelUpDialog()
    {
        Boot();
        string screen = Do("press MainMenuHeader.AddLevel");
        Assert.Equal(2, User.Instance.CurrentLevel.levelValue);
        Assert.Contains("DlgLvlUp\n  slider 1.5/5\n  2\n  Monix", screen);
    }

    [Fact]
    public void BackClosesTheTopDialogOrAsksToQuit()
    {
        Boot();
        Do("click Settings");
        Do("click Privacy");
        // Privacy only opens a page, so the escape key closes the settings dialog, the top one.
        Assert.DoesNotContain("DlgSettings", Do("key escape"));

        // With no dialog left open, the escape key asks to quit instead.
        Assert.Contains("DlgExitApp", Do("key escape"));
        Do("click DlgExitApp/Exit");
        Assert.Contains("[Application.Quit]", m_log.ToString());
    }

    [Fact]
    public void ExperienceEarnedGivesTheLevelUpAndItsTaskPackOnReturnToTheMenu()
    {
        Boot();
        string screen = ReturnToMenuWith(50);
        Assert.Equal(2, User.Instance.CurrentLevel.levelValue);
        // The level-up dialog shows the task pack it grants.
        Assert.Contains("×3", Dialog(screen, "DlgLvlUp"));

        // A tap dismisses the level-up dialog, which hands its pack to the tasks box.
        Do("drag 0 0 0 0");
        // The two starting tasks plus the three from the pack.
        Assert.Equal(2 + 3, User.Instance.ActiveTasks.Count);
        Assert.True(TasksBox_OpenScene.instance.IsOpen);   // handed on to the reveal
    }

    [Fact]
    public void TheRatePromptFollowsALevelUpFromLevelThree()
    {
        Boot();
        // Experience and a direct level-up first, so the level-up on return happens at level three
        // or above.
        User.Instance.ChangeExperience(50);
        User.Instance.LevelUp();
        ReturnToMenuWith(120);
        Do("drag 0 0 0 0");
        ShopTasksTests.Reveal();

        Assert.Contains("Later", Dialog(Do("show"), "DlgRateUs"));
        // The counter records that the prompt was shown once.
        Assert.Equal(1, Data.GetInt("RateUsCounter"));
    }

    [Fact]
    public void TheRatePromptsAnswers()
    {
        Boot();
        // The dialog is opened directly rather than through a level-up, so each answer can be
        // tried in turn.
        var rateUs = MainMenuDialogs.instance.RateUsDlg;
        rateUs.OpenDlg();
        Do("click lateNeverBtn");            // later
        Assert.False(rateUs.IsOpened);
        Assert.False(DlgRateUs.IsAlreadyRated);

        rateUs.OpenDlg();
        Do("click lateNeverBtn");
        rateUs.OpenDlg();                    // the third show offers "never"
        Assert.Contains("Never", Dialog(Do("show"), "DlgRateUs"));
        Do("click lateNeverBtn");
        Assert.True(DlgRateUs.IsAlreadyRated);
        Assert.DoesNotContain("market://", m_log.ToString());

        // The static flag is reset so the rate button can be tried on the same dialog.
        DlgRateUs.IsAlreadyRated = false;
        rateUs.OpenDlg();
        Do("click rateBtn");
        Assert.True(DlgRateUs.IsAlreadyRated);
        Assert.False(rateUs.IsOpened);
        Assert.Contains("[Application.OpenURL] market://", m_log.ToString());
    }
    #endregion
}
