namespace SysKobo.DBService
{
    /// <summary>
    /// Web SQL サービスの URL
    /// </summary>
    public static class webservice
    {
        /// <summary>
        /// サービスの基本 URL にファイル名を付ける（1:データ、0:エラーログ）
        /// </summary>
        public static string SetDefaultUrlFile(string url, int n)
        {
            return url.TrimEnd('/') + (n == 1 ? "/websql" : "/errorlog");
        }
    }
}
