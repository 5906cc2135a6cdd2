/*
 * Supplies cell layouts per piece type: GetFigureShapes fills a name-to-points dictionary with the
 * variants of the requested piece, using GetVectorList for the five-cell ones, then copies each
 * entry into a Figure.Shape. Every call builds new lists, and in every variant the first point is
 * the anchor (0, 0).
 */
using UnityEngine;
using System.Collections.Generic;

public class PentasFigureHolder
{

    /// <summary>
    /// An unhandled PentasShape leaves the dictionary empty and yields a zero-length array. Variant
    /// counts: I 2; T, U, V, W and Z 4; F, L, N, P and Y 8; X and SingleBlock 1.
    /// </summary>
    public static Figure.Shape[] GetFigureShapes(PentasShape shape)
    {
        // Keys must be unique within a case, since Dictionary.Add throws ArgumentException on a
        // duplicate, so a new variant needs the next free Shape_N name.
        Dictionary<string, List<Vector2>> shapePoints = new Dictionary<string, List<Vector2>>();
        List<Vector2> list = new List<Vector2>();

        switch (shape)
        {
            case PentasShape.Figure_F:

                // Example: F Shape_1 gives (0,0), (0,1), (-1,1), (0,2), (1,2), a column of three
                // from the anchor with one cell left of the middle and one right of the top.
                list = GetVectorList(0, 0, 0, 1, -1, 1, 0, 2, 1, 2);
                shapePoints.Add("Shape_1", list);

                list = GetVectorList(0, 0, 1, 0, 1, 1, 2, 0, 2, -1);
                shapePoints.Add("Shape_2", list);

                list = GetVectorList(0, 0, 1, 0, 1, 1, 2, 1, 1, 2);
                shapePoints.Add("Shape_3", list);

                list = GetVectorList(0, 0, 0, -1, 1, -1, 1, -2, 2, -1);
                shapePoints.Add("Shape_4", list);

                list = GetVectorList(0, 0, 1, 0, 1, -1, 2, -1, 1, -2);
                shapePoints.Add("Shape_5", list);

                list = GetVectorList(0, 0, 1, 0, 1, -1, 2, 0, 2, 1);
                shapePoints.Add("Shape_6", list);

                list = GetVectorList(0, 0, -1, 0, -1, 1, -2, 1, -1, 2);
                shapePoints.Add("Shape_7", list);

                list = GetVectorList(0, 0, 0, 1, 1, 1, 1, 2, 2, 1);
                shapePoints.Add("Shape_8", list);

                break;

            case PentasShape.Figure_I:

                list = GetVectorList(0, 0, 0, 1, 0, 2, 0, 3, 0, 4);
                shapePoints.Add("Shape_1", list);

                list = GetVectorList(0, 0, 1, 0, 2, 0, 3, 0, 4, 0);
                shapePoints.Add("Shape_2", list);

                break;

            case PentasShape.Figure_L:

                // The anchor need not sit inside the longest run: here a column of four lies at x
                // = -1 and (0,0) sits beside its y = 0 end.
                list = GetVectorList(0, 0, -1, 0, -1, 1, -1, 2, -1, 3);
                shapePoints.Add("Shape_1", list);

                list = GetVectorList(0, 0, 0, 1, 1, 1, 2, 1, 3, 1);
                shapePoints.Add("Shape_2", list);

                list = GetVectorList(0, 0, 0, 1, 0, 2, 0, 3, -1, 3);
                shapePoints.Add("Shape_3", list);

                list = GetVectorList(0, 0, 1, 0, 2, 0, 3, 0, 3, 1);
                shapePoints.Add("Shape_4", list);

                list = GetVectorList(0, 0, 1, 0, 1, 1, 1, 2, 1, 3);
                shapePoints.Add("Shape_5", list);

                list = GetVectorList(0, 0, 0, -1, 1, -1, 2, -1, 3, -1);
                shapePoints.Add("Shape_6", list);

                list = GetVectorList(0, 0, 0, 1, 0, 2, 0, 3, 1, 3);
                shapePoints.Add("Shape_7", list);

                list = GetVectorList(0, 0, 1, 0, 2, 0, 3, 0, 3, -1);
                shapePoints.Add("Shape_8", list);

                break;

            case PentasShape.Figure_N:

                // N Shape_1: three cells along x = 0 for y = 0..2 and two along x = 1 for y =
                // 2..3, overlapping at y = 2.
                list = GetVectorList(0, 0, 0, 1, 0, 2, 1, 2, 1, 3);
                shapePoints.Add("Shape_1", list);

                list = GetVectorList(0, 0, 1, 0, 2, 0, 2, -1, 3, -1);
                shapePoints.Add("Shape_2", list);

                list = GetVectorList(0, 0, 0, 1, 1, 1, 1, 2, 1, 3);
                shapePoints.Add("Shape_3", list);

                list = GetVectorList(0, 0, 1, 0, 1, -1, 2, -1, 3, -1);
                shapePoints.Add("Shape_4", list);

                list = GetVectorList(0, 0, 0, 1, 0, 2, -1, 2, -1, 3);
                shapePoints.Add("Shape_5", list);

                list = GetVectorList(0, 0, 1, 0, 2, 0, 2, 1, 3, 1);
                shapePoints.Add("Shape_6", list);

                list = GetVectorList(0, 0, 0, 1, -1, 1, -1, 2, -1, 3);
                shapePoints.Add("Shape_7", list);

                list = GetVectorList(0, 0, 1, 0, 1, 1, 2, 1, 3, 1);
                shapePoints.Add("Shape_8", list);

                break;

            case PentasShape.Figure_P:

                // Point order is not a walk around the outline: (1,2) precedes (1,1), giving a
                // 2-by-2 block at y = 1..2 plus the cell (0,0).
                list = GetVectorList(0, 0, 0, 1, 0, 2, 1, 2, 1, 1);
                shapePoints.Add("Shape_1", list);

                list = GetVectorList(0, 0, 1, 0, 2, 0, 2, -1, 1, -1);
                shapePoints.Add("Shape_2", list);

                list = GetVectorList(0, 0, 1, 0, 0, 1, 1, 1, 1, 2);
                shapePoints.Add("Shape_3", list);

                list = GetVectorList(0, 0, 1, 0, 2, 0, 0, 1, 1, 1);
                shapePoints.Add("Shape_4", list);

                list = GetVectorList(0, 0, 0, 1, 0, 2, -1, 2, -1, 1);
                shapePoints.Add("Shape_5", list);

                list = GetVectorList(0, 0, 1, 0, 2, 0, 2, 1, 1, 1);
                shapePoints.Add("Shape_6", list);

                list = GetVectorList(0, 0, 0, 1, 0, 2, 1, 0, 1, 1);
                shapePoints.Add("Shape_7", list);

                list = GetVectorList(0, 0, 1, 0, 0, 1, 1, 1, 2, 1);
                shapePoints.Add("Shape_8", list);

                break;

            case PentasShape.Figure_T:

                // T Shape_1: a stem from (0,0) to (0,2) with a bar across its last cell from x =
                // -1 to 1.
                list = GetVectorList(0, 0, 0, 1, 0, 2, -1, 2, 1, 2);
                shapePoints.Add("Shape_1", list);

                list = GetVectorList(0, 0, 0, 1, 0, 2, -1, 1, -2, 1);
                shapePoints.Add("Shape_2", list);

                list = GetVectorList(0, 0, 1, 0, 2, 0, 1, 1, 1, 2);
                shapePoints.Add("Shape_3", list);

                list = GetVectorList(0, 0, 0, 1, 0, 2, 1, 1, 2, 1);
                shapePoints.Add("Shape_4", list);

                break;

            case PentasShape.Figure_U:

                // U Shape_1: three cells along y = 0 with both ends raised to y = 1, leaving (1,1)
                // empty.
                list = GetVectorList(0, 0, 0, 1, 1, 0, 2, 0, 2, 1);
                shapePoints.Add("Shape_1", list);

                list = GetVectorList(0, 0, 0, 1, 0, 2, 1, 2, 1, 0);
                shapePoints.Add("Shape_2", list);

                list = GetVectorList(0, 0, 0, 1, 1, 1, 2, 1, 2, 0);
                shapePoints.Add("Shape_3", list);

                list = GetVectorList(0, 0, 1, 0, 1, 1, 1, 2, 0, 2);
                shapePoints.Add("Shape_4", list);

                break;

            case PentasShape.Figure_V:

                // V Shape_1: two three-cell arms sharing the corner (-2,0), reached from the
                // anchor along negative x.
                list = GetVectorList(0, 0, -1, 0, -2, 0, -2, 1, -2, 2);
                shapePoints.Add("Shape_1", list);

                list = GetVectorList(0, 0, 0, 1, 0, 2, 1, 2, 2, 2);
                shapePoints.Add("Shape_2", list);

                list = GetVectorList(0, 0, 0, 1, 0, 2, -1, 2, -2, 2);
                shapePoints.Add("Shape_3", list);

                list = GetVectorList(0, 0, 1, 0, 2, 0, 2, 1, 2, 2);
                shapePoints.Add("Shape_4", list);

                break;

            case PentasShape.Figure_W:

                // W Shape_1 is a staircase, each step one cell in -x then one in +y, from (0,0) to
                // (-2,2).
                list = GetVectorList(0, 0, -1, 0, -1, 1, -2, 1, -2, 2);
                shapePoints.Add("Shape_1", list);

                list = GetVectorList(0, 0, 0, 1, 1, 1, 1, 2, 2, 2);
                shapePoints.Add("Shape_2", list);

                list = GetVectorList(0, 0, 0, 1, -1, 1, -1, 2, -2, 2);
                shapePoints.Add("Shape_3", list);

                list = GetVectorList(0, 0, 1, 0, 1, 1, 2, 1, 2, 2);
                shapePoints.Add("Shape_4", list);

                break;

            case PentasShape.Figure_X:

                // X needs one entry: the plus sign centred on (0,1) is unchanged by any rotation
                // or mirror image.
                list = GetVectorList(0, 0, 0, 1, -1, 1, 1, 1, 0, 2);
                shapePoints.Add("Shape_1", list);

                break;

            case PentasShape.Figure_Y:

                // Y Shape_1: a line of four along x = 0 with the extra cell at (-1,2) beside its
                // third cell.
                list = GetVectorList(0, 0, 0, 1, 0, 2, -1, 2, 0, 3);
                shapePoints.Add("Shape_1", list);

                list = GetVectorList(0, 0, 1, 0, 2, 0, 2, 1, 3, 0);
                shapePoints.Add("Shape_2", list);

                list = GetVectorList(0, 0, 0, 1, 1, 1, 0, 2, 0, 3);
                shapePoints.Add("Shape_3", list);

                list = GetVectorList(0, 0, 1, 0, 1, -1, 2, 0, 3, 0);
                shapePoints.Add("Shape_4", list);

                list = GetVectorList(0, 0, 0, 1, 0, 2, 1, 2, 0, 3);
                shapePoints.Add("Shape_5", list);

                list = GetVectorList(0, 0, 1, 0, 2, 0, 2, -1, 3, 0);
                shapePoints.Add("Shape_6", list);

                list = GetVectorList(0, 0, 0, 1, -1, 1, 0, 2, 0, 3);
                shapePoints.Add("Shape_7", list);

                list = GetVectorList(0, 0, 1, 0, 1, 1, 2, 0, 3, 0);
                shapePoints.Add("Shape_8", list);

                break;

            case PentasShape.Figure_Z:

                // Z Shape_1: a column of three at x = -1, with (0,0) off one end and (-2,2) off
                // the other, pointing opposite ways.
                list = GetVectorList(0, 0, -1, 0, -1, 1, -1, 2, -2, 2);
                shapePoints.Add("Shape_1", list);

                list = GetVectorList(0, 0, 0, 1, 1, 1, 2, 1, 2, 2);
                shapePoints.Add("Shape_2", list);

                list = GetVectorList(0, 0, 1, 0, 1, 1, 1, 2, 2, 2);
                shapePoints.Add("Shape_3", list);

                list = GetVectorList(0, 0, 0, 1, -1, 1, -2, 1, -2, 2);
                shapePoints.Add("Shape_4", list);

                break;

            case PentasShape.Figure_SingleBlock:

                // Built directly because GetVectorList always returns exactly five points.
                list = new List<Vector2> { new Vector2(0, 0) };
                shapePoints.Add("Shape_1", list);
                break;
        }


        // i advances with the foreach so each entry lands at the next index; result order is the
        // dictionary's enumeration order.
        Figure.Shape[] figuresShapes = new Figure.Shape[shapePoints.Count];
        int i = 0;
        foreach (KeyValuePair<string, List<Vector2>> entry in shapePoints)
        {
            figuresShapes[i] = new Figure.Shape();
            figuresShapes[i].m_name = entry.Key;
            // m_points holds the list built in this call, so changes through the returned shape
            // touch only this result.
            figuresShapes[i].m_points = entry.Value;
            i++;
        }

        return figuresShapes;
    }

    /// <summary>
    /// Returns a new five-point list in argument order; repeated points are kept as given.
    /// </summary>
    static List<Vector2> GetVectorList(int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4, int x5, int y5)
    {
        List<Vector2> list = new List<Vector2>();

        Vector2 vector = new Vector2(x1, y1);
        list.Add(vector);

        // Vector2 is a struct, so Add stored a copy and reassigning x and y leaves earlier entries
        // unchanged.
        vector.x = x2; vector.y = y2;
        list.Add(vector);

        vector.x = x3; vector.y = y3;
        list.Add(vector);

        vector.x = x4; vector.y = y4;
        list.Add(vector);

        vector.x = x5; vector.y = y5;
        list.Add(vector);

        return list;
    }

}
