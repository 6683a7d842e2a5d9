/*
 * Describes one invoice row and ties it to an account from the shared account table. FkAccountObj
 * resolves the account from the stored key, the account name or the contact email. Setting
 * FkAccountObj copies the key, name and email onto the invoice.
 */
using LegacyInvoicingApp.Framework;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace LegacyInvoicingApp.Models
{
    public class InvoiceModel : BaseModel
    {
        #region [ Properties ]

        [JsonProperty("InvoiceId")]
        public override int Id { get => base.Id; set => base.Id = value; }

        public DateTime Date { get; set; }

        [DisplayName("Account Name")]
        public string AccountName { get; set; }

        [DisplayName("Contact Email")]
        public string ContactEmail { get; set; }

        [DisplayName("Amount")]
        public decimal? Amount { get; set; }

        /// <summary>
        /// -1 means no account is linked yet. The FkAccountObj getter fills this in from the first
        /// name or email match.
        /// </summary>
        public int FkAccount { get; set; } = -1;

        public AccountModel FkAccountObj
        {
            get
            {
                // An account matches on Id, case-insensitive name or case-insensitive email.
                // OrderByDescending on the bool puts any Id match first, so the key outranks a
                // name or email match.
                var result = AllAccounts
                    .Where(a => a.Id == FkAccount || Strings.EqualsIgnoreCase(a.AccountName, AccountName) ||
                                Strings.EqualsIgnoreCase(a.ContactEmail, ContactEmail))
                    .OrderByDescending(a => a.Id == FkAccount)
                    .FirstOrDefault();

                // Reading the property has a side effect: an unlinked invoice adopts the found
                // account's Id.
                if (FkAccount == -1 && result != null)
                {
                    FkAccount = result.Id;
                }

                return result;
            }
            set
            {
                // Equals falls back to reference equality here, because neither model class shown
                // overrides it. Calling the getter first may itself assign FkAccount.
                if (Equals(FkAccountObj, value))
                {
                    return;
                }

                // Assigning null unlinks the invoice: the key becomes -1 and the name and email
                // are cleared.
                FkAccount = value != null ? value.Id : -1;
                AccountName = value?.AccountName;
                ContactEmail = value?.ContactEmail;
            }
        }

        /// <summary>
        /// Being expression-bodied, each read queries the processor's account rows again.
        /// </summary>
        public IEnumerable<AccountModel> AllAccounts => DataProcessor.GetProcessor(typeof(AccountModel))
            .Table.Rows.OfType<AccountModel>();

        public InvoiceStatus Status { get; set; }

        public IEnumerable<InvoiceStatus> AllStatuses
        {
            get
            {
                yield return InvoiceStatus.Uninvoiced;
                yield return InvoiceStatus.Invoiced;
                yield return InvoiceStatus.Paid;
            }
        }

        #endregion [ Properties ]
    }
}
