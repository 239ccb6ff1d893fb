/*
 * The three actions that can be requested from an exec manager.
 */
namespace GuiClient
{
    enum ExecManagerOperation
    {
        Start,
        Stop,
        Restart
    }
}
