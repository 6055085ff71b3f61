namespace SysKobo.DBService
{
    // skeleton: replaced by the database layer
    public static class Public
    {
        public static string ps_user_id = string.Empty, ps_user_pass = string.Empty, ps_user_name = string.Empty,
            ps_patientno = string.Empty, ps_department = string.Empty, ps_professioncode = string.Empty,
            ps_wardcode = string.Empty, ps_mainbranch = string.Empty;
    }
}
