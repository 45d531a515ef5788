/*
 * Source of the bundle that BootstrapperModel reads in its constructor.
 */
namespace Ixdalin.Ace.Bootstrapper.Common.Models
{
    public interface IBundleProvider
    {
        Bundle GetBundle();
    }
}
