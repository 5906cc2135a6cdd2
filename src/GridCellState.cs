/*
 * What a board cell holds: nothing, a block being drawn, a placed block, or a placed gold block.
 */
public enum GridCellState
{
    Empty,
    Drawed,
    Full,
    Gold
}
