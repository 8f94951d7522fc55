/*
 * Linear easing: the interpolated value is the step itself, so the output moves from start to end
 * at a constant rate. Halfway through the duration, a float going from 0 to 10 reads 5.
 */
namespace zaltevik
{
    using UnityEngine;

    public class LinearInterpolator : Interpolator
    {
        public LinearInterpolator() : base() { }
        public LinearInterpolator(float _speed, float _start, float _end, OnFinished _cb = null) : base(_speed, _cb)
        {
            defineFloatInterpolator(_start, _end);
        }

        public LinearInterpolator(float _speed, Vector2 _start, Vector2 _end, OnFinished _cb = null) : base(_speed, _cb)
        {
            defineVector2Interpolator(_start, _end);
        }

        public LinearInterpolator(float _speed, Vector3 _start, Vector3 _end, OnFinished _cb = null) : base(_speed, _cb)
        {
            defineVector3Interpolator(_start, _end);
        }

        override public void computeNextInterpolatedValue()
        {
            interpolatedValue = step;
        }
    }
}
