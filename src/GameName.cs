/*
 * The games, by id. The value is the game's id in the balance and the build index of its scene;
 * the name is its key in the balance's "Games", "Tasks", "Features" and "Achievements", and in
 * lower case the start of its "_name" text key. Ids 1 to 6 are the playable games, Quadris, the
 * game every player starts with, first. Ids above 6 are games that are still to come. None (0) is
 * no game.
 */
public enum GameName
{
    None = 0,
    Quadris = 1,
    Pentas = 2,
    Hexus = 3,
    Monix = 4,
    Pentamino = 5,
    Quadromino = 6,
    ComingSoon = 7
}
