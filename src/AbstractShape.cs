using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Basic class for shape
/// </summary>
public abstract class AbstractShape
{
    protected List<List<Vector2>> m_shapePoints; // collection of parts of the shape

    /// <summary>
    /// Indicates whether the shape has a rotation
    /// </summary>
    public abstract bool IsRotatable
    {
        get;
    }

    /// <summary>
    /// Returns the shape after rotation
    /// </summary>
    /// <returns>New rotated shape</returns>
    public abstract AbstractShape Rotate();

    public AbstractShape()
    {
        m_shapePoints = new List<List<Vector2>>();
    }

    public List<List<Vector2>> ShapePoints
    {
        get
        {
            return m_shapePoints;
        }
    }

}
