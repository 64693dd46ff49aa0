/*
 * Stores and reads SupplyMdcChs rows in the database through SQLHelper over OleDb. Inserts and
 * updates bind the model's nine fields by position from GetParameterArr. The select and delete
 * calls append a caller-supplied clause to the SQL as it stands. GetMaxID reads the highest ID in
 * the table.
 */
using System.Data;
using System.Data.OleDb;
using CalmeVik.GBMMS.DBUtility;

namespace CalmeVik.GBMMS.DAL
{
   public class SupplyMdcChsDAL
    {
        #region Select info
       /// <summary>
       /// The unit, production-area and supply-factory codes are turned into names from BaseInfo,
       /// followed by all table columns. The {0} is placed right after FROM, so the caller's text
       /// must bring its own WHERE keyword; an empty string returns every row.
       /// </summary>
       const string SQL_SELECT_ALL="SELECT  (select Name from BaseInfo Where (MdsType='Z' and NodeType='DW' and Code=UnitCode)) as Unit,\r\n                                                       (select Name from BaseInfo Where (MdsType='Z' and NodeType='CD' and Code=ProductionAreaCode)) as ProductionArea,\r\n                                                       (select Name from BaseInfo Where (MdsType='Z' and NodeType='GY' and Code=SupplyFactoryCode)) as SupplyFactory,\r\n                                                       SupplyMdcChs.*\r\n                                             FROM SupplyMdcChs {0}";        
       const string SQL_INSERT="INSERT INTO SupplyMdcChs(Name,ChsCode,Price,UnitCode,Standards,ProductionAreaCode,SupplyFactoryCode,LoginDate,ID) VALUES(@Name,@ChsCode,@Price,@UnitCode,@Standards,@ProductionAreaCode,@SupplyFactoryCode,@LoginDate,@ID)";
       /// <summary>
       /// ID is the last placeholder, in the WHERE clause, which matches its last place in
       /// GetParameterArr.
       /// </summary>
       const string SQL_EDIT="UPDATE  SupplyMdcChs SET Name=@Name,ChsCode=@ChsCode,Price=@Price,UnitCode=@UnitCode,Standards=@Standards,ProductionAreaCode=@ProductionAreaCode,SupplyFactoryCode=@SupplyFactoryCode,LoginDate=@LoginDate WHERE ID=@ID";
       /// <summary>
       /// The clause is appended unchanged, so an empty string deletes every row in the table.
       /// </summary>
       const string SQL_DELETE="delete  from  SupplyMdcChs  {0}";
        /// <summary>
        /// iif turns the Null that max() gives on an empty table into 0.
        /// </summary>
        const string SQL_SELECT_ID = "SELECT  iif( IsNull(max(ID)), 0, max(ID)) as MaxID FROM SupplyMdcChs";
        #endregion

        private OleDbParameter[] GetParameterArr(CalmeVik.GBMMS.Model.SupplyMdcChs supplyMdc)
        {
            OleDbParameter PName = new OleDbParameter("@Name", OleDbType.VarChar, 40);
            PName.Value = supplyMdc.Name;
            OleDbParameter PChsCode = new OleDbParameter("@ChsCode", OleDbType.VarChar, 20);
            PChsCode.Value = supplyMdc.ChsCode;
            OleDbParameter PPrice = new OleDbParameter("@Price", OleDbType.Single);
            PPrice.Value = supplyMdc.Price;
            OleDbParameter PUnitCode = new OleDbParameter("@UnitCode", OleDbType.VarChar, 8);
            PUnitCode.Value = supplyMdc.UnitCode;
            OleDbParameter PStandards = new OleDbParameter("@Standards", OleDbType.VarChar, 40);
            PStandards.Value = supplyMdc.Standards;
            OleDbParameter PProductionAreaCode = new OleDbParameter("@ProductionAreaCode", OleDbType.VarChar, 8);
            PProductionAreaCode.Value = supplyMdc.ProductionAreaCode;
            OleDbParameter PSupplyFactoryCode = new OleDbParameter("@SupplyFactoryCode", OleDbType.VarChar, 8);
            PSupplyFactoryCode.Value = supplyMdc.SupplyFactoryCode;
            OleDbParameter PLoginDate = new OleDbParameter("@LoginDate", OleDbType.DBDate);
            PLoginDate.Value = supplyMdc.LoginDate;
            OleDbParameter PID = new OleDbParameter("@ID", OleDbType.VarChar, 20);
            PID.Value = supplyMdc.ID;
            // The order Name through LoginDate, then ID, fits both SQL_INSERT's column list and
            // SQL_EDIT's SET-then-WHERE layout, since OleDb binds by position.
            OleDbParameter[] p = 
            {  PName,PChsCode,PPrice,PUnitCode,PStandards,PProductionAreaCode,
            PSupplyFactoryCode,PLoginDate,PID 
            };
            return p;
        }
        /// <summary>
        /// 插入医疗中付上码基本数据
        /// </summary>
        /// <param name="supplyMdc">医疗中器械对象</param>
        /// <returns>插数成功1,失败0</returns>
        public int InsertSupplyMdcChs(CalmeVik.GBMMS.Model.SupplyMdcChs supplyMdc)
        {
            return SQLHelper.ExecuteNonQuery(System.Data.CommandType.Text, SQL_INSERT, GetParameterArr(supplyMdc));
        }
        /// <summary>
        /// 更新医疗器械付上码
        /// </summary>
        /// <param name="supplyMdc">要更新器械付上码对象</param>
        /// <returns>更新成功1,失败0</returns>
        public int UpdateSupplyMdcChs(CalmeVik.GBMMS.Model.SupplyMdcChs supplyMdc)
        {
            return SQLHelper.ExecuteNonQuery(System.Data.CommandType.Text, SQL_EDIT, GetParameterArr(supplyMdc));
        }
        /// <summary>
        /// 获取医疗器械付上码信息
        /// </summary>
        /// <param name="strSQLWhere">查询条件</param>
        /// <returns>存返回DataTable</returns>
        public DataTable GetSupplyMdcChs(string strSQLWhere)
        {
             
            // The clause is not escaped or checked here; the caller builds it.
            return SQLHelper.ExecuteDataTable(string.Format(SQL_SELECT_ALL, strSQLWhere), null);
        }
        /// <summary>
        /// 删除医疗器械付上码
        /// </summary>
        /// <param name="strSqlWhere">删除条件</param>
        /// <returns>成功返回1</returns>
        public int DeleteSupplyMdcChs(string strSqlWhere)
        {
            return SQLHelper.ExecuteNonQuery(System.Data.CommandType.Text, string.Format(SQL_DELETE, strSqlWhere), null);
        }
        public int GetMaxID()
        {
            int id = 0;
            DataTable dt = SQLHelper.ExecuteDataTable(SQL_SELECT_ID, null);
            if (dt.Rows.Count > 0)
            {
                // The aggregate always returns a single row, and int.Parse needs its text to be a
                // whole number.
                id = int.Parse (dt.Rows[0]["MaxID"].ToString());
            }
            return id;
        }
    }
}
