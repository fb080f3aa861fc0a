/*
 * Known values of ApiResult.Code: 0 is success, 400 to 501 reuse HTTP status numbers, and 1001
 * means the member does not exist. Description holds the display text for each value.
 */
using System.ComponentModel;

namespace CYSAREX.CoreAPI.SDK.Model.Enum
{
    public enum ApiResultCode
    {
        [Description("Success")]
        Success = 0,

        [Description("错误的请求")]
        BadRequest = 400,

        [Description("授权验证失败")]
        Unauthorized = 401,

        [Description("无法找到请求的资源")]
        NotFound = 404,

        [Description("请求超时")]
        RequestTimeout = 408,

        [Description("请求太过频繁")]
        TooManyRequests = 429,

        [Description("服务器错误")]
        InternalServerError = 500,

        [Description("不支持请求类型")]
        NotImplemented = 501,

        [Description("会员不存在")]
        UserNotExist = 1001,
    }
}
