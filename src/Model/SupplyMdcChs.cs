/*
 * Holds one herbal item offered by a supplier and passed to SupplyMdcChsDAL for insert; its ID is
 * text, and an unset LoginDate is DateTime.MinValue rather than null.
 */
using System;

namespace CalmeVik.GBMMS.Model
{
    /// <summary>
    /// 供应商中草药
    /// </summary>
    public class SupplyMdcChs
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public string ChsCode { get; set; }
        public float Price { get; set; }
        public string UnitCode { get; set; }
        public string Standards { get; set; }
        public string ProductionAreaCode { get; set; }
        public string SupplyFactoryCode { get; set; }
        public DateTime LoginDate { get; set; }
    }
}
