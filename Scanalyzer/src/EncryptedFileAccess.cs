/*
 * Declares an empty class with only a parameterless constructor and no state.
 */
namespace Scanalyzer
{
    class EncryptedFileAccess
    {
        public EncryptedFileAccess()
        {
        }
    }
}
