/*
 * Response envelope with Code and Message, plus typed Data in the generic form; success means Code
 * equals 0.
 */
namespace CYSAREX.CoreAPI.SDK.Model
{
    public class ApiResult
    {
        public int Code { get; set; }

        public string Message { get; set; }

        public bool IsSuccessCode { get { return Code == 0; } }
    }

    public class ApiResult<T> : ApiResult
    {
        public T Data { get; set; }
    }
}
