/*
 * Base view model that installer steps extend by providing an asynchronous Run that returns a
 * bool.
 */
using System.Threading.Tasks;

namespace VstoInstaller.Models
{
    public abstract class InstallerBaseViewModel : BaseViewModel
    {
        public abstract Task<bool> Run();
    }
}
