/*
 * Reads and writes stock-in detail rows for the InStorage table, and reads the finished rows of
 * InStorageHistory, through SQLHelper over OleDb. Each select turns the code columns into display
 * names with a correlated subquery on BaseInfo, and turns sentinel dates into empty strings.
 * Inserts and updates take all values from one InStorage model through GetParameterArr, whose
 * array order must match the placeholder order of the SQL. Other filters are either OleDb
 * parameters or text put into '{0}'-style literals with string.Format after Escape.
 * GetInStorage(id) also times its query and stores the time in the application settings.
 */
using System.Data.OleDb;
using CalmeVik.GBMMS.DBUtility;
using System;

namespace CalmeVik.GBMMS.DAL
{
    /// <summary>
    /// Holds no state of its own, so each call stands alone; the only shared state is the
    /// InStorageTime setting and whatever SQLHelper keeps between calls.
    /// </summary>
    public class InStorageDAL
    {
        #region Select info
        /// <summary>
        /// Lists one stock-in document from the history table, sorted by Name. Each of the four
        /// date columns is checked with format(): if it equals the sentinel in the literal, it
        /// comes back as an empty string, and otherwise as cstr text. The result columns are text,
        /// not dates. InSum is computed per row as Price*[Count].
        /// </summary>
        const string SQL_SELECT_INSTOREID="SELECT  (select Name from BaseInfo Where (MdsType='X' and NodeType='FL' and Code=InStorageHistory.TypeCode)) as Type,\r\n                                                       (select Name from BaseInfo Where (MdsType='X' and NodeType='DW' and Code=InStorageHistory.UnitCode)) as Unit,\r\n                                                       (select Name from BaseInfo Where (MdsType='X' and NodeType='SC' and Code=InStorageHistory.ProductionFactoryCode)) as ProductionFactory,\r\n                                                       (select Name from BaseInfo Where (MdsType='X' and NodeType='GY' and Code=InStorageHistory.SupplyFactoryCode)) as SupplyFactory,\r\n                                                         iif(format(InDate,'YYYY-MM-DD')='1753-01-01' ,'' ,cstr(InDate)) as InDate  ,\r\n                                                         iif(format(ProductionDate,'YYYY-MM-DD')='1753-01-01' ,'' ,cstr(ProductionDate)) as ProductionDate  ,\r\n                                                         iif(format(EffectiveDate,'YYYY-MM-DD')='1753-01-01' ,'' ,cstr(EffectiveDate)) as EffectiveDate  ,\r\n                                                         iif(format(InStorageDate,'YYYY-MM-DD')='1753-01-01' ,'' ,cstr(InStorageDate)) as InStorageDate  ,\r\n                                                        (select Name from BaseInfo Where (MdsType='X' and NodeType='JX' and Code=DrugFormCode)) as DrugForm,DrugFormCode,                                                        \r\n                                                        BarCode,TypeCode ,ChsCode,Price,Count,Price*[Count] as InSum ,  Name,UnitCode,LicenseTitle,Standards,ProductionFactoryCode,SupplyFactoryCode,Worker,BatchNumber\r\n                                                    FROM InStorageHistory  WHERE (InStorageID='{0}') order by Name";
        /// <summary>
        /// Removes every detail row of one document. The id is put into the quoted literal, so it
        /// must be passed through Escape first.
        /// </summary>
        const string SQL_DELETE_BYID="DELETE from  InStorage WHERE (InStorageID='{0}')";
		/// <summary>
		/// Lists every detail row of one document, sorted by TypeCode. InDate is returned as
		/// stored, while ProductionDate and EffectiveDate are blanked when they hold the sentinel.
		/// </summary>
		const string SQL_SELECT_ALL="SELECT (select Name from BaseInfo Where (MdsType='X' and NodeType='FL' and Code=InStorage.TypeCode)) as Type,\r\n                                                       (select Name from BaseInfo Where (MdsType='X' and NodeType='DW' and Code=InStorage.UnitCode)) as Unit,\r\n                                                       (select Name from BaseInfo Where (MdsType='X' and NodeType='SC' and Code=InStorage.ProductionFactoryCode)) as ProductionFactory,\r\n                                                       (select Name from BaseInfo Where (MdsType='X' and NodeType='GY' and Code=InStorage.SupplyFactoryCode)) as SupplyFactory,\r\n                                                         (select Name from BaseInfo Where (MdsType='X' and NodeType='JX' and Code=DrugFormCode)) as DrugForm,DrugFormCode,                                                       \r\n                                                        InDate,iif( format(ProductionDate,'YYYY-MM-DD')='1753-01-01','' ,cstr(ProductionDate)) as ProductionDate  , iif( format(EffectiveDate,'YYYY-MM-DD')='1753-01-01','' ,cstr(EffectiveDate)) as EffectiveDate,\r\n                                                         BarCode,TypeCode ,ChsCode,Price,[Count],Price*[Count] as InSum,Name,UnitCode,LicenseTitle,Standards,ProductionFactoryCode,SupplyFactoryCode,Worker,BatchNumber\r\n                                                       FROM InStorage where InStorageID='{0}' order by TypeCode";
        /// <summary>
        /// Same columns as SQL_SELECT_ALL plus InStorageID, limited to one TypeCode, which is bound
        /// as a parameter, and left unsorted.
        /// </summary>
        const string SQL_SELECT_ITEM="SELECT (select Name from BaseInfo Where (MdsType='X' and NodeType='FL' and Code=InStorage.TypeCode)) as Type,\r\n                                                       (select Name from BaseInfo Where (MdsType='X' and NodeType='DW' and Code=InStorage.UnitCode)) as Unit,\r\n                                                       (select Name from BaseInfo Where (MdsType='X' and NodeType='SC' and Code=InStorage.ProductionFactoryCode)) as ProductionFactory,\r\n                                                       (select Name from BaseInfo Where (MdsType='X' and NodeType='GY' and Code=InStorage.SupplyFactoryCode)) as SupplyFactory,\r\n                                                         (select Name from BaseInfo Where (MdsType='X' and NodeType='JX' and Code=DrugFormCode)) as DrugForm,DrugFormCode,                                                       \r\n                                                        InDate ,iif(format(ProductionDate,'YYYY-MM-DD')='1753-01-01','' ,cstr(ProductionDate)) as ProductionDate  , iif( format(EffectiveDate,'YYYY-MM-DD')='1753-01-01' ,'' ,cstr(EffectiveDate)) as EffectiveDate ,\r\n                                                         BarCode,TypeCode ,ChsCode,Price,[Count],Price*[Count] as InSum,Name,UnitCode,LicenseTitle,Standards,ProductionFactoryCode,SupplyFactoryCode,Worker,BatchNumber,InStorageID\r\n                                                   FROM InStorage WHERE TypeCode=@TypeCode and InStorageID='{0}'";
        /// <summary>
        /// Sets the three key columns InStorageID, BarCode and Name from the model as well, and
        /// finds the row by the old keys written into the WHERE literals. This lets one call move a
        /// row to a new key. The 18 SET placeholders line up with GetParameterArr's order.
        /// </summary>
        const string SQL_EDIT_EXIST="UPDATE  InStorage SET TypeCode=@TypeCode ,ChsCode=@ChsCode,Price=@Price,[Count]=@Count,Worker=@Worker,BatchNumber=@BatchNumber,ProductionDate=@ProductionDate,EffectiveDate=@EffectiveDate,\r\n                                              UnitCode=@UnitCode,LicenseTitle=@LicenseTitle,Standards=@Standards,ProductionFactoryCode=@ProductionFactoryCode,SupplyFactoryCode=@SupplyFactoryCode,InDate=@InDate,DrugFormCode=@DrugFormCode,\r\n                                             InStorageID=@InStorageID , BarCode=@BarCode , Name=@Name\r\n                                              WHERE (InStorageID='{0}' and BarCode='{1}' AND Name='{2}')";   
        /// <summary>
        /// Finds the row by the model's own InStorageID, BarCode and Name, so the key columns
        /// cannot change here. The 15 SET placeholders come first and the three WHERE placeholders
        /// last, which is the same order as GetParameterArr.
        /// </summary>
        const string SQL_EDIT="UPDATE  InStorage SET TypeCode=@TypeCode ,ChsCode=@ChsCode,Price=@Price,[Count]=@Count,Worker=@Worker,BatchNumber=@BatchNumber,ProductionDate=@ProductionDate,EffectiveDate=@EffectiveDate,\r\n                                              UnitCode=@UnitCode,LicenseTitle=@LicenseTitle,Standards=@Standards,ProductionFactoryCode=@ProductionFactoryCode,SupplyFactoryCode=@SupplyFactoryCode,InDate=@InDate,DrugFormCode=@DrugFormCode\r\n                                              WHERE (InStorageID=@InStorageID and BarCode=@BarCode AND Name=@Name)";
        /// <summary>
        /// The column list order is the order GetParameterArr builds its array in. A column moved
        /// here must be moved there too.
        /// </summary>
        const string SQL_INSERT="INSERT INTO InStorage(TypeCode ,ChsCode,Price,[Count],Worker,BatchNumber,ProductionDate,EffectiveDate,UnitCode,LicenseTitle,Standards,ProductionFactoryCode,SupplyFactoryCode,InDate,DrugFormCode,InStorageID,BarCode,Name)\r\n                                                                VALUES(@TypeCode ,@ChsCode,@Price,@Count,@Worker,@BatchNumber,@ProductionDate,@EffectiveDate,@UnitCode,@LicenseTitle,@Standards,@ProductionFactoryCode,@SupplyFactoryCode,@InDate,@DrugFormCode,@InStorageID,@BarCode,@Name)";
        /// <summary>
        /// BarCode and Name are bound by position in that order, while the document id is a
        /// formatted literal.
        /// </summary>
        const string SQL_DELETE_ID="delete  from   InStorage WHERE (BarCode=@BarCode AND Name=@Name and InStorageID='{0}')";
		/// <summary>
		/// Has no WHERE clause, so it empties the whole InStorage table.
		/// </summary>
		const string SQL_DELETE="delete  from   InStorage";
        /// <summary>
        /// Returns raw columns. Only the row count is used, by IsExistName.
        /// </summary>
        const string SQL_SELECT_NAME="SELECT * FROM InStorage  WHERE (BarCode=@BarCode AND Name=@Name and InStorageID='{0}')";
        /// <summary>
        /// Prefix search on ChsCode within one document. Results are sorted by name length and then
        /// by name, so for names "AA", "B" and "AAA" the order is "B", "AA", "AAA". Escape does not
        /// touch % or _, so those in chsCode still act as wildcards.
        /// </summary>
        const string SQL_SELECT_CHSCODE = "SELECT (select Name from BaseInfo Where (MdsType='X' and NodeType='FL' and Code=InStorage.TypeCode)) as Type,\r\n                                                       (select Name from BaseInfo Where (MdsType='X' and NodeType='DW' and Code=InStorage.UnitCode)) as Unit,\r\n                                                       (select Name from BaseInfo Where (MdsType='X' and NodeType='SC' and Code=InStorage.ProductionFactoryCode)) as ProductionFactory,\r\n                                                       (select Name from BaseInfo Where (MdsType='X' and NodeType='GY' and Code=InStorage.SupplyFactoryCode)) as SupplyFactory,\r\n                                                         (select Name from BaseInfo Where (MdsType='X' and NodeType='JX' and Code=DrugFormCode)) as DrugForm,DrugFormCode,                                                       \r\n                                                        InDate,iif( format(ProductionDate,'YYYY-MM-DD')='1753-01-01','' ,cstr(ProductionDate)) as ProductionDate  , iif( format(EffectiveDate,'YYYY-MM-DD')='1753-01-01','' ,cstr(EffectiveDate)) as EffectiveDate ,\r\n                                                         BarCode,TypeCode ,ChsCode,Price,[Count],Name,UnitCode,LicenseTitle,Standards,ProductionFactoryCode,SupplyFactoryCode,Worker,BatchNumber,InStorageID\r\n                                                   FROM InStorage WHERE ChsCode like '{0}%' and   InStorageID='{1}' order by     len(Name),Name";      
        /// <summary>
        /// Looks up one BarCode within one document. It has no InSum column.
        /// </summary>
        const string SQL_SELECT_BARCODE="SELECT (select Name from BaseInfo Where (MdsType='X' and NodeType='FL' and Code=InStorage.TypeCode)) as Type,\r\n                                                       (select Name from BaseInfo Where (MdsType='X' and NodeType='DW' and Code=InStorage.UnitCode)) as Unit,\r\n                                                       (select Name from BaseInfo Where (MdsType='X' and NodeType='SC' and Code=InStorage.ProductionFactoryCode)) as ProductionFactory,\r\n                                                       (select Name from BaseInfo Where (MdsType='X' and NodeType='GY' and Code=InStorage.SupplyFactoryCode)) as SupplyFactory,\r\n                                                         (select Name from BaseInfo Where (MdsType='X' and NodeType='JX' and Code=DrugFormCode)) as DrugForm,DrugFormCode,                                                        \r\n                                                        InDate ,iif(format(ProductionDate,'YYYY-MM-DD')='1753-01-01','' ,cstr(ProductionDate)) as ProductionDate  , iif(format(EffectiveDate,'YYYY-MM-DD')='1753-01-01','' ,cstr(EffectiveDate)) as EffectiveDate ,\r\n                                                         BarCode,TypeCode ,ChsCode,Price,[Count],Name,UnitCode,LicenseTitle,Standards,ProductionFactoryCode,SupplyFactoryCode,Worker,BatchNumber\r\n                                                   FROM InStorage WHERE BarCode=@BarCode   and InStorageID='{0}'";
        /// <summary>
        /// Searches every document, not just one, for rows with the given BarCode.
        /// </summary>
        const string SQL_SELECT_BARCODE_EXIST="SELECT * FROM InStorage  WHERE (BarCode='{0}')";
        /// <summary>
        /// The length filter keeps the max() among codes of the same width. For length 8 and prefix
        /// "AB", only 8-character codes starting with "AB" are compared. If no row matches, MaxCode
        /// is Null.
        /// </summary>
        const string SQL_SELECT_MAX_SYS_CODE="select max(BarCode) as MaxCode  FROM InStorage where len(BarCode)={0} and BarCode like '{1}%'";
        #endregion

        //转义SQL字符串中的单引号
        private static string Escape(string value)
        {
            // Doubles each single quote, so "a'b" becomes "a''b" and stays inside the quoted
            // literal. Null passes through, and string.Format then writes it as an empty string,
            // which gives a filter like InStorageID=''.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 根据id删除
        /// </summary>
        public int Delete(string id)
        {
            // Runs as plain text with no parameters. Every row whose InStorageID equals id is
            // removed.
            string strSql = string.Format(SQL_DELETE_BYID, Escape(id));
            return SQLHelper.ExecuteNonQuery(System.Data.CommandType.Text, strSql, null);
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="inStorage">入库明细物质对象</param>
        /// <returns>成功1,失败0</returns>
        public int Update(CalmeVik.GBMMS.Model.InStorage inStorage,string inStorageID,string barCode,string name)
        {
            // The three old keys are escaped into the WHERE literals, while all new values, new
            // keys included, come from the parameters.
            string sql = string.Format(SQL_EDIT_EXIST,Escape(inStorageID),Escape(barCode),Escape(name));
            return SQLHelper.ExecuteNonQuery(System.Data.CommandType.Text, sql, GetParameterArr(inStorage));
        }
        //根据入库单号获取入库历史
        public System.Data.DataTable GetInStorageByID(string id)
        {

            // Reads from InStorageHistory, unlike the other selects, which read InStorage.
            return SQLHelper.ExecuteDataTable(string.Format(SQL_SELECT_INSTOREID, Escape(id)), null);
        }
        //获取最大的系统编码
        public System.Data.DataTable GetMaxSysBarCode(int length,string preHead)
        {

            // length is an int and goes into the SQL as a number without escaping; only the prefix
            // is escaped.
            return SQLHelper.ExecuteDataTable(string.Format(SQL_SELECT_MAX_SYS_CODE, length,Escape(preHead)), null);
        }

        //根据付上码获取物质
        public System.Data.DataTable GetInStorageByChsCode(string chsCode,string id)
        {

            // Both values are escaped into literals, so no parameters are needed.
            return SQLHelper.ExecuteDataTable(string.Format(SQL_SELECT_CHSCODE, Escape(chsCode),Escape(id)), null);
        }
        public System.Data.DataTable GetInStorage(string id)
        {
            // The stored InStorageTime is handed to SQLHelper before the query runs.
            SQLHelper.SetOpenDBTime(Properties.Settings.Default.InStorageTime);
            DateTime d1 = DateTime.Now;
            var temp = SQLHelper.ExecuteDataTable(string.Format(SQL_SELECT_ALL,Escape(id)), null);
            var ts = System.DateTime.Now - d1;
            // Convert.ToInt32 rounds to the nearest whole second, with halves going to the even
            // number: 2.5 s becomes 2 and 3.5 s becomes 4.
            int usedTime = Convert.ToInt32(ts.TotalSeconds);
            // The stored value is kept only when it lies between usedTime and usedTime+1. With
            // usedTime 3, a stored 3 or 4 is kept, while a stored 2 or 5 is replaced by 3.
            if (Properties.Settings.Default.InStorageTime < usedTime |
                Properties.Settings.Default.InStorageTime > usedTime + 1)
            {
                // Save writes the setting out so later runs start with the new value, and
                // SQLHelper is then given the updated time too.
                Properties.Settings.Default.InStorageTime = usedTime;
                Properties.Settings.Default.Save();
                SQLHelper.SetOpenDBTime(Properties.Settings.Default.InStorageTime);
            }

            return temp;
        }

        public System.Data.DataTable GetInStorage(string typeCode,string id)
        {
            // Passes the stored time to SQLHelper but, unlike GetInStorage(id), never measures or
            // updates it.
            SQLHelper.SetOpenDBTime(Properties.Settings.Default.InStorageTime);
            OleDbParameter pTypeCode = new OleDbParameter("@TypeCode", OleDbType.VarChar, 8);
            pTypeCode.Value = typeCode;
            OleDbParameter[] p = { pTypeCode };
            // TypeCode is bound as a parameter and the id is an escaped literal.
            return SQLHelper.ExecuteDataTable(string.Format(SQL_SELECT_ITEM,Escape(id)), p);
        }

        /// <summary>
        /// Builds one parameter per model field, with the sizes and OleDb types of the columns.
        /// OleDb binds these by position, not by name, so the array order is what matters.
        /// </summary>
        private OleDbParameter[] GetParameterArr(CalmeVik.GBMMS.Model.InStorage inStorage)
        {
            OleDbParameter Ptype = new OleDbParameter("@TypeCode", OleDbType.VarChar, 8);
            Ptype.Value = inStorage.TypeCode;
            OleDbParameter Pchs = new OleDbParameter("@ChsCode", OleDbType.VarChar, 20);
            Pchs.Value = inStorage.ChsCode;
            OleDbParameter Pprice = new OleDbParameter("@Price", OleDbType.Single);
            Pprice.Value = inStorage.Price;
            OleDbParameter Pcount = new OleDbParameter("@Count", OleDbType.Integer);
            Pcount.Value = inStorage.Count;
            OleDbParameter PName = new OleDbParameter("@Name", OleDbType.VarChar, 40);
            PName.Value = inStorage.Name;
            OleDbParameter PUnitCode = new OleDbParameter("@UnitCode", OleDbType.VarChar, 8);
            PUnitCode.Value = inStorage.UnitCode;
            OleDbParameter PLicenseTitle = new OleDbParameter("@LicenseTitle", OleDbType.VarChar, 60);
            PLicenseTitle.Value = inStorage.LicenseTitle;
            OleDbParameter PStandards = new OleDbParameter("@Standards", OleDbType.VarChar, 40);
            PStandards.Value = inStorage.Standards;
            OleDbParameter PProductionFactoryCode = new OleDbParameter("@ProductionFactoryCode", OleDbType.VarChar, 8);
            PProductionFactoryCode.Value = inStorage.ProductionFactoryCode;
            OleDbParameter PSupplyFactoryCode = new OleDbParameter("@SupplyFactoryCode", OleDbType.VarChar, 8);
            PSupplyFactoryCode.Value = inStorage.SupplyFactoryCode;
            OleDbParameter PInDate = new OleDbParameter("@InDate", OleDbType.DBDate);
            PInDate.Value = inStorage.InDate;
            OleDbParameter PBarCode = new OleDbParameter("@BarCode", OleDbType.VarChar, 20);
            PBarCode.Value = inStorage.BarCode;
            OleDbParameter PWorker = new OleDbParameter("@Worker", OleDbType.VarChar, 20);
            PWorker.Value = inStorage.Worker;
            OleDbParameter PBatchNumber = new OleDbParameter("@BatchNumber", OleDbType.VarChar, 40);
            PBatchNumber.Value = inStorage.BatchNumber;
            OleDbParameter PProductionDate = new OleDbParameter("@ProductionDate", OleDbType.DBDate);
            PProductionDate.Value = inStorage.ProductionDate;
            OleDbParameter PEffectiveDate = new OleDbParameter("@EffectiveDate", OleDbType.DBDate);
            PEffectiveDate.Value = inStorage.EffectiveDate;
            OleDbParameter PDrugFormCode = new OleDbParameter("@DrugFormCode", OleDbType.VarChar, 8);
            PDrugFormCode.Value = inStorage.DrugFormCode;
            OleDbParameter PInStorageID = new OleDbParameter("@InStorageID", OleDbType.VarChar, 20);
            PInStorageID.Value = inStorage.InStorageID;
            // The order is the 15 data fields, then InStorageID, BarCode and Name. This matches
            // SQL_INSERT's column list and the SET-then-WHERE order of both update statements.
            OleDbParameter[] p = 
            {  Ptype,Pchs,Pprice,Pcount,PWorker,PBatchNumber,PProductionDate,PEffectiveDate,
            PUnitCode,PLicenseTitle,PStandards,PProductionFactoryCode,PSupplyFactoryCode,PInDate,PDrugFormCode,PInStorageID,PBarCode,PName 
            };
            return p;
        }
        /// <summary>
        /// 插入入库明细数据
        /// </summary>
        /// <param name="inStorage">入库明细物质对象</param>
        /// <returns>插数成功1,失败0</returns>
        public int Insert(CalmeVik.GBMMS.Model.InStorage inStorage)
        {
            // All 18 model values are inserted as one row; nothing here checks for an existing
            // BarCode and Name pair.
            return SQLHelper.ExecuteNonQuery(System.Data.CommandType.Text, SQL_INSERT, GetParameterArr(inStorage));
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="inStorage">入库明细物质对象</param>
        /// <returns>成功1,失败0</returns>
        public int Update(CalmeVik.GBMMS.Model.InStorage inStorage)
        {
            // Uses the model's current keys to find the row, so a row whose keys changed must go
            // through the four-argument Update instead.
            return SQLHelper.ExecuteNonQuery(System.Data.CommandType.Text, SQL_EDIT, GetParameterArr(inStorage));
        }

        /// <summary>
        /// 删除全部入库明细
        /// </summary>
        public int Delete()
        {

            // Clears the table for every document at once.
            return SQLHelper.ExecuteNonQuery(System.Data.CommandType.Text, SQL_DELETE, null);
        }
        /// <summary>
        /// 删除记录
        /// </summary>
        /// <param name="barCode">条码</param>
        /// <returns>成功1,失败0</returns>
        public int Delete(string barCode,string name,string id)
        {
            OleDbParameter PBarCode = new OleDbParameter("@BarCode", OleDbType.VarChar, 20);
            PBarCode.Value = barCode;
            OleDbParameter PName = new OleDbParameter("@Name", OleDbType.VarChar, 40);
            PName.Value = name;
            OleDbParameter[] p = 
            {  PBarCode,PName
            };
            // The two parameters fill BarCode and Name in that order, and the escaped id limits
            // the delete to one document.
            return SQLHelper.ExecuteNonQuery(System.Data.CommandType.Text, string.Format(SQL_DELETE_ID,Escape(id)), p);
        }
        /// <summary>
        /// 检测物质是否存在
        /// </summary>
        /// <param name="barCode">条码</param>
        /// <param name="name">物质名称</param>
        /// <returns>存在返回真否则返回假</returns>
        public bool IsExistName(string barCode, string name,string id)
        {
            OleDbParameter PBarCode = new OleDbParameter("@BarCode", OleDbType.VarChar, 20);
            PBarCode.Value = barCode;
            OleDbParameter PName = new OleDbParameter("@Name", OleDbType.VarChar, 40);
            PName.Value = name;
            OleDbParameter[] p = 
            {  PBarCode,PName
            };
            // Runs the match on BarCode, Name and document id.
            var temp=SQLHelper.ExecuteDataTable(string.Format(SQL_SELECT_NAME,Escape(id)), p);
            // True when one or more rows match; duplicates also count as true.
            return (temp.Rows.Count>0);
        }
        //根据条形码获取物质
        public System.Data.DataTable GetInStorageByBarCode(string barCode,string id)
        {
            OleDbParameter PBarCode = new OleDbParameter("@BarCode", OleDbType.VarChar,20);
            PBarCode.Value = barCode;
            OleDbParameter[] p = { PBarCode};
            // BarCode is bound as a parameter and the id is an escaped literal, so the search
            // stays within one document.
            return SQLHelper.ExecuteDataTable(string.Format(SQL_SELECT_BARCODE,Escape(id)), p);
        }
        //根据条形码获取物质
        public System.Data.DataTable GetInStorageByBarCode(string barCode)
        {

            // This overload has no id, so it searches across all documents.
            return SQLHelper.ExecuteDataTable(string.Format(SQL_SELECT_BARCODE_EXIST, Escape(barCode)), null);
        }
    }
}
