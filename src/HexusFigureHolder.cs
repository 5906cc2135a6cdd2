/*
 * Maps each HexusShape value to two named point lists, Shape_1 and Shape_2, and wraps them as
 * Figure.Shape entries. Each list holds cell offsets measured from a first cell at (0,0), and
 * GetVectorList packs four coordinate pairs into such a list. In every case, Shape_2 is Shape_1
 * with each point in an odd x column lowered by one y step, while even-column points, the origin
 * included, stay put. Shapes lying wholly in even columns therefore get two equal lists. A value
 * with no case yields an empty array.
 */
using System.Collections.Generic;
using UnityEngine;

public class HexusFigureHolder : MonoBehaviour
{

    public static Figure.Shape[] GetFigureShapes(HexusShape shapeType)
    {
        var shapesDict = new Dictionary<string, List<Vector2>>();
        var vectorsList = new List<Vector2>();
        switch (shapeType)
        {
            // Column 0 holds (0,0) and (0,1). Column 1 holds (1,1) and (1,2) in Shape_1, and (1,0)
            // and (1,1) in Shape_2.
            case HexusShape.Figure_O_vertical:
                vectorsList = GetVectorList(0, 0, 0, 1, 1, 1, 1, 2);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, 0, 1, 1, 0, 1, 1);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // The case above with x negated. Column -1 is odd, so its points drop from y 1 and 2
            // to y 0 and 1.
            case HexusShape.Figure_O_verticalMirror:
                vectorsList = GetVectorList(0, 0, 0, 1, -1, 1, -1, 2);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, 0, 1, -1, 0, -1, 1);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // Apart from the origin, only (0,1) is in an even column; (-1,1) and (1,1) drop to y 0
            // in Shape_2.
            case HexusShape.Figure_O_horizontal:
                vectorsList = GetVectorList(0, 0, -1, 1, 1, 1, 0, 1);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, -1, 0, 1, 0, 0, 1);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // (-1,1) becomes (-1,0) in Shape_2; the three column-0 points are unchanged.
            case HexusShape.Figure_P_180:
                vectorsList = GetVectorList(0, 0, -1, 1, 0, 1, 0, 2);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, -1, 0, 0, 1, 0, 2);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // Column 1 is the only odd column here: (1,1) becomes (1,0), while (2,1) keeps its y.
            case HexusShape.Figure_P_240:
                vectorsList = GetVectorList(0, 0, 0, 1, 1, 1, 2, 1);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, 0, 1, 1, 0, 2, 1);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // Both column -1 points drop, with (-1,1) and (-1,2) becoming (-1,0) and (-1,1);
            // (-2,1) stays.
            case HexusShape.Figure_P_300:
                vectorsList = GetVectorList(0, 0, -1, 1, -2, 1, -1, 2);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, -1, 0, -2, 1, -1, 1);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // Three column-0 points plus (1,2), which becomes (1,1) in Shape_2.
            case HexusShape.Figure_P_0:
                vectorsList = GetVectorList(0, 0, 0, 1, 0, 2, 1, 2);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, 0, 1, 0, 2, 1, 1);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // (1,1) becomes (1,0); the column-2 points (2,1) and (2,0) stay.
            case HexusShape.Figure_P_60:
                vectorsList = GetVectorList(0, 0, 1, 1, 2, 1, 2, 0);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, 1, 0, 2, 1, 2, 0);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // (1,1) and (-1,2) drop to (1,0) and (-1,1), while (0,1) stays.
            case HexusShape.Figure_P_120:
                vectorsList = GetVectorList(0, 0, 1, 1, 0, 1, -1, 2);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, 1, 0, 0, 1, -1, 1);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // A column-0 run of three plus (1,1), which becomes (1,0).
            case HexusShape.Figure_P_180_mirror:
                vectorsList = GetVectorList(0, 0, 0, 1, 0, 2, 1, 1);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, 0, 1, 0, 2, 1, 0);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // (-1,1) drops to (-1,0); (-2,1) and (0,1) are in even columns and stay.
            case HexusShape.Figure_P_120_mirror:
                vectorsList = GetVectorList(0, 0, -1, 1, -2, 1, 0, 1);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, -1, 0, -2, 1, 0, 1);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // Column 1 holds (1,1) and (1,2), then (1,0) and (1,1) in Shape_2; (2,1) stays.
            case HexusShape.Figure_P_60_mirror:
                vectorsList = GetVectorList(0, 0, 1, 1, 2, 1, 1, 2);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, 1, 0, 2, 1, 1, 1);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // Figure_P_0 with x negated, so (-1,2) becomes (-1,1).
            case HexusShape.Figure_P_0_mirror:
                vectorsList = GetVectorList(0, 0, 0, 1, 0, 2, -1, 2);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, 0, 1, 0, 2, -1, 1);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // (-1,1) becomes (-1,0); both column -2 points stay.
            case HexusShape.Figure_P_300_mirror:
                vectorsList = GetVectorList(0, 0, -1, 1, -2, 1, -2, 0);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, -1, 0, -2, 1, -2, 0);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // (-1,1) and (1,2) drop to (-1,0) and (1,1).
            case HexusShape.Figure_P_240_mirror:
                vectorsList = GetVectorList(0, 0, -1, 1, 0, 1, 1, 2);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, -1, 0, 0, 1, 1, 1);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // The column -1 pair (-1,1) and (-1,2) drops to (-1,0) and (-1,1); (0,2) stays.
            case HexusShape.Figure_C_0:
                vectorsList = GetVectorList(0, 0, -1, 1, -1, 2, 0, 2);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, -1, 0, -1, 1, 0, 2);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // (1,2) becomes (1,1); (0,1) and (2,1) are even-column points and stay.
            case HexusShape.Figure_C_60:
                vectorsList = GetVectorList(0, 0, 0, 1, 1, 2, 2, 1);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, 0, 1, 1, 1, 2, 1);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // (1,1) becomes (1,0). Column 2 keeps (2,0) and (2,-1), so offsets may have negative
            // y.
            case HexusShape.Figure_C_120:
                vectorsList = GetVectorList(0, 0, 1, 1, 2, 0, 2, -1);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, 1, 0, 2, 0, 2, -1);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // Figure_C_0 with x negated: the column-1 pair drops from y 1 and 2 to y 0 and 1.
            case HexusShape.Figure_C_180:
                vectorsList = GetVectorList(0, 0, 1, 1, 1, 2, 0, 2);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, 1, 0, 1, 1, 0, 2);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // (1,0) becomes (1,-1), which gives Shape_2 a point below the origin.
            case HexusShape.Figure_C_240:
                vectorsList = GetVectorList(0, 0, 1, 0, 2, 0, 2, 1);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, 1, -1, 2, 0, 2, 1);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // Figure_C_240 with x negated, so (-1,0) becomes (-1,-1).
            case HexusShape.Figure_C_300:
                vectorsList = GetVectorList(0, 0, -1, 0, -2, 0, -2, 1);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, -1, -1, -2, 0, -2, 1);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // All four points are in column 0, so both lists are identical.
            case HexusShape.Figure_I_0:
                vectorsList = GetVectorList(0, 0, 0, 1, 0, 2, 0, 3);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, 0, 1, 0, 2, 0, 3);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // Odd columns 1 and 3 drop: (1,1) becomes (1,0) and (3,2) becomes (3,1).
            case HexusShape.Figure_I_45:
                vectorsList = GetVectorList(0, 0, 1, 1, 2, 1, 3, 2);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, 1, 0, 2, 1, 3, 1);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // Figure_I_45 with x negated.
            case HexusShape.Figure_I_135:
                vectorsList = GetVectorList(0, 0, -1, 1, -2, 1, -3, 2);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, -1, 0, -2, 1, -3, 1);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // The column-1 pair (1,1) and (1,2) becomes (1,0) and (1,1); (2,2) stays.
            case HexusShape.Figure_S_0:
                vectorsList = GetVectorList(0, 0, 1, 1, 1, 2, 2, 2);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, 1, 0, 1, 1, 2, 2);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // (1,1) and (3,1) drop to y 0, so Shape_2 is four points along y 0.
            case HexusShape.Figure_S_45:
                vectorsList = GetVectorList(0, 0, 1, 1, 2, 0, 3, 1);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, 1, 0, 2, 0, 3, 0);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // Figure_S_0 with x negated.
            case HexusShape.Figure_S_90:
                vectorsList = GetVectorList(0, 0, -1, 1, -1, 2, -2, 2);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, -1, 0, -1, 1, -2, 2);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // The column-1 pair moves from y 2 and 3 to y 1 and 2.
            case HexusShape.Figure_S_135:
                vectorsList = GetVectorList(0, 0, 0, 1, 1, 2, 1, 3);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, 0, 1, 1, 1, 1, 2);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // Here Shape_1 lies flat at y 0, and Shape_2 lowers columns 1 and 3 to y -1.
            case HexusShape.Figure_S_45_mirror:
                vectorsList = GetVectorList(0, 0, 1, 0, 2, 0, 3, 0);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, 1, -1, 2, 0, 3, -1);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // Figure_S_135 with x negated.
            case HexusShape.Figure_S_135_mirror:
                vectorsList = GetVectorList(0, 0, 0, 1, -1, 2, -1, 3);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, 0, 1, -1, 1, -1, 2);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // (-1,2) and (1,2) both drop to y 1 in Shape_2.
            case HexusShape.Figure_Y:
                vectorsList = GetVectorList(0, 0, 0, 1, -1, 2, 1, 2);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, 0, 1, -1, 1, 1, 1);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // (1,1) and (1,2) become (1,0) and (1,1); (2,0) stays.
            case HexusShape.Figure_Y_mirror:
                vectorsList = GetVectorList(0, 0, 1, 1, 2, 0, 1, 2);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, 1, 0, 2, 0, 1, 1);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // The column-1 run of three shifts down by one, from y 1 to 3 to y 0 to 2.
            case HexusShape.Figure_J_0:
                vectorsList = GetVectorList(0, 0, 1, 1, 1, 2, 1, 3);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, 1, 0, 1, 1, 1, 2);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // (1,0) and (3,1) become (1,-1) and (3,0).
            case HexusShape.Figure_J_60:
                vectorsList = GetVectorList(0, 0, 1, 0, 2, 0, 3, 1);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, 1, -1, 2, 0, 3, 0);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // Only (-1,1) moves, to (-1,0), because column -2 is even.
            case HexusShape.Figure_J_120:
                vectorsList = GetVectorList(0, 0, -1, 1, -2, 1, -2, 2);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, -1, 0, -2, 1, -2, 2);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // Only (1,3) is in an odd column and becomes (1,2).
            case HexusShape.Figure_J_180:
                vectorsList = GetVectorList(0, 0, 0, 1, 0, 2, 1, 3);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, 0, 1, 0, 2, 1, 2);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // (1,1) and (3,1) drop to y 0, while (2,1) stays.
            case HexusShape.Figure_J_240:
                vectorsList = GetVectorList(0, 0, 1, 1, 2, 1, 3, 1);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, 1, 0, 2, 1, 3, 0);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // Only (-1,2) is in an odd column and becomes (-1,1).
            case HexusShape.Figure_J_300:
                vectorsList = GetVectorList(0, 0, 0, 1, -1, 2, -2, 2);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, 0, 1, -1, 1, -2, 2);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // The column -1 run moves from y 1 to 3 to y 0 to 2.
            case HexusShape.Figure_L_0:
                vectorsList = GetVectorList(0, 0, -1, 1, -1, 2, -1, 3);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, -1, 0, -1, 1, -1, 2);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // (1,2) becomes (1,1); column 2's (2,2) stays.
            case HexusShape.Figure_L_60:
                vectorsList = GetVectorList(0, 0, 0, 1, 1, 2, 2, 2);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, 0, 1, 1, 1, 2, 2);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // (1,1) and (3,0) become (1,0) and (3,-1).
            case HexusShape.Figure_L_120:
                vectorsList = GetVectorList(0, 0, 1, 1, 2, 0, 3, 0);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, 1, 0, 2, 0, 3, -1);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // (-1,3) becomes (-1,2).
            case HexusShape.Figure_L_180:
                vectorsList = GetVectorList(0, 0, 0, 1, 0, 2, -1, 3);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, 0, 1, 0, 2, -1, 2);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // (1,1) becomes (1,0); both column-2 points stay.
            case HexusShape.Figure_L_240:
                vectorsList = GetVectorList(0, 0, 1, 1, 2, 1, 2, 2);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, 1, 0, 2, 1, 2, 2);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // (1,0) and (3,0) become (1,-1) and (3,-1), so Shape_2 has three points at y -1.
            case HexusShape.Figure_L_300:
                vectorsList = GetVectorList(0, 0, 1, 0, 2, -1, 3, 0);
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = GetVectorList(0, 0, 1, -1, 2, -1, 3, -1);
                shapesDict.Add("Shape_2", vectorsList);
                break;
            // A single point at the origin, built directly because GetVectorList takes exactly
            // four pairs. Both lists match.
            case HexusShape.Figure_Single:
                vectorsList = new List<Vector2>() { new Vector2(0, 0) };
                shapesDict.Add("Shape_1", vectorsList);
                vectorsList = new List<Vector2>() { new Vector2(0, 0) };
                shapesDict.Add("Shape_2", vectorsList);
                break;
        }

        // Sized from the dictionary, so an enum value with no case returns an empty array rather
        // than throwing.
        Figure.Shape[] shapes = new Figure.Shape[shapesDict.Count];

        var index = 0;
        foreach (var item in shapesDict)
        {
            shapes[index] = new Figure.Shape();
            shapes[index].m_name = item.Key;
            // Each entry keeps its key as m_name and holds a reference to the list built above.
            shapes[index].m_points = item.Value;
            index++;
        }
        return shapes;
    }

    /// <summary>
    /// Returns four points in argument order; every call here passes (0,0) as the first pair.
    /// </summary>
    private static List<Vector2> GetVectorList(int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4)
    {
        var result = new List<Vector2>();
        Vector2 pos = new Vector2(x1, y1);
        result.Add(pos);
        pos.x = x2;
        pos.y = y2;
        // Vector2 is a struct, so Add stores a copy, and reusing pos for the next point leaves
        // earlier entries unchanged.
        result.Add(pos);
        pos.x = x3;
        pos.y = y3;
        result.Add(pos);
        pos.x = x4;
        pos.y = y4;
        result.Add(pos);
        return result;
    }

}
