/// <summary>
/// What a notifyReceiver's notification does when it is received.
/// </summary>
public enum notifyType
{
    setVariable,
    commandStart,
    commandStartAt,
    commandGosub,
    resume,
    reveal
}
