/// <summary>
/// The form of a piece of matter. Whole is 0, which Barrel compares against.
/// </summary>
public enum MatterState
{
    whole,
    salt,
    gas
}
