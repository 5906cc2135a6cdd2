/*
 * Concrete board with no additions; all of its behaviour comes from Grid.
 */
using UnityEngine;

public class GridQuadris : Grid
{
}
