/*
 * The decrypted secrets that an ISecretsProvider reads; nothing in the program reads one yet.
 */
namespace BELVORO.Data.Model
{
    public class Secrets
    {
    }
}
