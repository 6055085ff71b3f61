namespace SysKobo.Controls.DataGridMenu
{
    /// <summary>
    /// グリッドメニュー（MainTabApp が using static で参照する）
    /// </summary>
    public class MenuForm
    {
    }
}
