// メーカーのデータベース Web サービス (Oracle サーバーの Web SQL の窓口) の代わり。
// SysKobo.DBService.websqlcmd は、Url がここの DBparam の SQL を POST する。このサービスはそれを
// Oracle サーバーの代わりの PostgreSQL で実行し、DataSet で答える。
// プロトコル (両端ともこのリポジトリにある):
//   GET  (パスは任意)  テキスト: サービスとサーバーのバージョン (websqlcmd.ServiceVersion)
//   POST (パスは任意)  スキーマ付きの DataSet XML: テーブル "request" (method "fill" か "execute"、blob)、
//                      テーブル "sql" (text: 一文に一行、null はそのまま)。
//                      200: スキーマ付きの DataSet XML、テーブル i は文 i の結果 ("fill")。
//                      500: エラーの文字列。"execute" は文を一つのトランザクションで実行し、
//                      blob を :blobdata にバインドする。改行は文字参照で書く。
// 使い方: dotnet WebSqlService.dll "<Npgsql の接続文字列>" http://127.0.0.1:18080/
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using Npgsql;
using NpgsqlTypes;

namespace WebSqlService
{
    internal static class Program
    {
        private static string strConnection;

        private static void Main(string[] args)
        {
            strConnection = args[0];
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(args.Length > 1 ? args[1] : "http://127.0.0.1:18080/");
            listener.Start();
            Console.WriteLine("WebSqlService listening on " + string.Join(" ", listener.Prefixes));
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                Task.Run(() => Handle(ctx));
            }
        }

        private static void Handle(HttpListenerContext ctx)
        {
            try
            {
                using (NpgsqlConnection con = new NpgsqlConnection(strConnection))
                {
                    con.Open();
                    if (ctx.Request.HttpMethod == "GET")
                    {
                        Reply(ctx, 200, "text/plain", Encoding.UTF8.GetBytes("WebSqlService (PostgreSQL " + con.ServerVersion + ")"));
                        return;
                    }
                    DataSet req = new DataSet();
                    req.ReadXml(ctx.Request.InputStream, XmlReadMode.ReadSchema);
                    DataRow head = req.Tables["request"].Rows[0];
                    byte[] blob = head["blob"] as byte[];
                    DataSet ds = head["method"].ToString() == "execute" ? null : new DataSet();
                    using (NpgsqlTransaction tr = con.BeginTransaction())
                    {
                        int i = 0;
                        foreach (DataRow row in req.Tables["sql"].Rows)
                        {
                            string sql = row["text"] as string;
                            DataTable tb = ds?.Tables.Add("Table" + i++);
                            if (sql == null) continue;
                            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, con, tr))
                            {
                                if (blob != null && sql.Contains(":blobdata"))
                                {
                                    cmd.CommandText = sql.Replace(":blobdata", "@blobdata");
                                    cmd.Parameters.Add(new NpgsqlParameter("blobdata", NpgsqlDbType.Bytea) { Value = blob });
                                }
                                if (tb == null)
                                    cmd.ExecuteNonQuery();
                                else
                                    new NpgsqlDataAdapter(cmd).Fill(tb);
                            }
                        }
                        tr.Commit();
                    }
                    MemoryStream ms = new MemoryStream();
                    using (XmlWriter xw = XmlWriter.Create(ms, new XmlWriterSettings { NewLineHandling = NewLineHandling.Entitize }))
                        (ds ?? new DataSet()).WriteXml(xw, XmlWriteMode.WriteSchema);
                    Reply(ctx, 200, "text/xml; charset=utf-8", ms.ToArray());
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Reply(ctx, 500, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(ex.Message));
            }
        }

        private static void Reply(HttpListenerContext ctx, int status, string type, byte[] body)
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }
    }
}
