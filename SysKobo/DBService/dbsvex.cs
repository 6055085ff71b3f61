namespace SysKobo.DBService
{
    // skeleton: replaced by the database layer
    public static class dbsvex
    {
        public static websqlcmd SetDataServer(object sender, string name) { return SetDataServer(sender, name, string.Empty); }
        public static websqlcmd SetDataServer(object sender, string name, string x) { return new websqlcmd(sender, SetDBParam(sender, name), null); }
        public static bool IsServiceError(websqlcmd cmd) { return cmd == null || !string.IsNullOrEmpty(cmd.ws_errorMsg); }
        public static DBparam SetDBParam(object sender, string name) { return new DBparam((int)DBparam.DBT.SQLite, name, "", "", "", ""); }
        public static string GetDBKbn() { return string.Empty; }
        public static void InitMainDBMS(object sender, bool isSQLite, string a, string b) { }
    }
}
