using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using DocumentFormat.OpenXml.Packaging;
using LegacyInvoicingApp.Framework;
using LegacyInvoicingApp.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LegacyInvoicingApp.Tests
{
    /// <summary>
    /// Opens the bundled workbook as XlBook.OpenFromResource does, without its WPF design-time check.
    /// </summary>
    static class BundledBook
    {
        public static XlBook Open(string saveAsFileName = null)
        {
            var fs = new MemoryStream();
            using (Stream s = ResUtils.GetResourceStream("Invoices-and-Accounts.xlsx"))
            {
                s.CopyTo(fs);
            }
            fs.Seek(0, SeekOrigin.Begin);
            return new XlBook(SpreadsheetDocument.Open(fs, true), fs, saveAsFileName);
        }

        public static XlBook OpenFile(string path)
        {
            var fs = new MemoryStream(File.ReadAllBytes(path));
            return new XlBook(SpreadsheetDocument.Open(fs, true), fs, path);
        }

        /// <summary>
        /// Keys a data row by its header text, as TableModel does, and lets Json.NET build the row.
        /// </summary>
        public static BaseModel BuildRow(XlSheet sheet, Type rowType, XlRow row)
        {
            var obj = new JObject();
            foreach (var header in sheet.Rows.First())
            {
                obj.Add(header.Value.ToString(), JToken.FromObject(row.Single(c => c.Col == header.Col).Value));
            }
            return (BaseModel)JsonConvert.DeserializeObject(obj.ToString(), rowType);
        }

        /// <summary>
        /// Loads a table as TableModel.InitializeTable does, minus its DataGridTextColumns, which
        /// do not load on Linux: rows into _rows, then the row type's processor over them.
        /// </summary>
        public static TableModel BuildTable(XlBook book, string sheetName, Type rowType)
        {
            var table = new TableModel(book[sheetName], rowType);
            var rows = table.Sheet.Rows.Skip(1).Select(r => BuildRow(table.Sheet, rowType, r));
            typeof(TableModel).GetField("_rows", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(table, new ObservableCollection<BaseModel>(rows));
            var processor = DataProcessor.GetProcessor(rowType);
            processor.Table = table;
            processor.ProcessRows();
            return table;
        }
    }
}
