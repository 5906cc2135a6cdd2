/*
 * Loads the sprites that differ per game from the Resources folder. Each getter builds its path
 * from a fixed folder and prefix plus the game ID; ID 0 gives the placeholder art of a game that
 * is still to come. Get loads any asset by its full path.
 */
using UnityEngine;

public static class ResourcesLoader
{
    #region Paths

    private const string GameIconPath = "games/game_icon_";
    private const string BlueGameIconPath = "games/game_icon_blue_";
    private const string UnavailableGameIconPath = "games/game_icon_unavailable_";
    private const string ShopBackgroundPath = "shop/shop_game_bg_";
    private const string TaskBackgroundPath = "tasks/task_bg_";
    private const string CloseTaskBtnPath = "tasks/close_task_btn_";

    #endregion

    public static T Get<T>(string path) where T : Object
    {
        return Resources.Load<T>(path);
    }

    public static Sprite GetSprite(string pathPrefix, int gameId)
    {
        return Get<Sprite>(pathPrefix + gameId);
    }

    public static Sprite GetGameIconSprite(int gameId)
    {
        return GetSprite(GameIconPath, gameId);
    }

    public static Sprite GetBlueGameIconSprite(int gameId)
    {
        return GetSprite(BlueGameIconPath, gameId);
    }

    public static Sprite GetUnavailableGameIconSprite(int gameId)
    {
        return GetSprite(UnavailableGameIconPath, gameId);
    }

    public static Sprite GetShopBackgroundSprite(int gameId)
    {
        return GetSprite(ShopBackgroundPath, gameId);
    }

    public static Sprite GetTaskBackgroundSprite(int gameId)
    {
        return GetSprite(TaskBackgroundPath, gameId);
    }

    public static Sprite GetCloseTaskBtnSprite(int gameId)
    {
        return GetSprite(CloseTaskBtnPath, gameId);
    }
}
