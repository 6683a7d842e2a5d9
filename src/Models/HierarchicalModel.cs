/*
 * Abstract base for tree nodes: an icon type, a display name, a Parent link, an expansion flag and
 * an observable list of children. Change notifications are raised on a pool thread, not on the
 * caller's.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace LegacyInvoicingApp.Models
{
    public abstract class HierarchicalModel : INotifyPropertyChanged
    {
        public abstract ImageType ImageType { get; }
        public abstract string DisplayName { get; }

        public HierarchicalModel Parent { get; set; }
        /// <summary>
        /// Plain auto property: setting it raises no PropertyChanged.
        /// </summary>
        public bool IsExpanded { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(params string[] propertyNames)
        {
            // Raises each name in order on a background task without waiting for it, so handlers
            // may run after this method returns and must marshal any UI work themselves.
            Task.Run(() =>
            {
                foreach (string p in propertyNames)
                {
                    PropertyChanged?.Invoke(sender: this, e: new PropertyChangedEventArgs(p));
                }
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Child Nodes (to be used for generating Hierarchical structures for TreeView representations).
        /// </summary>
        public ObservableCollection<HierarchicalModel> Children { get; } = new ObservableCollection<HierarchicalModel>();
    }
}
