// Stand-in for the maker's database web service (the Oracle server's web SQL front end).
// SysKobo.DBService.websqlcmd posts the SQL of a DBparam that has a Url here; this service runs it on
// PostgreSQL, which stands in for the Oracle server, and answers with the DataSet.
// Protocol (both ends are in this repository):
//   GET  (any path)  text: service and server version (websqlcmd.ServiceVersion)
//   POST (any path)  DataSet XML with schema: table "request" (method "fill" or "execute", blob),
//                    table "sql" (text: one row per statement, null kept).
//                    200: DataSet XML with schema, table i is the result of statement i ("fill");
//                    500: the error text. "execute" runs the statements in one transaction and
//                    binds blob to :blobdata. Line breaks are written as character references.
// Usage: dotnet WebSqlService.dll "<Npgsql connection string>" http://127.0.0.1:18080/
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
