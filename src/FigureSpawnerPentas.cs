/*
 * A Pentas spawner that uses the base FigureSpawner behaviour unchanged.
 */
using UnityEngine;

public class FigureSpawnerPentas : FigureSpawner {
}
