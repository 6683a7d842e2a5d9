using Newtonsoft.Json;
using System.ComponentModel;

namespace LegacyInvoicingApp.Models
{
    /// <summary>
    /// Row type for the Accounts sheet; InvoiceModel.FkAccountObj looks invoices up against these
    /// rows.
    /// </summary>
    public class AccountModel : BaseModel
    {
        /// <summary>
        /// Serialized as AccountId. Both accessors go through BaseModel's, so Json.NET can set it.
        /// </summary>
        [JsonProperty("AccountId")]
        public override int Id { get => base.Id; set => base.Id = value; }

        [DisplayName("Account Name")]
        public string AccountName { get; set; }

        [DisplayName("Primary Contact")]
        public string PrimaryContact { get; set; }

        [DisplayName("Contact Email")]
        public string ContactEmail { get; set; }
    }
}
