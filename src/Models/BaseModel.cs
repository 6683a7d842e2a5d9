/*
 * Provides the shared base for the row models: a virtual Id and ImageType that subclasses can
 * override, shallow cloning, and a PropertyChanged event. The constructor hooks a debug-output
 * handler to that event, so every raised change writes its property name to the debug output.
 * ConvertTo turns text into a typed value and is private to this class.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace LegacyInvoicingApp.Models
{
    public abstract class BaseModel : INotifyPropertyChanged, ICloneable
    {
        #region [ Properties ]

        public virtual ImageType ImageType { get; }

        public virtual int Id { get; set; }

        /// <summary>
        /// Null input gives default(T). Known numeric and date types use TryParse with the current
        /// culture. For example, "12" as int gives 12, and "abc" as int? gives null. A failed parse
        /// for a non-nullable type such as int falls through to the IConvertible branch and
        /// Convert.ChangeType. A type that is neither known nor IConvertible gives default(T).
        /// </summary>
        private T ConvertTo<T>(string value)
        {
            if (value == null)
            {
                return default(T);
            }
            if (typeof(T) == typeof(string))
            {
                return (T)(object)value;
            }
            if (typeof(T) == typeof(int) || typeof(T) == typeof(int?))
            {
                if (int.TryParse(value, out var result))
                {
                    return (T)(object)result;
                }
                if (typeof(T) == typeof(int?))
                {
                    return default(T);
                }
            }
            if (typeof(T) == typeof(float) || typeof(T) == typeof(float?))
            {
                if (float.TryParse(value, out var result))
                {
                    return (T)(object)result;
                }
                if (typeof(T) == typeof(float?))
                {
                    return default(T);
                }
            }
            if (typeof(T) == typeof(double) || typeof(T) == typeof(double?))
            {
                if (double.TryParse(value, out var result))
                {
                    return (T)(object)result;
                }
                if (typeof(T) == typeof(double?))
                {
                    return default(T);
                }
            }
            if (typeof(T) == typeof(decimal) || typeof(T) == typeof(decimal?))
            {
                if (decimal.TryParse(value, out var result))
                {
                    return (T)(object)result;
                }
                if (typeof(T) == typeof(decimal?))
                {
                    return default(T);
                }
            }
            if (typeof(T) == typeof(DateTime) || typeof(T) == typeof(DateTime?))
            {
                if (DateTime.TryParse(value, out var result))
                {
                    return (T)(object)result;
                }
                if (typeof(T) == typeof(DateTime?))
                {
                    return default(T);
                }
            }
            if (typeof(IConvertible).IsAssignableFrom(typeof(T)))
            {
                return (T)Convert.ChangeType(value, typeof(T));
            }
            return default(T);
        }

        #endregion [ Properties ]

        #region [ Constructor ]

        /// <summary>
        /// MemberwiseClone is shallow, so reference-typed properties are shared between the copy
        /// and the original.
        /// </summary>
        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        protected BaseModel()
        {
            // The handler is attached before any subclass code runs, so each instance logs every
            // PropertyChanged it raises.
            this.PropertyChanged += (object s, PropertyChangedEventArgs e) => { Debug.WriteLine($"{e.PropertyName} changed."); };
        }

        #endregion [ Constructor ]

        #region [ PropertyChanged ]

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion [ PropertyChanged ]
    }
}
