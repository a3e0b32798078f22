/*
 * Builds a pick ray from the laser pointer when it is active and enabled, and otherwise from the
 * mouse through the main camera. With an active clipping box, each hit that is not accepted is
 * skipped by moving the ray just past it. A hit is accepted when it is inside the box and not
 * tagged ClippingPlane, or, for a reverse-clipping box, when it is outside the box.
 */
using UnityEngine;
using debrisEye.VR;
using UnityEngine.Formats.Alembic.Importer;
using VContainer;

/// <summary>
/// VRモードならVRモード、PCモードならPCモードからのレイ取得と判定を返す。
/// </summary>
public class PRaycastHitGetter
{

    private readonly LaserPointer _laserPointer = null;

    [Inject]
    public PRaycastHitGetter(LaserPointer laserPointer)
    {
        _laserPointer = laserPointer;
    }

    private Ray GetClickedPointRay()
    {
        if (_laserPointer.isActiveAndEnabled)
        {
            return _laserPointer.PointerRay;
        }

        return Camera.main.ScreenPointToRay(Input.mousePosition);
    }

    public RaycastHit GetRayCasthit(Ray ray)
    {
        Physics.Raycast(ray, out var hit);
        return hit;
    }

    public RaycastHit GetRaycastHit(GameObject clippingBox, Ray ray)
    {
        Debug.DrawRay(ray.origin, ray.direction * 100f, Color.yellow);
        // The AlembicClippingBox component is read before the active check, so it must exist even
        // on an inactive box.
        var isReverseClip = clippingBox.GetComponent<AlembicClippingBox>().IsReverseClip;

        if (clippingBox.activeSelf && Physics.Raycast(ray, out var hit, float.PositiveInfinity))
        {
            int count = 0;
            while (Physics.Raycast(ray, out hit, float.PositiveInfinity))
            {
                count++;
                
                if (isReverseClip)
                {
                    if (!InClippingBox(clippingBox, hit)) break;
                }
                else if (!hit.collider.CompareTag("ClippingPlane") && InClippingBox(clippingBox, hit)) break;

                // Restarting 0.01 past the hit keeps the next cast from hitting the same surface
                // again.
                ray.origin = hit.point + ray.direction * 0.01f;
            }

            // If the loop ended on a miss, hit is empty, so the plain cast below runs from the
            // advanced origin.
            if (hit.transform) return hit;
        }

        return GetRayCasthit(ray);
    }

    public RaycastHit GetRaycastHit(GameObject clippingBox)
    {
        return GetRaycastHit(clippingBox, GetClickedPointRay());
    }

    public bool InClippingBox(GameObject clippingBox, RaycastHit hit)
    {
        Vector3 localP;
        Matrix4x4 matrix = GetMatrix(clippingBox);
        // The position part of the inverse box matrix times this hit matrix is the hit point in
        // box space, where the box is the cube from -0.5 to 0.5. The camera rotation and scale
        // change only other columns. Example: a box at the origin with scale 2 and a hit at
        // (0.8,0,0) give 0.4, which is inside.
        matrix = matrix.inverse * RayMatrix(hit);
        localP = matrix.GetPosition();

        return Mathf.Abs(localP.x) <= 0.5f && Mathf.Abs(localP.y) <= 0.5f && Mathf.Abs(localP.z) <= 0.5f;
    }

    public bool InClippingBox(Vector3 target)
    {
        return Mathf.Abs(target.x) <= 0.5f && Mathf.Abs(target.y) <= 0.5f && Mathf.Abs(target.z) <= 0.5f;
    }

    private Vector3 GetPos(Matrix4x4 matrix)
    {
        return new Vector3(matrix.m03, matrix.m13, matrix.m23);
    }

    private Matrix4x4 GetMatrix(GameObject target)
    {
        return Matrix4x4.TRS(target.transform.position, target.transform.rotation, target.transform.localScale);
    }

    private Matrix4x4 FMatrix()
    {
        return Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0, 0, 0), Vector3.one);
    }

    private Matrix4x4 RayMatrix(RaycastHit hit)
    {
        return Matrix4x4.TRS(hit.point, Camera.main.transform.rotation, Camera.main.transform.localScale);
    }
}
