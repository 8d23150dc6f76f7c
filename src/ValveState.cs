public enum ValveState
{
    closed,
    open
}
