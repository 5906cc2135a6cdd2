/*
 * The five-block figures, named after the letters they look like, and the single block.
 * PentasFigureHolder gives the cells of each in every rotation.
 */
public enum PentasShape
{
    Figure_F,
    Figure_I,
    Figure_L,
    Figure_N,
    Figure_P,
    Figure_T,
    Figure_U,
    Figure_V,
    Figure_W,
    Figure_X,
    Figure_Y,
    Figure_Z,
    Figure_SingleBlock
}
