public enum ButtonType
{
    credits,
    quit
}
