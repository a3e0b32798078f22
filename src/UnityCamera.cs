using UnityEngine;

/// <summary>
/// Desktop camera controller on the main camera. With Alt held, mouse drags orbit (left), zoom
/// (right) or pan (middle) the view about a pivot. In walk-through mode, entered by a long press
/// and left on release, the mouse turns the view and the held button walks forward (left) or
/// back (right). While disabled it leaves the camera alone.
/// </summary>
[RequireComponent(typeof(Camera))]
public class UnityCamera : MonoBehaviour
{
    /// <summary>Degrees turned per pixel of mouse movement.</summary>
    [SerializeField] private float _rotateSpeed = 0.2f;
    /// <summary>Fraction of the pivot distance moved per pixel when zooming or panning.</summary>
    [SerializeField] private float _moveSpeed = 0.002f;
    /// <summary>Walk-through speed in metres per second.</summary>
    [SerializeField] private float _walkSpeed = 2.0f;
    /// <summary>Distance from the camera to the point it orbits and zooms toward.</summary>
    [SerializeField] private float _pivotDistance = 10.0f;

    private Camera _camera;
    private bool _isWalkThrough;
    private Vector3 _lastMousePosition;

    /// <summary>The projection after the last ChangeCameraProjection.</summary>
    public bool IsOrthographic => _camera.orthographic;

    private void Awake()
    {
        _camera = GetComponent<Camera>();
    }

    private void OnEnable()
    {
        _lastMousePosition = Input.mousePosition;
    }

    public void ChangeWalkThroughMode()
    {
        _isWalkThrough = !_isWalkThrough;
    }

    public void SetWalkThroughMode(bool v)
    {
        _isWalkThrough = v;
    }

    /// <summary>
    /// Toggles perspective and orthographic projection and frames the box given by its corners:
    /// the camera keeps its direction and backs off from the box centre so the whole box is in
    /// view.
    /// </summary>
    public void ChangeCameraProjection(Vector3 aabbMin, Vector3 aabbMax)
    {
        _camera.orthographic = !_camera.orthographic;
        Vector3 center = (aabbMin + aabbMax) * 0.5f;
        float radius = (aabbMax - aabbMin).magnitude * 0.5f;
        _pivotDistance = radius / Mathf.Tan(_camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
        _camera.orthographicSize = radius;
        transform.position = center - transform.forward * _pivotDistance;
    }

    private void Update()
    {
        Vector3 delta = Input.mousePosition - _lastMousePosition;
        _lastMousePosition = Input.mousePosition;

        if (_isWalkThrough)
        {
            Turn(delta);
            if (Input.GetMouseButton(0))
                transform.position += transform.forward * _walkSpeed * Time.deltaTime;
            if (Input.GetMouseButton(1))
                transform.position -= transform.forward * _walkSpeed * Time.deltaTime;
            return;
        }

        if (!Input.GetKey(KeyCode.LeftAlt) && !Input.GetKey(KeyCode.RightAlt))
            return;

        if (Input.GetMouseButton(0))
        {
            Vector3 pivot = transform.position + transform.forward * _pivotDistance;
            Turn(delta);
            transform.position = pivot - transform.forward * _pivotDistance;
        }
        else if (Input.GetMouseButton(1))
        {
            float zoom = delta.x * _moveSpeed * _pivotDistance;
            if (_camera.orthographic)
            {
                _camera.orthographicSize = Mathf.Max(_camera.orthographicSize - zoom, 0.01f);
            }
            else
            {
                transform.position += transform.forward * zoom;
                _pivotDistance = Mathf.Max(_pivotDistance - zoom, 0.01f);
            }
        }
        else if (Input.GetMouseButton(2))
        {
            transform.position -= (transform.right * delta.x + transform.up * delta.y) * _moveSpeed * _pivotDistance;
        }
    }

    /// <summary>
    /// Yaws about the world up axis and pitches about the camera's right axis.
    /// </summary>
    private void Turn(Vector3 delta)
    {
        transform.rotation = Quaternion.AngleAxis(delta.x * _rotateSpeed, Vector3.up)
                             * Quaternion.AngleAxis(-delta.y * _rotateSpeed, transform.right)
                             * transform.rotation;
    }
}
