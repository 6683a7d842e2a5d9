/*
 * Enumerations for an image kind (folder or table) and an invoice's billing status.
 */
using LegacyInvoicingApp.Framework;

namespace LegacyInvoicingApp.Models
{
    public enum ImageType
    {
        Folder,
        Table
    }
    public enum InvoiceStatus
    {
        Uninvoiced,
        Invoiced,
        Paid
    }



}
