/*
 * Checks a token string asynchronously and produces an AuthenticatorExecuteResult when the
 * returned task completes.
 */
using System.Threading.Tasks;

namespace QuavoVan
{
    public interface ITokenValidator
    {
        Task<AuthenticatorExecuteResult> ValidateToken(string token);
    }
}
