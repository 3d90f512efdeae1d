// Plain stand-in for the PlayFab SDK (PlayFab namespace): the error object passed to error callbacks.
using System.Collections.Generic;
using System.Text;

namespace PlayFab
{
    public class PlayFabError
    {
        public string ApiEndpoint;
        public int HttpCode;
        public string HttpStatus;
        public PlayFabErrorCode Error;
        public string ErrorMessage;
        public Dictionary<string, List<string>> ErrorDetails;
        public object CustomData;

        public override string ToString()
        {
            return GenerateErrorReport();
        }

        public string GenerateErrorReport()
        {
            var sb = new StringBuilder();
            if (ApiEndpoint != null)
            {
                sb.Append(ApiEndpoint).Append(": ");
            }
            // With no ErrorMessage, this stub prints only the Error name. The SDK's report gives
            // the HTTP code, HTTP status and error when ErrorMessage is empty.
            sb.Append(ErrorMessage ?? Error.ToString());
            if (ErrorDetails != null)
            {
                foreach (var pair in ErrorDetails)
                {
                    sb.Append('\n').Append(pair.Key).Append(": ").Append(string.Join(", ", pair.Value));
                }
            }
            return sb.ToString();
        }
    }
}
