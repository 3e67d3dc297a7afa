/*
 * Names the update phase that Program.HandleException puts in its error text.
 */
namespace Updater
{
    public enum UpdateState
    {
        Downloading,
        Installing
    }
}
