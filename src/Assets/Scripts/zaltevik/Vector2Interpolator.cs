/*
 * Maps the owning interpolator's normalized value onto a Vector2 path as start + value*(end -
 * start). From (0, 0) to (4, 2) at value 0.25, it returns (1, 0.5).
 */
namespace zaltevik
{
    using UnityEngine;

    public class Vector2Interpolator
    {
        private Vector2 start;
        private Vector2 delta;

        private Interpolator interpo;

        public Vector2Interpolator() { }
        public Vector2Interpolator(Vector2 _start, Vector2 _end, Interpolator _interpo)
        {
            start = _start;
            delta = _end - _start;

            interpo = _interpo;
        }

        public Vector2 getNextValue()
        {
            return start + interpo.getInterpolatedValue() * delta;
        }
    }
}
