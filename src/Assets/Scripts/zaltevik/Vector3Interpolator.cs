/*
 * Maps the owning interpolator's normalized value onto a Vector3 path as start + value*(end -
 * start). From (0, 0, 0) to (2, 4, 8) at value 0.5, it returns (1, 2, 4).
 */
namespace zaltevik
{
    using UnityEngine;

    public class Vector3Interpolator
    {
        private Vector3 start;
        private Vector3 delta;

        private Interpolator interpo;

        public Vector3Interpolator() {}
        public Vector3Interpolator(Vector3 _start, Vector3 _end, Interpolator _interpo)
        {
            start = _start;
            delta = _end - _start;

            interpo = _interpo;
        }

        public Vector3 getNextValue()
        {
            return start + interpo.getInterpolatedValue() * delta;
        }
    }
}
