namespace CYSAREX.CoreAPI.SDK.Model.Res
{
    /// <summary>
    /// 会员信息返回模型
    /// </summary>
    public class MemberInfoResModel
    {
        /// <summary>
        /// 是否存款
        /// </summary>
        public bool isdeposit { get; set; }
    }
}
