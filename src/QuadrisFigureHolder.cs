/*
 * Maps each QuadrisShape value to a one-element Figure.Shape array holding that piece's cell
 * offsets. GetFigureShapes switches on the enum and fills the single shape with four grid offsets
 * from GetVectorList, or one offset for the single block, and names every case "Shape_1". Offsets
 * are measured from cell (0,0), which every layout includes. Some are negative, so the origin cell
 * is not always the lower-left corner of the piece.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = System.Random;
using UnityEngine.Events;
using DG.Tweening;

/// <summary>
/// Piece layouts named by letter and angle: I, S and Z have two entries each, O has one, J, L and T
/// have four each, and one entry is a single cell.
/// </summary>
public enum QuadrisShape
{
    Figure_I_0,
    Figure_I_90,
    Figure_J_0,
    Figure_J_90,
    Figure_J_180,
    Figure_J_270,
    Figure_L_0,
    Figure_L_90,
    Figure_L_180,
    Figure_L_270,
    Figure_O_0,
    Figure_S_0,
    Figure_S_90,
    Figure_Z_0,
    Figure_Z_90,
    Figure_T_0,
    Figure_T_90,
    Figure_T_180,
    Figure_T_270,
    Figure_SingleBlock
}

public class QuadrisFigureHolder
{
    /// <summary>
    /// Builds a new array on every call. An enum value with no case keeps the empty point list
    /// assigned before the switch.
    /// </summary>
    public static Figure.Shape[] GetFigureShapes(QuadrisShape shapeType)
    {
        Figure.Shape[] shape = new Figure.Shape[1];
        shape[0].m_points = new List<Vector2>();

        switch (shapeType)
        {
            case QuadrisShape.Figure_I_0:
                shape[0].m_points = GetVectorList(0, 0, 0, 1, 0, 2, 0, 3);
                shape[0].m_name = "Shape_1";
                break;
            case QuadrisShape.Figure_I_90:
                shape[0].m_points = GetVectorList(0, 0, 1, 0, 2, 0, 3, 0);
                shape[0].m_name = "Shape_1";
                break;

            case QuadrisShape.Figure_J_0:
                shape[0].m_points = GetVectorList(0, 0, 1, 0, 1, 1, 1, 2);
                shape[0].m_name = "Shape_1";
                break;
            // J_90 drops below the origin: (0,0), then (0,-1), (1,-1) and (2,-1), a row running
            // right at y = -1.
            case QuadrisShape.Figure_J_90:
                shape[0].m_points = GetVectorList(0, 0, 0, -1, 1, -1, 2, -1);
                shape[0].m_name = "Shape_1";
                break;
            case QuadrisShape.Figure_J_180:
                shape[0].m_points = GetVectorList(0, 0, 0, 1, 0, 2, 1, 2);
                shape[0].m_name = "Shape_1";
                break;
            case QuadrisShape.Figure_J_270:
                shape[0].m_points = GetVectorList(0, 0, 1, 0, 2, 0, 2, -1);
                shape[0].m_name = "Shape_1";
                break;

            // L_0 runs downward, (0,0), (0,-1), (0,-2), and ends with (1,-2) to the right of the
            // bottom cell.
            case QuadrisShape.Figure_L_0:
                shape[0].m_points = GetVectorList(0, 0, 0, -1, 0, -2, 1, -2);
                shape[0].m_name = "Shape_1";
                break;
            case QuadrisShape.Figure_L_90:
                shape[0].m_points = GetVectorList(0, 0, 0, 1, 1, 1, 2, 1);
                shape[0].m_name = "Shape_1";
                break;
            case QuadrisShape.Figure_L_180:
                shape[0].m_points = GetVectorList(0, 0, 0, 1, 0, 2, -1, 2);
                shape[0].m_name = "Shape_1";
                break;
            case QuadrisShape.Figure_L_270:
                shape[0].m_points = GetVectorList(0, 0, 1, 0, 2, 0, 2, 1);
                shape[0].m_name = "Shape_1";
                break;
            // The O square is listed in a loop order, (0,0), (0,1), (1,1), (1,0), rather than row
            // by row.
            case QuadrisShape.Figure_O_0:
                shape[0].m_points = GetVectorList(0, 0, 0, 1, 1, 1, 1, 0);
                shape[0].m_name = "Shape_1";
                break;
            case QuadrisShape.Figure_S_0:
                shape[0].m_points = GetVectorList(0, 0, 1, 0, 1, 1, 2, 1);
                shape[0].m_name = "Shape_1";
                break;
            case QuadrisShape.Figure_S_90:
                // S_90 moves left: (0,0), (0,1), (-1,1), (-1,2), so the top half sits one column
                // left of the origin.
                shape[0].m_points = GetVectorList(0, 0, 0, 1, -1, 1, -1, 2);
                shape[0].m_name = "Shape_1";
                break;
            case QuadrisShape.Figure_Z_0:
                shape[0].m_points = GetVectorList(0, 0, 1, 0, 1, -1, 2, -1);
                shape[0].m_name = "Shape_1";
                break;
            case QuadrisShape.Figure_Z_90:
                shape[0].m_points = GetVectorList(0, 0, 0, 1, 1, 1, 1, 2);
                shape[0].m_name = "Shape_1";
                break;
            case QuadrisShape.Figure_T_0:
                // T_0 has the stem at (0,0) and a bar of three cells at y = 1, from x = -1 to x =
                // 1.
                shape[0].m_points = GetVectorList(0, 0, 0, 1, -1, 1, 1, 1);
                shape[0].m_name = "Shape_1";
                break;
            case QuadrisShape.Figure_T_90:
                shape[0].m_points = GetVectorList(0, 0, 0, 1, -1, 1, 0, 2);
                shape[0].m_name = "Shape_1";
                break;
            case QuadrisShape.Figure_T_180:
                shape[0].m_points = GetVectorList(0, 0, 1, 0, 2, 0, 1, 1);
                shape[0].m_name = "Shape_1";
                break;
            case QuadrisShape.Figure_T_270:
                shape[0].m_points = GetVectorList(0, 0, 0, 1, 0, 2, 1, 1);
                shape[0].m_name = "Shape_1";
                break;
            // The single block builds its list directly, because GetVectorList always produces
            // exactly four points.
            case QuadrisShape.Figure_SingleBlock:
                shape[0].m_points = new List<Vector2> { new Vector2(0, 0) };
                shape[0].m_name = "Shape_1";
                break;
        }

        return shape;
    }

    /// <summary>
    /// Packs four integer pairs into Vector2 points in argument order. One Vector2 is reused, which
    /// works because Vector2 is a struct, so each Add stores a copy of the values at that moment.
    /// </summary>
    private static List<Vector2> GetVectorList(int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4)
    {
        List<Vector2> list = new List<Vector2>();
        Vector2 temp = new Vector2(x1, y1);
        list.Add(temp);
        temp.x = x2;
        temp.y = y2;
        list.Add(temp);
        temp.x = x3;
        temp.y = y3;
        list.Add(temp);
        temp.x = x4;
        temp.y = y4;
        list.Add(temp);
        return list;
    }
}
