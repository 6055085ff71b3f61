/*
 * Keeps the signed-in user's identity and work attributes in static fields that the whole process
 * shares. Each field starts empty, and errinfo.SendSyslog puts ps_user_id into every syslog line.
 */
namespace SysKobo.DBService
{
    /// <summary>
    /// ログイン中の利用者情報
    /// </summary>
    public static class Public
    {
        public static string ps_user_id = string.Empty;
        public static string ps_user_pass = string.Empty;
        public static string ps_user_name = string.Empty;
        public static string ps_patientno = string.Empty;
        public static string ps_department = string.Empty;      // 所属
        public static string ps_professioncode = string.Empty;  // 職種
        public static string ps_wardcode = string.Empty;        // 病棟
        public static string ps_mainbranch = string.Empty;      // 診療科
    }
}
