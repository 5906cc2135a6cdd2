/*
 * Wraps a figure built from child sprite blocks, reporting the blocks' rounded world positions and
 * setting their tint alpha and sorting layer.
 */
using UnityEngine;

public class BacklightFigure : MonoBehaviour
{
    private Vector2[] myBlockPositions;

    void Start()
    {
        ResetBlockRotations();
    }

    public Vector2[] GetBlockPositions()
    {
        // The array is allocated once, sized by the child count at the first call, and refilled on
        // every call. Callers therefore receive the same array and see it overwritten by the next
        // call.
        if (myBlockPositions == null)
        {
            myBlockPositions = new Vector2[transform.childCount];
        }

        for (int i = 0; i < transform.childCount; i++)
        {
            Vector2 v = Grid.RoundVec2(transform.GetChild(i).position);
            myBlockPositions[i] = v;
        }

        return myBlockPositions;
    }

    public void SetBlockLayerWithAlfa(string layer, float alfa)
    {
        foreach (Transform child in transform)
        {
            // Every block gets a white tint with the given alpha, so each child must have a
            // SpriteRenderer.
            Color c = Color.white;
            c.a = alfa;

            var sprite = child.GetComponent<SpriteRenderer>();
            sprite.color = c;
            sprite.sortingLayerName = layer;
        }
    }

    private void ResetBlockRotations()
    {
        foreach (Transform child in transform)
        {
            // Zeroes each block's world rotation so blocks stay upright even when the parent is
            // rotated.
            child.eulerAngles = Vector3.zero;
        }
    }
}
