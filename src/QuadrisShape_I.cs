/*
 * Two AbstractShape subclasses for the four-cell straight piece: a column from (0,0) to (0,3) and
 * a row from (0,0) to (3,0). Each reports that it can rotate. Rotate returns a new instance of the
 * other class, so repeated rotation alternates between the two orientations.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = System.Random;
using UnityEngine.Events;
using DG.Tweening;

public class QuadrisShape_I_0 : AbstractShape
{
    public QuadrisShape_I_0()
    {
        // Each shape stores a single part in m_shapePoints.
        m_shapePoints.Add(new List<Vector2>()
        {
            new Vector2(0, 0),
            new Vector2(0, 1),
            new Vector2(0, 2),
            new Vector2(0, 3),
        });
    }

    public override bool IsRotatable
    {
        get
        {
            return true;
        }
    }

    public override AbstractShape Rotate()
    {
        return new QuadrisShape_I_90();
    }
}

public class QuadrisShape_I_90 : AbstractShape
{
    public QuadrisShape_I_90()
    {
        m_shapePoints.Add(new List<Vector2>()
        {
            new Vector2(0, 0),
            new Vector2(1, 0),
            new Vector2(2, 0),
            new Vector2(3, 0),
        });
    }

    public override bool IsRotatable
    {
        get
        {
            return true;
        }
    }

    public override AbstractShape Rotate()
    {
        return new QuadrisShape_I_0();
    }
}
