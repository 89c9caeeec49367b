/*
 * Keeps an orthographic camera's projection matched to a virtual resolution chosen by CameraMode.
 * Awake and LateUpdate call UpdateCameraMatrix, which turns the screen size into a final
 * resolution through ResolutionFromViewMode and builds an orthographic matrix from it. LateUpdate
 * rebuilds only when the screen size, the mode or the camera position has changed. It still writes
 * the cached matrix, and an orthographic size of half the final height, every frame.
 * ExecuteInEditMode makes this run in the editor too.
 */
using UnityEngine;

public enum CameraMode
{
    MODE_PIXEL_PERFECT = 0,
    MODE_STRETCH = 1,
    MODE_FIT_WIDTH = 2,
    MODE_FIT_HEIGHT = 3,
    MODE_FIT_VISIBLE = 4
}

[ExecuteInEditMode]
public class CCamera : MonoBehaviour
{
    private Camera m_pCamera;

    /// <summary>
    /// Starts equal to the public default, so a different mode set in the inspector forces a
    /// rebuild on the first LateUpdate.
    /// </summary>
    private CameraMode m_nOldCameraMode = CameraMode.MODE_FIT_VISIBLE;

    public CameraMode m_nCameraMode = CameraMode.MODE_FIT_VISIBLE;

    private Vector2 m_pScreenResolution = Vector2.zero;

    private Vector2 m_pFinalResolution = Vector2.zero;

    public Vector2 m_pDefaultResolution = Vector2.zero;

    private Vector3 m_pOldCameraTransform = Vector3.zero;

    private Matrix4x4 m_pProjectionMatrix = Matrix4x4.identity;

    void Awake()
    {
        if (!m_pCamera)
        {
            m_pCamera = this.gameObject.GetComponent<Camera>();
        }

        m_pScreenResolution.Set(Screen.width, Screen.height);

        m_pFinalResolution.Set(Screen.width, Screen.height);

        UpdateCameraMatrix();
    }

    void LateUpdate()
    {
        if (m_pCamera)
        {
            bool result = (Screen.width != m_pScreenResolution.x) || 
                            (Screen.height != m_pScreenResolution.y) ||
                            (m_nOldCameraMode != m_nCameraMode) || 
                            ((m_pCamera.transform.position - m_pOldCameraTransform).magnitude > 0.0f);

            if (result)
            {
                m_pOldCameraTransform = m_pCamera.transform.position;
                
                m_nOldCameraMode = m_nCameraMode;

                UpdateCameraMatrix();
            }

            m_pCamera.projectionMatrix = m_pProjectionMatrix;
            
            m_pCamera.orthographicSize = m_pFinalResolution.y * 0.5f;
        }
    }
    
    /// <summary>
    /// Maps a screen size to the visible area in world units. PIXEL_PERFECT keeps the screen size
    /// and STRETCH uses m_pDefaultResolution as is. The FIT modes fix one side of the default and
    /// derive the other from the screen's height/width ratio. Example: a 1280x720 screen gives a
    /// ratio of 0.5625, so FIT_WIDTH with a 960x640 default yields 960x540.
    /// </summary>
    private Vector2 ResolutionFromViewMode(Vector2 resolution)
    {
        Vector2 result = Vector2.zero;

        float aspectRatio = resolution.y / resolution.x;
        
        switch (m_nCameraMode)
        {
            case CameraMode.MODE_PIXEL_PERFECT:
                result = resolution;
                break;

            case CameraMode.MODE_STRETCH:
                result = m_pDefaultResolution;
                break;

            case CameraMode.MODE_FIT_WIDTH:
                result.x = m_pDefaultResolution.x;
                result.y = (aspectRatio * m_pDefaultResolution.x);
                break;

            case CameraMode.MODE_FIT_HEIGHT:
                result.x = m_pDefaultResolution.y / aspectRatio;
                result.y = m_pDefaultResolution.y;
                break;

            // Fixes the default side the screen scales by less. With a 1280x720 screen and a
            // 960x640 default, w = 1.333 and h = 1.125, so the else branch gives 1137.8x640.
            case CameraMode.MODE_FIT_VISIBLE:

                {
                    float w = resolution.x / m_pDefaultResolution.x;
                    float h = resolution.y / m_pDefaultResolution.y;

                    if (w < h)
                    {
                        result.x = m_pDefaultResolution.x;
                        result.y = m_pDefaultResolution.x * aspectRatio;
                    }
                    else
                    {
                        result.x = m_pDefaultResolution.y / aspectRatio;
                        result.y = m_pDefaultResolution.y;
                    }
                }
                break;
        }

        return result;
    }


    private void UpdateCameraMatrix()
    {
        if (m_pCamera)
        {
            m_pScreenResolution.Set(Screen.width, Screen.height);

            m_pFinalResolution = ResolutionFromViewMode(m_pScreenResolution);

            // The bounds are symmetric about zero, so the camera's own position is the centre of
            // the view.
            float left = -m_pFinalResolution.x * 0.5f;
            
            float right = left + m_pFinalResolution.x;
            
            float bottom = -m_pFinalResolution.y * 0.5f;
            
            float top = bottom + m_pFinalResolution.y;

            m_pProjectionMatrix = Matrix4x4.Ortho(left, right, bottom, top, m_pCamera.nearClipPlane, m_pCamera.farClipPlane);
        }
    }
}
