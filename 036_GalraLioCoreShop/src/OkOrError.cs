/*
 * A check result in which a null error message means success, so both the default value and
 * Error(null) read as Ok.
 */
namespace GalraLio.Core.Shop
{
    public struct OkOrError
    {
        public string ErrorMessage { get; set; }
        public bool IsOk => ErrorMessage == null;
        public bool HasErrors => !IsOk;


        public static OkOrError Ok => new OkOrError();

        public static OkOrError Error(string msg)
        {
            return new OkOrError() { ErrorMessage = msg };
        }
    }
}
