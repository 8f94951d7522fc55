/*
 * Maps the owning interpolator's normalized value onto a float range as start + value*(end -
 * start). With start 2, end 10 and value 0.5 it returns 6; an elastic overshoot of 1.1 returns
 * 10.8.
 */
namespace zaltevik
{
    using UnityEngine;

    public class FloatInterpolator
    {
        private float start;
        private float delta;

        private Interpolator interpo;

        public FloatInterpolator() {}
        public FloatInterpolator(float _start, float _end, Interpolator _interpo)
        {
            start = _start;
            delta = _end - _start;

            interpo = _interpo;
        }

        public float getNextValue()
        {
            return start + interpo.getInterpolatedValue() * delta;
        }
    }
}
