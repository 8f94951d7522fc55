/*
 * Base of the easing classes. step grows by speed*Time.deltaTime, where speed is 1/_speed, so
 * _speed is the duration in seconds: with _speed 2, step gains 0.5 per second and reaches 1 after
 * two seconds. Subclasses turn step into interpolatedValue, and the float, Vector2 or Vector3
 * helper made by the subclass constructor scales it between start and end. Callers poll isFinished
 * each frame, which also advances the step, then read the matching getValueAs method; only the
 * helper that was defined is non-null.
 */
namespace zaltevik
{
    using UnityEngine;

    public abstract class Interpolator
    {
        public delegate void OnFinished();
        #region Protected attributes
        protected float step;
        protected float speed;

        protected float interpolatedValue;
        #endregion

        #region Callback
        protected OnFinished cbOnFinished;
        #endregion

        #region Private attributes
        private FloatInterpolator floatInterpolator;
        private Vector2Interpolator vector2Interpolator;
        private Vector3Interpolator vector3Interpolator;
        #endregion

        public Interpolator() { }
        public Interpolator(float _speed, OnFinished _cb)
        {
            speed = 1.0f / _speed;

            cbOnFinished = _cb;
            step = 0.0f;
        }

        public void computeNextValue()
        {
            step += speed * Time.deltaTime;
            computeNextInterpolatedValue();
        }

        virtual public void computeNextInterpolatedValue()
        {

        }

        virtual public void reset()
        {
            step = 0.0f;
        }

        public virtual bool isFinished()
        {
            // Both checks use the step as it was before advancing. With steps 0.3, 0.6 and 0.9 and
            // a frame adding 0.3, the overshoot branch clamps step to exactly 1, so the last value
            // equals the end value. The next call then reports the end.
            bool checkForOvershoot = step + speed * Time.deltaTime > 1.0f;
            bool isTheEnd = step >= 1.0f;

            if (isTheEnd && cbOnFinished != null)
            {
                cbOnFinished();
            } 
            else if (checkForOvershoot)
            {
                step = 1.0f;

                computeNextInterpolatedValue();
            }
            else
            {
                computeNextValue();
            }

            return isTheEnd;
        }

        public float getInterpolatedValue()
        {
            return interpolatedValue;
        }

        protected void defineFloatInterpolator(float _start, float _end)
        {
            floatInterpolator = new FloatInterpolator(_start, _end, this);
        }

        protected void defineVector2Interpolator(Vector2 _start, Vector2 _end)
        {
            vector2Interpolator = new Vector2Interpolator(_start, _end, this);
        }

        protected void defineVector3Interpolator(Vector3 _start, Vector3 _end)
        {
            vector3Interpolator = new Vector3Interpolator(_start, _end, this);
        }

        public float getValueAsFloat()
        {
            return floatInterpolator.getNextValue();
        }

        public Vector2 getValueAsVector2()
        {
            return vector2Interpolator.getNextValue();
        }

        public Vector3 getValueAsVector3()
        {
            return vector3Interpolator.getNextValue();
        }

        public float getStep()
        {
            return step;
        }
    }
}
