/// <summary>
/// To be used with interpolator (maybe some other classes). Define the mode the interpolator will loop.
/// </summary>
public enum LoopType
{
    /// From 0 to 1 then reinit to 0 and from 0 to 1 and so on.
    loop,

    /// From 0 to 1 then from 1 to 0 then from 0 to 1 then from 1 to 0 and so on.
    pingPong,
}
