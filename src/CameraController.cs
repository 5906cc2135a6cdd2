/*
 * Positions and zooms the main camera once, on Awake, so the block grid fits the screen. The
 * grid's world centre is moved to the middle of the screen band left after the top and bottom
 * padding. The orthographic size is then set to the larger of the sizes needed to fit the width
 * and the height.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    [SerializeField]
    [Range(0f, 1f)]
    private float m_topPadding;
    [Range(0f, 1f)]
    [SerializeField]
    private float m_bottomPadding;
    [SerializeField]
    private float m_sidePadding;
    [SerializeField]
    private int m_gridRows;
    [SerializeField]
    private int m_gridColumns;
    [SerializeField]
    private float m_xDeltaSize;
    [SerializeField]
    private float m_yDeltaSize;


    void Awake()
    {
        CalculateCamera();
    }

    public void CalculateCamera()
    {
        Camera cam = Camera.main;

        //RECALCULATING OF CAM POS

        var gridWidth = (m_gridColumns - 1) * m_xDeltaSize;
        var gridHeight = (m_gridRows - 1) * m_yDeltaSize;

        Vector2 sceneCenterPos = new Vector2(gridWidth * 0.5f, gridHeight * 0.5f);

        // Paddings are fractions of the screen height. With 1000 pixels, top 0.2 and bottom 0.1,
        // the band runs from 100 to 800 and its centre is at 450.
        float camTopBorder = cam.pixelHeight - cam.pixelHeight * m_topPadding;
        float camBottomBorder = cam.pixelHeight * m_bottomPadding;

        Vector2 screenCenterPos =
            cam.ScreenToWorldPoint(new Vector2(cam.pixelWidth * 0.5f, camBottomBorder + (camTopBorder - camBottomBorder) * 0.5f));

        cam.transform.position += (Vector3)(sceneCenterPos - screenCenterPos);

        //RECALCULATING OF ZOOM

        var cameraOrthographicSizeToFitWidth = (m_gridColumns * m_xDeltaSize + m_sidePadding) * cam.pixelHeight / cam.pixelWidth * 0.5f;
        var cameraOrthographicSizeToFitHeight = m_gridRows * m_yDeltaSize * 0.5f + m_gridRows * (m_bottomPadding + m_topPadding);

        cam.orthographicSize = cameraOrthographicSizeToFitWidth < cameraOrthographicSizeToFitHeight ?
            cameraOrthographicSizeToFitHeight : cameraOrthographicSizeToFitWidth;
    }
}
