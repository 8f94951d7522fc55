/*
 * On each late update, moves this object a deltaTime times mDamping fraction of the way toward the
 * target's x and y, at a fixed z of -9.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{

    public GameObject mTarget;
    public float mDamping = 5f;

    void LateUpdate()
    {

        Vector3 lTargetPosition = new Vector3(mTarget.transform.position.x, mTarget.transform.position.y, -9f);

        transform.position = Vector3.Lerp(transform.position, lTargetPosition, Time.deltaTime * mDamping);
    }
}
