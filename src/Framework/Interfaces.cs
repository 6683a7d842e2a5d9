using LegacyInvoicingApp.Models;

namespace LegacyInvoicingApp.Framework
{
    /// <summary>
    /// Reads and writes one cell's value. Values are object, so callers must cast to the type each
    /// cell holds.
    /// </summary>
    interface IXlCellValueProvider
    {
        object GetCellValue(XlCell cell);

        void SetCellValue(XlCell cell, object newValue);
    }
    /// <summary>
    /// Works on one table, set through Table, before ProcessRows or AddNewRow are called.
    /// </summary>
    public interface IDataProcessor
    {
        TableModel Table { get; set; }

        void ProcessRows();

        /// <summary>
        /// Adds new row to current table and returns new model object or null if not supported
        /// </summary>
        /// <returns></returns>
        BaseModel AddNewRow();
    }
}
