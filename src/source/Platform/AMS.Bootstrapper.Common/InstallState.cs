/*
 * Install phases in order; Detecting is the default value.
 */
namespace Ixdalin.Ace.Bootstrapper.Common
{
    public enum InstallState
    {
        Detecting,
        Ready,
        Applying,
        Succeeded,
        Failed
    }
}
