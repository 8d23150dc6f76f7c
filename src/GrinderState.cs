public enum GrinderState
{
    open,
    loaded,
    grinding,
    result
}
