/*
 * Runs Access SQL on a fresh OleDb connection for each call and returns either an affected-row
 * count or a filled DataTable. The connection string is read once from configuration but is
 * public, so it can be replaced at run time. PrepareCommand binds the caller's parameters in array
 * order for both paths. OpenDBTime is a shared value that callers set before a query so that a
 * progress display can read it; nothing here reads or resets it.
 */
using System.Configuration;
using System.Data;
using System.Data.OleDb;

namespace CalmeVik.GBMMS.DBUtility
{
    /// <summary>
    /// Access数据库访问
    /// </summary>
    public abstract class SQLHelper
    {
        /// <summary>
        /// 连接字符串,默认取配置文件connectionStrings中的ConnectionString
        /// </summary>
        public static string ConnectionString = GetConnectionString();

        /// <summary>
        /// 下次查询预计用时(秒),供进度显示读取
        /// </summary>
        public static int OpenDBTime;

        private static string GetConnectionString()
        {
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings["ConnectionString"];
            // A missing "ConnectionString" entry gives null instead of throwing, so the failure
            // only shows up at the first Open.
            return settings == null ? null : settings.ConnectionString;
        }

        /// <summary>
        /// 设置下次查询预计用时
        /// </summary>
        /// <param name="seconds">秒</param>
        public static void SetOpenDBTime(int seconds)
        {
            OpenDBTime = seconds;
        }

        /// <summary>
        /// 执行命令
        /// </summary>
        /// <returns>受影响的行数</returns>
        public static int ExecuteNonQuery(CommandType cmdType, string cmdText, OleDbParameter[] commandParameters)
        {
            using (OleDbConnection conn = new OleDbConnection(ConnectionString))
            {
                OleDbCommand cmd = PrepareCommand(conn, cmdType, cmdText, commandParameters);
                // The connection is opened only after the command is built, and the using block
                // closes it even if ExecuteNonQuery throws.
                conn.Open();
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 执行查询
        /// </summary>
        /// <returns>查询结果</returns>
        public static DataTable ExecuteDataTable(string cmdText, OleDbParameter[] commandParameters)
        {
            using (OleDbConnection conn = new OleDbConnection(ConnectionString))
            {
                // The connection is never opened here: Fill opens it because it finds it closed,
                // and closes it again afterwards.
                OleDbDataAdapter da = new OleDbDataAdapter(PrepareCommand(conn, CommandType.Text, cmdText, commandParameters));
                DataTable dt = new DataTable();
                da.Fill(dt);
                return dt;
            }
        }

        private static OleDbCommand PrepareCommand(OleDbConnection conn, CommandType cmdType, string cmdText, OleDbParameter[] cmdParms)
        {
            OleDbCommand cmd = new OleDbCommand(cmdText, conn);
            cmd.CommandType = cmdType;
            // A null array means no parameters. Entries are added in order because Jet binds by
            // position, not by name.
            if (cmdParms != null)
            {
                foreach (OleDbParameter parm in cmdParms)
                    cmd.Parameters.Add(parm);
            }
            return cmd;
        }
    }
}
