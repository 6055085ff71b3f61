namespace SysKobo.DBService
{
    // skeleton: replaced by the database layer
    public static class webservice
    {
        public static string SetDefaultUrlFile(string url, int n) { return url; }
    }
}
