/*
 * Quadris spawner that adds nothing beyond the FigureSpawner base.
 */
using UnityEngine;

public class FigureSpawnerQuadris : FigureSpawner
{
    public FigureSpawnerQuadris() { }
}
