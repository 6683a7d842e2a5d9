/*
 * Holds a case's contact details and notes as settable string properties, with no behavior of its
 * own.
 */
using System.Runtime.CompilerServices;

namespace LegacyInvoicingApp.Models
{
    public class CaseModel : BaseModel
    {
        public string Name { get; set; }
        public string StreetAddress { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string Notes { get; set; }
    }
}
