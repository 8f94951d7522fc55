/*
 * Power easing: the value is step raised to pow. A pow above 1 starts slowly and speeds up, while
 * a pow below 1 starts fast and slows down. At step 0.5, pow 3 gives 0.125 and pow 0.5 gives about
 * 0.707.
 */
namespace zaltevik
{
    using UnityEngine;

    public class PowInterpolator : Interpolator
    {
        private float pow;

        public PowInterpolator() : base() {}
        public PowInterpolator(float _speed, float _start, float _end, float _pow, OnFinished _cb = null) : base(_speed, _cb)
        {
            initPowInterpolator(_pow);

            defineFloatInterpolator(_start, _end);
        }

        public PowInterpolator(float _speed, Vector2 _start, Vector2 _end, float _pow, OnFinished _cb = null) : base(_speed, _cb)
        {
            initPowInterpolator(_pow);

            defineVector2Interpolator(_start, _end);
        }

        public PowInterpolator(float _speed, Vector3 _start, Vector3 _end, float _pow, OnFinished _cb = null) : base(_speed, _cb)
        {
            initPowInterpolator(_pow);

            defineVector3Interpolator(_start, _end);
        }

        private void initPowInterpolator(float _pow)
        {
            pow = _pow;
        }

        override public void computeNextInterpolatedValue()
        {
            // Squaring by multiplication gives the same result as Mathf.Pow for the common pow of
            // 2.
            if (pow == 2)
            {
                interpolatedValue = step * step;
            }
            else
            {
                interpolatedValue = Mathf.Pow(step, pow);
            }
        }
    }
}
