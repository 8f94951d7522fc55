/*
 * Elastic easing. The value is 1 + sin(omega*step - pi/2)*e^(-damping*step), which is 0 when step
 * is 0 and then swings around 1 with a shrinking amplitude. Unlike the base interpolator, it does
 * not stop at step 1: isFinished keeps advancing until the attenuation drops below 0.005, and the
 * value is then snapped to 1.
 */
namespace zaltevik
{
    using UnityEngine;
    public class ElasticInterpolator : Interpolator
    {
        private float damping;          // Amount of elasticity in the object's movement. Higher damping is less elastic.
        private float omega;            // Amount of oscillation

        private float X0 = 1.0f;
        private float phasis = -0.5f * Mathf.PI;    // Phase adjustment to syncronize interpolator results
        private float attenuation = 1.0f;
        private float deltaAttenuation = 0.005f;    // delta to stop the interpolator

        public ElasticInterpolator() : base() {}
        public ElasticInterpolator(float _speed, float _start, float _end, float _damping, float _omega, OnFinished _cb = null) : base(_speed, _cb)
        {
            initElasticInterpolator(_damping, _omega);

            defineFloatInterpolator(_start, _end);
        }

        public ElasticInterpolator(float _speed, Vector2 _start, Vector2 _end, float _damping, float _omega, OnFinished _cb = null) : base(_speed, _cb)
        {
            initElasticInterpolator(_damping, _omega);

            defineVector2Interpolator(_start, _end);
        }

        public ElasticInterpolator(float _speed, Vector3 _start, Vector3 _end, float _damping, float _omega, OnFinished _cb = null) : base(_speed, _cb)
        {
            initElasticInterpolator(_damping, _omega);

            defineVector3Interpolator(_start, _end);
        }

        private void initElasticInterpolator(float _damping, float _omega)
        {
            damping = _damping;
            omega = _omega;
        }

        override public void computeNextInterpolatedValue()
        {
            // With damping 5, the attenuation falls under 0.005 once step passes ln(200)/5, about
            // 1.06. With omega 20, the value has swung through about three full oscillations by
            // then.
            attenuation = Mathf.Exp(-damping * step);

            interpolatedValue = X0 * (1 + Mathf.Sin(omega * step + phasis) * attenuation);

            // The interpolator is set to the 'end'
            if (attenuation < deltaAttenuation)
            {
                interpolatedValue = 1.0f;
            }
        }

        override public void reset()
        {
            // Restoring attenuation to 1 is needed as well as resetting step; otherwise isFinished
            // would still see the old small value and report the end at once.
            step = 0.0f;
            attenuation = 1.0f;
        }

        /// <summary>
        /// The end is decided by attenuation, not by step, so the callback fires only after the
        /// oscillation has died down.
        /// </summary>
        override public bool isFinished()
        {
            bool isTheEnd = attenuation < deltaAttenuation;

            if (isTheEnd && cbOnFinished != null)
            {
                cbOnFinished();
            }
            else
            {
                computeNextValue();
            }

            return isTheEnd;
        }
    }
}
