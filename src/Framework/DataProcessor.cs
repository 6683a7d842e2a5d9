/*
 * Keeps one shared row processor per model type, which prepares loaded rows and appends new ones.
 * A type with no registration gets an EmptyProcessor on its first lookup, and later lookups return
 * that same instance. Table must be set before ProcessRows or AddNewRow is called. A processor's
 * Ids set is never cleared, so ids from every table it has processed affect the next new id.
 */
using LegacyInvoicingApp.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LegacyInvoicingApp.Framework
{
    public static class DataProcessor
    {
        static DataProcessor()
        {
            RegisterProcessor(typeof(InvoiceModel), new InvoicesProcessor());
            RegisterProcessor(typeof(AccountModel), new AccountsProcessor());
            RegisterProcessor(typeof(CaseModel), new CaseProcessor());
            RegisterProcessor(typeof(RecordModel), new RecordsProcessor());
        }

        private static Dictionary<Type, IDataProcessor> Processors = new Dictionary<Type, IDataProcessor>();

        public static void RegisterProcessor(Type type, IDataProcessor processor)
        {
            // Assignment replaces any existing registration for the type rather than throwing.
            Processors[type] = processor;
        }

        public static IDataProcessor GetProcessor(Type type)
        {
            if (Processors.ContainsKey(type))
            {
                return Processors[type];
            }
            else
            {
                // Unknown types still get a processor object, but its AddNewRow returns null.
                RegisterProcessor(type, new EmptyProcessor());
                return Processors[type];
            }
        }
    }

    public class EmptyProcessor : IDataProcessor
    {
        protected HashSet<int> Ids = new HashSet<int>();

        public TableModel Table { get; set; }

        public virtual void ProcessRows()
        {
            // Collects the existing ids so AddNewRow can pick a larger one.
            foreach (var id in Table.Rows.Select(x => x.Id))
            {
                Ids.Add(id);
            }
        }

        public virtual BaseModel AddNewRow() { return null; }
    }

    public class CaseProcessor : EmptyProcessor
    {
        public override BaseModel AddNewRow()
        {
            // The new id is one past the largest known id, and at least 1001. With no ids,
            // DefaultIfEmpty yields 0, giving 1001; with ids {5, 1200}, it is 1201.
            var item = new CaseModel
            {
                Id = Math.Max(Ids.DefaultIfEmpty().Max() + 1, 1001)
            };
            // The Ids set, Table.Rows and the sheet each grow by one here.
            Ids.Add(item.Id);
            Table.Rows.Add(item);
            Table.Sheet.AddRow();
            return item;
        }
    }

    public class RecordsProcessor : EmptyProcessor
    {
        public IEnumerable<RecordModel> Records => Table?.Rows?.OfType<RecordModel>() ?? Array.Empty<RecordModel>();

        public override void ProcessRows()
        {
            base.ProcessRows();

            // With no rows, the default MaxValue is never before now, so no dates move.
            var maxdate = Records.Select(r => r.VisitingDate).DefaultIfEmpty(DateTime.MaxValue).Max();
            if (maxdate < DateTime.Now)
            {
                foreach (var item in this.Records)
                {
                    // Every date shifts by the same span, so the latest becomes now and the gaps
                    // between rows stay the same. If the latest is 10 days ago, a visit 15 days
                    // ago becomes 5 days ago.
                    item.VisitingDate = DateTime.Now - (maxdate - item.VisitingDate);
                }
            }
        }

        public override BaseModel AddNewRow()
        {
            var item = new RecordModel
            {
                Id = Math.Max(Ids.DefaultIfEmpty().Max() + 1, 1001), VisitingDate = DateTime.Now
            };
            Ids.Add(item.Id);
            Table.Rows.Add(item);
            Table.Sheet.AddRow();
            return item;
        }
    }

    public class AccountsProcessor : EmptyProcessor
    {
        public IEnumerable<AccountModel> Accounts => Table?.Rows?.OfType<AccountModel>() ?? Array.Empty<AccountModel>();

        public override BaseModel AddNewRow()
        {
            var item = new AccountModel { Id = Math.Max(Ids.DefaultIfEmpty().Max() + 1, 1001)  };
            Ids.Add(item.Id);
            Table.Rows.Add(item);
            Table.Sheet.AddRow();
            return item;
        }
    }

    public class InvoicesProcessor : EmptyProcessor
    {
        public IEnumerable<InvoiceModel> Invoices => Table?.Rows?.OfType<InvoiceModel>() ?? Array.Empty<InvoiceModel>();

        public override void ProcessRows()
        {
            base.ProcessRows();

            var maxdate = Invoices.Select(r => r.Date).DefaultIfEmpty(DateTime.MaxValue).Max();
            // As with records, dates move only when the latest invoice date is in the past.
            if (maxdate < DateTime.Now)
            {
                foreach (var item in this.Invoices)
                {
                    item.Date = DateTime.Now - (maxdate - item.Date);
                }
            }
        }

        public override BaseModel AddNewRow()
        {
            var item = new InvoiceModel
            {
                Id = Math.Max(Ids.DefaultIfEmpty().Max() + 1, 1001), Date = DateTime.Now
            };
            Ids.Add(item.Id);
            Table.Rows.Add(item);
            Table.Sheet.AddRow();
            return item;
        }
    }
}
