/*
 * Immutable outcome of a name update: a success flag and an error message that defaults to empty.
 */
namespace Fenradex.Player
{
    public sealed class UpdateNameResult
    {
        public readonly bool IsSuccessful;
        public readonly string ErrorMessage;

        public UpdateNameResult(bool isSuccessful, string errorMessage = "")
        {
            IsSuccessful = isSuccessful;
            ErrorMessage = errorMessage;
        }
    }
}
