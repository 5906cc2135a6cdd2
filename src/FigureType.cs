/*
 * Where a figure waits: the one being placed, the next one, or the one kept in the hold zone.
 */
public enum FigureType
{
    Current,
    Next,
    Hold
}
