/*
 * Reads stock-check data from an OLE DB database for two item families. Barcode-keyed items live
 * in MdcRoom with their batches in MdcBatch, and ID-keyed items live in MdcChsRoom with batches in
 * MdcChsBatch. Display names for both come from BaseInfo. Each public method picks one SQL
 * constant, either binds its arguments as OleDbParameters or writes date text into {0}/{1} with
 * string.Format, and returns SQLHelper.ExecuteDataTable's result. "Uncheck" queries list items
 * with no Retail/RetailChs line whose ConsumptionID starts with P in the date range, while "check"
 * queries list those lines themselves. The whole-range methods time their query and store the
 * rounded seconds in Settings.Default.
 */
using System;
using System.Data;
using System.Data.OleDb;
using CalmeVik.GBMMS.DBUtility;
using CalmeVik.GBMMS.DAL.Properties;

namespace CalmeVik.GBMMS.DAL
{
    /// <summary>
    /// Keeps no instance state, and every method builds its parameters afresh on each call. The
    /// only shared state it touches is two settings. UnCheckStorageTime is read and written by the
    /// barcode-keyed MdcRoom methods, and UnCheckChsStorageTime by the ID-keyed MdcChsRoom methods.
    /// The four methods that query a whole date range with no other filter write these values, and
    /// they and several narrower methods pass the stored value to SQLHelper.SetOpenDBTime before
    /// querying.
    /// </summary>
    public class CheckStorageDAL
    {
        #region Sql
        private const string SQL_SELECT_BATCH_STORAGE = @"SELECT (select Name from BaseInfo Where (MdsType='X' and NodeType='FL' and Code=MdcRoom.TypeCode)) as Type,
                                                              (select Name from BaseInfo Where (MdsType='X' and NodeType='DW' and Code=MdcRoom.UnitCode)) as Unit,
                                                               (select Name from BaseInfo Where (MdsType='X' and NodeType='SC' and Code=MdcRoom.ProductionFactoryCode)) as ProductionFactory  
                                                               ,(select Name from BaseInfo Where (MdsType='X' and NodeType='GY' and Code=MdcBatch.SupplyFactoryCode)) as SupplyFactory,                                                             
                                                               MdcRoom.BarCode,  MdcRoom.Name, 
                                                               MdcRoom.LicenseTitle,  Standards, 
                                                               MdcRoom.ProductionFactoryCode,  MdcRoom.UnitCode, 
                                                               MdcRoom.TypeCode,  MdcBatch.[Count],  MdcBatch.InStorageDate, 
                                                               MdcBatch.SupplyFactoryCode,  MdcBatch.InPrice, 
                                                               MdcBatch.OutPrice,PriceCode
                                                        FROM  MdcRoom RIGHT OUTER JOIN
                                                               MdcBatch ON  MdcRoom.BarCode =  MdcBatch.BarCode 
                                                        where MdcRoom.BarCode=@BarCode  and MdcBatch.InStorageDate=@InStorageDate
                                                        ORDER BY  MdcBatch.BarCode";

        private const string SQL_SELECT_BATCH_CHS_STORAGE = @"SELECT (select Name from BaseInfo Where (MdsType='Z' and NodeType='FL' and Code=MdcChsRoom.TypeCode)) as Type,
                                                               (select Name from BaseInfo Where (MdsType='Z' and NodeType='DW' and Code=MdcChsRoom.UnitCode)) as Unit,
                                                               (select Name from BaseInfo Where (MdsType='Z' and NodeType='CD' and Code=MdcChsRoom.ProductionAreaCode)) as ProductionArea                                                                                                          
                                                              ,(select Name from BaseInfo Where (MdsType='Z' and NodeType='GY' and Code= MdcChsBatch.SupplyFactoryCode)) as SupplyFactory,                                                     
                                                                   MdcChsRoom.TypeCode,  MdcChsRoom.Name, 
                                                                   MdcChsRoom.Standards,  MdcChsRoom.ProductionAreaCode, 
                                                                   MdcChsRoom.UnitCode,  MdcChsBatch.ID,  MdcChsBatch.InPrice, 
                                                                   MdcChsBatch.OutPrice,  MdcChsBatch.SupplyFactoryCode, 
                                                                   MdcChsBatch.InStorageDate,  MdcChsBatch.[Count],MdcChsBatch.PriceCode
                                                            FROM  MdcChsRoom RIGHT OUTER JOIN
                                                                   MdcChsBatch ON  MdcChsRoom.ID =  MdcChsBatch.ID
                                                             where MdcChsBatch.ID=@ID and MdcChsBatch.InStorageDate=@InStorageDate";

        /// <summary>
        /// Lists MdcRoom items with IsUnSell = 0 and a barcode not ending in an asterisk that have
        /// no Retail line with a P-prefixed ConsumptionID between the {0} and {1} bounds. The left
        /// join to those distinct barcodes, kept only where Checked.BarCode is NULL, works as an
        /// anti-join. Prices, supplier, InStorageDate and EffectiveDate come from the newest batch
        /// (top 1 by InStorageDate descending). Count sums every batch and becomes 0 when there is
        /// none, so batches of 5 and 7 give 12. Rows are sorted by TypeCode.
        /// </summary>
        private const string SQL_SELECT_UNCHECK_STORAGE = @"SELECT(select Name from BaseInfo Where (MdsType='X' and NodeType='FL' and Code=MdcRoom.TypeCode)) as Type,
                                                       (select Name from BaseInfo Where (MdsType='X' and NodeType='DW' and Code=MdcRoom.UnitCode)) as Unit,
                                                       (select Name from BaseInfo Where (MdsType='X' and NodeType='SC' and Code=MdcRoom.ProductionFactoryCode)) as ProductionFactory
                                                      ,(select top 1 InPrice from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as InPrice
                                                      ,(select top 1 SupplyFactoryCode from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as SupplyFactoryCode                                                         
                                                       ,(select top 1 OutPrice from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as OutPrice
                                                        ,(select top 1 InStorageDate from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as InStorageDate
                                                       ,(select top 1 iif( format(EffectiveDate,'YYYY-MM-DD')='1753-01-01','' ,cstr(EffectiveDate)) as EffectiveDate from MdcBatch  where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as EffectiveDate
                                                       ,(select Name from BaseInfo Where (MdsType='X' and NodeType='GY' and Code=(select top 1 SupplyFactoryCode from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc))) as SupplyFactory
                                                      ,(select iif( IsNull(sum(Count)), 0, sum(Count) )  from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode)  as [Count]
                                                     ,MdcRoom.BarCode,Name,TypeCode,ChsCode,UnitCode,LicenseTitle,Standards,ProductionFactoryCode,MinStorage,MaxStorage
                                              FROM MdcRoom left join   (select distinct BarCode from  Retail where ConsumptionID like 'P%' and RetailDate>=cdate('{0}') and RetailDate<=Cdate('{1}')) as checked on  MdcRoom.BarCode=checked.BarCode   where MdcRoom.IsUnSell=0 and MdcRoom.BarCode not like '%*' and Checked.BarCode is NULL order by    TypeCode";
        private const string SQL_SELECT_UNCHECK_STORAGE_TYPE = @"SELECT(select Name from BaseInfo Where (MdsType='X' and NodeType='FL' and Code=MdcRoom.TypeCode)) as Type,
                                                       (select Name from BaseInfo Where (MdsType='X' and NodeType='DW' and Code=MdcRoom.UnitCode)) as Unit,
                                                       (select Name from BaseInfo Where (MdsType='X' and NodeType='SC' and Code=MdcRoom.ProductionFactoryCode)) as ProductionFactory
                                                      ,(select top 1 InPrice from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as InPrice
                                                      ,(select top 1 OutPrice from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as OutPrice
                                                       ,(select top 1 InStorageDate from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as InStorageDate
                                                       ,(select top 1 SupplyFactoryCode from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as SupplyFactoryCode                                                         
                                                       ,(select top 1 iif(format(EffectiveDate,'YYYY-MM-DD')='1753-01-01','' ,cstr(EffectiveDate)) as EffectiveDate   from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as EffectiveDate
                                                       ,(select Name from BaseInfo Where (MdsType='X' and NodeType='GY' and Code=(select top 1 SupplyFactoryCode from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc))) as SupplyFactory
                                                      ,(select iif( IsNull(sum([Count])), 0, sum([Count]) )  from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode)  as [Count]
                                                     ,MdcRoom.BarCode,Name,TypeCode,ChsCode,UnitCode,LicenseTitle,Standards,ProductionFactoryCode,MinStorage,MaxStorage
                                              FROM  MdcRoom left join   (select distinct BarCode from  Retail where ConsumptionID like 'P%' and RetailDate>=cdate('{0}') and RetailDate<=cdate('{1}')) as checked on  MdcRoom.BarCode=checked.BarCode   where  MdcRoom.IsUnSell=0 and MdcRoom.BarCode not like '%*' and Checked.BarCode is NULL and TypeCode =@TypeCode ";
        private const string SQL_SELECT_UNCHECK_STORAGE_ITEM = @"SELECT(select Name from BaseInfo Where (MdsType='X' and NodeType='FL' and Code=MdcRoom.TypeCode)) as Type,
                                                       (select Name from BaseInfo Where (MdsType='X' and NodeType='DW' and Code=MdcRoom.UnitCode)) as Unit,
                                                       (select Name from BaseInfo Where (MdsType='X' and NodeType='SC' and Code=MdcRoom.ProductionFactoryCode)) as ProductionFactory
                                                      ,(select top 1 InPrice from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as InPrice
                                                      ,(select top 1 OutPrice from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as OutPrice
                                                      ,(select top 1 PriceCode from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as PriceCode
                                                       ,(select top 1 InStorageDate from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as InStorageDate
                                                       ,(select top 1 SupplyFactoryCode from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as SupplyFactoryCode                                                         
                                                       ,(select top 1 iif( format(EffectiveDate,'YYYY-MM-DD')='1753-01-01','' ,cstr(EffectiveDate)) as EffectiveDate from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as EffectiveDate
                                                       ,(select Name from BaseInfo Where (MdsType='X' and NodeType='GY' and Code=(select top 1 SupplyFactoryCode from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc))) as SupplyFactory
                                                      ,(select iif( IsNull(sum(Count)), 0, sum(Count) )  from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode)  as [Count]
                                                     ,MdcRoom.BarCode,Name,TypeCode,ChsCode,UnitCode,LicenseTitle,Standards,ProductionFactoryCode,MinStorage,MaxStorage
                                              FROM MdcRoom where IsUnSell=0 and  BarCode = @BarCode";
          private const string SQL_SELECT_CHECK_STORAGE = @"SELECT(select Name from BaseInfo Where (MdsType='X' and NodeType='FL' and Code=MdcRoom.TypeCode)) as Type,
                                                       (select Name from BaseInfo Where (MdsType='X' and NodeType='DW' and Code=MdcRoom.UnitCode)) as Unit,
                                                       (select Name from BaseInfo Where (MdsType='X' and NodeType='SC' and Code=MdcRoom.ProductionFactoryCode)) as ProductionFactory                                                    
                                                      ,(select top 1 SupplyFactoryCode from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as SupplyFactoryCode                                                         
                                                       , InPrice, OutPrice 
                                                        ,(select top 1 InStorageDate from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as InStorageDate
                                                       ,(select top 1 iif(format(EffectiveDate,'YYYY-MM-DD')='1753-01-01','' ,cstr(EffectiveDate)) as EffectiveDate   from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as EffectiveDate
                                                       ,(select Name from BaseInfo Where (MdsType='X' and NodeType='GY' and Code=(select top 1 SupplyFactoryCode from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc))) as SupplyFactory
                                                      ,(select iif( IsNull(sum(Count)), 0, sum(Count) )  from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode)  as [Count] ,MdcRoom.BarCode,Name,TypeCode,ChsCode,MdcRoom.UnitCode,LicenseTitle,Standards,ProductionFactoryCode
                                                  ,- Retail.[Count] as CheckCount,   Retail.RetailDate,  Retail.ConsumptionID,  Consumption.Worker
                                              FROM (( Consumption RIGHT OUTER JOIN   Retail ON  Consumption.ID =  Retail.ConsumptionID) LEFT OUTER JOIN
                                               MdcRoom ON  Retail.BarCode =  MdcRoom.BarCode) where IsUnSell=0 and Retail.BarCode not like '%*'  and  Retail.ConsumptionID like 'P%'   and RetailDate>=@StartDate and RetailDate<=@EndDate  order by TypeCode";
         private const string SQL_SELECT_CHECK_STORAGE_TYPE = @"SELECT(select Name from BaseInfo Where (MdsType='X' and NodeType='FL' and Code=MdcRoom.TypeCode)) as Type,
                                                       (select Name from BaseInfo Where (MdsType='X' and NodeType='DW' and Code=MdcRoom.UnitCode)) as Unit,
                                                       (select Name from BaseInfo Where (MdsType='X' and NodeType='SC' and Code=MdcRoom.ProductionFactoryCode)) as ProductionFactory                                                     
                                                       ,(select top 1 SupplyFactoryCode from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as SupplyFactoryCode                                                         
                                                       , InPrice, OutPrice 
                                                        ,(select top 1 InStorageDate from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as InStorageDate
                                                       ,(select top 1 iif( format(EffectiveDate,'YYYY-MM-DD')='1753-01-01','' ,cstr(EffectiveDate)) as EffectiveDate  from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as EffectiveDate
                                                       ,(select Name from BaseInfo Where (MdsType='X' and NodeType='GY' and Code=(select top 1 SupplyFactoryCode from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc))) as SupplyFactory
                                                      ,(select iif( IsNull(sum(Count)), 0, sum(Count) )  from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode)  as [Count] ,MdcRoom.BarCode,Name,TypeCode,ChsCode,MdcRoom.UnitCode,LicenseTitle,Standards,ProductionFactoryCode
                                                  ,- Retail.[Count] as CheckCount,   Retail.RetailDate,  Retail.ConsumptionID,  Consumption.Worker
                                              FROM (( Consumption RIGHT OUTER JOIN   Retail ON  Consumption.ID =  Retail.ConsumptionID) LEFT OUTER JOIN
                                               MdcRoom ON  Retail.BarCode =  MdcRoom.BarCode) where IsUnSell=0 and TypeCode =@TypeCode and Retail.BarCode not like '%*'  and  Retail.ConsumptionID like 'P%'   and RetailDate>=@StartDate and RetailDate<=@EndDate  order by TypeCode";
         /// <summary>
         /// ID-keyed anti-join. It lists MdcChsRoom items with IsUnSell = 0 and an ID not ending in
         /// an asterisk that have no RetailChs line, matched on ChsMdcID, with a P-prefixed
         /// ConsumptionID inside the {0}/{1} bounds. InPrice, OutPrice, SupplyFactoryCode and
         /// PriceCode come from the newest MdcChsBatch row, and Count sums all batches with 0 when
         /// there are none. Names resolve under MdsType 'Z'. No InStorageDate or EffectiveDate
         /// column is returned, and rows are sorted by TypeCode.
         /// </summary>
         private const string SQL_SELECT_CHS_UNCHECK = @"SELECT(select Name from BaseInfo Where (MdsType='Z' and NodeType='FL' and Code=MdcChsRoom.TypeCode)) as Type,
                                                       (select Name from BaseInfo Where (MdsType='Z' and NodeType='DW' and Code=MdcChsRoom.UnitCode)) as Unit,
                                                       (select Name from BaseInfo Where (MdsType='Z' and NodeType='CD' and Code=MdcChsRoom.ProductionAreaCode)) as ProductionArea
                                                      ,(select top 1 InPrice from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc)  as InPrice
                                                      ,(select top 1 OutPrice from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc)  as OutPrice
                                                      ,(select top 1 SupplyFactoryCode from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc)  as SupplyFactoryCode        
                                                      ,(select top 1 PriceCode from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc)  as PriceCode                                                                                                          
                                                      ,(select Name from BaseInfo Where (MdsType='Z' and NodeType='GY' and Code=(select top 1 SupplyFactoryCode from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc))) as SupplyFactory
                                                      ,(select iif( IsNull(sum(Count)), 0, sum(Count) )  from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID)  as [Count]
                                                     ,ID,Name,TypeCode,ChsCode,UnitCode,Standards,ProductionAreaCode,MinStorage,MaxStorage
                                              FROM MdcChsRoom  left join (select distinct ChsMdcID from  RetailChs where ConsumptionID like 'P%' and RetailDate>=Cdate('{0}') and RetailDate<=Cdate('{1}')) as Checked on MdcChsRoom.ID=Checked.ChsMdcID where IsUnSell=0 and ID not like '%*' and Checked.ChsMdcID is Null  order by TypeCode";

        private const string SQL_SELECT_CHS_UNCHECK_TYPE = @"SELECT (select Name from BaseInfo Where (MdsType='Z' and NodeType='FL' and Code=MdcChsRoom.TypeCode)) as Type,
                                                       (select Name from BaseInfo Where (MdsType='Z' and NodeType='DW' and Code=MdcChsRoom.UnitCode)) as Unit,
                                                       (select Name from BaseInfo Where (MdsType='Z' and NodeType='CD' and Code=MdcChsRoom.ProductionAreaCode)) as ProductionArea
                                                      ,(select top 1 InPrice from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc)  as InPrice
                                                      ,(select top 1 SupplyFactoryCode from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc)  as SupplyFactoryCode                                                         
                                                      ,(select Name from BaseInfo Where (MdsType='Z' and NodeType='GY' and Code=(select top 1 SupplyFactoryCode from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc))) as SupplyFactory
                                                      ,(select iif( IsNull(sum(Count)), 0, sum(Count) )  from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID)  as [Count]
                                                     ,ID,Name,TypeCode,ChsCode,UnitCode,Standards,ProductionAreaCode,MinStorage,MaxStorage
                                              FROM MdcChsRoom  left join (select distinct ChsMdcID from  RetailChs where ConsumptionID like 'P%' and RetailDate>=Cdate('{0}') and RetailDate<=Cdate('{1}')) as Checked on MdcChsRoom.ID=Checked.ChsMdcID where IsUnSell=0 and ID not like '%*' and Checked.ChsMdcID is Null and TypeCode=@TypeCode ";

         private const string SQL_SELECT_CHS_UNCHECK_ITEM = @"SELECT(select Name from BaseInfo Where (MdsType='Z' and NodeType='FL' and Code=MdcChsRoom.TypeCode)) as Type,
                                                       (select Name from BaseInfo Where (MdsType='Z' and NodeType='DW' and Code=MdcChsRoom.UnitCode)) as Unit,
                                                       (select Name from BaseInfo Where (MdsType='Z' and NodeType='CD' and Code=MdcChsRoom.ProductionAreaCode)) as ProductionArea
                                                      ,(select top 1 InPrice from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc)  as InPrice
                                                      ,(select top 1 SupplyFactoryCode from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc)  as SupplyFactoryCode
                                                      ,(select top 1 PriceCode from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc)  as PriceCode                                                         
                                                      ,(select top 1 InStorageDate from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc)  as InStorageDate                                                     
                                                      ,(select top 1 OutPrice from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc)  as OutPrice                                                     
                                                      ,(select Name from BaseInfo Where (MdsType='Z' and NodeType='GY' and Code=(select top 1 SupplyFactoryCode from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc))) as SupplyFactory
                                                      ,(select iif( IsNull(sum(Count)), 0, sum(Count) )  from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID)  as [Count]
                                                     ,ID,Name,TypeCode,ChsCode,UnitCode,Standards,ProductionAreaCode,MinStorage,MaxStorage
                                              FROM MdcChsRoom where IsUnSell=0  and ID =@ID  order by TypeCode";

         private const string SQL_SELECT_CHS_CHECK_TYPE = @"SELECT(select Name from BaseInfo Where (MdsType='Z' and NodeType='FL' and Code=MdcChsRoom.TypeCode)) as Type,
                                                       (select Name from BaseInfo Where (MdsType='Z' and NodeType='DW' and Code=MdcChsRoom.UnitCode)) as Unit,
                                                       (select Name from BaseInfo Where (MdsType='Z' and NodeType='CD' and Code=MdcChsRoom.ProductionAreaCode)) as ProductionArea
                                                       , InPrice, OutPrice 
                                                      ,(select top 1 InStorageDate from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc)  as InStorageDate
                                                      ,(select top 1 SupplyFactoryCode from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc)  as SupplyFactoryCode                                                         
                                                      ,(select Name from BaseInfo Where (MdsType='Z' and NodeType='GY' and Code=(select top 1 SupplyFactoryCode from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc))) as SupplyFactory
                                                      ,(select iif( IsNull(sum(Count)), 0, sum(Count) )  from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID)  as [Count],- RetailChs.[Count] as CheckCount
                                                      ,MdcChsRoom.ID,Name,TypeCode,ChsCode,MdcChsRoom.UnitCode,Standards,ProductionAreaCode,MinStorage,MaxStorage , Consumption.Worker, RetailChs.RetailDate                                                 
                                                      FROM (( Consumption RIGHT OUTER JOIN  RetailChs ON   Consumption.ID =  RetailChs.ConsumptionID) LEFT OUTER JOIN  MdcChsRoom ON  RetailChs.ChsMdcID =  MdcChsRoom.ID)
                                                      where IsUnSell=0 and TypeCode =@TypeCode and RetailChs.ChsMdcID not like '%*'  and  RetailChs.ConsumptionID like 'P%'   and RetailDate>=@StartDate and RetailDate<=@EndDate  order by TypeCode";
         private const string SQL_SELECT_CHS_CHECK = @"SELECT(select Name from BaseInfo Where (MdsType='Z' and NodeType='FL' and Code=MdcChsRoom.TypeCode)) as Type,
                                                       (select Name from BaseInfo Where (MdsType='Z' and NodeType='DW' and Code=MdcChsRoom.UnitCode)) as Unit,
                                                       (select Name from BaseInfo Where (MdsType='Z' and NodeType='CD' and Code=MdcChsRoom.ProductionAreaCode)) as ProductionArea
                                                      , InPrice, OutPrice 
                                                      ,(select top 1 InStorageDate from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc)  as InStorageDate
                                                      ,(select top 1 SupplyFactoryCode from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc)  as SupplyFactoryCode                                                         
                                                      ,(select Name from BaseInfo Where (MdsType='Z' and NodeType='GY' and Code=(select top 1 SupplyFactoryCode from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc))) as SupplyFactory
                                                      ,(select iif( IsNull(sum(Count)), 0, sum(Count) )  from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID)  as [Count],- RetailChs.[Count] as CheckCount
                                                      ,MdcChsRoom.ID,Name,TypeCode,ChsCode,MdcChsRoom.UnitCode,Standards,ProductionAreaCode,MinStorage,MaxStorage , Consumption.Worker, RetailChs.RetailDate                                            
                                                      FROM (( Consumption RIGHT OUTER JOIN  RetailChs ON   Consumption.ID =  RetailChs.ConsumptionID) LEFT OUTER JOIN  MdcChsRoom ON  RetailChs.ChsMdcID =  MdcChsRoom.ID)
                                                      where IsUnSell=0  and RetailChs.ChsMdcID not like '%*'  and  RetailChs.ConsumptionID like 'P%'   and RetailDate>=@StartDate and RetailDate<=@EndDate  order by TypeCode";
        /// <summary>
        /// Checked Retail lines with the date test replaced by the {0} slot. The slot receives raw
        /// SQL that lands right after the P-prefix condition and before ORDER BY. That text must
        /// therefore begin with a connector such as "and RetailDate&gt;=...", and an empty slot
        /// returns every P-prefixed Retail line with a sellable item. Retail.ConsumptionID is
        /// returned under the alias ID.
        /// </summary>
        private const string SQL_FIND_CHECK_STORAGE = @"SELECT(select Name from BaseInfo Where (MdsType='X' and NodeType='FL' and Code=MdcRoom.TypeCode)) as Type,
                                                       (select Name from BaseInfo Where (MdsType='X' and NodeType='DW' and Code=MdcRoom.UnitCode)) as Unit,
                                                       (select Name from BaseInfo Where (MdsType='X' and NodeType='SC' and Code=MdcRoom.ProductionFactoryCode)) as ProductionFactory                                                     
                                                      ,(select top 1 SupplyFactoryCode from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as SupplyFactoryCode                                                         
                                                       , InPrice, OutPrice 
                                                        ,(select top 1 InStorageDate from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as InStorageDate
                                                       ,(select top 1 iif( format(EffectiveDate,'YYYY-MM-DD')='1753-01-01' ,'' ,cstr(EffectiveDate)) as EffectiveDate   from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as EffectiveDate
                                                       ,(select Name from BaseInfo Where (MdsType='X' and NodeType='GY' and Code=(select top 1 SupplyFactoryCode from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc))) as SupplyFactory
                                                      ,(select iif( IsNull(sum(Count)), 0, sum(Count) )  from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode)  as [Count] ,MdcRoom.BarCode,Name,TypeCode,ChsCode,MdcRoom.UnitCode,LicenseTitle,Standards,ProductionFactoryCode
                                                  ,- Retail.[Count] as CheckCount,   Retail.RetailDate,  Retail.ConsumptionID as ID,  Consumption.Worker
                                              FROM (( Consumption RIGHT OUTER JOIN   Retail ON  Consumption.ID =  Retail.ConsumptionID )LEFT OUTER JOIN
                                               MdcRoom ON  Retail.BarCode =  MdcRoom.BarCode) where IsUnSell=0 and Retail.BarCode not like '%*'  and  Retail.ConsumptionID like 'P%'   {0}  order by TypeCode";

        /// <summary>
        /// ID-keyed counterpart of SQL_FIND_CHECK_STORAGE with the same {0} slot after the P-prefix
        /// test. RetailChs.ConsumptionID is returned under its own name, while the ID column holds
        /// MdcChsRoom.ID. Columns that exist in more than one of Consumption, RetailChs and
        /// MdcChsRoom, such as ID, need a table prefix in the inserted text.
        /// </summary>
        private const string SQL_FIND_CHS_CHECK = @"SELECT(select Name from BaseInfo Where (MdsType='Z' and NodeType='FL' and Code=MdcChsRoom.TypeCode)) as Type,
                                                       (select Name from BaseInfo Where (MdsType='Z' and NodeType='DW' and Code=MdcChsRoom.UnitCode)) as Unit,
                                                       (select Name from BaseInfo Where (MdsType='Z' and NodeType='CD' and Code=MdcChsRoom.ProductionAreaCode)) as ProductionArea
                                                       , InPrice, OutPrice 
                                                      ,(select top 1 InStorageDate from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc)  as InStorageDate
                                                      ,(select top 1 SupplyFactoryCode from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc)  as SupplyFactoryCode                                                         
                                                      ,(select Name from BaseInfo Where (MdsType='Z' and NodeType='GY' and Code=(select top 1 SupplyFactoryCode from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc))) as SupplyFactory
                                                      ,(select iif( IsNull(sum(Count)), 0, sum(Count) )  from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID)  as [Count],- RetailChs.[Count] as CheckCount
                                                      ,MdcChsRoom.ID,Name,TypeCode,ChsCode,MdcChsRoom.UnitCode,Standards,ProductionAreaCode,MinStorage,MaxStorage , Consumption.Worker, RetailChs.RetailDate,RetailChs.ConsumptionID                                            
                                                      FROM (( Consumption RIGHT OUTER JOIN  RetailChs ON   Consumption.ID =  RetailChs.ConsumptionID )LEFT OUTER JOIN  MdcChsRoom ON  RetailChs.ChsMdcID =  MdcChsRoom.ID)
                                                      where IsUnSell=0  and RetailChs.ChsMdcID not like '%*'  and  RetailChs.ConsumptionID like 'P%'   {0}  order by TypeCode";

        private const string SQL_SELECT_CHS_CHECK_ID = @"SELECT(select Name from BaseInfo Where (MdsType='Z' and NodeType='FL' and Code=MdcChsRoom.TypeCode)) as Type,
                                                       (select Name from BaseInfo Where (MdsType='Z' and NodeType='DW' and Code=MdcChsRoom.UnitCode)) as Unit,
                                                       (select Name from BaseInfo Where (MdsType='Z' and NodeType='CD' and Code=MdcChsRoom.ProductionAreaCode)) as ProductionArea
                                                      , InPrice, OutPrice 
                                                      ,(select top 1 InStorageDate from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc)  as InStorageDate
                                                      ,(select top 1 SupplyFactoryCode from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc)  as SupplyFactoryCode                                                         
                                                      ,(select Name from BaseInfo Where (MdsType='Z' and NodeType='GY' and Code=(select top 1 SupplyFactoryCode from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc))) as SupplyFactory
                                                      ,(select iif( IsNull(sum(Count)), 0, sum(Count) )  from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID)  as [Count],- RetailChs.[Count] as CheckCount
                                                      ,MdcChsRoom.ID,Name,TypeCode,ChsCode,MdcChsRoom.UnitCode,Standards,ProductionAreaCode,MinStorage,MaxStorage , Consumption.Worker, RetailChs.RetailDate                                            
                                                      FROM (( Consumption RIGHT OUTER JOIN  RetailChs ON   Consumption.ID =  RetailChs.ConsumptionID) LEFT OUTER JOIN  MdcChsRoom ON  RetailChs.ChsMdcID =  MdcChsRoom.ID)
                                                      where IsUnSell=0  and RetailChs.ChsMdcID not like '%*'  and  RetailChs.ConsumptionID like 'P%'  and RetailChs.ChsMdcID =@ID  and RetailDate>=@StartDate and RetailDate<=@EndDate  order by TypeCode";
         private const string SQL_SELECT_CHS_CHECK_CODE =  @"SELECT(select Name from BaseInfo Where (MdsType='Z' and NodeType='FL' and Code=MdcChsRoom.TypeCode)) as Type,
                                                       (select Name from BaseInfo Where (MdsType='Z' and NodeType='DW' and Code=MdcChsRoom.UnitCode)) as Unit,
                                                       (select Name from BaseInfo Where (MdsType='Z' and NodeType='CD' and Code=MdcChsRoom.ProductionAreaCode)) as ProductionArea
                                                       , InPrice, OutPrice 
                                                      ,(select top 1 InStorageDate from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc)  as InStorageDate
                                                      ,(select top 1 SupplyFactoryCode from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc)  as SupplyFactoryCode                                                         
                                                      ,(select Name from BaseInfo Where (MdsType='Z' and NodeType='GY' and Code=(select top 1 SupplyFactoryCode from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc))) as SupplyFactory
                                                      ,(select iif( IsNull(sum(Count)), 0, sum(Count) )  from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID)  as [Count],- RetailChs.[Count] as CheckCount
                                                      ,MdcChsRoom.ID,Name,TypeCode,ChsCode,MdcChsRoom.UnitCode,Standards,ProductionAreaCode,MinStorage,MaxStorage , Consumption.Worker, RetailChs.RetailDate                                            
                                                      FROM (( Consumption RIGHT OUTER JOIN  RetailChs ON   Consumption.ID =  RetailChs.ConsumptionID) LEFT OUTER JOIN  MdcChsRoom ON  RetailChs.ChsMdcID =  MdcChsRoom.ID)
                                                      where IsUnSell=0  and RetailChs.ChsMdcID not like '%*' and ChsCode like @Code  and  RetailChs.ConsumptionID like 'P%'  and RetailDate>=@StartDate and RetailDate<=@EndDate  order by len(ChsCode)";

        private const string SQL_SELECT_CHS_UNCHECK_ID = @"SELECT(select Name from BaseInfo Where (MdsType='Z' and NodeType='FL' and Code=MdcChsRoom.TypeCode)) as Type,
                                                       (select Name from BaseInfo Where (MdsType='Z' and NodeType='DW' and Code=MdcChsRoom.UnitCode)) as Unit,
                                                       (select Name from BaseInfo Where (MdsType='Z' and NodeType='CD' and Code=MdcChsRoom.ProductionAreaCode)) as ProductionArea
                                                      ,(select top 1 InPrice from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc)  as InPrice
                                                      ,(select top 1 OutPrice from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc)  as OutPrice
                                                      ,(select top 1 SupplyFactoryCode from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc)  as SupplyFactoryCode                                                         
                                                      ,(select Name from BaseInfo Where (MdsType='Z' and NodeType='GY' and Code=(select top 1 SupplyFactoryCode from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc))) as SupplyFactory
                                                      ,(select iif( IsNull(sum(Count)), 0, sum(Count) )  from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID)  as [Count]
                                                     ,ID,Name,TypeCode,ChsCode,UnitCode,Standards,ProductionAreaCode,MinStorage,MaxStorage
                                              FROM MdcChsRoom  left join (select distinct ChsMdcID from  RetailChs where ConsumptionID like 'P%' and RetailDate>=Cdate('{0}') and RetailDate<=Cdate('{1}')) as Checked on MdcChsRoom.ID=Checked.ChsMdcID where IsUnSell=0 and ID not like '%*' and Checked.ChsMdcID is Null and ID=@ID ";

         private const string SQL_SELECT_CHS_UNCHECK_CODE = @"SELECT(select Name from BaseInfo Where (MdsType='Z' and NodeType='FL' and Code=MdcChsRoom.TypeCode)) as Type,
                                                       (select Name from BaseInfo Where (MdsType='Z' and NodeType='DW' and Code=MdcChsRoom.UnitCode)) as Unit,
                                                       (select Name from BaseInfo Where (MdsType='Z' and NodeType='CD' and Code=MdcChsRoom.ProductionAreaCode)) as ProductionArea
                                                      ,(select top 1 InPrice from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc)  as InPrice
                                                      ,(select top 1 OutPrice from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc)  as OutPrice
                                                      ,(select top 1 SupplyFactoryCode from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc)  as SupplyFactoryCode                                                         
                                                      ,(select Name from BaseInfo Where (MdsType='Z' and NodeType='GY' and Code=(select top 1 SupplyFactoryCode from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID order by InStorageDate desc))) as SupplyFactory
                                                      ,(select iif( IsNull(sum(Count)), 0, sum(Count) )  from MdcChsBatch where MdcChsBatch.ID=MdcChsRoom.ID)  as [Count]
                                                     ,ID,Name,TypeCode,ChsCode,UnitCode,Standards,ProductionAreaCode,MinStorage,MaxStorage
                                              FROM MdcChsRoom  left join (select distinct ChsMdcID from  RetailChs where ConsumptionID like 'P%' and RetailDate>=Cdate('{0}') and RetailDate<=Cdate('{1}')) as Checked on MdcChsRoom.ID=Checked.ChsMdcID where IsUnSell=0 and ID not like '%*' and Checked.ChsMdcID is Null and ChsCode like @Code order by len(ChsCode)";
        private const string SQL_SELECT_UNCHECK_STORAGE_BARCODE = @"SELECT(select Name from BaseInfo Where (MdsType='X' and NodeType='FL' and Code=MdcRoom.TypeCode)) as Type,
                                                       (select Name from BaseInfo Where (MdsType='X' and NodeType='DW' and Code=MdcRoom.UnitCode)) as Unit,
                                                       (select Name from BaseInfo Where (MdsType='X' and NodeType='SC' and Code=MdcRoom.ProductionFactoryCode)) as ProductionFactory
                                                      ,(select top 1 InPrice from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as InPrice
                                                      ,(select top 1 SupplyFactoryCode from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as SupplyFactoryCode                                                         
                                                       ,(select top 1 OutPrice from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as OutPrice
                                                        ,(select top 1 InStorageDate from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as InStorageDate
                                                       ,(select top 1 iif( format(EffectiveDate,'YYYY-MM-DD')='1753-01-01','' ,cstr(EffectiveDate)) as EffectiveDate   from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as EffectiveDate
                                                       ,(select Name from BaseInfo Where (MdsType='X' and NodeType='GY' and Code=(select top 1 SupplyFactoryCode from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc))) as SupplyFactory
                                                      ,(select iif( IsNull(sum(Count)), 0, sum(Count) )  from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode)  as [Count]
                                                     ,MdcRoom.BarCode,Name,TypeCode,ChsCode,UnitCode,LicenseTitle,Standards,ProductionFactoryCode,MinStorage,MaxStorage
                                              FROM MdcRoom left join   (select distinct BarCode from  Retail where ConsumptionID like 'P%' and RetailDate>=@StartDate and RetailDate<=@EndDate) as checked on  MdcRoom.BarCode=checked.BarCode   where  MdcRoom.IsUnSell=0 and MdcRoom.BarCode not like '%*' and Checked.BarCode is NULL and  MdcRoom.BarCode=@BarCode ";
        private const string SQL_SELECT_UNCHECK_STORAGE_CODE = @"SELECT(select Name from BaseInfo Where (MdsType='X' and NodeType='FL' and Code=MdcRoom.TypeCode)) as Type,
                                                       (select Name from BaseInfo Where (MdsType='X' and NodeType='DW' and Code=MdcRoom.UnitCode)) as Unit,
                                                       (select Name from BaseInfo Where (MdsType='X' and NodeType='SC' and Code=MdcRoom.ProductionFactoryCode)) as ProductionFactory
                                                      ,(select top 1 InPrice from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as InPrice
                                                      ,(select top 1 SupplyFactoryCode from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as SupplyFactoryCode                                                         
                                                       ,(select top 1 OutPrice from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as OutPrice
                                                        ,(select top 1 InStorageDate from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as InStorageDate
                                                       ,(select top 1 iif( format(EffectiveDate,'YYYY-MM-DD')='1753-01-01','' ,cstr(EffectiveDate)) as EffectiveDate   from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as EffectiveDate
                                                       ,(select Name from BaseInfo Where (MdsType='X' and NodeType='GY' and Code=(select top 1 SupplyFactoryCode from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc))) as SupplyFactory
                                                      ,(select iif( IsNull(sum(Count)), 0, sum(Count) )  from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode)  as [Count]
                                                     ,MdcRoom.BarCode,Name,TypeCode,ChsCode,UnitCode,LicenseTitle,Standards,ProductionFactoryCode,MinStorage,MaxStorage
                                              FROM    MdcRoom left join   (select distinct BarCode from  Retail where ConsumptionID like 'P%' and RetailDate>=@StartDate and RetailDate<=@EndDate) as checked on  MdcRoom.BarCode=checked.BarCode   where  MdcRoom.IsUnSell=0 and MdcRoom.BarCode not like '%*' and Checked.BarCode is NULL and  ChsCode like @Code  order by     len(Name),Name";
        private const string SQL_SELECT_CHECK_BARCODE = @"SELECT(select Name from BaseInfo Where (MdsType='X' and NodeType='FL' and Code=MdcRoom.TypeCode)) as Type,
                                                       (select Name from BaseInfo Where (MdsType='X' and NodeType='DW' and Code=MdcRoom.UnitCode)) as Unit,
                                                       (select Name from BaseInfo Where (MdsType='X' and NodeType='SC' and Code=MdcRoom.ProductionFactoryCode)) as ProductionFactory
                                                      , InPrice, OutPrice 
                                                      ,(select top 1 SupplyFactoryCode from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as SupplyFactoryCode                                                         
                                                      ,(select top 1 InStorageDate from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as InStorageDate
                                                       ,(select top 1 iif( format(EffectiveDate,'YYYY-MM-DD')='1753-01-01','' ,cstr(EffectiveDate)) as EffectiveDate  from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as EffectiveDate
                                                       ,(select Name from BaseInfo Where (MdsType='X' and NodeType='GY' and Code=(select top 1 SupplyFactoryCode from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc))) as SupplyFactory
                                                      ,(select iif( IsNull(sum(Count)), 0, sum(Count) )  from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode)  as [Count] ,MdcRoom.BarCode,Name,TypeCode,ChsCode,MdcRoom.UnitCode,LicenseTitle,Standards,ProductionFactoryCode
                                                  ,- Retail.[Count] as CheckCount,   Retail.RetailDate,  Retail.ConsumptionID,  Consumption.Worker
                                              FROM (( Consumption RIGHT OUTER JOIN   Retail ON  Consumption.ID =  Retail.ConsumptionID) LEFT OUTER JOIN
                                               MdcRoom ON  Retail.BarCode =  MdcRoom.BarCode )where IsUnSell=0 and Retail.BarCode not like '%*' and MdcRoom.BarCode=@BarCode   and  Retail.ConsumptionID like 'P%'   and RetailDate>=@StartDate and RetailDate<=@EndDate  ";
        private const string SQL_SELECT_CHECK_CODE = @"SELECT(select Name from BaseInfo Where (MdsType='X' and NodeType='FL' and Code=MdcRoom.TypeCode)) as Type,
                                                       (select Name from BaseInfo Where (MdsType='X' and NodeType='DW' and Code=MdcRoom.UnitCode)) as Unit,
                                                       (select Name from BaseInfo Where (MdsType='X' and NodeType='SC' and Code=MdcRoom.ProductionFactoryCode)) as ProductionFactory                                                     
                                                      ,(select top 1 SupplyFactoryCode from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as SupplyFactoryCode                                                         
                                                       , InPrice, OutPrice 
                                                        ,(select top 1 InStorageDate from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as InStorageDate
                                                       ,(select top 1 iif( format(EffectiveDate,'YYYY-MM-DD')='1753-01-01','' ,cstr(EffectiveDate)) as EffectiveDate   from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc)  as EffectiveDate
                                                       ,(select Name from BaseInfo Where (MdsType='X' and NodeType='GY' and Code=(select top 1 SupplyFactoryCode from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode order by InStorageDate desc))) as SupplyFactory
                                                      ,(select iif( IsNull(sum(Count)), 0, sum(Count) )  from MdcBatch where MdcBatch.BarCode=MdcRoom.BarCode)  as [Count] ,MdcRoom.BarCode,Name,TypeCode,ChsCode,MdcRoom.UnitCode,LicenseTitle,Standards,ProductionFactoryCode
                                                  ,- Retail.[Count] as CheckCount,   Retail.RetailDate,  Retail.ConsumptionID,  Consumption.Worker
                                              FROM (( Consumption RIGHT OUTER JOIN   Retail ON  Consumption.ID =  Retail.ConsumptionID) LEFT OUTER JOIN
                                               MdcRoom ON  Retail.BarCode =  MdcRoom.BarCode) where IsUnSell=0 and Retail.BarCode not like '%*' and ChsCode like @Code   and  Retail.ConsumptionID like 'P%'   and RetailDate>=@StartDate and RetailDate<=@EndDate  order by     len(Name),Name";
        #endregion

        public DataTable GetUnCheckStorageByBarCode(string barCode, DateTime startDate, DateTime endDate)
        {
            OleDbParameter p0 = new OleDbParameter("@StartDate", OleDbType.DBDate);
            p0.Value = startDate;
            OleDbParameter p1 = new OleDbParameter("@EndDate", OleDbType.DBDate);
            p1.Value = endDate;
            OleDbParameter p2 = new OleDbParameter("@BarCode", OleDbType.VarChar);
            // A null barcode is replaced by an empty string so that the parameter carries a string
            // value.
            p2.Value = barCode ?? string.Empty;
            OleDbParameter[] paras = { p0, p1, p2 };
            return SQLHelper.ExecuteDataTable(SQL_SELECT_UNCHECK_STORAGE_BARCODE, paras);
        }

        /// <summary>
        /// Finds unchecked barcode items whose ChsCode starts with the given text, sorted by Name
        /// length and then Name. The date parameters come first because the Retail subquery
        /// precedes the ChsCode test in the SQL.
        /// </summary>
        public DataTable GetUnCheckStorageByCode(string code, DateTime startDate, DateTime endDate)
        {
            OleDbParameter p0 = new OleDbParameter("@StartDate", OleDbType.DBDate);
            p0.Value = startDate;
            OleDbParameter p1 = new OleDbParameter("@EndDate", OleDbType.DBDate);
            p1.Value = endDate;
            OleDbParameter p2 = new OleDbParameter("@Code", OleDbType.VarChar);
            // Appending % turns the LIKE into a prefix match, so "12" becomes "12%". A null code
            // concatenates to just "%", which matches every non-null ChsCode.
            p2.Value = code + "%";
            OleDbParameter[] paras = { p0, p1, p2 };
            return SQLHelper.ExecuteDataTable(SQL_SELECT_UNCHECK_STORAGE_CODE, paras);
        }

        public DataTable GetCheckChsStorageByID(string id, DateTime startDate, DateTime endDate)
        {
            OleDbParameter pId = new OleDbParameter("@ID", OleDbType.VarChar);
            pId.Value = id ?? string.Empty;
            OleDbParameter p0 = new OleDbParameter("@StartDate", OleDbType.DBDate);
            p0.Value = startDate;
            OleDbParameter p1 = new OleDbParameter("@EndDate", OleDbType.DBDate);
            p1.Value = endDate;
            OleDbParameter[] paras = { pId, p0, p1 };
            return SQLHelper.ExecuteDataTable(SQL_SELECT_CHS_CHECK_ID, paras);
        }

        /// <summary>
        /// Prefix search on ChsCode over checked RetailChs lines, shortest code first. The pattern
        /// is built as code + "%", so a null code becomes "%" and matches every non-null ChsCode.
        /// </summary>
        public DataTable GetCheckChsStorageByCode(string code, DateTime startDate, DateTime endDate)
        {
            OleDbParameter pCode = new OleDbParameter("@Code", OleDbType.VarChar);
            pCode.Value = code + "%";
            OleDbParameter p0 = new OleDbParameter("@StartDate", OleDbType.DBDate);
            p0.Value = startDate;
            OleDbParameter p1 = new OleDbParameter("@EndDate", OleDbType.DBDate);
            p1.Value = endDate;
            OleDbParameter[] paras = { pCode, p0, p1 };
            return SQLHelper.ExecuteDataTable(SQL_SELECT_CHS_CHECK_CODE, paras);
        }

        public DataTable GetUnCheckChsStorageByID(string id, DateTime startDate, DateTime endDate)
        {
            OleDbParameter p0 = new OleDbParameter("@ID", OleDbType.VarChar);
            p0.Value = id ?? string.Empty;
            OleDbParameter[] paras = { p0 };
            // Date drops the time of day, so each bound is midnight of its day, and ToString()
            // writes it in the current culture's default format for cdate() to parse. The first
            // argument fills {0}, the lower RetailDate bound, and the second fills {1}, the upper
            // one.
            return SQLHelper.ExecuteDataTable(string.Format(SQL_SELECT_CHS_UNCHECK_ID, startDate.Date.ToString(), endDate.Date.ToString()), paras);
        }

        /// <summary>
        /// Prefix search over unchecked ID-keyed items, sorted by ChsCode length, with the dates
        /// written into the SQL the same way GetUnCheckChsStorageByID writes them.
        /// </summary>
        public DataTable GetUnCheckChsStorageByCode(string code, DateTime startDate, DateTime endDate)
        {
            // Passes the UnCheckChsStorageTime figure, which GetChsUnCheckStorage(DateTime,
            // DateTime) and GetCheckChsStorage(DateTime, DateTime) record, to
            // SQLHelper.SetOpenDBTime before the query runs.
            SQLHelper.SetOpenDBTime(Settings.Default.UnCheckChsStorageTime);
            OleDbParameter p0 = new OleDbParameter("@Code", OleDbType.VarChar);
            p0.Value = code + "%";
            OleDbParameter[] paras = { p0 };
        return SQLHelper.ExecuteDataTable(string.Format(SQL_SELECT_CHS_UNCHECK_CODE, startDate.Date.ToString(), endDate.Date.ToString()), paras);
        }
        public DataTable GetCheckStorageByBarCode(string barCode, DateTime startDate, DateTime endDate)
        {
            OleDbParameter pBarCode = new OleDbParameter("@BarCode", OleDbType.VarChar);
            pBarCode.Value = barCode ?? string.Empty;
            OleDbParameter p0 = new OleDbParameter("@StartDate", OleDbType.DBDate);
            p0.Value = startDate;
            OleDbParameter p1 = new OleDbParameter("@EndDate", OleDbType.DBDate);
            p1.Value = endDate;
            OleDbParameter[] paras = { pBarCode, p0, p1 };
            return SQLHelper.ExecuteDataTable(SQL_SELECT_CHECK_BARCODE, paras);
        }
        public DataTable GetCheckStorageByCode(string code,DateTime startDate, DateTime endDate)
        {
            OleDbParameter pCode = new OleDbParameter("@Code", OleDbType.VarChar);
            pCode.Value = code + "%";
            OleDbParameter p0 = new OleDbParameter("@StartDate", OleDbType.DBDate);
            p0.Value = startDate;
            OleDbParameter p1 = new OleDbParameter("@EndDate", OleDbType.DBDate);
            p1.Value = endDate;
            OleDbParameter[] paras = { pCode, p0, p1 };
            return SQLHelper.ExecuteDataTable(SQL_SELECT_CHECK_CODE, paras);
        }
        /// <summary>
        /// Runs SQL_FIND_CHECK_STORAGE with the given text written into {0} and no parameters
        /// bound. The text follows the fixed conditions and precedes ORDER BY, so it must start
        /// with a connector such as "and". Any dates or strings in it must already be valid SQL
        /// literals. A null or empty value adds no condition, because string.Format writes a null
        /// argument as nothing.
        /// </summary>
        public DataTable FindCheckStorage(string where)
        {
            return SQLHelper.ExecuteDataTable((string.Format(SQL_FIND_CHECK_STORAGE, where)), null);
        }

        /// <summary>
        /// RetailChs counterpart of FindCheckStorage. The caller's text goes into the {0} slot of
        /// SQL_FIND_CHS_CHECK under the same rules: a leading connector, literal values written in
        /// SQL, and null or empty adding no condition.
        /// </summary>
        public DataTable FindCheckChsStorage(string where)
        {
            return SQLHelper.ExecuteDataTable((string.Format(SQL_FIND_CHS_CHECK, where)), null);
        }

        public DataTable GetCheckChsStorage(string typeCode, DateTime startDate, DateTime endDate)
        {
            SQLHelper.SetOpenDBTime(Settings.Default.UnCheckChsStorageTime);
            OleDbParameter p0 = new OleDbParameter("@TypeCode", OleDbType.VarChar, 8);
            p0.Value = typeCode;
            OleDbParameter p1 = new OleDbParameter("@StartDate", OleDbType.DBDate);
            p1.Value = startDate;
            OleDbParameter p2 = new OleDbParameter("@EndDate", OleDbType.DBDate);
            p2.Value = endDate;
            OleDbParameter[] paras = { p0, p1, p2 };
            return SQLHelper.ExecuteDataTable(SQL_SELECT_CHS_CHECK_TYPE, paras);
        }

        /// <summary>
        /// Lists every checked RetailChs line in the range and records how long the query took. It
        /// first passes the stored UnCheckChsStorageTime to SQLHelper.SetOpenDBTime, then reads
        /// DateTime.Now before and after ExecuteDataTable to measure the run.
        /// </summary>
        public DataTable GetCheckChsStorage(DateTime startDate, DateTime endDate)
        {
            SQLHelper.SetOpenDBTime(Settings.Default.UnCheckChsStorageTime);           
            OleDbParameter p1 = new OleDbParameter("@StartDate", OleDbType.DBDate);
            p1.Value = startDate;
            OleDbParameter p2 = new OleDbParameter("@EndDate", OleDbType.DBDate);
            p2.Value = endDate;
            OleDbParameter[] paras = {  p1, p2 };
            DateTime dtStart = DateTime.Now;
            DataTable dt = SQLHelper.ExecuteDataTable(SQL_SELECT_CHS_CHECK,paras);
            TimeSpan ts = DateTime.Now - dtStart;
            // Convert.ToInt32 rounds the elapsed seconds to the nearest whole number, with halves
            // going to the even neighbour, so 2.5 s gives 2 and 3.5 s gives 4.
            int seconds = Convert.ToInt32(ts.TotalSeconds);
            // The stored figure is kept while it lies within [seconds, seconds + 1] and replaced
            // otherwise. With 7 stored, a run of 7 or 6 seconds keeps it, while 8 seconds (7 < 8)
            // or 5 seconds (7 > 6) stores the new value. The single | evaluates both comparisons,
            // which changes nothing here because neither has a side effect.
            if (Settings.Default.UnCheckChsStorageTime<seconds | Settings.Default.UnCheckChsStorageTime>seconds +1)
            {
                Settings.Default.UnCheckChsStorageTime = seconds;
                // Save persists the new value to the user settings, and SetOpenDBTime then
                // receives it. The next call of this overload, GetChsUnCheckStorage and the other
                // UnCheckChsStorageTime readers start from this value.
                Settings.Default.Save();
                SQLHelper.SetOpenDBTime(Settings.Default.UnCheckChsStorageTime);
            }
            return dt;
        }

        public DataTable GetUnCheckStorage(string typeCode, DateTime startDate, DateTime endDate)
        {
            SQLHelper.SetOpenDBTime(Settings.Default.UnCheckStorageTime);
            OleDbParameter p0 = new OleDbParameter("@TypeCode", OleDbType.VarChar, 8);
            p0.Value = typeCode;
            OleDbParameter[] paras = { p0 };
            // startDate fills {0} and endDate fills {1}, both cut to midnight by Date and written
            // by ToString() in the current culture for cdate() in the subquery.
            return SQLHelper.ExecuteDataTable(string.Format(SQL_SELECT_UNCHECK_STORAGE_TYPE, startDate.Date.ToString(), endDate.Date.ToString()),paras);
        }

        /// <summary>
        /// Lists every unchecked barcode item for the range and records the rounded query time in
        /// UnCheckStorageTime under the same keep-or-replace rule as GetCheckChsStorage(DateTime,
        /// DateTime). No parameters are bound because the dates are written into the text.
        /// </summary>
        public DataTable GetUnCheckStorage( DateTime startDate, DateTime endDate)
        {
            SQLHelper.SetOpenDBTime(Settings.Default.UnCheckStorageTime);       
            DateTime dtStart = DateTime.Now;
            DataTable dt = SQLHelper.ExecuteDataTable(string.Format(SQL_SELECT_UNCHECK_STORAGE, startDate.Date.ToString(), endDate.Date.ToString()), null);
            TimeSpan ts = DateTime.Now - dtStart;
            int seconds = Convert.ToInt32(ts.TotalSeconds);
            // With 3 stored, a run that rounds to 3 or 2 seconds leaves the setting alone, while 4
            // or 1 replaces it.
            if (Settings.Default.UnCheckStorageTime < seconds | Settings.Default.UnCheckStorageTime > seconds + 1)
            {
                Settings.Default.UnCheckStorageTime = seconds;
                // After Save, GetUnCheckStorage(string, DateTime, DateTime) and both
                // GetCheckStorage overloads read the new figure on their next call, because all of
                // them read UnCheckStorageTime.
                Settings.Default.Save();
                SQLHelper.SetOpenDBTime(Settings.Default.UnCheckStorageTime);
            }
            return dt;
        }

        public DataTable GetChsUnCheckStorage(string id, DateTime startDate, DateTime endDate)
        {
            SQLHelper.SetOpenDBTime(Settings.Default.UnCheckChsStorageTime);      
            OleDbParameter p0 = new OleDbParameter("@TypeCode", OleDbType.VarChar);
            p0.Value = id ?? string.Empty;
            OleDbParameter[] paras = { p0 };
            return SQLHelper.ExecuteDataTable(string.Format(SQL_SELECT_CHS_UNCHECK_TYPE, startDate.Date.ToString(), endDate.Date.ToString()), paras);
        }

        /// <summary>
        /// Lists every unchecked ID-keyed item for the range and records its rounded run time in
        /// UnCheckChsStorageTime. That setting is shared with GetCheckChsStorage(DateTime,
        /// DateTime), so whichever of the two runs last and falls outside the kept window leaves
        /// its own time.
        /// </summary>
        public DataTable GetChsUnCheckStorage(DateTime startDate, DateTime endDate)
        {
            SQLHelper.SetOpenDBTime(Settings.Default.UnCheckChsStorageTime);
            DateTime dtStart = DateTime.Now;
            DataTable dt =SQLHelper.ExecuteDataTable(string.Format(SQL_SELECT_CHS_UNCHECK, startDate.Date.ToString(), endDate.Date.ToString()), null);
            TimeSpan ts = DateTime.Now - dtStart;
            int seconds = Convert.ToInt32(ts.TotalSeconds);
            // With 10 stored, a run that rounds to 10 or 9 seconds keeps 10, while 11 or 8
            // replaces it.
            if (Settings.Default.UnCheckChsStorageTime<seconds | Settings.Default.UnCheckChsStorageTime>seconds +1)
            {
                Settings.Default.UnCheckChsStorageTime = seconds;
                Settings.Default.Save();
                SQLHelper.SetOpenDBTime(Settings.Default.UnCheckChsStorageTime);
            }
            return dt;
        }

        /// <summary>
        /// Reads one ID-keyed item by exact ID with its newest-batch values and summed batch count,
        /// ignoring dates and check status, and it does not call SetOpenDBTime. Unlike most methods
        /// here, a null id is passed through unchanged.
        /// </summary>
        public DataTable GetChsUnCheckStorage(string id)
        {
            OleDbParameter p0 = new OleDbParameter("@ID", OleDbType.VarChar, 8);
            p0.Value = id;
            OleDbParameter[] paras = { p0 };
            return SQLHelper.ExecuteDataTable(SQL_SELECT_CHS_UNCHECK_ITEM,paras);
        }

        public DataTable GetCheckStorage(string typeCode, DateTime startDate, DateTime endDate)
        {
            SQLHelper.SetOpenDBTime(Settings.Default.UnCheckStorageTime);
            OleDbParameter p0 = new OleDbParameter("@TypeCode", OleDbType.VarChar, 8);
            p0.Value = typeCode;
            OleDbParameter p1 = new OleDbParameter("@StartDate", OleDbType.DBDate);
            p1.Value = startDate;
            OleDbParameter p2 = new OleDbParameter("@EndDate", OleDbType.DBDate);
            p2.Value = endDate;
            OleDbParameter[] paras = { p0,p1,p2 };
            return SQLHelper.ExecuteDataTable(SQL_SELECT_CHECK_STORAGE_TYPE, paras);
        }

        /// <summary>
        /// Lists every checked Retail line in the range and records the rounded query time in
        /// UnCheckStorageTime. That setting is also written by GetUnCheckStorage(DateTime,
        /// DateTime), so the two overwrite each other's figure whenever a run falls outside the
        /// kept window.
        /// </summary>
        public DataTable GetCheckStorage( DateTime startDate, DateTime endDate)
        {
            SQLHelper.SetOpenDBTime(Settings.Default.UnCheckStorageTime);           
            OleDbParameter p1 = new OleDbParameter("@StartDate", OleDbType.DBDate);
            p1.Value = startDate;
            OleDbParameter p2 = new OleDbParameter("@EndDate", OleDbType.DBDate);
            p2.Value = endDate;
            OleDbParameter[] paras = {  p1, p2 };
            DateTime dtStart = DateTime.Now;
            DataTable dt = SQLHelper.ExecuteDataTable(SQL_SELECT_CHECK_STORAGE, paras);
            TimeSpan ts = DateTime.Now - dtStart;
            int seconds = Convert.ToInt32(ts.TotalSeconds);
            // The kept window is [seconds, seconds + 1]. With 4 stored, a run of 4 or 3 seconds
            // keeps it, while 5 or 2 replaces it and is saved.
            if (Settings.Default.UnCheckStorageTime < seconds | Settings.Default.UnCheckStorageTime > seconds + 1)
            {
                Settings.Default.UnCheckStorageTime = seconds;
                Settings.Default.Save();
                SQLHelper.SetOpenDBTime(Settings.Default.UnCheckStorageTime);
            }
            return dt;
        }

        /// <summary>
        /// Returns the current state of one barcode item, meaning its newest-batch values and the
        /// total of all batch counts, with no date range or check filter. It does not call
        /// SetOpenDBTime.
        /// </summary>
        public DataTable GetUnCheckStorageItem(string barCode)
        {
            OleDbParameter p0 = new OleDbParameter("@BarCode", OleDbType.VarChar, 20);
            p0.Value = barCode;
            OleDbParameter[] paras = { p0 };
            return SQLHelper.ExecuteDataTable(SQL_SELECT_UNCHECK_STORAGE_ITEM, paras);
        }

        /// <summary>
        /// Returns the batch rows for one barcode whose InStorageDate equals the given value,
        /// together with their item details and looked-up names. Batches under the same barcode
        /// with any other InStorageDate are not included.
        /// </summary>
        public DataTable GetCheckBatchStorageItem(string barCode,DateTime inStorageDate)
        {
            OleDbParameter p0 = new OleDbParameter("@BarCode", OleDbType.VarChar, 20);
            p0.Value = barCode;
            OleDbParameter p1 = new OleDbParameter("@InStorageDate", OleDbType.DBDate);
            p1.Value =inStorageDate;
            OleDbParameter[] paras = { p0, p1 };
            return SQLHelper.ExecuteDataTable(SQL_SELECT_BATCH_STORAGE, paras);
        }

        public DataTable GetCheckBatchChsStorageItem(string id, DateTime inStorageDate)
        {
            OleDbParameter p0 = new OleDbParameter("@ID", OleDbType.VarChar, 20);
            p0.Value = id;
            OleDbParameter p1 = new OleDbParameter("@InStorageDate", OleDbType.DBDate);
            p1.Value = inStorageDate;
            OleDbParameter[] paras = { p0, p1 };
            return SQLHelper.ExecuteDataTable(SQL_SELECT_BATCH_CHS_STORAGE, paras);
        }
    }
}
