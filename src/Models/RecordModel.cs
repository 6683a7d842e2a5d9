/*
 * Holds one visitor record row: a name, visit date, symptom and notes.
 */
using System;

namespace LegacyInvoicingApp.Models
{
    public class RecordModel : BaseModel
    {
        public string Name { get; set; }
        public DateTime VisitingDate { get; set; }
        public string Symptom { get; set; }
        public string Notes { get; set; }
    }
}
