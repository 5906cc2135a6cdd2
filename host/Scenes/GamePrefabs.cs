/*
 * The prefabs of the game scenes, made once and kept: the board cell of each cell class, and the
 * figures, one prefab a shape, with one child block a point of the shape (a unit apart, so that at
 * full size each block covers one cell) and a box collider around them, on the figures' layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host.Scenes
{
    public static class GamePrefabs
    {
        /// <summary>The layers that the inputs' masks pick: figures (DragFigure) and cells (DrawFigure).</summary>
        public const int FigureLayer = 8;
        public const int CellLayer = 9;

        static readonly Dictionary<string, GameObject> s_made = new Dictionary<string, GameObject>();

        /// <summary>A board cell: the cell class, a sprite, a kinematic body, a collider, an Animator (Monix's
        /// cells play "Born" and "Draw"), and its hint overlay as the first child.</summary>
        public static GameObject Cell(Type cellClass)
        {
            return Once("Cell_" + cellClass.Name, () =>
            {
                var prefab = Build.Prefab("Cell");
                prefab.layer = CellLayer;
                prefab.tag = "Empty";
                prefab.AddComponent<SpriteRenderer>();
                prefab.AddComponent<Rigidbody2D>().isKinematic = true;
                prefab.AddComponent<BoxCollider2D>();
                prefab.AddComponent<Animator>();
                var cell = (GridCell)prefab.AddComponent(cellClass);
                var hint = Build.Object<SpriteRenderer>("Hint", prefab.transform);
                hint.gameObject.AddComponent<Animator>();
                Build.Set(cell, "m_hintEffect", hint.gameObject.AddComponent<HintEffectSquare>());
                // Ten times the gap a second: a row slides down in about half a second.
                Build.Set(cell, "m_speedMovement", 10f);
                SceneFiller.Fill(prefab);
                return prefab;
            });
        }

        /// <summary>A figure of the given class and shape; setShape sets its shape field.</summary>
        public static GameObject Figure<T>(string name, IList<Vector2> points, Action<T> setShape) where T : Figure
        {
            return Once(name, () =>
            {
                var prefab = Build.Prefab(name);
                prefab.layer = FigureLayer;
                var collider = prefab.AddComponent<BoxCollider2D>();
                var figure = prefab.AddComponent<T>();
                setShape(figure);
                for (int i = 0; i < points.Count; i++)
                {
                    var block = Build.Object<SpriteRenderer>("Block" + (i + 1), prefab.transform);
                    block.transform.localPosition = points[i];
                }

                float minX = points.Min(p => p.x), maxX = points.Max(p => p.x);
                float minY = points.Min(p => p.y), maxY = points.Max(p => p.y);
                collider.offset = new Vector2((minX + maxX) * 0.5f, (minY + maxY) * 0.5f);
                collider.size = new Vector2(maxX - minX + 1f, maxY - minY + 1f);

                Build.Set(figure, "m_currentFigureScaleFactor", 0.6f);
                Build.Set(figure, "m_nextFigureScaleFactor", 0.4f);
                Build.Set(figure, "m_holdFigureScaleFactor", 0.4f);
                SceneFiller.Fill(prefab);
                return prefab;
            });
        }

        /// <summary>The figures of QuadrisFigureHolder, named prefix + the shape's name without "Figure"
        /// ("Figure_J_180", "FigureQuadromino_J_180"): all four-block ones, and the single block.</summary>
        public static GameObject[] QuadrisFigures(string prefix, out GameObject singleBlock)
        {
            return ShapeFigures<FigureQuadris, QuadrisShape>(prefix, shape => QuadrisFigureHolder.GetFigureShapes(shape)[0].m_points,
                (f, shape) => f.m_shapeType = shape, out singleBlock);
        }

        /// <summary>A prefab a value of the shape enum, whose last value is the single block (given apart),
        /// named as QuadrisFigures names them; blocks(shape) places the blocks.</summary>
        public static GameObject[] ShapeFigures<TFigure, TShape>(string prefix, Func<TShape, IList<Vector2>> blocks,
            Action<TFigure, TShape> setShape, out GameObject singleBlock) where TFigure : Figure
        {
            var figures = Enum.GetValues(typeof(TShape)).Cast<TShape>().Select(shape =>
                Figure<TFigure>(prefix + shape.ToString().Substring("Figure".Length), blocks(shape), f => setShape(f, shape))).ToList();
            singleBlock = figures.Last();
            figures.RemoveAt(figures.Count - 1);
            return figures.ToArray();
        }

        /// <summary>The prefab made under this key, made by make() the first time.</summary>
        public static GameObject Once(string key, Func<GameObject> make)
        {
            GameObject prefab;
            if (!s_made.TryGetValue(key, out prefab))
            {
                prefab = make();
                s_made[key] = prefab;
            }
            return prefab;
        }
    }
}
