using BELVORO.Data.Model;
using System.Linq;

namespace BELVORO.Data.Interfaces
{
    /// <summary>
    /// Provides interface of secrets provider class 
    /// </summary>
    public interface ISecretsProvider
    {
        /// <summary>
        /// Reads secrets from default source (Azure Secrets Manager) and decrypts them.
        /// </summary>
        /// <returns><see cref="Secrets"/>Secrets object that contains array of strings of decrypted secrets</returns>
        /// <exception cref="SecretsNotFoundException">Generic exception whenever reading/decryption fails for any reason.</exception>
        public Secrets ReadSecrets();
    }
}
