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
        /// Serialized as AccountId. Only the getter is overridden, so setting Id still goes through
        /// BaseModel's setter.
        /// </summary>
        [JsonProperty("AccountId")]
        public override int Id { get => base.Id; }

        [DisplayName("Account Name")]
        public string AccountName { get; set; }

        [DisplayName("Primary Contact")]
        public string PrimaryContact { get; set; }

        [DisplayName("Contact Email")]
        public string ContactEmail { get; set; }
    }
}
