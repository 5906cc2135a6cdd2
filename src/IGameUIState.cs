/*
 * One look of a game's card in the games tab: playable, buyable, locked by level or coming later.
 * Init fills the card for the given game.
 */
public interface IGameUIState
{
    void Init(Game game);
}
