/*
 * One entry in the list that GetBackupLink returns as Data.
 */
namespace CYSAREX.CoreAPI.SDK.Model.Res
{
    public class BackupLinkResModel
    {
        public int Id { get; set; }
        public string ImgUrl { get; set; }
        public string LinkUrl { get; set; }
    }
}
