/*
 * Formats bound values for display, with the thread's culture and UI culture switched to the
 * binding culture while it runs. DateTime values always go through ToShortUsDate. Nonblank strings
 * are reshaped only when the parameter is a DataGridTextColumn, and every other value is returned
 * unchanged.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;

namespace LegacyInvoicingApp.Framework
{
    public class CellFormatConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return WithCulture(culture, () =>
            {
                if (value is DateTime d)
                {
                    return d.ToShortUsDate();
                }
                // The upper-cased header picks the branch: the amount column is checked first,
                // then any header containing Date, then multi-line text in any other column.
                if (parameter is DataGridTextColumn column)
                {
                    if (value is string str && !string.IsNullOrWhiteSpace(str))
                    {
                        string text = column?.Header?.ToString()?.ToUpperInvariant();
                        if ((text != null) && text.ContainsIgnoreCase(Strings.InvoiceAmountColumnName))
                        {
                            // try convert to decimal, then convert to clean string
                            if (decimal.TryParse(str, out decimal amount))
                            {
                                // Parsing and "C" formatting both use the culture that WithCulture
                                // set. Under en-US, "1234.5" becomes "$1,234.50", then "1,234.50"
                                // once the symbol is removed. Text that does not parse is kept as
                                // it is.
                                value = amount.ToString("C").Replace(culture.NumberFormat.CurrencySymbol, string.Empty).Trim();
                            }
                        }
                        else if (text != null && text.ContainsIgnoreCase("Date"))
                        {
                            if (DateTime.TryParse(str, out var dt))
                            {
                                value = dt.ToShortUsDate();
                            }
                        }
                        else if ((str.Contains('\r') || str.Contains('\n')))
                        {
                            // Trimming first means text whose only line breaks are at its ends,
                            // such as "abc\r\n", is shown as "abc" with no ellipsis.
                            str = str.Trim();
                            if ((str.Contains('\r') || str.Contains('\n')))
                            {
                                // Splitting on each \r and \n and dropping empty pieces keeps only
                                // the first line, so "one\r\ntwo" is shown as "one...".
                                value = str.Split("\r\n".ToArray(), StringSplitOptions.RemoveEmptyEntries).FirstOrDefault() + "...";
                            }
                            else
                            {
                                value = str;
                            }
                        }
                    }
                }
                return value;
            });
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotSupportedException();

        private static T WithCulture<T>(CultureInfo culture, Func<T> a)
        {
            T result = default;
            // The Action overload returns nothing, so the result is captured in a closure.
            WithCulture(culture, () => { result = a(); });
            return result;
        }

        private static void WithCulture(CultureInfo culture, Action a)
        {
            // Both cultures are saved so the finally block restores them even if the action
            // throws. A saved culture that is the same object as the one passed in is left alone.
            var current = System.Threading.Thread.CurrentThread.CurrentCulture;
            var uiCurrent = System.Threading.Thread.CurrentThread.CurrentUICulture;
            try
            {
                try { System.Threading.Thread.CurrentThread.CurrentCulture = culture; } catch { }
                try { System.Threading.Thread.CurrentThread.CurrentUICulture = culture; } catch { }
                a?.Invoke();
            }
            finally
            {
                try { if (current != culture) { System.Threading.Thread.CurrentThread.CurrentCulture = current; } } catch { }
                try { if (uiCurrent != culture) { System.Threading.Thread.CurrentThread.CurrentUICulture = uiCurrent; } } catch { }
            }
        }
    }
}
